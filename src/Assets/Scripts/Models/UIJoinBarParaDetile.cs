/*
 * Serializable join-bar endpoints as two Vector2 points, P1MM and P2MM.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIJoinBarParaDetile {
        public Vector2 P1MM;
        public Vector2 P2MM;
    }
}
