/*
 * Holds the serializable data for one hole: an integer attach point, an integer hole type, an
 * offset from the edge stored in metres, a type name and an attached GameObject. Unity serializes
 * the fields, and the properties wrap them. OffsetMM reads and writes the same metre field through
 * a scale of 1000, so no millimetre value is stored separately.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 洞基础数据
    /// </summary>
    [Serializable]
    public class BaseHole
    {
        /// <summary>
        /// 类型名称
        /// </summary>
        [SerializeField]
        public string TypeName;
        /// <summary>
        /// 位置
        /// </summary>
        [SerializeField]
        protected int attachPt;
        /// <summary>
        /// 洞的类型
        /// </summary>
        [SerializeField]
        protected int holeType;

        // 相对于边缘的距离
        [SerializeField]
        protected Vector2 offsetM;

        // 预制体对象
        [SerializeField]
        public GameObject AttachObject;

        /// <summary>
        /// Subclass constructors run this too, so TypeName is "BaseHole" for them as well unless it
        /// is reassigned. AttachObject starts out null.
        /// </summary>
        public BaseHole(int attachPt, int holeType, Vector2 offsetM) {
            this.TypeName = nameof(BaseHole);
            this.AttachPt = attachPt;
            this.HoleType = holeType;
            this.OffsetM = offsetM;
            this.AttachObject = null;
        }

        public int AttachPt {
            get => attachPt;
            set => attachPt = value;
        }

        public int HoleType {
            get => holeType;
            set => holeType = value;
        }

        /// <summary>
        /// 相对于边缘的距离/m
        /// </summary>
        public Vector2 OffsetM {
            get => offsetM;
            set => offsetM = value;
        }

        /// <summary>
        /// 相对于边缘的距离/mm
        /// </summary>
        public Vector2 OffsetMM {
            // For example, an offset of (0.05, 0.1) m reads as (50, 100) mm, and setting (20, 0)
            // mm stores (0.02, 0) m.
            get => offsetM * 1000;
            set => offsetM = value * 0.001f;
        }
    }
}
