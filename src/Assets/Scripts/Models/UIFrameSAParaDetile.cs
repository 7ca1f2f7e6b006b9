/*
 * Serializable parameters laid out like UIFrameCAParaDetile, minus the two bar info mode fields.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameSAParaDetile {
        public float WallHeightMM;
        public float ArcHeightMM;
        public Vector2 P1MM;
        public Vector2 P2MM;
        public Comm.BarJoinType BarJonType;
    }
}
