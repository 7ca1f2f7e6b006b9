/*
 * Holds the saved settings for creating one arbitrary frame: a type name, a type value, the P1
 * point, a width and a height. The backing fields carry JsonProperty, so Newtonsoft writes the
 * fields. The public properties carry JsonIgnore, so each value is stored only once. Every
 * constructor stamps TypeName with the runtime class name and sets the command type to
 * Create_AnyFrame. The copy constructor takes its five values through the other instance's
 * properties.
 */
using Assets.Scripts.Base;
using Assets.Scripts.Comm;
using Assets.Scripts.Manage;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts
{
    /// <summary>
    /// 任意窗户参数
    /// </summary>
    public class AnyFrameParameter : AnyBaseParameter
    {
        /// <summary>
        /// 任意窗户纸质类型名称
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        private string frameTypeName;
        /// <summary>
        /// 任意窗户纸质类型
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        private AnyFrameType frameType;
        /// <summary>
        /// P1点坐标
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        private Vector2d p1M;
        /// <summary>
        /// 任意窗户的宽度
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        protected double widthM;
        /// <summary>
        /// 任意窗户的高度
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        protected double heightM;
        
        /// <summary>
        /// GetType().Name gives the runtime class name, so a derived parameter class records its
        /// own name here, not AnyFrameParameter.
        /// </summary>
        public AnyFrameParameter()
        {
            TypeName = GetType().Name;
            cmdType = SHCommandType.Create_AnyFrame;
        }
        /// <summary>
        /// 目标窗户参数构造函数
        /// </summary>
        /// <param name="_typeName">任意窗户纸质类型名称</param>
        /// <param name="_frameType">任意窗户纸质类型</param>
        /// <param name="_p1M">P1点坐标</param>
        /// <param name="_widthM">任意窗户的宽度</param>
        /// <param name="_heightM">任意窗户的高度</param>
        public AnyFrameParameter(string _typeName, AnyFrameType _frameType, Vector2d _p1M, double _widthM, double _heightM)
        {
            TypeName = GetType().Name;
            cmdType = SHCommandType.Create_AnyFrame;
            // Values go through the properties, so an override of WidthM or HeightM in a derived
            // class also applies during construction.
            FrameTypeName = _typeName;
            FrameType = _frameType;
            P1M = _p1M;
            WidthM = _widthM;
            HeightM = _heightM;
        }
        /// <summary>
        /// 目标窗户参数构造函数
        /// </summary>
        /// <param name="_anyFrameParameter">另一个参数</param>
        public AnyFrameParameter(AnyFrameParameter _anyFrameParameter)
        {
            TypeName = GetType().Name;
            cmdType = SHCommandType.Create_AnyFrame;
            // Values are read through the source's properties, so virtual overrides of WidthM or
            // HeightM on the source affect what is copied.
            FrameTypeName = _anyFrameParameter.FrameTypeName;
            FrameType = _anyFrameParameter.FrameType;
            P1M = _anyFrameParameter.P1M;
            WidthM = _anyFrameParameter.WidthM;
            HeightM = _anyFrameParameter.HeightM;
        }

        #region public
        /// <summary>
        /// 任意窗户纸质类型名称
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string FrameTypeName
        {
            get => frameTypeName;
            set => frameTypeName = value;
        } 
        /// <summary>
        /// 任意窗户纸质类型
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public AnyFrameType FrameType
        {
            get => frameType;
            set => frameType = value;
        }
        /// <summary>
        /// P1点坐标
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Vector2d P1M
        {
            get => p1M;
            set => p1M = value;
        }

        /// <summary>
        /// HeightM and WidthM are virtual and tagged with the Description texts "H" and "L". A
        /// derived class can change how they are read or written, while the protected fields stay
        /// the serialized store.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.ComponentModel.Description("H")]
        public virtual double HeightM
        {
            get => heightM;
            set => heightM = value;
        }

        [Newtonsoft.Json.JsonIgnore]
        [System.ComponentModel.Description("L")]
        public virtual double WidthM
        {
            get => widthM;
            set => widthM = value;
        }
        #endregion
    }
}
