/*
 * Serializable double-leaf settings matching DoubleLeafUIParameter field for field, including the
 * TORMENEX type and Zym height; a default instance has TORMENEX None and height 0.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIDoubleLeafParaDetile {
        public Comm.LeafOpenMethod _leafOpenMethod;
        public int _angle;
        public Comm.BarJoinType _frameJoinType;

        /// <summary>
        /// KFC的类型
        /// </summary>
        public Comm.DoorTORMENEXEnum _doorTORMENEX;

        /// <summary>
        /// 左右门带高度值
        /// </summary>
        public float _doorTORMENEX_ZymValue;
    }
}
