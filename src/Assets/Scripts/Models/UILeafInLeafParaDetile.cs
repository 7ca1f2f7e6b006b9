/*
 * Serializable twin of LeafInLeafUIParameter with the same four fields; a default instance has
 * LDDoubleOut and open way None.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UILeafInLeafParaDetile {
        public Comm.LeafInLeafOpenMethod _leafInLeafOpenMethod;
        public Comm.LeafOpenWay _leafOpenWay;
        public int _angle;
        public Comm.BarJoinType _frameJoinType;
    }
}
