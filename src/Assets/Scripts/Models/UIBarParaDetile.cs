/*
 * Serializable bar alignment, reference side and offset; the defaults are Center, Null and 0.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UIBarParaDetile {
        public BarAlign Align;
        public Comm.RefBarPos RefBar;
        public float Offset;
    }
}
