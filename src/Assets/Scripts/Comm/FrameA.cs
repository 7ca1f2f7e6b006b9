/*
 * Models an arched window frame in metres. The constructor converts the millimetre corner and size
 * in a FrameParameter, then picks a profile by product so the frame, mullion and leaf widths exist
 * before any geometry is built. CalFrame creates the outer arc bar, the straight bottom bar, two
 * dimension labels and a fan of glass under the arc, all from the circle through the two bottom
 * corners and the top middle point. ReCal updates those same objects in place, so CalFrame must
 * run first, and rebuilds InFrameVariableBarList with the bars inside the arc according to
 * ArcCount and SecondArc.
 */
namespace Assets.Scripts.Comm
{
    using Assets.Scripts.Interface;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Action = System.Action;

    /// <summary>
    /// P1M, P2M, WidthM and HeightM, used throughout, come from CCBase; this class overrides
    /// WidthMM, HeightMM, ReCal and CheckIn.
    /// </summary>
    public class FrameA : CCBase
    {
        //上一个坐标用来记录上一个的坐标
        protected Vector2 p1MPre;
        /// <summary>
        /// The constructor seeds p1MPre and p2MPre with the starting corners through the P1MPre and
        /// P2MPre setters, so the stored values are already rounded by RoundM.
        /// </summary>
        protected Vector2 p2MPre;
        //窗框相关元素
        protected Bar bottomBar;
        /// <summary>
        /// Spans the bottom chord from P1M to (P2M.x, P1M.y) with the whole frame height as its
        /// rise; CalFrame creates it and ReCal reshapes it with UpdateBar.
        /// </summary>
        protected ArcBar arcBarOut;
        /// <summary>
        /// Created anew by ReCal only when SecondArc is set and both SArc sizes exceed
        /// FloatEpsilon; ReCalArcOutIn recalculates it only when it is not null.
        /// </summary>
        protected ArcBar arcBarIn;
        /// <summary>
        /// Filled by GetGlassList with the fan under the inner edge of the outer arc; ReCal
        /// replaces its points through UpdateSize rather than creating a new Glass.
        /// </summary>
        protected Glass arcGlass;

        /// <summary>
        /// 弓窗还是多边形弓窗
        /// </summary>
        public int ArcCount;
        /// <summary>
        /// arc部分是否存在第二外弓
        /// </summary>
        public bool SecondArc;
       
        /// <summary>
        /// Span and rise of the second arc in metres. ReCal centres the span in the frame: with a 2
        /// m wide frame and a 1 m span, the ends fall at P1M.x + 0.5 and P2M.x - 0.5.
        /// </summary>
        private float sArcWidthM;
        private float sArcHeightM;

        /// <summary>
        /// True only when the constructor sees FrameJoinType.SeparationWithJoin; the public
        /// HasJoinBar property can change it afterwards.
        /// </summary>
        private bool hasJoinBar;

        //窗框，外弓包围的部分的所有元素
        public List<Bar> InFrameVariableBarList;
        /// <summary>
        /// ReCal clears InFrameVariableBarList and refills it on every call, so its bars never
        /// accumulate; ReCalArcOutIn only recalculates the existing items in both lists.
        /// </summary>
        public List<Glass> InFrameVariableGlassList;

        /// <summary>
        /// 666666 is the value InitProduct compares against to choose the default profile; the
        /// constructor overwrites this field from the FrameParameter before that check runs.
        /// </summary>
        public int ProductID = 666666;
        //DXF计算需要的参数
        public DXFPara DxfParameter;
        //窗框宽高等参数
        protected float _frameWidthM;//窗框
        /// <summary>
        /// The three widths are written only by the Init methods, which copy them from DxfParameter
        /// after its millimetre values are set; every offset in CalFrame and ReCal is measured with
        /// them.
        /// </summary>
        protected float _mullionWidthM;//窗扇
        protected float _leafWidthM;//窗梃
        /// <summary>
        /// CalFrame creates hUpInfoLabel and vRightInfoLabel; UpdateInfo checks each of the four
        /// labels and its AttachObject for null before using it.
        /// </summary>
        public InfoLabel hDownInfoLabel = null;
        public InfoLabel vRightInfoLabel = null;
        public InfoLabel hUpInfoLabel = null;
        public InfoLabel vLeftInfoLabel = null;
        /// <summary>
        /// UpdateInfo applies these flags as the active state of each label's AttachObject.
        /// </summary>
        public bool hUpShow = true;
        public bool hDownShow = true;
        public bool vLeftShow = true;
        public bool vRightShow = true;

        protected Vector2 arcCenterPt;


        /// <summary>
        /// Order matters here: the corners are set first, ProductID is copied before InitProduct
        /// reads it, and the lists are created before any recalculation fills them. For P1MM (0,
        /// 0), WidthMM 2000 and HeightMM 1000, P1M is (0, 0) and P2M is (2, 1).
        /// </summary>
        public FrameA(Assets.Scripts.Models.FrameParameter frameParameter)
        {
            TypeName = "FrameA";
            Guid = System.Guid.NewGuid();
            // Millimetres become metres by scaling by 0.001; P2M is P1M plus the converted width
            // and height, so P2M is the top-right corner whenever the size is positive.
            P1M = new Vector2(frameParameter.P1MM.x * 0.001f, frameParameter.P1MM.y * 0.001f);
            P2M = new Vector2(P1M.x + frameParameter.WidthMM * 0.001f, P1M.y + frameParameter.HeightMM * 0.001f);
            // Goes through the rounding setters, so the previous corners may differ slightly from
            // the unrounded P1M and P2M.
            P1MPre = P1M;
            P2MPre = P2M;
            hasJoinBar = false;

            if (frameParameter.FrmJoinType == Assets.Scripts.Models.FrameJoinType.SeparationWithJoin)
            {
                hasJoinBar = true;
            }
            InFrameVariableBarList = new List<Bar>();
            InFrameVariableGlassList = new List<Glass>();

            ProductID = frameParameter.ProductID;

            // Runs last because it branches on the ProductID assigned just above.
            InitProduct();
        }

        public float FrameWidthM
        {
            get
            {
                return _frameWidthM;
            }
        }
        public float MullionWidthM
        {
            get
            {
                return _mullionWidthM;
            }
        }
        public float LeafWidthM
        {
            get
            {
                return _leafWidthM;
            }
        }

        /// <summary>
        /// Matches the 0.5 * _mullionWidthM offsets ReCal uses around the frame's centre line, for
        /// example 0.027 m with the default 54 mm mullion.
        /// </summary>
        public float HalfMullionWidthM{
            get{ 
                return 0.5f * _mullionWidthM;
            }
        }


        /// <summary>
        /// Unlike WidthMM and HeightMM, these millimetre values are plain scalings of the metre
        /// fields with no RoundMM step.
        /// </summary>
        public float FrameWidthMM
        {
            get
            {
                return 1000f * _frameWidthM;
            }
        }
        public float MullionWidthMM
        {
            get
            {
                return 1000f * _mullionWidthM;
            }
        }
        public float LeafWidthMM
        {
            get
            {
                return 1000f * _leafWidthM;
            }
        }

        public Bar BottomBar
        {
            get { return bottomBar; }
            set { bottomBar = value; }
        }

