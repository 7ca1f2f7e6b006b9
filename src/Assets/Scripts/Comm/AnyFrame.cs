/*
 * A free-shape sunroom frame. Its parameter gives the bottom-left corner P1M, the bounding size
 * WidthM x HeightM and the lengths of its shape. The frame keeps the corners as "vectors": x and y
 * scaled to 0..1 of that size, so (0.5, 1) is the middle of the top edge. TransVectorToAbsolute and
 * TransAbsoluteToVector convert between the two, and mullions and labels are stored as vectors,
 * so they follow every change of size.
 *
 * Corners are listed clockwise, starting at the bottom-left where the shape has one: a rectangle
 * is (0,0), (0,H), (W,H), (W,0). Frame bar i runs from corner i to corner i+1 (the last one back
 * to corner 0) and is an arc when its height is not zero; a positive height bulges outwards.
 * Each corner also has a PosPointItem whose join type says how bar i-1 and bar i meet there.
 *
 * Outer points are the corners themselves. Inner points lie FrameWidthM inside: the two bars
 * meeting at a corner are moved inwards by the frame width and cut with each other, where an arc
 * is replaced by its circle shrunk by the width. Lap points are where each bar's quad stops: with
 * a 45 degree join both bars end on the line from the outer to the inner point; with StraightH
 * the more horizontal bar runs through to the outer corner and the other stops on its inner edge,
 * with StraightV the more vertical one runs through.
 *
 * The frame starts with one opening bounded by all its bars. A mullion cuts the opening it is
 * placed in between the nearest bars on either side and splits it in two; glass, walls, leaves
 * and sashes each fill one opening.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意形状框
    /// </summary>
    public class AnyFrame : FrameBase
    {
        /// <summary>
        /// Arc height the shape gives each frame bar; it is put on the bars when the parameter is
        /// set, and an arc edited on a bar afterwards keeps its own height.
        /// </summary>
        private List<double> shapeArcHeightList = new List<double>();

        /// <summary>
        /// A leaf of one kind may be added over a leaf of the other kind in the same opening.
        /// </summary>
        private static readonly Dictionary<SHCommandType, string> counterpartLeafMap = new Dictionary<SHCommandType, string>
        {
            { SHCommandType.Create_AnyScreenLeaf, "AnyGlassLeaf" },
            { SHCommandType.Create_AnyGlassLeaf, "AnyScreenLeaf" },
            { SHCommandType.Create_AnyDoubleScreenLeaf, "AnyDoubleGlassLeaf" },
            { SHCommandType.Create_AnyDoubleGlassLeaf, "AnyDoubleScreenLeaf" }
        };

        public AnyFrame(AnyFrameParameter _anyFrameParameter)
        {
            typeName = this.GetType().Name;
            guid = Guid.NewGuid();
            anyFrameParameter = _anyFrameParameter;
            CalPtVector();
            CalPtGroupOut();
            for (int i = 0; i < PointCount; i++)
            {
                frameBarGroup.Add(new FrameBar(this, i, i + 1 >= PointCount ? 0 : i + 1, 0, FrameWidthM));
            }
            InitPosPoint();
            SetShapeArcHeight();
            holeInfoGroup.Add(new HoleInfo(frameBarGroup.Cast<BarBase>().ToList()));
            Cal();
        }

        #region 属性
        /// <summary>
        /// A new parameter reshapes the frame: the corners are rebuilt and each bar takes the arc
        /// height of the new shape. ReCal must follow.
        /// </summary>
        public override AnyFrameParameter AnyFrameParameter
        {
            get { return anyFrameParameter; }
            set
            {
                anyFrameParameter = value;
                CalPtVector();
                CalPtGroupOut();
                SetShapeArcHeight();
            }
        }
        #endregion

        #region 坐标转换
        /// <summary>
        /// (0,0) is P1M and (1,1) the opposite corner of the bounding box: with P1M (1,2), WidthM 3
        /// and HeightM 2, (0.5,0.5) becomes (2.5,3).
        /// </summary>
        public override Vector2d TransVectorToAbsolute(Vector2d _value)
        {
            return new Vector2d(anyFrameParameter.P1M.x + _value.x * anyFrameParameter.WidthM,
                anyFrameParameter.P1M.y + _value.y * anyFrameParameter.HeightM);
        }
        public override Vector2d TransAbsoluteToVector(Vector2d _value)
        {
            return new Vector2d((_value.x - anyFrameParameter.P1M.x) / anyFrameParameter.WidthM,
                (_value.y - anyFrameParameter.P1M.y) / anyFrameParameter.HeightM);
        }
        #endregion

        #region 计算
        /// <summary>
        /// Rebuilds the outer, inner and lap points, then the frame bars, the mullions, the
        /// openings and the parts in them, in that order, since each reads the ones before.
        /// </summary>
        public override void Cal()
        {
            CalPtGroupOut();
            CalPtGroupIn();
            CalPtGroupLap();
            frameBarGroup.ForEach(item => item.ReCal());
            hvBarList.ForEach(item => item.ReCal());
            ReCalHoleAndGalsarenDraw();
        }
        /// <summary>
        /// The frame object stays where it is: its parts are placed in world coordinates.
        /// </summary>
        public override void ReCal()
        {
            Cal();
        }
        public override void CalPtGroupOut()
        {
            ptOutGroup.Clear();
            ptVectorGroup.ForEach(item => ptOutGroup.Add(TransVectorToAbsolute(item)));
        }
        public override void CalPtGroupIn()
        {
            ptInGroup.Clear();
            double width = FrameWidthM;
            for (int i = 0; i < PointCount; i++)
            {
                int pre = i - 1 < 0 ? PointCount - 1 : i - 1;
                int next = i + 1 >= PointCount ? 0 : i + 1;
                Vector2d prePt = ptOutGroup[pre];
                Vector2d curPt = ptOutGroup[i];
                Vector2d nextPt = ptOutGroup[next];
                // Each edge moved inwards: against the Normal, which points out of a clockwise outline.
                Vector2d preIn1 = VirtualSunHouseHelper.GetLineDownPt(prePt, curPt, prePt, width);
                Vector2d preIn2 = VirtualSunHouseHelper.GetLineDownPt(prePt, curPt, curPt, width);
                Vector2d curIn1 = VirtualSunHouseHelper.GetLineDownPt(curPt, nextPt, curPt, width);
                Vector2d curIn2 = VirtualSunHouseHelper.GetLineDownPt(curPt, nextPt, nextPt, width);
                bool preIsArc = frameBarGroup[pre].IsArcBar();
                bool curIsArc = frameBarGroup[i].IsArcBar();
                Vector2d ptIn;
                if (preIsArc && curIsArc)
                {
                    Circle preCircle = GetInCircle(pre);
                    Circle curCircle = GetInCircle(i);
                    // Two arcs of one circle meet along the radius through the corner.
                    if (Vector2d.Distance(preCircle.Pt, curCircle.Pt) < VirtualSunHouseHelper.FloatEpsilon)
                    {
                        ptIn = curCircle.Pt + (curPt - curCircle.Pt).normalized * curCircle.R;
                    }
                    else
                    {
                        ptIn = VirtualSunHouseHelper.CircleIntersectCircle(preCircle, curCircle, curPt);
                    }
                }
                else if (preIsArc || curIsArc)
                {
                    Circle circle = GetInCircle(preIsArc ? pre : i);
                    Vector2d pt1 = Vector2d.zero, pt2 = Vector2d.zero;
                    VirtualSunHouseHelper.StraightLineInterCircle(preIsArc ? curIn1 : preIn1, preIsArc ? curIn2 : preIn2, circle.Pt, circle.R * circle.R, ref pt1, ref pt2);
                    ptIn = Vector2d.Distance(pt1, curPt) < Vector2d.Distance(pt2, curPt) ? pt1 : pt2;
                }
                else
                {
                    ptIn = CutLine(preIn1, preIn2, curIn1, curIn2);
                }
                ptInGroup.Add(ptIn);
            }
        }
        /// <summary>
        /// 搭接点: where the quads of the two bars meeting at each corner end, see the file head.
        /// </summary>
        private void CalPtGroupLap()
        {
            ptOutLapStartGroup.Clear();
            ptOutLapEndGroup.Clear();
            ptInLapStartGroup.Clear();
            ptInLapEndGroup.Clear();
            for (int i = 0; i < PointCount; i++)
            {
                Vector3d outStart = ptOutGroup[i], outEnd = ptOutGroup[i];
                Vector3d inStart = ptInGroup[i], inEnd = ptInGroup[i];
                int pre = i - 1 < 0 ? PointCount - 1 : i - 1;
                int next = i + 1 >= PointCount ? 0 : i + 1;
                AnyBarJoinType joinType = posPointList[i].AnyBarJoinType;
                if (joinType != AnyBarJoinType.Straight45 && !frameBarGroup[pre].IsArcBar() && !frameBarGroup[i].IsArcBar())
                {
                    Vector2d preDir = ((Vector2d)(ptOutGroup[i] - ptOutGroup[pre])).normalized;
                    Vector2d curDir = ((Vector2d)(ptOutGroup[next] - ptOutGroup[i])).normalized;
                    // The bar whose direction has the larger x share is the more horizontal one.
                    double preLevel = Math.Abs(preDir.x) - Math.Abs(curDir.x);
                    if (joinType == AnyBarJoinType.StraightV)
                    {
                        preLevel = -preLevel;
                    }
                    if (preLevel > VirtualSunHouseHelper.FloatEpsilon)
                    {
                        // The earlier bar runs through; the later one stops on its inner edge.
                        Vector2d cut = CutLine(ptOutGroup[i], ptOutGroup[next],
                            VirtualSunHouseHelper.GetLineDownPt(ptOutGroup[pre], ptOutGroup[i], ptOutGroup[pre], FrameWidthM),
                            VirtualSunHouseHelper.GetLineDownPt(ptOutGroup[pre], ptOutGroup[i], ptOutGroup[i], FrameWidthM));
                        inEnd = cut;
                        outStart = cut;
                    }
                    else if (preLevel < -VirtualSunHouseHelper.FloatEpsilon)
                    {
                        Vector2d cut = CutLine(ptOutGroup[pre], ptOutGroup[i],
                            VirtualSunHouseHelper.GetLineDownPt(ptOutGroup[i], ptOutGroup[next], ptOutGroup[i], FrameWidthM),
                            VirtualSunHouseHelper.GetLineDownPt(ptOutGroup[i], ptOutGroup[next], ptOutGroup[next], FrameWidthM));
                        inStart = cut;
                        outEnd = cut;
                    }
                }
                ptOutLapStartGroup.Add(outStart);
                ptOutLapEndGroup.Add(outEnd);
                ptInLapStartGroup.Add(inStart);
                ptInLapEndGroup.Add(inEnd);
            }
        }
        /// <summary>
        /// Circle of the inner edge of frame bar _index, found from its outer corners and height
        /// the way FrameBar finds its arc: an outward arc shrinks by the frame width, an inward
        /// one grows by it.
        /// </summary>
        private Circle GetInCircle(int _index)
        {
            Vector2d startPt = ptOutGroup[_index];
            Vector2d endPt = ptOutGroup[_index + 1 >= PointCount ? 0 : _index + 1];
            double heightM = frameBarGroup[_index].HeightM;
            Vector2d topPt = VirtualSunHouseHelper.GetLineUpPt(startPt, endPt, 0.5 * (startPt + endPt), heightM);
            Vector2d center = VirtualSunHouseHelper.GetArcCenterPt(startPt, topPt, endPt);
            double radius = Vector2d.Distance(center, topPt);
            return new Circle(center, heightM > 0 ? radius - FrameWidthM : radius + FrameWidthM);
        }
        /// <summary>
        /// Crossing of the lines through _p1-_p2 and _p3-_p4. For parallel lines, as between two
        /// edges that continue each other, the point on the second line nearest _p2 is used.
        /// </summary>
        private static Vector2d CutLine(Vector2d _p1, Vector2d _p2, Vector2d _p3, Vector2d _p4)
        {
            Vector2d d1 = _p2 - _p1;
            Vector2d d2 = _p4 - _p3;
            if (Math.Abs(d1.x * d2.y - d1.y * d2.x) < 1e-12)
            {
                return new Line(_p3, _p4).GetProjectction(new UnitPoint(_p2)).ToVector2d();
            }
            return VirtualSunHouseHelper.GetIntersection(_p1, _p2, _p3, _p4);
        }
        private void SetShapeArcHeight()
        {
            for (int i = 0; i < frameBarGroup.Count && i < shapeArcHeightList.Count; i++)
            {
                frameBarGroup[i].HeightM = shapeArcHeightList[i];
            }
        }
        #endregion

        #region 形状
        /// <summary>
        /// Corners of the shape as vectors (clockwise, see the file head) and the arc height of
        /// each edge, from the size W x H and the shape's own lengths L1.. and H1.. in metres.
        /// </summary>
        private void CalPtVector()
        {
            double w = anyFrameParameter.WidthM;
            double h = anyFrameParameter.HeightM;
            List<Vector2d> ptList = new List<Vector2d>();
            Dictionary<int, double> arcMap = new Dictionary<int, double>();
            Action<double[]> shape = xy =>
            {
                for (int i = 0; i + 1 < xy.Length; i += 2)
                {
                    ptList.Add(new Vector2d(xy[i] / w, xy[i + 1] / h));
                }
            };
            // Height of a quarter circle over its chord: R - R * cos(45).
            double quadrantArc = w * (1 - Math.Sqrt(0.5));
            switch (anyFrameParameter)
            {
                case AnyFrameParameter_Custom p:
                    ptList.AddRange(p.VectorArray.Select(item => (Vector2d)item));
                    for (int i = 0; p.HeightArray != null && i < p.HeightArray.Length; i++)
                    {
                        arcMap[i] = p.HeightArray[i];
                    }
                    break;
                case AnyFrameParameter_IsoScelesTriangle _: shape(new[] { 0, 0, w / 2, h, w, 0 }); break;
                case AnyFrameParameter_MiscellaneousTriangle p: shape(new[] { 0, 0, p.L1, h, w, 0 }); break;
                case AnyFrameParameter_RightTriangleOnLeftDown _: shape(new[] { 0, 0, 0, h, w, 0 }); break;
                case AnyFrameParameter_RightTriangleOnRightDown _: shape(new[] { 0, 0, w, h, w, 0 }); break;
                case AnyFrameParameter_RightTriangleOnLeftUp _: shape(new[] { 0, 0, 0, h, w, h }); break;
                case AnyFrameParameter_RightTriangleOnRightUp _: shape(new[] { 0, h, w, h, w, 0 }); break;
                case AnyFrameParameter_Rhombus _: shape(new[] { 0, h / 2, w / 2, h, w, h / 2, w / 2, 0 }); break;
                case AnyFrameParameter_Trapezium p: shape(new[] { 0, 0, p.L1, h, w - p.L2, h, w, 0 }); break;
                case AnyFrameParameter_RightTrapeziumOnRightUp p: shape(new[] { 0, 0, w - p.L1, h, w, h, w, 0 }); break;
                case AnyFrameParameter_RightTrapeziumOnRightDown p: shape(new[] { 0, h, w, h, w, 0, w - p.L1, 0 }); break;
                case AnyFrameParameter_RightTrapeziumOnLeftUp p: shape(new[] { 0, 0, 0, h, p.L1, h, w, 0 }); break;
                case AnyFrameParameter_RightTrapeziumOnLeftDown p: shape(new[] { 0, 0, 0, h, w, h, p.L1, 0 }); break;
                case AnyFrameParameter_RightTrapeziumOnTopLeft p: shape(new[] { 0, 0, 0, h, w, p.H1, w, 0 }); break;
                case AnyFrameParameter_RightTrapeziumOnTopRight p: shape(new[] { 0, 0, 0, p.H1, w, h, w, 0 }); break;
                case AnyFrameParameter_RightTrapeziumOnBottomLeft p: shape(new[] { 0, 0, 0, h, w, h, w, h - p.H1 }); break;
                case AnyFrameParameter_RightTrapeziumOnBottomRight p: shape(new[] { 0, h - p.H1, 0, h, w, h, w, 0 }); break;
                case AnyFrameParameter_RightPentagonLeftUp p: shape(new[] { 0, 0, 0, h - p.H1, p.L1, h, w, h, w, 0 }); break;
                case AnyFrameParameter_RightPentagonRightUp p: shape(new[] { 0, 0, 0, h, w - p.L1, h, w, h - p.H1, w, 0 }); break;
                case AnyFrameParameter_RightPentagonLeftDown p: shape(new[] { 0, p.H1, 0, h, w, h, w, 0, p.L1, 0 }); break;
                case AnyFrameParameter_RightPentagonRightDown p: shape(new[] { 0, 0, 0, h, w, h, w, p.H1, w - p.L1, 0 }); break;
                case AnyFrameParameter_PentagonWithStairsOnLeft p: shape(new[] { 0, 0, 0, p.H1, p.L1, p.H2, w, h, w, 0 }); break;
                case AnyFrameParameter_PentagonWithStairsOnRight p: shape(new[] { 0, 0, 0, h, w - p.L1, p.H2, w, p.H1, w, 0 }); break;
                case AnyFrameParameter_Pentagon p: shape(new[] { 0, 0, 0, p.H1, p.L1, h, w, p.H2, w, 0 }); break;
                case AnyFrameParameter_PentagonCC p: shape(new[] { 0, 0, 0, p.H1, w / 2, h, w, p.H1, w, 0 }); break;
                case AnyFrameParameter_HexagonGapLeftUp p: shape(new[] { 0, 0, 0, h - p.H1, p.L1, h - p.H1, p.L1, h, w, h, w, 0 }); break;
                case AnyFrameParameter_HexagonGapRightUp p: shape(new[] { 0, 0, 0, h, w - p.L1, h, w - p.L1, h - p.H1, w, h - p.H1, w, 0 }); break;
                case AnyFrameParameter_HexagonGapLeftDown p: shape(new[] { 0, p.H1, 0, h, w, h, w, 0, p.L1, 0, p.L1, p.H1 }); break;
                case AnyFrameParameter_HexagonGapRightDown p: shape(new[] { 0, 0, 0, h, w, h, w, p.H1, w - p.L1, p.H1, w - p.L1, 0 }); break;
                case AnyFrameParameter_RightHexagon p: shape(new[] { 0, 0, 0, h - p.H1, p.L1, h, w - p.L2, h, w, h - p.H2, w, 0 }); break;
                case AnyFrameParameter_Hexagon p: shape(new[] { 0, p.H1, p.L1, h, w - p.L2, h, w, p.H2, w - p.L3, 0, p.L4, 0 }); break;
                case AnyFrameParameter_Heptagon p: shape(new[] { 0, 0, 0, p.H1, p.L1, p.H2, p.L2, h, p.L3, p.H3, w, p.H4, w, 0 }); break;
                case AnyFrameParameter_Octagon p: shape(new[] { 0, p.H4, 0, h - p.H1, p.L1, h, w - p.L2, h, w, h - p.H2, w, p.H3, w - p.L3, 0, p.L4, 0 }); break;
                case AnyFrameParameter_RectangleTopArc p: shape(new[] { 0, 0, 0, h, w, h, w, 0 }); arcMap[1] = p.ArcHeightM; break;
                case AnyFrameParameter_RectangleWidthArc p: shape(new[] { 0, 0, 0, h, w, h, w, 0 }); arcMap[1] = p.ArcHeightM; break;
                case AnyFrameParameter_TrapezoidOnTopLeftWithArc p: shape(new[] { 0, 0, 0, h, w, p.HeightRightM, w, 0 }); arcMap[1] = p.ArcHeightM; break;
                case AnyFrameParameter_RightTrapeziumOnTopLeftArc p: shape(new[] { 0, 0, 0, h, w, p.H1, w, 0 }); arcMap[1] = p.H2; break;
                case AnyFrameParameter_RightTrapeziumOnTopRightArc p: shape(new[] { 0, 0, 0, p.H1, w, h, w, 0 }); arcMap[1] = p.H2; break;
                case AnyFrameParameter_SemiOval _: shape(new[] { w, 0, 0, 0 }); arcMap[1] = h; break;
                case AnyFrameParameter_QuadrantOnRightUp _: shape(new[] { 0, 0, 0, h, w, 0 }); arcMap[1] = quadrantArc; break;
                case AnyFrameParameter_QuadrantOnRightDown _: shape(new[] { 0, 0, 0, h, w, h }); arcMap[2] = quadrantArc; break;
                case AnyFrameParameter_QuadrantOnLeftUp _: shape(new[] { 0, 0, w, h, w, 0 }); arcMap[0] = quadrantArc; break;
                case AnyFrameParameter_QuadrantOnLeftDown _: shape(new[] { 0, h, w, h, w, 0 }); arcMap[2] = quadrantArc; break;
                // Rectangle, and any outline not listed above.
                default: shape(new[] { 0, 0, 0, h, w, h, w, 0 }); break;
            }
            ptVectorGroup.Clear();
            ptList.ForEach(item => ptVectorGroup.Add(item));
            shapeArcHeightList = ptList.Select((item, index) => arcMap.ContainsKey(index) ? arcMap[index] : 0).ToList();
        }
        #endregion

        #region 横竖梃
        /// <summary>
        /// A horizontal or vertical mullion through the clicked point of a free opening. Its ends
        /// lie on the centre lines of the nearest bars of the opening on either side (left and
        /// right, or below and above); those become its min and max bars, and the opening is split
        /// in two along it. Returns null on a used opening or when no bar is found on a side.
        /// </summary>
        public override GALSARENBaseStruct AddBar(Vector3d _worldPos, AnyBarType _barPosition)
        {
            Vector2d pt = TransVectorToAbsolute((Vector2d)_worldPos);
            HoleInfo hole = FindHole(pt);
            if (hole == null || hole.IsUse)
            {
                return null;
            }
            Vector2d dir = _barPosition == AnyBarType.Vertical ? new Vector2d(0, 1) : new Vector2d(1, 0);
            BarBase minBar = null, maxBar = null;
            double minT = double.MinValue, maxT = double.MaxValue;
            hole.BarList.ForEach(bar =>
            {
                GetRayHitList(bar, pt, dir).ForEach(t =>
                {
                    if (t < 0 && t > minT)
                    {
                        minT = t;
                        minBar = bar;
                    }
                    else if (t > 0 && t < maxT)
                    {
                        maxT = t;
                        maxBar = bar;
                    }
                });
            });
            if (minBar == null || maxBar == null || minBar == maxBar)
            {
                return null;
            }
            MullionBar mullionBar = new MullionBar(new MullionBarPara(this, minBar, maxBar, _barPosition,
                TransAbsoluteToVector(pt + dir * minT), TransAbsoluteToVector(pt + dir * maxT), 0, MullionWidthM));
            mullionBar.Guid = Guid.NewGuid();
            // Related parts find their owner through OwnElement; a mullion is registered itself.
            mullionBar.OwnElement = mullionBar;
            if (minBar is MullionBar)
            {
                minBar.SubMinList.Add(mullionBar);
            }
            if (maxBar is MullionBar)
            {
                maxBar.SubMaxList.Add(mullionBar);
            }
            // The loop of bars is cut at the two end bars; each half is closed by the mullion.
            List<BarBase> barList = hole.BarList;
            int minIndex = barList.IndexOf(minBar);
            int maxIndex = barList.IndexOf(maxBar);
            holeInfoGroup.Remove(hole);
            foreach (List<BarBase> halfList in new[] { GetLoopPart(barList, minIndex, maxIndex), GetLoopPart(barList, maxIndex, minIndex) })
            {
                halfList.Add(mullionBar);
                HoleInfo halfHole = new HoleInfo(halfList);
                halfHole.ReCal();
                holeInfoGroup.Add(halfHole);
            }
            (_barPosition == AnyBarType.Vertical ? vBarList : hBarList).Add(mullionBar);
            hvBarList.Add(mullionBar);
            return new GALSARENBaseStruct(mullionBar, new List<GALSARENDrawBase> { minBar, maxBar });
        }
        /// <summary>
        /// The mullions lying on the same line as _targetMullionBar (itself included), so that a
        /// line split by crossing mullions moves as one.
        /// </summary>
        public override List<MullionBar> GetMullionBarList(MullionBar _targetMullionBar)
        {
            return hvBarList.Where(item => item.BarType == _targetMullionBar.BarType
                && Math.Abs(_targetMullionBar.BarType == AnyBarType.Vertical ? item.P1M.x - _targetMullionBar.P1M.x : item.P1M.y - _targetMullionBar.P1M.y) < VirtualSunHouseHelper.FloatEpsilon)
                .ToList();
        }
        /// <summary>
        /// Positions t at which the line _pt + t * _dir crosses the centre line of _bar: the
        /// segment P1M-P2M, or for an arc its circle on the arc's side of the chord.
        /// </summary>
        private static List<double> GetRayHitList(BarBase _bar, Vector2d _pt, Vector2d _dir)
        {
            List<double> result = new List<double>();
            if (_bar.IsArcBar())
            {
                Vector2d center = _bar.ArcCenterPtWorld;
                double radius = _bar.OutRadiusM - 0.5 * _bar.BarWidthM;
                Vector2d toPt = _pt - center;
                double b = toPt.x * _dir.x + toPt.y * _dir.y;
                double c = toPt.x * toPt.x + toPt.y * toPt.y - radius * radius;
                if (b * b - c >= 0)
                {
                    foreach (double t in new[] { -b - Math.Sqrt(b * b - c), -b + Math.Sqrt(b * b - c) })
                    {
                        if (VirtualSunHouseHelper.IsSameSide(_bar.P1M, _bar.P2M, _bar.TopPtWorld, _pt + _dir * t))
                        {
                            result.Add(t);
                        }
                    }
                }
                return result;
            }
            Vector2d edge = _bar.P2M - _bar.P1M;
            double denom = _dir.x * edge.y - _dir.y * edge.x;
            if (Math.Abs(denom) < 1e-12)
            {
                return result;
            }
            Vector2d toStart = _bar.P1M - _pt;
            double s = (toStart.x * _dir.y - toStart.y * _dir.x) / denom;
            if (s > -VirtualSunHouseHelper.FloatEpsilon && s < 1 + VirtualSunHouseHelper.FloatEpsilon)
            {
                result.Add((toStart.x * edge.y - toStart.y * edge.x) / denom);
            }
            return result;
        }
        /// <summary>
        /// The bars from index _from to index _to going forward round the loop, both included.
        /// </summary>
        private static List<BarBase> GetLoopPart(List<BarBase> _barList, int _from, int _to)
        {
            List<BarBase> result = new List<BarBase>();
            for (int i = _from; ; i = (i + 1) % _barList.Count)
            {
                result.Add(_barList[i]);
                if (i == _to)
                {
                    return result;
                }
            }
        }
        #endregion

        #region 洞口要素
        public override GALSARENBaseStruct AddGlass(Vector3d _worldPos, SHCommandType commandType)
        {
            HoleInfo hole = FindFreeHole(_worldPos);
            if (hole == null)
            {
                return null;
            }
            AnyGlass anyGlass = new AnyGlass(hole.BarList, hole.PtList, hole.PtInPathListGroup, this);
            if (commandType == SHCommandType.Create_AnyFlyScreen)
            {
                anyGlass.DrawQuationType = QuationType.FlyScreen;
            }
            else if (commandType == SHCommandType.Create_AnyGRB)
            {
                anyGlass.DrawQuationType = QuationType.GRB;
            }
            return Occupy(hole, anyGlass);
        }
        public override GALSARENBaseStruct AddWall(Vector3d _worldPos)
        {
            HoleInfo hole = FindFreeHole(_worldPos);
            return hole == null ? null : Occupy(hole, new AnyWall(hole.BarList, hole.PtList, hole.PtInPathListGroup, this));
        }
        public override GALSARENBaseStruct AddTriRoof(Vector3d _worldPos)
        {
            HoleInfo hole = FindFreeHole(_worldPos);
            return hole == null ? null : Occupy(hole, new AnyTriRoof(hole.BarList, hole.PtList, hole.PtInPathListGroup, this));
        }
        public override GALSARENBaseStruct AddHQB(Vector3d _worldPosVector)
        {
            HoleInfo hole = FindFreeHole(_worldPosVector);
            return hole == null ? null : Occupy(hole, new AnyHQB(hole.Guid, this));
        }
        /// <summary>
        /// Divides an arched opening: the arc bar of the opening is the arch and its bottom bar
        /// the base the dividing bars start from. The command gives the number of parts.
        /// </summary>
        public override GALSARENBaseStruct AddArcUniform(Vector3d _worldPos, SHCommandType _commandType)
        {
            HoleInfo hole = FindFreeHole(_worldPos);
            BarBase arcBar = hole == null ? null : hole.BarList.Find(item => item.IsArcBar());
            if (arcBar == null)
            {
                return null;
            }
            AnyArc anyArc = new AnyArc(hole.BarList, hole.PtList, hole.PtInPathListGroup, MullionWidthM, this);
            anyArc.MinBar = hole.BottomBar;
            anyArc.MaxBar = arcBar;
            anyArc.PartCount = _commandType == SHCommandType.Create_AnyArcUniformThree ? 3
                : _commandType == SHCommandType.Create_AnyArcUniformFour ? 4 : 6;
            anyArc.Cal();
            return Occupy(hole, anyArc);
        }
        /// <summary>
        /// Glass and screen leaves, and leaf doors (a glass leaf priced as a door).
        /// </summary>
        public override GALSARENBaseStruct AddLeaf(Vector3d _worldPos, SHCommandType _commandType)
        {
            HoleInfo hole = FindLeafHole(_worldPos, _commandType);
            if (hole == null)
            {
                return null;
            }
            AnyLeaf anyLeaf;
            if (_commandType == SHCommandType.Create_AnyScreenLeaf)
            {
                anyLeaf = new AnyScreenLeaf(hole.Guid, this, LeafWidthM);
            }
            else
            {
                anyLeaf = new AnyGlassLeaf(hole.Guid, this, LeafWidthM);
                if (_commandType == SHCommandType.Create_AnyLeafDoor)
                {
                    anyLeaf.DrawQuationType = QuationType.LeafDoor;
                }
            }
            return Occupy(hole, anyLeaf);
        }
        /// <summary>
        /// A pair of leaves needs a four-point opening.
        /// </summary>
        public override GALSARENBaseStruct AddDoubleLeaf(Vector3d _worldPos, SHCommandType _commandType)
        {
            HoleInfo hole = FindLeafHole(_worldPos, _commandType);
            if (hole == null || hole.PtList.Count != 4)
            {
                return null;
            }
            AnyDoubleLeaf anyDoubleLeaf;
            if (_commandType == SHCommandType.Create_AnyDoubleScreenLeaf)
            {
                anyDoubleLeaf = new AnyDoubleScreenLeaf(hole.Guid, this, LeafWidthM);
            }
            else
            {
                anyDoubleLeaf = new AnyDoubleGlassLeaf(hole.Guid, this, LeafWidthM);
                if (_commandType == SHCommandType.Create_AnyDoubleLeafDoor)
                {
                    anyDoubleLeaf.DrawQuationType = QuationType.DoubleLeafDoor;
                }
            }
            return Occupy(hole, anyDoubleLeaf);
        }
        /// <summary>
        /// Sliding sashes laid out from the path code; they need a free four-point opening.
        /// </summary>
        public override GALSARENBaseStruct AddGlassSashs(Vector3d _worldPos, SHCommandType _commandType, string _sashInfo = "00-11")
        {
            HoleInfo hole = FindFreeHole(_worldPos);
            if (hole == null || hole.PtList.Count != 4)
            {
                return null;
            }
            AnyGlassSashs anyGlassSashs = new AnyGlassSashs(hole.Guid, this, LeafWidthM, _sashInfo);
            if (_commandType == SHCommandType.Create_AnySashDoor)
            {
                anyGlassSashs.DrawQuationType = QuationType.SashDoor;
            }
            return Occupy(hole, anyGlassSashs);
        }
        /// <summary>
        /// The opening containing the point, taken as a vector of this frame, or null.
        /// </summary>
        private HoleInfo FindHole(Vector2d _pt)
        {
            return holeInfoGroup.Find(item => VirtualSunHouseHelper.IsInPolygon(_pt, item.PtInPathList));
        }
        private HoleInfo FindFreeHole(Vector3d _worldPos)
        {
            HoleInfo hole = FindHole(TransVectorToAbsolute((Vector2d)_worldPos));
            return hole == null || hole.IsUse ? null : hole;
        }
        /// <summary>
        /// A used opening is still taken for the leaf kind that may join its occupant.
        /// </summary>
        private HoleInfo FindLeafHole(Vector3d _worldPos, SHCommandType _commandType)
        {
            HoleInfo hole = FindHole(TransVectorToAbsolute((Vector2d)_worldPos));
            if (hole != null && hole.IsUse && !(counterpartLeafMap.ContainsKey(_commandType)
                && hole.GalsarenDrawBase != null && hole.GalsarenDrawBase.TypeName == counterpartLeafMap[_commandType]))
            {
                return null;
            }
            return hole;
        }
        /// <summary>
        /// Marks the opening as used by the new part (a part joining an occupant leaves the
        /// occupant in place) and lists the part in the frame. The part depends on the bars round
        /// the opening.
        /// </summary>
        private GALSARENBaseStruct Occupy(HoleInfo _hole, GALSARENDrawBase _drawBase)
        {
            _drawBase.Guid = Guid.NewGuid();
            if (!_hole.IsUse)
            {
                _hole.IsUse = true;
                _hole.GalsarenDrawBase = _drawBase;
            }
            galsarenDrawList.Add(_drawBase);
            return new GALSARENBaseStruct(_drawBase, _hole.BarList.Cast<GALSARENDrawBase>().ToList());
        }
        #endregion

        #region 标注
        /// <summary>
        /// Rebuilds the labels: the overall width under the frame and height on its left (both
        /// editable, named after WidthM and HeightM), one label per arc bar, and the spans between
        /// neighbouring mullion lines, horizontal ones on the right and vertical ones underneath,
        /// each span naming the mullions at its ends (none at the frame's edge).
        /// </summary>
        public override void ReCalInfoLabel()
        {
            frameHProjectionInfoLabelList.Clear();
            frameVProjectionInfoLabelList.Clear();
            arcBarInfoLabelList.Clear();
            hBarInfoLabelList.Clear();
            vBarInfoLabelList.Clear();
            frameHProjectionInfoLabelList.Add(new AnyInfoLabel(this, new Vector2d(0, 0), new Vector2d(1, 0), AnyInfoLabelType.Level2, AnyInfoLabelDirection.HorizentalDown) { ValueName = "WidthM" });
            frameVProjectionInfoLabelList.Add(new AnyInfoLabel(this, new Vector2d(0, 0), new Vector2d(0, 1), AnyInfoLabelType.Level2, AnyInfoLabelDirection.VerticalLeft) { ValueName = "HeightM" });
            for (int i = 0; i < frameBarGroup.Count; i++)
            {
                if (frameBarGroup[i].IsArcBar())
                {
                    arcBarInfoLabelList.Add(new AnyInfoLabelArcBar(this, ptVectorGroup[i], ptVectorGroup[i + 1 >= PointCount ? 0 : i + 1]) { FrameBar = frameBarGroup[i] });
                }
            }
            AddSpanLabel(hBarList, hBarInfoLabelList, true);
            AddSpanLabel(vBarList, vBarInfoLabelList, false);
        }
        private void AddSpanLabel(List<MullionBar> _barList, List<AnyInfoLabel> _labelList, bool _isHorizental)
        {
            if (_barList.Count == 0)
            {
                return;
            }
            // One entry per mullion line, ordered across the frame, with the frame's edges at 0 and 1.
            List<KeyValuePair<double, MullionBar>> lineList = _barList
                .GroupBy(item => Math.Round(_isHorizental ? item.P1MVector.y : item.P1MVector.x, 5))
                .Select(item => new KeyValuePair<double, MullionBar>(item.Key, item.First()))
                .OrderBy(item => item.Key).ToList();
            lineList.Insert(0, new KeyValuePair<double, MullionBar>(0, null));
            lineList.Add(new KeyValuePair<double, MullionBar>(1, null));
            for (int i = 0; i + 1 < lineList.Count; i++)
            {
                AnyInfoLabel label = _isHorizental
                    ? new AnyInfoLabel(this, new Vector2d(1, lineList[i].Key), new Vector2d(1, lineList[i + 1].Key), AnyInfoLabelType.Level1, AnyInfoLabelDirection.VerticalRight)
                    : new AnyInfoLabel(this, new Vector2d(lineList[i].Key, 0), new Vector2d(lineList[i + 1].Key, 0), AnyInfoLabelType.Level1, AnyInfoLabelDirection.HorizentalDown);
                label.AttachMinBar = lineList[i].Value;
                label.AttachMaxBar = lineList[i + 1].Value;
                _labelList.Add(label);
            }
        }
        #endregion
    }
}
