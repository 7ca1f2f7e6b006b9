/*
 * Places new parts into the left or right section of this FrameCAS at a mouse position: fill
 * elements such as glass, leaves, sashes and screens, and, on the right, new horizontal or
 * vertical bars. The methods ask GrowGlass or GrowBar for the free area or run around the point
 * and the bars bounding it. They round the corners with VirtualCCHelper.RoundM, build the part,
 * and store it in CCBaseListCASLeft, CCBaseListCASRight or the right-side bar lists. The part is
 * then linked into the adjacency lists of its neighbouring bars, skipping the section's edge
 * fields, and given OwnFrame and OwnElement. On the right, a glass or vertical bar whose top
 * reaches a threshold height is ended on a sloped line and given a rotation angle.
 */
using System;
using System.Collections.Generic;
using DestMath;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Util;
using Assets.Scripts.Models;
using Assets.Scripts.Interface;

namespace Assets.Scripts.Comm
{
    public partial class FrameCAS : Frame
    {
        /// <summary>
        /// 在左侧增加双层纱窗扇
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddDoubleScreenLeafLeft(Vector3 mousePosition)
        {
            // Start and End are filled in place by GrowGlass, which also reports the bars on the
            // four sides of the free area under mousePosition; these zero vectors and nulls are
            // only the starting state before that call.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            // Corners are rounded before the leaf is built, so the stored leaf and the bars it is
            // linked to see the rounded coordinates, not the raw values from GrowGlass.
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            DoubleScreenLeaf glass = new DoubleScreenLeaf(Start, End, _leafWidthM);
            // Left-section fill elements are kept in CCBaseListCASLeft; the right-side methods
            // below use CCBaseListCASRight instead.
            CCBaseListCASLeft.Add(glass);
            // Each neighbour records the leaf on the side that faces it: the bar on the left puts
            // it in RightList, the bar on the right in LeftList, the bar above in DownList and the
            // bar below in UpList. A link is skipped when the neighbour is leftBar, inLeftBar,
            // inLeftTopBar or bottomBar, so this call adds nothing to those edge bars' lists.
            if (L_Bar != leftBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != inLeftBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inLeftTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                // OwnFrame ties the leaf back to this frame, and OwnElement points at the leaf
                // itself; each method in this file does the same for the part it builds.
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }

            // The neighbour list is built in the fixed order left, right, top, bottom and drops
            // only nulls, so edge bars that were skipped when linking are still returned. Example:
            // an area bounded by leftBar and inLeftBar at the sides and by two horizontal bars
            // gives a list of four bars, though only the two horizontal ones received the leaf.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            // The caller gets the new leaf paired with its bounding bars, so it can refresh both.
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在左侧增加固定窗
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
		public CCBaseStruct AddGlassSashLeft(Vector3 mousePosition)
        {
            // Follows the same grow, round, store, link and return sequence as
            // AddDoubleScreenLeafLeft, but builds a GlassSash. Each of these methods carries its
            // own copy of the linking rules, so a change to them has to be made in each one.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // GlassSash receives the rounded corners and the leaf width _leafWidthM, like the
            // other leaf types.
            var glass = new GlassSash(Start, End, _leafWidthM);
            CCBaseListCASLeft.Add(glass);
            // Only bars other than the left section's edge fields get the sash in their adjacency
            // lists.
            if (L_Bar != leftBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != inLeftBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inLeftTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }

            // Non-null neighbours are collected in left, right, top, bottom order for the result.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 增加孔明叶窗，内开内倒类型窗
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddFoldLeafLeft(Vector3 mousePosition)
        {
            // Builds a FoldLeaf in the left section through the same GrowGlass, round, store and
            // link steps as the other left-side leaf methods.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            var glassLeaf = new FoldLeaf(Start, End, _leafWidthM);

            // The leaf is added to the section list before any bar links are made.
            CCBaseListCASLeft.Add(glassLeaf);
            if (L_Bar != leftBar)
            {
                L_Bar.RightList.Add(glassLeaf);
            }

            if (R_Bar != inLeftBar)
            {
                R_Bar.LeftList.Add(glassLeaf);
            }

            if (T_Bar != inLeftTopBar)
            {
                T_Bar.DownList.Add(glassLeaf);
            }

            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glassLeaf);
            }
            // Ownership is set after linking; the bars hold the same object reference, so they see
            // these values too.
            if (glassLeaf != null)
            {
                glassLeaf.OwnFrame = this;
                glassLeaf.OwnElement = glassLeaf;
            }
            // The returned list includes edge bars that were not linked, in left, right, top,
            // bottom order.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glassLeaf, cCBaseStruct);
        }

