/*
 * Adds a radius, stored in metres, to the base hole data. RadiusMM scales that same field by 1000
 * on read and by 0.001 on write.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 圆形洞
    /// </summary>
    [Serializable]
    public class CircleHole : BaseHole
    {
        [SerializeField]
        // 半径
        private float radiusM;

        /// <summary>
        /// The position data goes to the base constructor, which sets TypeName to the base class
        /// name.
        /// </summary>
        public CircleHole(int attachPt, int holeType, Vector2 offsetM,
            float _radiusM) :
            base(attachPt, holeType, offsetM) {
            radiusM = _radiusM;
        }

        /// <summary>
        /// 半径
        /// </summary>
        public float RadiusM {
            get => radiusM;
            set => radiusM = value;
        }

        /// <summary>
        /// 半径 Mm为单位
        /// </summary>
        public float RadiusMM {
            // For example, a radius of 0.004 m reads as 4 mm.
            get => radiusM * 1000;
            set => radiusM = value * 0.001f;
        }
    }
}
