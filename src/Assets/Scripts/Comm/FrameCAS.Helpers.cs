/*
 * Builds the vertical screen sashes of the frame's right-hand part and resizes the bars and glass
 * that reach into its curved or sloped head. AddScreenSashRight asks GrowGlass for the sash's end
 * points and the four bars around the mouse, stores the sash, and links it into those neighbours'
 * side lists. ArcTopUpdater keeps the inner arc geometry and offers per-bar and per-glass
 * callbacks that recompute a top point when the element rises above a stored minimum height. Small
 * scope classes carry the state those callbacks share: the glass or mouse position, the collected
 * x positions, and the bars found on each side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Dest.Math;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public partial class FrameCAS : Frame
    {
        //生成拉条
        //定的拉条的左右上下相邻bar和自身bar
        public CCBaseStruct AddScreenSashRight(Vector3 mousePosition)
        {
            // GrowGlass fills p1 and p2 with the sash's end points and sets the four out bars to
            // the neighbours on each side of the mouse position.
            var p1 = Vector2.zero;
            var p2 = Vector2.zero;
            Bar rightObject;
            Bar leftObject;
            Bar bbarObj;
            Bar topObject;
            GrowGlass(ref p1, ref p2, mousePosition, out rightObject, out leftObject, out bbarObj, out topObject);
            // Rounding both end points with RoundM keeps the sash on the same grid as the
            // surrounding bars, so coordinate comparisons against neighbours stay consistent.
            p1 = p1.RoundM();
            p2 = p2.RoundM();
            // The sash is as wide as _leafWidthM and is kept in CCBaseListCASRight, the right-hand
            // element list.
            var sash = new ScreenSash(p1, p2, _leafWidthM);
            CCBaseListCASRight.Add(sash);
           
            //以下处理拉条的相邻bar
            if (rightObject != inRightBar)
            {
                rightObject.RightList.Add(sash);
            }
            if (leftObject != rightBar)
            {
                leftObject.LeftList.Add(sash);
            }
            if (topObject != inRightTopBar)
            {
                topObject.DownList.Add(sash);
            }
            if (bbarObj != bottomBar)
            {
                bbarObj.UpList.Add(sash);
            }

            if (sash != null)
            {
                // The sash points to this frame and names itself as its own element.
                sash.OwnFrame = this;
                sash.OwnElement = sash;
            }
            // Every non-null neighbour goes into the affected list, so the caller gets back the
            // new sash together with the bars around it.
            var affectedList = new List<CCBase>();
            if (rightObject != null)
            {
                affectedList.Add(rightObject);
            }
            if (leftObject != null)
            {
                affectedList.Add(leftObject);
            }
            if (topObject != null)
            {
                affectedList.Add(topObject);
            }
            if (bbarObj != null)
            {
                affectedList.Add(bbarObj);
            }
            return new CCBaseStruct(sash, affectedList);
        }

        /// <summary>
        /// Holds the four corner points of a bar: the outer and inner edge, each at its left and
        /// right end.
        /// </summary>
        public struct AnyBarStruct
        {
            public Vector2 outLeftPt, outRightPt, inLeftPt, inRightPt;
            public AnyBarStruct(Vector2 _outLeftPt, Vector2 _outRightPt, Vector2 _inLeftPt, Vector2 _inRightPt)
            {
                outLeftPt = _outLeftPt;
                outRightPt = _outRightPt;
                inLeftPt = _inLeftPt;
                inRightPt = _inRightPt;
            }
        }

        /// <summary>
        /// Each ReCal wrapper only forwards to the element's ReCal, so it can be passed where an
        /// Action&lt;Bar&gt; or Action&lt;CCBase&gt; is expected.
        /// </summary>
        private static void ReCalBarA(Bar b)
        {
            b.ReCal();
        }

        private static void ReCalBarB(Bar b)
        {
            b.ReCal();
        }

        private static void ReCalBarC(Bar b)
        {
            b.ReCal();
        }

        private static void ReCalElementA(CCBase b)
        {
            b.ReCal();
        }

        private static void ReCalElementB(CCBase b)
        {
            b.ReCal();
        }

        private static void ReCalElementC(CCBase b)
        {
            b.ReCal();
        }

        /// <summary>
        /// Identity function that returns its argument unchanged, so it fits where a float key
        /// selector is expected.
        /// </summary>
        private static float SameValue(float x)
        {
            return x;
        }

        /// <summary>
        /// Holds the inner arc's left, top and right points, its centre and radius, plus the owning
        /// frame. Its methods are per-element callbacks that reshape the top of a bar or glass so
        /// it meets the arc or the sloped head.
        /// </summary>
        private sealed class ArcTopUpdater
        {
            internal Vector2 leftInPt;

            internal Vector2 rightInPt;

            internal Vector2 centerPt;

            internal float inRadius;

            internal Vector2 topInPt;

            internal FrameCAS frame;

            /// <summary>
            /// Cached on first use in UpdateInTopGlass and reused by every later sort.
            /// </summary>
            private static Func<float, float> sortKeySelector;

            public ArcTopUpdater()
            {
            }

            internal void UpdateInTopBar(Bar b)
            {
                // The bar is only reshaped when its top, measured from the frame's previous
                // origin, reaches at least inTopMinYPre, with FloatEpsilon as tolerance; lower
                // bars are left untouched.
                if (b.P2M.y - this.frame.P1MPre.y - this.frame.inTopMinYPre >= -VirtualCCHelper.FloatEpsilon)
                {
                    ArcBar arcInBar = this.frame.arcInBar;
                    Vector2 leftArcPt = Vector2.zero;
                    Vector2 leftOtherPt = Vector2.zero;
                    Vector2 rightArcPt = Vector2.zero;
                    Vector2 rightOtherPt = Vector2.zero;
                    // A vertical line through each end x of the bar, running from y -100 to 100,
                    // is cut with the inner arc circle centred at ArcCenterPt + CenterPtM. The
                    // squared radius is passed, and the arc-side crossing comes back in the last
                    // ref argument.
                    bool leftHit = VirtualCCHelper.LineInterCircle(new Vector2(b.P1M.x, -100f), new Vector2(b.P1M.x, 100f), arcInBar.ArcCenterPt + arcInBar.CenterPtM, arcInBar.InRadius * arcInBar.InRadius, ref leftOtherPt, ref leftArcPt);
                    bool rightHit = VirtualCCHelper.LineInterCircle(new Vector2(b.P2M.x, -100f), new Vector2(b.P2M.x, 100f), arcInBar.ArcCenterPt + arcInBar.CenterPtM, arcInBar.InRadius * arcInBar.InRadius, ref rightOtherPt, ref rightArcPt);
                    // The angle of the chord between the two arc crossings, measured from the x
                    // axis, becomes the angle of the bar's new top.
                    Vector2 direction = rightArcPt - leftArcPt;
                    Vector2 xAxis = new Vector2(1f, 0f);
                    float angle = VirtualCCHelper.AngleBetween(xAxis, direction);
                    // The bottom point stays where it is and the top moves to the right-hand arc
                    // crossing.
                    b.UpdateBar(b.P1M, rightArcPt, angle);
                }
            }

            internal void UpdateLeftTopBar(Bar b)
            {
                if (b.P2M.y - this.frame.P1MPre.y - this.frame.leftTopMinYPre >= -VirtualCCHelper.FloatEpsilon)
                {
                    // The slope of the left head runs from the outer point (frame width in from
                    // the left, raised by outLeftOffset) to the inner point (arcInSFrameDis in,
                    // raised by inArcOutYOffset).
                    Vector2 slopeDir = new Vector2(this.frame.P1M.x + this.frame.arcInSFrameDis, this.frame.P1M.y + this.frame.HeightM + this.frame.inArcOutYOffset) - new Vector2(this.frame.P1M.x + this.frame._frameWidthM, this.frame.P1M.y + this.frame.HeightM + this.frame.outLeftOffset);
                    Vector2 xAxis = new Vector2(1f, 0f);
                    float angle = VirtualCCHelper.AngleBetween(xAxis, slopeDir);
                    float radians = VirtualCCHelper.ConvertDegreesToRadians(angle);
                    // Moving a line sideways by w / sin(angle) moves it w square to its direction.
                    // With a 30 degree slope and a mullion width of 0.05, the start moves 0.1 to
                    // the right, so the line runs one mullion width inside the slope.
                    Vector2 slopeStart = new Vector2((float)(this.frame.P1M.x + this.frame._frameWidthM + this.frame._mullionWidthM / Math.Sin((double)radians)), this.frame.P1M.y + this.frame.HeightM + this.frame.outLeftOffset);
                    // A second point one unit along the slope gives a line for the intersection.
                    Vector2 slopeEnd = new Vector2((float)(slopeStart.x + Math.Cos((double)radians)), (float)(slopeStart.y + Math.Sin((double)radians)));
                    // A vertical line at the bar's left x plus the mullion width, defined by its
                    // points at y 1 and y 0.
                    Vector2 barLineTop = new Vector2(b.P1M.x + this.frame._mullionWidthM, 1f);
                    Vector2 barLineBottom = new Vector2(b.P1M.x + this.frame._mullionWidthM, 0f);
                    // The new top is where that vertical line meets the offset slope; the bar
                    // keeps its bottom and takes the slope angle.
                    Vector2 topPt = VirtualCCHelper.GetIntersection(slopeStart, slopeEnd, barLineTop, barLineBottom);
                    b.UpdateBar(b.P1M, topPt, angle);
                }
            }

            internal void UpdateRightTopBar(Bar b)
            {
                if (b.P2M.y - this.frame.P1MPre.y - this.frame.rightTopMinYPre >= -VirtualCCHelper.FloatEpsilon)
                {
                    // The mirror of the left head: the direction runs from the inner point at
                    // arcInSFrameDis from the right edge to the outer point frame width in from
                    // the right edge, raised by outRightOffset.
                    Vector2 slopeDir = new Vector2(this.frame.P1M.x + this.frame.WidthM - this.frame._frameWidthM, this.frame.P1M.y + this.frame.HeightM + this.frame.outRightOffset) - new Vector2(this.frame.P1M.x + this.frame.WidthM - this.frame.arcInSFrameDis, this.frame.P1M.y + this.frame.HeightM + this.frame.inArcOutYOffset);
                    Vector2 xAxis = new Vector2(1f, 0f);
                    float angle = VirtualCCHelper.AngleBetween(xAxis, slopeDir);
                    float radians = VirtualCCHelper.ConvertDegreesToRadians(angle);
                    // The same w / sin(angle) shift moves the line one mullion width across, here
                    // starting from the right frame edge.
                    Vector2 slopeStart = new Vector2((float)(this.frame.P1M.x + this.frame.WidthM - this.frame._frameWidthM + this.frame._mullionWidthM / Math.Sin((double)radians)), this.frame.P1M.y + this.frame.HeightM + this.frame.outRightOffset);
                    Vector2 slopeEnd = new Vector2((float)(slopeStart.x + Math.Cos((double)radians)), (float)(slopeStart.y + Math.Sin((double)radians)));
                    Vector2 barLineTop = new Vector2(b.P1M.x + this.frame._mullionWidthM, 1f);
                    Vector2 barLineBottom = new Vector2(b.P1M.x + this.frame._mullionWidthM, 0f);
                    Vector2 topPt = VirtualCCHelper.GetIntersection(slopeStart, slopeEnd, barLineTop, barLineBottom);
                    b.UpdateBar(b.P1M, topPt, angle);
                }
            }

            internal void UpdateInTopGlass(CCBase b)
            {
                // The glass and this updater are put into a scope object so the list predicates
                // below can reach the glass's centre.
                FrameCAS.ArcTopUpdater.GlassScope glassScope = new FrameCAS.ArcTopUpdater.GlassScope();
                glassScope.owner = this;
                glassScope.b = b;
                if (glassScope.b.TypeName == "Glass")
                {
                    // The same height test as for bars: glass whose top is below inTopMinYPre from
                    // the previous origin keeps its shape.
                    if (glassScope.b.P2M.y - this.frame.P1MPre.y - this.frame.inTopMinYPre >= -VirtualCCHelper.FloatEpsilon)
                    {
                        FrameCAS.ArcTopUpdater.GlassXRange xRange = new FrameCAS.ArcTopUpdater.GlassXRange();

                        xRange.owner = this;
                        xRange.glassScope = glassScope;

                        var partPoints = new List<Vector2>();
                        // The x list holds the arc's inner left x, then both edge x values of each
                        // vertical bar tall enough to reach the head, then the arc's inner right
                        // x.
                        xRange.xList = new List<float>()
                        {
                            this.leftInPt.x
                        };
                        this.frame.VBarList.ForEach(new Action<Bar>(xRange.AddTopBarX));
                        xRange.xList.Add(this.rightInPt.x);
                        FrameCAS.ArcTopUpdater.GlassXRange sortedRange = xRange;
                        List<float> unsortedX = xRange.xList;
                        if (sortKeySelector == null)
                        {
                            sortKeySelector = new Func<float, float>(SortKey);
                        }
                        // Sorted in ascending order so the nearest bounds around the glass can be
                        // picked by position.
                        sortedRange.xList = Enumerable.ToList<float>(unsortedX.OrderBy<float, float>(sortKeySelector));
                        // leftX is the largest x left of the glass centre and rightX the smallest
                        // x right of it. With x values 0.1, 0.8, 0.85, 1.5, 1.55, 2.2 and a centre
                        // of 1.2, this gives leftX 0.85 and rightX 1.5. Because both arc end x
                        // values are always in the list, a glass centred between them finds both
                        // bounds; when nothing matches, Find returns 0.
                        float leftX = xRange.xList.FindLast(new Predicate<float>(xRange.IsLeftOfGlass));
                        float rightX = xRange.xList.Find(new Predicate<float>(xRange.IsRightOfGlass));
                        Vector2 leftLineStart = new Vector2(leftX, -100f);
                        Vector2 leftLineEnd = new Vector2(leftX, 100f);
                        Vector2 rightLineStart = new Vector2(rightX, -100f);
                        Vector2 rightLineEnd = new Vector2(rightX, 100f);

                        Vector2 leftArcPt = this.leftInPt;
                        Vector2 rightArcPt = this.rightInPt;
                        Vector2 leftOtherPt = Vector2.zero;
                        Vector2 rightOtherPt = Vector2.zero;
                        // The arc points start as the inner left and right points, and vertical
                        // lines at leftX and rightX are cut with the inner circle to get where the
                        // glass's sides meet the arc.
                        bool leftHit = VirtualCCHelper.LineInterCircle(leftLineStart, leftLineEnd, this.centerPt, this.inRadius * this.inRadius, ref leftOtherPt, ref leftArcPt);
                        bool rightHit = VirtualCCHelper.LineInterCircle(rightLineStart, rightLineEnd, this.centerPt, this.inRadius * this.inRadius, ref rightOtherPt, ref rightArcPt);
                        // GetGlassPartList builds the outline from the arc's end and top points,
                        // the two crossings and the glass's bottom y, and the glass is resized to
                        // that outline.
                        this.frame.GetGlassPartList(ref partPoints, this.leftInPt, this.topInPt, this.rightInPt, leftArcPt, rightArcPt, glassScope.b.P1M.y);
                        glassScope.b.UpdateSize(partPoints);
                    }
                }
            }

            internal void UpdateLeftTopGlass(CCBase b)
            {
                // Only elements whose TypeName is "Glass" are reshaped.
                if (b.TypeName == "Glass")
                {
                    if (b.P2M.y - this.frame.P1MPre.y - this.frame.leftTopMinYPre >= -VirtualCCHelper.FloatEpsilon)
                    {
                        Vector2 slopeDir = new Vector2(this.frame.P1M.x + this.frame.arcInSFrameDis, this.frame.P1M.y + this.frame.HeightM + this.frame.inArcOutYOffset) - new Vector2(this.frame.P1M.x + this.frame._frameWidthM, this.frame.P1M.y + this.frame.HeightM + this.frame.outLeftOffset);
                        Vector2 xAxis = new Vector2(1f, 0f);
                        float angle = VirtualCCHelper.AngleBetween(xAxis, slopeDir);
                        float radians = VirtualCCHelper.ConvertDegreesToRadians(angle);
                        Vector2 slopeStart = new Vector2((float)(this.frame.P1M.x + this.frame._frameWidthM + this.frame._mullionWidthM / Math.Sin((double)radians)), this.frame.P1M.y + this.frame.HeightM + this.frame.outLeftOffset);
                        Vector2 slopeEnd = new Vector2((float)(slopeStart.x + Math.Cos((double)radians)), (float)(slopeStart.y + Math.Sin((double)radians)));
                        // Unlike the bar version, the vertical line is the glass's right edge x
                        // itself, with no mullion width added.
                        Vector2 edgeLineTop = new Vector2(b.P2M.x, 1f);
                        Vector2 edgeLineBottom = new Vector2(b.P2M.x, 0f);
                        Vector2 topPt = VirtualCCHelper.GetIntersection(slopeStart, slopeEnd, edgeLineTop, edgeLineBottom);
                        b.UpdateSize(b.P1M, topPt, angle);
                    }
                }
            }

            internal void UpdateRightTopGlass(CCBase b)
            {
                if (b.TypeName == "Glass")
                {
                    if (b.P2M.y - this.frame.P1MPre.y - this.frame.rightTopMinYPre >= -VirtualCCHelper.FloatEpsilon)
                    {
                        // The same right-head slope as for bars, shifted by w / sin(angle), then
                        // cut with the vertical line at the glass's right edge x.
                        Vector2 slopeDir = new Vector2(this.frame.P1M.x + this.frame.WidthM - this.frame._frameWidthM, this.frame.P1M.y + this.frame.HeightM + this.frame.outRightOffset) - new Vector2(this.frame.P1M.x + this.frame.WidthM - this.frame.arcInSFrameDis, this.frame.P1M.y + this.frame.HeightM + this.frame.inArcOutYOffset);
                        Vector2 xAxis = new Vector2(1f, 0f);
                        float angle = VirtualCCHelper.AngleBetween(xAxis, slopeDir);
                        float radians = VirtualCCHelper.ConvertDegreesToRadians(angle);
                        Vector2 slopeStart = new Vector2((float)(this.frame.P1M.x + this.frame.WidthM - this.frame._frameWidthM + this.frame._mullionWidthM / Math.Sin((double)radians)), this.frame.P1M.y + this.frame.HeightM + this.frame.outRightOffset);
                        Vector2 slopeEnd = new Vector2((float)(slopeStart.x + Math.Cos((double)radians)), (float)(slopeStart.y + Math.Sin((double)radians)));
                        Vector2 edgeLineTop = new Vector2(b.P2M.x, 1f);
                        Vector2 edgeLineBottom = new Vector2(b.P2M.x, 0f);
                        Vector2 topPt = VirtualCCHelper.GetIntersection(slopeStart, slopeEnd, edgeLineTop, edgeLineBottom);
                        b.UpdateSize(b.P1M, topPt, angle);
                    }
                }
            }

            private static float SortKey(float x)
            {
                return x;
            }

            /// <summary>
            /// Carries the glass being reshaped and its updater, so GlassXRange can compare x
            /// values against the glass's centre.
            /// </summary>
            private sealed class GlassScope
            {
                internal CCBase b;

                internal FrameCAS.ArcTopUpdater owner;

                public GlassScope()
                {
                }
            }

            /// <summary>
            /// Holds the x positions gathered for one glass and the tests that pick the bounds on
            /// each side of it.
            /// </summary>
            private sealed class GlassXRange
            {
                internal List<float> xList;

                internal FrameCAS.ArcTopUpdater owner;

                internal FrameCAS.ArcTopUpdater.GlassScope glassScope;

                public GlassXRange()
                {
                }

                internal void AddTopBarX(Bar bar)
                {
                    // The same height rule as UpdateInTopGlass: only bars whose top reaches
                    // inTopMinYPre above the previous origin add their edges.
                    if (bar.P2M.y - (this.owner.frame.inTopMinYPre + this.owner.frame.P1MPre.y) >= -VirtualCCHelper.FloatEpsilon)
                    {
                        this.xList.Add(bar.P1M.x);
                        this.xList.Add(bar.P2M.x);
                    }
                }

                /// <summary>
                /// A strict comparison, so an x equal to the glass centre counts as neither left
                /// nor right.
                /// </summary>
                internal bool IsLeftOfGlass(float ptX)
                {
                    if (ptX >= this.glassScope.b.CenterPtM.x)
                        return false;
                    return true;
                }

                internal bool IsRightOfGlass(float ptX)
                {
                    if (ptX <= this.glassScope.b.CenterPtM.x)
                        return false;
                    return true;
                }
            }
        }

        /// <summary>
        /// Carries a mouse position, the owning frame and the bars found on its left and right.
        /// </summary>
        private sealed class MouseScope
        {
            internal Vector3 mousePosition;

            internal Bar rightObject;

            internal Bar leftObject;

            internal FrameCAS frame;

            public MouseScope()
            {
            }
        }

        /// <summary>
        /// Holds the x positions gathered around a mouse position, the chosen bounds on each side,
        /// and a link back to its scope.
        /// </summary>
        private sealed class MouseXRange
        {
            internal List<float> xList;

            internal float rightX;

            internal float leftX;

            internal FrameCAS.MouseScope mouseScope;

            public MouseXRange()
            {
            }

            internal void AddTopBarX(Bar bar)
            {
                // A bar counts only when its top is more than FloatEpsilon above the frame top
                // raised by inArcInYOffset. This test is strict, unlike the glass tests, which
                // accept a top just under the limit.
                if (bar.P2M.y - (this.mouseScope.frame.P1M.y + this.mouseScope.frame.HeightM + this.mouseScope.frame.inArcInYOffset) >= VirtualCCHelper.FloatEpsilon)
                {
                    this.xList.Add(bar.P1M.x);
                    this.xList.Add(bar.P2M.x);
                }
            }

            /// <summary>
            /// Strict comparisons against the mouse x, so a bar edge exactly at the mouse belongs
            /// to neither side.
            /// </summary>
            internal bool IsLeftOfMouse(float ptX)
            {
                if (ptX >= this.mouseScope.mousePosition.x)
                    return false;
                return true;
            }

            internal bool IsRightOfMouse(float ptX)
            {
                if (ptX <= this.mouseScope.mousePosition.x)
                    return false;
                return true;
            }

            /// <summary>
            /// The bar whose left edge equals rightX becomes the right-hand bar, and the bar whose
            /// right edge equals leftX becomes the left-hand bar. Comparing against float.Epsilon
            /// means the values must match almost exactly.
            /// </summary>
            internal void FindSideBars(Bar bar)
            {
                if (Math.Abs(bar.P1M.x - this.rightX) < float.Epsilon)
                {
                    this.mouseScope.rightObject = bar;
                }
                if (Math.Abs(bar.P2M.x - this.leftX) < float.Epsilon)
                {
                    this.mouseScope.leftObject = bar;
                }
            }
        }
    }
}
