/*
 * Models a frame made of a rectangle with a triangular gable on top, and keeps its outer bars,
 * mullions and glass panes in step with its size. CalFrame creates the four outer bars and the
 * dimension labels. ReCal then reshapes those bars and moves the contents in three passes, in this
 * order: wall offset, then width, then height. In the height pass, pieces that reach the eave are
 * cut along the inner edges of the slopes. AddBar and AddGlass place new mullions and panes at the
 * pointer, using GrowBar and GrowGlass to find the bars that bound them, and CheckIn decides
 * whether a screen touch may start such an edit.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using DestMath;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    public class FrameTR : Frame
    {
        // 三角形高度
        protected float _triagnelHeightM = 0.400f;
        /// <summary>
        /// A second stored gable height in metres, paired with TriagnelHeightMMPre; the geometry in
        /// this class is computed from _triagnelHeightM only.
        /// </summary>
        protected float _triagnelHeightMPre;

        /// <summary>
        /// Backing field for the QuaDrangleBarJoinType property; the UpdateBar calls in ReCal pass
        /// the StraightInclined enum member directly.
        /// </summary>
        private QuaDrangleBarJoinType quaDrangleBarJoinType;

        /// <summary>
        /// Dimension label for the gable height. CalFrame creates it and ReCal refreshes it. ReCal
        /// dereferences it, so CalFrame has to run before ReCal.
        /// </summary>
        public InfoLabel vTopHeightInfoLabel;

        /// <summary>
        /// Hands the parameters and join type to the base frame and sets TypeName to "FrameTR", the
        /// string this frame kind is known by.
        /// </summary>
        public FrameTR(FrameParameter frameParameter, BarJoinType _barJoinType)
            : base(frameParameter, _barJoinType)
        {
            TypeName = "FrameTR";
        }

        public QuaDrangleBarJoinType QuaDrangleBarJoinType
        {
            get { return quaDrangleBarJoinType; }
            set { quaDrangleBarJoinType = value; }
        }

        /// <summary>
        /// Gable height in metres: the rise from the eave line at P1M.y + HeightM to the apex over
        /// the middle of the width, 0.4 m by default. A value of zero, within FloatEpsilon, makes
        /// AddBar, AddGlass and ReCalHeight treat the frame as a plain rectangle.
        /// </summary>
        public float TriagnelHeightM
        {
            get { return _triagnelHeightM; }
            set { _triagnelHeightM = value; }
        }
        /// <summary>
        /// Millimetre view of the gable height. Reading multiplies by 1000 and rounds with RoundMM,
        /// so the default 0.4 m reads as 400. Writing scales by 0.001 and rounds with RoundM, so
        /// setting 350 stores 0.35.
        /// </summary>
        public float TriagnelHeightMM
        {
            get { return VirtualCCHelper.RoundMM(_triagnelHeightM * 1000); }
            set { _triagnelHeightM = VirtualCCHelper.RoundM(value * 0.001f); }
        }

        public float TriagnelHeightMPre
        {
            get { return _triagnelHeightMPre; }
            set { _triagnelHeightMPre = value; }
        }
        /// <summary>
        /// Same millimetre conversion as TriagnelHeightMM, applied to the second stored gable
        /// height.
        /// </summary>
        public float TriagnelHeightMMPre
        {
            get { return VirtualCCHelper.RoundMM(_triagnelHeightMPre * 1000); }
            set { _triagnelHeightMPre = VirtualCCHelper.RoundM(value * 0.001f); }
        }
        /// <summary>
        /// The displayed width is the plain frame width; the gable adds no horizontal extent.
        /// </summary>
        public override float KShowWidth
        {
            get
            {
                return WidthM;
            }
        }
        /// <summary>
        /// The displayed height adds the gable to the rectangle, e.g. HeightM 1.0 with a gable of
        /// 0.4 gives 1.4.
        /// </summary>
        public override float KShowHeight
        {
            get
            {
                return HeightM + TriagnelHeightM;
            }
        }

        /// <summary>
        /// Builds the four outer bars for the current join type and makes this frame their owner.
        /// It also creates the width, height and gable-height labels, plus the wall when wallShow
        /// is set. ReCal later updates these same objects in place.
        /// </summary>
        public override void CalFrame()
        {
            // Half the overall width; the apex sits at P1M.x + barWidth2.
            float barWidth2 = 0.5f * WidthM;

            float _frameHeightM2 = 0.5f * HeightM;

            // The join type picks the cut: Straight45 gives mitred Cut45 corners, StraightH and
            // None give Cut90, and any other value keeps the Cut45 default.
            BarCutType frameCutType = BarCutType.Cut45;

            if(this.BarJoinType == Comm.BarJoinType.Straight45)
            { 
                frameCutType = BarCutType.Cut45;
            }
            else if(this.BarJoinType == Comm.BarJoinType.StraightH)
            {
                frameCutType = BarCutType.Cut90;
            }
            else if (this.BarJoinType == Comm.BarJoinType.None)
            {
                frameCutType = BarCutType.Cut90;
            }

            // Thickness of the frame profile, used for every outer bar.
            float BarWidth = _frameWidthM;

            // 计算内侧线条的倾斜角度
            var leftBarVect = new Vector2(P1M.x + barWidth2, P1M.y + HeightM + TriagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
            var rightBarVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + barWidth2, P1M.y + HeightM + TriagnelHeightM);
            var baseX = new Vector2(1, 0);
            // Slope angles in degrees from the +x axis. The left slope runs from the left eave
            // corner up to the apex, and the right slope runs from the apex down to the right eave
            // corner. With WidthM 1.2 and a gable of 0.4 the left vector is (0.6, 0.4), about 33.7
            // degrees. The side bars receive these angles.
            float barLeftAngle = VirtualCCHelper.AngleBetween(baseX, leftBarVect);
            float barRightAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect);

            // Mitred layout: the side bars run the full rectangle height from P1M.y and the bottom
            // bar spans the full width. The top is a FoldingBar given the full width and the gable
            // height.
            if (frameCutType == BarCutType.Cut45)
            {
                leftBar = new Bar(BarPosition.Left, frameCutType, P1M, new Vector2(P1M.x + BarWidth, P1M.y + HeightM), BarWidth, barLeftAngle, TopslopeArea.FrameNormal);
                rightBar = new Bar(BarPosition.Right, frameCutType, new Vector2(P1M.x + WidthM - BarWidth, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), BarWidth, barRightAngle, TopslopeArea.FrameNormal);
                topBar = new FoldingBar(BarPosition.Top, frameCutType, new Vector2(P1M.x, P1M.y + HeightM - BarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), BarWidth, _triagnelHeightM);
                bottomBar = new Bar(BarPosition.Bottom, frameCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + BarWidth), BarWidth, 0, TopslopeArea.FrameNormal);

            }
            else if (frameCutType == BarCutType.Cut90)
            {
                // None: the side bars run full height from P1M.y, and the bottom bar is shortened
                // to fit between them, from P1M.x + BarWidth to P1M.x + WidthM - BarWidth. The top
                // bar is still built with a Cut45 cut.
                if (this.BarJoinType == Comm.BarJoinType.None)
                {
                    leftBar = new Bar(BarPosition.Left, frameCutType, P1M, 
                        new Vector2(P1M.x + BarWidth, P1M.y + HeightM), BarWidth, barLeftAngle, TopslopeArea.FrameNormal);
                    rightBar = new Bar(BarPosition.Right, frameCutType, new Vector2(P1M.x + WidthM - BarWidth, P1M.y), 
                        new Vector2(P1M.x + WidthM, P1M.y + HeightM), BarWidth, barRightAngle, TopslopeArea.FrameNormal);
                    topBar = new Bar(BarPosition.Top, BarCutType.Cut45, new Vector2(P1M.x, P1M.y + HeightM - BarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _triagnelHeightM);
                    bottomBar = new Bar(BarPosition.Bottom, frameCutType, new Vector2(P1M.x + BarWidth, P1M.y),
                        new Vector2(P1M.x + WidthM - BarWidth, P1M.y + BarWidth), BarWidth, 0, TopslopeArea.FrameNormal);
                }
                else if (this.BarJoinType == Comm.BarJoinType.StraightH)
                {
                    // StraightH: the bottom bar runs the full width and the side bars start on top
                    // of it at P1M.y + BarWidth; the top bar again uses Cut45.
                    leftBar = new Bar(BarPosition.Left, frameCutType, new Vector2(P1M.x, P1M.y + BarWidth), 
                        new Vector2(P1M.x + BarWidth, P1M.y + HeightM), BarWidth, barLeftAngle, TopslopeArea.FrameNormal);
                    rightBar = new Bar(BarPosition.Right, frameCutType, new Vector2(P1M.x + WidthM - BarWidth, P1M.y + BarWidth), 
                        new Vector2(P1M.x + WidthM, P1M.y + HeightM), BarWidth, barRightAngle, TopslopeArea.FrameNormal);
                    topBar = new Bar(BarPosition.Top, BarCutType.Cut45, new Vector2(P1M.x, P1M.y + HeightM - BarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _triagnelHeightM);
                    bottomBar = new Bar(BarPosition.Bottom, frameCutType, P1M,
                        new Vector2(P1M.x + WidthM, P1M.y + BarWidth), BarWidth, 0, TopslopeArea.FrameNormal);
                }
                else 
                {
                    leftBar = new Bar(BarPosition.Left, frameCutType, P1M, 
                        new Vector2(P1M.x + BarWidth, P1M.y + HeightM), BarWidth, barLeftAngle, TopslopeArea.FrameNormal);
                    rightBar = new Bar(BarPosition.Right, frameCutType, new Vector2(P1M.x + WidthM - BarWidth, P1M.y), 
                        new Vector2(P1M.x + WidthM, P1M.y + HeightM), BarWidth, barRightAngle, TopslopeArea.FrameNormal);
                    topBar = new Bar(BarPosition.Top, frameCutType, new Vector2(P1M.x, P1M.y + HeightM - BarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _triagnelHeightM);
                    bottomBar = new Bar(BarPosition.Bottom, frameCutType, P1M,
                        new Vector2(P1M.x + WidthM, P1M.y + BarWidth), BarWidth, 0, TopslopeArea.FrameNormal);
                }

            }

            // FrameBarList holds the outer bars that ReCal later recalculates one by one.
            FrameBarList.Add(leftBar);
            FrameBarList.Add(rightBar);
            FrameBarList.Add(topBar);
            FrameBarList.Add(bottomBar);

            // Each outer bar records this frame as its owning element.
            FrameBarList.ForEach(x => x.OwnElement = this);
            // The width label runs along the bottom edge and the height label along the right
            // edge, both at Level3; they cover only the rectangle, not the gable.
            hDownInfoLabel = new InfoLabel(P1M, new Vector2(P2M.x, P1M.y), InfoLabelType.Level3, InfoLabelDirection.HorizentalDown);
            vRightInfoLabel = new InfoLabel(new Vector2(P2M.x, P1M.y), P2M, InfoLabelType.Level3, InfoLabelDirection.VerticalRight);
            // The gable label starts at (P1M.x, P2M.y) and ends the gable height above P2M.y, so
            // its vertical extent equals the gable height.
            vTopHeightInfoLabel = new InfoLabel(new Vector2(P1M.x, P2M.y), new Vector2(P2M.x, P2M.y + _triagnelHeightM), InfoLabelType.Level3, InfoLabelDirection.VerticalRight);

            // The wall spans from the origin to (P2M.x, P1M.y), the area under the frame's bottom
            // edge.
            if (wallShow)
            {
                brickWall = new BrickWall(Vector2.zero, new Vector2(P2M.x, P1M.y));
            }
        }

        /// <summary>
        /// Recomputes the frame after its size, position or gable height changes. It reshapes the
        /// four outer bars in place using the join-type rules of CalFrame, recalculates them, and
        /// refreshes the labels and wall. It then calls UpdateJoinBar and moves the contents in
        /// three ordered passes. The width and height passes scale from P1MPre, WidthMPre and
        /// HeightMPre, so those must still hold the old geometry when this runs.
        /// </summary>
        public override void ReCal()
        {
            // 获取当前格栅结型
            var barCutType = BarCutType.Cut45;
            if (this.BarJoinType == Comm.BarJoinType.Straight45)
            {
                barCutType = BarCutType.Cut45;
            }
            else if (this.BarJoinType == Comm.BarJoinType.StraightH)
            {
                barCutType = BarCutType.Cut90;
            }
            else if (this.BarJoinType == Comm.BarJoinType.None)
            {
                barCutType = BarCutType.Cut90;
            }

            // _frameBarWidth is the profile thickness, while barWidth2 is half the overall width,
            // the apex's x offset.
            float _frameBarWidth = _frameWidthM;
            float _frameBarWidth2 = 0.5f * _frameBarWidth;
            float barWidth2 = 0.5f * WidthM;
            float _frameHeightM2 = 0.5f * HeightM;

            // With a gable height of zero, within FloatEpsilon, ReCalHeight skips the slope
            // constructions, which divide by the sine of the slope angle, which would be zero here.

            // 计算内侧线条的倾斜角度
            var triangleHeightVect = new Vector2(P1M.x + barWidth2, P1M.y + HeightM + TriagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
            var triagnelBaseVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + barWidth2, P1M.y + HeightM + TriagnelHeightM);
            var baseX = new Vector2(1, 0);
            // Same slope angles as CalFrame, recomputed because the width or the gable height may
            // have changed.
            float barLeftAngle = VirtualCCHelper.AngleBetween(baseX, triangleHeightVect);
            float barRightAngle = VirtualCCHelper.AngleBetween(baseX, triagnelBaseVect);

            // Each branch mirrors the matching CalFrame branch but updates the existing bars. The
            // bottom bar gets angle 0, and the top bar receives the gable height in the same
            // argument slot.
            if (barCutType == BarCutType.Cut45)
            {
                leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + _frameBarWidth, P1M.y + HeightM), barLeftAngle, QuaDrangleBarJoinType.StraightInclined);
                rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P1M.x + WidthM - _frameBarWidth, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), barRightAngle, QuaDrangleBarJoinType.StraightInclined);
                topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P1M.y + HeightM - _frameBarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _triagnelHeightM, QuaDrangleBarJoinType.StraightInclined);
                bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + _frameBarWidth), 0, QuaDrangleBarJoinType.StraightInclined);
            }
            else if (barCutType == BarCutType.Cut90)
            {
                // Inside Cut90 the join type separates None from StraightH exactly as in CalFrame,
                // and the top bar is updated with Cut45 in both.
                if (this.BarJoinType == Comm.BarJoinType.None)
                {
                    leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + _frameBarWidth, P1M.y + HeightM), barLeftAngle, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P1M.x + WidthM - _frameBarWidth, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), barRightAngle, QuaDrangleBarJoinType.StraightInclined);
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45, new Vector2(P1M.x, P1M.y + HeightM - _frameBarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _triagnelHeightM, QuaDrangleBarJoinType.StraightInclined);
                    bottomBar.UpdateBar(BarPosition.Bottom, barCutType, new Vector2(P1M.x + _frameBarWidth, P1M.y), new Vector2(P1M.x + WidthM - _frameBarWidth, P1M.y + _frameBarWidth), 0, QuaDrangleBarJoinType.StraightInclined);
                }
                else if (this.BarJoinType == Comm.BarJoinType.StraightH)
                {
                    leftBar.UpdateBar(BarPosition.Left, barCutType, new Vector2(P1M.x, P1M.y + _frameBarWidth), new Vector2(P1M.x + _frameBarWidth, P1M.y + HeightM), barLeftAngle, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P1M.x + WidthM - _frameBarWidth, P1M.y + _frameBarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), barRightAngle, QuaDrangleBarJoinType.StraightInclined);
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45, new Vector2(P1M.x, P1M.y + HeightM - _frameBarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _triagnelHeightM, QuaDrangleBarJoinType.StraightInclined);
                    bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + _frameBarWidth), 0, QuaDrangleBarJoinType.StraightInclined);
                }
                else
                {
                    leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + _frameBarWidth, P1M.y + HeightM), barLeftAngle, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P1M.x + WidthM - _frameBarWidth, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM), barRightAngle, QuaDrangleBarJoinType.StraightInclined);
                    topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P1M.y + HeightM - _frameBarWidth), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _triagnelHeightM, QuaDrangleBarJoinType.StraightInclined);
                    bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + _frameBarWidth), 0, QuaDrangleBarJoinType.StraightInclined);
                }
            }

            // Each outer bar rebuilds its own geometry from the values just set.
            FrameBarList.ForEach(x =>
            {
                x.ReCal();
            });

            // The labels are refreshed from P1M plus WidthM and HeightM, then recalculated below.
            hDownInfoLabel.UpdateLabel(P1M, new Vector2(P1M.x + WidthM, P1M.y));
            vRightInfoLabel.UpdateLabel(new Vector2(P1M.x + WidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM));
            vTopHeightInfoLabel.UpdateLabel(new Vector2(P1M.x, P2M.y), new Vector2(P2M.x, P2M.y + _triagnelHeightM));//三角形高度

            hDownInfoLabel.ReCal();
            vRightInfoLabel.ReCal();
            vTopHeightInfoLabel.ReCal();

            // 墙体的更新
            if (wallShow)
            {
                // The wall is refreshed from x = P1M.x at height 0 to the right edge at P1M.y,
                // with z at 0.01 for both corners.
                brickWall.UpdateWall(new Vector3(P1M.x, 0, 0.01f), new Vector3(P1M.x + WidthM, P1M.y, 0.01f));
                brickWall.ReCal();
            }

            // UpdateJoinBar runs once the outer bars are final and before any contents move.
            UpdateJoinBar();

            // The wall-offset shift runs first. ReCalWidth and ReCalHeight then rescale from the
            // previous frame geometry, and ReCalHeight subtracts the wall offset again before
            // computing its ratios.
            ReCalWallHeight();
            ReCalWidth();
            ReCalHeight();
        }

        // 根据墙体高度值
        private void ReCalWallHeight()
        {
            // Moves every mullion and content item by WallHeightOffset, then recalculates them
            // all. Glass with a vertex list has each vertex moved by the same offset before its
            // P1M/P2M corners move, so sloped panes keep their shape under the translation.
            var pt = WallHeightOffset;

            // 更新框体部分
            VBarList.ForEach(x =>
            {
                x.UpdateBar(x.P1M + pt, x.P2M + pt);
            });
            HBarList.ForEach(x =>
            {
                x.UpdateBar(x.P1M + pt, x.P2M + pt);
            });

            CCBaseList.ForEach(x =>
            {
                // Glass may carry a VertexArray of slope-cut corners; other items are moved by
                // their two corners only.
                if (x.TypeName == "Glass")
                {
                    if (x.VertexArray != null)
                    {
                        List<Vector2> listArray = new List<Vector2>();
                        x.VertexArray.ForEach(p =>
                        {
                            listArray.Add(p + pt);
                        });
                        x.UpdateSize(listArray);
                        x.UpdateSize(x.P1M + pt, x.P2M + pt);
                    }
                    else
                    {
                        x.UpdateSize(x.P1M + pt, x.P2M + pt);
                    }
                }
                else
                    x.UpdateSize(x.P1M + pt, x.P2M + pt);
            });

            // Recalculation follows all moves so each piece is rebuilt from its final corners.
            VBarList.ForEach(x =>
            {
                x.ReCal();
            });
            HBarList.ForEach(x =>
            {
                x.ReCal();
            });
            CCBaseList.ForEach(x =>
            {
                x.ReCal();
            });
        }

        // 根据宽度值
        private void ReCalWidth()
        {
            // Rescales the contents horizontally. A vertical bar keeps its relative position: the
            // fraction m of the old width at which its centre sat is mapped onto the new width,
            // and the bar is rebuilt at mullion width around that point. For example, a bar from
            // 0.47 to 0.53 with old origin 0 and old width 1.2 has m = 0.4167; at width 1.5 its
            // centre becomes 0.625 and it spans 0.595 to 0.655.
            VBarList.ForEach(x =>
            {
                float m = ((x.P1M.x + x.P2M.x) * .5f - P1MPre.x) / WidthMPre;
                x.UpdateBar(new Vector2(P1M.x + m * WidthM - 0.5f * _mullionWidthM, x.P1M.y),
                    new Vector2(P1M.x + m * WidthM + 0.5f * _mullionWidthM, x.P2M.y));
            });
            // Horizontal bars are not scaled. Only an end that sat on the old inner edge moves,
            // within FloatEpsilon; that edge is the old origin plus the frame thickness plus the
            // old side offset. Such an end moves to the new inner edge, so a bar that stops at a
            // mullion keeps its x.
            HBarList.ForEach(x =>
            {
                if(Math.Abs(x.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
                    x.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, x.P1M.y), x.P2M);
                if (Math.Abs(x.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
                    x.UpdateSize(x.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, x.P2M.y));
            });

            // Content items follow the same edge rule as horizontal bars: a left end on the old
            // inner left edge or a right end on the old inner right edge moves to the new edge.
            CCBaseList.ForEach(x =>
           {
               if (Math.Abs(x.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
               {
                    x.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, x.P1M.y), x.P2M);
               }
               if (Math.Abs(x.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
               {
                   if (x.TypeName == "Glass")
                   {
                       if (x.VertexArray != null)
                       {
                           List<Vector2> listArray = new List<Vector2>();
                           float maxX = x.P2M.x;
                           x.VertexArray.ForEach(pt =>
                           {
                               // Only vertices in the old right column, at the item's P2M.x, move
                               // to the new inner right edge minus RightXOffsetM. Sloped top points keep their y.
                               if (Math.Abs(pt.x - maxX) <= VirtualCCHelper.FloatEpsilon)
                               {
                                   listArray.Add(new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, pt.y));
                               }
                               else
                               {
                                   listArray.Add(pt);
                               }
                           });
                           // The vertex list is replaced first, then the bounding corners are
                           // moved to the same new right edge.
                           x.UpdateSize(listArray);
                           x.UpdateSize(x.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, x.P2M.y));
                       }
                       else
                       {
                           x.UpdateSize(x.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, x.P2M.y));
                       }
                   }
                   else
                       x.UpdateSize(x.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, x.P2M.y));
               }
           });

            VBarList.ForEach(x =>
            {
                x.ReCal();
            });
            HBarList.ForEach(x =>
            {
                x.ReCal();
            });
            CCBaseList.ForEach(x =>
            {
                x.ReCal();
            });
        }

        // 根据高度值
        private void ReCalHeight()
        {
            // Rescales the contents vertically and cuts anything that reaches the eave along the
            // inner slope lines. A horizontal bar keeps the fraction of the old height at which
            // its centre sat. Vertical bars and items whose tops reached the old eave get new tops
            // where their edges meet a slope, left or right of the apex.
            float wallHeightOffset = WallHeightOffset.y;
            HBarList.ForEach(x =>
            {
                // The wall offset is subtracted so the ratio is taken from the old frame origin. A
                // bar centred at 0.5, with old origin 0, old height 1.0 and no offset, gives m =
                // 0.5. At height 1.2 it then spans 0.57 to 0.63 with a 0.06 mullion.
                float m = ((x.P1M.y + x.P2M.y) * .5f - wallHeightOffset - P1MPre.y) / HeightMPre;
                x.UpdateBar(new Vector2(x.P1M.x, P1M.y + m * HeightM - 0.5f * _mullionWidthM),
                    new Vector2(x.P2M.x, P1M.y + m * HeightM + 0.5f * _mullionWidthM));
            });
            VBarList.ForEach(x =>
            {
                // Only vertical bars whose top was at or above the old eave are reshaped, and only
                // when there is a gable; the others keep the tops set by the earlier passes.
                if (x.P2M.y >= HeightMPre + P1MPre.y && Math.Abs(_triagnelHeightM) > VirtualCCHelper.FloatEpsilon)
                {
                    // The side is chosen by the bar's right edge P2M.x: at or left of the middle
                    // it follows the left slope, otherwise the right slope.
                    if (x.P2M.x <= P1M.x + WidthM * 0.5f)
                    {
                        Vector2 _leftBarVect = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
                        Vector2 _baseX = new Vector2(1, 0);
                        float _leftBarAngle = VirtualCCHelper.AngleBetween(_baseX, _leftBarVect);
                        var _leftBarAngleR = VirtualCCHelper.ConvertDegreesToRadians(_leftBarAngle);
                        // The inner edge of the left frame slope runs parallel to the outer slope,
                        // one frame thickness inside it, so on the eave line it starts frameWidth
                        // / sin(angle) right of the corner. With gable 0.4, width 1.2 and frame
                        // 0.06, the angle is about 33.7 degrees and sin is about 0.555, so _lp3
                        // lies 0.108 right of P1M.x. _lp4 is one unit along the slope and gives
                        // the line's direction.
                        var _lp3 = new Vector2((float)(P1M.x + _frameWidthM / Math.Sin(_leftBarAngleR)), (P1M.y + HeightM));
                        var _lp4 = new Vector2((float)(_lp3.x + Math.Cos(_leftBarAngleR)), (float)(_lp3.y + Math.Sin(_leftBarAngleR)));
                        // _cpa and _cpb define the vertical line through the bar's right edge, and
                        // its crossing with the inner slope is the new top corner. Continuing the
                        // example with the eave at y 1.0, a right edge at x 0.36 meets the slope
                        // at 1.0 + (0.36 - 0.108) x 0.667, about 1.168.
                        Vector2 _cpa = new Vector2(x.P2M.x, 1);
                        Vector2 _cpb = new Vector2(x.P2M.x, 0);
                        Vector2 _cp = VirtualCCHelper.GetIntersection(_lp3, _lp4, _cpa, _cpb);
                        // The bar keeps its bottom and takes the crossing point as its top corner
                        // together with the slope angle.
                        x.UpdateBar(x.P1M, _cp, _leftBarAngle);
                    }
                    else 
                    {
                        Vector2 _rightBarVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM);
                        Vector2 _baseX = new Vector2(1, 0);
                        float _rightBarAngle = VirtualCCHelper.AngleBetween(_baseX, _rightBarVect);
                        var _rightBarAngleR = VirtualCCHelper.ConvertDegreesToRadians(_rightBarAngle);
                        // For the right slope the angle comes from the apex-to-eave vector, which
                        // points down and to the right. Because sin(angle) is the divisor, the
                        // offset from the right corner takes the sign of that sine. The inner line
                        // is then intersected exactly as on the left.
                        var _rp3 = new Vector2((float)(P1M.x + WidthM + _frameWidthM / Math.Sin(_rightBarAngleR)), (P1M.y + HeightM));
                        var _rp4 = new Vector2((float)(_rp3.x + Math.Cos(_rightBarAngleR)), (float)(_rp3.y + Math.Sin(_rightBarAngleR)));
                        Vector2 _cpa = new Vector2(x.P2M.x, 1);
                        Vector2 _cpb = new Vector2(x.P2M.x, 0);
                        Vector2 _cp = VirtualCCHelper.GetIntersection(_rp3, _rp4, _cpa, _cpb);
                        x.UpdateBar(x.P1M, _cp, _rightBarAngle);
                    }
                }
            });

            // Content items whose top plus one frame thickness reached the old eave are refitted
            // under the slopes. Three separate tests place each item: wholly left of the middle,
            // wholly right of it, or straddling it.
            CCBaseList.ForEach(x =>
            {
                if (x.P2M.y + _frameWidthM >= P1MPre.y + HeightMPre && Math.Abs(_triagnelHeightM) > VirtualCCHelper.FloatEpsilon)
                {
                    if (x.P2M.x <= P1M.x + WidthM * 0.5f)
                    {
                        Vector2 _leftBarVect = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
                        Vector2 _baseX = new Vector2(1, 0);
                        float _leftBarAngle = VirtualCCHelper.AngleBetween(_baseX, _leftBarVect);
                        var _leftBarAngleR = VirtualCCHelper.ConvertDegreesToRadians(_leftBarAngle);
                        var _lp3 = new Vector2((float)(P1M.x + _frameWidthM / Math.Sin(_leftBarAngleR)), (P1M.y + HeightM));
                        var _lp4 = new Vector2((float)(_lp3.x + Math.Cos(_leftBarAngleR)), (float)(_lp3.y + Math.Sin(_leftBarAngleR)));
                        Vector2 _rpa = new Vector2(x.P2M.x, 1);
                        Vector2 _rpb = new Vector2(x.P2M.x, 0);
                        Vector2 _rp = VirtualCCHelper.GetIntersection(_lp3, _lp4, _rpa, _rpb);
                        Vector2 _lpa = new Vector2(x.P1M.x, 1);
                        Vector2 _lpb = new Vector2(x.P1M.x, 0);
                        // _lp and _rp are where the item's left and right edges meet the inner
                        // left slope.
                        Vector2 _lp = VirtualCCHelper.GetIntersection(_lp3, _lp4, _lpa, _lpb);
                        if (x.TypeName == "Glass")
                        {
                            if (x.VertexArray != null)
                            {
                                List<Vector2> listArray = new List<Vector2>();
                                // The vertex list is built as bottom/top pairs per column:
                                // bottom-left, top-left on the slope, bottom-right, top-right on
                                // the slope. AddGlass builds panes in the same order.
                                listArray.Add(new Vector2(x.P1M.x, x.P1M.y));
                                listArray.Add(_lp);
                                listArray.Add(new Vector2(x.P2M.x, x.P1M.y));
                                listArray.Add(_rp);
                                x.UpdateSize(listArray);
                                // The bounding rectangle takes the sloped top-right corner and the
                                // slope angle.
                                x.UpdateSize(x.P1M, _rp, _leftBarAngle);
                            }
                            else
                            {
                                x.UpdateSize(x.P1M, _rp, _leftBarAngle);
                            }
                        }
                        else
                            x.UpdateSize(x.P1M, _rp, _leftBarAngle);
                    }

                    // Items starting at or right of the middle are cut by the inner right slope
                    // instead.
                    if (x.P1M.x >= P1M.x + WidthM * 0.5f)
                    {
                        Vector2 _rightBarVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM);
                        Vector2 _baseX = new Vector2(1, 0);
                        float _rightBarAngle = VirtualCCHelper.AngleBetween(_baseX, _rightBarVect);
                        var _rightBarAngleR = VirtualCCHelper.ConvertDegreesToRadians(_rightBarAngle);
                        var _rp3 = new Vector2((float)(P1M.x + WidthM + _frameWidthM / Math.Sin(_rightBarAngleR)), (P1M.y + HeightM));
                        var _rp4 = new Vector2((float)(_rp3.x + Math.Cos(_rightBarAngleR)), (float)(_rp3.y + Math.Sin(_rightBarAngleR)));
                        Vector2 _cpa = new Vector2(x.P2M.x, 1);
                        Vector2 _cpb = new Vector2(x.P2M.x, 0);
                        Vector2 _cp = VirtualCCHelper.GetIntersection(_rp3, _rp4, _cpa, _cpb);
                        Vector2 _lpa = new Vector2(x.P1M.x, 1);
                        Vector2 _lpb = new Vector2(x.P1M.x, 0);
                        Vector2 _lp = VirtualCCHelper.GetIntersection(_rp3, _rp4, _lpa, _lpb);
                        if (x.TypeName == "Glass")
                        {
                            if (x.VertexArray != null)
                            {
                                List<Vector2> listArray = new List<Vector2>();
                                listArray.Add(new Vector2(x.P1M.x, x.P1M.y));
                                listArray.Add(_lp);
                                listArray.Add(new Vector2(x.P2M.x, x.P1M.y));
                                listArray.Add(_cp);
                                x.UpdateSize(listArray);
                                x.UpdateSize(x.P1M, _cp, _rightBarAngle);
                            }
                            else
                            {
                                x.UpdateSize(x.P1M, _cp, _rightBarAngle);
                            }
                        }
                        else
                            x.UpdateSize(x.P1M, _cp, _rightBarAngle);
                    }

                    // An item spanning the middle takes its left top from the left slope, its
                    // right top from the right slope, and a middle column at the apex x. Its
                    // bounding rectangle uses the right-slope corner and the right slope angle,
                    // which is kept in _rightSlopeAngle before the variable is reused for the left
                    // slope.
                    if (x.P1M.x < P1M.x + WidthM * 0.5f)
                    {
                        if (x.P2M.x > P1M.x + WidthM * 0.5f)
                        {
                            Vector2 _rightBarVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM);
                            Vector2 _baseX = new Vector2(1, 0);
                            float _rightBarAngle = VirtualCCHelper.AngleBetween(_baseX, _rightBarVect);
                            var _rightBarAngleR = VirtualCCHelper.ConvertDegreesToRadians(_rightBarAngle);
                            var _rp3 = new Vector2((float)(P1M.x + WidthM + _frameWidthM / Math.Sin(_rightBarAngleR)), (P1M.y + HeightM));
                            var _rp4 = new Vector2((float)(_rp3.x + Math.Cos(_rightBarAngleR)), (float)(_rp3.y + Math.Sin(_rightBarAngleR)));
                            Vector2 _rpa = new Vector2(x.P2M.x, 1);
                            Vector2 _rpb = new Vector2(x.P2M.x, 0);
                            Vector2 _rp = VirtualCCHelper.GetIntersection(_rp3, _rp4, _rpa, _rpb);
                            float _rightSlopeAngle = _rightBarAngle;
                            _rightBarVect = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
                            _baseX = new Vector2(1, 0);
                            _rightBarAngle = VirtualCCHelper.AngleBetween(_baseX, _rightBarVect);
                            _rightBarAngleR = VirtualCCHelper.ConvertDegreesToRadians(_rightBarAngle);
                            var _lp3 = new Vector2((float)(P1M.x + _frameWidthM / Math.Sin(_rightBarAngleR)), (P1M.y + HeightM));
                            var _lp4 = new Vector2((float)(_lp3.x + Math.Cos(_rightBarAngleR)), (float)(_lp3.y + Math.Sin(_rightBarAngleR)));
                            Vector2 _lpa = new Vector2(x.P1M.x, 1);
                            Vector2 _lpb = new Vector2(x.P1M.x, 0);
                            Vector2 _lp = VirtualCCHelper.GetIntersection(_lp3, _lp4, _lpa, _lpb);
                            Vector2 _cpa = new Vector2(P1M.x + WidthM * 0.5f, 1);
                            Vector2 _cpb = new Vector2(P1M.x + WidthM * 0.5f, 0);
                            // _cp is the crossing of the inner right slope with the vertical
                            // through the middle of the frame.
                            Vector2 _cp = VirtualCCHelper.GetIntersection(_rp3, _rp4, _cpa, _cpb);

                            if (x.TypeName == "Glass")
                            {
                                if (x.VertexArray != null)
                                {
                                    // The columns are listed bottom then top: the left edge, the
                                    // middle column (entered twice), then the right edge.
                                    List<Vector2> listArray = new List<Vector2>();
                                    listArray.Add(new Vector2(x.P1M.x, x.P1M.y));
                                    listArray.Add(_lp);
                                    listArray.Add(new Vector2(P1M.x + WidthM * 0.5f, x.P1M.y));
                                    listArray.Add(_cp);
                                    listArray.Add(new Vector2(P1M.x + WidthM * 0.5f, x.P1M.y));
                                    listArray.Add(_cp);
                                    listArray.Add(new Vector2(x.P2M.x, x.P1M.y));
                                    listArray.Add(_rp);
                                    x.UpdateSize(listArray);
                                    x.UpdateSize(x.P1M, _rp, _rightSlopeAngle);
                                }
                                else
                                {
                                    x.UpdateSize(x.P1M, _rp, _rightSlopeAngle);
                                }
                            }
                            else
                                x.UpdateSize(x.P1M, _rp, _rightSlopeAngle);
                        }
                    }
                }
            });
            // Every piece rebuilds its geometry once all positions have been set.
            VBarList.ForEach(x =>
            {
                x.ReCal();
            });
            HBarList.ForEach(x =>
            {
                x.ReCal();
            });
            CCBaseList.ForEach(x =>
            {
                x.ReCal();
            });
        }
        /// <summary>
        /// Decides whether a screen touch may start an edit in this frame. It projects an inset
        /// outline of the frame opening to screen space with Camera.main and tests the touch
        /// against it. It then returns false if the touch falls on an existing mullion or on a
        /// content item that is not allowed under the current command. For the glass and bar create
        /// commands the outline includes the gable; for other commands only the rectangle below the
        /// eave counts.
        /// </summary>
        public override bool CheckIn(Vector3 touchPt)
        {
            // 计算框子位置
            Vector3 bottomL = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(_frameWidthM, _frameWidthM + HalfMullionWidthM, 0));
            // The corners are inset by the frame thickness plus half a mullion, so touches on the
            // outer bars themselves fall outside.
            Vector3 bottomR = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM, _frameWidthM + HalfMullionWidthM, 0) - new Vector3(_frameWidthM + HalfMullionWidthM, 0, 0));
            Vector3 middleL = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(_frameWidthM + HalfMullionWidthM, HeightM - (_frameWidthM + HalfMullionWidthM), 0));
            Vector3 middleR = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM, HeightM - (_frameWidthM + HalfMullionWidthM), 0) - new Vector3(_frameWidthM + HalfMullionWidthM, 0, 0));
            // The apex point is lowered by that inset and also shifted left by it.
            Vector3 middleM = Camera.main.WorldToScreenPoint(P1M3 + new Vector3(WidthM * 0.5f, HeightM + _triagnelHeightM - (_frameWidthM + HalfMullionWidthM), 0) - new Vector3(_frameWidthM + HalfMullionWidthM, 0, 0));

            Vector2 ptBottomL = new Vector2(bottomL.x, bottomL.y);
            Vector2 ptBottomR = new Vector2(bottomR.x, bottomR.y);
            Vector2 ptMiddleR = new Vector2(middleR.x, middleR.y);
            Vector2 ptMiddleL = new Vector2(middleL.x, middleL.y);
            Vector2 ptMiddleTri = new Vector2(middleM.x, middleM.y);

            // A pentagon in the order bottom-left, bottom-right, eave-right, apex, eave-left,
            // tested with IsInPolygon on the touch's x and y.
            var rectArray = new List<Vector2>();
            rectArray.Add(ptBottomL);
            rectArray.Add(ptBottomR);
            rectArray.Add(ptMiddleR);
            rectArray.Add(ptMiddleTri);
            rectArray.Add(ptMiddleL);

            // 点是否在画布的区域内
            bool bInTriArea = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), rectArray);

            // 点是否在三角形除顶点以外的区域内
            var middleArray = new List<Vector2>();
            // The same outline without the apex: the rectangle below the eave, used for every
            // other command.
            middleArray.Add(ptBottomL);
            middleArray.Add(ptBottomR);
            middleArray.Add(ptMiddleR);
            middleArray.Add(ptMiddleL);
            bool bInMiddleArray = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), middleArray);

            // Glass, vertical-bar and horizontal-bar creation may start anywhere in the pentagon.
            // In this branch the command is one of those three, so any overlap with a content item
            // reaches the final else and rejects the touch.
            if (VirtualCCHelper.CmdType == CommandType.Create_Glass || VirtualCCHelper.CmdType == CommandType.Create_VBar || VirtualCCHelper.CmdType == CommandType.Create_HBar)
            {
                // 绘制玻璃或者绘制格栅
                if (bInTriArea)
                {
                    // Horizontal bars are widened by half a mullion above and below before
                    // CheckPtIn tests their screen rectangle.
                    foreach (var bar in HBarList)
                    {
                        var leftPt = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                        var rightPt = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                        if (VirtualCCHelper.CheckPtIn(leftPt, rightPt, touchPt))
                        {
                            return false;
                        }
                    }

                    // Vertical bars are widened by half a mullion left and right.
                    foreach (var bar in VBarList)
                    {
                        var leftPt = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                        var rightPt = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                        if (VirtualCCHelper.CheckPtIn(leftPt, rightPt, touchPt))
                        {
                            return false;
                        }
                    }

                    // Items are tested by the screen rectangle between their projected P1M3 and
                    // P2M3.
                    foreach (var ccbase in CCBaseList)
                    {
                        var leftPt = Camera.main.WorldToScreenPoint(ccbase.P1M3);
                        var rightPt = Camera.main.WorldToScreenPoint(ccbase.P2M3);
                        if (VirtualCCHelper.CheckPtIn(leftPt, rightPt, touchPt))
                        {
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                if (!((ccbase is ScreenLeaf) || (ccbase is SecurityFrame)))
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                            {
                                if (!((ccbase is GlassLeaf) || (ccbase is SecurityFrame)))
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                            {
                                if (!((ccbase is GlassLeaf) || (ccbase is ScreenLeaf)))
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

                    return true;
                }
            }
            else
            {
                // Other commands need the touch inside the rectangle below the eave, and the same
                // bar and item checks follow.
                if (bInMiddleArray)
                {
                    foreach (var bar in HBarList)
                    {
                        var leftPt = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                        var rightPt = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                        if (VirtualCCHelper.CheckPtIn(leftPt, rightPt, touchPt))
                        {
                            return false;
                        }
                    }

                    foreach (var bar in VBarList)
                    {
                        var leftPt = Camera.main.WorldToScreenPoint(bar.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                        var rightPt = Camera.main.WorldToScreenPoint(bar.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                        if (VirtualCCHelper.CheckPtIn(leftPt, rightPt, touchPt))
                        {
                            return false;
                        }
                    }

                    // When the command creates a glass leaf, screen leaf or security frame, the
                    // touch may lie over an item of one of the other two kinds. Any other overlap,
                    // or any overlap under another command, returns false.
                    foreach (var ccbase in CCBaseList)
                    {
                        var leftPt = Camera.main.WorldToScreenPoint(ccbase.P1M3);
                        var rightPt = Camera.main.WorldToScreenPoint(ccbase.P2M3);
                        if (VirtualCCHelper.CheckPtIn(leftPt, rightPt, touchPt))
                        {
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                if (!((ccbase is ScreenLeaf) || (ccbase is SecurityFrame)))
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                            {
                                if (!((ccbase is GlassLeaf) || (ccbase is SecurityFrame)))
                                {
                                    return false;
                                }
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                            {
                                if (!((ccbase is GlassLeaf) || (ccbase is ScreenLeaf)))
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

                    return true;
                }
            }

            // A touch outside the outline that applies to the current command is rejected.
            return false;
        }

        /// <summary>
        /// Creates a horizontal or vertical mullion at the pointer. GrowBar finds the span between
        /// the nearest bounding bars; the endpoints are then rounded, and the new bar is added to
        /// the bar lists and linked to its inner neighbours. A vertical bar that reaches the eave
        /// under a gable is extended up to the inner slope. For any other barType no bar is made,
        /// and the struct carries a null bar and two null entries.
        /// </summary>
        public override BarStruct AddBar(Vector3 mousePosition, BarPosition barType)
        {
            Bar addBar = null;
            Bar FirstOldBar = null;
            Bar SecondOldBar = null;

            if (barType == BarPosition.Horizental)
            {
                // Horizontal bars cannot start within the top frame thickness of the rectangle or
                // in the gable; the caller then receives null.
                if (mousePosition.y >= P1M.y + HeightM - _frameWidthM)
                {
                    return null;
                }

                Vector2 barP1 = Vector2.zero;
                Vector2 barP2 = Vector2.zero;
                // GrowBar returns the span ends in barP1/barP2, with FirstOldBar as the left or
                // lower bound and SecondOldBar as the right or upper bound.
                GrowBar(ref barP1, ref barP2, out FirstOldBar, out SecondOldBar, LineBarType.Horizental, mousePosition);

                // RoundM snaps both corners to the model's metre rounding before the bar is built.
                barP1 = VirtualCCHelper.RoundM(barP1);
                barP2 = VirtualCCHelper.RoundM(barP2);
                addBar = new Bar(BarPosition.Horizental, BarCutType.Cut90, barP1, barP2, _mullionWidthM);
                HBarList.Add(addBar);
                HVBarList.Add(addBar);

                // Neighbour links are only made with inner bars; the outer left and right bars get
                // no entries here.
                if (FirstOldBar != leftBar)
                {
                    addBar.LeftList.Add(FirstOldBar);
                    FirstOldBar.RightList.Add(addBar);
                }

                if (SecondOldBar != rightBar)
                {
                    addBar.RightList.Add(SecondOldBar);
                    SecondOldBar.LeftList.Add(addBar);
                }
            }
            else if (barType == BarPosition.Vertical)
            {
                Vector2 barP1 = Vector2.zero;
                Vector2 barP2 = Vector2.zero;
                GrowBar(ref barP1, ref barP2, out FirstOldBar, out SecondOldBar, LineBarType.Vertical, mousePosition);

                barP1 = VirtualCCHelper.RoundM(barP1);
                barP2 = VirtualCCHelper.RoundM(barP2);

                // With no gable, or for a vertical bar that stops below the eave, the bar keeps
                // the span found by GrowBar.
                if (Math.Abs(_triagnelHeightM) > VirtualCCHelper.FloatEpsilon)
                {
                    // The top counts as reaching the eave when barP2.y lies within one frame
                    // thickness of the eave line, with FloatEpsilon tolerance. GrowBar caps
                    // vertical bars at exactly that height when no horizontal bar lies above.
                    if (barP2.y + _frameWidthM - (P1M.y + HeightM) >= -VirtualCCHelper.FloatEpsilon)
                    {
                        float barAngle = 0;
                        // 在左侧
                        if (barP1.x < P1M.x + WidthM * 0.5f - _mullionWidthM)
                        {
                            // Bars whose left edge is more than one mullion width left of the
                            // middle follow the left slope. Bars right of the middle follow the
                            // right slope, and so does the narrow band in between.
                            var rightBarVect = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
                            var baseX = new Vector2(1, 0);
                            barAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect);
                            float triAngle = VirtualCCHelper.ConvertDegreesToRadians(barAngle);

                            // The inner slope line passes through the eave point frameWidth /
                            // sin(angle) right of the left corner, in direction (cos, sin). The
                            // new top is where it crosses the vertical at the bar's right edge,
                            // barP1.x + mullion width. With eave y 1.0, width 1.2, gable 0.4,
                            // frame 0.06 and barP1.x 0.3, this gives about (0.36, 1.168).
                            var barLinePointM = new Vector2((float)(P1M.x + _frameWidthM / Math.Sin(triAngle)), P1M.y + HeightM);
                            var barLinePointMV = new Vector2((float)(barLinePointM.x + Math.Cos(triAngle)), (float)(barLinePointM.y + Math.Sin(triAngle)));
                            Vector2 lp = new Vector2(barP1.x + _mullionWidthM, 1);
                            Vector2 rp = new Vector2(barP1.x + _mullionWidthM, 0);
                            Vector2 newEndPoint = VirtualCCHelper.GetIntersection(barLinePointM, barLinePointMV, lp, rp);

                            // The sloped bar runs from barP1 to that top corner and carries the
                            // slope angle.
                            addBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, newEndPoint, _mullionWidthM, barAngle, TopslopeArea.FrameNormal);

                        }
                        else if (barP1.x > P1M.x + WidthM * 0.5f)
                        {
                            var rightBarVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM);
                            var baseX = new Vector2(1, 0);
                            barAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect);
                            var barAngleR = VirtualCCHelper.ConvertDegreesToRadians(barAngle);

                            // Right slope: the line is anchored on the eave, offset from the right
                            // corner by frameWidth / sin of the downward angle, and crossed with
                            // the same vertical.
                            var barLinePointM = new Vector2((float)(P1M.x + WidthM + _frameWidthM / Math.Sin(barAngleR)), P1M.y + HeightM);
                            var barLinePointMV = new Vector2((float)(barLinePointM.x + Math.Cos(barAngleR)), (float)(barLinePointM.y + Math.Sin(barAngleR)));


                            Vector2 lp = new Vector2(barP1.x + _mullionWidthM, 1);
                            Vector2 rp = new Vector2(barP1.x + _mullionWidthM, 0);
                            Vector2 newEndPoint = VirtualCCHelper.GetIntersection(barLinePointM, barLinePointMV, lp, rp);
                            addBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, newEndPoint, _mullionWidthM, barAngle, TopslopeArea.FrameNormal);
                        }
                        else
                        {
                            var rightBarVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM);
                            var baseX = new Vector2(1, 0);
                            barAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect);
                            var barAngleR = VirtualCCHelper.ConvertDegreesToRadians(barAngle);

                            var barLinePointM = new Vector2((float)(P1M.x + WidthM + _frameWidthM / Math.Sin(barAngleR)),P1M.y + HeightM);
                            var barLinePointMV = new Vector2((float)(barLinePointM.x + Math.Cos(barAngleR)), (float)(barLinePointM.y + Math.Sin(barAngleR)));


                            Vector2 lp = new Vector2(barP1.x + _mullionWidthM, 1);
                            Vector2 rp = new Vector2(barP1.x + _mullionWidthM, 0);
                            Vector2 newEndPoint = VirtualCCHelper.GetIntersection(barLinePointM, barLinePointMV, lp, rp);
                            addBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, newEndPoint, _mullionWidthM, barAngle, TopslopeArea.FrameNormal);
                        }
                    }
                    else
                    {
                        addBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, barP2, _mullionWidthM);
                    }
                }
                else
                {
                    addBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, barP1, barP2, _mullionWidthM);
                }

                // Every vertical bar, sloped or not, joins both VBarList and HVBarList.
                VBarList.Add(addBar);
                HVBarList.Add(addBar);

                // For vertical bars FirstOldBar is the bar below and SecondOldBar the bar above;
                // the outer bottom and top bars get no links.
                if (FirstOldBar != bottomBar)
                {
                    addBar.DownList.Add(FirstOldBar);
                    FirstOldBar.UpList.Add(addBar);
                }

                if (SecondOldBar != topBar)
                {
                    addBar.UpList.Add(SecondOldBar);
                    SecondOldBar.DownList.Add(addBar);
                }
            }

            // The new bar belongs to this frame while being its own element.
            if(addBar != null)
            {
                addBar.OwnFrame = this;
                addBar.OwnElement = addBar;
            }

            // The bounding bars are returned even when they are the outer frame bars.
            var barList = new List<CCBase>();
            barList.Add(FirstOldBar);
            barList.Add(SecondOldBar);
            return new BarStruct(addBar, barList);
        }


        /// <summary>
        /// Creates a pane in the cell under the pointer. GrowGlass supplies the cell corners and
        /// the four bounding bars, and the corners are rounded. If the cell's top reaches toward
        /// the eave under a gable, the pane becomes a polygon whose top follows the inner slopes.
        /// The pane is registered with its inner bounding bars and returned with every non-null
        /// bounding bar.
        /// </summary>
        public override CCBaseStruct AddGlass(Vector3 mousePosition)
        {
            Vector2 glassP1 = Vector3.zero; //新建格栅第一个端点
            Vector2 glassP2 = Vector3.zero; //新建格栅第二个端点

            // These locals shadow the frame's outer bar fields; comparing them with this.leftBar
            // and the others tells inner bounds from outer ones.
            Bar leftBar;
            Bar rightBar;
            Bar upBar;
            Bar downBar;

            Glass addGlass = null;

            // GrowGlass fills glassP1 as the bottom-left corner and glassP2 as the top-right
            // corner, plus the four bars around the cell.
            GrowGlass(ref glassP1, ref glassP2, mousePosition, out leftBar, out rightBar, out upBar, out downBar);
            glassP1 = VirtualCCHelper.RoundM(glassP1);
            glassP2 = VirtualCCHelper.RoundM(glassP2);

            if (Math.Abs(_triagnelHeightM) > VirtualCCHelper.FloatEpsilon)
            {
                // The pane is sloped when its top lies above the eave line minus two frame
                // thicknesses, by at least FloatEpsilon. For example, a top at 0.95 with the eave
                // at 1.0 and a frame of 0.06 qualifies, since 0.95 is above 0.88.
                if (glassP2.y - P1M.y +_frameWidthM * 2 - HeightM >= VirtualCCHelper.FloatEpsilon)
                {
                    // Wholly left of the middle: both top corners lie on the inner left slope, at
                    // the pane's left and right x. With the earlier numbers, a pane from x 0.06 to
                    // 0.5 gets tops at about 0.968 and 1.261.
                    if (glassP2.x <= P1M.x + WidthM * 0.5f)
                    {
                        float barAngle = 0;
                        var rightBarVect = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
                        var baseX = new Vector2(1, 0);
                        barAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect);
                        float triAngle = VirtualCCHelper.ConvertDegreesToRadians(barAngle);
                        var linePointM = new Vector2((float)(P1M.x + _frameWidthM / Math.Sin(triAngle)), P1M.y + HeightM);
                        var linePointMV = new Vector2((float)(linePointM.x + Math.Cos(triAngle)), (float)(linePointM.y + Math.Sin(triAngle)));
                        Vector2 lp = new Vector2(glassP1.x, 1);
                        Vector2 rp = new Vector2(glassP1.x, 0);
                        Vector2 leftBottomPoint = VirtualCCHelper.GetIntersection(linePointM, linePointMV, lp, rp);
                        lp = new Vector2(glassP2.x, 1);
                        rp = new Vector2(glassP2.x, 0);
                        Vector2 rightBottomPoint = VirtualCCHelper.GetIntersection(linePointM, linePointMV, lp, rp);
                        // The vertex order is bottom-left, top-left, bottom-right, top-right, the
                        // column-pair order that ReCalHeight also builds.
                        addGlass = new Glass(new List<Vector2>() { glassP1, leftBottomPoint, new Vector2(glassP2.x, glassP1.y), rightBottomPoint });
                    }
                    // Wholly right of the middle: both tops are taken from the inner right slope.
                    if (glassP1.x >= P1M.x + WidthM * 0.5f)
                    {
                        float barAngle = 0;
                        var rightBarVect = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM);
                        var baseX = new Vector2(1, 0);
                        barAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect);
                        float triAngle = VirtualCCHelper.ConvertDegreesToRadians(barAngle);

                        var linePointM = new Vector2((float)(P1M.x + WidthM + _frameWidthM / Math.Sin(triAngle)), P1M.y + HeightM);
                        var linePointMV = new Vector2((float)(linePointM.x + Math.Cos(triAngle)), (float)(linePointM.y + Math.Sin(triAngle)));

                        Vector2 lp = new Vector2(glassP1.x, 1);
                        Vector2 rp = new Vector2(glassP1.x, 0);
                        Vector2 leftBottomPoint = VirtualCCHelper.GetIntersection(linePointM, linePointMV, lp, rp);
                        lp = new Vector2(glassP2.x, 1);
                        rp = new Vector2(glassP2.x, 0);
                        Vector2 rightBottomPoint = VirtualCCHelper.GetIntersection(linePointM, linePointMV, lp, rp);
                        addGlass = new Glass(new List<Vector2>() { glassP1, leftBottomPoint, new Vector2(glassP2.x, glassP1.y), rightBottomPoint });
                    }
                    // Straddling the middle: the left top comes from the left slope, the middle
                    // top from the left slope at the apex x, and the right top from the right
                    // slope.
                    if (glassP1.x < P1M.x + WidthM * 0.5f)
                    {
                        if (glassP2.x > P1M.x + WidthM * 0.5f)
                        {
                            float barAngle = 0;
                            var rightBarVect = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM) - new Vector2(P1M.x, P1M.y + HeightM);
                            var baseX = new Vector2(1, 0);
                            barAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect);
                            float triAngle = VirtualCCHelper.ConvertDegreesToRadians(barAngle);
                            var linePointM = new Vector2((float)(P1M.x + _frameWidthM / Math.Sin(triAngle)), P1M.y + HeightM);
                            var linePointMV = new Vector2((float)(linePointM.x + Math.Cos(triAngle)), (float)(linePointM.y + Math.Sin(triAngle)));
                            Vector2 lp = new Vector2(glassP1.x, 1);
                            Vector2 rp = new Vector2(glassP1.x, 0);
                            Vector2 leftBottomPoint = VirtualCCHelper.GetIntersection(linePointM, linePointMV, lp, rp);
                            lp = new Vector2(P1M.x + WidthM * 0.5f, 1);
                            rp = new Vector2(P1M.x + WidthM * 0.5f, 0);
                            Vector2 rightMBottomPoint = VirtualCCHelper.GetIntersection(linePointM, linePointMV, lp, rp);


                            var rightBarVect1 = new Vector2(P1M.x + WidthM, P1M.y + HeightM) - new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _triagnelHeightM);
                            baseX = new Vector2(1, 0);
                            barAngle = VirtualCCHelper.AngleBetween(baseX, rightBarVect1);
                            triAngle = VirtualCCHelper.ConvertDegreesToRadians(barAngle);
                            linePointM = new Vector2((float)(P1M.x + WidthM + _frameWidthM / Math.Sin(triAngle)), P1M.y + HeightM);
                            linePointMV = new Vector2((float)(linePointM.x + Math.Cos(triAngle)), (float)(linePointM.y + Math.Sin(triAngle)));
                            lp = new Vector2(glassP2.x, 1);
                            rp = new Vector2(glassP2.x, 0);
                            Vector2 rightBottomPoint = VirtualCCHelper.GetIntersection(linePointM, linePointMV, lp, rp);

                            // The middle column pair is entered twice, between the left and right
                            // columns.
                            addGlass = new Glass(new List<Vector2>() { glassP1, leftBottomPoint, new Vector2(rightMBottomPoint.x, glassP1.y), rightMBottomPoint,
                                new Vector2(rightMBottomPoint.x, glassP1.y), rightMBottomPoint, new Vector2(glassP2.x, glassP1.y), rightBottomPoint});
                        }
                    }
                }
                else
                {
                    // A cell that stays below that line, or any cell when there is no gable, gets
                    // a rectangular pane from its two corners.
                    addGlass = new Glass(glassP1, glassP2);
                }
            }
            else
            {
                addGlass = new Glass(glassP1, glassP2);
            }

            CCBaseList.Add(addGlass);

            // Only inner bounding bars record the pane as a neighbour; a bar to the left lists it
            // on its right side, and so on for the other three.
            if (leftBar != this.leftBar)
            {
                leftBar.RightList.Add(addGlass);
            }
            if (rightBar != this.rightBar)
            {
                rightBar.LeftList.Add(addGlass);
            }
            if (upBar != this.topBar)
            {
                upBar.DownList.Add(addGlass);
            }
            if (downBar != this.bottomBar)
            {
                downBar.UpList.Add(addGlass);
            }

            if (addGlass != null)
            {
                addGlass.OwnFrame = this;
                addGlass.OwnElement = addGlass;
            }

            // Null bounding bars are left out of the returned list.
            var barList = new List<CCBase>();
            if(leftBar != null)
            {
                barList.Add(leftBar);
            }
            if (rightBar != null)
            {
                barList.Add(rightBar);
            }
            if (upBar != null)
            {
                barList.Add(upBar);
            }
            if (downBar != null)
            {
                barList.Add(downBar);
            }
            return new CCBaseStruct(addGlass, barList);
        }

        /// <summary>
        /// Finds the free span for a new bar at the pointer and the bars that bound it. A
        /// horizontal bar is bounded by the nearest vertical bars on each side that cross the
        /// pointer's y. A vertical bar is bounded by the nearest horizontal bars below and above
        /// that cross the pointer's x. The new bar is one mullion width thick and centred on the
        /// pointer, unless snapping aligns it with an existing bar.
        /// </summary>
        public override void GrowBar(ref Vector2 _barP1, ref Vector2 _barP2, out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            Vector3 worldPos = mousePosition;
            //横向格栅
            if (_barType == LineBarType.Horizental)
            {
                // The starting limits are the inner faces of the outer side bars, moved in by the
                // side offsets, and the outer bars are the default bounds.
                float x1Max = P1M.x + _frameWidthM + LeftXOffsetM;
                float x2Min = P1M.x + WidthM - _frameWidthM - RightXOffsetM;
                Bar _attachLeftBar = leftBar;
                Bar _attachRightBar = rightBar;

                VBarList.ForEach((x) =>
                {
                    //与鼠标所在的Collider水平位置上有交点
                    if (x.P1M.y < worldPos.y)
                    {
                        if (x.P2M.y > worldPos.y)
                        {
                            // A vertical bar left of the pointer raises the left limit to its
                            // right face; one right of the pointer lowers the right limit to its
                            // left face. With limits 0.06 and 1.14, a pointer at x 0.3 and a bar
                            // from 0.5 to 0.56, the right limit becomes 0.5 and that bar bounds
                            // the span.
                            if (x.P2M.x < worldPos.x)
                            {
                                if (x.P2M.x > x1Max)
                                {
                                    x1Max = x.P2M.x;
                                    _attachLeftBar = x;
                                }
                            }

                            if (x.P2M.x > worldPos.x)
                            {
                                if (x.P1M.x < x2Min)
                                {
                                    x2Min = x.P1M.x;
                                    _attachRightBar = x;
                                }
                            }
                        }
                    }
                });
                _barP1.x = x1Max;
                _barP2.x = x2Min;

                // The bar is centred on the pointer's y, half a mullion either side.
                _barP1.y = worldPos.y - HalfMullionWidthM;
                _barP2.y = worldPos.y + HalfMullionWidthM;

                // 开启吸附
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    // With snapping on, the horizontal bar whose attached object's y is nearest
                    // the pointer, and closer than BarAdsorptiveValue, supplies the centre
                    // instead.
                    var latestBar = (from c in HBarList
                                     where Math.Abs(c.AttachObject.transform.position.y - worldPos.y) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue
                                     orderby Math.Abs(c.AttachObject.transform.position.y - worldPos.y) ascending
                                     select c).ToList().FirstOrDefault();
                    if (latestBar != null)
                    {
                        _barP1.y = latestBar.AttachObject.transform.position.y - _mullionWidthM * 0.5f;
                        _barP2.y = latestBar.AttachObject.transform.position.y + _mullionWidthM * 0.5f;
                    }
                }

                // For horizontal bars minBar is the left bound and maxBar the right bound.
                minBar = _attachLeftBar;
                maxBar = _attachRightBar;
            }
            //纵向格栅
            else if (_barType == LineBarType.Vertical)
            {
                // Vertical limits run from the bottom frame's inner face to one frame thickness
                // below the eave, so AddBar adds any extension into the gable afterwards.
                float y1Max = P1M.y + _frameWidthM;
                float y2Min = P1M.y + HeightM - _frameWidthM;
                Bar _attachBottomBar = bottomBar;
                Bar _attachTopBar = topBar;
                // Only horizontal bars crossing the pointer's x count. The nearest one below
                // raises the lower limit to its top face, and the nearest one above lowers the
                // upper limit to its bottom face.
                HBarList.ForEach((x) =>
                {
                    if (x.P1M.x < worldPos.x)
                    {
                        if (x.P2M.x > worldPos.x)
                        {
                            if (x.P2M.y < worldPos.y)
                            {
                                if (x.P2M.y > y1Max)
                                {
                                    y1Max = x.P2M.y;
                                    _attachBottomBar = x;
                                }
                            }

                            if (x.P2M.y > worldPos.y)
                            {
                                if (x.P1M.y < y2Min)
                                {
                                    y2Min = x.P1M.y;
                                    _attachTopBar = x;
                                }
                            }
                        }
                    }
                });

                _barP1.y = y1Max;
                _barP2.y = y2Min;

                // The bar is centred on the pointer's x, half a mullion either side.
                _barP1.x = worldPos.x - HalfMullionWidthM;
                _barP2.x = worldPos.x + HalfMullionWidthM;

                // 开启吸附
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    // Snapping picks the vertical bar whose attached object's x is nearest the
                    // pointer, within BarAdsorptiveValue.
                    var latestBar = (from c in VBarList
                                     where Math.Abs(c.AttachObject.transform.position.x - worldPos.x) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue
                                     orderby Math.Abs(c.AttachObject.transform.position.x - worldPos.x) ascending
                                     select c).ToList().FirstOrDefault();
                    if (latestBar != null)
                    {
                        _barP1.x = latestBar.AttachObject.transform.position.x - _mullionWidthM * 0.5f;
                        _barP2.x = latestBar.AttachObject.transform.position.x + _mullionWidthM * 0.5f;
                    }
                }

                // For vertical bars minBar is the bar below and maxBar the bar above.
                minBar = _attachBottomBar;
                maxBar = _attachTopBar;
            }
            else
            {
                // Any other bar type starts from the inner faces without side offsets, considers
                // every vertical bar whatever its height, and does not snap.
                float x1Max = P1M.x + _frameWidthM;
                float x2Min = P2M.x - _frameWidthM;
                Bar _attachLeftBar = leftBar;
                Bar _attachRightBar = rightBar;

                VBarList.ForEach((x) =>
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
        /// Finds the cell under the pointer for a new pane: the nearest vertical bars to the left
        /// and right, and the nearest horizontal bars below and above. The search starts from the
        /// inner faces of the outer bars and from the lowest point of the top bar.
        /// </summary>
        public override void GrowGlass(ref Vector2 _barP1, ref Vector2 _barP2, Vector3 mousePosition, out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
        {
            Vector3 worldPos = mousePosition;

            // The horizontal limits start at the inner side faces, moved in by the side offsets.
            float x1Max = P1M.x + _frameWidthM + LeftXOffsetM;
            float x2Min = P2M.x - _frameWidthM - RightXOffsetM;
            Bar left = leftBar;//默认为设置的格栅左边最大值
            Bar right = rightBar;

            Bar up = topBar;
            Bar down = bottomBar;

            VBarList.ForEach(x =>
           {
               //当前格栅与框下沿之间的坐标
               if (worldPos.y >= HeightM + P1M.y)
               {
                   // With the pointer in the gable, only vertical bars whose top reaches the eave
                   // can bound the pane.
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
               //当前格栅与框上沿之间的坐标
               else
               {
                   // Below the eave, a vertical bar bounds the pane only when it crosses the
                   // pointer's y.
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

            // The horizontal limits become the pane's x extent; the vertical search below does not
            // depend on them.
            _barP1.x = x1Max;
            _barP2.x = x2Min;

            float y1Max = P1M.y + _frameWidthM;
            // The upper limit starts from GetTopLowY rather than from a fixed eave height.
            float y2Min = GetTopLowY();
            // Horizontal bars crossing the pointer's x tighten the lower and upper limits as in
            // GrowBar.
            HBarList.ForEach(x =>
            {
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

            // y1Max and y2Min become the pane's bottom and top.
            _barP1.y = y1Max;
            _barP2.y = y2Min;

            leftObj = left;
            rightObj = right;
            upObj = up;
            downObj = down;
        }

        /// <summary>
        /// Returns the lower of the world y values of the top bar's vertices 0 and 6, each offset
        /// by the bar's centre CenterPtM3.
        /// </summary>
        private float GetTopLowY()
        {
            return Math.Min((topBar.Vertices[0] + topBar.CenterPtM3).y, (topBar.Vertices[6] + topBar.CenterPtM3).y);
        }
    }
}
