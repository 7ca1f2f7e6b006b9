/*
 * Serializable twin of SashLeafUIParameter, with identically named count, pathWayType,
 * frameJoinType and leafOpenWay fields.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIBaseSashParaDetile {
        public int count;
        public string pathWayType;
        public Comm.BarJoinType frameJoinType;
        public Comm.LeafOpenWay leafOpenWay;
    }
}
