/*
 * Refits the contents of an arched frame after its size or position changes, working in three
 * horizontal regions: a centre region between the arc's inner sides, and a left and a right strip
 * between the frame edge and those sides. Each region has its own lists of vertical bars,
 * horizontal bars and fillings. The code mostly reads positions against the previous geometry (the
 * Pre fields) and writes them against the current one, so those Pre values must still hold the old
 * size when these methods run. Width refitting remaps bar centres proportionally and snaps ends
 * that touch an edge. Height refitting stretches bars and reshapes glass to fit under the arc.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Assets.Scripts.CeilingGridFiling;
using Assets.Scripts.Comm;
using Assets.Scripts.Coupling;
using Assets.Scripts.Factory;
using Assets.Scripts.Interface;
using DG.Tweening;
using MathNet.Numerics;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public partial class FrameCAS : Frame
    {
        /// <summary>
        /// Refits every list to a new width. All lists are moved first with UpdateBar or
        /// UpdateSize, and only afterwards is ReCal run on each item, so every item's geometry is
        /// recomputed from its final endpoints.
        /// </summary>
        private void ReCalWidth()
        {
            // Centre vertical bars keep their relative position. The bar's midpoint becomes a
            // fraction of the old centre span, measured from the inner face of the left arc-side
            // mullion, and is placed at the same fraction of the new span. Example: old left 0,
            // side distance 0.2, mullion 0.05 and old width 2 give a span starting at 0.25 with
            // length 1.5. A bar centred at 1.0 is at 0.5, and with a new width of 3 it lands at
            // 0.25 + 0.5 × 2.5 = 1.5.
            VBarList.ForEach(b =>
            {
                var k = (b.P1M.x + b.P2M.x) * 0.5f;
                var w = P1MPre.x + arcInSFrameDisPre + _mullionWidthM;
                // The divisor is zero when the old width left no centre span, and the ratio is
                // then not finite.
                var newLocalRes = (k - w) / (WidthMPre - 2 * arcInSFrameDisPre - 2 * _mullionWidthM);

                var offsetX0 = P1M.x + (arcInSFrameDis + _mullionWidthM) +
                               newLocalRes * (WidthM - 2 * arcInSFrameDis - 2 * _mullionWidthM);
                // Rebuilds the bar exactly one mullion thick around the new centre, keeping its y
                // ends.
                b.UpdateBar(new Vector2(offsetX0 - (_mullionWidthM * 0.5f), b.P1M.y), new Vector2(offsetX0 + (_mullionWidthM * 0.5f), b.P2M.y));
            });
            // Left-strip vertical bars use the same proportional remap, over the strip from the
            // frame's inner edge (left + frame width) to the arc side distance.
            VBarListCASLeft.ForEach(b =>
            {
                var k = (b.P1M.x + b.P2M.x) * 0.5f;
                var w = P1MPre.x + _frameWidthM;
                var newLocalRes = (k - w) / (arcInSFrameDisPre - _frameWidthM);

                var offsetX0 = P1M.x + (_frameWidthM) +
                               newLocalRes * (arcInSFrameDis - _frameWidthM);
                b.UpdateBar(new Vector2(offsetX0 - (_mullionWidthM * 0.5f), b.P1M.y), new Vector2(offsetX0 + (_mullionWidthM * 0.5f), b.P2M.y));
            });
            // Right-strip bars measure from the right strip's left boundary (old left + old width
            // − side distance) and scale by the same strip length as the left strip.
            VBarListCASRight.ForEach(b =>
            {
                var k = (b.P1M.x + b.P2M.x) * 0.5f;
                var w = P1MPre.x + WidthMPre - arcInSFrameDisPre;
                var newLocalRes = (k - w) / (arcInSFrameDisPre - _frameWidthM);

                var offsetX0 = P1M.x + WidthM - (arcInSFrameDis) + newLocalRes * (arcInSFrameDis - _frameWidthM);
                b.UpdateBar(new Vector2(offsetX0 - (_mullionWidthM * 0.5f), b.P1M.y),
                    new Vector2(offsetX0 + (_mullionWidthM * 0.5f), b.P2M.y));
            });
            // Horizontal bars are not scaled. Only an end that sat at or beyond the old region
            // boundary, within FloatEpsilon, is snapped to the new boundary, so an end resting on
            // an inner vertical bar stays put. The two checks are independent, so a bar spanning
            // the whole region has both ends moved.
            HBarList.ForEach(b =>
            {
                if (b.P1M.x - (_mullionWidthM + P1MPre.x + arcInSFrameDisPre) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, b.P1M.y), b.P2M);
                }

                if (b.P2M.x - (P1MPre.x + WidthMPre - arcInSFrameDisPre - _mullionWidthM) >= -VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(b.P1M,
                        new Vector2(P1M.x + WidthM - arcInSFrameDis - _mullionWidthM, b.P2M.y));
                }
            });
            // Left-strip bounds are the frame's inner edge and the arc side distance.
            HBarListCASLeft.ForEach(b =>
            {
                if (b.P1M.x - _frameWidthM - P1MPre.x <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(new Vector2(P1M.x + _frameWidthM, b.P1M.y), b.P2M);
                }

                if (b.P2M.x - (P1MPre.x + arcInSFrameDisPre) >= -VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(b.P1M, new Vector2(P1M.x + (arcInSFrameDis), b.P2M.y));
                }
            });
            // Right-strip bounds are the right arc side and the frame's inner edge on the right.
            HBarListCASRight.ForEach(b =>
            {
                if (b.P1M.x - (P1MPre.x + WidthMPre - arcInSFrameDisPre) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(new Vector2(P1M.x + WidthM - (arcInSFrameDis), b.P1M.y), b.P2M);
                }

                if (b.P2M.x - (P1MPre.x + WidthMPre - (_frameWidthM)) >= -VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM, b.P2M.y));
                }
            });
            // Fillings follow the same edge snapping as horizontal bars within the centre region.
            CCBaseList.ForEach(b =>
            {
                if (b.P1M.x - (arcInSFrameDis + _mullionWidthM + P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, b.P1M.y), b.P2M);
                }

                // The right-edge test adds the current side distance and mullion width to the
                // filling's right x and compares the result with the old right corner.
                if (b.P2M.x + arcInSFrameDis + _mullionWidthM - P2MPre.x >= -VirtualCCHelper.FloatEpsilon)
                {
                    // Glass with a vertex outline also moves that outline. Each vertex within
                    // FloatEpsilon of the old right extent P2M.x shifts to the new boundary, other
                    // vertices stay, and the bounding corners are then set to match.
                    if (b.TypeName == "Glass")
                    {
                        if (b.VertexArray != null)
                        {

                            var listArray = new List<Vector2>();
                            var maxX = b.P2M.x;
                            b.VertexArray.ForEach(pt =>
                            {
                                if (Mathf.Abs(pt.x - maxX) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    listArray.Add(new Vector2(P1M.x + WidthM - arcInSFrameDis - _mullionWidthM, pt.y));
                                }
                                else
                                {
                                    listArray.Add(pt);
                                }
                            });
                            b.UpdateSize(listArray);
                            b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - arcInSFrameDis - _mullionWidthM, b.P2M.y));
                        }
                        else
                        {
                            b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - arcInSFrameDis - _mullionWidthM, b.P2M.y));
                        }
                    }
                    else
                    {
                        b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - arcInSFrameDis - _mullionWidthM, b.P2M.y));
                    }
                }
            });
            // Left-strip fillings use the same edge rules as the left-strip horizontal bars.
            CCBaseListCASLeft.ForEach(b =>
            {
                if (b.P1M.x - _frameWidthM - P1MPre.x <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(P1M.x + _frameWidthM, b.P1M.y), b.P2M);
                }

                if (b.P2M.x - (p1MPre.x + arcInSFrameDisPre) >= -VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(b.P1M, new Vector2(P1M.x + (arcInSFrameDis), b.P2M.y));
                }
            });
            // Right-strip fillings use the same edge rules as the right-strip horizontal bars.
            CCBaseListCASRight.ForEach(b =>
            {
                if (b.P1M.x - (P1MPre.x + WidthMPre - arcInSFrameDisPre) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(P1M.x + WidthM - (arcInSFrameDis), b.P1M.y), b.P2M);
                }

                if (b.P2M.x - (p1MPre.x + WidthMPre - (_frameWidthM)) >= -VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM, b.P2M.y));
                }
            });



            // Second pass: recomputes all nine lists only after every position has been updated.
            VBarList.ForEach(b =>
            {
                b.ReCal();
            });
            VBarListCASLeft.ForEach(b =>
            {
                b.ReCal();
            });
            VBarListCASRight.ForEach(b =>
            {
                b.ReCal();
            });

            HBarList.ForEach(b =>
            {
                b.ReCal();
            });
            HBarListCASLeft.ForEach(b =>
            {
                b.ReCal();
            });
            HBarListCASRight.ForEach(b =>
            {
                b.ReCal();
            });

            CCBaseList.ForEach(b =>
            {
                b.ReCal();
            });
            CCBaseListCASLeft.ForEach(b =>
            {
                b.ReCal();
            });
            CCBaseListCASRight.ForEach(b =>
            {
                b.ReCal();
            });
        }

        /// <summary>
        /// Refits the lists to a new height. Centre vertical bars stretch between the bottom and
        /// top insets, side-strip bars and fillings are remapped proportionally in y, and centre
        /// glass outlines are fitted under the arc through PC, PN and PD.
        /// </summary>
        private void ReCalHeight()
        {
            var chkVOffsetM = _mullionWidthM;
            var chkVOffsetMH = 0.5f * chkVOffsetM;
            // pbeH is the vertical inset taken from WallHeightOffset and applied at both the
            // bottom and the top.
            var pbeH = WallHeightOffset.y;
            VBarList.ForEach(b =>
            {
                var pbeH = WallHeightOffset.y;
                // Centre vertical bars run from the old bottom plus the inset to the new top minus
                // the inset, with x left unchanged.
                b.UpdateBar(new Vector2(b.P1M.x, P1MPre.y + pbeH),
                    new Vector2(b.P2M.x, P2M.y - pbeH));
                b.UpdateSize(b.P1M, new Vector2(b.P2M.x, P2M.y - pbeH));
                b.ReCal();
            });
            // Side-strip vertical-bar items are positioned in y. The midpoint maps proportionally
            // from the old span (old bottom + inset up to old top + inArcOutYOffset − inset) to
            // the new one, and the item becomes one frame width thick. Example: inset 0.1, old
            // bottom 0, old top 2 and arc offset 0.3 give the span 0.1..2.2. A midpoint at 1.15 is
            // at 0.5, and with a new top of 3 (span 0.1..3.2) it moves to 1.65.
            VBarListCASLeft.ForEach(b =>
            {
                var chkVOffsetM = _frameWidthM;
                var pbeH = WallHeightOffset.y;
                var k = (b.P1M.y + b.P2M.y) * 0.5f;
                var w = P1MPre.y + pbeH;
                var newLocalRes = (k - w) / (P2MPre.y + inArcOutYOffset - pbeH - w);

                var offsetY0 = P1M.y + pbeH +
                               newLocalRes * (P2M.y + inArcOutYOffset - P1M.y - 2 * pbeH);

                b.UpdateBar(new Vector2(b.P1M.x, offsetY0 - (chkVOffsetM * 0.5f)),
                    new Vector2(b.P2M.x, offsetY0 + (chkVOffsetM * 0.5f)));
                b.ReCal();
            });
            // Applies the same remap to the right strip.
            VBarListCASRight.ForEach(b =>
            {
                var chkVOffsetM = _frameWidthM;
                var pbeH = WallHeightOffset.y;
                var k = (b.P1M.y + b.P2M.y) * 0.5f;
                var w = P1MPre.y + pbeH;
                var newLocalRes = (k - w) / (P2MPre.y + inArcOutYOffset - pbeH - w);

                var offsetY0 = P1M.y + pbeH +
                               newLocalRes * (P2M.y + inArcOutYOffset - P1M.y - 2 * pbeH);

                b.UpdateBar(new Vector2(b.P1M.x, offsetY0 - (chkVOffsetM * 0.5f)),
                    new Vector2(b.P2M.x, offsetY0 + (chkVOffsetM * 0.5f)));
                b.ReCal();
            });

            // PC and PD are the arc's start and end on the inner side of the arc-side mullions,
            // and PN is its apex inset by arcInSDisM. The circle through these three points gives
            // the centre, and inRadius is that radius less one mullion width.
            var PC = new Vector2(P1M.x + arcInSFrameDis, P2M.y + inArcOutYOffset);
            var PD = new Vector2(P2M.x - arcInSFrameDis, P2M.y + inArcOutYOffset);
            var PN = new Vector2((P1M.x + P2M.x) * 0.5f, P2M.y + _arcHeightM - arcInSDisM);
            var leftInPt = arcInBar.LeftInPt;
            var rightInPt = arcInBar.RightInPt;
            var topInPt = new Vector2((P1M.x + P2M.x) * 0.5f,
                P2M.y + _arcHeightM - arcInSDisM - _mullionWidthM);
            var centerPt = VirtualCCHelper.GetArcCenterPt(PC, PN, PD);
            var inRadius = Vector2.Distance(centerPt, PN) - _mullionWidthM;

            CCBaseList.ForEach(b =>
            {
                // Only glass outlines are reshaped, and each vertex is handled according to its x.
                if (b.TypeName == "Glass")
                {
                    var listArray = new List<Vector2>();
                    b.VertexArray.ForEach(pt =>
                    {
                        // Vertices at or left of the left boundary are clamped to it, and their
                        // height is re-based by adding their offset above the frame bottom to the
                        // arc start height PC.y.
                        if (pt.x <= P1M.x + (arcInSFrameDis + _mullionWidthM))
                        {
                            listArray.Add(new Vector2(P1M.x + (arcInSFrameDis + _mullionWidthM),
                                PC.y + (pt.y - P1M.y)));
                        }
                        else if (pt.x >= P2M.x - (arcInSFrameDis + _mullionWidthM))
                        {
                            // Vertices at or right of the right boundary are clamped the same way,
                            // using PD.y.
                            listArray.Add(new Vector2(P2M.x - (arcInSFrameDis + _mullionWidthM),
                                PD.y + (pt.y - P1M.y)));
                        }
                        else if (inRadius <= _mullionWidthM + VirtualCCHelper.FloatEpsilon)
                        {
                            // When inRadius is no more than one mullion width, the arc is treated
                            // as flat. The vertex moves away from the centre line by half its
                            // distance from it and is placed one mullion below the apex. Example:
                            // centre 1.5 and x 1.9 give dif 0.2 and a new x of 2.1.
                            var dif = (pt.x - (P1M.x + P2M.x) * 0.5f) * 0.5f;
                            listArray.Add(new Vector2(pt.x + dif,
                                PN.y -_mullionWidthM));
                        }
                        else
                        {
                            // Otherwise the vertex is replaced by the intersection, from
                            // GetIntersectionPtLI, of the line from the circle centre to the apex
                            // with a horizontal line at the vertex height. That line reaches
                            // inRadius to the left or right, depending on which half the vertex
                            // lies in.
                            var line = new Line(centerPt, PN);
                            Space space = new Space();
                            space.Append(new Face(PC, PN));
                            space.Append(new Face(PN, PD));

                            var intersectPt = Vector2.zero;
                            if (pt.x < P1M.x + WidthM * 0.5f)
                            {
                                intersectPt = VirtualCCHelper.GetIntersectionPtLI(line,
                                    new Line(new Vector2(pt.x - inRadius, pt.y), new Vector2(pt.x, pt.y)));
                            }
                            else
                            {
                                intersectPt = VirtualCCHelper.GetIntersectionPtLI(line,
                                    new Line(new Vector2(pt.x + inRadius, pt.y), new Vector2(pt.x, pt.y)));
                            }

                            listArray.Add(intersectPt);
                        }

                    });
                    // Replaces the outline with one point per original vertex, in the same order.
                    b.UpdateSize(listArray);
                }

                // Every centre filling then has its top corner set FloatEpsilon below the arc
                // start height P2M.y + inArcOutYOffset.
                b.UpdateSize(b.P1M,
                    new Vector2(b.P2M.x, P2M.y + inArcOutYOffset - VirtualCCHelper.FloatEpsilon));
                b.ReCal();
            });
            // Side-strip fillings get the same proportional y remap and frame-width thickness as
            // the side-strip bars.
            CCBaseListCASLeft.ForEach(b =>
            {
                var chkVOffsetM = _frameWidthM;
                var pbeH = WallHeightOffset.y;
                var k = (b.P1M.y + b.P2M.y) * 0.5f;
                var w = P1MPre.y + pbeH;
                var newLocalRes = (k - w) / (P2MPre.y + inArcOutYOffset - pbeH - w);

                var offsetY0 = P1M.y + pbeH +
                               newLocalRes * (P2M.y + inArcOutYOffset - P1M.y - 2 * pbeH);

                b.UpdateSize(new Vector2(b.P1M.x, offsetY0 - (chkVOffsetM * 0.5f)), new Vector2(b.P2M.x, offsetY0 + (chkVOffsetM * 0.5f)));
                b.ReCal();
            });
            CCBaseListCASRight.ForEach(b =>
            {
                var chkVOffsetM = _frameWidthM;
                var pbeH = WallHeightOffset.y;
                var k = (b.P1M.y + b.P2M.y) * 0.5f;
                var w = P1MPre.y + pbeH;
                var newLocalRes = (k - w) / (P2MPre.y + inArcOutYOffset - pbeH - w);

                var offsetY0 = P1M.y + pbeH +
                               newLocalRes * (P2M.y + inArcOutYOffset - P1M.y - 2 * pbeH);

                b.UpdateSize(new Vector2(b.P1M.x, offsetY0 - (chkVOffsetM * 0.5f)), new Vector2(b.P2M.x, offsetY0 + (chkVOffsetM * 0.5f)));
                b.ReCal();
            });

            // Final pass recomputes the vertical-bar and filling lists after all height changes;
            // the horizontal-bar lists are not touched here.
            VBarList.ForEach(b =>
            {
                b.ReCal();
            });
            VBarListCASLeft.ForEach(b =>
            {
                b.ReCal();
            });
            VBarListCASRight.ForEach(b =>
            {
                b.ReCal();
            });
            CCBaseList.ForEach(b =>
            {
                b.ReCal();
            });
            CCBaseListCASLeft.ForEach(b =>
            {
                b.ReCal();
            });
            CCBaseListCASRight.ForEach(b =>
            {
                b.ReCal();
            });
        }

        /// <summary>
        /// Applies a sideways move. The base call runs first, then in-frame variable bars and glass
        /// shift by the change of the left corner while keeping y. Example: a left corner moving
        /// from 1.0 to 1.5 shifts each item by +0.5. P1MPre must still hold the old position when
        /// this runs.
        /// </summary>
        public override void ReCalHorizontalOffset()
        {
            base.ReCalHorizontalOffset();
            InFrameVariableBarList.ForEach(b =>
            {
                b.UpdateSize(b.P1M + new Vector2(P1M.x - P1MPre.x, 0),
                    b.P2M + new Vector2(P1M.x - P1MPre.x, 0));
            });
            InFrameVariableGlassList.ForEach(b =>
            {
                b.UpdateSize(b.P1M + new Vector2(P1M.x - P1MPre.x, 0),
                    b.P2M + new Vector2(P1M.x - P1MPre.x, 0));
            });
        }
    }
}
