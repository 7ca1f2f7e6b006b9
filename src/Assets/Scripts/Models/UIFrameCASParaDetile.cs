/*
 * Serializable parameters holding every UIFrameCAParaDetile field plus ArcCount, ArcInOutDisMM and
 * ArcFrameMM; a default instance has both info modes Null and ArcCount 0.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameCASParaDetile {
        public float WallHeightMM;
        public float ArcHeightMM;
        public int ArcCount;
        public float ArcInOutDisMM;
        public float ArcFrameMM;
        public Vector2 P1MM;
        public Vector2 P2MM;
        public Comm.BarJoinType BarJonType;
        public Comm.HBarInfoModeEnum hBarInfoModeEnum;
        public Comm.VBarInfoModeEnum vBarInfoModeEnum;
    }
}
