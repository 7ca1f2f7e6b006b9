using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    /// <summary>
    /// Serializable twin of LeafUIParameter, with the same TORMENEX type and Zym height fields.
    /// </summary>
    [Serializable]
    public struct UIGlassLeafParaDetile {
        public Comm.LeafOpenWay _leafOpenWay;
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
