/*
 * Holds one corner cut-out: its type, which corner it sits at, an anchor point Pos, width and
 * height in metres and a bevel depth. One constructor builds an empty Null-type cut with all sizes
 * zero, and the other takes the sizes and limits the bevel depth. The millimetre properties read
 * and write the same metre fields scaled by 1000. The two offset properties turn AttachPos and the
 * sizes into vectors from Pos to the cut's end points.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 缺角类,包括缺角类型（长方形，倒角...），缺角指向方向，边长，倒角高度
    /// </summary>
    public class UnfilledCorner
    {
        public UnfilledCornerType unfilledCornerType;

        //缺角指向方向
        public UnfilledCornerAttachPos AttachPos;

        //倒角起始点位置（挂载到父对象上）
        Vector2 pos;

        //缺角的边长，m
        float widthM;
        float heightM;

        //倒角高度m
        float arcHeightM;

        //缺角边长对应杆件，倒角边长也看作杆件
        public Bar rectangleHBar;
        public Bar rectangleVBar;

        //倒角边对应的杆件
        public Bar bevelEdgeBar;

        //弧线对应杆件
        public ArcBar arcBar;

        /// <summary>
        /// 构造方法，用于初始化Null类型缺角
        /// </summary>
        /// <param name="_unfilledCornerAttachPos">缺角挂载位子（左上，左下，右上，右下）</param>
        /// <param name="_pos">缺角挂载位置（父对象位置）</param>
        public UnfilledCorner(UnfilledCornerAttachPos _unfilledCornerAttachPos, Vector2 _pos)
        {
            unfilledCornerType = UnfilledCornerType.Null;

            AttachPos = _unfilledCornerAttachPos;
            Pos = _pos;
            
            // With zero sizes, both offset properties return zero vectors for any AttachPos.
            WidthM = 0;
            HeightM = 0;

            ArcHeightM = 0;
        }

        /// <summary>
        /// 构造方法，用于初始化非Null类型的缺角
        /// </summary>
        /// <param name="_unfilledCornerType">缺角类型（长方形；倒角；弧形）</param>
        /// <param name="_widthM">缺角边长m，x方向</param>
        /// <param name="_heightM">缺角高度，y方向</param>
        /// <param name="_arcHeightM">倒角部分，与直边接合点到中点的距离</param>
        public UnfilledCorner(UnfilledCornerAttachPos _unfilledCornerAttachPos, Vector2 _pos, 
            UnfilledCornerType _unfilledCornerType,
            float _widthM, float _heightM, float _arcHeightM=0)
        {
            unfilledCornerType = _unfilledCornerType;
            
            AttachPos = _unfilledCornerAttachPos;
            Pos = _pos;

            WidthM = _widthM;
            HeightM = _heightM;

            // Upper bound for the bevel depth is the width minus half the diagonal, never below zero,
            // e.g. width 1, height 1 gives 1 - 0.5*√2 ≈ 0.293 m.
            double maxArcHeightM = Math.Max(0.0, _widthM - 0.5 * Math.Sqrt(_widthM * _widthM
                + _heightM * _heightM));

            // Depths above the limit are cut to 98% of it, so the bevel stays just under the
            // bound. For example, width 1, height 1 and a requested depth of 0.5 give 0.293 × 0.98
            // ≈ 0.287 m. If the width is small against the diagonal, the limit is zero and any
            // positive depth becomes 0. For example, width 1 and height 2 give 1 − 0.5·√5 < 0, so
            // the limit is 0.
            if (_arcHeightM > maxArcHeightM)
            {
                ArcHeightM = (float)maxArcHeightM * 0.98f;
            }
            else
            {
                ArcHeightM = _arcHeightM;
            }
            
        }

        #region 成员查询修改
        /// <summary>
        /// The setters store values as given, with no range checks.
        /// </summary>
        public float WidthM
        {
            get
            {
                return widthM;
            }
            set
            {
                widthM = value;
            }
        }

        public float HeightM
        {
            get
            {
                return heightM;
            }
            set
            {
                heightM = value;
            }
        }

        /// <summary>
        /// Only the constructor applies the bevel-depth limit. Later writes through this property
        /// or ArcHeightMM are stored unchanged, even if they exceed it.
        /// </summary>
        public float ArcHeightM
        {
            get
            {
                return arcHeightM;
            }
            set
            {
                arcHeightM = value;
            }
        }

        /// <summary>
        /// This converts to and from the metre field. For example, setting 250 mm stores 0.25 m,
        /// and reading it back gives 250.
        /// </summary>
        public float WidthMM
        {
            get
            {
                return widthM * 1000;
            }
            set
            {
                widthM = value * 0.001f;
            }
        }

        public float HeightMM
        {
            get
            {
                return heightM * 1000;
            }
            set
            {
                heightM = value * 0.001f;
            }
        }

        public float ArcHeightMM
        {
            get
            {
                return arcHeightM * 1000;
            }
            set
            {
                arcHeightM = value * 0.001f;
            }
        }

        /// <summary>
        /// This is the offset from Pos to one end of the cut. It lies along one side of the corner,
        /// chosen by AttachPos. For LeftDown it is (width, 0), and the matching RightPtOffsetM is
        /// (0, height).
        /// </summary>
        public Vector2 LeftPtOffsetM
        {
            get
            {
                if(AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    return new Vector2(widthM, 0);
                }
                else if (AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    return new Vector2(0, -heightM);
                }
                else if (AttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    return new Vector2(0, heightM);
                }
                else if (AttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    return new Vector2(-widthM, 0);
                }
                else
                {
                    // Any AttachPos other than the four listed corners gives no offset.
                    return Vector2.zero;
                }
            }
        }

        /// <summary>
        /// This is the other end of the cut, on the adjacent side. In each case it swaps the axis
        /// used by LeftPtOffsetM, so the two points span the width and the height.
        /// </summary>
        public Vector2 RightPtOffsetM
        {
            get
            {
                if (AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    return new Vector2(0, heightM);
                }
                else if (AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    return new Vector2(widthM, 0);
                }
                else if (AttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    return new Vector2(-widthM, 0);
                }
                else if (AttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    return new Vector2(0, -heightM);
                }
                else
                {
                    return Vector2.zero;
                }
            }
        }

        public Vector2 Pos
        {
            get
            {
                return pos;
            }
            set
            {
                pos = value;
            }
        }
        #endregion
    }
}
