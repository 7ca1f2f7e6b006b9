/*
 * A group of sliding leaves in one opening. The opening P1M-P2M is split into Count leaves of
 * equal width, and neighbouring leaves overlap by the leaf bar width, so their meeting stiles lie
 * over each other: an opening W wide gives leaves (W + (Count - 1) * _leafWidthM) / Count wide, and
 * slot i starts at P1M.x + i * (leaf width - _leafWidthM).
 * _pathWayType puts the leaves on tracks (PathWay). A part of two digits "st" is the leaf in slot s
 * on track t; a part of three digits "nts" is a screen, element n, on track t over slot s. So
 * "00-11-20-320" holds leaves on tracks 0, 1 and 0 and a screen on track 2 over slot 0.
 * Each element slides one slot, and EndP1M is the corner of that slot. It can slide into a
 * neighbouring slot that nothing else holds on its own track, or that is held by one that slides on
 * the same way first. If it can go either way, it takes the side left free on its track, else
 * the side whose leaf is on the lower track, else the left. An element that can go neither way
 * does not slide: a leaf is fixed, and in a glass sash a screen is hinged (ScreenLeaf), as in
 * "00-11-201".
 */
using Assets.Scripts.Interface;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 推拉窗扇
    /// </summary>
    public class BaseSash : CCBase
    {
        public SashType sashType;
        public int Count = 2;                                           // 扇数
        public string _pathWayType = "00-11";                           // 路径编码
        public LeafOpenWay _leafOpenWay;                                // 平开纱扇的开启方式
        public float _leafWidthM;                                       // 扇框宽度，也是相邻两扇的搭接量
        public List<SashElement> _sashElementList;
        private BarJoinType barJoinType = BarJoinType.Straight45;       // 扇框拼接方式

        public BaseSash(Vector2 _p1, Vector2 _p2, float leafWidthM, string typeName)
        {
            TypeName = typeName;
            sashType = typeName == "ScreenSash" ? SashType.ScreenSash : SashType.GlassSash;
            P1M = _p1;
            P2M = _p2;
            _leafWidthM = leafWidthM;
            _leafOpenWay = VirtualCCHelper.ParaConfig.LeafDefaultOpenWay;
            ReCalSash();
        }

        public BarJoinType BarJoinType
        {
            get { return barJoinType; }
            set { barJoinType = value; }
        }

        /// <summary>
        /// 单扇宽度
        /// </summary>
        private float LeafWidthM
        {
            get { return (P2M.x - P1M.x + (Count - 1) * _leafWidthM) / Count; }
        }

        private Vector2 GetSlotP1M(int slot)
        {
            return new Vector2(P1M.x + slot * (LeafWidthM - _leafWidthM), P1M.y);
        }

        /// <summary>
        /// One entry per part of the path code, in code order: slot, track, the slot it slides
        /// to, and 1 for a leaf or 0 for a screen.
        /// </summary>
        private List<int[]> GetLayout()
        {
            List<int[]> items = _pathWayType.Split('-').Select(part => part.Length == 2
                ? new[] { part[0] - '0', part[1] - '0', 0, 1 }
                : new[] { part[2] - '0', part[1] - '0', 0, 0 }).ToList();
            int[] leafTrack = new int[Count];
            items.Where(x => x[3] == 1).ToList().ForEach(x => leafTrack[x[0]] = x[1]);
            items.ForEach(x =>
            {
                bool toLeft = CanSlide(items, x, -1);
                bool toRight = CanSlide(items, x, 1);
                if (toLeft && toRight)
                {
                    bool leftFree = !items.Any(o => o[1] == x[1] && o[0] == x[0] - 1);
                    bool rightFree = !items.Any(o => o[1] == x[1] && o[0] == x[0] + 1);
                    toLeft = leftFree != rightFree ? leftFree : leafTrack[x[0] - 1] <= leafTrack[x[0] + 1];
                }
                x[2] = toLeft ? x[0] - 1 : toRight ? x[0] + 1 : x[0];
            });
            return items;
        }

        private bool CanSlide(List<int[]> items, int[] x, int step)
        {
            int slot = x[0] + step;
            if (slot < 0 || slot >= Count)
            {
                return false;
            }
            int[] other = items.FirstOrDefault(o => o[1] == x[1] && o[0] == slot);
            return other == null || CanSlide(items, other, step);
        }

        /// <summary>
        /// 按扇数和路径编码重新生成各扇，原有的扇全部丢弃。A code whose two-digit parts do not
        /// number Count, as after the count changes, gives way to leaves on tracks 0 and 1 by
        /// turns ("00-11-20").
        /// </summary>
        public void ReCalSash()
        {
            if (_pathWayType == null || _pathWayType.Split('-').Count(part => part.Length == 2) != Count)
            {
                _pathWayType = string.Join("-", Enumerable.Range(0, Count).Select(i => i + "" + i % 2));
            }
            _sashElementList = new List<SashElement>();
            GetLayout().ForEach(x =>
            {
                Vector2 p1 = GetSlotP1M(x[0]);
                Vector2 p2 = new Vector2(p1.x + LeafWidthM, P2M.y);
                if (x[3] == 0 && x[2] == x[0] && sashType == SashType.GlassSash)
                {
                    _sashElementList.Add(new SashElement(new ScreenLeaf(p1, p2, _leafOpenWay, _leafWidthM), SashType.ScreenSash));
                    return;
                }
                LeafOpenWay leafOpenWay = x[2] < x[0] ? LeafOpenWay.LeftPush : x[2] > x[0] ? LeafOpenWay.RigthPush : LeafOpenWay.None;
                SashType leafSashType = x[3] == 1 ? sashType : SashType.ScreenSash;
                _sashElementList.Add(new SashElement(new SashLeaf(p1, p2, x[1], 1, leafOpenWay, BarJoinType, GetSlotP1M(x[2]), _leafWidthM, leafSashType), leafSashType));
            });
        }

        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        /// <summary>
        /// Keeps the leaves, moves them to the slots of the current size and join type, and
        /// recalculates each one.
        /// </summary>
        public override void ReCal()
        {
            List<int[]> layout = GetLayout();
            for (int i = 0; i < _sashElementList.Count; i++)
            {
                Vector2 p1 = GetSlotP1M(layout[i][0]);
                Vector2 p2 = new Vector2(p1.x + LeafWidthM, P2M.y);
                SashLeaf sashLeaf = _sashElementList[i]._sashLeaf as SashLeaf;
                if (sashLeaf != null)
                {
                    sashLeaf.UpdateSize(p1, p2, GetSlotP1M(layout[i][2]));
                    sashLeaf._frameJoinType = BarJoinType;
                }
                else
                {
                    ScreenLeaf screenLeaf = (ScreenLeaf)_sashElementList[i]._sashLeaf;
                    screenLeaf.UpdateSize(p1, p2);
                    screenLeaf.BarJoinType = BarJoinType;
                }
                _sashElementList[i]._sashLeaf.ReCal();
            }
        }
    }
}
