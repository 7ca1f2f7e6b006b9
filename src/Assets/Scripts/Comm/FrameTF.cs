/*
 * Models a triangular window frame in metres. The constructor turns a millimetre rectangle into
 * corners P1M and P2M and picks profile widths by product. CalFrame builds the three edge bars,
 * three dimension labels and one glass pane. ReCal rebuilds the same geometry in place; when
 * DivideCount is 2 or more it adds a vertical mullion, and for 4 it adds two slanted mullions,
 * with matching glass panes. The bottom edge lies along P1M.y, the apex sits at P2M.y and width1M
 * left of P2M.x, and inner corners come from intersecting lines offset from each edge by the frame
 * width. CalFrame must run before ReCal, because ReCal updates the bars and labels CalFrame
 * creates.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class FrameTF : Assets.Scripts.Interface.CCBase
    {
        /// <summary>
        /// Corner positions captured at construction, in metres, read and written through the
        /// rounding P1MPre/P2MPre and P1MMPre/P2MMPre properties.
        /// </summary>
        protected Vector2 p1MPre;
        protected Vector2 p2MPre;

        /// <summary>
        /// 底框
        /// </summary>
        private Bar bottomBar;

        /// <summary>
        /// 左边框
        /// </summary>
        private Bar leftBar;

        /// <summary>
        /// 右边框
        /// </summary>
        private Bar rightBar;


        /// <summary>
        /// Mullion bars added by ReCal: one vertical bar for DivideCount of 2 or more, plus two
        /// slanted bars when it is exactly 4.
        /// </summary>
        private List<Bar> divideBarList;

        /// <summary>
        /// 划分出的玻璃列表
        /// </summary>
        private List<Glass> divideGlassList;

        /// <summary>
        /// 不定放大小
        /// </summary>
        private float width1M;

        /// <summary>
        /// 划分份数（2/4）
        /// </summary>
        private int divideCount;

        /// <summary>
        /// 框架DXF参数
        /// </summary>
        public DXFPara DxfParameter;

        /// <summary>
        /// Profile widths in metres that drive every offset in CalFrame and ReCal; they are set
        /// only by the Init methods and stay zero if none runs.
        /// </summary>
        protected float _frameWidthM;
        protected float _mullionWidthM;
        protected float _leafWidthM;

        /// <summary>
        /// The value 666666 selects InitDefaultValue in InitProduct; the constructor overwrites
        /// this initial value with the product ID it is given.
        /// </summary>
        public int ProductID = 666666; //产品ID

        //信息标注
        public InfoLabel hUpW1InfoLabel;
        /// <summary>
        /// Visibility flags applied by UpdateInfo; hDownShow controls the width-1 label, and
        /// vLeftShow is not read by any of these methods.
        /// </summary>
        public bool hUpShow = true;
        public bool hDownShow = true;
        public bool vLeftShow = true;
        public bool vRightShow = true;
        public InfoLabel vRightInfoLabel;
        public InfoLabel hUpInfoLabel;


        protected Vector2 arcCenterPt;

        /// <summary>
        /// The input is in millimetres and is stored in metres, e.g. P1MM (1000, 500) with WidthMM
        /// 1200 and HeightMM 800 gives P1M (1.0, 0.5) and P2M (2.2, 1.3).
        /// </summary>
        public FrameTF(Models.FrameParameter frameParameter)
        {
            TypeName = "FrameTF";
            Guid = Guid.NewGuid();
            P1M = new Vector2(frameParameter.P1MM.x * 0.001f, frameParameter.P1MM.y * 0.001f);
            P2M = new Vector2(P1M.x + frameParameter.WidthMM * 0.001f, P1M.y + frameParameter.HeightMM * 0.001f);

            // Keeps the starting corners so they can be compared with or restored from after
            // P1M/P2M change.
            P1MPre = P1M;
            P2MPre = P2M;

            // Starts with the apex centred: for the 1.2 m wide example, width1M is 0.6, so the
            // apex x is 2.2 − 0.6 = 1.6.
            width1M = 0.5f * (P2M.x - P1M.x);

            ProductID = frameParameter.ProductID;

            divideCount = 0;
            divideBarList = new List<Bar>();
            divideGlassList = new List<Glass>();


            // InitProduct must run last here, since it reads the ProductID just assigned.
            InitProduct();
        }

        /// <summary>
        /// 框宽度（m为单位）
        /// </summary>
        public float FrameWidthM
        {
            get { return _frameWidthM; }
        }

        /// <summary>
        /// 中梃宽度（m为单位）
        /// </summary>
        public float MullionWidthM
        {
            get { return _mullionWidthM; }
        }

        /// <summary>
        /// 扇宽度（m为单位）
        /// </summary>
        public float LeafWidthM
        {
            get { return _leafWidthM; }
        }

        /// <summary>
        /// 中梃宽度的一半
        /// </summary>
        public float HalfMullionWidthM
        {
            get { return 0.5f * _mullionWidthM; }
        }

        /// <summary>
        /// 框宽度（mm为单位）
        /// </summary>
        public float FrameWidthMM
        {
            get { return 1000 * _frameWidthM; }
        }

        /// <summary>
        /// 中梃宽度（mm为单位）
        /// </summary>
        public float MullionWidthMM
        {
            get { return 1000 * _mullionWidthM; }
        }

        /// <summary>
        /// 扇宽度（mm为单位）
        /// </summary>
        public float LeafWidthMM
        {
            get { return 1000 * _leafWidthM; }
        }


        /// <summary>
        /// 底框
        /// </summary>
        public Bar BottomBar
        {
            get { return bottomBar; }
            set { bottomBar = value; }
        }

        /// <summary>
        /// Converts the base class's metre width to millimetres and rounds it, so callers see mm
        /// values free of float noise.
        /// </summary>
        public override float WidthMM
        {
            get { return VirtualCCHelper.RoundMM(WidthM * 1000); }
        }

        public override float HeightMM
        {
            get { return VirtualCCHelper.RoundMM(HeightM * 1000); }
        }

        /// <summary>
        /// The getter scales metres to millimetres before rounding; the setter scales back by 0.001
        /// and rounds in metres, so a round trip keeps the stored value on the rounding grid.
        /// </summary>
        public Vector2 P1MMPre
        {
            get { return VirtualCCHelper.RoundMM(p1MPre * 1000); }
            set { p1MPre = VirtualCCHelper.RoundM(value * 0.001f); }
        }

        public Vector2 P2MMPre
        {
            get { return VirtualCCHelper.RoundMM(p2MPre * 1000); }
            set { p2MPre = VirtualCCHelper.RoundM(value * 0.001f); }
        }

        /// <summary>
        /// Both directions pass through RoundM, so even values written directly come back rounded.
        /// </summary>
        public Vector2 P1MPre
        {
            get { return VirtualCCHelper.RoundM(p1MPre); }
            set { p1MPre = VirtualCCHelper.RoundM(value); }
        }

        public Vector2 P2MPre
        {
            get { return VirtualCCHelper.RoundM(p2MPre); }
            set { p2MPre = VirtualCCHelper.RoundM(value); }
        }

        /// <summary>
        /// 不定放宽度（m为单位）
        /// </summary>
        public float Width1M
        {
            get { return width1M; }
            set { width1M = value; }
        }

        /// <summary>
        /// 不定放宽度(mm为单位)
        /// </summary>
        public float Width1MM
        {
            // Writes in millimetres change the same field as Width1M, e.g. setting 400 stores 0.4
            // m.
            get { return width1M * 1000; }
            set { width1M = value * 0.001f; }
        }


        /// <summary>
        /// 左边框
        /// </summary>
        public Bar LeftBar
        {
            get { return leftBar; }
            set { leftBar = value; }
        }

        /// <summary>
        /// Shares the rightBar field with RightBar, so setting either one replaces the bar seen
        /// through both.
        /// </summary>
        public Bar ArcBarIn
        {
            get { return rightBar; }
            set { rightBar = value; }
        }

        /// <summary>
        /// 右边框
        /// </summary>
        public Bar RightBar
        {
            get { return rightBar; }
            set { rightBar = value; }
        }

        /// <summary>
        /// 划分份数（2/4）
        /// </summary>
        public int DivideCount
        {
            get { return divideCount; }
            set { divideCount = value; }
        }

        public List<Bar> DivideBarList
        {
            get { return divideBarList; }
            set { divideBarList = value; }
        }

        /// <summary>
        /// 划分出的玻璃列表
        /// </summary>
        public List<Glass> DivideGlassList
        {
            get { return divideGlassList; }
            set { divideGlassList = value; }
        }

        /// <summary>
        /// Selects a profile parameter set by product. If the ID is not 666666 and no product in
        /// the current product data has that ID, no Init method runs and the three width fields
        /// stay zero.
        /// </summary>
        private void InitProduct()
        {
            if (ProductID == 666666)
            {
                InitDefaultValue();
            }
            else
            {
                ProductInfoKS product = VirtualCCHelper.CurrentProductData.ProductInfoList.Find(x => x.Id == ProductID);
                if (product != null)
                {
                    // Products are matched by exact name; a known ID whose name matches none of
                    // the listed names falls back to InitDefaultValue.
                    if (product.Name == "非断桥系列平开窗外开")
                    {
                        InitPKCWK();
                    }
                    else if (product.Name == "双扇双轨左外右内")
                    {
                        InitTLCSG();
                    }
                    else if (product.Name == "非断桥系列平开窗内开")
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
        /// Sets every DXF dimension in millimetres, then copies the frame, mullion and leaf widths
        /// from DxfParameter's metre properties into the fields the geometry code uses.
        /// </summary>
        private void InitDefaultValue()
        {
            DxfParameter.FrameWidthMM = 41;
            DxfParameter.FrameDepthMM = 41;
            DxfParameter.MullionWidthMM = 54;
            DxfParameter.MullionDepthMM = 41;
            DxfParameter.LeafWidthMM = 54;
            DxfParameter.LeafDepthMM = 41;
            DxfParameter.MullionDepthOffsetMM = 0;
            DxfParameter.LeafDepthOffsetMM = 7;
            DxfParameter.GlassLeafDepthMM = 4.9f;
            DxfParameter.GlassLeafDepthOffsetMM = -7.7f;
            DxfParameter.GlassDepthMM = 4.9f;
            DxfParameter.GlassDepthOffsetMM = -28.79f;

            DxfParameter.HingeDepthOffsetMM = 15; //转角器位置
            DxfParameter.AddFrameLengthMM = 18; //框转角增加长度
            DxfParameter.AddMullionLengthMM = 0; //中横框转角增加长度
            DxfParameter.AddLeafLengthMM = 18; //扇转角增加长度

            DxfParameter.AddMullionFrameLengthMM = 0; // 框中梃交点增加长度
            DxfParameter.AddLeafFrameLengthMM = 23.3f; //框扇交点增加长度
            DxfParameter.AddLeafMullionLengthMM = 23.2f; //扇中梃交点增加长度
            DxfParameter.AddGlassLeafLengthMM = 17.93f; //扇玻璃压线交点增加长度
            DxfParameter.AddGlassFrameLengthMM = 17.93f; //框玻璃压线交点增加长度


            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }

        /// <summary>
        /// Differs from the default set mainly in a wider frame depth, a narrower leaf, thicker
        /// glass and a negative frame-to-glass length. It is the only set that also writes the two
        /// leaf way depth offsets.
        /// </summary>
        private void InitTLCSG()
        {
            Debug.Log("初始化：" + "双扇双轨左外右内");
            DxfParameter.FrameWidthMM = 30;
            DxfParameter.FrameDepthMM = 80;
            DxfParameter.MullionWidthMM = 54;
            DxfParameter.MullionDepthMM = 41;
            DxfParameter.LeafWidthMM = 46;
            DxfParameter.LeafDepthMM = 36.5f;
            DxfParameter.MullionDepthOffsetMM = 0;
            DxfParameter.LeafDepthOffsetMM = 7.9f;
            DxfParameter.GlassLeafDepthMM = 22;
            DxfParameter.GlassLeafDepthOffsetMM = -7.3f;
            DxfParameter.GlassDepthMM = 22;
            DxfParameter.GlassDepthOffsetMM = -23.8f;

            DxfParameter.HingeDepthOffsetMM = 15; //转角器位置
            DxfParameter.AddFrameLengthMM = 18; //框转角增加长度
            DxfParameter.AddMullionLengthMM = 0; //中横框转角增加长度
            DxfParameter.AddLeafLengthMM = 18; //扇转角增加长度

            DxfParameter.AddMullionFrameLengthMM = 0; // 框中梃交点增加长度
            DxfParameter.AddLeafFrameLengthMM = 10.5f; //框扇交点增加长度
            DxfParameter.AddLeafMullionLengthMM = 23.2f; //扇中梃交点增加长度
            DxfParameter.AddGlassLeafLengthMM = 15.0f; //扇玻璃压线交点增加长度
            DxfParameter.AddGlassFrameLengthMM = -9.0f; //框玻璃压线交点增加长度

            DxfParameter.Leaf0WayDepthOffsetMM = 7.9f;
            DxfParameter.Leaf1WayDepthOffsetMM = -36f;

            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }

        /// <summary>
        /// Assigns the same values as InitDefaultValue.
        /// </summary>
        private void InitPKCWK()
        {
            Debug.Log("初始化：" + "非断桥系列平开窗外开");
            DxfParameter.FrameWidthMM = 41;
            DxfParameter.FrameDepthMM = 41;
            DxfParameter.MullionWidthMM = 54;
            DxfParameter.MullionDepthMM = 41;
            DxfParameter.LeafWidthMM = 54;
            DxfParameter.LeafDepthMM = 41;
            DxfParameter.MullionDepthOffsetMM = 0;
            DxfParameter.LeafDepthOffsetMM = 7;
            DxfParameter.GlassLeafDepthMM = 4.9f;
            DxfParameter.GlassLeafDepthOffsetMM = -7.7f;
            DxfParameter.GlassDepthMM = 4.9f;
            DxfParameter.GlassDepthOffsetMM = -28.79f;

            DxfParameter.HingeDepthOffsetMM = 15; //转角器位置
            DxfParameter.AddFrameLengthMM = 18; //框转角增加长度
            DxfParameter.AddMullionLengthMM = 0; //中横框转角增加长度
            DxfParameter.AddLeafLengthMM = 18; //扇转角增加长度

            DxfParameter.AddMullionFrameLengthMM = 0; // 框中梃交点增加长度
            DxfParameter.AddLeafFrameLengthMM = 23.3f; //框扇交点增加长度
            DxfParameter.AddLeafMullionLengthMM = 23.2f; //扇中梃交点增加长度
            DxfParameter.AddGlassLeafLengthMM = 17.93f; //扇玻璃压线交点增加长度
            DxfParameter.AddGlassFrameLengthMM = 17.93f; //框玻璃压线交点增加长度


            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }

        private void InitPKCNK()
        {
            Debug.Log("初始化：" + "非断桥系列平开窗内开");
            DxfParameter.FrameWidthMM = 41;
            DxfParameter.FrameDepthMM = 41;
            DxfParameter.MullionWidthMM = 54;
            DxfParameter.MullionDepthMM = 41;
            DxfParameter.LeafWidthMM = 54;
            DxfParameter.LeafDepthMM = 41;
            DxfParameter.MullionDepthOffsetMM = 0;
            // Unlike the outward variant, the leaf and leaf-glass offsets are negative and the
            // frame-glass offset is smaller in magnitude.
            DxfParameter.LeafDepthOffsetMM = -7;
            DxfParameter.GlassLeafDepthMM = 4.9f;
            DxfParameter.GlassLeafDepthOffsetMM = -28;
            DxfParameter.GlassDepthMM = 4.9f;
            DxfParameter.GlassDepthOffsetMM = -7.3f;

            DxfParameter.HingeDepthOffsetMM = 15; //转角器位置
            DxfParameter.AddFrameLengthMM = 18; //框转角增加长度
            DxfParameter.AddMullionLengthMM = 0; //中横框转角增加长度
            DxfParameter.AddLeafLengthMM = 18; //扇转角增加长度

            DxfParameter.AddMullionFrameLengthMM = 0; // 框中梃交点增加长度
            DxfParameter.AddLeafFrameLengthMM = 23.3f; //框扇交点增加长度
            DxfParameter.AddLeafMullionLengthMM = 23.2f; //扇中梃交点增加长度
            DxfParameter.AddGlassLeafLengthMM = 17.93f; //扇玻璃压线交点增加长度
            DxfParameter.AddGlassFrameLengthMM = 17.93f; //框玻璃压线交点增加长度


            _frameWidthM = DxfParameter.FrameWidthM;
            _mullionWidthM = DxfParameter.MullionWidthM;
            _leafWidthM = DxfParameter.LeafWidthM;
        }

        /// <summary>
        /// Builds the frame once. For P1M (0, 0), P2M (1.2, 0.8) and width1M 0.6, the outer corners
        /// are p1 (0, 0), p2 (1.2, 0) and apex p3 (0.6, 0.8).
        /// </summary>
        public virtual void CalFrame()
        {
            var p1 = new Vector2(P1M.x, P1M.y);
            var p2 = new Vector2(P2M.x, P1M.y);
            var p3 = new Vector2(P2M.x - width1M, P2M.y);

            // Each pair of points defines a line offset from one outer edge by the frame width:
            // the bottom edge p1–p2, the left edge p1–p3 and the right edge p2–p3.
            var p1up = VirtualCCHelper.GetLineUpPt(p1, p2, p1, _frameWidthM);
            var p2up = VirtualCCHelper.GetLineUpPt(p1, p2, p2, _frameWidthM);
            var p1down = VirtualCCHelper.GetLineDownPt(p1, p3, p1, _frameWidthM);
            var p3down = VirtualCCHelper.GetLineDownPt(p1, p3, p3, _frameWidthM);
            var p2down = VirtualCCHelper.GetLineUpPt(p2, p3, p2, _frameWidthM);
            var p3up = VirtualCCHelper.GetLineUpPt(p2, p3, p3, _frameWidthM);

            // The three offset lines meet pairwise at the inner corners: bottom with left gives
            // p1upDown, bottom with right gives p1upUp, and left with right gives p2downDown.
            var p1upDown = VirtualCCHelper.GetIntersection(p1up, p2up, p1down, p3down);
            var p1upUp = VirtualCCHelper.GetIntersection(p1up, p2up, p2down, p3up);
            var p2downDown = VirtualCCHelper.GetIntersection(p2down, p3up, p1down, p3down);
            
  
            // Each edge bar's outline pairs its two outer corners with the two matching inner
            // corners, in the order the Bar constructor receives them.
            var points2 = new List<Vector3>();
            points2.Add(p1);
            points2.Add(p1upDown);
            points2.Add(p2);
            points2.Add(p1upUp);

            bottomBar = new Bar(BarPosition.AnyHorizental, p1, p2, points2, _frameWidthM, BarAlign.Center);

            var points3 = new List<Vector3>();
            points3.Add(p1upDown);
            points3.Add(p1);
            points3.Add(p2downDown);
            points3.Add(p3);

            // The left bar runs from the apex down to p1, and the right bar from p2 up to the
            // apex; ReCal keeps the same directions when it updates them.
            leftBar = new Bar(BarPosition.AnyHorizental, p3, p1, points3, _frameWidthM, BarAlign.Center);

            var points4 = new List<Vector3>();
            points4.Add(p2downDown);
            points4.Add(p3);
            points4.Add(p1upUp);
            points4.Add(p2);

            rightBar = new Bar(BarPosition.AnyHorizental, p2, p3, points4, _frameWidthM, BarAlign.Center);

            // Marks this frame as the owner of each bar and of itself.
            bottomBar.OwnElement = this;
            leftBar.OwnElement = this;
            rightBar.OwnElement = this;

            OwnElement = this;

            // The labels dimension the full width along the top, the full height on the right, and
            // the span from the apex x to the right edge at Level1.
            hUpInfoLabel = new InfoLabel(new Vector2(P1M.x, P2M.y), P2M,
                InfoLabelType.Level3, InfoLabelDirection.HorizentalUp);
            vRightInfoLabel = new InfoLabel(P1M, P2M,
                InfoLabelType.Level3, InfoLabelDirection.VerticalRight);
            hUpW1InfoLabel = new InfoLabel(new Vector2(P2M.x - Width1M, P2M.y), P2M,
                InfoLabelType.Level1, InfoLabelDirection.HorizentalUp);


            // The single undivided glass pane is the inner triangle formed by the three inner
            // corners.
            var pts = new List<Vector2>();
            pts.Add(p1upDown);
            pts.Add(p2downDown);
            pts.Add(p1upUp);

            var divideGlass = new Glass(p1upDown, p2downDown, pts);
            divideGlassList.Add(divideGlass);
        }

        /// <summary>
        /// Recomputes the same outer and inner corners as CalFrame from the current P1M, P2M and
        /// width1M and updates the existing bars and labels. It then adds mullions and glass for
        /// the current DivideCount. It throws if CalFrame has not created the bars and labels
        /// first.
        /// </summary>
        public override void ReCal()
        {
            var p1 = new Vector2(P1M.x, P1M.y);
            var p2 = new Vector2(P2M.x, P1M.y);
            var p3 = new Vector2(P2M.x - width1M, P2M.y);

            var p1up = VirtualCCHelper.GetLineUpPt(p1, p2, p1, _frameWidthM);
            var p2up = VirtualCCHelper.GetLineUpPt(p1, p2, p2, _frameWidthM);
            var p1down = VirtualCCHelper.GetLineDownPt(p1, p3, p1, _frameWidthM);
            var p3down = VirtualCCHelper.GetLineDownPt(p1, p3, p3, _frameWidthM);
            var p2down = VirtualCCHelper.GetLineUpPt(p2, p3, p2, _frameWidthM);
            var p3up = VirtualCCHelper.GetLineUpPt(p2, p3, p3, _frameWidthM);

            var p1upDown = VirtualCCHelper.GetIntersection(p1up, p2up, p1down, p3down);
            var p1upUp = VirtualCCHelper.GetIntersection(p1up, p2up, p2down, p3up);
            var p2downDown = VirtualCCHelper.GetIntersection(p2down, p3up, p1down, p3down);
            


            var points2 = new List<Vector3>();
            points2.Add(p1);
            points2.Add(p1upDown);
            points2.Add(p2);
            points2.Add(p1upUp);

            // UpdateBar sets the new ends and outline, and each bar's own ReCal follows it so the
            // bar reflects them.
            bottomBar.UpdateBar(p1, p2, points2);
            bottomBar.ReCal();


            var points3 = new List<Vector3>();
            points3.Add(p1upDown);
            points3.Add(p1);
            points3.Add(p2downDown);
            points3.Add(p3);

            leftBar.UpdateBar(p3, p1, points3);
            leftBar.ReCal();
     

            var points4 = new List<Vector3>();
            points4.Add(p2downDown);
            points4.Add(p3);
            points4.Add(p1upUp);
            points4.Add(p2);

            rightBar.UpdateBar(p2, p3, points4);
            rightBar.ReCal();
       

            // The full-width and height labels are placed from P1M plus WidthM/HeightM, and the
            // width-1 label from the apex x to P2M.
            hUpInfoLabel.UpdateLabel(new Vector2(P1M.x, P2M.y), new Vector2(P1M.x + WidthM, P2M.y));
            vRightInfoLabel.UpdateLabel(new Vector2(P1M.x + WidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM));
            hUpW1InfoLabel.UpdateLabel(new Vector2(P2M.x - Width1M, P2M.y), P2M);
           
            hUpInfoLabel.ReCal();
            vRightInfoLabel.ReCal();
            hUpW1InfoLabel.ReCal();

            // The width-1 label is shown only from 400 mm up, e.g. width1M 0.35 m (350 mm) hides
            // it and 0.6 m shows it.
            if (Width1MM < 400)
            {
                hUpW1InfoLabel.AttachObject.SetActive(false);
            }
            else
            {
                hUpW1InfoLabel.AttachObject.SetActive(true);
            }

            // For 2 or more divisions a vertical mullion runs from the midpoint of the inner
            // bottom edge to the inner apex. DivideCount 4 and 2 add glass panes, but any other
            // count of 2 or more adds only this mullion.
            if (divideCount >= 2)
            {
                var mullionTopPt = 0.5f * (p1upDown + p1upUp);

                // The mullion's two sides are the bottom midpoint shifted left and right by half
                // the mullion width, e.g. ±0.027 m for a 54 mm mullion.
                var bar1P1 = 0.5f * (p1upDown + p1upUp) - new Vector2(0.5f * _mullionWidthM, 0);
                var bar1P2 = 0.5f * (p1upDown + p1upUp) + new Vector2(0.5f * _mullionWidthM, 0);


                // A vertical line through each side point (the +100 in y only gives the line a
                // direction) is cut by the inner left or inner right edge line to find where the
                // mullion side meets it.
                var hw1P1 = VirtualCCHelper.GetIntersection(bar1P1, bar1P1 + new Vector2(0, 100), p1down, p3down);
                var hw1P2 = VirtualCCHelper.GetIntersection(bar1P2, bar1P2 + new Vector2(0, 100), p2down, p3up);

                // Outline of the vertical mullion: left foot, left edge meeting, inner apex, right
                // edge meeting, right foot.
                var points = new List<Vector3>();
                points.Add(bar1P1);
                points.Add(hw1P1);
                points.Add(p2downDown);
                points.Add(hw1P2);
                points.Add(bar1P2);

                var divideBar1 = new Bar(BarPosition.FrameTF, mullionTopPt, p2downDown, points, _mullionWidthM,
                    BarAlign.Center);

                divideBarList.Add(divideBar1);

                if (divideCount == 4)
                {
                    // The first slanted mullion starts at the left foot of the vertical one and
                    // follows the direction from the outer bottom midpoint to the point at the
                    // left x and apex height. In the 1.2 × 0.8 example that direction vector is
                    // (−0.6, 0.8).
                    var angle1 = VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween(new Vector2(1, 0),
                        new Vector2(p1.x, p3.y) - 0.5f * (p1 + p2)));
                    var mullion11Pt1 = bar1P1;
                    // A second point one unit along the angle defines the mullion's centre-side
                    // line for the intersections below.
                    var mullion11Pt2 = new Vector2((float)(mullion11Pt1.x + Math.Cos(angle1)),
                        (float)(mullion11Pt1.y + Math.Sin(angle1)));

                    // Where this side line meets the inner left edge line.
                    var hwPt1 =
                        VirtualCCHelper.GetIntersection(mullion11Pt1, mullion11Pt2, p1down, p3down);

                    // Offsetting by the mullion width gives the opposite side; it meets the inner
                    // left edge at hwPt2 and the inner bottom edge at otherPt1.
                    var mullion12Pt1 =
                        VirtualCCHelper.GetLineDownPt(mullion11Pt2, mullion11Pt1, mullion11Pt1, _mullionWidthM);
                    var mullion12Pt2 =
                        VirtualCCHelper.GetLineDownPt(mullion11Pt2, mullion11Pt1, mullion11Pt2, _mullionWidthM);

                    var hwPt2 =
                        VirtualCCHelper.GetIntersection(mullion12Pt1, mullion12Pt2, p1down, p3down);

                    var otherPt1 = VirtualCCHelper.GetIntersection(mullion12Pt1, mullion12Pt2, p1up, p2up);

                    var mullion12PointBot = new List<Vector3>();
                    mullion12PointBot.Add(hwPt2);
                    mullion12PointBot.Add(hwPt1);
                    mullion12PointBot.Add(otherPt1);
                    mullion12PointBot.Add(mullion11Pt1);

                    // The bar's axis runs between the midpoints of its two edge meetings.
                    var mullion12 = new Bar(BarPosition.Any, 0.5f * (hwPt2 + hwPt1), 0.5f * (otherPt1 + mullion11Pt1),
                        mullion12PointBot, _mullionWidthM,
                        BarAlign.Center);

                    divideBarList.Add(mullion12);

                    // The right slanted mullion mirrors the left one: it starts at the vertical
                    // mullion's right foot and heads toward the point at the right x and apex
                    // height, (0.6, 0.8) in the example.
                    var angle2 = VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween(new Vector2(1, 0),
                        new Vector2(p2.x, p3.y) - 0.5f * (p1 + p2)));
                    var mullion21Pt1 = bar1P2;
                    var mullion21Pt2 = new Vector2((float)(mullion21Pt1.x + Math.Cos(angle2)),
                        (float)(mullion21Pt1.y + Math.Sin(angle2)));

                    var hwPt3 =
                        VirtualCCHelper.GetIntersection(mullion21Pt1, mullion21Pt2, p2down, p3up);

                    var mullion22Pt1 =
                        VirtualCCHelper.GetLineDownPt(mullion21Pt1, mullion21Pt2, mullion21Pt1, _mullionWidthM);
                    var mullion22Pt2 =
                        VirtualCCHelper.GetLineDownPt(mullion21Pt1, mullion21Pt2, mullion21Pt2, _mullionWidthM);

                    var hwPt4 =
                        VirtualCCHelper.GetIntersection(mullion22Pt1, mullion22Pt2, p2down, p3up);

                    var otherPt2 = VirtualCCHelper.GetIntersection(mullion22Pt1, mullion22Pt2, p1up, p2up);

                    var mullion21PointBot = new List<Vector3>();
                    mullion21PointBot.Add(otherPt2);
                    mullion21PointBot.Add(mullion21Pt1);
                    mullion21PointBot.Add(hwPt4);
                    mullion21PointBot.Add(hwPt3);

                    var mullion21 = new Bar(BarPosition.Any, 0.5f * (otherPt2 + mullion21Pt1), 0.5f * (hwPt4 + hwPt3),
                        mullion21PointBot,
                        _mullionWidthM, BarAlign.Center);

                    divideBarList.Add(mullion21);


                    #region 计算划分后的玻璃

                    // Four triangular panes come out of the split: the bottom-left corner, the
                    // left strip beside the vertical mullion, the bottom-right corner and the
                    // right strip.
                    var pts11 = new List<Vector2>();
                    pts11.Add(p1upDown);
                    pts11.Add(hwPt2);
                    pts11.Add(otherPt1);

                    var divideGlass11 = new Glass(p1upDown, hwPt2, pts11);

                    divideGlassList.Add(divideGlass11);


                    var pts12 = new List<Vector2>();
                    pts12.Add(hwPt1);
                    pts12.Add(hw1P1);
                    pts12.Add(bar1P1);

                    var divideGlass12 = new Glass(hwPt1, hw1P1, pts12);

                    divideGlassList.Add(divideGlass12);


                    var pts21 = new List<Vector2>();
                    pts21.Add(otherPt2);
                    pts21.Add(hwPt4);
                    pts21.Add(p1upUp);

                    var divideGlass21 = new Glass(otherPt2, hwPt4, pts21);

                    divideGlassList.Add(divideGlass21);


                    var pts22 = new List<Vector2>();
                    pts22.Add(mullion21Pt1);
                    pts22.Add(hw1P2);
                    pts22.Add(hwPt3);

                    var divideGlass22 = new Glass(mullion21Pt1, hw1P2, pts22);

                    divideGlassList.Add(divideGlass22);

                    #endregion
                }
                else if (divideCount == 2)
                {
                    //计算划分后的玻璃
                    var pts1 = new List<Vector2>();
                    // With two divisions the panes are the triangles on either side of the
                    // vertical mullion, each between the inner bottom edge, one frame edge and one
                    // mullion side.
                    pts1.Add(p1upDown);
                    pts1.Add(hw1P1);
                    pts1.Add(bar1P1);

                    var divideGlass1 = new Glass(p1upDown, hw1P1, pts1);
                    divideGlassList.Add(divideGlass1);

                    var pts2 = new List<Vector2>();
                    pts2.Add(hw1P2);
                    pts2.Add(p1upUp);
                    pts2.Add(bar1P2);


                    var divideGlass2 = new Glass(hw1P2, p1upUp, pts2);
                    divideGlassList.Add(divideGlass2);
                }
            }
            else
            {
                // Without division the single inner-triangle pane is added again, as in CalFrame.
                var pts = new List<Vector2>();
                pts.Add(p1upDown);
                pts.Add(p2downDown);
                pts.Add(p1upUp);

                var divideGlass = new Glass(p1upDown, p2downDown, pts);
                divideGlassList.Add(divideGlass);
            }
        }

        /// <summary>
        /// 更新并显示信息
        /// </summary>
        public virtual void UpdateInfo()
        {
            // Each label is changed only if it and its attached object exist, so this can be
            // called before CalFrame without throwing.
            if (hUpInfoLabel != null && hUpInfoLabel.AttachObject != null)
            {
                hUpInfoLabel.AttachObject.SetActive(hUpShow);
            }
            if (hUpW1InfoLabel != null && hUpW1InfoLabel.AttachObject != null)
            {
                hUpW1InfoLabel.AttachObject.SetActive(hDownShow);
            }
            if (vRightInfoLabel != null && vRightInfoLabel.AttachObject != null)
            {
                vRightInfoLabel.AttachObject.SetActive(vRightShow);
            }
        }

        /// <summary>
        /// Runs a full ReCal.
        /// </summary>
        public virtual void ReCalHorizontalOffset()
        {
            //方便子类重新对应
            ReCal();
        }

        /// <summary>
        /// Returns false for every touch point, so this frame never reports a hit.
        /// </summary>
        public override bool CheckIn(Vector3 touchPt)
        {
            return false;
        }
    }
}
