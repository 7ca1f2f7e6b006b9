/*
 * Serializable parameters laid out like UIFrameCAParaDetile, with TRHeightMM in place of
 * ArcHeightMM; both info modes default to Null.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameTRParaDetile {
        public float WallHeightMM;
        public float TRHeightMM;
        public Vector2 P1MM;
        public Vector2 P2MM;
        public Comm.BarJoinType BarJonType;
        public Comm.HBarInfoModeEnum hBarInfoModeEnum;
        public Comm.VBarInfoModeEnum vBarInfoModeEnum;
    }
}
