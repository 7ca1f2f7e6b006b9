/*
 * Serializable corner-bar group: two Vector2 points and a float angle.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UICornerBarGroupParaDetile {
        public Vector2 P1MM;
        public Vector2 P2MM;
        public float Angle;
    }
}
