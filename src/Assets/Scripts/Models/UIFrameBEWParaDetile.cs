/*
 * Serializable parameters: wall height, point P1MM, BEW width, left and right heights, two join
 * types, and bar info modes that default to Null.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameBEWParaDetile {
        public float WallHeightMM;
        public Vector2 P1MM;
        public float BEWWidthMM;
        public float LeftHeightMM;
        public float RightHeightMM;
        public Comm.BarJoinType BarJonType;
        public QuaDrangleBarJoinType QuaDrangleBarJoinType;
        public Comm.HBarInfoModeEnum hBarInfoModeEnum;
        public Comm.VBarInfoModeEnum vBarInfoModeEnum;
    }
}
