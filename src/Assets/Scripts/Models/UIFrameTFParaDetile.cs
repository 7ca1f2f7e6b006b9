/*
 * Serializable parameters: two Vector2 points, Width1MM, and an int DivideCount that defaults to
 * 0.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIFrameTFParaDetile {
        public Vector2 P1MM;
        public Vector2 P2MM;
        public float Width1MM;
        public int DivideCount;
    }
}
