/*
 * Defines unfilled-corner shapes, the corner they attach to, and a Unity-serializable struct
 * pairing them with width, height and arc height.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public enum UnfilledCornerType
    {
        [System.ComponentModel.Description("无")]
        Null,
        [System.ComponentModel.Description("长方形")]
        Rectangle,
        [System.ComponentModel.Description("斜边切角")]
        BevelEdge,
        [System.ComponentModel.Description("外圆弧")]
        OutArc,
        [System.ComponentModel.Description("内圆弧")]
        InArc,
    }
    /// <summary>
    /// Unlike the shape enum, Null comes last here, so the 0 default is LeftDown, not Null.
    /// </summary>
    public enum UnfilledCornerAttachPos
    {
        LeftDown,
        LeftUp,
        RightDown,
        RightUp,
        Null
    }
    /// <summary>
    /// A default struct has shape Null, position LeftDown and all three sizes 0.
    /// </summary>
    [Serializable]
    public struct UnfilledCornerStruct
    {
        [SerializeField]
        public UnfilledCornerType unfilledCornerType;
        [SerializeField]
        public UnfilledCornerAttachPos AttachPos;
        [SerializeField]
        public float widthM;
        [SerializeField]
        public float heightM;
        [SerializeField]
        public float arcHeightM;
    }
}