        /// <summary>
        /// 在左侧增加纱窗
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddScreenSashLeft(Vector3 mousePosition)
        {
            // Same sequence as the other left-side methods, building a ScreenSash.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // ScreenSash takes the rounded corners and _leafWidthM.
            var glass = new ScreenSash(Start, End, _leafWidthM);
            CCBaseListCASLeft.Add(glass);
            // The same four left-section edge fields are skipped when linking.
            if (L_Bar != leftBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != inLeftBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inLeftTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }

            // Nulls from GrowGlass are left out of the returned neighbour list.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加龙骨
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <param name="barType"></param>
        /// <returns></returns>
        public BarStruct AddBarRight(Vector3 mousePosition, BarPosition barType)
        {
            // newbar, beginBar and endBar stay null unless one of the two branches below runs; if
            // barType matches neither, the result holds a null bar and two null neighbours.
            Bar newbar = null;
            Bar beginBar = null;
            Bar endBar = null;
            if (barType == BarPosition.Horizental)
            {
                // A horizontal bar is refused when the click is at or above P1M.y + HeightM -
                // _frameWidthM. Example: P1M.y 0, HeightM 2.0 and _frameWidthM 0.06 give a limit
                // of 1.94, so a click at y 1.95 returns null and nothing is added. Callers must
                // handle a null result. The vertical branch has no such check.
                if (mousePosition.y >= P1M.y + HeightM - _frameWidthM)
                {
                    return null;
                }

                Vector2 items_start = Vector2.zero;
                Vector2 items_end = Vector2.zero;
                // GrowBar supplies the endpoints of the horizontal run through mousePosition and
                // the bars at its start and end, in beginBar and endBar.
                GrowBar(ref items_start, ref items_end, out beginBar, out endBar, LineBarType.Horizental, mousePosition);
                items_start = VirtualCCHelper.RoundM(items_start);
                items_end = VirtualCCHelper.RoundM(items_end);
                newbar = new Bar(BarPosition.Horizental, BarCutType.Cut90, items_start, items_end, _mullionWidthM);
                // A horizontal bar is kept in both HBarListCASRight and the combined
                // HVBarListCASRight, so code removing it has to take it out of both.
                HBarListCASRight.Add(newbar);
                HVBarListCASRight.Add(newbar);
                // Links between bars are two-way: the new bar lists its neighbour, and the
                // neighbour lists the new bar. The start neighbour is skipped when it is
                // inRightBar, and the end neighbour when it is rightBar.
                if (beginBar != inRightBar)
                {
                    newbar.LeftList.Add(beginBar);
                    beginBar.RightList.Add(newbar);
                }
                if (endBar != rightBar)
                {
                    newbar.RightList.Add(endBar);
                    endBar.LeftList.Add(newbar);
                }
            }
            else if (barType == BarPosition.Vertical)
            {
                Vector2 items_start = Vector2.zero;
                Vector2 items_end = Vector2.zero;
                // For a vertical run, GrowBar reports the bar below as beginBar and the bar above
                // as endBar, as the linking further down uses them.
                GrowBar(ref items_start, ref items_end, out beginBar, out endBar, LineBarType.Vertical, mousePosition);
                items_start = VirtualCCHelper.RoundM(items_start);
                // The threshold test that follows uses the rounded items_end. A bar whose top is
                // at or above P1M.y + Math.Min(HeightM + inArcOutYOffset, HeightM), within
                // VirtualCCHelper.FloatEpsilon, is cut on a slope. Example: with HeightM 2.0 and
                // inArcOutYOffset -0.3 the limit is 1.7 above P1M.y, so an end 1.7 above qualifies
                // and one 1.6 above gets a plain vertical bar.
                items_end = VirtualCCHelper.RoundM(items_end);
                //内侧弧形垂直龙骨，不用找交点坐标，用端点x轴坐标即可
                if ((items_end.y - P1M.y - Math.Min(HeightM + inArcOutYOffset, HeightM)) >= -VirtualCCHelper.FloatEpsilon)
                {
                    float rotateDegree = 0f;//旋转角
                    // The slope direction is the vector from (P1M.x + WidthM - arcInSFrameDis,
                    // P1M.y + HeightM + inArcOutYOffset) to (P1M.x + WidthM - _frameWidthM, P1M.y
                    // + HeightM + outRightOffset), which is (arcInSFrameDis - _frameWidthM,
                    // outRightOffset - inArcOutYOffset). Its angle to the x axis becomes
                    // rotateDegree, which the bar stores.
                    Vector2 vector2 = new Vector2((P1M.x + WidthM - _frameWidthM), P1M.y + HeightM + outRightOffset)
                        - new Vector2((P1M.x + WidthM - arcInSFrameDis), P1M.y + HeightM + inArcOutYOffset);
                    Vector2 vector2_1 = new Vector2(1, 0);
                    rotateDegree = VirtualCCHelper.AngleBetween(vector2_1, vector2);
                    // The angle is turned into radians for the Math.Sin and Math.Cos calls below.
                    float w2_2_In = VirtualCCHelper.ConvertDegreesToRadians(rotateDegree);
                    //外侧起始点，分u2_2_In.x和u2_2_In.y，两种方式
                    Vector2 u2_2_In = new Vector2(
                        (float)(P1M.x + WidthM - _frameWidthM + _mullionWidthM / Math.Sin(w2_2_In)),//y轴方式
                        P1M.y + HeightM + outRightOffset);
                    // outsideEnd lies one unit from u2_2_In along the slope, giving a second point
                    // on the sloped line. Moving the start right by _mullionWidthM / sin(angle)
                    // shifts that line by a perpendicular distance of exactly _mullionWidthM.
                    // Example: at 45 degrees sin is about 0.707, so a 0.07 mullion moves x by
                    // about 0.099.
                    Vector2 outsideEnd = new Vector2((float)(u2_2_In.x + Math.Cos(w2_2_In)),
                        (float)(u2_2_In.y + Math.Sin(w2_2_In)));//w2_2_In.y方式，最上左端点，直接为outsideStart的y坐标
                    // s1Point and s2Point share x = items_start.x + _mullionWidthM, one mullion
                    // width right of the bar's start, so GetIntersection returns where that
                    // vertical line crosses the sloped line.
                    Vector2 s1Point = new Vector2(items_start.x + _mullionWidthM, 1);
                    Vector2 s2Point = new Vector2(items_start.x + _mullionWidthM, 0);
                    Vector2 answer = VirtualCCHelper.GetIntersection(u2_2_In, outsideEnd, s1Point, s2Point);
                    // The sloped bar ends at that intersection instead of items_end and carries
                    // rotateDegree and TopslopeArea.FrameNormal, which the plain constructor below
                    // does not receive.
                    newbar = new Bar(BarPosition.Vertical, BarCutType.Cut90, items_start, answer, _mullionWidthM, rotateDegree, TopslopeArea.FrameNormal);
                }
                else
                {
                    newbar = new Bar(BarPosition.Vertical, BarCutType.Cut90, items_start, items_end, _mullionWidthM);
                }

                // Vertical bars are kept in VBarListCASRight as well as the combined
                // HVBarListCASRight.
                VBarListCASRight.Add(newbar);
                HVBarListCASRight.Add(newbar);
                // The bar below is linked through the new bar's DownList and its own UpList, and
                // the bar above through UpList and DownList. The links are skipped for bottomBar
                // and inRightTopBar. For a sloped bar, endBar is still the bar GrowBar reported,
                // even though the stored end point is the intersection.
                if (beginBar != bottomBar)
                {
                    newbar.DownList.Add(beginBar);
                    beginBar.UpList.Add(newbar);
                }
                if (endBar != inRightTopBar)
                {
                    newbar.UpList.Add(endBar);
                    endBar.DownList.Add(newbar);
                }
            }
            // newbar is null only when no branch ran, so the ownership fields are set on each bar
            // that was built.
            if (newbar != null)
            {
                newbar.OwnFrame = this;
                newbar.OwnElement = newbar;
            }
            // Unlike the fill methods, beginBar and endBar are added without a null check, so the
            // list has exactly two entries in start, end order, even when they are null or edge
            // bars.
            List<CCBase> barStruct = new List<CCBase>();
            barStruct.Add(beginBar);
            barStruct.Add(endBar);
            return new BarStruct(newbar, barStruct);
        }

        /// <summary>
        /// 在右侧增加玻璃
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddGlassRight(Vector3 mousePosition)
        {
            // glass is assigned in one of the two branches below, so by the linking step it refers
            // to a new Glass.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            Glass glass = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // Uses the same height threshold as the vertical branch of AddBarRight, here tested on
            // the rounded End. Example: with the limit 1.7 above P1M.y, an End 1.8 above gives a
            // sloped glass.
            if ((End.y - P1M.y - Math.Min(HeightM + inArcOutYOffset, HeightM)) >= -VirtualCCHelper.FloatEpsilon)
            {
                float rotateDegree = 0f;//旋转角
                // The slope vector, angle and offset line are worked out exactly as in
                // AddBarRight, so both places must change together to keep glass and bars on the
                // same slope.
                Vector2 vector2 = new Vector2((P1M.x + WidthM - _frameWidthM), P1M.y + HeightM + outRightOffset)
                    - new Vector2((P1M.x + WidthM - arcInSFrameDis), P1M.y + HeightM + inArcOutYOffset);
                Vector2 vector2_1 = new Vector2(1, 0);
                rotateDegree = VirtualCCHelper.AngleBetween(vector2_1, vector2);
                float w2_2_In = VirtualCCHelper.ConvertDegreesToRadians(rotateDegree);
                //外侧起始点，分u2_2_In.x和u2_2_In.y，两种方式
                Vector2 u2_2_In = new Vector2(
                    (float)(P1M.x + WidthM - _frameWidthM + _mullionWidthM / Math.Sin(w2_2_In)),//y轴方式
                    P1M.y + HeightM + outRightOffset);
                Vector2 outsideEnd = new Vector2((float)(u2_2_In.x + Math.Cos(w2_2_In)),
                    (float)(u2_2_In.y + Math.Sin(w2_2_In)));//w2_2_In.y方式，最上左端点，直接为outsideStart的y坐标
                // The intersection is taken on the vertical line through End.x, so the glass's End
                // corner is moved onto the sloped line while Start is kept.
                Vector2 s1Point = new Vector2(End.x, 1);
                Vector2 s2Point = new Vector2(End.x, 0);
                Vector2 answer = VirtualCCHelper.GetIntersection(u2_2_In, outsideEnd, s1Point, s2Point);
                // Glass takes no _leafWidthM, unlike the leaf types; the sloped glass gets
                // rotateDegree as a third argument.
                glass = new Glass(Start, answer, rotateDegree);
            }
            else
            {
                // Below the threshold, the glass spans the rounded corners with no rotation.
                glass = new Glass(Start, End);
            }
            // A left or right neighbour is linked only when it is non-null and is not the edge
            // field inRightBar or rightBar.
            if (L_Bar != null && L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glass);
            }

            if (R_Bar != null && R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glass);
            }

