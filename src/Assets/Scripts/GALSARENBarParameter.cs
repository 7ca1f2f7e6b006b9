/*
 * Defines command parameter classes derived from AnyBaseParameter for single bars, single drawings
 * and drawing bases. It also defines UI change records that pair previous and current data with a
 * target ID. Each class constructor shown here, except UIAnyFrameBarParameter's, sets TypeName to
 * the runtime class name. The copy constructors take the command type from their source. Live
 * FrameBase and MullionBar references are marked JsonIgnore, so only IDs and data records go into
 * JSON.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Base;
using Assets.Scripts.Manage;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// 单个MCCBar参数
    /// </summary>
    public class GALSARENBarParameter : AnyBaseParameter
    {
        /// <summary>
        /// 拥有ID
        /// </summary>
        public int OwnID;
        /// <summary>
        /// These public fields are serialized by Newtonsoft by default, together with OwnID and
        /// BarPosition.
        /// </summary>
        public Vector3 MousePos;
        public Vector3d WorldPosVector;
        public AnyBarType BarPosition;
        public GALSARENBarParameter()
        {
            TypeName = GetType().Name;
        }

        /// <summary>
        /// The world position arrives as a Vector3 and is stored as Vector3d through an explicit
        /// conversion.
        /// </summary>
        public GALSARENBarParameter(SHCommandType _type, int _ownID, Vector3 _mousePos, Vector3 _worldPosVector, AnyBarType _barPosition)
        {
            TypeName = GetType().Name;
            cmdType = _type;
            this.OwnID = _ownID;
            this.MousePos = _mousePos;
            this.WorldPosVector = (Vector3d)_worldPosVector;
            this.BarPosition = _barPosition;
        }

        public GALSARENBarParameter(GALSARENBarParameter _barParameter)
        {
            TypeName = GetType().Name;
            // The command type is copied from the source, not fixed, so the copy keeps whatever
            // command the original carried.
            cmdType = _barParameter.cmdType;
            this.OwnID = _barParameter.OwnID;
            this.MousePos = _barParameter.MousePos;
            this.WorldPosVector = _barParameter.WorldPosVector;
            this.BarPosition = _barParameter.BarPosition;
        }

    }
    /// <summary>
    /// 单画面MCC参数
    /// </summary>
    public class GALSARENSingleDrawParameter : AnyBaseParameter
    {
        /// <summary>
        /// 拥有ID
        /// </summary>
        public int OwnID;
        public Vector3 MousePos;
        public Vector3d WorldPosVector;
        public GALSARENSingleDrawParameter()
        {
            // The parameterless constructor leaves cmdType and the other fields at their defaults.
            TypeName = GetType().Name;
        }
        public GALSARENSingleDrawParameter(GALSARENSingleDrawParameter glassParameter)
        {
            TypeName = GetType().Name;
            // The copy takes the command type, owner ID and both positions from the source.
            cmdType = glassParameter.cmdType;
            this.OwnID = glassParameter.OwnID;
            this.MousePos = glassParameter.MousePos;
            this.WorldPosVector = glassParameter.WorldPosVector;
        }
    }

    /// <summary>
    /// 单画面MCC参数
    /// </summary>
    public class GALSARENDrawBaseParameter : AnyBaseParameter
    {
        /// <summary>
        /// 拥有ID
        /// </summary>
        public int OwnID;
        public Vector3 MousePos;
        public Vector3d WorldPosVector;
        /// <summary>
        /// 用于判定是否是布结构
        /// </summary>
        public string SashType;
        public GALSARENDrawBaseParameter()
        {
            TypeName = GetType().Name;
        }

        public GALSARENDrawBaseParameter(GALSARENDrawBaseParameter galsaRenDrawBaseParameter)
        {
            TypeName = GetType().Name;
            cmdType = galsaRenDrawBaseParameter.cmdType;
            this.OwnID = galsaRenDrawBaseParameter.OwnID;
            this.MousePos = galsaRenDrawBaseParameter.MousePos;
            this.WorldPosVector = galsaRenDrawBaseParameter.WorldPosVector;
            // SashType is copied along with the positional fields.
            this.SashType = galsaRenDrawBaseParameter.SashType;
        }
    }
    /// <summary>
    /// 更改框架参数
    /// </summary>
    public class UIAnyFrameParameter : AnyBaseParameter
    {
        /// <summary>
        /// PreData and CurrentData hold the frame values before and after the change. TargetID
        /// identifies the frame in the saved data, while Frame is a live reference that JSON leaves
        /// out.
        /// </summary>
        public AnyFrameParameter PreData;
        public AnyFrameParameter CurrentData;
        [Newtonsoft.Json.JsonIgnore]
        public FrameBase Frame;
        public int TargetID;
        public UIAnyFrameParameter() { TypeName = GetType().Name; }
    }
    /// <summary>
    /// 更改框架的边参数
    /// </summary>
    public class UIAnyFrameBarParameter : AnyBaseParameter
    {
        public UIAnyFrameBarParaDetile PreData;
        public UIAnyFrameBarParaDetile CurrentData;
        public int Index;
        [Newtonsoft.Json.JsonIgnore]
        public FrameBase Frame;
        public int TargetID;
        /// <summary>
        /// Unlike its sibling classes, this constructor leaves TypeName unset.
        /// </summary>
        public UIAnyFrameBarParameter() { }
    }

    /// <summary>
    /// 更改任意bar参数
    /// </summary>
    public class UIAnyBarParameter : AnyBaseParameter
    {
        /// <summary>
        /// Holds the before and after bar details. Bar is the live mullion, left out of JSON, and
        /// TargetID identifies it instead.
        /// </summary>
        public UIAnyBarParaDetile PreData;
        public UIAnyBarParaDetile CurrentData;
        [Newtonsoft.Json.JsonIgnore]
        public MullionBar Bar;
        public int TargetID;
        public UIAnyBarParameter() { TypeName = GetType().Name; }
    }

    /// <summary>
    /// 更改任意bar Group参数
    /// </summary>
    public class UIAnyBarListParameter : AnyBaseParameter
    {
        /// <summary>
        /// One parameter can carry edits to several bars, each item holding its own before and
        /// after pair.
        /// </summary>
        public List<AnyBarItem> AnyBarList;
        public UIAnyBarListParameter() { TypeName = GetType().Name; }

    }

    /// <summary>
    /// 更改任意bar表项参数
    /// </summary>
    public class AnyBarItem
    {
        [Newtonsoft.Json.JsonIgnore]
        public MullionBar Bar;
        public int TargetID;
        public UIAnyBarParaDetile PreData;
        public UIAnyBarParaDetile CurrentData;
        /// <summary>
        /// Only Bar and TargetID are set here. PreData and CurrentData remain null until assigned.
        /// </summary>
        public AnyBarItem(MullionBar bar, int targetID) { Bar = bar; TargetID = targetID; }
    }
}
