/*
 * Builds the geometry of a window frame whose top is a circular arc, with a second, smaller arc
 * inside it. The band between the two arcs is split into equal segments of glass by slanted
 * dividing bars. CalFrame drives everything: it picks the cut type, finds where the side frame
 * bars meet the arc's inner edge (GetTopslope), builds the four frame bars, then the fixed inner
 * bars, then the dividers and glass of the band. Positions are in metres from the corner P1M;
 * HeightM is the height of the straight part and ArcHeightM the rise of the arc above it. The
 * slope and offset fields are written by earlier steps and read by later ones, so the call order
 * inside CalFrame matters.
 */
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public partial class FrameCAS : Frame
    {
        /// <summary>
        /// 米
        /// </summary>
        protected float _arcHeightM = 0.4f;
        /// <summary>
        /// 米
        /// </summary>
        protected float _arcHeightMPre;

        /// <summary>
        /// Inner arc bar, drawn with the mullion width; its chord ends sit arcInSFrameDis in from
        /// each side and inArcOutYOffset above HeightM.
        /// </summary>
        private ArcBar arcInBar;

        /// <summary>
        /// Vertical bar under the left end of the inner arc, rising from the top of the bottom
        /// frame bar to the inner arc's chord; inRightBar mirrors it.
        /// </summary>
        private Bar inLeftBar;

        private Bar inRightBar;

        /// <summary>
        /// Short bar joining the inner top corner of the left frame bar to the left end of the
        /// inner arc; inRightTopBar mirrors it on the right.
        /// </summary>
        private Bar inLeftTopBar;

        private Bar inRightTopBar;

        /// <summary>
        /// 圆弧外上偏移
        /// </summary>
        private float inArcOutYOffset;
        /// <summary>
        /// 圆弧内上偏移
        /// </summary>
        private float inArcInYOffset;

        /// <summary>
        /// Vertical distance in metres from the outer arc's apex down to the inner arc's apex;
        /// InitArcFixedBar and InitArcOutIn both subtract it from the outer apex height.
        /// </summary>
        private float arcInSDisM = 0.4f;
        /// <summary>
        /// 圆弧区域横梁间距
        /// </summary>
        private float arcInSDisMPre = 0.4f;

        /// <summary>
        /// Horizontal distance in metres from P1M.x, and from the right outer edge, to the inner
        /// arc's ends and the outer faces of the inner vertical bars.
        /// </summary>
        private float arcInSFrameDis = 0.4f;
        /// <summary>
        /// 圆弧区域横梁距框间距
        /// </summary>
        private float arcInSFrameDisPre = 0.4f;

        /// <summary>
        /// Heights above HeightM where the inner faces of the side frame bars meet the inner edge
        /// of the outer arc, written by GetTopslope.
        /// </summary>
        private float outLeftOffset;
        private float outRightOffset;
        /// <summary>
        /// Top-cut angles in degrees of the outer left and right frame bars, written by GetTopslope
        /// before those bars are built.
        /// </summary>
        private float outLeftTopslope;
        private float outRightTopslope;
        /// <summary>
        /// Top-cut angles of the inner vertical bars; they are passed to the Bar constructors in
        /// InitArcFixedBar, so they must hold values before it runs.
        /// </summary>
        private float inLeftTopslope;
        private float inRightTopslope;

        /// <summary>
        /// Top-cut angles of the two short inner top bars, also read by InitArcFixedBar.
        /// </summary>
        private float leftTopTopslope;
        private float rightTopTopslope;

        /// <summary>
        /// Number of glass panes in the band between the arcs; InitArcOutIn builds one fewer
        /// dividing bar than this.
        /// </summary>
        private int uniformCount = 3;

        private int uniformCountPre = 3;

        private float leftTopMinYPre;
        private float rightTopMinYPre;
        private float inTopMinYPre;

        /// <summary>
        /// 圆弧区域变梁
        /// </summary>
        public List<Bar> InFrameVariableBarList;
        /// <summary>
        /// 圆弧区域横梁
        /// </summary>
        public List<Bar> InFrameFixedBarList;

        /// <summary>
        /// 圆弧区域玻璃
        /// </summary>
        public List<Glass> InFrameVariableGlassList;

        /// <summary>
        /// Created empty in the constructor.
        /// </summary>
        public List<Bar> HBarListCASLeft;
        public List<Bar> VBarListCASLeft;
        public List<Bar> HVBarListCASLeft;
        public List<CCBase> CCBaseListCASLeft;

        public List<Bar> HBarListCASRight;
        public List<Bar> VBarListCASRight;
        public List<Bar> HVBarListCASRight;
        public List<CCBase> CCBaseListCASRight;


        /// <summary>
        /// Sets the default arc rise from the frame width and creates every list empty; the bars
        /// themselves are built later by CalFrame.
        /// </summary>
        public FrameCAS(FrameParameter frameParameter, BarJoinType _barJoinType)
            : base(frameParameter, _barJoinType)
        {
            TypeName = "FrameCAS";

            // The default arc rise is 20% of the frame width: WidthMM 2000 gives 2000 × 0.001 ×
            // 0.2 = 0.4 m, replacing the field initialiser.
            _arcHeightM = frameParameter.WidthMM * 0.001f * 0.2f;
            InFrameVariableBarList = new List<Bar>();
            InFrameFixedBarList = new List<Bar>();
            InFrameVariableGlassList = new List<Glass>();

            HBarListCASLeft = new List<Bar>();
            VBarListCASLeft = new List<Bar>();
            HVBarListCASLeft = new List<Bar>();
            CCBaseListCASLeft = new List<CCBase>();


            HBarListCASRight = new List<Bar>();
            VBarListCASRight = new List<Bar>();
            HVBarListCASRight = new List<Bar>();
            CCBaseListCASRight = new List<CCBase>();
        }

        /// <summary>
        /// 圆弧的高（米）
        /// </summary>
        public float ArcHeightM
        {
            get => _arcHeightM;
            set => _arcHeightM = value;
        }

        /// <summary>
        /// 圆弧的高（毫米）
        /// </summary>
        public float ArcHeightMM
        {
            // Reading multiplies metres by 1000 and rounds with RoundMM; writing scales back to
            // metres and rounds with RoundM, so the stored value is the rounded one.
            get => VirtualCCHelper.RoundMM(_arcHeightM * 1000);
            set => _arcHeightM = VirtualCCHelper.RoundM(value * 0.001f);
        }

        /// <summary>
        /// 圆弧的高（米）上一个状态
        /// </summary>
        public float ArcHeightMPre
        {
            get => _arcHeightMPre;
            set => _arcHeightMPre = value;
        }

        /// <summary>
        /// The displayed width is the frame width alone, since the arc adds no width.
        /// </summary>
        public override float KShowWidth
        {
            get
            {
                return WidthM;
            }
        }

        public override float KShowHeight
        {
            get
            {
                // The displayed height adds the arc's rise to the straight height, e.g. 1.5 m +
                // 0.4 m shows as 1.9 m.
                return HeightM + ArcHeightM;
            }
        }

        /// <summary>
        /// 圆弧的高（毫米）上一个状态
        /// </summary>
        public float ArcHeightMMPre
        {
            // Same rounding as ArcHeightMM, applied to the previous-state value.
            get => VirtualCCHelper.RoundMM(_arcHeightMPre * 1000);
            set => _arcHeightMPre = VirtualCCHelper.RoundM(value * 0.001f);
        }

        /// <summary>
        /// 小圆弧
        /// </summary>
        public ArcBar ArcInBar { get => arcInBar; set => arcInBar = value; }

        /// <summary>
        /// 左边横梁
        /// </summary>
        public Bar InLeftBar { get => inLeftBar; set => inLeftBar = value; }

        /// <summary>
        /// 右边横梁
        /// </summary>
        public Bar InRightBar { get => inRightBar; set => inRightBar = value; }

        /// <summary>
        /// 圆弧区域横梁间距（米，小区域）
        /// </summary>
        public float ArcInSDisM { get => arcInSDisM; set => arcInSDisM = value; }
        /// <summary>
        /// 圆弧区域横梁间距（毫米，小区域）
        /// </summary>
        public float ArcInSDisMM { get => arcInSDisM * 1000; set => arcInSDisM = value * 0.001f; }

        /// <summary>
        /// 圆弧区域横梁距框间距（米，小区域）
        /// </summary>
        public float ArcInSFrameDisM { get => arcInSFrameDis; set => arcInSFrameDis = value; }

        /// <summary>
        /// 圆弧区域横梁距框间距（毫米，小区域）
        /// </summary>
        public float ArcInSFrameDisMM { get => arcInSFrameDis * 1000; set => arcInSFrameDis = value * 0.001f; }

        /// <summary>
        /// 圆弧区域横梁间距（米，小区域）
        /// </summary>
        public float ArcInSDisMPre { get => arcInSDisMPre; set => arcInSDisMPre = value; }
        /// <summary>
        /// 圆弧区域横梁间距（毫米，小区域）
        /// </summary>
        public float ArcInSDisMMPre { get => arcInSDisMPre * 1000; set => arcInSDisMPre = value * 0.001f; }

        /// <summary>
        /// 圆弧区域横梁距框间距（米，小区域）
        /// </summary>
        public float ArcInSFrameDisMPre { get => arcInSFrameDisPre; set => arcInSFrameDisPre = value; }
        /// <summary>
        /// 圆弧区域横梁距框间距（毫米，小区域）
        /// </summary>
        public float ArcInSFrameDisMMPre { get => arcInSFrameDisPre * 1000; set => arcInSFrameDisPre = value * 0.001f; }

        /// <summary>
        /// 弧区域分隔数量
        /// </summary>
        public int UniformCount
        {
            get => uniformCount;
            set
            {
                // Zero and negative values are ignored and the old count kept, which keeps the
                // divisor used in InitArcOutIn positive.
                if (value > 0)
                {
                    uniformCount = value;
                }
            }
        }

        /// <summary>
        /// 弧区域分隔数量
        /// </summary>
        public int UniformCountPre
        {
            get => uniformCountPre;
            set
            {
                // Same guard as UniformCount: values of zero or below leave the previous count
                // unchanged.
                if (value > 0)
                {
                    uniformCountPre = value;
                }
            }
        }

        /// <summary>
        /// 左上 横梁
        /// </summary>
        public Bar InLeftTopBar { get => inLeftTopBar; set => inLeftTopBar = value; }
        /// <summary>
        /// 右上 横梁
        /// </summary>
        public Bar InRightTopBar { get => inRightTopBar; set => inRightTopBar = value; }

        /// <summary>
        /// 左梁顶斜
        /// </summary>
        public float LeftTopTopslope { get => leftTopTopslope; set => leftTopTopslope = value; }
        /// <summary>
        /// 右梁顶斜
        /// </summary>
        public float RightTopTopslope { get => rightTopTopslope; set => rightTopTopslope = value; }


        /// <summary>
        /// Builds the outer frame, the fixed inner bars, the band's dividers and glass, the
        /// dimension labels and, when shown, the wall.
        /// </summary>
        public override void CalFrame()
        {
            // Cut45 is the default; StraightH and StraightR switch the straight frame bars to
            // square 90° cuts.
            var cutType = BarCutType.Cut45;
            if (BarJoinType == BarJoinType.Straight45)
            {
                cutType = BarCutType.Cut45;
            }
            else if (BarJoinType == BarJoinType.StraightH)
            {
                cutType = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.StraightR)
            {
                cutType = BarCutType.Cut90;
            }

            var fwM = _frameWidthM;
            // GetTopslope must run before the side bars are built, because they take
            // outLeftTopslope and outRightTopslope as their top cut angles.
            GetTopslope();

            if (cutType == BarCutType.Cut45 || cutType == BarCutType.Cut90)
            {
                // Side bars run the straight height HeightM with frame width fwM; the arc top bar
                // spans the whole width at height HeightM with rise _arcHeightM; the bottom bar
                // spans the whole width.
                leftBar = new Bar(BarPosition.Left, cutType,
                    P1M, new Vector2(P1M.x + fwM, P1M.y + HeightM),
                    fwM, outLeftTopslope, TopslopeArea.FrameCA);
                rightBar = new Bar(BarPosition.Right, cutType,
                    new Vector2(P1M.x + WidthM - fwM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM),
                    fwM, outRightTopslope, TopslopeArea.FrameCA);
                topBar = new ArcBar(BarPosition.Top, ArcBarType.Vertical, new Vector2(P1M.x, P1M.y + HeightM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), fwM, _arcHeightM);
                bottomBar = new Bar(BarPosition.Bottom, cutType, P1M, new Vector2(P1M.x + WidthM, P1M.y + fwM), fwM);
            }
            // The four bars are appended to FrameBarList, and each is tagged with this frame as
            // its owner.
            FrameBarList.Add(leftBar);
            FrameBarList.Add(rightBar);
            FrameBarList.Add(topBar);
            FrameBarList.Add(bottomBar);
            FrameBarList.ForEach(x => x.OwnElement = this);

            // These three helpers receive the arc top bar and run before InitArcFixedBar, which
            // reads inArcOutYOffset and the inner top-cut angles from fields.
            GetLeftRightTopTopslope(topBar as ArcBar);
            GetArcYOffset(topBar as ArcBar);
            GetArcTopslope(topBar as ArcBar);

            // Fixed inner bars come first; InitArcOutIn then fills the band between the outer
            // arc's inner edge (outLeftOffset at the sides) and the inner arc (inArcOutYOffset at
            // its ends).
            InitArcFixedBar();
            InitArcOutIn(outLeftOffset, inArcOutYOffset);

            // Level-3 dimension labels spanning P1M to P2M, one below the frame and one on its
            // right side.
            hDownInfoLabel = new InfoLabel(P1M, P2M, InfoLabelType.Level3, InfoLabelDirection.HorizentalDown);
            vRightInfoLabel = new InfoLabel(P1M, P2M, InfoLabelType.Level3, InfoLabelDirection.VerticalRight);

            if (wallShow)
            {
                // The brick wall runs from the origin to the frame's right edge at the height of
                // P1M.
                brickWall = new BrickWall(Vector2.zero, new Vector2(P2M.x, P1M.y));
            }
        }

        /// <summary>
        /// 初始化圆弧区横梁
        /// </summary>
        private void InitArcFixedBar()
        {
            // The inner arc's rise is the outer apex height minus arcInSDisM minus the chord
            // height, i.e. _arcHeightM - arcInSDisM - inArcOutYOffset; with rise 0.6, arcInSDisM
            // 0.2 and offset 0.1, the inner rise is 0.3 and its apex sits 0.4 above HeightM.
            arcInBar = new ArcBar(BarPosition.Top, ArcBarType.Vertical,
                    new Vector2(P1M.x + arcInSFrameDis, P1M.y + HeightM + inArcOutYOffset),
                    new Vector2(P1M.x + WidthM - arcInSFrameDis, P1M.y + HeightM + inArcOutYOffset),
                    _mullionWidthM, P1M.y + _arcHeightM + HeightM - arcInSDisM - (P1M.y + HeightM + inArcOutYOffset));

            // Inner vertical bars start on top of the bottom frame bar (P1M.y plus the frame
            // width) and stop at the inner arc's chord, each with its outer face arcInSFrameDis
            // from the frame's outer edge.
            inLeftBar = new Bar(BarPosition.Left, BarCutType.Cut90,
                new Vector2(P1M.x + arcInSFrameDis, P1M.y + _frameWidthM), new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, P1M.y + HeightM + inArcOutYOffset),
                _mullionWidthM, inLeftTopslope, TopslopeArea.FrameCA);

            inRightBar = new Bar(BarPosition.Right, BarCutType.Cut90,
                new Vector2(P1M.x + WidthM - _mullionWidthM - arcInSFrameDis, P1M.y + _frameWidthM), new Vector2(P1M.x + WidthM - arcInSFrameDis, P1M.y + HeightM + inArcOutYOffset),
                _mullionWidthM, inRightTopslope, TopslopeArea.FrameCA);

            // Each top bar runs from the outer frame's inner top corner (one frame width in,
            // outLeftOffset above HeightM) to an inner arc end, so it slopes whenever the two
            // heights differ.
            inLeftTopBar = new Bar(BarPosition.Top, BarCutType.Cut90,
                new Vector2(P1M.x + _frameWidthM, P1M.y + HeightM + outLeftOffset),
                new Vector2(P1M.x + arcInSFrameDis, P1M.y + HeightM + inArcOutYOffset),
                _mullionWidthM, leftTopTopslope, TopslopeArea.FrameCAS);
            inRightTopBar = new Bar(BarPosition.Top, BarCutType.Cut90,
                new Vector2(P1M.x + WidthM - arcInSFrameDis, P1M.y + HeightM + inArcOutYOffset),
                new Vector2(P1M.x + WidthM - _frameWidthM, P1M.y + HeightM + outLeftOffset),
                _mullionWidthM, rightTopTopslope, TopslopeArea.FrameCAS);
            // The five fixed bars are appended and tagged with this frame as owner.
            InFrameFixedBarList.Add(arcInBar);
            InFrameFixedBarList.Add(inLeftBar);
            InFrameFixedBarList.Add(inRightBar);
            InFrameFixedBarList.Add(inLeftTopBar);
            InFrameFixedBarList.Add(inRightTopBar);
            InFrameFixedBarList.ForEach(x => x.OwnElement = this);
        }

        /// <summary>
        /// 初始化上弧区域可变横梁和玻璃
        /// </summary>
        /// <param name="_leftInOffset">左上内部位置的偏移值</param>
        /// <param name="_inArcYOffset">小弧区偏移值</param>
        private void InitArcOutIn(float _leftInOffset, float _inArcYOffset)
        {
            /**
             * (0.1,1.8)-----------------------------------d--------(7.9,1.8)
             *          -                                            -
             *           -                                          g
             *            -                                        -
             *             -                   n                  -
             *              b-----------------*--------------------e
             *              -|                                     |
             *             - |                                     |
             *            -  |                                     |
             *           -   |                                     |
             *          -    |                                     |
             *        j------p                                     m
             *          -    |                                     |
             *           -   |                                   -
             *            -  |                                  -
             *             - |                                 -
             *              a|-----------------------c---------f (7.9,1.8)
             *               P1(0.1,0)
             *      ,         ,                   ,            ,
             *      W1       W2                  W3           W4
             * 
             */

            if (this.InFrameVariableBarList.Count > 0 || InFrameVariableGlassList.Count > 0)
            {
                // Returns without building anything if either list already has entries, so the
                // dividers and glass are only built into empty lists; a rebuild needs both lists
                // emptied first.
                return;
            }
            // a and d are where the outer arc's inner edge meets the side frame bars; g is that
            // inner edge at mid-width, one frame width below the apex.
            var a = new Vector2(P1M.x + _frameWidthM, P1M.y + HeightM + _leftInOffset);
            var d = new Vector2(P1M.x + WidthM - _frameWidthM, P1M.y + HeightM + _leftInOffset);
            var g = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + ArcHeightM - _frameWidthM);
            // j and m are the inner arc's chord ends and p its apex; the inner arc is treated as
            // concentric with the outer one, with its radius measured from the outer centre to p.
            var j = new Vector2(P1M.x + arcInSFrameDis, P1M.y + HeightM + _inArcYOffset);
            var m = new Vector2(P1M.x + WidthM - arcInSFrameDis, P1M.y + HeightM + _inArcYOffset);
            var p = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + ArcHeightM - arcInSDisM);

            // The centre is found from the circle through a, d and g; arcOutR is its radius.
            var arcOutC = VirtualCCHelper.GetArcCenterPt(a, d, g);
            var arcOutR = Vector2.Distance(arcOutC, g);
            var arcInR = Vector2.Distance(arcOutC, p);

            // Angles are in degrees from the +x axis around arcOutC. The outer span a–d and the
            // inner span j–m are each cut into uniformCount equal steps; the steps differ because
            // j and m are inset by arcInSFrameDis rather than by the frame width.
            var oa = new Vector2(1, 0);
            var o_ag1 = VirtualCCHelper.AngleBetween(oa, a - arcOutC);
            var o_sd2 = VirtualCCHelper.AngleBetween(oa, d - arcOutC);
            var agd = Math.Abs(o_ag1 - o_sd2);
            var unit = agd / uniformCount;

            var o_ag3 = VirtualCCHelper.AngleBetween(oa, j - arcOutC);
            var o_sd4 = VirtualCCHelper.AngleBetween(oa, m - arcOutC);
            var ybmjc = Math.Abs(o_ag3 - o_sd4);
            var Tunit = ybmjc / uniformCount;

            // Builds uniformCount - 1 dividers, stepping from d's angle towards a's; divider i
            // joins the outer point i·unit past d to the inner point i·Tunit past m. For example,
            // uniformCount 3 puts dividers at one and two thirds of each span, so they are not
            // exactly radial.
            for (int i = 1; i < uniformCount; i++)
            {
                var radianOut = VirtualCCHelper.ConvertDegreesToRadians(o_sd2 + i * unit);
                var outPt = new Vector2((float)(arcOutR * Math.Cos(radianOut)), (float)(arcOutR * Math.Sin(radianOut))) + arcOutC;
                var radianIn = VirtualCCHelper.ConvertDegreesToRadians(o_sd4 + i * Tunit);
                var inPt = new Vector2((float)(arcInR * Math.Cos(radianIn)), (float)(arcInR * Math.Sin(radianIn))) + arcOutC;

                //新建copy梁弧的可变梁
                var vertexs = new List<Vector3>();
                // GetAnyBarPt turns the centre line into four corners: 0 and 1 on the outer
                // circle, 2 and 3 on the inner circle, one on each side of the centre line.
                var barStruct = GetAnyBarPt(arcOutC, arcOutR, arcInR, outPt, inPt);
                //0
                vertexs.Add(new Vector3(barStruct.inLeftPt.x, barStruct.inLeftPt.y));
                //1
                vertexs.Add(new Vector3(barStruct.outLeftPt.x, barStruct.outLeftPt.y));
                //2
                vertexs.Add(new Vector3(barStruct.inRightPt.x, barStruct.inRightPt.y));
                //3  
                vertexs.Add(new Vector3(barStruct.outRightPt.x, barStruct.outRightPt.y));

                var bar = new Bar(BarPosition.FrameCASAny, outPt, inPt, _mullionWidthM, vertexs);

                InFrameVariableBarList.Add(bar);
            }
            // Builds one pane per segment, from the leftmost (i = uniformCount) to the rightmost
            // (i = 1). Divider i bounds a pane on its left and divider i - 1 on its right, with
            // a/j and d/m at the ends; lPoint and rPoint lie on the inner circle, lPoint2 and
            // rPoint2 on the outer.
            for (int i = uniformCount; i > 0; i--)
            {
                Vector2 lPoint; Vector2 rPoint; Vector2 lPoint2; Vector2 rPoint2;
                // With a single pane there are no dividers, so the pane fills the whole band
                // between a/j and d/m.
                if (uniformCount == 1) //只有一个的时候（还有一个特殊情况，就是i=1的时候）
                {
                    lPoint = j; lPoint2 = a;
                    rPoint = m; rPoint2 = d;
                }
                else if (i == uniformCount) //最左边
                {
                    // For the leftmost pane, the right boundary is divider i - 1's negative-normal
                    // edge, corners 0 and 2 of that bar.
                    lPoint = j; lPoint2 = a;
                    var x_sd4 = VirtualCCHelper.ConvertDegreesToRadians(o_sd2 + (i - 1) * unit);
                    var tempOutPt = new Vector2((float)(arcOutR * Math.Cos(x_sd4)), (float)(arcOutR * Math.Sin(x_sd4))) + arcOutC;
                    var x_kp3 = VirtualCCHelper.ConvertDegreesToRadians(o_sd4 + (i - 1) * Tunit);
                    var tempInPt = new Vector2((float)(arcInR * Math.Cos(x_kp3)), (float)(arcInR * Math.Sin(x_kp3))) + arcOutC;

                    AnyBarStruct tempBarStruct = GetAnyBarPt(arcOutC, arcOutR, arcInR, tempOutPt, tempInPt);
                    rPoint = tempBarStruct.inRightPt;
                    rPoint2 = tempBarStruct.inLeftPt;
                }
                else if (i == 1) //最右边
                {
                    // For the rightmost pane, the left boundary is divider 1's positive-normal
                    // edge, corners 1 and 3.
                    var x_kj4 = VirtualCCHelper.ConvertDegreesToRadians(o_sd2 + i * unit);
                    var tempOutPt = new Vector2((float)(arcOutR * Math.Cos(x_kj4)), (float)(arcOutR * Math.Sin(x_kj4))) + arcOutC;
                    var x_np4 = VirtualCCHelper.ConvertDegreesToRadians(o_sd4 + i * Tunit);
                    var tempInPt = new Vector2((float)(arcInR * Math.Cos(x_np4)), (float)(arcInR * Math.Sin(x_np4))) + arcOutC;
                    AnyBarStruct tempBarStruct = GetAnyBarPt(arcOutC, arcOutR, arcInR, tempOutPt, tempInPt);
                    lPoint = tempBarStruct.outRightPt; lPoint2 = tempBarStruct.outLeftPt;
                    rPoint = m; rPoint2 = d;
                }
                else //中间的
                {
                    // A middle pane takes divider i's positive-normal edge on its left and divider
                    // i - 1's negative-normal edge on its right.
                    var x_kj5 = VirtualCCHelper.ConvertDegreesToRadians(o_sd2 + i * unit);
                    var tempOutPt1 = new Vector2((float)(arcOutR * Math.Cos(x_kj5)), (float)(arcOutR * Math.Sin(x_kj5))) + arcOutC;
                    var x_np5 = VirtualCCHelper.ConvertDegreesToRadians(o_sd4 + i * Tunit);
                    var tempInPt = new Vector2((float)(arcInR * Math.Cos(x_np5)), (float)(arcInR * Math.Sin(x_np5))) + arcOutC;
                    AnyBarStruct tempBarStruct = GetAnyBarPt(arcOutC, arcOutR, arcInR, tempOutPt1, tempInPt);
                    lPoint = tempBarStruct.outRightPt; lPoint2 = tempBarStruct.outLeftPt;

                    var x_sp = VirtualCCHelper.ConvertDegreesToRadians(o_sd2 + (i - 1) * unit);
                    var tempOutPt = new Vector2((float)(arcOutR * Math.Cos(x_sp)), (float)(arcOutR * Math.Sin(x_sp))) + arcOutC;
                    var x_bp = VirtualCCHelper.ConvertDegreesToRadians(o_sd4 + (i - 1) * Tunit);
                    var tempInPtB = new Vector2((float)(arcInR * Math.Cos(x_bp)), (float)(arcInR * Math.Sin(x_bp))) + arcOutC;
                    AnyBarStruct tempBarStructB = GetAnyBarPt(arcOutC, arcOutR, arcInR, tempOutPt, tempInPtB);
                    rPoint = tempBarStructB.inRightPt;
                    rPoint2 = tempBarStructB.inLeftPt;
                }
                // Each pane's curved top and bottom are approximated by 10 straight slices.
                var uniformCountVbl = 10;
                // The outer angles run from rPoint2 to lPoint2 and the inner angles from rPoint to
                // lPoint; each span is split into 10 steps.
                var o_df = VirtualCCHelper.AngleBetween(oa, lPoint2 - arcOutC);
                var o_tm = VirtualCCHelper.AngleBetween(oa, rPoint2 - arcOutC);
                var dftm = Math.Abs(o_df - o_tm);
                var unit2 = dftm / uniformCountVbl; //上面选的点的unit

                var o_hz = VirtualCCHelper.AngleBetween(oa, lPoint - arcOutC);
                var o_pl = VirtualCCHelper.AngleBetween(oa, rPoint - arcOutC);
                var hzpl = Math.Abs(o_hz - o_pl);
                var unit3 = hzpl / uniformCountVbl; //下面选的点的

                float tempStartRadian; float tempEndRadian; float tempStartRadian2; float tempEndRadian2; //临时变量
                List<Vector2> pts = new List<Vector2>(); //玻璃区域的顶点数据
                Vector2 glassStartPt; Vector2 endStartPt; Vector2 glassEndPt; Vector2 endEndPt;
                // Walks k from 10 down to 1; o_tm + 10·unit2 equals o_df when the left angle is
                // the larger. Each slice adds four points (inner start, outer start, inner end,
                // outer end), so each pane gets 40 points.
                for (int k = uniformCountVbl; k > 0; k--)
                {
                    tempEndRadian = VirtualCCHelper.ConvertDegreesToRadians(o_tm + k * unit2);
                    tempStartRadian = VirtualCCHelper.ConvertDegreesToRadians(o_tm + (k - 1) * unit2);

                    tempEndRadian2 = VirtualCCHelper.ConvertDegreesToRadians(o_pl + k * unit3);
                    tempStartRadian2 = VirtualCCHelper.ConvertDegreesToRadians(o_pl + (k - 1) * unit3);

                    glassStartPt = new Vector2((float)(arcOutR * Math.Cos(tempEndRadian)), (float)(arcOutR * Math.Sin(tempEndRadian))) + arcOutC;//外起点
                    endStartPt = new Vector2((float)(arcInR * Math.Cos(tempEndRadian2)), (float)(arcInR * Math.Sin(tempEndRadian2))) + arcOutC;//内起点
                    glassEndPt = new Vector2((float)(arcOutR * Math.Cos(tempStartRadian)), (float)(arcOutR * Math.Sin(tempStartRadian))) + arcOutC;//外终点
                    endEndPt = new Vector2((float)(arcInR * Math.Cos(tempStartRadian2)), (float)(arcInR * Math.Sin(tempStartRadian2))) + arcOutC;//内终点
                    pts.Add(endStartPt);//0 内起点
                    pts.Add(glassStartPt);//1 外起点
                    pts.Add(endEndPt);//2 内终点
                    pts.Add(glassEndPt);//3 外终点
                }
                // The pane's glass is built from the accumulated slice points.
                Glass glass1 = new Glass(pts);
                InFrameVariableGlassList.Add(glass1);
            }
        }

        /// <summary>
        /// 曲线梁计算辅助函数
        /// </summary>
        /// <param name="centerPt">圆心</param>
        /// <param name="outRadius">大圆半径</param>
        /// <param name="inRadius">小圆半径</param>
        /// <param name="outPt">大圆圆弧上的一点</param>
        /// <param name="inPt">小圆圆弧上的一点</param>
        /// <returns></returns>
        private AnyBarStruct GetAnyBarPt(Vector2 centerPt, float outRadius, float inRadius, Vector2 outPt, Vector2 inPt)
        {
            // Offsets the centre line outPt–inPt by half the mullion width along its normal in
            // both directions to get the bar's two edge lines.
            Line lineData = new Line(outPt, inPt);
            UnitPoint outlineData1 = new UnitPoint(outPt);
            UnitPoint inlineData1 = new UnitPoint(inPt);

            UnitPoint outlineData3 = outlineData1.Move(-lineData.Normal * _mullionWidthM * 0.5);//内侧边线终点
            UnitPoint outlineData4 = outlineData1.Move(lineData.Normal * _mullionWidthM * 0.5);//外侧边线终点
            UnitPoint inlineData3 = inlineData1.Move(-lineData.Normal * _mullionWidthM * 0.5);//内侧终点
            UnitPoint inlineData4 = inlineData1.Move(lineData.Normal * _mullionWidthM * 0.5);//外侧终点

            // Each edge line is stretched 100 times its length in both directions, so the segment
            // passed to LineInterCircle reaches far past both circles.
            Vector2 puu1 = new Vector2((float)outlineData3.X, (float)outlineData3.Y) + 100 * (new Vector2((float)outlineData3.X, (float)outlineData3.Y) - new Vector2((float)inlineData3.X, (float)inlineData3.Y));//内侧边线起点
            Vector2 pud1 = new Vector2((float)outlineData3.X, (float)outlineData3.Y) - 100 * (new Vector2((float)outlineData3.X, (float)outlineData3.Y) - new Vector2((float)inlineData3.X, (float)inlineData3.Y));//内侧边线终点
            Vector2 pdu1 = new Vector2((float)outlineData4.X, (float)outlineData4.Y) + 100 * (new Vector2((float)outlineData4.X, (float)outlineData4.Y) - new Vector2((float)inlineData4.X, (float)inlineData4.Y));//外侧边线起点
            Vector2 pdd1 = new Vector2((float)outlineData4.X, (float)outlineData4.Y) - 100 * (new Vector2((float)outlineData4.X, (float)outlineData4.Y) - new Vector2((float)inlineData4.X, (float)inlineData4.Y));//外侧边线终点

            Vector2 k11 = Vector2.zero; Vector2 k21 = Vector2.zero;
            // The radius is passed squared. The two intersection points are swapped if needed so
            // that the first holds the larger y, and only that upper point is used.
            VirtualCCHelper.LineInterCircle(puu1, pud1, centerPt, outRadius * outRadius, ref k11, ref k21);//外
            if (k21.y > k11.y)
            {
                Vector2 tempP0 = k11;
                k11 = k21;
                k21 = tempP0;
            }

            Vector2 k12 = Vector2.zero; Vector2 k22 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(pdu1, pdd1, centerPt, outRadius * outRadius, ref k12, ref k22);
            if (k22.y > k12.y)
            {
                Vector2 tempP0 = k12;
                k12 = k22;
                k22 = tempP0;
            }

            Vector2 ll1 = Vector2.zero; Vector2 ll2 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(puu1, pud1, centerPt, inRadius * inRadius, ref ll1, ref ll2);//内
            if (ll2.y > ll1.y)
            {
                Vector2 tempP0 = ll1;
                ll1 = ll2;
                ll2 = tempP0;
            }
            Vector2 ll3 = Vector2.zero; Vector2 ll4 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(pdu1, pdd1, centerPt, inRadius * inRadius, ref ll3, ref ll4);
            if (ll4.y > ll3.y)
            {
                Vector2 tempP0 = ll3;
                ll3 = ll4;
                ll4 = tempP0;
            }

            // inLeftPt and outLeftPt are the outer-circle points of the negative- and
            // positive-normal edges; inRightPt and outRightPt are the inner-circle points of the
            // same edges.
            return new AnyBarStruct { inLeftPt = k11, outLeftPt = k12, inRightPt = ll1, outRightPt = ll3 };
        }

        /// <summary>
        /// Finds where the inner edge of the arc top bar meets the inner faces of the left and
        /// right frame bars, storing the top-cut angles and the heights of those meeting points.
        /// </summary>
        private void GetTopslope()
        {
            //三点弧求角度数据
            var p_right = new Vector2(P1M.x, P2M.y);
            // The arc passes through (P1M.x, P2M.y), P2M and the apex _arcHeightM above HeightM at
            // mid-width; its inner edge is a concentric circle one frame width smaller.
            var p1 = P2M;
            var p2 = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _arcHeightM);
            var arcCenter = VirtualCCHelper.GetArcCenterPt(p_right, p2, p1);
            var baseRaduis = Vector2.Distance(arcCenter, p2);
            var innerRaduis = baseRaduis - _frameWidthM;

            var sd_left = Vector2.zero;
            var sd_right = Vector2.zero;

            // A vertical line at the left bar's inner face, running from y = 100 to y = -100, is
            // cut with the inner circle, and the upper intersection is kept; the right side
            // repeats this at its own inner face.
            var sResult = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + _frameWidthM, 100),
                new Vector2(P1M.x + _frameWidthM, -100), arcCenter, innerRaduis * innerRaduis, ref sd_left, ref sd_right);
            if (sd_right.y > sd_left.y)
            {
                Vector2 temp = sd_left;
                sd_left = sd_right;
                sd_right = temp;
            }

            var gs_left = Vector2.zero;
            var gs_right = Vector2.zero;
            var gResult = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + WidthM - _frameWidthM, 100),
                new Vector2(P1M.x + WidthM - _frameWidthM, -100), arcCenter, innerRaduis * innerRaduis, ref gs_left, ref gs_right);
            if (gs_right.y > gs_left.y)
            {
                Vector2 temp = gs_left;
                gs_left = gs_right;
                gs_right = temp;
            }

            // The vectors run from the arc's end points to those intersections; their angle from
            // +x becomes the top cut, and their y the height above the arc end, e.g. an
            // intersection 0.05 m above the corner gives an offset of 0.05.
            var s_sum1_result = sd_left;
            var s_sum2_result = gs_left;
            //求出角度

            var s1 = s_sum1_result - p_right;
            var s2 = s_sum2_result - p1;

            var v = new Vector2(1, 0);
            outLeftTopslope = VirtualCCHelper.AngleBetween(v, s1);
            outRightTopslope = VirtualCCHelper.AngleBetween(v, s2);

            outLeftOffset = s1.y;
            outRightOffset = s2.y;

            // If a line misses the circle, the left cut falls back to 0° and the right to 180°;
            // the offsets keep the values computed above.
            if (!sResult)
            {
                outLeftTopslope = 0;
            }
            if (!gResult)
            {
                outRightTopslope = 180;
            }
        }
    }
}
