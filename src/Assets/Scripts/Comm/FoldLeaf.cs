/*
 * Models a folding unit as a row of Leaf objects that split the span from P1M to P2M into
 * TotalCount equal-width strips. The constructor and ReCalFoldLeaf rebuild the list and assign
 * each leaf an opening side and direction. UpdateLeaf only moves the existing leaves, and ReCal
 * only restyles them. Changing LeftCount or RightCount therefore needs ReCalFoldLeaf before the
 * next UpdateLeaf.
 */
using Assets.Scripts.Interface;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class FoldLeaf : CCBase

    {
        /// <summary>
        /// Leaves with index below this open to the left, and the rest open to the right, so the
        /// defaults give three left leaves and one right leaf.
        /// </summary>
        private int _leftCount = 3;
        private int _rightCount = 1;

        public Vector2 _arrowP1M;
        public Vector2 _arrowP2M;

        public float _leafWidthM;
        private LeafOpenMethod _openMethod = LeafOpenMethod.Out;
        private BarJoinType _barJoinType = BarJoinType.Straight45;
        private bool _existJointBar;
        public List<Leaf> _leafElementList;

        public FoldLeaf(Vector2 _p1, Vector2 _p2, float leafWidthM = 0.5f) : base()
        {
            TypeName = "FoldLeaf";
            P1M = _p1;
            P2M = _p2;
            _leafWidthM = leafWidthM;

            _leafElementList = new List<Leaf>();
            LeafOpenWay leafOpenWay1= LeafOpenWay.None;
            Vector2 v2 = Vector2.zero;

            // For example, with P1M.x 0, P2M.x 2 and counts 3+1, w is 0.5 and the leaves cover
            // 0–0.5, 0.5–1, 1–1.5 and 1.5–2. The first three open OutwardLeft and the last opens
            // OutwardRight. When TotalCount is 0 the loop does not run and the list stays empty.
            float w = (P2M.x - P1M.x) / TotalCount;
            for (int i = 0; i < TotalCount; i++)
            {
                // If the open method is neither In nor Out, leafOpenWay1 is never assigned and
                // every leaf gets None.
                if (_openMethod == LeafOpenMethod.In)
                {
                    leafOpenWay1 = i < _leftCount ? LeafOpenWay.InwardLeft : LeafOpenWay.InwardRight;
                }
                else if (_openMethod == LeafOpenMethod.Out)
                {
                    leafOpenWay1 = i < _leftCount ? LeafOpenWay.OutwardLeft : LeafOpenWay.OutwardRight;
                }

                // Each leaf starts where the previous one ended, carried in v2, and spans from
                // P1M.y to P2M.y. The first leaf is pinned to P1M.
                Vector2 pLeafP1 = new Vector2(v2.x, P1M.y);
                if (i == 0)
                {
                    pLeafP1 = P1M;
                }
                
                Vector2 pLeafP2 = new Vector2(pLeafP1.x + w, P2M.y);
                // The last leaf is pinned to P2M so that float rounding in w cannot leave a gap or
                // overhang at the far end.
                if (i == (TotalCount - 1))
                {
                    pLeafP2 = P2M;
                }
                v2 = pLeafP2;
                _leafElementList.Add(new Leaf(pLeafP1, pLeafP2, leafOpenWay1, _barJoinType, 0, _leafWidthM));
            }
        }

        /// <summary>
        /// The setter only stores the value, and the leaf list keeps its old count until
        /// ReCalFoldLeaf runs.
        /// </summary>
        public int LeftCount
        {
            get
            {
                return _leftCount;
            }
            set
            {
                _leftCount = value;
            }
        }

        public int RightCount
        {
            get
            {
                return _rightCount;
            }
            set
            {
                _rightCount = value;
            }
        }

        public int TotalCount
        {
            get
            {
                return _leftCount + _rightCount;
            }
        }

        public bool ExistJointBar
        {
            get
            {
                return _existJointBar;
            }
            set
            {
                _existJointBar = value;
            }
        }

        public LeafOpenMethod LeafOpenMethod
        {
            get
            {
                return _openMethod;
            }

            set
            {
                _openMethod = value;
            }
        }

        public BarJoinType BarJoinType
        {
            get
            {
                return _barJoinType;
            }

            set
            {
                _barJoinType = value;
            }
        }

        /// <summary>
        /// This repeats the constructor's split but keeps the existing Leaf objects and their open
        /// ways. The list must hold at least TotalCount leaves, or indexing throws.
        /// </summary>
        public void UpdateLeaf(Vector2 _p1, Vector2 _p2)
        {
            // Both corners are rounded through VirtualCCHelper.RoundM before the split, so the
            // leaf edges are derived from the rounded values.
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);

            // 反复执行，避免拉变形一了
            Vector2 v2 = Vector2.zero;

            float w = (P2M.x - P1M.x) / TotalCount;
            for (int i = 0; i < TotalCount; i++)
            {
                Vector2 pLeafP1 = new Vector2(v2.x, P1M.y);
                if (i == 0)
                {
                    pLeafP1 = P1M;
                }

                Vector2 pLeafP2 = new Vector2(pLeafP1.x + w, P2M.y);
                if (i == (TotalCount - 1))
                {
                    pLeafP2 = P2M;
                }
                v2 = pLeafP2;

                _leafElementList[i].UpdateSize(pLeafP1, pLeafP2);
            }
        }

        /// <summary>
        /// Resizing always keeps the current leaves rather than rebuilding them.
        /// </summary>
        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            UpdateLeaf(_p1, _p2);
        }

        /// <summary>
        /// Discards all leaves and rebuilds them from the current counts, open method and join
        /// type. Run it after changing LeftCount, RightCount or LeafOpenMethod when leaf sides must
        /// be reassigned.
        /// </summary>
        public void ReCalFoldLeaf()
        {
            _leafElementList.Clear();

            LeafOpenWay leafOpenWay1 = LeafOpenWay.None;
            Vector2 v2 = Vector2.zero;

            // 根据既定的画叶子的规则，开始画啦
            float w = (P2M.x - P1M.x) / TotalCount;
            for (int i = 0; i < TotalCount; i++)
            {
                if (_openMethod == LeafOpenMethod.In)
                {
                    leafOpenWay1 = i < _leftCount ? LeafOpenWay.InwardLeft : LeafOpenWay.InwardRight;
                }
                else if (_openMethod == LeafOpenMethod.Out)
                {
                    leafOpenWay1 = i < _leftCount ? LeafOpenWay.OutwardLeft : LeafOpenWay.OutwardRight;
                }

                Vector2 pLeafP1 = new Vector2(v2.x, P1M.y);
                if (i == 0)
                {
                    pLeafP1 = P1M;
                }

                Vector2 pLeafP2 = new Vector2(pLeafP1.x + w, P2M.y);
                if (i == (TotalCount - 1))
                {
                    pLeafP2 = P2M;
                }
                v2 = pLeafP2;
                _leafElementList.Add(new Leaf(pLeafP1, pLeafP2, leafOpenWay1, _barJoinType, _leafWidthM));
            }
        }


        /// <summary>
        /// Resets every leaf's Angle to 0 and pushes the current join type to it. It flips inward
        /// and outward to match the open method while keeping each leaf's left or right side,
        /// leaves None unchanged, and then lets each leaf recalculate.
        /// </summary>
        public override void ReCal()
        {
            _leafElementList.ForEach(x =>
            {
                x.Angle = 0;
                x.BarJoinType = _barJoinType;
                if (_openMethod == LeafOpenMethod.In)
                {
                    if (x.LeafOpenWay == LeafOpenWay.OutwardLeft)
                    {
                        x.LeafOpenWay = LeafOpenWay.InwardLeft;
                    }
                    if (x.LeafOpenWay == LeafOpenWay.OutwardRight)
                    {
                        x.LeafOpenWay = LeafOpenWay.InwardRight;
                    }

                }
                else if (_openMethod == LeafOpenMethod.Out)
                {
                    if (x.LeafOpenWay == LeafOpenWay.InwardLeft)
                    {
                        x.LeafOpenWay = LeafOpenWay.OutwardLeft;
                    }
                    if (x.LeafOpenWay == LeafOpenWay.InwardRight)
                    {
                        x.LeafOpenWay = LeafOpenWay.OutwardRight;
                    }
                }
                x.ReCal();
            });

        }

    }
}