        public ArcBar ArcBarOut
        {
            get
            {
                return arcBarOut;
            }
            set
            {
                arcBarOut = value;
            }

        }

        public ArcBar ArcBarIn
        {
            get
            {
                return arcBarIn;
            }
            set
            {
                arcBarIn = value;
            }

        }

        /// <summary>
        /// Rounded with RoundMM after scaling, so a width stored as 1.9999 m does not surface as a
        /// fractional millimetre value.
        /// </summary>
        public override float WidthMM
        {
            get
            {
                return VirtualCCHelper.RoundMM(WidthM * 1000f);
            }
        }

        public override float HeightMM
        {
            get
            {
                return VirtualCCHelper.RoundMM(HeightM * 1000f);
            }
        }

        /// <summary>
        /// Values cross in millimetres but are stored in metres: the setter scales by 0.001 and
        /// rounds with RoundM, and the getter scales by 1000 and rounds with RoundMM.
        /// </summary>
        public Vector2 P1MMPre
        {
            get
            {
                return VirtualCCHelper.RoundMM(p1MPre * 1000f);
            }
            set
            {
                p1MPre = VirtualCCHelper.RoundM(value * 0.001f);
            }
        }

        public Vector2 P2MMPre
        {
            get
            {
                return VirtualCCHelper.RoundMM(p2MPre * 1000f);
            }
            set
            {
                p2MPre = VirtualCCHelper.RoundM(value * 0.001f);
            }
        }

        /// <summary>
        /// Rounds on both get and set, so callers always see RoundM output even if the field was
        /// written directly.
        /// </summary>
        public Vector2 P1MPre
        {
            get
            {
                return VirtualCCHelper.RoundM(p1MPre);
            }
            set
            {
                p1MPre = VirtualCCHelper.RoundM(value);
            }
        }

        public Vector2 P2MPre
        {
            get
            {
                return VirtualCCHelper.RoundM(p2MPre);
            }
            set
            {
                p2MPre = VirtualCCHelper.RoundM(value);
            }
        }
        public float SArcWidthM
        {
            get
            {
                return sArcWidthM;
            }
            set
            {
                sArcWidthM = value;
            }
        }
        public float SArcHeightM
        {
            get
            {
                return sArcHeightM;
            }
            set
            {
                sArcHeightM = value;
            }
        }
        /// <summary>
        /// Plain millimetre conversions with no rounding; setting SArcWidthMM to 1000 stores 1 m in
        /// sArcWidthM.
        /// </summary>
        public float SArcWidthMM
        {
            get
            {
                return sArcWidthM * 1000f;
            }
            set
            {
                sArcWidthM = value * 0.001f;
            }
        }
        public float SArcHeightMM
        {
            get { 
                return sArcHeightM * 1000f;
            }
            set
            {
                sArcHeightM = value * 0.001f;
            }
        }

        public Glass ArcGlass
        {
            get
            {
                return arcGlass;
            }
            set
            {
                arcGlass = value;
            }
        }

        public bool HasJoinBar
        {
            get
            {
                return hasJoinBar;
            }
            set
            {
                hasJoinBar = value;
            }
        }

        /// <summary>
        /// Picks one Init method by product. ProductID 666666 takes the defaults; otherwise the
        /// product list is searched by Id and the exact product name selects the profile, with
        /// unknown names falling back to the defaults.
        /// </summary>
        private void InitProduct()
        {
            if (ProductID == 666666)
            {
                InitDefaultValue();       
            }
            else
            {
                // List.Find returns null when no product has this Id; then none of the Init
                // methods run and the three width fields keep their current values.
                ProductInfoKS productInfoKS = VirtualCCHelper.CurrentProductData.ProductInfoList.Find(
                    x => x.Id == ProductID);
                if (productInfoKS != null)
                {
                    if (productInfoKS.Name == "非断桥系列平开窗外开")
                    {
                        InitPKCWK();
                    }
                    else if (productInfoKS.Name == "双扇双轨左外右内")
                    {
                        InitTLCSG();
                    }
                    else if (productInfoKS.Name == "非断桥系列平开窗内开")
                    {
                        InitPKCNK();
                    }
                    else
                    {
                        InitDefaultValue();
                    }
                }       
            }
        }

        /// <summary>
        /// Loads one profile table into DxfParameter in millimetres and then copies the frame,
        /// mullion and leaf widths back as metres; the values are the same as those InitPKCWK sets.
        /// </summary>
        private void InitDefaultValue()
        {
            DxfParameter.FrameWidthMM = 41f;//窗框宽度
            DxfParameter.FrameDepthMM = 41f;//窗框深度

            DxfParameter.MullionWidthMM = 54f;//窗扇宽度
            DxfParameter.MullionDepthMM = 41f;//窗扇深度

            DxfParameter.LeafWidthMM = 54f;//窗梃宽度
            DxfParameter.LeafDepthMM = 41f;//窗梃深度

            DxfParameter.MullionDepthOffsetMM = 0f;//窗扇偏离深度
            DxfParameter.LeafDepthOffsetMM = 7f;//窗梃偏离深度

            DxfParameter.GlassLeafDepthMM = 4.9f;//窗扇玻璃（窗扇 外部）相对 深度
            DxfParameter.GlassLeafDepthOffsetMM = -7.7f;//窗扇玻璃 偏离深度

            DxfParameter.GlassDepthMM = 4.9f;//框梃玻璃 相对 深度
            DxfParameter.GlassDepthOffsetMM = -28.79f;//框梃玻璃 偏离深度

            DxfParameter.HingeDepthOffsetMM = 15f;//铰链 偏离深度

            DxfParameter.AddFrameLengthMM = 18f;//窗框偏移尺寸
            DxfParameter.AddMullionLengthMM = 0f;//窗扇偏移尺寸
            DxfParameter.AddLeafLengthMM = 18f;//窗梃偏移尺寸

            DxfParameter.AddMullionFrameLengthMM = 0f;//窗扇到窗框
            DxfParameter.AddLeafFrameLengthMM = 23.3f;//窗梃到窗框
            DxfParameter.AddLeafMullionLengthMM = 23.2f;//窗梃到窗扇

            DxfParameter.AddGlassLeafLengthMM = 17.93f;//玻璃与窗梃的间距
            DxfParameter.AddGlassFrameLengthMM = 17.93f;//玻璃与窗框的间距


            // Read after all millimetre values are assigned, so the metre widths used by the
            // geometry come from this profile.
            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }

