/*
 * Serializable parameters: two Vector2 points, ArcCount, and a SecondArc flag with SArcWidthMM and
 * SArcHeightMM; SecondArc defaults to false.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameAParaDetile {
        public Vector2 P1MM;
        public Vector2 P2MM;
        public int ArcCount;
        public bool SecondArc;
        public float SArcWidthMM;
        public float SArcHeightMM;
    }
}
