/*
 * Assembles a fixed sash leaf from four frame bars, a glass pane inset by the bar width, and both
 * a window lock and a door lock placed on the outer rectangle. The full style string sets the
 * number of distinct path ways, which splits a fixed total depth into equal slots. The current
 * style picks the slot this leaf uses. Cal creates every part from the two corners. ReCal rewrites
 * the outline lists in place, passes corners to the children through their Update methods, then
 * sets each child's depth and calls its ReCal. Update only stores corners, so ReCal must follow
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static UnityEngine.Debug;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 样式固定窗扇
    /// </summary>
    public class AnySashFixedLeaf : GALSARENDrawBase
    {
        //样式
        private string sashInfo;
        //当前样式
        private string currentSashInfo;
        //玻璃
        private AnySashFixedGlass anyGlass;
        private AnySashFixedLock anyLeafLock;
        private AnySashDoorFixedLock anyDoorLock;
        //扇梃集合
        private List<LeafBar> anyLeafBarList;
        /// <summary>
        /// Full depth shared by all path ways; each way gets totalZLength divided by TotalPathWay.
        /// </summary>
        private double totalZLength = 0.09F;
        //扇框的宽度
        private double leafWidthM = 0.05F;
        //外轮廓点
        private List<Vector2d> ptOutList;
        //内轮廓点
        private List<Vector2d> ptInList;
        private BarJoinType frameJoinType = BarJoinType.Straight45;
        private LeafOpenWay leafOpenWay;
        private double xOffset = 0;
        //总路数
        public int TotalPathWay
        {
            get
            {
                // Each part between '-' signs adds the digit in its second character. Parts
                // shorter than two characters are skipped, and a non-digit there makes int.Parse
                // throw. For example, parts A0, B1 and C1 yield the ways {0,1}, giving a count of
                // 2.
                List<string> parts = sashInfo.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                List<int> ways = new List<int>();
                parts.ForEach(item =>
                {
                    if (item.Length >= 2)
                    {
                        int pathWay = int.Parse(item.Substring(1, 1));
                        if (!ways.Contains(pathWay))
                        {
                            ways.Add(pathWay);
                        }
                    }
                });
                // A style with no part of two or more characters gives 0, which makes HalfZLength
                // divide by zero and become infinite.
                return ways.Count;
            }
        }
        //当前路数
        public int CurrentPathWay
        {
            get
            {
                // Reads the way number from the second character of the current style; it throws
                // if that style is shorter than two characters or the character is not a digit.
                return int.Parse(currentSashInfo.Substring(1, 1));
            }
        }
        /// <summary>
        /// 当前窗扇的深度位置
        /// </summary>
        public double CurrentZPos
        {
            get
            {
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    // Slots are stacked from +z downwards. With two ways HalfZLength is 0.0225, so
                    // way 0 is centred at 0.045 - 0.0225 = 0.0225 and way 1 at 0.0225 - 0.045 =
                    // -0.0225.
                    return totalZLength * 0.5D - HalfZLength - CurrentPathWay * 2 * HalfZLength;
                }
                // In 2D each further way moves 0.0025 towards -z, so way 2 sits at -0.005.
                return -0.0025F * CurrentPathWay;
            }
        }

        /// <summary>
        /// 半个深度
        /// </summary>
        public double HalfZLength
        {
            // Half the depth of one slot. It depends on sashInfo through TotalPathWay, so it is
            // recomputed on every read.
            get { return 0.5F * totalZLength / TotalPathWay; }
        }

        public List<LeafBar> LeafBarList
        {
            get
            {
                return anyLeafBarList;
            }

            set
            {
                anyLeafBarList = value;
            }
        }

        public AnySashFixedGlass AnyGlass
        {
            get
            {
                return anyGlass;
            }

            set
            {
                anyGlass = value;
            }
        }

        public LeafOpenWay LeafOpenWay
        {
            get
            {
                return leafOpenWay;
            }

            set
            {
                leafOpenWay = value;
            }
        }

        public AnySashFixedLock AnyLeafLock
        {
            get
            {
                return anyLeafLock;
            }

            set
            {
                anyLeafLock = value;
            }
        }

        /// <summary>
        /// 梃交接方式
        /// </summary>
        public BarJoinType BarJoinType
        {
            get
            {
                return frameJoinType;
            }

            set
            {
                frameJoinType = value;
            }
        }

        /// <summary>
        /// 是否是玻璃
        /// </summary>
        public bool IsGlass
        {
            get
            {
                // A current style of exactly two characters counts as glass.
                return currentSashInfo.Length == 2 ? true : false;
            }
        }

        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Both modes return the origin because the bar and outline points are built from
                // p1M and p2M directly, not relative to a centre.
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    return new Vector3d(0, 0, 0);
                }
                return new Vector3d(0, 0, 0);
            }
        }

        public AnySashDoorFixedLock AnyDoorLock
        {
            get
            {
                return anyDoorLock;
            }

            set
            {
                anyDoorLock = value;
            }
        }
        /// <summary>
        /// 偏移量，外部控制，统控门的偏移量
        /// </summary>
        public double XOffset
        {
            get
            {
                return xOffset;
            }

            set
            {
                xOffset = value;
            }
        }

        /// <summary>
        /// 窗扇
        /// </summary>
        public AnySashFixedLeaf(Vector2d _p1M, Vector2d _p2M, FrameBase _frm, double _leafWidthM,string _sashType, string _currentSashInfo, LeafOpenWay _leafOpenWay,double _xOffset)
        {
            this.typeName = this.GetType().Name;
            p1M = _p1M;
            p2M = _p2M;
            XOffset = _xOffset;
            leafOpenWay = _leafOpenWay;
            ownFrame = _frm;
            leafWidthM = _leafWidthM;
            sashInfo = _sashType;
            currentSashInfo = _currentSashInfo;
            Cal();
        }

        public override void Cal()
        {
            // centerPt is the first corner, not a midpoint. The outer rectangle runs p1,
            // (p1.x,p2.y), p2, (p2.x,p1.y).
            centerPt = p1M;
            this.anyLeafBarList = new List<LeafBar>();
            this.ptOutList = new List<Vector2d>();
            this.ptInList = new List<Vector2d>();


            ptOutList.Add(p1M);
            ptOutList.Add(new Vector2d(p1M.x, p2M.y));
            ptOutList.Add(p2M);
            ptOutList.Add(new Vector2d(p2M.x, p1M.y));

            // The inner rectangle is the outer one inset by leafWidthM on every side. Corners
            // (0,0) and (1,2) with width 0.05 give (0.05,0.05), (0.05,1.95), (0.95,1.95) and
            // (0.95,0.05).
            ptInList.Add(new Vector2d(p1M.x + leafWidthM, p1M.y + leafWidthM));
            ptInList.Add(new Vector2d(p1M.x + leafWidthM, p2M.y - leafWidthM));
            ptInList.Add(new Vector2d(p2M.x - leafWidthM, p2M.y - leafWidthM));
            ptInList.Add(new Vector2d(p2M.x - leafWidthM, p1M.y + leafWidthM));

            // One bar per outer edge, given by consecutive point indices with the last wrapping
            // back to 0; all four bars share the same depth slot.
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 0, 1, 0, leafWidthM, CurrentZPos, HalfZLength));
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 1, 2, 0, leafWidthM, CurrentZPos, HalfZLength));
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 2, 3, 0, leafWidthM, CurrentZPos, HalfZLength));
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 3, 0, 0, leafWidthM, CurrentZPos, HalfZLength));




            anyLeafBarList.ForEach(item =>
            {
                item.Cal();
            });

            // The glass spans the inner rectangle's opposite corners and gets half the leaf's half
            // depth, so it is thinner than the bars.
            anyGlass = new AnySashFixedGlass(ptInList[0], ptInList[2],
                ownFrame, CurrentZPos, HalfZLength * 0.5f);
            // Both locks are always created on the outer rectangle, and each picks its edge from
            // LeafOpenWay.
            anyLeafLock = new AnySashFixedLock(ptOutList[0], ptOutList[2], ownFrame, LeafOpenWay, CurrentZPos, HalfZLength);
            anyDoorLock = new AnySashDoorFixedLock(ptOutList[0], ptOutList[2], ownFrame, LeafOpenWay, CurrentZPos, HalfZLength);
        }

        public override void ReCal()
        {
            centerPt = p1M;
            // Returns early if the outline lists do not hold four points each, as when Cal has not
            // filled them.
            if (ptOutList.Count != 4 || ptInList.Count != 4)
            {
                return;
            }
            // The lists are overwritten in place, so the same list objects that were handed to the
            // bars in Cal are the ones that change.
            ptOutList[0] = p1M;
            ptOutList[1] = new Vector2d(p1M.x, p2M.y);
            ptOutList[2] = p2M;
            ptOutList[3] = new Vector2d(p2M.x, p1M.y);
            ptInList[0] = new Vector2d(p1M.x + leafWidthM, p1M.y + leafWidthM);
            ptInList[1] = new Vector2d(p1M.x + leafWidthM, p2M.y - leafWidthM);
            ptInList[2] = new Vector2d(p2M.x - leafWidthM, p2M.y - leafWidthM);
            ptInList[3] = new Vector2d(p2M.x - leafWidthM, p1M.y + leafWidthM);
            // Children get their new corners before their ReCal, because the locks' ReCal reruns
            // Cal from the stored corners.
            anyGlass.Update(ptInList[0], ptInList[2]);

            anyLeafLock.Update(ptOutList[0], ptOutList[2]);
            anyDoorLock.Update(ptOutList[0], ptOutList[2]);
            if (AttachObject != null)
            {
                AttachObject.transform.position = DrawCenterPt3;
            }
            // Depth is reassigned on every ReCal because CurrentZPos follows the current show mode
            // and style.
            anyLeafBarList.ForEach(item =>
            {
                item.ZPos = CurrentZPos;
                item.ReCal();
            });
            anyGlass.ZPos = CurrentZPos;
            anyGlass.ReCal();
            anyLeafLock.ZPos = CurrentZPos;
            anyLeafLock.ReCal();
            anyDoorLock.ZPos = CurrentZPos;
            anyDoorLock.ReCal();

        }

        /// <summary>
        /// The second corner arrives as a Vector2 and is converted to Vector2d; nothing is
        /// recalculated until ReCal.
        /// </summary>
        public void Update(Vector2d _p1m, Vector2 _p2m)
        {
            p1M = _p1m;
            p2M = _p2m;
        }

    }
}