        /// <summary>
        /// This profile uses a narrower, deeper frame (30 mm by 80 mm) and is the only one of the
        /// four Init methods that also sets Leaf0WayDepthOffsetMM and Leaf1WayDepthOffsetMM.
        /// </summary>
        private void InitTLCSG()
        {
            Debug.Log("初始化：双扇双轨左外右内");
            DxfParameter.FrameWidthMM = 30f;//窗框宽度
            DxfParameter.FrameDepthMM = 80f;//窗框深度

            DxfParameter.MullionWidthMM = 54f;//窗扇宽度
            DxfParameter.MullionDepthMM = 41f;//窗扇深度

            DxfParameter.LeafWidthMM = 46f;//窗梃宽度
            DxfParameter.LeafDepthMM = 36.5f;//窗梃深度

            DxfParameter.MullionDepthOffsetMM = 0f;//窗扇偏离深度
            DxfParameter.LeafDepthOffsetMM = 7.9f;//窗梃偏离深度

            DxfParameter.GlassLeafDepthMM = 22f;//窗扇玻璃（窗扇 外部）相对 深度
            DxfParameter.GlassLeafDepthOffsetMM = -7.3f;//窗扇玻璃 偏离深度

            DxfParameter.GlassDepthMM = 22f;//框梃玻璃 相对 深度
            DxfParameter.GlassDepthOffsetMM = -23.8f;//框梃玻璃 偏离深度

            DxfParameter.HingeDepthOffsetMM = 15f;//铰链 偏离深度

            DxfParameter.AddFrameLengthMM = 18f;//窗框偏移尺寸
            DxfParameter.AddMullionLengthMM = 0f;//窗扇偏移尺寸
            DxfParameter.AddLeafLengthMM = 18f;//窗梃偏移尺寸

            DxfParameter.AddMullionFrameLengthMM = 0f;//窗扇到窗框
            DxfParameter.AddLeafFrameLengthMM = 10.5f;//窗梃到窗框
            DxfParameter.AddLeafMullionLengthMM = 23.2f;//窗梃到窗扇
            DxfParameter.AddGlassLeafLengthMM = 15f;//玻璃与窗梃的间距
            DxfParameter.AddGlassFrameLengthMM = -9f;//玻璃与窗框的间距

            DxfParameter.Leaf0WayDepthOffsetMM = 7.9f;//滑撑金属件 0号在窗扇（窗梃）内外 垂直方向的偏移量（毫米）
            DxfParameter.Leaf1WayDepthOffsetMM = -36f;//滑撑金属件 1号 在窗扇（窗梃）内外 垂直方向的偏移量（毫米）

            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }

        /// <summary>
        /// Assigns the same values as InitDefaultValue, adding only a log line naming the product.
        /// </summary>
        private void InitPKCWK()
        {
            Debug.Log("初始化：非断桥系列平开窗外开");
            DxfParameter.FrameWidthMM = 41f;//窗框宽度
            DxfParameter.FrameDepthMM = 41f;//窗框深度

            DxfParameter.MullionWidthMM = 54f;//窗扇宽度
            DxfParameter.MullionDepthMM = 41f;//窗扇深度

            DxfParameter.LeafWidthMM = 54f;//窗梃宽度
            DxfParameter.LeafDepthMM = 41f;//窗梃深度
            DxfParameter.MullionDepthOffsetMM = 0f;//窗扇偏离深度
            DxfParameter.LeafDepthOffsetMM = 7f;//窗梃偏离深度
            DxfParameter.GlassLeafDepthMM = 4.9f;//窗扇玻璃（窗扇 外部）相对 深度
            DxfParameter.GlassLeafDepthOffsetMM = -7.7f;//窗扇玻璃 偏离深度
            DxfParameter.GlassDepthMM = 4.9f;//框梃玻璃 相对 深度
            DxfParameter.GlassDepthOffsetMM = -28.79f;//框梃玻璃 偏离深度
            DxfParameter.HingeDepthOffsetMM = 15f;//铰链 偏离深度
            DxfParameter.AddFrameLengthMM = 18f;//窗框偏移尺寸
            DxfParameter.AddMullionLengthMM = 0f;//窗扇偏移尺寸
            DxfParameter.AddLeafLengthMM = 18f;//窗梃偏移尺寸
            DxfParameter.AddMullionFrameLengthMM = 0f;//窗扇到窗框
            DxfParameter.AddLeafFrameLengthMM = 23.3f;//窗梃到窗框
            DxfParameter.AddLeafMullionLengthMM = 23.2f;//窗梃到窗扇
            DxfParameter.AddGlassLeafLengthMM = 17.93f;//玻璃与窗梃的间距
            DxfParameter.AddGlassFrameLengthMM = 17.93f;//玻璃与窗框的间距


            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }
        /// <summary>
        /// Differs from InitPKCWK only in LeafDepthOffsetMM (-7), GlassLeafDepthOffsetMM (-28) and
        /// GlassDepthOffsetMM (-7.3); all widths are the same.
        /// </summary>
        private void InitPKCNK()
        {
            Debug.Log("初始化：非断桥系列平开窗内开");
            DxfParameter.FrameWidthMM = 41f;//窗框宽度
            DxfParameter.FrameDepthMM = 41f;//窗框深度

            DxfParameter.MullionWidthMM = 54f;//窗扇宽度
            DxfParameter.MullionDepthMM = 41f;//窗扇深度

            DxfParameter.LeafWidthMM = 54f;//窗梃宽度
            DxfParameter.LeafDepthMM = 41f;//窗梃深度
            DxfParameter.MullionDepthOffsetMM = 0f;//窗扇偏离深度
            DxfParameter.LeafDepthOffsetMM = -7f;//窗梃偏离深度
            DxfParameter.GlassLeafDepthMM = 4.9f;//窗扇玻璃（窗扇 外部）相对 深度
            DxfParameter.GlassLeafDepthOffsetMM = -28f;//窗扇玻璃 偏离深度
            DxfParameter.GlassDepthMM = 4.9f;//框梃玻璃 相对 深度
            DxfParameter.GlassDepthOffsetMM = -7.3f;//框梃玻璃 偏离深度
            DxfParameter.HingeDepthOffsetMM = 15f;//铰链 偏离深度
            DxfParameter.AddFrameLengthMM = 18f;//窗框偏移尺寸
            DxfParameter.AddMullionLengthMM = 0f;//窗扇偏移尺寸
            DxfParameter.AddLeafLengthMM = 18f;//窗梃偏移尺寸
            DxfParameter.AddMullionFrameLengthMM = 0f;//窗扇到窗框
            DxfParameter.AddLeafFrameLengthMM = 23.3f;//窗梃到窗框
            DxfParameter.AddLeafMullionLengthMM = 23.2f;//窗梃到窗扇
            DxfParameter.AddGlassLeafLengthMM = 17.93f;//玻璃与窗梃的间距
            DxfParameter.AddGlassFrameLengthMM = 17.93f;//玻璃与窗框的间距


            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }



