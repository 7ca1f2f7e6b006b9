/*
 * Adds bars, glass and leaf panels to a window frame whose top is split into a central arch and
 * two side regions, each region keeping its own element lists. The three overridden entry points
 * sort a mouse position into the centre, left or right band by its x value and pass it on. The
 * centre and left handlers call GrowBar or GrowGlass to find the gap around the point and the bars
 * that bound it, round the corner points with VirtualCCHelper.RoundM and build the element. When
 * the element reaches high enough they cut its top to the arch or to the left slope, then record
 * neighbour links with the bounding bars that are not the frame's own edge or inner bars. Each
 * handler returns the new element together with its neighbours, so the caller gets both at once.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

#endregion

namespace Assets.Scripts.Comm
{
    public partial class FrameCAS : Frame
    {
        #region 添加玻璃、开启扇

        /// <summary>
        /// Routes a sash placement by mouse x alone: the centre band goes to the base Frame
        /// handler, the left and right bands go to the side handlers, and anything else gets null.
        /// Example with P1M.x 0, WidthM 3, arcInSFrameDis 1, frame and mullion widths 0.06 and
        /// HalfMullionWidthM 0.03: the centre band is 1.09 to 1.91, the left band 0.09 to 0.97 and
        /// the right band 2.03 to 2.91, so x = 1.0 falls between bands and returns null.
        /// </summary>
        public override CCBaseStruct AddGlassSash(Vector3 mousePosition)
        {
            // The centre band starts one and a half mullion widths past the arch's side distance,
            // leaving room for the mullion that divides the centre from a side region; it ends
            // symmetrically on the right.
            if (mousePosition.x >= (P1M.x + arcInSFrameDis) + _mullionWidthM + HalfMullionWidthM
                && mousePosition.x <= (P1M.x + WidthM - arcInSFrameDis) - _mullionWidthM - HalfMullionWidthM)
            {
                //为划入中间拱形区域
                return base.AddGlassSash(mousePosition);
            }
            // The left band runs from half a mullion inside the frame profile to half a mullion
            // short of the arch's side distance.
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM
                && mousePosition.x <= (P1M.x + arcInSFrameDis) - HalfMullionWidthM)
            {
                //划入左拱形区域
                return AddGlassSashLeft(mousePosition);
            }
            // The right band mirrors the left band around the frame's width.
            if (mousePosition.x >= (P1M.x + WidthM - arcInSFrameDis) + HalfMullionWidthM
                && mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                //划入右拱形区域
                return AddGlassSashRight(mousePosition);
            }
            // A point on the frame profile, or on the strip between a side band and the centre
            // band, matches no band.
            return null;
        }

        #endregion

        #region 添加外侧板

        /// <summary>
        /// Uses the same three x bands as AddGlassSash, so a position outside them gets no fold
        /// leaf.
        /// </summary>
        public override CCBaseStruct AddFoldLeaf(Vector3 mousePosition)
        {
            if (mousePosition.x >= (P1M.x + arcInSFrameDis) + _mullionWidthM + HalfMullionWidthM
                && mousePosition.x <= (P1M.x + WidthM - arcInSFrameDis) - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddFoldLeaf(mousePosition);
            }
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM
                && mousePosition.x <= (P1M.x + arcInSFrameDis) - HalfMullionWidthM)
            {
                return AddFoldLeafLeft(mousePosition);
            }
            if (mousePosition.x >= (P1M.x + WidthM - arcInSFrameDis) + HalfMullionWidthM
                && mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddFoldLeafRight(mousePosition);
            }
            // Outside all three bands nothing is placed.
            return null;
        }

        #endregion

        #region 添加固定纱窗

        /// <summary>
        /// Uses the same three x bands as AddGlassSash and AddFoldLeaf.
        /// </summary>
        public override CCBaseStruct AddScreenSash(Vector3 mousePosition)
        {
            if (mousePosition.x >= (P1M.x + arcInSFrameDis) + _mullionWidthM + HalfMullionWidthM
                && mousePosition.x <= (P1M.x + WidthM - arcInSFrameDis) - _mullionWidthM - HalfMullionWidthM)
            {
                return base.AddScreenSash(mousePosition);
            }
            if (mousePosition.x >= P1M.x + _frameWidthM + HalfMullionWidthM
                && mousePosition.x <= (P1M.x + arcInSFrameDis) - HalfMullionWidthM)
            {
                return AddScreenSashLeft(mousePosition);
            }
            if (mousePosition.x >= (P1M.x + WidthM - arcInSFrameDis) + HalfMullionWidthM
                && mousePosition.x <= P1M.x + WidthM - _frameWidthM - HalfMullionWidthM)
            {
                return AddScreenSashRight(mousePosition);
            }
            return null;
        }

        #endregion

        #region 添加框料

        /// <summary>
        /// Adds a mullion in the centre region. GrowBar extends it from the mouse point to the bars
        /// it meets and returns those bars as leftGlass and rightGlass (below and above for a
        /// vertical bar); despite the names they are Bar objects. For a barType other than
        /// Horizental or Vertical nothing is built, and the result holds a null bar and two null
        /// neighbours.
        /// </summary>
        public BarStruct AddBarCenter(Vector3 mousePosition, BarPosition barType)
        {
            Bar bar = null;
            Bar leftGlass = null, rightGlass = null;
            if (barType == BarPosition.Horizental)
            {
                // A horizontal bar at or above the top rail's lower edge is refused; with P1M.y 0,
                // HeightM 2 and frame width 0.06, any y of 1.94 or more returns null.
                if (mousePosition.y >= P1M.y + HeightM - _frameWidthM)
                {
                    return null;
                }
                Vector2 p1 = Vector2.zero;
                Vector2 p2 = Vector2.zero;
                // GrowBar fills both end points from the mouse position and reports the two bars
                // the new bar runs into.
                GrowBar(ref p1, ref p2, out leftGlass, out rightGlass, LineBarType.Horizental, mousePosition);
                // Ends are rounded before the bar is built, so its stored geometry matches other
                // elements placed through RoundM, such as the bar x values compared within
                // FloatEpsilon in AddGlassCenter.
                p1 = VirtualCCHelper.RoundM(p1);
                p2 = VirtualCCHelper.RoundM(p2);
                bar = new Bar(BarPosition.Horizental, BarCutType.Cut90, p1, p2, _mullionWidthM);
                // A horizontal bar is registered both in the horizontal list and in the combined
                // list.
                HBarList.Add(bar);
                HVBarList.Add(bar);
                // The frame's leftBar and rightBar get no link; any other neighbour is linked in
                // both directions, so each side can find the other.
                if (leftGlass != leftBar)
                {
                    bar.LeftList.Add(leftGlass);
                    leftGlass.RightList.Add(bar);
                }
                if (rightGlass != rightBar)
                {
                    bar.RightList.Add(rightGlass);
                    rightGlass.LeftList.Add(bar);
                }
            }
            else if (barType == BarPosition.Vertical)
            {
                Vector2 point1 = Vector2.zero;
                Vector2 point2 = Vector2.zero;
                // For a vertical bar GrowBar reports the bar below as leftGlass and the bar above
                // as rightGlass.
                GrowBar(ref point1, ref point2, out leftGlass, out rightGlass, LineBarType.Vertical, mousePosition);
                point1 = VirtualCCHelper.RoundM(point1);
                point2 = VirtualCCHelper.RoundM(point2);
                var curArcBar = arcInBar;
                // The top end counts as touching the arch when it, plus one mullion width, comes
                // within FloatEpsilon of the arch's inner start height P1M.y + HeightM +
                // inArcOutYOffset or goes above it.
                if ((point2.y + _mullionWidthM) - (P1M.y + HeightM + inArcOutYOffset) >= -VirtualCCHelper.FloatEpsilon)
                {
                    Vector2 topInPoint = Vector2.zero;
                    Vector2 topOutPoint = Vector2.zero;
                    Vector2 leftOutPoint = Vector2.zero;
                    Vector2 rightOutPoint = Vector2.zero;
                    // Each vertical edge of the new mullion, at mouse x minus and plus half a
                    // mullion, is cast upward to y = 100 and intersected with the inner circle of
                    // arcInBar. That circle is given by its centre in frame coordinates and its
                    // squared radius.
                    bool isLeftIntersect = VirtualCCHelper.LineInterCircle(new Vector2(mousePosition.x - _mullionWidthM * 0.5f, mousePosition.y),
                                                new Vector2(mousePosition.x - _mullionWidthM * 0.5f, 100), curArcBar.ArcCenterPt + curArcBar.CenterPtM,
                                                curArcBar.InRadius * curArcBar.InRadius, ref topOutPoint, ref topInPoint);
                    bool isRightIntersect = VirtualCCHelper.LineInterCircle(new Vector2(mousePosition.x + _mullionWidthM * 0.5f, mousePosition.y),
                                                new Vector2(mousePosition.x + _mullionWidthM * 0.5f, 100), curArcBar.ArcCenterPt + curArcBar.CenterPtM,
                                                curArcBar.InRadius * curArcBar.InRadius, ref rightOutPoint, ref leftOutPoint);
                    // The slope from the left edge's hit topInPoint to the right edge's hit
                    // leftOutPoint gives the angle of the cut across the mullion top, measured
                    // from the positive x axis.
                    Vector2 vec = leftOutPoint - topInPoint;
                    Vector2 zVec = new Vector2(1, 0);
                    float angle = VirtualCCHelper.AngleBetween(zVec, vec);
                    // The bar now ends at the right edge's arch hit instead of the end point
                    // GrowBar returned, and that point is rounded again.
                    point2 = leftOutPoint;
                    point2 = VirtualCCHelper.RoundM(point2);
                    bar = new Bar(BarPosition.Vertical, BarCutType.Cut90, point1, point2,
                                                         _mullionWidthM, angle, TopslopeArea.FrameNormal);
                }
                else
                {
                    bar = new Bar(BarPosition.Vertical, BarCutType.Cut90, point1, point2, _mullionWidthM);
                }
                VBarList.Add(bar);
                HVBarList.Add(bar);
                // For a vertical bar the neighbours lie below and above, so they go into the down
                // and up lists. bottomBar and topBar are skipped, as the edge bars were for
                // horizontal bars.
                if (leftGlass != bottomBar)
                {
                    bar.DownList.Add(leftGlass);
                    leftGlass.UpList.Add(bar);
                }
                if (rightGlass != topBar)
                {
                    bar.UpList.Add(rightGlass);
                    rightGlass.DownList.Add(bar);
                }
            }
            // Ownership is set only when a bar was built, which happens only for the two handled
            // orientations.
            if (bar != null)
            {
                bar.OwnFrame = this;
                bar.OwnElement = bar;
            }
            // Both neighbours are returned even when they are frame rails, in the order GrowBar
            // reported them.
            List<CCBase> leftRightList = new List<CCBase>();
            leftRightList.Add(leftGlass);
            leftRightList.Add(rightGlass);
            return new BarStruct(bar, leftRightList);
        }

        #endregion

        #region 添加玻璃

        /// <summary>
        /// Fills the gap around the mouse point in the centre region with glass. GrowGlass finds
        /// the gap's corner points and the four bars around it. A gap that reaches the arch gets an
        /// outline built from the arch; any other gap gets a rectangle from the two corners.
        /// </summary>
        public CCBaseStruct AddGlassCenter(Vector3 mousePosition)
        {
            Vector2 leftOutPoint = Vector2.zero;
            Vector2 rightOutPoint = Vector2.zero;
            Bar leftBar = null;
            Bar rightBar = null;
            Bar topLineMullion = null;
            Bar bottomLineMullion = null;
            Glass glass = null;
            GrowGlass(ref leftOutPoint, ref rightOutPoint, mousePosition, out leftBar, out rightBar, out topLineMullion, out bottomLineMullion);
            leftOutPoint = VirtualCCHelper.RoundM(leftOutPoint);
            rightOutPoint = VirtualCCHelper.RoundM(rightOutPoint);
            // The arch branch applies when the gap's top y is at least HeightM minus two frame
            // widths above P1M.y. With P1M.y 0, HeightM 2 and frame width 0.06 the cut-off is
            // 1.88, so a top at 1.94 takes the arch path and a top at 1.5 does not.
            if ((rightOutPoint.y - P1M.y + _frameWidthM * 2) - HeightM >= -VirtualCCHelper.FloatEpsilon)
            {
                List<Vector2> glassArcAssemblyList = new List<Vector2>();
                // The inner arch is rebuilt from three points: its two feet, set arcInSFrameDis in
                // from each side at the inner start height, and its apex at the frame centre,
                // arcInSDisM below the full arch height.
                Vector2 curP1ArcInPt = new Vector2(P1M.x + arcInSFrameDis, P2M.y + inArcOutYOffset);
                Vector2 curP2ArcInPt = new Vector2(P2M.x - arcInSFrameDis, P2M.y + inArcOutYOffset);
                Vector2 curTopPoint = new Vector2((P1M.x + P2M.x) * 0.5f, P2M.y + _arcHeightM - arcInSDisM);
                Vector2 arcOutLeftPt = arcInBar.LeftInPt;
                Vector2 arcOutRightPt = arcInBar.RightInPt;
                // The glass apex sits one mullion width below the arch apex.
                Vector2 arcInTopPt = new Vector2((P1M.x + P2M.x) * 0.5f, P2M.y + _arcHeightM - arcInSDisM - _mullionWidthM);
                Vector2 curArcCenterPt = VirtualCCHelper.GetArcCenterPt(curP1ArcInPt, curTopPoint, curP2ArcInPt);
                // Shrinking the radius by one mullion width gives the circle along the arch bar's
                // inside edge, which the glass top follows.
                var curArcEnoughR = Vector2.Distance(curArcCenterPt, curTopPoint) - _mullionWidthM;
                // The candidate side limits are the arch bar's two inner ends and the x of every
                // centre vertical bar; sorting them lets the nearest limit on each side of the
                // mouse be picked.
                var xList = new List<float>();
                xList.Add(arcOutLeftPt.x);
                VBarList.ForEach(_ => xList.Add(_.P1M.x));//左右圆心点所对应的y
                xList.Add(arcOutRightPt.x);
                xList = xList.OrderBy(_ => _).ToList();
                // List.FindLast and List.Find return 0 for a float list when no value qualifies.
                var leftX = xList.FindLast(_ => _ < mousePosition.x);
                var rightX = xList.Find(_ => _ > mousePosition.x);
                // If a limit is a vertical bar's x, that bar replaces the side bar from GrowGlass.
                // A limit that is an arch end leaves GrowGlass's bar in place.
                VBarList.ForEach(_ =>
                {
                    if (Math.Abs(_.P1M.x - leftX) < VirtualCCHelper.FloatEpsilon)
                    {
                        leftBar = _;
                    }
                    else if (Math.Abs(_.P1M.x - rightX) < VirtualCCHelper.FloatEpsilon)
                    {
                        rightBar = _;
                    }
                });
                // Vertical lines through the two limits, spanning y from -100 to 100, are
                // intersected with the shrunken circle to find where the glass sides meet it. The
                // joint points keep the arch ends unless LineInterCircle writes them.
                Vector2 v1 = new Vector2((float)leftX, -100);
                Vector2 v2 = new Vector2((float)leftX, 100);
                Vector2 v3 = new Vector2((float)rightX, -100);
                Vector2 v4 = new Vector2((float)rightX, 100);
                Vector2 jointPointLeft = arcOutLeftPt;
                Vector2 jointPointRight = arcOutRightPt;
                Vector2 v5 = Vector2.zero, v6 = Vector2.zero;
                bool jointPointLeftIsIntersect = VirtualCCHelper.LineInterCircle(v1, v2, curArcCenterPt,
                                                             (curArcEnoughR * curArcEnoughR), ref v5, ref jointPointLeft);
                bool jointPointRightIsIntersect = VirtualCCHelper.LineInterCircle(v3, v4, curArcCenterPt,
                                                             (curArcEnoughR * curArcEnoughR), ref v6, ref jointPointRight);
                // GetGlassPartList fills the outline list from the arch ends, the glass apex, the
                // two joint points and the gap's bottom y, leftOutPoint.y.
                GetGlassPartList(ref glassArcAssemblyList, arcOutLeftPt, arcInTopPt, arcOutRightPt,
                                         jointPointLeft, jointPointRight, leftOutPoint.y);
                glass = new Glass(glassArcAssemblyList);
            }
            else
            {
                // Below the arch the glass is the plain rectangle between the two rounded corners.
                glass = new Glass(leftOutPoint, rightOutPoint);
            }
            // Links are one-way: the glass goes into the facing list of each bounding bar, except
            // the frame's own leftBar, rightBar, topBar and bottomBar.
            if (leftBar != null && leftBar != this.leftBar)
            {
                leftBar.RightList.Add(glass);
            }
            if (rightBar != null && rightBar != this.rightBar)
            {
                rightBar.LeftList.Add(glass);
            }
            if (topLineMullion != topBar)
            {
                topLineMullion.DownList.Add(glass);
            }
            if (bottomLineMullion != bottomBar)
            {
                bottomLineMullion.UpList.Add(glass);
            }
            if (glass != null)
            {
                CCBaseList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            // The returned neighbours are the non-null bounding bars, frame bars included, in
            // left, right, top, bottom order.
            List<CCBase> leftAndRightList = new List<CCBase>();
            if (leftBar != null)
            {
                leftAndRightList.Add(leftBar);
            }
            if (rightBar != null)
            {
                leftAndRightList.Add(rightBar);
            }
            if (topLineMullion != null)
            {
                leftAndRightList.Add(topLineMullion);
            }
            if (bottomLineMullion != null)
            {
                leftAndRightList.Add(bottomLineMullion);
            }
            return new CCBaseStruct(glass, leftAndRightList);
        }

        #endregion

        #region 添加左侧拱形框料

        /// <summary>
        /// Adds a mullion in the left side region and records it in the CASLeft lists. inLeftBar
        /// and inLeftTopBar play the roles of the right rail and top rail when deciding which
        /// neighbours get links.
        /// </summary>
        public BarStruct AddBarLeft(Vector3 mousePosition, BarPosition barType)
        {

            Bar bar = null;
            Bar leftGlass = null, rightGlass = null;
            if (barType == BarPosition.Horizental)
            {
                // Uses the same top-rail rejection as AddBarCenter.
                if (mousePosition.y >= P1M.y + HeightM - _frameWidthM)
                {
                    return null;
                }
                Vector2 p1 = Vector2.zero;
                Vector2 p2 = Vector2.zero;
                GrowBar(ref p1, ref p2, out leftGlass, out rightGlass, LineBarType.Horizental, mousePosition);
                p1 = VirtualCCHelper.RoundM(p1);
                p2 = VirtualCCHelper.RoundM(p2);
                bar = new Bar(BarPosition.Horizental, BarCutType.Cut90, p1, p2, _mullionWidthM);
                // Left-region bars are kept apart from the centre region's HBarList and HVBarList.
                HBarListCASLeft.Add(bar);
                HVBarListCASLeft.Add(bar);
                if (leftGlass != leftBar)
                {
                    bar.LeftList.Add(leftGlass);
                    leftGlass.RightList.Add(bar);
                }
                // inLeftBar bounds the left region on the right, so a bar ending on it is not
                // linked to it.
                if (rightGlass != inLeftBar)
                {
                    bar.RightList.Add(rightGlass);
                    rightGlass.LeftList.Add(bar);
                }
            }
            else if (barType == BarPosition.Vertical)
            {
                Vector2 p1 = Vector2.zero;
                Vector2 p2 = Vector2.zero;
                GrowBar(ref p1, ref p2, out leftGlass, out rightGlass, LineBarType.Vertical, mousePosition);
                p1 = VirtualCCHelper.RoundM(p1);
                p2 = VirtualCCHelper.RoundM(p2);

                // The top end counts as reaching the slanted top when p2.y comes within
                // FloatEpsilon of, or goes above, the lower of HeightM + inArcOutYOffset and
                // HeightM above P1M.y. A negative inArcOutYOffset therefore lowers the threshold.
                if ((p2.y) - (P1M.y + Math.Min(HeightM + inArcOutYOffset, HeightM)) >= -VirtualCCHelper.FloatEpsilon)
                {
                    //如果划分的区域不仅在左侧，而且在左侧和中间区域都有，则需要截取左侧待划分的矩形区域
                    float angle = 0;
                    Vector2 topInPoint = (Vector2)(inLeftTopBar.Vertices[0] + inLeftTopBar.CenterPtM3);
                    Vector2 topOutPoint = (Vector2)(inLeftTopBar.Vertices[2] + inLeftTopBar.CenterPtM3);
                    // The slope runs from the outer top corner just inside the frame, at height
                    // outLeftOffset, to the arch foot at height inArcOutYOffset. Its angle from
                    // the x axis becomes the cut angle for the bar top.
                    Vector2 leftPointHeightAndWidth = new Vector2(P1M.x + arcInSFrameDis, P1M.y + HeightM + inArcOutYOffset) -
                        new Vector2(P1M.x + _frameWidthM, P1M.y + HeightM + outLeftOffset);//计算左侧角度与平行x轴角度
                    Vector2 vec = leftPointHeightAndWidth;
                    Vector2 zVec = new Vector2(1, 0);

                    angle = VirtualCCHelper.AngleBetween(zVec, vec);//角度
                    float radian = VirtualCCHelper.ConvertDegreesToRadians(angle);

                    // Shifting the slope's start point right by mullion width / sin(angle) moves
                    // the line one mullion width perpendicular to itself, onto the inner edge of
                    // the slanted top bar. For example, at 30 degrees a 0.06 mullion gives a shift
                    // of 0.12.
                    Vector2 k1LeftPoint = new Vector2((float)(P1M.x + _frameWidthM + _mullionWidthM / Math.Sin(radian)),
                            P1M.y + HeightM + outLeftOffset);//新建一条与左侧外弧相交的直线点A：(a,b)
                    Vector2 k2LeftPoint = new Vector2((float)(k1LeftPoint.x + Math.Cos(radian)),
                            (float)(k1LeftPoint.y + Math.Sin(radian)));//新建一条与左侧外弧相交的直线点B：(c,d)

                    // This is a vertical line one mullion width right of p1.x; where it meets the
                    // offset slope becomes the bar's top end.
                    Vector2 k3LeftPoint = new Vector2(p1.x + _mullionWidthM, 1);//C : (e,1)
                    Vector2 k4LeftPoint = new Vector2(p1.x + _mullionWidthM, 0);//D : (e,0)

                    // Using the intersection in place of p2 cuts the bar top to the slope.
                    Vector2 leftIntersection = VirtualCCHelper.GetIntersection(k1LeftPoint, k2LeftPoint, k3LeftPoint, k4LeftPoint);

                    bar = new Bar(BarPosition.Vertical, BarCutType.Cut90, p1, leftIntersection,
                        _mullionWidthM, angle, TopslopeArea.FrameNormal);
                }
                else
                {
                    bar = new Bar(BarPosition.Vertical, BarCutType.Cut90, p1, p2, _mullionWidthM);
                }
                VBarListCASLeft.Add(bar);
                HVBarListCASLeft.Add(bar);
                // Below the bar is bottomBar and above it is inLeftTopBar; neither of them gets a
                // link.
                if (leftGlass != bottomBar)
                {
                    bar.DownList.Add(leftGlass);
                    leftGlass.UpList.Add(bar);
                }
                if (rightGlass != inLeftTopBar)
                {
                    bar.UpList.Add(rightGlass);
                    rightGlass.DownList.Add(bar);
                }
            }
            if (bar != null)
            {
                bar.OwnFrame = this;
                bar.OwnElement = bar;
            }
            // As in AddBarCenter, both neighbours are returned, including frame and inner left
            // bars.
            List<CCBase> glassList = new List<CCBase>();
            glassList.Add(leftGlass);
            glassList.Add(rightGlass);

            return new BarStruct(bar, glassList);
        }

        #endregion

        #region 添加左侧拱形玻璃

        /// <summary>
        /// Fills the gap around the mouse point in the left region with glass. A gap that reaches
        /// the slanted top gets glass whose top follows the slope, using the same offset line as
        /// AddBarLeft.
        /// </summary>
        public CCBaseStruct AddGlassLeft(Vector3 mousePosition)
        {
            Vector2 leftOutPoint = Vector2.zero;
            Vector2 rightOutPoint = Vector2.zero;
            //玻璃插入在构建中装饰好的框料中，找到框料之间的空隙，框料必定是相互关联的
            Bar leftBar = null, rightBar = null, topLine = null, bottomLine = null;
            Glass glassLeft = null;
            GrowGlass(ref leftOutPoint, ref rightOutPoint, mousePosition, out leftBar, out rightBar, out topLine, out bottomLine);
            leftOutPoint = VirtualCCHelper.RoundM(leftOutPoint);
            rightOutPoint = VirtualCCHelper.RoundM(rightOutPoint);
            // This is the same height test as in AddBarLeft, applied to the gap's top corner.
            if (rightOutPoint.y - P1M.y - Math.Min(HeightM + inArcOutYOffset, HeightM) >= -VirtualCCHelper.FloatEpsilon)
            {
                float angle = 0;
                Vector2 leftPointHeightAndWidth = new Vector2(P1M.x + arcInSFrameDis, P1M.y + HeightM + inArcOutYOffset) -
                    new Vector2(P1M.x + _frameWidthM, P1M.y + HeightM + outLeftOffset);//计算左侧角度与平行x轴角度
                Vector2 vec = leftPointHeightAndWidth;
                Vector2 zVec = new Vector2(1, 0);

                angle = VirtualCCHelper.AngleBetween(zVec, vec);//角度
                float radian = VirtualCCHelper.ConvertDegreesToRadians(angle); 

                Vector2 k1LeftPoint = new Vector2((float)(P1M.x + _frameWidthM + _mullionWidthM / Math.Sin(radian)),
                        P1M.y + HeightM + outLeftOffset);//新建一条与左侧外弧相交的直线点A：(a,b)
                Vector2 k2LeftPoint = new Vector2((float)(k1LeftPoint.x + Math.Cos(radian)),
                        (float)(k1LeftPoint.y + Math.Sin(radian)));//新建一条与左侧外弧相交的直线点B：(c,d)

                // The vertical line through the gap's right x meets the offset slope at the
                // glass's top right corner, which replaces rightOutPoint.
                Vector2 k3LeftPoint = new Vector2(rightOutPoint.x, 1);//C : (e,1)
                Vector2 k4LeftPoint = new Vector2(rightOutPoint.x, 0);//D : (e,0)

                Vector2 leftIntersection = VirtualCCHelper.GetIntersection(k1LeftPoint, k2LeftPoint, k3LeftPoint, k4LeftPoint);

                // The angle is passed along with the corners, so the glass top can be cut along
                // the slope.
                glassLeft = new Glass(leftOutPoint, leftIntersection, angle);
            }
            else
            {
                glassLeft = new Glass(leftOutPoint, rightOutPoint);
            }
            // Links are one-way as in AddGlassCenter, skipping this.leftBar, inLeftBar,
            // inLeftTopBar and bottomBar.
            if (leftBar != null && leftBar != this.leftBar)
            {
                leftBar.RightList.Add(glassLeft);
            }
            if (rightBar != null && rightBar != this.inLeftBar)
            {
                rightBar.LeftList.Add(glassLeft);
            }
            if (topLine != this.inLeftTopBar)
            {
                topLine.DownList.Add(glassLeft);
            }
            if (bottomLine != bottomBar)
            {
                bottomLine.UpList.Add(glassLeft);
            }
            // Glass in the left region is kept in CCBaseListCASLeft rather than in the centre
            // list.
            if (glassLeft != null)
            {
                CCBaseListCASLeft.Add(glassLeft);
            }
            if (glassLeft != null)
            {
                glassLeft.OwnFrame = this;
                glassLeft.OwnElement = glassLeft;
            }
            // The non-null bounding bars come back in left, right, top, bottom order.
            List<CCBase> leftAndRightList = new List<CCBase>();
            if (leftBar != null)
            {
                leftAndRightList.Add(leftBar);
            }
            if (rightBar != null)
            {
                leftAndRightList.Add(rightBar);
            }
            if (topLine != null)
            {
                leftAndRightList.Add(topLine);
            }
            if (bottomLine != null)
            {
                leftAndRightList.Add(bottomLine);
            }
            return new CCBaseStruct(glassLeft, leftAndRightList);
        }

        #endregion

        #region 添加折叠扇

        /// <summary>
        /// Places a glass leaf with leaf width _leafWidthM in the left-region gap around the mouse
        /// point. Unlike AddGlassLeft it builds the leaf from the two rounded corners with no slope
        /// cut, and it adds the leaf to CCBaseListCASLeft before linking it.
        /// </summary>
        public CCBaseStruct AddGlassLeafLeft(Vector3 mousePosition)
        {
            Vector2 leftOutPoint = Vector2.zero;
            Vector2 rightOutPoint = Vector2.zero;
            //玻璃插入在构建中装饰好的框料中，找到框料之间的空隙，框料必定是相互关联的
            Bar leftBar = null, rightBar = null, topLine = null, bottomLine = null;
            GrowGlass(ref leftOutPoint, ref rightOutPoint, mousePosition, out leftBar, out rightBar, out topLine, out bottomLine);
            leftOutPoint = VirtualCCHelper.RoundM(leftOutPoint);
            rightOutPoint = VirtualCCHelper.RoundM(rightOutPoint);
            // The leaf spans the gap's two corners directly, even when the gap reaches the slanted
            // top.
            GlassLeaf glass = new GlassLeaf(leftOutPoint, rightOutPoint, _leafWidthM);
            CCBaseListCASLeft.Add(glass);
            // The link rules match AddGlassLeft: the leaf goes into each bounding bar's facing
            // list unless that bar is this.leftBar, inLeftBar, inLeftTopBar or bottomBar.
            if (leftBar != this.leftBar)
            {
                leftBar.RightList.Add(glass);
            }
            if (rightBar != inLeftBar)
            {
                rightBar.LeftList.Add(glass);
            }
            if (topLine != inLeftTopBar)
            {
                topLine.DownList.Add(glass);
            }
            if (bottomLine != bottomBar)
            {
                bottomLine.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            // The non-null bounding bars come back in left, right, top, bottom order.
            List<CCBase> leftAndRightList = new List<CCBase>();
            if (leftBar != null)
            {
                leftAndRightList.Add(leftBar);
            }
            if (rightBar != null)
            {
                leftAndRightList.Add(rightBar);
            }
            if (topLine != null)
            {
                leftAndRightList.Add(topLine);
            }
            if (bottomLine != null)
            {
                leftAndRightList.Add(bottomLine);
            }
            return new CCBaseStruct(glass, leftAndRightList);
        }

        #endregion

        #region 添加窗中窗

        /// <summary>
        /// Follows the same steps as AddGlassLeafLeft, placing a ScreenLeaf in the rectangle
        /// between the rounded corners.
        /// </summary>
        public CCBaseStruct AddScreenLeafLeft(Vector3 mousePosition)
        {
            Vector2 leftOutPoint = Vector2.zero;
            Vector2 rightOutPoint = Vector2.zero;
            //玻璃插入在构建中装饰好的框料中，找到框料之间的空隙，框料必定是相互关联的
            Bar leftBar = null, rightBar = null, topLine = null, bottomLine = null;
            GrowGlass(ref leftOutPoint, ref rightOutPoint, mousePosition, out leftBar, out rightBar, out topLine, out bottomLine);
            leftOutPoint = VirtualCCHelper.RoundM(leftOutPoint);
            rightOutPoint = VirtualCCHelper.RoundM(rightOutPoint);
            // The screen leaf takes the same leaf width as the glass leaf.
            ScreenLeaf glass = new ScreenLeaf(leftOutPoint, rightOutPoint, _leafWidthM);
            CCBaseListCASLeft.Add(glass);
            if (leftBar != this.leftBar)
            {
                leftBar.RightList.Add(glass);
            }
            if (rightBar != inLeftBar)
            {
                rightBar.LeftList.Add(glass);
            }
            if (topLine != inLeftTopBar)
            {
                topLine.DownList.Add(glass);
            }
            if (bottomLine != bottomBar)
            {
                bottomLine.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> leftAndRightList = new List<CCBase>();
            if (leftBar != null)
            {
                leftAndRightList.Add(leftBar);
            }
            if (rightBar != null)
            {
                leftAndRightList.Add(rightBar);
            }
            if (topLine != null)
            {
                leftAndRightList.Add(topLine);
            }
            if (bottomLine != null)
            {
                leftAndRightList.Add(bottomLine);
            }
            return new CCBaseStruct(glass, leftAndRightList);
        }

        #endregion

        #region 添加扇中扇

        /// <summary>
        /// Follows the same steps as AddGlassLeafLeft, placing a LeafInLeaf in the rectangle.
        /// </summary>
        public CCBaseStruct AddLeafInLeafLeft(Vector3 mousePosition)
        {
            Vector2 leftOutPoint = Vector2.zero;
            Vector2 rightOutPoint = Vector2.zero;
            //玻璃插入在构建中装饰好的框料中，找到框料之间的空隙，框料必定是相互关联的
            Bar leftBar = null, rightBar = null, topLine = null, bottomLine = null;
            GrowGlass(ref leftOutPoint, ref rightOutPoint, mousePosition, out leftBar, out rightBar, out topLine, out bottomLine);
            leftOutPoint = VirtualCCHelper.RoundM(leftOutPoint);
            rightOutPoint = VirtualCCHelper.RoundM(rightOutPoint);
            // The LeafInLeaf is built from the two corners and _leafWidthM and is then linked like
            // the other leaf types.
            LeafInLeaf glass = new LeafInLeaf(leftOutPoint, rightOutPoint, _leafWidthM);
            CCBaseListCASLeft.Add(glass);
            if (leftBar != this.leftBar)
            {
                leftBar.RightList.Add(glass);
            }
            if (rightBar != inLeftBar)
            {
                rightBar.LeftList.Add(glass);
            }
            if (topLine != inLeftTopBar)
            {
                topLine.DownList.Add(glass);
            }
            if (bottomLine != bottomBar)
            {
                bottomLine.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> leftAndRightList = new List<CCBase>();
            if (leftBar != null)
            {
                leftAndRightList.Add(leftBar);
            }
            if (rightBar != null)
            {
                leftAndRightList.Add(rightBar);
            }
            if (topLine != null)
            {
                leftAndRightList.Add(topLine);
            }
            if (bottomLine != null)
            {
                leftAndRightList.Add(bottomLine);
            }
            return new CCBaseStruct(glass, leftAndRightList);
        }

        #endregion

        #region 添加飘窗

        /// <summary>
        /// Follows the same steps as AddGlassLeafLeft, placing a FlyScreen in the rectangle.
        /// </summary>
        public CCBaseStruct AddFlyScreenLeft(Vector3 mousePosition)
        {
            Vector2 leftOutPoint = Vector2.zero;
            Vector2 rightOutPoint = Vector2.zero;
            //玻璃插入在构建中装饰好的框料中，找到框料之间的空隙，框料必定是相互关联的
            Bar leftBar = null, rightBar = null, topLine = null, bottomLine = null;
            GrowGlass(ref leftOutPoint, ref rightOutPoint, mousePosition, out leftBar, out rightBar, out topLine, out bottomLine);
            leftOutPoint = VirtualCCHelper.RoundM(leftOutPoint);
            rightOutPoint = VirtualCCHelper.RoundM(rightOutPoint);
            // Unlike the leaf types, FlyScreen takes only the two corners and no leaf width.
            FlyScreen glass = new FlyScreen(leftOutPoint, rightOutPoint);
            CCBaseListCASLeft.Add(glass);
            if (leftBar != this.leftBar)
            {
                leftBar.RightList.Add(glass);
            }
            if (rightBar != inLeftBar)
            {
                rightBar.LeftList.Add(glass);
            }
            if (topLine != inLeftTopBar)
            {
                topLine.DownList.Add(glass);
            }
            if (bottomLine != bottomBar)
            {
                bottomLine.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> leftAndRightList = new List<CCBase>();
            if (leftBar != null)
            {
                leftAndRightList.Add(leftBar);
            }
            if (rightBar != null)
            {
                leftAndRightList.Add(rightBar);
            }
            if (topLine != null)
            {
                leftAndRightList.Add(topLine);
            }
            if (bottomLine != null)
            {
                leftAndRightList.Add(bottomLine);
            }
            return new CCBaseStruct(glass, leftAndRightList);
        }

        #endregion

        #region AddDoubleGlassLeafLeft

        /// <summary>
        /// Follows the same steps as AddGlassLeafLeft, placing a DoubleGlassLeaf in the rectangle.
        /// </summary>
        public CCBaseStruct AddDoubleGlassLeafLeft(Vector3 mousePosition)
        {
            Vector2 leftOutPoint = Vector2.zero;
            Vector2 rightOutPoint = Vector2.zero;
            //玻璃插入在构建中装饰好的框料中，找到框料之间的空隙，框料必定是相互关联的
            Bar leftBar = null, rightBar = null, topLine = null, bottomLine = null;
            GrowGlass(ref leftOutPoint, ref rightOutPoint, mousePosition, out leftBar, out rightBar, out topLine, out bottomLine);
            leftOutPoint = VirtualCCHelper.RoundM(leftOutPoint);
            rightOutPoint = VirtualCCHelper.RoundM(rightOutPoint);
            // The double glass leaf uses the same leaf width as the other leaf types and is stored
            // in the left-region list.
            DoubleGlassLeaf glass = new DoubleGlassLeaf(leftOutPoint, rightOutPoint, _leafWidthM);
            CCBaseListCASLeft.Add(glass);
            if (leftBar != this.leftBar)
            {
                leftBar.RightList.Add(glass);
            }
            if (rightBar != inLeftBar)
            {
                rightBar.LeftList.Add(glass);
            }
            if (topLine != inLeftTopBar)
            {
                topLine.DownList.Add(glass);
            }
            if (bottomLine != bottomBar)
            {
                bottomLine.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> leftAndRightList = new List<CCBase>();
            if (leftBar != null)
            {
                leftAndRightList.Add(leftBar);
            }
            if (rightBar != null)
            {
                leftAndRightList.Add(rightBar);
            }
            if (topLine != null)
            {
                leftAndRightList.Add(topLine);
            }
            if (bottomLine != null)
            {
                leftAndRightList.Add(bottomLine);
            }
            // As with the other left-region handlers, the caller gets the new element and the bars
            // that bound it.
            return new CCBaseStruct(glass, leftAndRightList);
        }

        #endregion
    }
}
