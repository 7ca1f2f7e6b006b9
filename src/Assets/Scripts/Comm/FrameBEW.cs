/*
 * Models a window frame whose left and right sides may differ in height, so its top edge is a
 * straight slope between the two top corners. It keeps the frame's four side bars, its inner
 * mullions and panes, four dimension labels and an optional brick wall in step with that shape.
 * CalFrame builds the side bars and labels once, and ReCal then reshapes those same objects and
 * runs UpdateJoinBar, ReCalWallHeight, ReCalWidth and ReCalHeight in that order, so inner parts
 * are shifted, rescaled against the stored pre-edit width and recut to the new slope. The Pre
 * fields, together with the base P1MPre and P2MPre, hold the geometry before an edit and are what
 * ReCalWidth and ReCalHeight measure old positions against. CheckIn, AddBar and AddGlass handle
 * picking and inserting: GrowBar and GrowGlass find how far a new part can reach between existing
 * bars, and the add methods cut its top to the slope when the sides differ in height.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Frame kind with independent left and right heights over one bottom width, all in metres
    /// unless a member ends in MM. P1M is the bottom-left corner, and the top runs from (P1M.x,
    /// P1M.y + leftHeightM) to (P1M.x + bewWidthM, P1M.y + rightHeightM).
    /// </summary>
    public class FrameBEW : Frame
    {
        /// <summary>
        /// Heights are measured up from P1M.y. When they differ by more than
        /// VirtualCCHelper.FloatEpsilon the top becomes a slope, and ReCal, AddBar and AddGlass
        /// switch to their angled code paths.
        /// </summary>
        private float leftHeightM;                          //左边高度
        private float rightHeightM;                         //右边高度

        /// <summary>
        /// Snapshot of the heights before an edit; the constructor makes it equal to the current
        /// heights. ReCalHeight compares inner parts against MinHeightPre to decide which of them
        /// reached the old slope.
        /// </summary>
        private float leftHeightMPre;                       //旋转前左边高度
        private float rightHeightMPre;                      //旋转前右边高度

        /// <summary>
        /// Bottom width in metres. It sets the right corner, the right side bar's x, the label
        /// extents and the wall extent, in place of the base WidthM.
        /// </summary>
        private float bewWidthM;                            //底边总宽
        /// <summary>
        /// Width before an edit. ReCalWidth divides each vertical bar's old centre offset by it, so
        /// it must be non-zero whenever ReCalWidth runs.
        /// </summary>
        private float bewWidthMPre;                         //旋转前底边总宽

        /// <summary>
        /// Join style handed to every side bar in the unequal-height branch of ReCal; the
        /// equal-height branch and CalFrame do not pass it.
        /// </summary>
        private QuaDrangleBarJoinType quaDrangleBarJoinType = QuaDrangleBarJoinType.StraightInclined;

        /// <summary>
        /// Starts as a rectangle: both heights take the base HeightM, and the width comes from
        /// WidthMM, so 1200 mm gives 1.2 m. The Pre copies equal the current values, so a first
        /// ReCalWidth with an unmoved P1M maps each vertical bar back onto its own position.
        /// </summary>
        public FrameBEW(FrameParameter frameParameter, BarJoinType _barJoinType)
            : base(frameParameter, _barJoinType)
        {
            leftHeightM = HeightM;
            rightHeightM = HeightM;
            bewWidthM = frameParameter.WidthMM * 0.001f;

            leftHeightMPre = leftHeightM;
            rightHeightMPre = rightHeightM;
            bewWidthMPre = bewWidthM;

            this.TypeName = "FrameBEW";
        }

        #region Value

        /// <summary>
        /// Raw metre access with no rounding. Setting it changes no bar geometry until ReCal runs.
        /// </summary>
        public float LeftHeightM
        {
            get { return leftHeightM; }
            set { leftHeightM = value; }
        }

        public float RightHeightM
        {
            get { return rightHeightM; }
            set { rightHeightM = value; }
        }

        /// <summary>
        /// Millimetre view of the left height. The getter scales by 1000 and rounds with RoundMM;
        /// the setter scales by 0.001 and rounds with RoundM, so setting 1500 stores RoundM(1.5).
        /// </summary>
        public float LeftHeightMM
        {
            get { return VirtualCCHelper.RoundMM(leftHeightM * 1000.0f); }

            set
            {
                leftHeightM = VirtualCCHelper.RoundM(0.001f * value);
            }
        }

        /// <summary>
        /// Same millimetre conversion as LeftHeightMM, applied to the right side.
        /// </summary>
        public float RightHeightMM
        {
            get { return VirtualCCHelper.RoundMM(rightHeightM * 1000.0f); }

            set
            {
                rightHeightM = VirtualCCHelper.RoundM(0.001f * value);
            }
        }

        /// <summary>
        /// Height of the taller side; on a tie it returns the right value, which then equals the
        /// left. It places the top label and is the upper limit when GrowBar sizes a vertical bar.
        /// </summary>
        public float MaxHeight
        {
            get { return leftHeightM > rightHeightM ? leftHeightM : rightHeightM; }
        }

        /// <summary>
        /// Height of the lower top corner. Parts whose top reaches P1M.y + MinHeight lie inside the
        /// sloped band and get angled tops in AddBar and GrowGlass.
        /// </summary>
        public float MinHeight
        {
            get { return leftHeightM > rightHeightM ? rightHeightM : leftHeightM; }
        }

        public float LeftHeightMPre
        {
            get { return leftHeightMPre; }
            set { leftHeightMPre = value; }
        }

        public float RightHeightMPre
        {
            get { return rightHeightMPre; }
            set { rightHeightMPre = value; }
        }

        /// <summary>
        /// Same millimetre conversion as LeftHeightMM, applied to the pre-edit snapshot.
        /// </summary>
        public float LeftHeightMMPre
        {
            get { return VirtualCCHelper.RoundMM(leftHeightMPre * 1000.0f); }

            set
            {
                leftHeightMPre = VirtualCCHelper.RoundM(0.001f * value);
            }
        }

        public float RightHeightMMPre
        {
            get { return VirtualCCHelper.RoundMM(rightHeightMPre * 1000.0f); }

            set
            {
                rightHeightMPre = VirtualCCHelper.RoundM(0.001f * value);
            }
        }

        /// <summary>
        /// Pre-edit counterparts of MaxHeight and MinHeight; ReCalHeight uses MinHeightPre as its
        /// threshold.
        /// </summary>
        public float MaxHeightPre
        {
            get { return leftHeightMPre > rightHeightMPre ? leftHeightMPre : rightHeightMPre; }
        }

        public float MinHeightPre
        {
            get { return leftHeightMPre > rightHeightMPre ? rightHeightMPre : leftHeightMPre; }
        }

        /// <summary>
        /// Setting the width also writes P2M through the base setter, with the new right-top corner
        /// (P1M.x + width, P1M.y + rightHeightM); the override getter below derives that point from
        /// the fields.
        /// </summary>
        public float BEWWidthM
        {
            get { return bewWidthM; }
            set
            {
                bewWidthM = value;
                this.P2M = new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM);
            }
        }

        /// <summary>
        /// The millimetre setter rounds with RoundM before storing, then writes P2M the same way as
        /// BEWWidthM; 1600 gives a right corner at P1M.x + 1.6.
        /// </summary>
        public float BEWWidthMM
        {
            get { return VirtualCCHelper.RoundMM(bewWidthM * 1000.0f); }

            set
            {
                bewWidthM = VirtualCCHelper.RoundM(0.001f * value);
                this.P2M = new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM);
            }
        }

        /// <summary>
        /// Join style used by ReCal in the sloped case. A change takes effect on the next ReCal.
        /// </summary>
        public QuaDrangleBarJoinType QuaDrangleBarJoinType
        {
            get { return quaDrangleBarJoinType; }
            set { quaDrangleBarJoinType = value; }
        }

        public float BEWWidthMPre
        {
            get { return bewWidthMPre; }
            set { bewWidthMPre = value; }
        }

        public float BEWWidthMMPre
        {
            get { return VirtualCCHelper.RoundMM(bewWidthMPre * 1000.0f); }

            set
            {
                bewWidthMPre = VirtualCCHelper.RoundM(0.001f * value);
            }
        }

        #endregion

        /// <summary>
        /// Display size: the width is the bottom width and the height is the taller side, so the
        /// shown box encloses the whole sloped outline.
        /// </summary>
        public override float KShowWidth
        {
            get
            {
                return BEWWidthM;
            }
        }

        public override float KShowHeight
        {
            get
            {
                return Math.Max(LeftHeightM, RightHeightM);
            }
        }

        /// <summary>
        /// Right-top corner, at the right side's height rather than MaxHeight. With P1M at (0, 0),
        /// left 2.0 m, right 1.5 m and width 1.2 m, it is (1.2, 1.5). CalFrame takes several bar
        /// positions from it, and GrowGlass takes its right limit from it.
        /// </summary>
        public override Vector2 P2M
        {
            get
            {
                return new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM);
            }
        }

        /// <summary>
        /// Same corner scaled to millimetres. It is built from P1M, so the whole point is
        /// multiplied by 1000.
        /// </summary>
        public override Vector2 P2MM
        {
            get
            {
                return new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM) * 1000.0f;
            }
        }

        /// <summary>
        /// Builds the four side bars, the four dimension labels and the optional wall from the
        /// current fields. It appends the bars to FrameBarList with this frame as owner. ReCal
        /// later updates the objects assigned here instead of building new ones.
        /// </summary>
        public override void CalFrame()
        {
            // 准备数据
            float halfFrameWitdhM = 0.5f * this.WidthM;
            float halfLeftHeightM = 0.5f * leftHeightM;
            float halfRightHeightM = 0.5f * rightHeightM;

            // Maps the join type to a cut: Straight45 gives Cut45 corners, StraightH and StraightV
            // give Cut90 ends, and any other join type keeps the Cut45 default.
            BarCutType cutType = BarCutType.Cut45;
            if (this.BarJoinType == BarJoinType.Straight45)
                cutType = BarCutType.Cut45;
            else if (this.BarJoinType == BarJoinType.StraightH)
                cutType = BarCutType.Cut90;
            else if (this.BarJoinType == BarJoinType.StraightV)
                cutType = BarCutType.Cut90;

            // 先产生
            float barWidth = _frameWidthM;
            // Vector along the top edge from the left top corner to the right top corner. With
            // left 2.0, right 1.5 and width 1.2 it is (1.2, -0.5), and for equal heights it is
            // (width, 0).
            Vector2 vResidue = 
                new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM) - 
                new Vector2(P1M.x, P1M.y + leftHeightM);

            Vector2 vCoordinate = new Vector2(1.0f, 0.0f);
            // The angle of the top edge against +x is passed to every bar. ReCalHeight and AddBar
            // treat it as degrees and convert it with ConvertDegreesToRadians.
            float ang = VirtualCCHelper.AngleBetween(vCoordinate, vResidue);

            // Mitred layout: every bar runs the full length of its side, left up to the left
            // height and right up to the right height, so neighbouring bars overlap in each
            // barWidth corner square.
            if (cutType == BarCutType.Cut45)
            {
                leftBar = new Bar(
                    BarPosition.Left,        // 位置
                    cutType,                // 类型
                    P1M,                    // Pt1
                    new Vector2(P1M.x + barWidth, P1M.y + leftHeightM),
                    barWidth, ang, TopslopeArea.FrameNormal
                );

                rightBar = new Bar(
                    BarPosition.Right,        // 位置
                    cutType,                // 类型
                    new Vector2(P1M.x + bewWidthM - barWidth, P1M.y),      // Pt1
                    new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM),  // Pt2
                    barWidth, ang, TopslopeArea.FrameNormal
                );

                topBar = new Bar(
                    BarPosition.Top,        // 位置
                    cutType,                // 类型
                    new Vector2(P1M.x, P1M.y + leftHeightM - barWidth),    // Pt1
                    new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM),  // Pt2
                    barWidth, ang, TopslopeArea.FrameNormal
                );

                bottomBar = new Bar(
                    BarPosition.Bottom,        // 位置
                    cutType,                // 类型
                    P1M,      // Pt1
                    new Vector2(P1M.x + bewWidthM, P1M.y + barWidth),  // Pt2
                    barWidth, ang, TopslopeArea.FrameNormal
                );
            }
            else if (cutType == BarCutType.Cut90)
            {
                // StraightH: the top and bottom bars run the full width, and the left and right
                // bars fit between them, shortened by barWidth at each end. Their tops use P2M.y,
                // the right side's height.
                if (this.BarJoinType == BarJoinType.StraightH)
                {
                    leftBar = new Bar(
                        BarPosition.Left,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x, P1M.y + barWidth),
                        new Vector2(P1M.x + barWidth, P2M.y - barWidth),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    rightBar = new Bar(
                        BarPosition.Right,        // 位置
                        cutType,                // 类型
                        new Vector2(P2M.x - barWidth, P1M.y + barWidth),
                        new Vector2(P2M.x, P2M.y - barWidth),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    topBar = new Bar(
                        BarPosition.Top,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x, P2M.y - barWidth),
                        P2M,
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    bottomBar = new Bar(
                        BarPosition.Bottom,        // 位置
                        cutType,                // 类型
                        P1M,
                        new Vector2(P2M.x, P1M.y + barWidth),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );
                }
                else if (this.BarJoinType == BarJoinType.StraightV)
                {
                    // StraightV: the left and right bars run from the bottom to P2M.y, and the top
                    // and bottom bars fit between them, inset by barWidth from each side.
                    leftBar = new Bar(
                        BarPosition.Left,        // 位置
                        cutType,                // 类型
                        P1M,
                        new Vector2(P1M.x + barWidth, P2M.y),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    rightBar = new Bar(
                        BarPosition.Right,        // 位置
                        cutType,                // 类型
                        new Vector2(P2M.x - barWidth, P1M.y),
                        P2M,
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    topBar = new Bar(
                        BarPosition.Top,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x + barWidth, P2M.y - barWidth),
                        new Vector2(P2M.x - barWidth, P2M.y),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    bottomBar = new Bar(
                        BarPosition.Bottom,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x + barWidth, P1M.y),
                        new Vector2(P2M.x - barWidth, P1M.y + barWidth),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );
                }
                else
                {
                    // Fallback Cut90 layout: full-height sides with a full-width top and bottom.
                    leftBar = new Bar(
                        BarPosition.Left,        // 位置
                        cutType,                // 类型
                        P1M,
                        new Vector2(P1M.x + barWidth, P2M.y),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    rightBar = new Bar(
                        BarPosition.Right,        // 位置
                        cutType,                // 类型
                        new Vector2(P2M.x - barWidth, P1M.y),
                        P2M,
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    topBar = new Bar(
                        BarPosition.Top,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x, P2M.y - barWidth),
                        P2M,
                        barWidth, ang, TopslopeArea.FrameNormal
                    );

                    bottomBar = new Bar(
                        BarPosition.Bottom,        // 位置
                        cutType,                // 类型
                        P1M,
                        new Vector2(P2M.x, P1M.y + barWidth),
                        barWidth, ang, TopslopeArea.FrameNormal
                    );
                }
            }

            // Bars are appended in left, right, top, bottom order. ReCal recalculates every entry
            // of FrameBarList after updating the bars.
            FrameBarList.Add(leftBar);
            FrameBarList.Add(rightBar);
            FrameBarList.Add(topBar);
            FrameBarList.Add(bottomBar);

            FrameBarList.ForEach(x => x.OwnElement = this);

            // Labels: the bottom width along y = P1M.y, the right height at x = P2M.x, the top
            // width drawn at the taller side's height, and the left height at x = P1M.x.
            hDownInfoLabel = new InfoLabel(
                P1M,
                new Vector2(P2M.x, P1M.y),
                InfoLabelType.Level3,
                InfoLabelDirection.HorizentalDown
            );

            vRightInfoLabel = new InfoLabel(
                new Vector2(P2M.x, P1M.y),
                new Vector2(P2M.x, P1M.y + rightHeightM),
                InfoLabelType.Level3,
                InfoLabelDirection.VerticalRight
            );

            hUpInfoLabel = new InfoLabel(
                new Vector2(P1M.x, P1M.y + MaxHeight),
                new Vector2(P2M.x, P1M.y + MaxHeight),
                InfoLabelType.Level3,
                InfoLabelDirection.HorizentalUp
            );

            vLeftInfoLabel = new InfoLabel(
                P1M,
                new Vector2(P1M.x, P1M.y + leftHeightM),
                InfoLabelType.Level3,
                InfoLabelDirection.VerticalLeft
            );

            // The wall spans from (0, 0) to the frame's bottom-right corner; ReCal later moves its
            // start to P1M.x.
            if (wallShow)
            {
                brickWall = new BrickWall(
                    Vector2.zero,
                    new Vector2(P2M.x, P1M.y)
                );
            }
        }

        /// <summary>
        /// Reshapes the existing side bars for the current heights and width, then refreshes the
        /// labels and wall and adjusts inner parts. The last four calls run in a fixed order: join
        /// bars, then the wall-height shift, then the width rescale against the Pre values, then
        /// the slope recut. The recut therefore tests parts at their already shifted and rescaled
        /// positions.
        /// </summary>
        public override void ReCal()
        {
            BarCutType cutType = BarCutType.Cut45;
            if (this.BarJoinType == BarJoinType.Straight45)
                cutType = BarCutType.Cut45;
            else if (this.BarJoinType == BarJoinType.StraightH)
                cutType = BarCutType.Cut90;
            else if (this.BarJoinType == BarJoinType.StraightV)
                cutType = BarCutType.Cut90;

            /* 先产生 */
            float barWidth = _frameWidthM;
            float halfBarWidth = 0.5f * barWidth;

            // 左右两边等高
            if (Math.Abs(leftHeightM - rightHeightM) <= VirtualCCHelper.FloatEpsilon)
            {
                // Same full-length mitred layout as in CalFrame.
                if (cutType == BarCutType.Cut45)
                {
                    leftBar.UpdateBar(
                        BarPosition.Left,        // 位置
                        cutType,                // 类型
                        P1M,                    // Pt1
                        new Vector2(P1M.x + barWidth, P1M.y + leftHeightM)
                    );

                    rightBar.UpdateBar(
                        BarPosition.Right,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x + bewWidthM - barWidth, P1M.y),      // Pt1
                        new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM)  // Pt2
                    );

                    topBar.UpdateBar(
                        BarPosition.Top,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x, P1M.y + rightHeightM - barWidth),    // Pt1
                        new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM)  // Pt2
                    );

                    bottomBar.UpdateBar(
                        BarPosition.Bottom,        // 位置
                        cutType,                // 类型
                        P1M,      // Pt1
                        new Vector2(P1M.x + bewWidthM, P1M.y + barWidth)  // Pt2
                    );
                }
                else if (cutType == BarCutType.Cut90)
                {
                    // StraightH and StraightV follow the CalFrame layouts, with the top at P1M.y +
                    // rightHeightM and StraightV's top and bottom inset by barWidth from each
                    // side.
                    if (this.BarJoinType == BarJoinType.StraightH)
                    {
                        leftBar.UpdateBar(
                            BarPosition.Left,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + barWidth),
                            new Vector2(P1M.x + barWidth, P1M.y + rightHeightM - barWidth)
                        );

                        rightBar.UpdateBar(
                            BarPosition.Right,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y + barWidth),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM - barWidth)
                        );

                        topBar.UpdateBar(
                            BarPosition.Top,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + rightHeightM - barWidth),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM)
                        );

                        bottomBar.UpdateBar(
                            BarPosition.Bottom,        // 位置
                            cutType,                // 类型
                            P1M,
                            new Vector2(P1M.x + bewWidthM, P1M.y + barWidth)
                        );
                    }
                    else if (this.BarJoinType == BarJoinType.StraightV)
                    {
                        leftBar.UpdateBar(
                            BarPosition.Left,        // 位置
                            cutType,                // 类型
                            P1M,
                            new Vector2(P1M.x + barWidth, P1M.y + rightHeightM)
                        );

                        rightBar.UpdateBar(
                            BarPosition.Right,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM)
                        );

                        topBar.UpdateBar(
                            BarPosition.Top,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + barWidth, P1M.y + rightHeightM - barWidth),
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y + rightHeightM)
                        );

                        bottomBar.UpdateBar(
                            BarPosition.Bottom,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + barWidth, P1M.y),
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y + barWidth)
                        );
                    }
                    else
                    {
                        leftBar.UpdateBar(
                            BarPosition.Left,        // 位置
                            cutType,                // 类型
                            P1M,
                            new Vector2(P1M.x + barWidth, P1M.y + rightHeightM)
                        );

                        rightBar.UpdateBar(
                            BarPosition.Right,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM)
                        );

                        topBar.UpdateBar(
                            BarPosition.Top,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + rightHeightM - barWidth),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM)
                        );

                        bottomBar.UpdateBar(
                            BarPosition.Bottom,        // 位置
                            cutType,                // 类型
                            P1M,
                            new Vector2(P1M.x + bewWidthM, P1M.y + barWidth)
                        );
                    }
                }

            }

            // 左右两边不等高
            else
            {
                // Unequal heights: every bar gets the slope angle and quaDrangleBarJoinType.
                // topBar runs between the two outer top corners, (P1M.x, P1M.y + leftHeightM) and
                // (P1M.x + bewWidthM, P1M.y + rightHeightM).
                Vector2 vResidue =
                    new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM) -
                    new Vector2(P1M.x, P1M.y + leftHeightM);

                Vector2 vCoordinate = new Vector2(1.0f, 0.0f);
                float ang = VirtualCCHelper.AngleBetween(vCoordinate, vResidue);

                if (cutType == BarCutType.Cut45)
                {
                    leftBar.UpdateBar(
                        BarPosition.Left,        // 位置
                        cutType,                // 类型
                        P1M,                    // Pt1
                        new Vector2(P1M.x + barWidth, P1M.y + leftHeightM), ang,
                        quaDrangleBarJoinType
                    );

                    rightBar.UpdateBar(
                        BarPosition.Right,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x + bewWidthM - barWidth, P1M.y),      // Pt1
                        new Vector2(P1M.x + BEWWidthM, P1M.y + rightHeightM),  // Pt2
                        ang,
                        quaDrangleBarJoinType
                    );

                    topBar.UpdateBar(
                        BarPosition.Top,        // 位置
                        cutType,                // 类型
                        new Vector2(P1M.x, P1M.y + leftHeightM),    // Pt1
                        new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM), ang,
                        quaDrangleBarJoinType
                    );

                    bottomBar.UpdateBar(
                        BarPosition.Bottom,        // 位置
                        cutType,                // 类型
                        P1M,      // Pt1
                        new Vector2(P1M.x + bewWidthM, P1M.y + barWidth), ang,
                        quaDrangleBarJoinType
                    );
                }
                else if (cutType == BarCutType.Cut90)
                {
                    // StraightH with a slope: the left and right bars start barWidth above the
                    // bottom, so the full-width bottom bar sits under them, and each rises to its
                    // own side's height.
                    if (this.BarJoinType == BarJoinType.StraightH)
                    {
                        leftBar.UpdateBar(
                            BarPosition.Left,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + barWidth),
                            new Vector2(P1M.x + barWidth, P1M.y + leftHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        rightBar.UpdateBar(
                            BarPosition.Right,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y + barWidth),
                            new Vector2(P1M.x + BEWWidthM, P1M.y + rightHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        topBar.UpdateBar(
                            BarPosition.Top,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + leftHeightM),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        bottomBar.UpdateBar(
                            BarPosition.Bottom,        // 位置
                            cutType,                // 类型
                            P1M,
                            new Vector2(P1M.x + bewWidthM, P1M.y + barWidth), ang,
                            quaDrangleBarJoinType
                        );
                    }
                    else if (this.BarJoinType == BarJoinType.StraightV)
                    {
                        // StraightV with a slope: the sides run from the bottom to their full
                        // heights, and the bottom bar fits between them.
                        leftBar.UpdateBar(
                            BarPosition.Left,        // 位置
                            cutType,                // 类型
                            P1M,
                            new Vector2(P1M.x + barWidth, P1M.y + leftHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        rightBar.UpdateBar(
                            BarPosition.Right,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y),
                            new Vector2(P1M.x + BEWWidthM, P1M.y + rightHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        topBar.UpdateBar(
                            BarPosition.Top,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + leftHeightM),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        // tempPt1 and tempPt2 are the bottom bar's opposite corners: inset by
                        // barWidth from each side and barWidth tall. With width 1.2 and barWidth
                        // 0.06 it spans x from P1M.x + 0.06 to P1M.x + 1.14.
                        Vector2 tempPt1 = new Vector2(
                            P1M.x + barWidth,
                            P1M.y 
                        );

                        Vector2 tempPt2 = new Vector2(
                            P1M.x + bewWidthM - barWidth,
                            P1M.y + barWidth
                        );
                        bottomBar.UpdateBar(
                            BarPosition.Bottom,        // 位置
                            cutType,                // 类型
                            tempPt1,
                            tempPt2, ang, quaDrangleBarJoinType
                        );
                    }
                    else
                    {
                        // Fallback: same layout as StraightH.
                        leftBar.UpdateBar(
                            BarPosition.Left,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + barWidth),
                            new Vector2(P1M.x + barWidth, P1M.y + leftHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        rightBar.UpdateBar(
                            BarPosition.Right,        // 位置
                            cutType,                // 类型
                            new Vector2(P1M.x + bewWidthM - barWidth, P1M.y + barWidth),
                            new Vector2(P1M.x + BEWWidthM, P1M.y + rightHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        topBar.UpdateBar(
                            BarPosition.Top,        // 位置 
                            cutType,                // 类型
                            new Vector2(P1M.x, P1M.y + leftHeightM),
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM), ang,
                            quaDrangleBarJoinType
                        );

                        bottomBar.UpdateBar(
                            BarPosition.Bottom,        // 位置
                            cutType,                // 类型
                            P1M,
                            new Vector2(P1M.x + bewWidthM, P1M.y + barWidth), ang,
                            quaDrangleBarJoinType
                        );
                    }
                }
            }

            // Each side bar is recalculated only after all four have their new points.
            FrameBarList.ForEach(x => x.ReCal());

            // Labels follow the current geometry, with the top label drawn at the taller side.
            hDownInfoLabel.UpdateLabel(
                P1M,
                new Vector2(P1M.x + bewWidthM, P1M.y)
            );

            vRightInfoLabel.UpdateLabel(
                new Vector2(P1M.x + bewWidthM, P1M.y),
                new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM)
            );

            hUpInfoLabel.UpdateLabel(
                new Vector2(P1M.x, P1M.y + MaxHeight),
                new Vector2(P1M.x + bewWidthM, P1M.y + MaxHeight)
            );

            vLeftInfoLabel.UpdateLabel(
                P1M,
                new Vector2(P1M.x, P1M.y + leftHeightM)
            );

            hDownInfoLabel.ReCal();
            vRightInfoLabel.ReCal();
            hUpInfoLabel.ReCal();
            vLeftInfoLabel.ReCal();

            // The wall spans the bottom width from y = 0 up to the frame's bottom, at z 0.01.
            if (wallShow)
            {
                brickWall.UpdateWall(
                    new Vector3(P1M.x, 0.0f, 0.01f),
                    new Vector3(P1M.x + bewWidthM, P1M.y, 0.01f)
                );
                brickWall.ReCal();
            }

            //校准拼接梁
            UpdateJoinBar();

            //校准内部高度
            ReCalWallHeight();

            //校准宽度
            ReCalWidth();

            //重新校准高度
            ReCalHeight();
        }


        #region CalBrickWallHeight
        //校准墙壁
        private void ReCalWallHeight()
        {
            // Moves every vertical mullion, horizontal mullion and pane by WallHeightOffset. All
            // parts are moved first, and then each list is recalculated.
            Vector2 wallOffset = WallHeightOffset;

            VBarList.ForEach(b => 
            {
                b.UpdateBar(b.P1M + wallOffset, b.P2M + wallOffset);
            });
            HBarList.ForEach(b =>
            {
                b.UpdateBar(b.P1M + wallOffset, b.P2M + wallOffset);
            });

            CCBaseList.ForEach(b =>
            {
                b.UpdateSize(b.P1M + wallOffset, b.P2M + wallOffset);
            });

            VBarList.ForEach(b => b.ReCal());
            HBarList.ForEach(b => b.ReCal());
            CCBaseList.ForEach(b => b.ReCal());
 
        }
        #endregion

        #region CalAllWidthHeight
        //校准宽度
        private void ReCalWidth()
        {
            // Keeps each vertical bar at the same fraction of the width, using ratio = (old centre
            // x - P1MPre.x) / bewWidthMPre. A centre at 0.6 in an old 1.2 m frame gives 0.5; with
            // a new width of 1.6 m and P1M.x at 0, the bar is rebuilt centred at 0.8,
            // _mullionWidthM wide, keeping its y ends.
            VBarList.ForEach(b =>
            {
                float _radio = ((b.P1M.x + b.P2M.x) * 0.5f - (P1MPre.x)) / bewWidthMPre;
                
                b.UpdateBar(new Vector2(
                    P1M.x + _radio * bewWidthM - _mullionWidthM * 0.5f,
                    b.P1M.y
                    ), new Vector2(
                    P1M.x + _radio * bewWidthM + _mullionWidthM * 0.5f,
                    b.P2M.y
                    )
               );
            });
            // A horizontal bar whose left end lies within FloatEpsilon of the old left inner edge,
            // P1MPre.x + _frameWidthM + LeftXOffsetMPre, counts as attached to the left side and
            // moves to the new left inner edge. Any other left end stays where it is.
            HBarList.ForEach(b =>
            {
                if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <=
                    VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(
                        new Vector2(
                            P1M.x + _frameWidthM + LeftXOffsetM,
                            b.P1M.y
                        ),
                        b.P2M
                    );
                }

                // Right ends are matched against the old right inner edge, P2MPre.x - _frameWidthM
                // - RightXOffsetMPre, and moved to P1M.x + bewWidthM - _frameWidthM -
                // RightXOffsetM. Both tests can match one bar.
                if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <=
                    VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(
                        b.P1M,
                        new Vector2(
                            P1M.x + bewWidthM - _frameWidthM - RightXOffsetM,
                            b.P2M.y
                        )
                    );
                }
            });

            // Panes follow the same left and right edge rules as horizontal bars.
            CCBaseList.ForEach(b =>
            {
                if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <=
                    VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(
                        new Vector2(
                            P1M.x + _frameWidthM + LeftXOffsetM,
                            b.P1M.y
                        ),
                        b.P2M
                    );
                }

                if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <=
                    VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(
                        b.P1M,
                        new Vector2(
                            P1M.x + bewWidthM - _frameWidthM - RightXOffsetM,
                            b.P2M.y
                        )
                    );
                }
            });

            VBarList.ForEach(b => b.ReCal());
            HBarList.ForEach(b => b.ReCal());
            CCBaseList.ForEach(b => b.ReCal());
        }

        //校准长高
        private void ReCalHeight()
        {
            // Recuts the tops of the vertical bars and panes that reach the slope, so they follow
            // the new top line. A part counts as reaching it when its top plus one frame bar width
            // is at or above the lower old top corner, P1MPre.y + MinHeightPre.
            float barWidth = _frameWidthM;
            float halfBarWidth = 0.5f * barWidth;

            float offset = WallHeightOffset.y;
            VBarList.ForEach(b =>
            {
                // With P1MPre.y 0, MinHeightPre 1.5 and barWidth 0.06, any bar whose top is at
                // 1.44 or higher is recut.
                if (b.P2M.y + barWidth >= MinHeightPre + P1MPre.y)
                {
                    Vector2 vResidue =
                    new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM) -
                    new Vector2(P1M.x, P1M.y + leftHeightM);

                    Vector2 vCoordinate = new Vector2(1.0f, 0.0f);
                    // The slope vector and angle come from the current corners, so the recut
                    // follows the new top.
                    float ang = VirtualCCHelper.AngleBetween(vCoordinate, vResidue);

                    // 上下两斜线的方向和位置
                    float tempAng1 = VirtualCCHelper.ConvertDegreesToRadians(ang);
                    // The inner slope line passes through a point on the left edge, barWidth /
                    // cos(ang) below the left-height level. It runs one unit along ang from there.
                    Vector2 tempPt1 = new Vector2(
                        P1M.x,
                        (float)(P1M.y + leftHeightM - barWidth / Math.Cos(tempAng1))
                    );
                    // tempPt2 lies one unit along the slope from tempPt1 and gives the line its
                    // direction. With ang 0 the line is horizontal, barWidth below the left top
                    // corner.
                    Vector2 tempPt2 = new Vector2(
                        (float)(tempPt1.x + Math.Cos(tempAng1)),
                        (float)(tempPt1.y + Math.Sin(tempAng1))
                    );

                    // tempPt3 and tempPt4 define the vertical line x = b.P2M.x. Its intersection
                    // with the slope line becomes the bar's new top point; the bar keeps its P1M
                    // and takes the angle.
                    Vector2 tempPt3 = new Vector2(b.P2M.x, 1.0f);
                    Vector2 tempPt4 = new Vector2(b.P2M.x, 0.0f);
                    Vector2 tempPt5 = VirtualCCHelper.GetIntersection(tempPt1, tempPt2, tempPt3, tempPt4);
                    b.UpdateBar(b.P1M, tempPt5, ang);
                }
            });

            // Panes are recut by the same rule, through UpdateSize with the angle.
            CCBaseList.ForEach(b =>
            {
                if (b.P2M.y + barWidth >= MinHeightPre + P1MPre.y)
                {
                    Vector2 vResidue =
                    new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM) -
                    new Vector2(P1M.x, P1M.y + leftHeightM);

                    Vector2 vCoordinate = new Vector2(1.0f, 0.0f);
                    float ang = VirtualCCHelper.AngleBetween(vCoordinate, vResidue);

                    // 上下两斜线的方向和位置
                    float tempAng1 = VirtualCCHelper.ConvertDegreesToRadians(ang);
                    Vector2 tempPt1 = new Vector2(
                        P1M.x,
                        (float)(P1M.y + leftHeightM - barWidth / Math.Cos(tempAng1))
                    );
                    Vector2 tempPt2 = new Vector2(
                        (float)(tempPt1.x + Math.Cos(tempAng1)),
                        (float)(tempPt1.y + Math.Sin(tempAng1))
                    );

                    Vector2 tempPt3 = new Vector2(b.P2M.x, 1.0f);
                    Vector2 tempPt4 = new Vector2(b.P2M.x, 0.0f);
                    Vector2 tempPt5 = VirtualCCHelper.GetIntersection(tempPt1, tempPt2, tempPt3, tempPt4);
                    b.UpdateSize(b.P1M, tempPt5, ang);
                }
            });

            // Horizontal bars are neither recut nor recalculated here.
            VBarList.ForEach(b => b.ReCal());
            CCBaseList.ForEach(b => b.ReCal());
        }
        #endregion

        #region Interaciton

        /// <summary>
        /// Tests a screen-space touch point against the frame's inset interior, then rejects hits
        /// on mullions or panes, with exceptions for the leaf commands. Corners are projected with
        /// Camera.main.WorldToScreenPoint, and touchPt is compared by its x and y in that same
        /// screen space.
        /// </summary>
        public override bool CheckIn(Vector3 touchPt)
        {
            float halfMullionWidthM = HalfMullionWidthM;

            // 外框实体
            Vector3 vLeftDown = Camera.main.WorldToScreenPoint(P1M3 + 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0.0f));
            Vector3 vLeftUp = Camera.main.WorldToScreenPoint(P1M3 +
                new Vector3(bewWidthM, _frameWidthM * 1.5f, 0.0f) -
                new Vector3(_frameWidthM * 1.5f, 0.0f, 0.0f));

            Vector3 vRightDownNormal, vRightUpNormal;
            Vector3 vRightDownCurrent;
            Vector3 vRightUpCurrent;
            // The Normal corners top a rectangle at the lower side's height. The Current corners
            // follow the slope, with the left top at leftHeightM and the right top at
            // rightHeightM, both inset by 1.5 frame widths.
            if (leftHeightM > rightHeightM)
            {
                vRightDownNormal = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(_frameWidthM * 1.5f, rightHeightM - _frameWidthM * 1.5f, 0.0f));
                vRightUpNormal = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(bewWidthM, rightHeightM - _frameWidthM * 1.5f, 0.0f) -
                    new Vector3(_frameWidthM * 1.5f, 0.0f, 0.0f));
                vRightDownCurrent = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(_frameWidthM * 1.5f, leftHeightM - _frameWidthM * 1.5f, 0.0f));
                vRightUpCurrent = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(bewWidthM, rightHeightM - _frameWidthM * 1.5f, 0.0f) -
                    new Vector3(_frameWidthM * 1.5f, 0.0f, 0.0f));
            }
            else
            {
                vRightDownNormal = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(_frameWidthM * 1.5f, leftHeightM - _frameWidthM * 1.5f, 0.0f));
                vRightUpNormal = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(bewWidthM, leftHeightM - _frameWidthM * 1.5f, 0.0f) -
                    new Vector3(_frameWidthM * 1.5f, 0.0f, 0.0f));
                vRightDownCurrent = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(_frameWidthM * 1.5f, leftHeightM - _frameWidthM * 1.5f, 0.0f));
                vRightUpCurrent = Camera.main.WorldToScreenPoint(P1M3 +
                    new Vector3(bewWidthM, rightHeightM - _frameWidthM * 1.5f, 0.0f) -
                    new Vector3(_frameWidthM * 1.5f, 0.0f, 0.0f));
            }

            Vector2 v1 = new Vector2(vLeftDown.x, vLeftDown.y);
            Vector2 v2 = new Vector2(vLeftUp.x, vLeftUp.y);
            Vector2 v32 = new Vector2(vRightUpNormal.x, vRightUpNormal.y);
            Vector2 v4 = new Vector2(vRightDownNormal.x, vRightDownNormal.y);
            Vector2 v52 = new Vector2(vRightUpCurrent.x, vRightUpCurrent.y);
            Vector2 v6 = new Vector2(vRightDownCurrent.x, vRightDownCurrent.y);

            // Polygon 1 is the rectangle below the lower top corner, listed bottom-left,
            // bottom-right, top-right, top-left.
            List<Vector2> touchPtList1 = new List<Vector2>();
            touchPtList1.Add(v1);
            touchPtList1.Add(v2);
            touchPtList1.Add(v32);
            touchPtList1.Add(v4);

            bool verifyIn = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), touchPtList1);

            // Polygon 2 uses the sloped top, so it also covers the band between the lower corner
            // and the slope.
            List<Vector2> touchPtList2 = new List<Vector2>();
            touchPtList2.Add(v1);
            touchPtList2.Add(v2);
            touchPtList2.Add(v52);
            touchPtList2.Add(v6);

            bool verifyIn2 = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), touchPtList2);

            // Creating glass or mullions tests against polygon 2, so points under the slope are
            // accepted. Every other command uses polygon 1.
            if (VirtualCCHelper.CmdType == CommandType.Create_Glass ||
                VirtualCCHelper.CmdType == CommandType.Create_VBar ||
                VirtualCCHelper.CmdType == CommandType.Create_HBar)
            {
                if (verifyIn2)
                {
                    foreach (var hBar in HBarList)
                    {
                        // Each horizontal bar's box is widened by half a mullion width above and
                        // below before testing, so a touch on the bar or along its edge returns
                        // false.
                        Vector3 v1bar = Camera.main.WorldToScreenPoint(hBar.P1M3 - new Vector3(0.0f, halfMullionWidthM, 0.0f));
                        Vector3 v2bar = Camera.main.WorldToScreenPoint(hBar.P2M3 + new Vector3(0.0f, halfMullionWidthM, 0.0f));
                        if (VirtualCCHelper.CheckPtIn(v1bar, v2bar, touchPt))
                            return false;
                    }

                    foreach (var vBar in VBarList)
                    {
                        // Vertical bars are widened by half a mullion width left and right in the
                        // same way.
                        Vector3 v1bar = Camera.main.WorldToScreenPoint(vBar.P1M3 - new Vector3(halfMullionWidthM, 0.0f, 0.0f));
                        Vector3 v2bar = Camera.main.WorldToScreenPoint(vBar.P2M3 + new Vector3(halfMullionWidthM, 0.0f, 0.0f));
                        if (VirtualCCHelper.CheckPtIn(v1bar, v2bar, touchPt))
                            return false;
                    }


                    // In this branch a touch on any existing pane returns false unless the
                    // GlassLeaf or ScreenLeaf exception matches.
                    foreach (var ccb in CCBaseList)
                    {
                        Vector3 v1ccb = Camera.main.WorldToScreenPoint(ccb.P1M3);
                        Vector3 v2ccb = Camera.main.WorldToScreenPoint(ccb.P2M3);

                        if (VirtualCCHelper.CheckPtIn(v1ccb, v2ccb, touchPt))
                        {
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                if (ccb as ScreenLeaf == null)
                                    return false;
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf )
                            {
                                if (ccb as GlassLeaf == null)
                                    return false;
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
            else if (verifyIn) 
            {
                // Same mullion tests against polygon 1, with added exceptions for security frames.
                foreach (var hBar in HBarList)
                {
                    Vector3 v1bar = Camera.main.WorldToScreenPoint(hBar.P1M3 - new Vector3(0.0f, HalfMullionWidthM, 0.0f));
                    Vector3 v2bar = Camera.main.WorldToScreenPoint(hBar.P2M3 + new Vector3(0.0f, HalfMullionWidthM, 0.0f));
                    if (VirtualCCHelper.CheckPtIn(v1bar, v2bar, touchPt))
                        return false;
                }

                foreach (var vBar in VBarList)
                {
                    Vector3 v1bar = Camera.main.WorldToScreenPoint(vBar.P1M3 - new Vector3(HalfMullionWidthM, 0.0f, 0.0f));
                    Vector3 v2bar = Camera.main.WorldToScreenPoint(vBar.P2M3 + new Vector3(HalfMullionWidthM, 0.0f, 0.0f));
                    if (VirtualCCHelper.CheckPtIn(v1bar, v2bar, touchPt))
                        return false;
                }


                foreach (var ccb in CCBaseList)
                {
                    Vector3 v1ccb = Camera.main.WorldToScreenPoint(ccb.P1M3);
                    Vector3 v2ccb = Camera.main.WorldToScreenPoint(ccb.P2M3);

                    if (VirtualCCHelper.CheckPtIn(v1ccb, v2ccb, touchPt))
                    {
                        // A leaf or security-frame command may land on a pane of one of the other
                        // two kinds: a glass leaf on a screen leaf or security frame, a screen
                        // leaf on a glass leaf or security frame, and a security frame on either
                        // leaf. Any other pane or command returns false.
                        if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                        {
                            if ((ccb as ScreenLeaf == null) && (ccb as SecurityFrame == null))
                                return false;
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                        {
                            if ((ccb as GlassLeaf == null) && (ccb as SecurityFrame == null))
                                return false;
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                        {
                            if ((ccb as GlassLeaf == null) && (ccb as ScreenLeaf == null))
                                return false;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return true;
            }

            // The point is outside the chosen polygon.
            return false;

        }

        /// <summary>
        /// Inserts a horizontal or vertical mullion at a world-space point. GrowBar gives its span
        /// and end neighbours; the bar is registered in HBarList or VBarList and in HVBarList and
        /// linked to the mullions it ends on. It returns null when the point is outside the outline
        /// or a horizontal bar would reach the top. For any other barType, newBar stays null and
        /// the result holds two null neighbours.
        /// </summary>
        public override BarStruct AddBar(Vector3 mousePosition, BarPosition barType)
        {
            Bar newBar = null;
            Bar _minBar = null;
            Bar _maxBar = null;

            // The outline is the outer quad (bottom-left, bottom-right, right top, left top), so
            // points under the slope count as inside.
            List<Vector2> touchPtList = new List<Vector2>();
            touchPtList.Add(new Vector2(P1M.x, P1M.y));
            touchPtList.Add(new Vector2(P1M.x + bewWidthM, P1M.y));
            touchPtList.Add(new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM));
            touchPtList.Add(new Vector2(P1M.x, P1M.y + leftHeightM));

            bool verifyIn = VirtualCCHelper.IsInPolygon(new Vector2(mousePosition.x, mousePosition.y), touchPtList);

            if (!verifyIn)
                return null;

            if (barType == BarPosition.Horizental)
            {
                // A horizontal bar is refused when the point lies at or above the top bar's lowest
                // vertex, within FloatEpsilon.
                if (mousePosition.y - GetTopLowY() >= -VirtualCCHelper.FloatEpsilon)
                    return null;

                Vector2 Pt1 = Vector2.zero;
                Vector2 Pt2 = Vector2.zero;
                GrowBar(ref Pt1, ref Pt2, out _minBar, out _maxBar,
                    LineBarType.Horizental, mousePosition);

                // Endpoints are rounded with RoundM before the bar is built.
                Pt1 = VirtualCCHelper.RoundM(Pt1);
                Pt2 = VirtualCCHelper.RoundM(Pt2);

                newBar = new Bar(
                        BarPosition.Horizental,        // 位置
                        BarCutType.Cut90,                // 类型
                        Pt1,      // Pt1
                        Pt2       // Pt2
                        , _mullionWidthM
                     );

                HBarList.Add(newBar);
                HVBarList.Add(newBar);

                // set min max
                if (_minBar != leftBar)
                {
                    newBar.LeftList.Add(_minBar);
                    _minBar.RightList.Add(newBar);
                }
                if (_maxBar != rightBar)
                {
                    newBar.RightList.Add(_maxBar);
                    _maxBar.LeftList.Add(newBar);
                }
            }
            else if (barType == BarPosition.Vertical)
            {
                Vector2 Pt1 = Vector2.zero;
                Vector2 Pt2 = Vector2.zero;

                GrowBar(ref Pt1, ref Pt2, out _minBar, out _maxBar,
                    LineBarType.Vertical, mousePosition);

                Pt1 = VirtualCCHelper.RoundM(Pt1);
                Pt2 = VirtualCCHelper.RoundM(Pt2);

                // 垂直杆有斜线属性
                if (Math.Abs(leftHeightM - rightHeightM) > VirtualCCHelper.FloatEpsilon)
                {
                    if (Pt2.y - P1M.y >= MinHeight)
                    {
                        float ang = 0.0f;

                        Vector2 vResidue =
                            new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM) -
                            new Vector2(P1M.x, P1M.y + leftHeightM);

                        Vector2 vCoordinate = new Vector2(1.0f, 0.0f);
                        ang = VirtualCCHelper.AngleBetween(vCoordinate, vResidue);

                        // 上下两斜线的方向和位置
                        float tempAng1 = VirtualCCHelper.ConvertDegreesToRadians(ang);
                        // The slope line passes through (P1M.x + _frameWidthM / sin(ang), P1M.y +
                        // leftHeightM) in direction ang. It is intersected with the vertical line
                        // at Pt1.x + _mullionWidthM, the bar's right edge, and that point becomes
                        // the bar's second point.
                        Vector2 tempPt1 = new Vector2(
                            (float)(P1M.x + _frameWidthM / Math.Sin(tempAng1)),
                            (float)(P1M.y + leftHeightM)
                        );
                        Vector2 tempPt2 = new Vector2(
                            (float)(tempPt1.x + Math.Cos(tempAng1)),
                            (float)(tempPt1.y + Math.Sin(tempAng1))
                        );

                        Vector2 tempPt3 = new Vector2(Pt1.x + _mullionWidthM, 1.0f);
                        Vector2 tempPt4 = new Vector2(Pt1.x + _mullionWidthM, 0.0f);
                        Vector2 tempPt5 = VirtualCCHelper.GetIntersection(tempPt1, tempPt2, tempPt3, tempPt4);

                        newBar = new Bar(
                            BarPosition.Vertical,        // 位置
                            BarCutType.Cut90,                // 类型
                            Pt1,
                            tempPt5,
                            _mullionWidthM, ang, TopslopeArea.FrameNormal
                         );
                    }
                    else
                    {
                        newBar = new Bar(
                            BarPosition.Vertical,        // 位置
                            BarCutType.Cut90,                // 类型
                            Pt1,      // Pt1
                            Pt2       // Pt2
                            , _mullionWidthM
                         );
                    }
                }
                else
                {
                    newBar = new Bar(
                            BarPosition.Vertical,        // 位置
                            BarCutType.Cut90,                // 类型
                            Pt1,      // Pt1
                            Pt2       // Pt2
                            , _mullionWidthM
                         );
                }

                // Vertical links use DownList and UpList, skipping bottomBar and topBar as
                // neighbours.
                VBarList.Add(newBar);
                HVBarList.Add(newBar);

                // set min max
                if (_minBar != bottomBar)
                {
                    newBar.DownList.Add(_minBar);
                    _minBar.UpList.Add(newBar);
                }

                if (_maxBar != topBar)
                {
                    newBar.UpList.Add(_maxBar);
                    _maxBar.DownList.Add(newBar);
                }
            }

            // The bar belongs to this frame and is its own element.
            if (newBar != null)
            {
                newBar.OwnFrame = this;
                newBar.OwnElement = newBar;
            }

            // The returned neighbour list keeps both ends, frame side bars included.
            List<CCBase> ccBases = new List<CCBase>();
            ccBases.Add(_minBar);
            ccBases.Add(_maxBar);

            return new BarStruct(newBar, ccBases);
        }

        /// <summary>
        /// Inserts a pane that fills the cell around a world-space point, bounded on all four sides
        /// by the nearest bars GrowGlass finds, and links it to the neighbouring mullions. The
        /// returned list holds the non-null neighbours, frame bars included.
        /// </summary>
        public override CCBaseStruct AddGlass(Vector3 mousePosition)
        {
            Vector2 Pt1 = Vector2.zero;
            Vector2 Pt2 = Vector2.zero;
            // 产生玻璃的坐标

            GrowGlass(ref Pt1, ref Pt2, mousePosition, out Bar left, out Bar right, out Bar up, out Bar down);
            Pt1 = VirtualCCHelper.RoundM(Pt1);
            Pt2 = VirtualCCHelper.RoundM(Pt2);

            Glass ccbase = null;
            // 垂直杆有斜线属性
            if (Math.Abs(leftHeightM - rightHeightM) > VirtualCCHelper.FloatEpsilon)
            {
                // With unequal sides, a pane reaching the top bar's lowest point gets its
                // top-right corner cut to the slope. It uses the same slope line as AddBar,
                // intersected at the pane's right edge Pt2.x, and the pane is built with the
                // angle.
                if (Pt2.y - GetTopLowY() >= -VirtualCCHelper.FloatEpsilon)
                {
                    float ang = 0.0f;

                    Vector2 residue = new Vector2(P1M.x + bewWidthM, P1M.y + rightHeightM) - new Vector2(P1M.x, P1M.y + leftHeightM);
                    Vector2 coordinate = new Vector2(1.0f, 0.0f);
                    ang = VirtualCCHelper.AngleBetween(coordinate, residue);

                    // 上下两斜线的方向和位置
                    float tempAng1 = VirtualCCHelper.ConvertDegreesToRadians(ang);
                    Vector2 tempPt1 = new Vector2(
                        (float)(P1M.x + _frameWidthM / Math.Sin(tempAng1)),
                        (float)(P1M.y + leftHeightM)
                    );
                    Vector2 tempPt2 = new Vector2(
                        (float)(tempPt1.x + Math.Cos(tempAng1)),
                        (float)(tempPt1.y + Math.Sin(tempAng1))
                    );

                    Vector2 tempPt3 = new Vector2(Pt2.x, 1.0f);
                    Vector2 tempPt4 = new Vector2(Pt2.x, 0.0f);
                    Vector2 tempPt5 = VirtualCCHelper.GetIntersection(tempPt1, tempPt2, tempPt3, tempPt4);

                    ccbase = new Glass(Pt1, tempPt5, ang);                   
                }
                else
                {
                    // Panes below the sloped band keep their rectangle.
                    ccbase = new Glass(Pt1, Pt2);
                }
            }
            else
            {
                ccbase = new Glass(Pt1, Pt2);
            }

            // The pane is registered, then linked to mullion neighbours only: a left neighbour
            // adds it to RightList, a right neighbour to LeftList, an upper one to DownList and a
            // lower one to UpList.
            CCBaseList.Add(ccbase);

            //set min max
            if (left != leftBar)
                left.RightList.Add(ccbase);

            if (right != rightBar)
                right.LeftList.Add(ccbase);

            if (up != topBar)
                up.DownList.Add(ccbase);

            if (down != bottomBar)
                down.UpList.Add(ccbase);

            if (ccbase != null)
            {
                ccbase.OwnFrame = this;
                ccbase.OwnElement = ccbase;
            }

            List<CCBase> ccBases = new List<CCBase>();
            if (left != null)
            {
                ccBases.Add(left);
            }
            if (right != null)
            {
                ccBases.Add(right);
            }
            if (up != null)
            {
                ccBases.Add(up);
            }
            if (down != null)
            {
                ccBases.Add(down);
            }
            return new CCBaseStruct(ccbase, ccBases);
        }

        /// <summary>
        /// Finds the span a new bar can take around a world point, defaulting to the frame's side
        /// bars. A horizontal bar is bounded by the nearest vertical mullions left and right that
        /// cross the point's height. A vertical bar is bounded by the nearest horizontal mullions
        /// below and above that cross its x. The bar is one mullion width thick, centred on the
        /// point.
        /// </summary>
        public override void GrowBar(ref Vector2 _barP1, ref Vector2 _barP2,
            out Bar minBar, out Bar maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            Vector3 worldPos = mousePosition;
            if (_barType == LineBarType.Horizental)
            {
                // The search starts from the frame's inner edges, X offsets included. With P1M.x
                // 0, frame width 0.06 and offset 0, x1Max starts at 0.06.
                float x1Max = P1M.x + _frameWidthM + LeftXOffsetM;
                float x2Min = P1M.x + bewWidthM - _frameWidthM - RightXOffsetM;

                Bar _attachLeftBar = leftBar;
                Bar _attachRightBar = rightBar;

                // Only vertical bars spanning the point's y are candidates. Among bars whose right
                // edge is left of the point, the greatest right edge sets x1Max. Among bars whose
                // right edge is right of the point, the smallest left edge sets x2Min.
                VBarList.ForEach(x =>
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

                //位移一点画图时候才不会錯
                _barP1.y = worldPos.y - (_mullionWidthM * 0.5f);
                _barP2.y = worldPos.y + (_mullionWidthM * 0.5f);

                // With AutoAdsorptive on, the y snaps to the nearest existing horizontal bar whose
                // object y is closer than BarAdsorptiveValue. Ties keep list order because OrderBy
                // is stable.
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    Bar _attachBar = HBarList.Where(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue)
                        .OrderBy(x => Math.Abs(x.AttachObject.transform.position.y - worldPos.y)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        _barP1.y = _attachBar.AttachObject.transform.position.y - (_mullionWidthM * 0.5f);
                        _barP2.y = _attachBar.AttachObject.transform.position.y + (_mullionWidthM * 0.5f);
                    }
                }

                minBar = _attachLeftBar;
                maxBar = _attachRightBar;
            }
            else if (_barType == LineBarType.Vertical)
            {
                // Vertical bars start between the bottom inner edge and MaxHeight minus a frame
                // width, so under a slope the span reaches the taller side and AddBar trims it.
                float y1Max = P1M.y + _frameWidthM;
                float y2Min = P1M.y + MaxHeight - _frameWidthM;

                Bar _attachBottomBar = bottomBar;
                Bar _attachTopBar = topBar;

                // Mirror of the horizontal search on y, using horizontal bars that cross the
                // point's x.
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

                //位移一点画图时候才不会錯
                _barP1.x = worldPos.x - (_mullionWidthM * 0.5f);
                _barP2.x = worldPos.x + (_mullionWidthM * 0.5f);

                // With AutoAdsorptive on, the x snaps to the nearest vertical bar in the same way.
                if (VirtualCCHelper.AutoAdsorptive)
                {
                    Bar _attachBar = VBarList.Where(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue)
                        .OrderBy(x => Math.Abs(x.AttachObject.transform.position.x - worldPos.x)).ToList().FirstOrDefault();
                    if (_attachBar != null)
                    {
                        _barP1.x = _attachBar.AttachObject.transform.position.x - (_mullionWidthM * 0.5f);
                        _barP2.x = _attachBar.AttachObject.transform.position.x + (_mullionWidthM * 0.5f);
                    }
                }

                minBar = _attachBottomBar;
                maxBar = _attachTopBar;
            }
            else
            {
                // Other bar types: the x limits come from all vertical bars left or right of the
                // point, whatever their height. The search starts from the inner frame edges
                // without X offsets, with the right edge taken from P2M.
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

                //位移一点画图时候才不会錯
                _barP1.y = worldPos.y - (_mullionWidthM * 0.5f);
                _barP2.y = worldPos.y + (_mullionWidthM * 0.5f);

                minBar = _attachLeftBar;
                maxBar = _attachRightBar;
            }
        }

        /// <summary>
        /// Finds the pane rectangle around a world point. The x limits come from the nearest
        /// vertical mullions on each side, and the y limits from the nearest horizontal mullions
        /// below and above. They default to the frame's inner edges and the top bar's lowest point.
        /// </summary>
        public override void GrowGlass(ref Vector2 _barP1, ref Vector2 _barP2,
            Vector3 mousePosition,
            out Bar leftObj, out Bar rightObj, out Bar upObj, out Bar downObj)
        {
            Vector3 worldPos = mousePosition;
            float x1Max = P1M.x + _frameWidthM + LeftXOffsetM;
            float x2Min = P2M.x - _frameWidthM - RightXOffsetM;

            Bar tempLeft = leftBar;
            Bar tempRight = rightBar;
            Bar tempUp = topBar;
            Bar tempDown = bottomBar;

            VBarList.ForEach(x =>
            {
                // A vertical bar bounds the pane if it spans the point's y, or if the point and
                // the bar's top both lie in the sloped band at or above P1M.y + MinHeight.
                if ((x.P1M.y < worldPos.y && x.P2M.y > worldPos.y) ||
                    (worldPos.y >= MinHeight + P1M.y && x.P2M.y >= MinHeight + P1M.y))
                {
                    if (x.P2M.x < worldPos.x)
                    {
                        if (x.P2M.x > x1Max)
                        {
                            x1Max = x.P2M.x;
                            tempLeft = x;
                        }
                    }

                    if (x.P2M.x > worldPos.x)
                    {
                        if (x.P1M.x < x2Min)
                        {
                            x2Min = x.P1M.x;
                            tempRight = x;
                        }
                    }
                }
            });

            _barP1.x = x1Max;
            _barP2.x = x2Min;

            // The top limit starts at GetTopLowY, so a pane with no horizontal bar above stops
            // there, and AddGlass then lifts its top corner to the slope.
            float y1Max = P1M.y + _frameWidthM;
            float y2Min = GetTopLowY();

            // Among horizontal bars crossing the point's x, the highest one below sets the bottom
            // limit and the lowest one above sets the top limit.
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
                                tempDown = x;
                            }
                        }

                        if (x.P2M.y > worldPos.y)
                        {
                            if (x.P1M.y < y2Min)
                            {
                                y2Min = x.P1M.y;
                                tempUp = x;
                            }
                        }
                    }
                }
            });

            _barP1.y = y1Max;
            _barP2.y = y2Min;

            leftObj = tempLeft;
            rightObj = tempRight;
            upObj = tempUp;
            downObj = tempDown;
        }

        /// <summary>
        /// Lower of the y values of topBar's vertices 0 and 2, each offset by CenterPtM3. It is the
        /// ceiling for horizontal bars and panes.
        /// </summary>
        private float GetTopLowY()
        {
            return Math.Min((topBar.Vertices[0] + topBar.CenterPtM3).y,
                (topBar.Vertices[2] + topBar.CenterPtM3).y);
        }
        #endregion
    }
}
