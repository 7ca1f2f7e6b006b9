/*
 * Serializable attach flags for the four sides; all of them default to false.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIWallParaDetile {
        public bool _upAttach;
        public bool _downAttach;
        public bool _leftAttach;
        public bool _rightAttach;
    }
}
