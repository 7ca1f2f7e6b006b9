/*
 * Adds a width and a height, each stored in metres, to the base hole data. Each has a millimetre
 * property that converts by 1000 on read and by 0.001 on write.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 矩形槽
    /// </summary>
    [Serializable]
    public class RectangleHole : BaseHole
    {
        /// <summary>
        /// Both sizes are serialized in metres only. The MM properties keep no state of their own.
        /// </summary>
        [SerializeField]
        /// <summary>
        /// 宽度
        /// </summary>
        private float widthM;
        /// <summary>
        /// 高度
        /// </summary>
        [SerializeField]
        private float heightM;

        /// <summary>
        /// TypeName keeps the value the base constructor sets.
        /// </summary>
        public RectangleHole(int attachPt, int holeType, Vector2 offsetM, float _widthM, float _heightM) :
            base(attachPt, holeType, offsetM) {
            widthM = _widthM;
            heightM = _heightM;
        }

        public float WidthM {
            get => widthM;
            set => widthM = value;
        }


        /// <summary>
        /// 宽度 为毫米
        /// </summary>
        public float WidthMM {
            // For example, a width of 0.12 m reads as 120 mm, and setting 30 mm stores 0.03 m.
            get => widthM * 1000;
            set => widthM = value * 0.001f;
        }

        public float HeightM {
            get => heightM;
            set => heightM = value;
        }

        /// <summary>
        /// 高度 为毫米
        /// </summary>
        public float HeightMM {
            // Height uses the same conversion as width, acting on heightM.
            get => heightM * 1000;
            set => heightM = value * 0.001f;
        }
    }
}