            // The top and bottom neighbours are compared only against the edge fields
            // inRightTopBar and bottomBar.
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glass);
            }

            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            // The glass joins CCBaseListCASRight after it has been linked, whereas the leaf
            // methods add it before linking.
            if (glass != null)
            {
                CCBaseListCASRight.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加玻璃扇
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddGlassLeafRight(Vector3 mousePosition)
        {
            // Right-section counterpart of the left leaf methods: the edge fields skipped when
            // linking are inRightBar, rightBar, inRightTopBar and bottomBar. Unlike AddGlassRight,
            // no slope test is made, so the leaf keeps the rounded rectangle corners.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // GlassLeaf takes the rounded corners and _leafWidthM.
            var glass = new GlassLeaf(Start, End, _leafWidthM);
            CCBaseListCASRight.Add(glass);
            // A bar on the left that is not inRightBar lists the leaf in its RightList.
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            // Neighbours are returned left, right, top, bottom, skipping nulls.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加纱窗扇
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddScreenLeafRight(Vector3 mousePosition)
        {
            // Same right-side sequence, building a ScreenLeaf with no slope handling.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // ScreenLeaf takes the rounded corners and _leafWidthM.
            var glass = new ScreenLeaf(Start, End, _leafWidthM);
            CCBaseListCASRight.Add(glass);
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glass);
            }
            // The right neighbour is linked through LeftList unless it is rightBar.
            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            // Edge bars found by GrowGlass are returned even though they were not linked.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加活动纱扇
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddLeafInLeafRight(Vector3 mousePosition)
        {
            // Adds a leaf-in-leaf to the right section. It is stored in CCBaseListCASRight, and
            // OwnFrame and OwnElement are set like the other right-side elements.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // LeafInLeaf is built with _leafWidthM, like the other leaf types.
            var glass = new LeafInLeaf(Start, End, _leafWidthM);
            CCBaseListCASRight.Add(glass);
            // The same four right-section edge fields are skipped when linking.
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }

            // The neighbour list is built in the same left, right, top, bottom order as in the
            // sibling methods.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加飘纱扇
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddFlyScreenRight(Vector3 mousePosition)
        {
            // Same right-side sequence, building a FlyScreen.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // FlyScreen is built from the two rounded corners only, with no leaf width.
            var AObj = new FlyScreen(Start, End);
            CCBaseListCASRight.Add(AObj);
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(AObj);
            }
            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(AObj);
            }
            // A top neighbour other than inRightTopBar lists the screen in its DownList.
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(AObj);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(AObj);
            }
            if (AObj != null)
            {
                AObj.OwnFrame = this;
                AObj.OwnElement = AObj;
            }
            // Non-null neighbours are returned with the screen for the caller to refresh.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(AObj, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加双层玻璃扇
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddDoubleGlassLeafRight(Vector3 mousePosition)
        {
            // Same right-side sequence, building a DoubleGlassLeaf with no slope handling.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // DoubleGlassLeaf takes the rounded corners and _leafWidthM.
            var glass = new DoubleGlassLeaf(Start, End, _leafWidthM);
            CCBaseListCASRight.Add(glass);
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            // A bottom neighbour other than bottomBar lists the leaf in its UpList.
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加双层纱窗扇
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddDoubleScreenLeafRight(Vector3 mousePosition)
        {
            // Same right-side sequence, building a DoubleScreenLeaf; AddDoubleScreenLeafLeft
            // differs only in the list it uses and in its edge fields.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // DoubleScreenLeaf takes the rounded corners and _leafWidthM.
            var glass = new DoubleScreenLeaf(Start, End, _leafWidthM);
            CCBaseListCASRight.Add(glass);
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加固定窗
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddGlassSashRight(Vector3 mousePosition)
        {
            // Same right-side sequence, building a GlassSash; AddGlassSashLeft is the left-section
            // version.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            // GlassSash takes the rounded corners and _leafWidthM.
            var glass = new GlassSash(Start, End, _leafWidthM);
            CCBaseListCASRight.Add(glass);
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glass);
            }
            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glass);
            }
            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glass);
            }
            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glass);
            }
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glass, cCBaseStruct);
        }

        /// <summary>
        /// 在右侧增加孔明叶窗，内开内倒类型窗
        /// </summary>
        /// <param name="mousePosition"></param>
        /// <returns></returns>
        public CCBaseStruct AddFoldLeafRight(Vector3 mousePosition)
        {
            // Builds a FoldLeaf in the right section; AddFoldLeafLeft does the same for the left
            // section with its own edge fields and list.
            Vector2 Start = Vector2.zero;
            Vector2 End = Vector2.zero;
            Bar L_Bar = null;
            Bar R_Bar = null;
            Bar T_Bar = null;
            Bar B_Bar = null;
            GrowGlass(ref Start, ref End, mousePosition, out L_Bar, out R_Bar, out T_Bar, out B_Bar);
            Start = VirtualCCHelper.RoundM(Start);
            End = VirtualCCHelper.RoundM(End);
            var glassLeaf = new FoldLeaf(Start, End, _leafWidthM);

            // The leaf is added to CCBaseListCASRight before any bar links are made.
            CCBaseListCASRight.Add(glassLeaf);
            if (L_Bar != inRightBar)
            {
                L_Bar.RightList.Add(glassLeaf);
            }

            if (R_Bar != rightBar)
            {
                R_Bar.LeftList.Add(glassLeaf);
            }

            if (T_Bar != inRightTopBar)
            {
                T_Bar.DownList.Add(glassLeaf);
            }

            if (B_Bar != bottomBar)
            {
                B_Bar.UpList.Add(glassLeaf);
            }
            if (glassLeaf != null)
            {
                glassLeaf.OwnFrame = this;
                glassLeaf.OwnElement = glassLeaf;
            }
            // The result pairs the leaf with its non-null neighbours in left, right, top, bottom
            // order.
            List<CCBase> cCBaseStruct = new List<CCBase>();
            if (L_Bar != null)
            {
                cCBaseStruct.Add(L_Bar);
            }
            if (R_Bar != null)
            {
                cCBaseStruct.Add(R_Bar);
            }
            if (T_Bar != null)
            {
                cCBaseStruct.Add(T_Bar);
            }
            if (B_Bar != null)
            {
                cCBaseStruct.Add(B_Bar);
            }
            return new CCBaseStruct(glassLeaf, cCBaseStruct);
        }
    }
}
