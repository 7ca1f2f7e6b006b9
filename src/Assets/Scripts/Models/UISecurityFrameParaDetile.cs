/*
 * Serializable holder for a single int _count, which defaults to 0.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UISecurityFrameParaDetile {
        public int _count;
    }
}