        /// <summary>
        /// Creates the bottom bar, outer arc bar, labels and arc glass for the first time; ReCal
        /// later only updates these objects, so this must run before ReCal.
        /// </summary>
        public virtual void CalFrame()
        {

            // p1 and p2 are the bottom corners and p3 is the top middle. With P1M (0, 0) and P2M
            // (2, 1), the circle through them has its centre at (1, 0) and r = 1.
            Vector2 p1 = new Vector2(P1M.x, P1M.y);
            Vector2 p2 = new Vector2(P2M.x, P1M.y);
            Vector2 p3 = new Vector2(P1M.x + WidthM * 0.5f, P2M.y);
            Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(p1, p3, p2);
            float r = Vector2.Distance(arcCenterPt, p3);
            // The inner edge of the frame arc lies one frame width inside the outer circle; with a
            // 41 mm frame, arcR = 1 - 0.041 = 0.959.
            float arcR = r - _frameWidthM;

            Vector2 arcInterPt1 = Vector2.zero;
            Vector2 arcInterPt2 = Vector2.zero;
            // Intersects the inner circle with the horizontal line at the top of the bottom bar,
            // given by points at x = -100 and x = 100. In the example this gives x = 1 ±
            // sqrt(0.959² - 0.041²), about 0.042 and 1.958, at y = 0.041.
            VirtualCCHelper.LineInterCircle(new Vector2(-100f, P1M.y + _frameWidthM), new Vector2(100f, P1M.y + _frameWidthM), arcCenterPt, arcR * arcR, ref arcInterPt1, ref arcInterPt2);
            // The swap makes arcInterPt1 the left point and arcInterPt2 the right point; the
            // outline and glass below depend on that order.
            if (arcInterPt1.x > arcInterPt2.x)
            {
                Vector2 tmp = arcInterPt1;
                arcInterPt1 = arcInterPt2;
                arcInterPt2 = tmp;
            }

            // The bottom bar outline alternates between its outer bottom corners and the points
            // where its top edge meets the inner arc: left corner, left meeting point, right
            // corner, right meeting point.
            List<Vector3> bottomPts = new List<Vector3>();
            bottomPts.Add(p1);
            bottomPts.Add(arcInterPt1);
            bottomPts.Add(p2);
            bottomPts.Add(arcInterPt2);


            // Runs from P1M to (P2M.x, P1M.y + frame width), so the bar occupies the bottom
            // frame-width strip of the frame.
            bottomBar = new Bar(Models.BarPosition.AnyHorizental, P1M, new Vector2(P2M.x, P1M.y + _frameWidthM), bottomPts, _frameWidthM, Models.BarAlign.Center);

            arcBarOut = new ArcBar(Models.BarPosition.Top, ArcBarType.FrameArc, P1M, new Vector2(P2M.x, P1M.y), _frameWidthM, (P2M.y - P1M.y));
            // Each created part points back to this frame through OwnElement, and the frame points
            // to itself.
            arcBarOut.OwnElement = this;
            bottomBar.OwnElement = this;
            OwnElement = this;
            // hUpInfoLabel dimensions the top edge from (P1M.x, P2M.y) to P2M; vRightInfoLabel is
            // built from the two corners.
            hUpInfoLabel = new InfoLabel(new Vector2(P1M.x, P2M.y), P2M, Models.InfoLabelType.Level3, Models.InfoLabelDirection.HorizentalUp);
            vRightInfoLabel = new InfoLabel(P1M, P2M, Models.InfoLabelType.Level3, Models.InfoLabelDirection.VerticalRight);

            //弓矢玻璃
            List<Vector2> arcList = new List<Vector2>();
            // Apex of the inner arc: the top middle point lowered by one frame width, e.g. (1,
            // 0.959) in the example.
            Vector2 arcPt1 = new Vector2(P1M.x + WidthM * 0.5f, P2M.y - _frameWidthM);
            Vector2 arcPt2 = arcInterPt1;
            Vector2 arcPt3 = arcInterPt2;
            // The circle for the glass passes through both bottom meeting points and the inner
            // apex, so the fan fills the space between the bottom bar and the arc bar.
            GetGlassList(ref arcList, arcInterPt1, arcPt1, arcInterPt2, arcInterPt1, arcInterPt2);
            arcGlass = new Glass(arcList);
        }

        /// <summary>
        /// Recomputes the outer circle as CalFrame does, then updates the existing bars, labels and
        /// glass, and finally rebuilds InFrameVariableBarList. In that list, ArcCount 2 adds one
        /// central vertical bar and ArcCount 4 adds two slanted bars as well; any other ArcCount
        /// adds nothing.
        /// </summary>
        public override void ReCal()
        {
            Vector2 p1 = new Vector2(P1M.x, P1M.y);
            Vector2 p2 = new Vector2(P2M.x, P1M.y);
            Vector2 p3 = new Vector2(P1M.x + WidthM * 0.5f, P2M.y);
            Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(p1, p3, p2);
            float r = Vector2.Distance(arcCenterPt, p3);
            float arcR = r - _frameWidthM;

            Vector2 arcInterPt1 = Vector2.zero;
            Vector2 arcInterPt2 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(new Vector2(-100f, P1M.y + _frameWidthM), new Vector2(100f, P1M.y + _frameWidthM), arcCenterPt, arcR * arcR, ref arcInterPt1, ref arcInterPt2);
            if (arcInterPt1.x > arcInterPt2.x)
            {
                Vector2 tmp = arcInterPt1;
                arcInterPt1 = arcInterPt2;
                arcInterPt2 = tmp;
            }

            Vector2 bottomBarInterPt1 = Vector2.zero;
            Vector2 bottomBarInterPt2 = Vector2.zero;         
            // Top middle of the inner arc, and the end point of the central vertical bar.
            Vector2 bottomBarInterPt3 = new Vector2(P1M.x + WidthM * 0.5f, P2M.y - _frameWidthM);//BarY底部弓形基准点
            Vector2 bottomBarInterPt4 = arcInterPt1;
            Vector2 bottomBarInterPt5 = arcInterPt2;
            Vector2 mullionInterPt1 = Vector2.zero;
            Vector2 mullionInterPt2 = Vector2.zero;
            // Vertical lines at the centre x ± half a mullion width cut the inner circle. The
            // swaps leave the upper hit in mullionInterPt1 and mullionInterPt3; with a 54 mm
            // mullion in the 2 m by 1 m example they lie near (0.973, 0.959) and (1.027, 0.959).
            VirtualCCHelper.LineInterCircle(new Vector2(bottomBarInterPt3.x - 0.5f * _mullionWidthM, 100f), new Vector2(bottomBarInterPt3.x - 0.5f * _mullionWidthM, -100f), arcCenterPt, arcR * arcR, ref mullionInterPt1, ref mullionInterPt2);
            if (mullionInterPt2.y > mullionInterPt1.y)
            {
                Vector2 tmp = mullionInterPt1;
                mullionInterPt1 = mullionInterPt2;
                mullionInterPt2 = tmp;
            }
            Vector2 mullionInterPt3 = Vector2.zero;
            Vector2 mullionInterPt4 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(new Vector2(bottomBarInterPt3.x + 0.5f * _mullionWidthM, 100f), new Vector2(bottomBarInterPt3.x + 0.5f * _mullionWidthM, -100f), arcCenterPt, arcR * arcR, ref mullionInterPt3, ref mullionInterPt4);
            if (mullionInterPt4.y > mullionInterPt3.y)
            {
                Vector2 tmp = mullionInterPt3;
                mullionInterPt3 = mullionInterPt4;
                mullionInterPt4 = tmp;
            }

            // bm is the centre of the bottom bar's top edge, and bml and bmr are that point
            // shifted half a mullion width left and right; the central vertical bar stands between
            // them.
            Vector2 bm = 0.5f * (bottomBarInterPt4 + bottomBarInterPt5);
            Vector2 bml = 0.5f * (bottomBarInterPt4 + bottomBarInterPt5) + new Vector2(-0.5f * _mullionWidthM, 0f);
            Vector2 bmr = 0.5f * (bottomBarInterPt4 + bottomBarInterPt5) + new Vector2(0.5f * _mullionWidthM, 0f);

            // Direction from the bottom middle toward the top-left corner of the frame's bounding
            // box; for a 2 m by 1 m frame the vector is (-1, 1), or 135 degrees, converted to
            // radians for Math.Cos and Math.Sin.
            float bottomBarAngle = VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween(new Vector2(1f, 0f), new Vector2(p1.x, p3.y) - 0.5f * (p1 + p2)));
            Vector2 bottomBarPoint = bml;
            // A second point one metre along that direction from bml, which defines the left
            // slanted line.
            Vector2 bottomBarPoint2 = new Vector2((float)(bottomBarPoint.x + Math.Cos(bottomBarAngle)), (float)(bottomBarPoint.y + Math.Sin(bottomBarAngle)));
            // The left slanted line meets the circle twice. In the example, with bml near (0.973,
            // 0.041), the hits are near (0.33, 0.69) and (1.69, -0.67). After the swap,
            // bottomBarInterPt1 holds the smaller-x, upper-left hit.
            VirtualCCHelper.StraightLineInterCircle(bottomBarPoint, bottomBarPoint2, arcCenterPt, arcR * arcR, ref bottomBarInterPt1, ref bottomBarInterPt2);
            if (bottomBarInterPt1.x > bottomBarInterPt2.x)
            {
                Vector2 tmp = bottomBarInterPt2;
                bottomBarInterPt2 = bottomBarInterPt1;
                bottomBarInterPt1 = tmp;
            }
            // GetLineDownPt places points against the slanted line using the mullion width;
            // together they give the other edge of the left slanted bar, which is intersected with
            // the circle the same way.
            Vector2 bottomBarMullionPoint = VirtualCCHelper.GetLineDownPt(bottomBarPoint2, bottomBarPoint, bottomBarPoint, _mullionWidthM);
            Vector2 bottomBarMullionPoint2 = VirtualCCHelper.GetLineDownPt(bottomBarPoint2, bottomBarPoint, bottomBarPoint2, _mullionWidthM);
            Vector2 bottomBarMullionInterPt3 = Vector2.zero;
            Vector2 bottomBarMullionInterPt4 = Vector2.zero;
            VirtualCCHelper.StraightLineInterCircle(bottomBarMullionPoint, bottomBarMullionPoint2, arcCenterPt, arcR * arcR, ref bottomBarMullionInterPt3, ref bottomBarMullionInterPt4);
            if (bottomBarMullionInterPt3.x > bottomBarMullionInterPt4.x)
            {
                Vector2 tmp = bottomBarMullionInterPt3;
                bottomBarMullionInterPt3 = bottomBarMullionInterPt4;
                bottomBarMullionInterPt4 = tmp;
            }
            // The point where that other edge crosses the top line of the bottom bar, which is
            // where the left slanted bar starts.
            Vector2 bottomBarMiddlePoint = VirtualCCHelper.GetIntersection(bottomBarMullionPoint, bottomBarMullionPoint2, bottomBarInterPt4, bottomBarInterPt5);

