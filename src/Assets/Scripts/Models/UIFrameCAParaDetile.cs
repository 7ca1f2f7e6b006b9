/*
 * Serializable parameters: wall and arc heights, two points, bar join type, and horizontal and
 * vertical info modes that default to Null.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameCAParaDetile {
        public float WallHeightMM;
        public float ArcHeightMM;
        public Vector2 P1MM;
        public Vector2 P2MM;
        public Comm.BarJoinType BarJonType;
        public Comm.HBarInfoModeEnum hBarInfoModeEnum;
        public Comm.VBarInfoModeEnum vBarInfoModeEnum;
    }
}
