/*
 * Serializable parameters: wall height, two points, a join type, one UnfilledCornerStruct for each
 * of the four corners, and bar info modes that default to Null.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameUCParaDetile {
        [SerializeField]
        public float WallHeightMM;
        [SerializeField]
        public Vector2 P1MM;
        [SerializeField]
        public Vector2 P2MM;
        [SerializeField]
        public Comm.BarJoinType BarJonType;
        /// <summary>
        /// Each corner struct carries its own AttachPos, which defaults to LeftDown whichever
        /// corner field holds it; a default shape is Null.
        /// </summary>
        [SerializeField]
        public Comm.UnfilledCornerStruct LeftDownUnfilledCorner;
        [SerializeField]
        public Comm.UnfilledCornerStruct LeftUpUnfilledCorner;
        [SerializeField]
        public Comm.UnfilledCornerStruct RightDownUnfilledCorner;
        [SerializeField]
        public Comm.UnfilledCornerStruct RightUpUnfilledCorner;
        public Comm.HBarInfoModeEnum hBarInfoModeEnum;
        public Comm.VBarInfoModeEnum vBarInfoModeEnum;
    }
}