            // Mirror of the left case, aimed at the top-right corner: 45 degrees in the 2 m by 1 m
            // example, and the line starts at bmr.
            float bottomBarAngle2 = VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween(new Vector2(1f, 0f), new Vector2(p2.x, p3.y) - 0.5f * (p1 + p2)));
            Vector2 bottomBarPoint3 = bmr;
            Vector2 bottomBarPoint4 = new Vector2((float)(bottomBarPoint3.x + Math.Cos(bottomBarAngle2)), (float)(bottomBarPoint3.y + Math.Sin(bottomBarAngle2)));

            Vector2 bottomBarInterPt6 = Vector2.zero;
            Vector2 bottomBarInterPt7 = Vector2.zero;
            //新内弓
            VirtualCCHelper.StraightLineInterCircle(bottomBarPoint3, bottomBarPoint4, arcCenterPt, arcR * arcR, ref bottomBarInterPt6, ref bottomBarInterPt7);
            if (bottomBarInterPt6.x > bottomBarInterPt7.x)
            {
                Vector2 tmp = bottomBarInterPt6;
                bottomBarInterPt6 = bottomBarInterPt7;
                bottomBarInterPt7 = tmp;
            }
            Vector2 bottomBarMullionPoint3 = VirtualCCHelper.GetLineDownPt(bottomBarPoint3, bottomBarPoint4, bottomBarPoint3, _mullionWidthM);
            Vector2 bottomBarMullionPoint4 = VirtualCCHelper.GetLineDownPt(bottomBarPoint3, bottomBarPoint4, bottomBarPoint4, _mullionWidthM);
            Vector2 bottomBarMullionInterPt6 = Vector2.zero;
            Vector2 bottomBarMullionInterPt7 = Vector2.zero;
            VirtualCCHelper.StraightLineInterCircle(bottomBarMullionPoint3, bottomBarMullionPoint4, arcCenterPt, arcR * arcR, ref bottomBarMullionInterPt6, ref bottomBarMullionInterPt7);
            // After this swap, bottomBarMullionInterPt7 holds the larger-x hit, which the right
            // slanted bar uses.
            if (bottomBarMullionInterPt6.x > bottomBarMullionInterPt7.x)
            {
                Vector2 tmp = bottomBarMullionInterPt7;
                bottomBarMullionInterPt7 = bottomBarMullionInterPt6;
                bottomBarMullionInterPt6 = tmp;
            }
            // Start of the right slanted bar on the top line of the bottom bar, mirroring
            // bottomBarMiddlePoint.
            Vector2 bottomBarMiddlePoint2 = VirtualCCHelper.GetIntersection(bottomBarMullionPoint3, bottomBarMullionPoint4, bottomBarInterPt4, bottomBarInterPt5);
            //对BottomBar进行重计算
            List<Vector3> arcPoints = new List<Vector3>();
            arcPoints.Add(p1);
            arcPoints.Add(arcInterPt1);
            arcPoints.Add(p2);
            arcPoints.Add(arcInterPt2);
            // Uses the same four-point order as in CalFrame; UpdateBar must come before ReCal so
            // the bar recalculates from the new outline.
            bottomBar.UpdateBar(P1M, new Vector2(P2M.x, P1M.y + _frameWidthM), arcPoints);

            // The rise passed is the current frame height, so a height change reshapes the outer
            // arc.
            arcBarOut.UpdateBar(P1M, new Vector2(P2M.x, P1M.y), P2M.y - P1M.y);
            bottomBar.ReCal();
            arcBarOut.ReCal();

            // Both labels are re-pointed at the current edges before their own ReCal.
            hUpInfoLabel.UpdateLabel(new Vector2(P1M.x, P2M.y), new Vector2(P1M.x + WidthM, P2M.y));
            vRightInfoLabel.UpdateLabel(new Vector2(P1M.x + WidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM));
            hUpInfoLabel.ReCal();
            vRightInfoLabel.ReCal();


