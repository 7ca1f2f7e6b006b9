/*
 * Serializable pair of float X offsets, leftXOffsetMM and rightXOffsetMM; both default to 0.
 */
using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    [Serializable]
    public struct UICCBaseOffsetParaDetile {
        [SerializeField]
        public float leftXOffsetMM;
        [SerializeField]
        public float rightXOffsetMM;
    }
}
