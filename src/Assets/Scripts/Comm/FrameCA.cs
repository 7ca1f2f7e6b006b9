/*
 * Models a window frame whose straight-sided lower part is capped by a circular arc, and keeps its
 * mullions and panes fitted to that shape. CalFrame builds the straight left, right and bottom
 * bars, an ArcBar top, the dimension labels and an optional wall. ReCal updates those objects for
 * the join type, then passes over VBarList, HBarList and CCBaseList to shift them by the wall
 * offset, rescale them against the previous (Pre) size and re-clip pieces under the arc. CheckIn,
 * AddBar and AddGlass, with GrowBar and GrowGlass, test a pointer position, find the bars that
 * bound a new mullion or pane, and link them.
 */
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 带拱形门窗子窗体元素
    /// </summary>
    public class FrameCA : Frame
    {
        /// <summary>
        /// Rise of the arc above the straight top, in meters. The constructor always replaces the
        /// 0.4 initializer with a width-based value.
        /// </summary>
        protected float _arcHeightM = 0.4f;
        /// <summary>
        /// Previous arc height in meters. In this class it is read and written only through
        /// ArcHeightMPre and ArcHeightMMPre; the geometry code here works from _arcHeightM alone.
        /// </summary>
        protected float _arcHeightMPre;
        //顶图高度标注信息标注
        public InfoLabel vTopHeightInfoLabel;

        /// <summary>
        /// 路径构造
        /// </summary>
        public FrameCA(FrameParameter frameParameter, BarJoinType _barJoinType)
            : base(frameParameter, _barJoinType)
        {
            // TypeName is a plain string tag. This class tells child kinds apart the same way, by
            // comparing TypeName with "Glass".
            TypeName = "FrameCA";
            // The default arc rise is one fifth of the frame width: a 1500 mm frame gives 1500 ×
            // 0.001 × 0.2 = 0.3 m.
            _arcHeightM = frameParameter.WidthMM * 0.001f * 0.2f;
        }

        //单位：米
        public float ArcHeightM
        {
            get { return _arcHeightM; }
            // The meter setter stores the value as given, with no rounding; only the millimeter
            // setter rounds.
            set { _arcHeightM = value; }
        }

        //单位：毫米
        public float ArcHeightMM
        {
            // Converts meters to millimeters and rounds with RoundMM, so 0.3 m reads back as 300.
            get { return VirtualCCHelper.RoundMM(_arcHeightM * 1000); }
            // Takes millimeters and stores meters rounded by RoundM, so setting 250 stores 0.25 m
            // in the same field the meter property uses.
            set { _arcHeightM = VirtualCCHelper.RoundM(value * 0.001f); }
        }

        //单位：米
        public float ArcHeightMPre
        {
            get { return _arcHeightMPre; }
            set { _arcHeightMPre = value; }
        }

        //Draw使用的画布宽度
        public override float KShowWidth
        {
            // The arc spans exactly the straight top edge, so it adds nothing to the drawing
            // width.
            get { return WidthM; }
        }

        //Draw使用的画布高度
        public override float KShowHeight
        {
            // The drawing height includes the arc rise: a 1.2 m straight section with a 0.3 m arc
            // needs a 1.5 m canvas.
            get { return HeightM + ArcHeightM; }
        }

        public float ArcHeightMMPre
        {
            // Same conversion and rounding as ArcHeightMM, applied to the previous arc height.
            get { return VirtualCCHelper.RoundMM(_arcHeightMPre * 1000); }
            set { _arcHeightMPre = VirtualCCHelper.RoundM(value * 0.001f); }
        }

        /// <summary>
        /// 创建路径
        /// </summary>
        public override void CalFrame()
        {
            float halfWidthM = 0.5f * WidthM;
            float halfHeightM = 0.5f * HeightM;
            // Maps the join type to the corner cut: Straight45 gives Cut45, StraightH and Normal
            // give Cut90, and any other value keeps the Cut45 default.
            BarCutType defaultBarCutType = BarCutType.Cut45;
            if (this.BarJoinType == BarJoinType.Straight45)
            {
                defaultBarCutType = BarCutType.Cut45;
            }
            else if (this.BarJoinType == BarJoinType.StraightH)
            {
                defaultBarCutType = BarCutType.Cut90;
            }
            else if (this.BarJoinType == BarJoinType.Normal)
            {
                defaultBarCutType = BarCutType.Cut90;
            }
            //路径外围数据
            float trueBarWidthM = _frameWidthM;
            float leftTopslope, rightTopslope;
            // The side bars' top ends must follow the inner face of the arc, so their cut angles
            // come from the arc geometry rather than a fixed 45 or 90 degrees.
            GetTopslope(out leftTopslope, out rightTopslope);

            // The cut type can only be Cut45 or Cut90 at this point, so this block always runs.
            // The four frame bars therefore always exist afterwards, and ReCal depends on that.
            if (defaultBarCutType == BarCutType.Cut45 || defaultBarCutType == BarCutType.Cut90)
            {
                // The left bar runs from the lower-left corner P1M up the whole straight height.
                // It is one frame width wide, and its top is angled by leftTopslope where it meets
                // the arc.
                leftBar = new Bar(BarPosition.Left, defaultBarCutType, P1M, new Vector2(P1M.x + trueBarWidthM, P1M.y + HeightM), trueBarWidthM, leftTopslope, TopslopeArea.FrameCA);
                // Mirror of the left bar: its outer face is at P1M.x + WidthM and its inner face
                // is one frame width in from that.
                rightBar = new Bar(BarPosition.Right, defaultBarCutType, new Vector2(P1M.x + WidthM - trueBarWidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), trueBarWidthM, rightTopslope, TopslopeArea.FrameCA);
                // The top is an ArcBar over the straight-top chord from (P1M.x, top) to (P1M.x +
                // WidthM, top), rising _arcHeightM at mid-width. No cut type is passed for it.
                topBar = new ArcBar(BarPosition.Top, ArcBarType.Vertical, new Vector2(P1M.x, P1M.y + HeightM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), trueBarWidthM, _arcHeightM);
                // The bottom bar spans the full width, so at creation it overlaps the side bars at
                // the lower corners. ReCal later reshapes those corners per join type.
                bottomBar = new Bar(BarPosition.Bottom, defaultBarCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + trueBarWidthM), trueBarWidthM);
            }

            // ReCal walks this list to recompute each frame bar, so all four frame bars must be in
            // it.
            FrameBarList.Add(leftBar);
            FrameBarList.Add(rightBar);
            FrameBarList.Add(topBar);
            FrameBarList.Add(bottomBar);

            // Each frame bar points back to this frame as its owning element.
            FrameBarList.ForEach(x => x.OwnElement = this);

            //外框距离信息
            hDownInfoLabel = new InfoLabel(P1M, P2M, InfoLabelType.Level3, InfoLabelDirection.HorizentalDown);
            vRightInfoLabel = new InfoLabel(P1M, P2M, InfoLabelType.Level3, InfoLabelDirection.VerticalRight);
            // This label runs from the straight top up by _arcHeightM, so it dimensions the arc
            // rise only. ReCal moves it using the same points.
            vTopHeightInfoLabel = new InfoLabel(new Vector2(P1M.x, P2M.y), new Vector2(P2M.x, P2M.y + _arcHeightM), InfoLabelType.Level3, InfoLabelDirection.VerticalRight);

            //墙体信息
            if (wallShow)
            {
                // The wall is built only when wallShow is set. It spans from the world origin to
                // the frame's right x at the frame's bottom y.
                brickWall = new BrickWall(Vector2.zero, new Vector2(P2M.x, P1M.y));
            }
        }

        /// <summary>
        /// 获取左上顶角和右上顶角的角度
        /// </summary>
        /// <param name="leftTopslope"></param>
        /// <param name="rightTopslope"></param>
        private void GetTopslope(out float leftTopslope, out float rightTopslope)
        {
            // The arc passes through the two straight-top corners and an apex at mid-width raised
            // by _arcHeightM.
            Vector2 topLeftPt = new Vector2(P1M.x, P2M.y);
            Vector2 topRightPt = P2M;
            Vector2 topLeftTopRightArcPt = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _arcHeightM);
            Vector2 centerPt = VirtualCCHelper.GetArcCenterPt(topLeftPt, topLeftTopRightArcPt, topRightPt);
            // For a circle through the two corners and the apex, radius = (c² + h²) / (2h), with
            // half-chord c and rise h. A 1.5 m width with a 0.3 m rise gives (0.5625 + 0.09) / 0.6
            // = 1.0875 m.
            float arcExternalRadius = Vector2.Distance(centerPt, topLeftTopRightArcPt);
            // The arc bar is one frame width thick, so its inner face lies on a circle whose
            // radius is the outer radius minus _frameWidthM. With a 0.07 m frame width the example
            // gives 1.0175 m.
            float arcInnerRadius = arcExternalRadius - _frameWidthM;
            Vector2 leftTopInPt = Vector2.zero;
            Vector2 leftTopExPt = Vector2.zero;
            // A vertical line along the left bar's inner face is intersected with the inner
            // circle. The line is stretched from y = 100 to y = -100 so it crosses the whole
            // circle, and the radius is passed squared.
            bool leftLineResult = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + _frameWidthM, 100), new Vector2(P1M.x + _frameWidthM, -100), centerPt, arcInnerRadius * arcInnerRadius, ref leftTopInPt, ref leftTopExPt);
            // A vertical line meets a circle at an upper and a lower point. After this swap
            // leftTopInPt holds the upper one, which lies on the arc above the frame.
            if (leftTopExPt.y > leftTopInPt.y)
            {
                Vector2 pt = leftTopInPt;
                leftTopInPt = leftTopExPt;
                leftTopExPt = pt;
            }

            Vector2 rightTopInPt = Vector2.zero;
            Vector2 rightTopExPt = Vector2.zero;
            // Same intersection for the right bar's inner face at P1M.x + WidthM - _frameWidthM,
            // again keeping the upper point in rightTopInPt.
            bool rightLineResult = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + WidthM - _frameWidthM, 100), new Vector2(P1M.x + WidthM - _frameWidthM, -100), centerPt, arcInnerRadius * arcInnerRadius, ref rightTopInPt, ref rightTopExPt);
            if (rightTopExPt.y > rightTopInPt.y)
            {
                Vector2 pt = rightTopInPt;
                rightTopInPt = rightTopExPt;
                rightTopExPt = pt;
            }

            Vector2 leftTopInner = leftTopInPt;
            Vector2 rightTopInner = rightTopInPt;
            // These are vectors from each straight-top corner to the point where that side bar's
            // inner face meets the inner arc. Their direction gives the bar's top cut.
            Vector2 leftTopVector = leftTopInner - topLeftPt;
            Vector2 rightTopVector = rightTopInner - topRightPt;
            // Both slope angles are measured against this +x axis.
            Vector2 benchmarkVector = new Vector2(1, 0);

            //从右边往左旋转为正
            leftTopslope = VirtualCCHelper.AngleBetween(benchmarkVector, leftTopVector);
            //从左边往右旋转为正
            rightTopslope = VirtualCCHelper.AngleBetween(benchmarkVector, rightTopVector);
            // If a side's line misses the inner circle, its slope falls back to a flat value: 0
            // for the left bar and 180 for the right bar.
            if (!leftLineResult)
            {
                leftTopslope = 0;
            }
            if (!rightLineResult)
            {
                rightTopslope = 180;
            }
        }

        /// <summary>
        /// 更新上级传递过来的参数信息
        /// </summary>
        public override void ReCal()
        {
            // Same join-type mapping as CalFrame. The two must stay in step, because ReCal updates
            // bars that CalFrame created with its mapping.
            BarCutType defaultBarCutType = BarCutType.Cut45;
            if (this.BarJoinType == BarJoinType.Straight45)
            {
                defaultBarCutType = BarCutType.Cut45;
            }
            else if (this.BarJoinType == BarJoinType.StraightH)
            {
                defaultBarCutType = BarCutType.Cut90;
            }
            else if (this.BarJoinType == BarJoinType.Normal)
            {
                defaultBarCutType = BarCutType.Cut90;
            }
            //基础参数
            float trueBarWidthM = _frameWidthM;
            float halfTrueBarWidthM = 0.5f * trueBarWidthM;
            float halfWidthM = 0.5f * WidthM;
            float halfHeightM = 0.5f * HeightM;
            float leftTopslope, rightTopslope;
            // Width, height or arc rise may have changed since CalFrame, so the side-bar top
            // angles are recomputed before the bars are updated.
            GetTopslope(out leftTopslope, out rightTopslope);
            // With 45-degree joins every bar keeps its full extent and the corners are mitred. The
            // bottom bar gets slope 0, and the arc bar takes _arcHeightM in the same argument
            // slot.
            if (defaultBarCutType == BarCutType.Cut45)
            {
                leftBar.UpdateBar(BarPosition.Left, defaultBarCutType, P1M, new Vector2(P1M.x + trueBarWidthM, P1M.y + HeightM), leftTopslope, QuaDrangleBarJoinType.StraightInclined);
                rightBar.UpdateBar(BarPosition.Right, defaultBarCutType, new Vector2(P1M.x + WidthM - trueBarWidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), rightTopslope, QuaDrangleBarJoinType.StraightInclined);
                topBar.UpdateBar(BarPosition.Top, defaultBarCutType, new Vector2(P1M.x, P1M.y + HeightM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);
                bottomBar.UpdateBar(BarPosition.Bottom, defaultBarCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + trueBarWidthM), 0, QuaDrangleBarJoinType.StraightInclined);
            }
            else if (defaultBarCutType == BarCutType.Cut90)
            {
                // Normal joins: the side bars run the full height, and the bottom bar is shortened
                // to fit between their inner faces, from P1M.x + frame width to P1M.x + WidthM -
                // frame width.
                if (BarJoinType == BarJoinType.Normal)
                {
                    leftBar.UpdateBar(BarPosition.Left, defaultBarCutType, P1M, new Vector2(P1M.x + trueBarWidthM, P1M.y + HeightM), leftTopslope, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, defaultBarCutType, new Vector2(P1M.x + WidthM - trueBarWidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), rightTopslope, QuaDrangleBarJoinType.StraightInclined);
                    // In every 90-degree case the arc bar is still updated with Cut45, so its
                    // joins with the side bars stay mitred.
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45, new Vector2(P1M.x, P1M.y + HeightM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);
                    bottomBar.UpdateBar(BarPosition.Bottom, defaultBarCutType, new Vector2(P1M.x + trueBarWidthM, P1M.y), new Vector2(P1M.x + WidthM - trueBarWidthM, P1M.y + trueBarWidthM), 0, QuaDrangleBarJoinType.StraightInclined);
                }
                else if (BarJoinType == BarJoinType.StraightH)
                {
                    // StraightH joins: the bottom bar keeps the full width, and the side bars
                    // start one frame width higher so they stand on it.
                    leftBar.UpdateBar(BarPosition.Left, defaultBarCutType, new Vector2(P1M.x, P1M.y + trueBarWidthM), new Vector2(P1M.x + trueBarWidthM, P1M.y + HeightM), leftTopslope, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, defaultBarCutType, new Vector2(P1M.x + WidthM - trueBarWidthM, P1M.y + trueBarWidthM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), rightTopslope, QuaDrangleBarJoinType.StraightInclined);
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45, new Vector2(P1M.x, P1M.y + HeightM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);
                    bottomBar.UpdateBar(BarPosition.Bottom, defaultBarCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + trueBarWidthM), 0, QuaDrangleBarJoinType.StraightInclined);
                }
                else
                {
                    leftBar.UpdateBar(BarPosition.Left, defaultBarCutType, P1M, new Vector2(P1M.x + trueBarWidthM, P1M.y + HeightM), leftTopslope, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, defaultBarCutType, new Vector2(P1M.x + WidthM - trueBarWidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), rightTopslope, QuaDrangleBarJoinType.StraightInclined);
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45, new Vector2(P1M.x, P1M.y + HeightM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);
                    bottomBar.UpdateBar(BarPosition.Bottom, defaultBarCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + trueBarWidthM), 0, QuaDrangleBarJoinType.StraightInclined);
                }
            }


            // Each frame bar is recomputed only after all four have been updated.
            FrameBarList.ForEach(x => x.ReCal());

            //外框距离信息
            hDownInfoLabel.UpdateLabel(P1M, new Vector2(P1M.x + WidthM, P1M.y));
            vRightInfoLabel.UpdateLabel(new Vector2(P1M.x + WidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM));
            vTopHeightInfoLabel.UpdateLabel(new Vector2(P1M.x, P2M.y), new Vector2(P2M.x, P2M.y + _arcHeightM));
            hDownInfoLabel.ReCal();
            vRightInfoLabel.ReCal();
            vTopHeightInfoLabel.ReCal();

            //墙体信息
            if (wallShow)
            {
                // The wall corners run from x = P1M.x at height 0 to the frame's right edge at its
                // bottom, with z fixed at 0.01.
                brickWall.UpdateWall(new Vector3(P1M.x, 0f, 0.01f), new Vector3(P1M.x + WidthM, P1M.y, 0.01f));
                brickWall.ReCal();
            }

            // The frame bars and labels are finished before this call. The three child passes that
            // follow must run in the order wall offset, width, height, because ReCalHeight
            // subtracts the offset that ReCalWallHeight has already applied.
            UpdateJoinBar();

            //更新高度
            ReCalWallHeight();

            //更新宽度
            ReCalWidth();

            //更新高度
            ReCalHeight();
        }

        /// <summary>
        /// 重新计算距离墙高度
        /// </summary>
        private void ReCalWallHeight()
        {
            // WallHeightOffset is read once and added to both corners of every mullion and child
            // element.
            Vector2 wallHeightOffset = WallHeightOffset;
            VBarList.ForEach(b =>
            {
                b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
            });
            HBarList.ForEach(b =>
            {
                b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
            });
            CCBaseList.ForEach(b =>
            {
                if (b.TypeName == "Glass")
                {
                    // Arc-clipped glass stores a vertex polygon, so every vertex is shifted as
                    // well as its two bounding corners. Rectangular glass has no VertexArray, and
                    // only its corners move.
                    if (b.VertexArray != null)
                    {
                        List<Vector2> listArray = new List<Vector2>();
                        b.VertexArray.ForEach(x => listArray.Add(x + wallHeightOffset));
                        b.UpdateSize(listArray);
                        b.UpdateSize(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
                    }
                    else
                    {
                        b.UpdateSize(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
                    }
                }
                else
                {
                    b.UpdateSize(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
                }
            });

            // Recalculation runs only after every mullion and child has moved, so each one sees
            // its neighbours in their new places.
            VBarList.ForEach(b => b.ReCal());
            HBarList.ForEach(b => b.ReCal());
            CCBaseList.ForEach(b => b.ReCal());
        }

        /// <summary>
        /// 更新宽度
        /// </summary>
        private void ReCalWidth()
        {
            //更新竖直线宽度
            VBarList.ForEach(b =>
            {
                // A vertical mullion keeps its relative position across the old width. With an old
                // left x of 0, an old width of 1.5 m and a centre at 0.75 m, percent is 0.5, so in
                // a 2.0 m frame the centre moves to P1M.x + 1.0 m. The bar is rebuilt one mullion
                // width wide around that centre. WidthMPre must be nonzero.
                float percent = ((b.P1M.x + b.P2M.x) * 0.5f - P1MPre.x) / WidthMPre;
                b.UpdateBar(new Vector2(P1M.x + percent * WidthM - 0.5f * _mullionWidthM, b.P1M.y),
                                new Vector2(P1M.x + percent * WidthM + 0.5f * _mullionWidthM, b.P2M.y));
            });
            //更新水平线宽度
            HBarList.ForEach(b =>
            {
                // A horizontal mullion whose left end sat on the old inner left edge (old left x +
                // frame width + left offset, within FloatEpsilon) is stretched to the new inner
                // left edge. Ends that met a vertical mullion are left as they are.
                if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, b.P1M.y), b.P2M);
                }

                // Same test for the right end, against the old inner right edge (old right x -
                // frame width - right offset).
                if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, b.P2M.y));
                }
            });
            //更新子窗体宽度
            CCBaseList.ForEach(b =>
            {
                // Children use the same edge tests as horizontal mullions, so only those touching
                // the frame's inner left or right edge change width.
                if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, b.P1M.y), b.P2M);
                }

                if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    //由于玻璃会出现弧形占用的问题，所以玻璃的处理需要特殊
                    if (b.TypeName == "Glass")
                    {
                        // For arc-clipped glass, each vertex whose x equals the old right corner x
                        // (within FloatEpsilon) moves to the inner face of the right bar, P1M.x +
                        // WidthM - _frameWidthM. All other vertices keep their places.
                        if (b.VertexArray != null)
                        {
                            List<Vector2> listArray = new List<Vector2>();
                            float maxX = b.P2M.x;
                            b.VertexArray.ForEach(pt =>
                            {
                                if (Math.Abs(pt.x - maxX) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    listArray.Add(new Vector2(P1M.x + WidthM - _frameWidthM, pt.y));
                                }
                                else
                                {
                                    listArray.Add(pt);
                                }
                            });
                            b.UpdateSize(listArray);
                            // The bounding corner moves to the same new right edge, so the corners
                            // agree with the polygon.
                            b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM, b.P2M.y));
                        }
                        else
                        {
                            b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM, b.P2M.y));
                        }
                    }
                    else
                    {
                        // Non-glass children also leave RightXOffsetM free at the right edge.
                        b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, b.P2M.y));
                    }
                }
            });

            // Same deferred recalculation as in the other passes.
            VBarList.ForEach(b => b.ReCal());
            HBarList.ForEach(b => b.ReCal());
            CCBaseList.ForEach(b => b.ReCal());
        }

        /// <summary>
        /// 重新计算高度
        /// </summary>
        private void ReCalHeight()
        {
            // Only the vertical component of the wall offset matters for heights.
            float wallHeightOffset = WallHeightOffset.y;
            HBarList.ForEach(b =>
            {
                // Horizontal mullions keep their relative height. ReCalWallHeight has already
                // added the wall offset, so it is removed before comparing with the old frame.
                // With an old bottom of 0, an old height of 1.2 m and a centre at 0.6 m, percent
                // is 0.5, which puts the centre at P1M.y + 0.8 m in a 1.6 m frame. HeightMPre must
                // be nonzero.
                float percent = ((b.P1M.y + b.P2M.y) * 0.5f - wallHeightOffset - P1MPre.y) / HeightMPre; ;
                b.UpdateBar(new Vector2(b.P1M.x, P1M.y + percent * HeightM - 0.5f * _mullionWidthM),
                                new Vector2(b.P2M.x, P1M.y + percent * HeightM + 0.5f * _mullionWidthM));
            });

            VBarList.ForEach(b =>
            {
                // A vertical mullion whose top reached the old straight top runs up into the arc,
                // so its top end is re-fitted to the current arc.
                if (b.P2M.y >= HeightMPre + P1MPre.y)
                {
                    ArcBar topbar = (ArcBar)topBar;
                    Vector2 leftInPt = Vector2.zero;
                    Vector2 leftExPt = Vector2.zero;
                    Vector2 rightInPt = Vector2.zero;
                    Vector2 rightExPt = Vector2.zero;
                    // The vertical lines through the mullion's left and right faces are
                    // intersected with the arc bar's inner circle, whose centre is ArcCenterPt
                    // offset by the bar's CenterPtM. Here the second returned point is the one
                    // used.
                    bool leftLineResult = VirtualCCHelper.LineInterCircle(new Vector2(b.P1M.x, -100), new Vector2(b.P1M.x, 100), topbar.ArcCenterPt + topbar.CenterPtM, topbar.InRadius * topbar.InRadius, ref leftExPt, ref leftInPt);
                    bool rightLineResult = VirtualCCHelper.LineInterCircle(new Vector2(b.P2M.x, -100), new Vector2(b.P2M.x, 100), topbar.ArcCenterPt + topbar.CenterPtM, topbar.InRadius * topbar.InRadius, ref rightExPt, ref rightInPt);
                    // The mullion top runs from the left-face hit to the right-face hit. The angle
                    // of that chord against +x becomes its top slope, and its upper corner becomes
                    // the right-face hit.
                    Vector2 v1 = rightInPt - leftInPt;
                    Vector2 v2 = new Vector2(1, 0);
                    float angleBetween = VirtualCCHelper.AngleBetween(v2, v1);
                    b.UpdateBar(b.P1M, rightInPt, angleBetween);
                }
            });

            //弧形上点
            Vector2 arcLeftPt = new Vector2(P1M.x, P2M.y);
            Vector2 arcRightPt = new Vector2(P2M.x, P2M.y);
            // The arc points are rebuilt from the current size: the straight-top corners, the
            // outer apex, the arc bar's inner end points, and topInPt, the apex on the inner face
            // one frame width below the outer apex.
            Vector2 arcTopPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM);
            Vector2 arcLeftInPt = ((ArcBar)topBar).LeftInPt;
            Vector2 arcRightInPt = ((ArcBar)topBar).RightInPt;
            Vector2 topInPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM - _frameWidthM);
            Vector2 centerPt = VirtualCCHelper.GetArcCenterPt(arcLeftPt, arcTopPt, arcRightPt);
            // Inner radius of the arc, computed as in GetTopslope.
            float inRadius = Vector2.Distance(centerPt, arcTopPt) - _frameWidthM;

            //更新子窗体宽度
            CCBaseList.ForEach(b =>
            {
                // A child counts as reaching the arc when its top plus one frame width is at or
                // above the old straight top. Such children are rebuilt as polygons under the arc.
                if (b.P2M.y + _frameWidthM >= HeightMPre + P1MPre.y)
                {
                    List<Vector2> glassList = new List<Vector2>();

                    // These are the candidate side boundaries under the arc: the inner ends of the
                    // arc bar plus both faces of every vertical mullion that reaches into the arc,
                    // sorted ascending.
                    List<float> xList = new List<float>();
                    xList.Add(arcLeftInPt.x);
                    VBarList.ForEach(bar =>
                    {
                        if (bar.P2M.y >= HeightMPre + P1MPre.y)
                        {
                            xList.Add(bar.P1M.x);
                            xList.Add(bar.P2M.x);
                        }
                    });
                    xList.Add(arcRightInPt.x);
                    xList = xList.OrderBy(x => x).ToList();

                    // The child's bounds are the nearest candidates to the left and right of its
                    // centre. For a float list, Find and FindLast return 0 when nothing matches.
                    float leftX = xList.FindLast(ptX => ptX < b.CenterPtM.x ? true : false);
                    float rightX = xList.Find(ptX => ptX > b.CenterPtM.x ? true : false);
                    Vector2 ptLeft1 = new Vector2(leftX, -100);
                    Vector2 ptLeft2 = new Vector2(leftX, 100);
                    Vector2 ptRight1 = new Vector2(rightX, -100);
                    Vector2 ptRight2 = new Vector2(rightX, 100);
                    Vector2 newLeftInPt = arcLeftInPt;
                    Vector2 newRightInPt = arcRightInPt;
                    Vector2 newLeftExPt = Vector2.zero;
                    Vector2 newRightExPt = Vector2.zero;
                    // Vertical lines at those bounds are intersected with the inner circle to find
                    // where the pane meets the arc. The arc bar's inner end points are the
                    // starting values.
                    bool minLineResult = VirtualCCHelper.LineInterCircle(ptLeft1, ptLeft2, centerPt, inRadius * inRadius, ref newLeftExPt, ref newLeftInPt);
                    bool maxLineResult = VirtualCCHelper.LineInterCircle(ptRight1, ptRight2, centerPt, inRadius * inRadius, ref newRightExPt, ref newRightInPt);
                    //通过两个内切点和顶部内切点得到内切圆的圆心
                    GetGlassPartList(ref glassList, arcLeftInPt, topInPt, arcRightInPt, newLeftInPt, newRightInPt, b.P1M.y);
                    // The child's shape is replaced by the strip polygon built from its bottom y
                    // up to the arc.
                    b.UpdateSize(glassList);     
                }
            });

            // Recalculated after all shapes are set.
            VBarList.ForEach(b => b.ReCal());
            HBarList.ForEach(b => b.ReCal());
            CCBaseList.ForEach(b => b.ReCal());
        }

        /// <summary>
        /// Horizontal offsets are handled by the base frame unchanged.
        /// </summary>
        public override void ReCalHorizontalOffset()
        {
            base.ReCalHorizontalOffset();
        }

        /// <summary>
        /// 判断某点是否在路径可操作范围之内
        /// </summary>
        /// <param name="touchPt"></param>
        /// <returns></returns>
        public override bool CheckIn(Vector3 touchPt)
        {
            //边界判断
            Vector3 leftLowerPt = Camera.main.WorldToScreenPoint(P1M3 + 1.5f * (new Vector3(_frameWidthM, _frameWidthM, 0)));
            // touchPt is compared in screen space. The frame corners are moved 1.5 frame widths
            // inward and projected with the main camera, giving the clickable rectangle inside the
            // straight part.
            Vector3 rightUpperPt = Camera.main.WorldToScreenPoint(P2M3 - 1.5f * (new Vector3(_frameWidthM, _frameWidthM, 0)));
            float halfMullionWidthM = HalfMullionWidthM;
            if (touchPt.x > leftLowerPt.x && touchPt.x < rightUpperPt.x)
            {
                if (touchPt.y > leftLowerPt.y && touchPt.y < rightUpperPt.y)
                {
                    // A touch on any horizontal mullion, widened vertically by half a mullion
                    // width, is rejected.
                    foreach (var bar in HBarList)
                    {
                        Vector3 barLeft = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(0, halfMullionWidthM, 0));
                        Vector3 barRight = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(0, halfMullionWidthM, 0));
                        if (VirtualCCHelper.CheckPtIn(barLeft, barRight, touchPt))
                        {
                            return false;
                        }
                    }
                    // Same rejection for vertical mullions, widened horizontally instead.
                    foreach (var bar in VBarList)
                    {
                        Vector3 barLeft = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(halfMullionWidthM, 0, 0));
                        Vector3 barRight = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(halfMullionWidthM, 0, 0));
                        if (VirtualCCHelper.CheckPtIn(barLeft, barRight, touchPt))
                        {
                            return false;
                        }
                    }
                    // A touch over an existing child is accepted only when the current command
                    // creates a different kind of leaf: a glass leaf over a ScreenLeaf or
                    // SecurityFrame, a screen leaf over a GlassLeaf or SecurityFrame, or a
                    // security frame over a GlassLeaf or ScreenLeaf. Any other command over a
                    // child is rejected.
                    foreach (var ccBase in CCBaseList)
                    {
                        Vector3 ccBaseLeft = Camera.main.WorldToScreenPoint(ccBase.P1M3);
                        Vector3 ccBaseRight = Camera.main.WorldToScreenPoint(ccBase.P2M3);
                        if (VirtualCCHelper.CheckPtIn(ccBaseLeft, ccBaseRight, touchPt))
                        {
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                ScreenLeaf screenLeaf = ccBase as ScreenLeaf;
                                SecurityFrame screenFrame = ccBase as SecurityFrame;
                                if (screenLeaf == null && screenFrame == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                            {
                                GlassLeaf glass = ccBase as GlassLeaf;
                                SecurityFrame screenFrame = ccBase as SecurityFrame;
                                if (glass == null && screenFrame == null)
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                            {
                                GlassLeaf glass = ccBase as GlassLeaf;
                                ScreenLeaf screenLeaf = ccBase as ScreenLeaf;
                                if (glass == null && screenLeaf == null)
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    // Nothing blocked the touch inside the straight part.
                    return true;
                }
                else
                {
                    // Outside the rectangle vertically, only glass and mullion creation can still
                    // be accepted, and only for touches above it, in the arc.
                    if (VirtualCCHelper.CmdType == CommandType.Create_Glass
                        || VirtualCCHelper.CmdType == CommandType.Create_VBar
                        || VirtualCCHelper.CmdType == CommandType.Create_HBar)
                    {
                        //弧形部分
                        if (touchPt.y > rightUpperPt.y)
                        {
                            ArcBar arcbar = ((ArcBar)topBar);
                            // The arc centre is the arc bar's ArcCenterPt offset by its CenterPtM,
                            // projected to the screen.
                            Vector3 arcCenterPt = Camera.main.WorldToScreenPoint(new Vector3((arcbar.ArcCenterPt + arcbar.CenterPtM).x, (arcbar.ArcCenterPt + arcbar.CenterPtM).y, 0));
                            Vector3 arcOuterPt = Camera.main.WorldToScreenPoint(P2M);
                            // P2M, the right end of the straight top, lies on the outer arc, so
                            // its screen distance from the centre is the outer radius. Touches
                            // beyond that distance are outside the arched frame.
                            if (Vector2.Distance(touchPt, arcCenterPt) > Vector2.Distance(arcOuterPt, arcCenterPt))
                            {
                                return false;
                            }

                            // Mullion hits in the arc region are rejected just as in the straight
                            // part.
                            foreach (var bar in HBarList)
                            {
                                Vector3 barLeft = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                                Vector3 barRight = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                                if (VirtualCCHelper.CheckPtIn(barLeft, barRight, touchPt))
                                {
                                    return false;
                                }
                            }
                            foreach (var bar in VBarList)
                            {
                                Vector3 barLeft = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                                Vector3 barRight = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                                if (VirtualCCHelper.CheckPtIn(barLeft, barRight, touchPt))
                                {
                                    return false;
                                }
                            }
                            foreach (var ccBase in CCBaseList)
                            {
                                Vector3 ccBaseLeft = Camera.main.WorldToScreenPoint(ccBase.P1M3);
                                Vector3 ccBaseRight = Camera.main.WorldToScreenPoint(ccBase.P2M3);
                                if (VirtualCCHelper.CheckPtIn(ccBaseLeft, ccBaseRight, touchPt))
                                {
                                    if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                                    {
                                        ScreenLeaf screenLeaf = ccBase as ScreenLeaf;
                                        if (screenLeaf != null)
                                        {
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                                    {
                                        GlassLeaf glass = ccBase as GlassLeaf;
                                        if (glass != null)
                                        {
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                            // Accepted inside the arc when no mullion or child blocked it.
                            return true;
                        }
                    }
                }
            }
            // Reached for touches left or right of the inner rectangle, below it, or above it
            // under other commands.
            return false;
        }

        /// <summary>
        /// Adds a horizontal or vertical mullion at the pointer and returns it together with the
        /// two bars it spans between. Any other barType adds nothing and returns a null bar with
        /// null neighbours.
        /// </summary>
        public override BarStruct AddBar(Vector3 mousePosition, BarPosition barType)
        {
            Bar newBar = null;
            Bar minBar = null;
            Bar maxBar = null;
            if (barType == BarPosition.Horizental)
            {
                // Horizontal mullions are refused within one frame width of the straight top, and
                // the method then returns null instead of a BarStruct.
                if (mousePosition.y >= P1M.y + HeightM - _frameWidthM)
                {
                    return null;
                }
                Vector2 barP1 = Vector2.zero;
                Vector2 barP2 = Vector2.zero;
                // GrowBar sets the span between the nearest bounding bars and reports those bars
                // as minBar and maxBar.
                GrowBar(ref barP1, ref barP2, out minBar, out maxBar, LineBarType.Horizental, mousePosition);
                // Both corners are rounded with RoundM before the bar is built.
                barP1 = VirtualCCHelper.RoundM(barP1);
                barP2 = VirtualCCHelper.RoundM(barP2);
                newBar = new Bar(BarPosition.Horizental, BarCutType.Cut90, barP1, barP2, _mullionWidthM);
                HBarList.Add(newBar);
                HVBarList.Add(newBar);
                // Links are two-way and are made only with mullions; the frame's own side bars are
                // not linked.
                if (minBar != leftBar)
                {
                    newBar.LeftList.Add(minBar);
                    minBar.RightList.Add(newBar);
                }
                if (maxBar != rightBar)
                {
                    newBar.RightList.Add(maxBar);
                    maxBar.LeftList.Add(newBar);
                }
            }
            else if (barType == BarPosition.Vertical)
            {
                Vector2 barP1 = Vector2.zero;
                Vector2 barP2 = Vector2.zero;
                GrowBar(ref barP1, ref barP2, out minBar, out maxBar, LineBarType.Vertical, mousePosition);
                barP1 = VirtualCCHelper.RoundM(barP1);
                barP2 = VirtualCCHelper.RoundM(barP2);
                ArcBar topbar = ((ArcBar)topBar);
                // GrowBar caps a vertical mullion one frame width below the straight top. If that
                // top plus one mullion width reaches the straight top, the mullion is extended
                // into the arc. With a 1.2 m straight top and 0.07 m frame and mullion widths, the
                // capped top 1.13 + 0.07 reaches 1.2, so the test passes.
                if (barP2.y + _mullionWidthM - (P1M.y + HeightM) >= -VirtualCCHelper.FloatEpsilon)
                {
                    Vector2 leftInPt = Vector2.zero;
                    Vector2 leftExPt = Vector2.zero;
                    Vector2 rightInPt = Vector2.zero;
                    Vector2 rightExPt = Vector2.zero;
                    // Lines rising from the pointer along the mullion's two faces meet the inner
                    // circle. The right-face hit becomes the top corner, and the angle of the
                    // left-to-right chord against +x becomes the top slope.
                    bool leftLineResult = VirtualCCHelper.LineInterCircle(new Vector2(mousePosition.x - _mullionWidthM * 0.5f, mousePosition.y), new Vector2(mousePosition.x - _mullionWidthM * 0.5f, 100), topbar.ArcCenterPt + topbar.CenterPtM, topbar.InRadius * topbar.InRadius, ref leftExPt, ref leftInPt);
                    bool rightLineResult = VirtualCCHelper.LineInterCircle(new Vector2(mousePosition.x + _mullionWidthM * 0.5f, mousePosition.y), new Vector2(mousePosition.x + _mullionWidthM * 0.5f, 100), topbar.ArcCenterPt + topbar.CenterPtM, topbar.InRadius * topbar.InRadius, ref rightExPt, ref rightInPt);

                    Vector2 v1 = rightInPt - leftInPt;
                    Vector2 v2 = new Vector2(1, 0);
                    float angleBetween = VirtualCCHelper.AngleBetween(v2, v1);
                    barP2 = rightInPt;
                    barP2 = VirtualCCHelper.RoundM(barP2);
                    newBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, barP2, _mullionWidthM, angleBetween, TopslopeArea.FrameNormal);
                }
                else
                {
                    newBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, barP2, _mullionWidthM);
                }
                VBarList.Add(newBar);
                HVBarList.Add(newBar);
                // Links with the bottom and top neighbours, again only with mullions and not with
                // frame bars.
                if (minBar != bottomBar)
                {
                    newBar.DownList.Add(minBar);
                    minBar.UpList.Add(newBar);
                }
                if (maxBar != topBar)
                {
                    newBar.UpList.Add(maxBar);
                    maxBar.DownList.Add(newBar);
                }
            }
            if (newBar != null)
            {
                // The new mullion belongs to this frame and acts as its own element.
                newBar.OwnFrame = this;
                newBar.OwnElement = newBar;
            }
            // Both neighbours are always returned, even when they are frame bars.
            List<CCBase> tuple_2 = new List<CCBase>();
            tuple_2.Add(minBar);
            tuple_2.Add(maxBar);
            return new BarStruct(newBar, tuple_2);
        }

        /// <summary>
        /// Adds a pane at the pointer, arc-clipped if it reaches the arc, links it to its bounding
        /// mullions, and returns it with the bars that bound it.
        /// </summary>
        public override CCBaseStruct AddGlass(Vector3 mousePosition)
        {
            //拖动过的最左边竖梃
            Bar leftObject = null;
            //拖动过的最右边竖梃
            Bar rightObject = null;
            Vector2 barP1 = Vector2.zero;
            Vector2 barP2 = Vector2.zero;
            Bar upObject = null;
            Bar downObject = null;
            Glass newGlass = null;
            // GrowGlass gives the rectangle between the nearest bounding bars, and reports those
            // bars.
            GrowGlass(ref barP1, ref barP2, mousePosition, out leftObject, out rightObject, out upObject, out downObject);
            barP1 = VirtualCCHelper.RoundM(barP1);
            barP2 = VirtualCCHelper.RoundM(barP2);
            // With no horizontal mullion above the pointer, GrowGlass tops the pane at the
            // straight top, so barP2.y - P1M.y equals HeightM and the test passes. When a
            // horizontal mullion is above, the test passes only if its lower face is within two
            // frame widths of the straight top.
            if ((barP2.y - P1M.y + _frameWidthM * 2) - HeightM >= -VirtualCCHelper.FloatEpsilon)
            {
                List<Vector2> glassList = new List<Vector2>();
                //弧形上点
                Vector2 leftInPt = ((ArcBar)topBar).LeftInPt;
                Vector2 rightInPt = ((ArcBar)topBar).RightInPt;
                Vector2 topInPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM - _frameWidthM);
                Vector2 centerPt = VirtualCCHelper.GetArcCenterPt(new Vector2(P1M.x, P2M.y), new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM), new Vector2(P2M.x, P2M.y));
                // Inner radius as in GetTopslope, computed from the current corners and apex.
                float inRadius = Vector2.Distance(centerPt, new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM)) - _frameWidthM;

                // Same boundary list as in ReCalHeight, here split around the pointer's x.
                List<float> xList = new List<float>();
                xList.Add(leftInPt.x);
                VBarList.ForEach(bar =>
                {
                    if (bar.P2M.y >= HeightMPre + P1MPre.y)
                    {
                        xList.Add(bar.P1M.x);
                        xList.Add(bar.P2M.x);
                    }
                });
                xList.Add(rightInPt.x);
                xList = xList.OrderBy(x => x).ToList();

                float leftX = xList.FindLast(ptX => ptX < mousePosition.x ? true : false);
                float rightX = xList.Find(ptX => ptX > mousePosition.x ? true : false);
                // The vertical mullions at those boundaries become the pane's side neighbours.
                // Matching uses an exact float.Epsilon comparison, so a boundary from the arc
                // bar's end points matches no mullion and keeps the side neighbour from GrowGlass.
                VBarList.ForEach(bar =>
                {
                    if (Math.Abs(bar.P1M.x - rightX) < float.Epsilon)
                    {
                        rightObject = bar;
                    }
                    if (Math.Abs(bar.P2M.x - leftX) < float.Epsilon)
                    {
                        leftObject = bar;
                    }
                });

                //部分圆弧造型
                Vector2 ptLeft1 = new Vector2(leftX, -100);
                Vector2 ptLeft2 = new Vector2(leftX, 100);
                Vector2 ptRight1 = new Vector2(rightX, -100);
                Vector2 ptRight2 = new Vector2(rightX, 100);
                Vector2 newLeftInPt = leftInPt;
                Vector2 newRightInPt = rightInPt;
                Vector2 newLeftExPt = Vector2.zero;
                Vector2 newRightExPt = Vector2.zero;
                // Where the side boundaries meet the inner circle sets the pane's top corners.
                bool minLineResult = VirtualCCHelper.LineInterCircle(ptLeft1, ptLeft2, centerPt, inRadius * inRadius, ref newLeftExPt, ref newLeftInPt);
                bool maxLineResult = VirtualCCHelper.LineInterCircle(ptRight1, ptRight2, centerPt, inRadius * inRadius, ref newRightExPt, ref newRightInPt);
                //通过两个内切点和顶部内切点得到内切圆的圆心
                GetGlassPartList(ref glassList, leftInPt, topInPt, rightInPt, newLeftInPt, newRightInPt, barP1.y);
                // The pane is a polygon of strips running from its bottom y up to the arc.
                newGlass = new Glass(glassList);
            }
            else
            {
                // Below the arc, the pane is the plain rectangle.
                newGlass = new Glass(barP1, barP2);
            }
            // Pane links are one-way: mullions record the pane, and frame bars are skipped.
            if (leftObject != null)
            {
                if (leftObject != leftBar)
                {
                    leftObject.RightList.Add(newGlass);
                }
            }
            if (rightObject != null)
            {
                if (rightObject != rightBar)
                {
                    rightObject.LeftList.Add(newGlass);
                }
            }
            // GrowGlass starts up and down at the frame bars and replaces them only with list
            // elements.
            if (upObject != topBar)
            {
                upObject.DownList.Add(newGlass);
            }
            if (downObject != bottomBar)
            {
                downObject.UpList.Add(newGlass);
            }
            if (newGlass != null)
            {
                // The pane is added to the child list and owned by this frame.
                CCBaseList.Add(newGlass);
            }
            if (newGlass != null)
            {
                newGlass.OwnFrame = this;
                newGlass.OwnElement = newGlass;
            }
            // Neighbours are returned only when they are not null.
            List<CCBase> tuple_2 = new List<CCBase>();
            if (leftObject != null)
            {
                tuple_2.Add(leftObject);
            }
            if (rightObject != null)
            {
                tuple_2.Add(rightObject);
            }
            if (upObject != null)
            {
                tuple_2.Add(upObject);
            }
            if (downObject != null)
            {
                tuple_2.Add(downObject);
            }
            return new CCBaseStruct(newGlass, tuple_2);
        }

        /// <summary>
        /// 获取玻璃点位
        /// </summary>
        /// <param name="glassList"></param>
        protected void GetGlassList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt)
        {
            // Splits the arc between leftPt and rightPt into 28 angular steps and adds four points
            // per step: a point 0.001 m left of the straight-top midpoint, an arc point, the
            // midpoint itself, and the next arc point. That gives 112 points.
            int count = 28;
            Vector2 center = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            Vector2 onePt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y);
            float radius = Vector2.Distance(center, arcPt2);
            Vector2 leftVector = leftPt - center;
            Vector2 rightVector = rightPt - center;
            Vector2 benchmarkVector = new Vector2(1, 0);
            float minAngle = VirtualCCHelper.AngleBetween(benchmarkVector, leftVector);
            float maxAngle = VirtualCCHelper.AngleBetween(benchmarkVector, rightVector);

            float interval = Math.Abs(minAngle - maxAngle);
            float addInterval = interval / count;
            Vector2 ptLeftIn = Vector2.zero;
            Vector2 ptLeftEx = Vector2.zero;
            // The chord from leftPt to rightPt is intersected with the circle. Its two hits
            // replace arc points that fall below HeightM: the first hit in the first half of the
            // steps, the second hit in the rest.
            bool leftLineResult = VirtualCCHelper.LineInterCircle(leftPt, rightPt, center, radius * radius, ref ptLeftIn, ref ptLeftEx);
            // Steps run from maxAngle + count × step down to maxAngle, so each pair pt1, pt2 is
            // one step apart.
            for (int i = count; i > 0; i--)
            {
                float theta1 = VirtualCCHelper.ConvertDegreesToRadians(maxAngle + i * addInterval);
                float theta2 = VirtualCCHelper.ConvertDegreesToRadians(maxAngle + (i - 1) * addInterval);
                Vector2 pt1 = new Vector2((float)(radius * (Math.Cos(theta1))), (float)(radius * (Math.Sin(theta1)))) + center;
                Vector2 pt2 = new Vector2((float)(radius * (Math.Cos(theta2))), (float)(radius * (Math.Sin(theta2)))) + center;
                if (i > 0.5f * count)
                {
                    if (pt1.y < HeightM)
                    {
                        pt1 = ptLeftIn;
                    }
                    if (pt2.y < HeightM)
                    {
                        pt2 = ptLeftIn;
                    }
                }
                else
                {
                    if (pt1.y < HeightM)
                    {
                        pt1 = ptLeftEx;
                    }
                    if (pt2.y < HeightM)
                    {
                        pt2 = ptLeftEx;
                    }
                }

                glassList.Add(onePt - new Vector2(0.001f, 0));
                glassList.Add(new Vector2(pt1.x, pt1.y));
                glassList.Add(onePt);
                glassList.Add(new Vector2(pt2.x, pt2.y));
            }
        }

        /// <summary>
        /// Builds the glass polygon as 28 vertical strips under the arc. Each strip is given by
        /// four points: the bottom and the arc point at one angle, then the bottom and the arc
        /// point at the next.
        /// </summary>
        protected void GetGlassPartList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt, float yPos)
        {
            int count = 28;
            Vector2 center = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            Vector2 onePt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y);
            float radius = Vector2.Distance(center, arcPt2);
            Vector2 leftVector = leftPt - center;
            Vector2 rightVector = rightPt - center;
            Vector2 benchmarkVector = new Vector2(1, 0);
            // These are the angles of the two side hits from the circle centre, against +x.
            // Stepping starts at maxAngle + interval, which equals minAngle when the left angle is
            // the larger one. For hits at 120° and 60° the step is 60 / 28 ≈ 2.14°, sweeping from
            // 120° at i = 28 down to 60° at i = 0.
            float minAngle = VirtualCCHelper.AngleBetween(benchmarkVector, leftVector);
            float maxAngle = VirtualCCHelper.AngleBetween(benchmarkVector, rightVector);

            float interval = Math.Abs(minAngle - maxAngle);
            float addInterval = interval / count;
            Vector2 ptLeftIn = leftPt;
            Vector2 ptLeftEx = rightPt;
            for (int i = count; i > 0; i--)
            {
                float theta1 = VirtualCCHelper.ConvertDegreesToRadians(maxAngle + i * addInterval);
                float theta2 = VirtualCCHelper.ConvertDegreesToRadians(maxAngle + (i - 1) * addInterval);
                Vector2 pt1 = (new Vector2((float)(radius * (Math.Cos(theta1))), (float)(radius * (Math.Sin(theta1)))) + center);
                Vector2 pt2 = (new Vector2((float)(radius * (Math.Cos(theta2))), (float)(radius * (Math.Sin(theta2)))) + center);

                // Each strip is cut off at yPos, the pane's bottom, so the list holds 112 points
                // outlining the pane from its bottom up to the inner arc.
                glassList.Add(new Vector2(pt1.x, yPos));
                glassList.Add(new Vector2(pt1.x, pt1.y));
                glassList.Add(new Vector2(pt2.x, yPos));
                glassList.Add(new Vector2(pt2.x, pt2.y));
            }
        }

        /// <summary>
        /// 获取路径添加的竖梃或者横梃数据
        /// </summary>
        /// <param name="_barP1"></param>
        /// <param name="_barP2"></param>
        /// <param name="minBar"></param>
        /// <param name="maxBar"></param>
        /// <param name="_barType">0：Horizental 1：Vertical</param>
        public override void GrowBar(ref Vector2 _barP1, ref Vector2 _barP2, out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            // Finds the span of a new mullion. For a horizontal one, the bounds are the nearest
            // vertical mullions or side bars left and right of the pointer. For a vertical one,
            // they are the nearest horizontal mullions, or the bottom and arc bars, below and
            // above it.
            Vector3 worldPos = mousePosition;
            if (_barType == LineBarType.Horizental)
            {
                // The default horizontal span lies between the inner faces of the side bars, inset
                // by the left and right offsets.
                float x1Max = P1M.x + _frameWidthM + leftXOffsetM;
                float x2Min = P1M.x + WidthM - _frameWidthM - RightXOffsetM;
                Bar _attachLeftBar = leftBar;
                Bar _attachRightBar = rightBar;
                VBarList.ForEach(x =>
                {
                    // Only vertical mullions crossing the pointer's height can bound the new bar.
                    // The closest right face to the left and the closest left face to the right
                    // win.
                    if (x.P1M.y < worldPos.y && x.P2M.y > worldPos.y)
                    {
                        if (x.P2M.x < worldPos.x && x.P2M.x > x1Max)
                        {
                            x1Max = x.P2M.x;
                            _attachLeftBar = x;
                        }
                        if (x.P2M.x > worldPos.x && x.P1M.x < x2Min)
                        {
                            x2Min = x.P1M.x;
                            _attachRightBar = x;
                        }
                    }
                });
                _barP1.x = x1Max;
                _barP2.x = x2Min;
                // The bar is one mullion width thick, centred on the pointer.
                _barP1.y = worldPos.y - HalfMullionWidthM;
                _barP2.y = worldPos.y + HalfMullionWidthM;
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    // With auto snapping, the existing horizontal mullion whose object lies
                    // closest in y, within BarAdsorptiveValue, pulls the new bar onto its centre.
                    // A pointer at 0.83 m near a mullion at 0.80 m, with a 0.05 m threshold, gives
                    // a bar centred on 0.80 m.
                    Bar nearestYValue = HBarList.Where(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y)).ToList().FirstOrDefault();
                    if (nearestYValue != null)
                    {
                        _barP1.y = nearestYValue.AttachObject.transform.position.y - _mullionWidthM * 0.5f;
                        _barP2.y = nearestYValue.AttachObject.transform.position.y + _mullionWidthM * 0.5f;
                    }
                }
                minBar = _attachLeftBar;
                maxBar = _attachRightBar;
            }
            else if (_barType == LineBarType.Vertical)
            {
                // The vertical span defaults to running from the bottom inner face up to one frame
                // width below the straight top. AddBar extends it into the arc when that limit is
                // reached.
                float y1Max = P1M.y + _frameWidthM;
                float y2Min = P1M.y + HeightM - _frameWidthM;
                Bar _attachBottomBar = bottomBar;
                Bar _attachTopBar = topBar;
                HBarList.ForEach(x =>
                {
                    // Only horizontal mullions crossing the pointer's x can bound the new bar.
                    if (x.P1M.x < worldPos.x && x.P2M.x > worldPos.x)
                    {
                        if (x.P2M.y < worldPos.y && x.P2M.y > y1Max)
                        {
                            y1Max = x.P2M.y;
                            _attachBottomBar = x;
                        }
                        if (x.P2M.y > worldPos.y && x.P1M.y < y2Min)
                        {
                            y2Min = x.P1M.y;
                            _attachTopBar = x;
                        }
                    }
                });
                _barP1.y = y1Max;
                _barP2.y = y2Min;
                _barP1.x = worldPos.x - HalfMullionWidthM;
                _barP2.x = worldPos.x + HalfMullionWidthM;
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    // Same snapping as for horizontal bars, along x and against vertical mullions.
                    Bar nearestXValue = VBarList.Where(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue).OrderBy(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x)).ToList().FirstOrDefault();
                    if (nearestXValue != null)
                    {
                        _barP1.x = nearestXValue.AttachObject.transform.position.x - _mullionWidthM * 0.5f;
                        _barP2.x = nearestXValue.AttachObject.transform.position.x + _mullionWidthM * 0.5f;
                    }
                }
                minBar = _attachBottomBar;
                maxBar = _attachTopBar;
            }
            else
            {
                // For any other type, the span is measured between the side bars' inner faces
                // without offsets, every vertical mullion counts whatever its height, and no
                // snapping is applied.
                float x1Max = P1M.x + _frameWidthM;
                float x2Min = P2M.x - _frameWidthM;
                Bar _attachLeftBar = leftBar;
                Bar _attachRightBar = rightBar;
                VBarList.ForEach(x =>
                {
                    if (x.P2M.x < worldPos.x)
                    {
                        _attachLeftBar = x.P2M.x > x1Max ? x : _attachLeftBar;
                        x1Max = x.P2M.x > x1Max ? x.P2M.x : x1Max;
                    }
                    if (x.P2M.x > worldPos.x)
                    {
                        _attachRightBar = x.P1M.x < x2Min ? x : _attachRightBar;
                        x2Min = x.P1M.x < x2Min ? x.P1M.x : x2Min;
                    }
                });
                _barP1.x = x1Max;
                _barP2.x = x2Min;
                _barP1.y = worldPos.y - HalfMullionWidthM;
                _barP2.y = worldPos.y + HalfMullionWidthM;
                minBar = _attachLeftBar;
                maxBar = _attachRightBar;
            }
        }

        /// <summary>
        /// 获取路径添加的玻璃数据
        /// </summary>
        /// <param name="_barP1"></param>
        /// <param name="_barP2"></param>
        /// <returns></returns>
        public override void GrowGlass(ref Vector2 _barP1, ref Vector2 _barP2, Vector3 mousePosition, out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
        {
            // Finds the rectangle a new pane would fill around the pointer and the four bars
            // bounding it, defaulting to the frame bars.
            Vector3 worldPos = mousePosition;
            //获取玻璃的外轮框
            float x1Max = P1M.x + _frameWidthM + leftXOffsetM;
            float x2Min = P2M.x - _frameWidthM - RightXOffsetM;

            Bar left = leftBar;
            Bar right = rightBar;
            Bar up = topBar;
            Bar down = bottomBar;

            VBarList.ForEach(x =>
            {
                // In the arc region, a vertical mullion bounds the pane only if it reaches the
                // straight top. Below the arc, it bounds the pane only if it spans the pointer's
                // height.
                if (worldPos.y >= HeightM + P1M.y)
                {
                    if (x.P2M.y >= HeightM + P1M.y)
                    {
                        if (x.P2M.x < worldPos.x)
                        {
                            if (x.P2M.x > x1Max)
                            {
                                x1Max = x.P2M.x;
                                left = x;
                            }
                        }
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P1M.x < x2Min)
                            {
                                x2Min = x.P1M.x;
                                right = x;
                            }
                        }
                    }
                }
                else
                {
                    if (x.P1M.y < worldPos.y)
                    {
                        if (x.P2M.y > worldPos.y)
                        {
                            if (x.P2M.x < worldPos.x)
                            {
                                if (x.P2M.x > x1Max)
                                {
                                    x1Max = x.P2M.x;
                                    left = x;
                                }
                            }
                            if (x.P2M.x > worldPos.x)
                            {
                                if (x.P1M.x < x2Min)
                                {
                                    x2Min = x.P1M.x;
                                    right = x;
                                }
                            }
                        }
                    }
                }
            });
            _barP1.x = x1Max;
            _barP2.x = x2Min;

            // The vertical bounds start at the bottom bar's inner face and at the straight top
            // itself, not one frame width below it, which lets AddGlass detect panes that reach
            // the arc.
            float y1Max = P1M.y + _frameWidthM;
            float y2Min = P1M.y + HeightM;
            HBarList.ForEach(x =>
            {
                // Horizontal mullions spanning the pointer's x narrow the pane from below and
                // above.
                if (x.P1M.x < worldPos.x)
                {
                    if (x.P2M.x > worldPos.x)
                    {
                        if (x.P2M.y < worldPos.y)
                        {
                            if (x.P2M.y > y1Max)
                            {
                                y1Max = x.P2M.y;
                                down = x;
                            }
                        }
                        if (x.P2M.y > worldPos.y)
                        {
                            if (x.P1M.y < y2Min)
                            {
                                y2Min = x.P1M.y;
                                up = x;
                            }
                        }
                    }
                }
            });

            _barP1.y = y1Max;
            _barP2.y = y2Min;
            // Each neighbour stays a frame bar unless a mullion replaced it.
            leftObj = left;
            rightObj = right;
            upObj = up;
            downObj = down;
        }
    }
}