            List<Vector2> glassList = new List<Vector2>();
            Vector2 arcPt1 = new Vector2(P1M.x + WidthM * 0.5f, P2M.y - _frameWidthM);
            Vector2 arcPt2 = arcInterPt1;
            Vector2 arcPt3 = arcInterPt2;
            // Rebuilds the fan into a fresh list and hands it to the existing glass; reusing
            // arcGlass requires that CalFrame created it.
            GetGlassList(ref glassList, arcInterPt1, arcPt1, arcInterPt2, arcInterPt1, arcInterPt2);
            //内弓玻璃重新精算
            arcGlass.UpdateSize(glassList);
            arcGlass.ReCal();
            // Clearing first keeps bars from previous calls out of the rebuilt list.
            InFrameVariableBarList.Clear();
#region 内外弓第二根弓窗
            // With a second arc, the central and slanted bars start on that smaller arc instead of
            // on the bottom bar.
            if (SecondArc)
            {
                // If either size is at or below FloatEpsilon, nothing in this block runs: no
                // ArcBarIn is created and the list stays empty.
                if (Math.Abs(SArcWidthM) > VirtualCCHelper.FloatEpsilon && Math.Abs(SArcHeightM) > VirtualCCHelper.FloatEpsilon)
                {
                    // The value 1 is cast to BarPosition to give the inner arc bar's position.
                    int dif = 1;
                    float dir = P1M.x;
                    float dmy = P2M.x;
                    // doc is the left end of the centred span and end is the right end. For P1M.x
                    // = 0, P2M.x = 2 and SArcWidthM = 1, doc = 0 + (2 - 0 - 1) * 0.5 = 0.5 and end
                    // = 2 - 0.5 = 1.5, both on the top line of the bottom bar.
                    float doc = dir + (dmy - P1M.x - SArcWidthM) * 0.5f;
                    Vector2 doca = new Vector2(doc, P1M.y + _frameWidthM);
                    float dst = P2M.x;
                    float enc = P2M.x;
                    float end = dst - (enc - P1M.x - SArcWidthM) * 0.5f;
                    // The second arc uses the mullion width as its bar width and SArcHeightM as
                    // its rise.
                    ArcBarIn = new ArcBar((Models.BarPosition)dif, doca, new Vector2(end, P1M.y + _frameWidthM), _mullionWidthM, SArcHeightM);
                    // Pushed slightly in z so the in-frame bars are drawn apart from the frame
                    // bars; the same value is used for each bar below.
                    ArcBarIn.z2DPos = -0.001f;
                    ArcBarIn.OwnElement = this;
                    // Chord ends and apex of the second arc, used to find its circle so the bars
                    // can be cut where they meet it.
                    Vector2 arcM = new Vector2(P1M.x + (P2M.x - P1M.x - SArcWidthM) * 0.5f, P1M.y + _frameWidthM);
                    Vector2 arcN = new Vector2((P2M.x - (P2M.x - P1M.x - SArcWidthM) * 0.5f), (P1M.y + _frameWidthM));
                    Vector2 arcO = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + _frameWidthM + SArcHeightM);
                    Vector2 arcCenterPt2 = VirtualCCHelper.GetArcCenterPt(arcM, arcN, arcO);
                    float r2 = Vector2.Distance(arcCenterPt2, arcO);
                    Vector2 bottomBarInterPt8 = new Vector2(0, 0);
                    Vector2 bottomBarInterPt9 = new Vector2(0, 0);
                    // As with the first circle, these vertical lines give the central bar's lower
                    // ends; after the swaps, bottomBarInterPt8 and bottomBarInterPt10 are the
                    // upper hits on the second arc.
                    VirtualCCHelper.StraightLineInterCircle(new Vector2(bottomBarInterPt3.x - 0.5f * _mullionWidthM, 100), new Vector2(bottomBarInterPt3.x - 0.5f * _mullionWidthM, -100), arcCenterPt2, r2 * r2, ref bottomBarInterPt8, ref bottomBarInterPt9);
                    if (bottomBarInterPt9.y > bottomBarInterPt8.y)
                    {

                        Vector2 tmp = bottomBarInterPt8;
                        bottomBarInterPt8 = bottomBarInterPt9;
                        bottomBarInterPt9 = tmp;
                    }
                    Vector2 bottomBarInterPt10 = new Vector2(0, 0);
                    Vector2 bottomBarInterPt11 = new Vector2(0, 0);
                    VirtualCCHelper.StraightLineInterCircle(new Vector2(bottomBarInterPt3.x + 0.5f * _mullionWidthM, 100), new Vector2(bottomBarInterPt3.x + 0.5f * _mullionWidthM, -(100)), arcCenterPt2, r2 * r2, ref bottomBarInterPt10, ref bottomBarInterPt11);
                    if (bottomBarInterPt11.y > bottomBarInterPt10.y)
                    {
                        Vector2 tmp = bottomBarInterPt10;
                        bottomBarInterPt10 = bottomBarInterPt11;
                        bottomBarInterPt11 = tmp;
                    }


                    Vector2 bottomBarInterPt12 = new Vector2(0, 0);
                    Vector2 bottomBarInterPt13 = new Vector2(0, 0);
                    // The left slanted line and its other edge are cut by the second circle, so
                    // the left slanted bar starts on the second arc rather than on the bottom bar.
                    VirtualCCHelper.StraightLineInterCircle(bottomBarPoint, bottomBarPoint2, arcCenterPt2, r2 * r2, ref bottomBarInterPt12, ref bottomBarInterPt13);
                    if (bottomBarInterPt12.x > bottomBarInterPt13.x)
                    {
                        Vector2 tmp = bottomBarInterPt12;
                        bottomBarInterPt12 = bottomBarInterPt13;
                        bottomBarInterPt13 = tmp;
                    }

                    Vector2 bottomBarInterPt14 = new Vector2(0, 0);
                    Vector2 bottomBarInterPt15 = new Vector2(0, 0);
                    VirtualCCHelper.StraightLineInterCircle(bottomBarMullionPoint, bottomBarMullionPoint2, arcCenterPt2, r2 * r2, ref bottomBarInterPt14, ref bottomBarInterPt15);
                    if (bottomBarInterPt15.x < bottomBarInterPt14.x)
                    {

                        Vector2 tmp = bottomBarInterPt15;
                        bottomBarInterPt15 = bottomBarInterPt14;
                        bottomBarInterPt14 = tmp;
                    }
                    Vector2 bottomBarInterPt16 = new Vector2(0, 0);
                    Vector2 bottomBarInterPt17 = new Vector2(0, 0);
                    VirtualCCHelper.StraightLineInterCircle(bottomBarPoint3, bottomBarPoint4, arcCenterPt2, r2 * r2, ref bottomBarInterPt16, ref bottomBarInterPt17);
                    // This swap and the one for 18 and 19 leave the larger-x hit in
                    // bottomBarInterPt16 and bottomBarInterPt18, the right-side points the right
                    // slanted bar uses.
                    if (bottomBarInterPt17.x > bottomBarInterPt16.x)
                    {
                        Vector2 tmp = bottomBarInterPt17;
                        bottomBarInterPt17 = bottomBarInterPt16;
                        bottomBarInterPt16 = tmp;
                    }
                    Vector2 bottomBarInterPt18 = Vector2.zero;
                    Vector2 bottomBarInterPt19 = Vector2.zero;
                    VirtualCCHelper.StraightLineInterCircle(bottomBarMullionPoint3, bottomBarMullionPoint4, arcCenterPt2, r2 * r2, ref bottomBarInterPt18, ref bottomBarInterPt19);
                    if (bottomBarInterPt19.x > bottomBarInterPt18.x)
                    {
                        Vector2 tmp = bottomBarInterPt19;
                        bottomBarInterPt19 = bottomBarInterPt18;
                        bottomBarInterPt18 = tmp;
                    }

                    Bar ArcBar3 = null;
                    List<Vector3> arcPoints3 = new List<Vector3>();
                    List<Vector3> arcPoints4 = new List<Vector3>();
                    if (ArcCount == 2)
                    {
                        // The central vertical bar runs from the second arc (points 8 and 10) up
                        // to the frame's inner arc (mullionInterPt1 and 3), centred between bm and
                        // the inner apex.
                        arcPoints3.Add(bottomBarInterPt8);
                        arcPoints3.Add(mullionInterPt1);
                        arcPoints3.Add(bottomBarInterPt10);
                        arcPoints3.Add(mullionInterPt3);
                        ArcBar3 = new Bar(Models.BarPosition.AnyVertical, bm, bottomBarInterPt3, arcPoints3, _mullionWidthM, Models.BarAlign.Center);
                        ArcBar3.z2DPos = -0.001f;
                        InFrameVariableBarList.Add(ArcBar3);
                    }
                    else if (ArcCount == 4)
                    {
                        arcPoints3.Add(bottomBarInterPt8);
                        arcPoints3.Add(mullionInterPt1);
                        arcPoints3.Add(bottomBarInterPt10);
                        arcPoints3.Add(mullionInterPt3);
                        ArcBar3 = new Bar(Models.BarPosition.AnyVertical, bm, bottomBarInterPt3, arcPoints3, _mullionWidthM, Models.BarAlign.Center);
                        ArcBar3.z2DPos = -0.001f;
                        InFrameVariableBarList.Add(ArcBar3);

                        // The left slanted bar outline runs from the frame arc
                        // (bottomBarMullionInterPt3, bottomBarInterPt1) down to the second arc
                        // (bottomBarInterPt14, bottomBarInterPt12). Its axis end points are the
                        // same as in the branch without a second arc.
                        arcPoints4.Add(bottomBarMullionInterPt3);
                        arcPoints4.Add(bottomBarInterPt1);
                        arcPoints4.Add(bottomBarInterPt14);
                        arcPoints4.Add(bottomBarInterPt12);
                        Bar ArcBar4 = new Bar(Models.BarPosition.Any, 0.5f * (bottomBarMullionInterPt3 + bottomBarInterPt1), 0.5f * (bottomBarMiddlePoint + bml), arcPoints4, _mullionWidthM, Models.BarAlign.Center);
                        ArcBar4.z2DPos = -0.001f;
                        InFrameVariableBarList.Add(ArcBar4);



                        List<Vector3> arcPoints6 = new List<Vector3>();
                        // The right slanted bar outline goes from the second-arc hits 18 and 16 up
                        // to the frame-arc hits on the right slanted line and its other edge.
                        arcPoints6.Add(bottomBarInterPt18);
                        arcPoints6.Add(bottomBarInterPt16);
                        arcPoints6.Add(bottomBarMullionInterPt7);
                        arcPoints6.Add(bottomBarInterPt7);
                        Bar ArcBar6 = new Bar(Models.BarPosition.Any, 0.5f * (bottomBarMiddlePoint2 + bmr), 0.5f * (bottomBarMullionInterPt7 + bottomBarInterPt7), arcPoints6, _mullionWidthM, Models.BarAlign.Center);
                        ArcBar6.z2DPos = -0.001f;
                        InFrameVariableBarList.Add(ArcBar6);
                    }


                }

            }
            else
            {
                // Without a second arc, the central bar's bottom corners are bml and bmr on the
                // bottom bar's top edge, and its top corners are the upper mullion hits on the
                // inner arc.
                if (ArcCount == 2)
                {
                    List<Vector3> arcPoints3 = new List<Vector3>();
                    arcPoints3.Add(bml);
                    arcPoints3.Add(mullionInterPt1);
                    arcPoints3.Add(bmr);
                    arcPoints3.Add(mullionInterPt3);
                    Bar ArcBar3 = new Bar(Models.BarPosition.AnyVertical, bm, bottomBarInterPt3, arcPoints3, _mullionWidthM, Models.BarAlign.Center);
                    ArcBar3.z2DPos = -0.001f;
                    InFrameVariableBarList.Add(ArcBar3);
                }
                else if (ArcCount == 4)
                {
                    List<Vector3> arcPoints3 = new List<Vector3>();
                    arcPoints3.Add(bml);
                    arcPoints3.Add(mullionInterPt1);
                    arcPoints3.Add(bmr);
                    arcPoints3.Add(mullionInterPt3);
                    Bar ArcBar3 = new Bar(Models.BarPosition.AnyVertical, bm, bottomBarInterPt3, arcPoints3, _mullionWidthM, Models.BarAlign.Center);
                    ArcBar3.z2DPos = -0.001f;
                    InFrameVariableBarList.Add(ArcBar3);

                    // Left slanted bar from the frame arc down to the bottom bar, between the line
                    // through bml and its other edge; its axis runs from the midpoint of its
                    // arc-side points to the midpoint of its bottom-side points.
                    List<Vector3> arcPoints4 = new List<Vector3>();
                    arcPoints4.Add(bottomBarMullionInterPt3);
                    arcPoints4.Add(bottomBarInterPt1);
                    arcPoints4.Add(bottomBarMiddlePoint);
                    arcPoints4.Add(bml);
                    Bar ArcBar4 = new Bar(Models.BarPosition.Any, 0.5f * (bottomBarMullionInterPt3 + bottomBarInterPt1), 0.5f * (bottomBarMiddlePoint + bml), arcPoints4, _mullionWidthM, Models.BarAlign.Center);
                    ArcBar4.z2DPos = -0.001f;
                    InFrameVariableBarList.Add(ArcBar4);

                    // Right slanted bar, mirroring the left one from bmr and bottomBarMiddlePoint2
                    // up to the right-side arc hits.
                    List<Vector3> arcPoints5 = new List<Vector3>();
                    arcPoints5.Add(bottomBarMiddlePoint2);
                    arcPoints5.Add(bmr);
                    arcPoints5.Add(bottomBarMullionInterPt7);
                    arcPoints5.Add(bottomBarInterPt7);
                    Bar ArcBar5 = new Bar(Models.BarPosition.Any, 0.5f * (bottomBarMiddlePoint2 + bmr), 0.5f * (bottomBarMullionInterPt7 + bottomBarInterPt7), arcPoints5, _mullionWidthM, Models.BarAlign.Center);
                    ArcBar5.z2DPos = -0.001f;
                    InFrameVariableBarList.Add(ArcBar5);
                }
            }
#endregion
        }

        /// <summary>
        /// Only calls ReCal on the bars and glasses already in the two lists and on ArcBarIn when
        /// it exists; it does not recompute their points, which ReCal does.
        /// </summary>
        public void ReCalArcOutIn()//重算窗内所有的弓窗杆
        {
            InFrameVariableBarList.ForEach(x => {
                x.ReCal();
            });
            InFrameVariableGlassList.ForEach(x => { x.ReCal(); });
            if (ArcBarIn != null)
            {
                ArcBarIn.ReCal();
            }
        }



        /// <summary>
        /// Applies the four show flags to the label objects; a label, or a label's AttachObject,
        /// that is null is skipped.
        /// </summary>
        public virtual void UpdateInfo()
        {
            if (hUpInfoLabel !=null && hUpInfoLabel.AttachObject != null)
            {
                hUpInfoLabel.AttachObject.SetActive(hUpShow);
            }
            if (hDownInfoLabel != null && hDownInfoLabel.AttachObject != null)
            {
                hDownInfoLabel.AttachObject.SetActive(hDownShow);
            }
            if (vLeftInfoLabel != null && vLeftInfoLabel.AttachObject != null)
            {
                vLeftInfoLabel.AttachObject.SetActive(vLeftShow);
            }
            if (vRightInfoLabel != null && vRightInfoLabel.AttachObject != null)
            {
                vRightInfoLabel.AttachObject.SetActive(vRightShow);
            }
        }

        /// <summary>
        /// Offers no separate horizontal handling: it runs the full ReCal.
        /// </summary>
        public virtual void ReCalHorizontalOffset()
        {
            ReCal();
        }

        /// <summary>
        /// Hit testing on the frame itself always reports no hit.
        /// </summary>
        public override bool CheckIn(Vector3 touchPt) { return false; }

        /// <summary>
        /// Approximates the arc through arcPt1, arcPt2 and arcPt3 between leftPt and rightPt with
        /// 28 slices. Each slice appends four points to glassList: a copy of midPt lowered by
        /// 0.0001 m, the slice's first arc point, midPt, and its second arc point, so 112 points
        /// are appended per call.
        /// </summary>
        protected void GetGlassList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt)
        {
            int n = 28;

            Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            // The fan's hub is the midpoint of the chord between leftPt and rightPt, so each slice
            // is a narrow wedge from the chord's middle up to the arc.
            Vector2 midPt = 0.5f * (leftPt + rightPt);
            float r = Vector2.Distance(arcCenterPt, arcPt2);


            Vector2 dis1 = leftPt - arcCenterPt;
            Vector2 dis2 = rightPt - arcCenterPt;
            Vector2 baseVector = new Vector2(1, 0);
            // When leftPt is at or above the centre, the arc is at most a half circle and the
            // plain angle difference is swept. In the 2 m by 1 m example, the glass circle's
            // centre is near (1, 0) and both ends lie at y = 0.041, so this branch runs.
            if (leftPt.y - arcCenterPt.y >= -VirtualCCHelper.FloatEpsilon)
            {
                float angle1 = VirtualCCHelper.AngleBetween(baseVector, dis1);
                float angle2 = VirtualCCHelper.AngleBetween(baseVector, dis2);
                float angle = Math.Abs(angle1 - angle2);
                // Example: directions near 177.5 and 2.5 degrees give angle = 175 and ds = 6.25
                // degrees per slice.
                float ds = angle / n;

                // Counts down from the slice at angle2 + angle, which is the left end when angle1
                // > angle2, toward angle2, so points run from left to right along the arc.
                for (int i = n; i > 0; --i)
                {
                    float peDe1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * ds);
                    float peDe2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * ds);
                    Vector2 glassPt1 = (new Vector2((float)(r * Math.Cos(peDe1)), (float)(r * Math.Sin(peDe1)))) + arcCenterPt;
                    Vector2 glassPt2 = (new Vector2((float)(r * Math.Cos(peDe2)), (float)(r * Math.Sin(peDe2)))) + arcCenterPt;

                    // The first point is the hub lowered by 0.0001 m, so the two hub points of
                    // each group are distinct.
                    glassList.Add(midPt - new Vector2(0f, 0.0001f));
                    glassList.Add(glassPt1);
                    glassList.Add(midPt);
                    glassList.Add(glassPt2);
                }
            }
            else
            {
                // When leftPt lies below the centre, as with a frame 2 m wide and 2 m tall whose
                // circle centre sits at y = 0.75, the arc is more than a half circle. Both angles
                // are moved into 0 to 360 degrees and the longer sweep, 360 minus their
                // difference, is used.
                float angle1 = VirtualCCHelper.AngleBetween(baseVector, dis1);
                float angle2 = VirtualCCHelper.AngleBetween(baseVector, dis2);

                if (angle1 < 0)
                {
                    angle1 += 360;
                }
                if (angle2 < 0)
                {
                    angle2 += 360;
                }

                float angle = 360 - Math.Abs(angle1 - angle2);
                float ds = angle / n;
                for (int k = n; k > 0; --k)
                {
                    float peDe1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + k * ds);
                    float peDe2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (k - 1) * ds);
                    Vector2 glassPt1 = (new Vector2((float)(r * Math.Cos(peDe1)), (float)(r * Math.Sin(peDe1)))) + arcCenterPt;
                    Vector2 glassPt2 = (new Vector2((float)(r * Math.Cos(peDe2)), (float)(r * Math.Sin(peDe2)))) + arcCenterPt;

                    glassList.Add(midPt - new Vector2(0f, 0.0001f));
                    glassList.Add(glassPt1);
                    glassList.Add(midPt);
                    glassList.Add(glassPt2);
                }
            }

        }

        /// <summary>
        /// Slices the same kind of arc into 28 vertical strips down to the height yPos. Each slice
        /// appends the first arc point's foot at yPos, that point, the second point's foot, and
        /// that point, with no branch for arcs longer than a half circle.
        /// </summary>
        protected void GetGlassPartList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt, float yPos)
        {
            int n = 28;

            Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            Vector2 midPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y);
            float r = Vector2.Distance(arcCenterPt, arcPt2);

            Vector2 dis1 = leftPt - arcCenterPt;
            Vector2 dis2 = rightPt - arcCenterPt;

            Vector2 baseVector = new Vector2(1, 0);
            float angle1 = VirtualCCHelper.AngleBetween(baseVector, dis1);
            float angle2 = VirtualCCHelper.AngleBetween(baseVector, dis2);

            // Uses the plain angle difference, so the sweep is correct only when the arc spans no
            // more than the shorter way between leftPt and rightPt.
            float angle = Math.Abs(angle1 - angle2);
            float ds = angle / n;

            for (int j = n; j > 0; --j)
            {
                float peDe1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + j * ds);
                float peDe2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (j - 1) * ds);

                Vector2 glassPt1 = (new Vector2((float)(r * Math.Cos(peDe1)), (float)(r * Math.Sin(peDe1)))) + arcCenterPt;
                Vector2 glassPt2 = (new Vector2((float)(r * Math.Cos(peDe2)), (float)(r * Math.Sin(peDe2)))) + arcCenterPt;
                // Each arc point is paired with its projection onto the line y = yPos, which gives
                // the strip its straight bottom edge.
                glassList.Add(new Vector2(glassPt1.x, yPos));
                glassList.Add(glassPt1);
                glassList.Add(new Vector2(glassPt2.x, yPos));
                glassList.Add(glassPt2);
            }
        }

    }

}
