/*
 * Models a rectangular window frame topped by a circular arc. It builds the four straight edge
 * bars plus an ArcBar over the top edge, and manages the vertical bars and glass panes placed
 * inside the arched area. CalFrame creates the bars, info labels and optional brick wall. ReCal
 * dereferences those objects, moves them after a size or position change, and re-fits every arc
 * bar and arc glass to the arc's inner circle. Touch handling splits the frame into an inset
 * rectangle, which the base Frame handles, and the band above it, which CheckIn, AddBar,
 * CheckInArc and AddGlass handle here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Models;
using UnityEngine;
using CCFrame.Utility;
using Assets.Scripts.Interface;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 斜弓窗
    /// </summary>
    public class FrameSA : Frame
    {
        /// <summary>
        /// 弓圆弧弓背高
        /// </summary>
        protected float _arcHeightM = 0.8f;
        /// <summary>
        /// 弓圆弧
        /// </summary>
        protected ArcBar arcBar = null;
        /// <summary>
        /// 弓背圆心 单位：米
        /// </summary>
        protected Vector2 arcCenterPt = new Vector2();
        /// <summary>
        /// 原弓背高
        /// </summary>
        protected float _arcHeightMPre;
        public List<Bar> ArcHBarList = new List<Bar>();
        /// <summary>
        /// Vertical bars that stand on the top edge and reach up to the arc. ReCal re-fits each one
        /// to the arc's inner circle, and their edge x positions split the arc area into separate
        /// panes.
        /// </summary>
        public List<Bar> ArcVBarList = new List<Bar>();
        /// <summary>
        /// Glass panes inside the arc area, which ReCal refits. When ArcVBarList is empty each pane
        /// is the whole arc segment; otherwise each pane covers the strip between its neighbouring
        /// bar edges.
        /// </summary>
        public List<Glass> ArcGlassList = new List<Glass>();
        public List<InfoLabel> ArcVBarInfoList = new List<InfoLabel>();
        /// <summary>
        /// Only records the type name; the bars are not built until CalFrame runs.
        /// </summary>
        public FrameSA(FrameParameter frameParameter, BarJoinType _barJoinType)
            : base(frameParameter, _barJoinType)
        {
            TypeName = "FrameSA";
        }

        /// <summary>
        /// 弓圆弧
        /// </summary>
        public ArcBar ArcBar
        {
            get
            {
                return arcBar;
            }

            set
            {
                arcBar = value;
            }
        }


        /// <summary>
        /// 弓背高度 M 单位为 m
        /// </summary>
        public float ArcHeightM
        {
            get
            {
                return _arcHeightM;
            }
            set
            {
                _arcHeightM = value;
            }
        }

        /// <summary>
        /// 弓背高度 mm 单位为 mm
        /// </summary>
        public float ArcHeightMM
        {
            get
            {
                // The value is stored in meters, and reading it in millimeters scales by 1000 and
                // rounds, so 0.8 m reads as 800 mm.
                return VirtualCCHelper.RoundMM(_arcHeightM * 1000f);
            }
            set
            {
                // Writing 800 stores RoundM(0.8) meters. Both height accessors read and write the
                // same meter field, so ArcHeightM and ArcHeightMM describe one value.
                _arcHeightM = VirtualCCHelper.RoundM(value * 0.001f);
            }
        }
        /// <summary>
        /// 原弓背高度  M 单位为m
        /// </summary>
        public float ArcHeightMPre
        {
            get
            {
                return _arcHeightMPre;
            }

            set
            {
                _arcHeightMPre = value;
            }
        }

        public override float KShowWidth
        {
            get
            {
                // The arc does not widen the frame, so the shown width stays the rectangle's
                // width.
                return WidthM;
            }
        }

        public override float KShowHeight
        {
            get
            {
                // The arc rises above the rectangle, so the shown height adds it: a 1.5 m frame
                // with a 0.8 m arc shows as 2.3 m.
                return HeightM + ArcHeightM;
            }
        }

        /// <summary>
        /// 原弓背高度  M
        /// </summary>
        public float ArcHeightMMPre
        {
            get
            {
                // Applies the same meter-to-millimeter rounding as ArcHeightMM to the stored
                // previous arc height.
                return VirtualCCHelper.RoundMM(_arcHeightMPre * 1000f);
            }
            set
            {
                _arcHeightMPre = VirtualCCHelper.RoundM(value * 0.001f);
            }
        }
        /// <summary>
        /// 计算平开窗的四个边
        /// </summary>
        public override void CalFrame()
        {
            float frameXDisM = 0.5f * WidthM;
            float frameYDisM = 0.5f * HeightM;

            // Straight45 gives mitred 45° corners, while StraightH and Arc give square 90° cuts.
            // Any other join type keeps the Cut45 default.
            BarCutType barCutTye = BarCutType.Cut45;
            if (BarJoinType == BarJoinType.Straight45)
            {
                barCutTye = BarCutType.Cut45;
            }
            else if (BarJoinType == BarJoinType.StraightH)
            {
                barCutTye = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.Arc)
            {
                barCutTye = BarCutType.Cut90;
            }
            // Every edge bar and the arc bar share the frame profile width, _frameWidthM.
            float mullionWidthM = _frameWidthM;
            float leftBarWidthM = mullionWidthM;
            float rightBarWidthM = mullionWidthM;
            float topBarWidthM = mullionWidthM;
            float bottomBarWidthM = mullionWidthM;
            float arcBarWidthM = mullionWidthM;
            if (barCutTye == BarCutType.Cut45)
            {
                // With mitred corners all four bars span the full rectangle: left and right run
                // the full height, and top and bottom run the full width, overlapping at each
                // corner.
                leftBar = new Bar(BarPosition.Left, barCutTye,P1M, new Vector2(P1M.x + mullionWidthM, P2M.y), leftBarWidthM);
                //右边横杆
                rightBar = new Bar(BarPosition.Right, barCutTye, new Vector2(P2M.x - mullionWidthM, P1M.y), P2M, rightBarWidthM);
                //顶边横杆

                topBar = new Bar(BarPosition.Top, barCutTye, new Vector2(P1M.x, P2M.y - mullionWidthM),P2M, topBarWidthM);
                //底边横杆
                bottomBar = new Bar(BarPosition.Bottom, barCutTye, P1M, new Vector2(P2M.x, P1M.y + mullionWidthM), bottomBarWidthM);
                
                
            }
            else if (barCutTye == BarCutType.Cut90)
            {
                if (BarJoinType == BarJoinType.StraightH)
                {
                    // For StraightH the top and bottom bars run the full width, and the side bars
                    // are shortened by one frame width at each end to sit between them. For
                    // example, a 1.5 m high frame with a 0.06 m profile gives side bars 1.38 m
                    // long.
                    leftBar = new Bar(BarPosition.Left, barCutTye,
                        new Vector2(P1M.x, P1M.y + mullionWidthM), new Vector2(P1M.x + mullionWidthM, P2M.y-mullionWidthM), leftBarWidthM);
                    //右边横杆
                    rightBar = new Bar(BarPosition.Right, barCutTye, new Vector2(P2M.x - mullionWidthM, P1M.y+mullionWidthM), new Vector2(P2M.x, P2M.y - mullionWidthM), rightBarWidthM);
                    //顶边横杆

                    topBar = new Bar(BarPosition.Top, barCutTye,new Vector2(P1M.x,P2M.y-mullionWidthM), P2M, topBarWidthM);
                    //底边横杆
                    bottomBar = new Bar(BarPosition.Bottom, barCutTye, P1M, new Vector2(P2M.x,P1M.y+mullionWidthM), bottomBarWidthM);
                }
                else if (BarJoinType == BarJoinType.Arc)
                {
                    // For Arc the sides run the full height, and the top and bottom bars are
                    // shortened by one frame width at each end, the reverse of StraightH.
                    leftBar = new Bar(BarPosition.Left, barCutTye,P1M, new Vector2(P1M.x + mullionWidthM, P2M.y), leftBarWidthM);
                    //右边横杆
                    rightBar = new Bar(BarPosition.Right, barCutTye, new Vector2(P2M.x - mullionWidthM, P1M.y), P2M, rightBarWidthM);
                    //顶边横杆
                    topBar = new Bar(BarPosition.Top, barCutTye, new Vector2(P1M.x + mullionWidthM, P2M.y - mullionWidthM),new Vector2(P2M.x - mullionWidthM, P2M.y), topBarWidthM);
                    //底边横杆
                    bottomBar = new Bar(BarPosition.Bottom, barCutTye, new Vector2(P1M.x + mullionWidthM, P1M.y), new Vector2(P2M.x - mullionWidthM, P1M.y + mullionWidthM), bottomBarWidthM);
                    
                }
                else
                {
                    // This branch uses full-height sides and full-width top and bottom bars, as in
                    // the mitred case.
                    leftBar = new Bar(BarPosition.Left, barCutTye, P1M, new Vector2(P1M.x + mullionWidthM, P2M.y), leftBarWidthM);
                    rightBar = new Bar(BarPosition.Right, barCutTye, new Vector2(P2M.x - mullionWidthM, P1M.y), P2M, rightBarWidthM);
                    //顶边横杆
                    
                    
                    topBar = new Bar(BarPosition.Top, barCutTye,new Vector2(P1M.x,P2M.y-mullionWidthM),P2M, topBarWidthM);
                    //底边横杆
                    
                    bottomBar = new Bar(BarPosition.Bottom, barCutTye,P1M,new Vector2(P2M.x,P1M.y + mullionWidthM), bottomBarWidthM);
                }
            }
            //构造弓圆弧
            arcBar = new ArcBar(BarPosition.Top, new Vector2(P1M.x, P2M.y), P2M, arcBarWidthM,_arcHeightM);
            //增加横杆列表
            FrameBarList.Add(leftBar);
            FrameBarList.Add(rightBar);
            FrameBarList.Add(topBar);
            FrameBarList.Add(bottomBar);
            // arcBar is held only in its own field, not in FrameBarList, so the ForEach below does
            // not reach it and its owner must be set here.
            arcBar.OwnElement = this;

            FrameBarList.ForEach(x =>
            {
                x.OwnElement = this;
            });

            //构造水平防盗条
            hDownInfoLabel = new InfoLabel(P1M, P2M, InfoLabelType.Level3, InfoLabelDirection.HorizentalDown);
            //构造垂直防盗条
            vRightInfoLabel = new InfoLabel(P1M, P2M, InfoLabelType.Level3, InfoLabelDirection.VerticalRight);
            // The top and left labels are not drawn, but ReCal's base moves them.
            hUpInfoLabel = new InfoLabel(new Vector2(P1M.x, P2M.y), P2M, InfoLabelType.Level3, InfoLabelDirection.HorizentalUp);
            vLeftInfoLabel = new InfoLabel(P1M, new Vector2(P1M.x, P2M.y), InfoLabelType.Level3, InfoLabelDirection.VerticalLeft);
            //构造砖墙

            if (wallShow)
            {
                // The wall spans from the world origin to the bottom-right corner's x at the
                // frame's bottom y. ReCal later resizes it, so brickWall must exist whenever
                // wallShow is true there.
                brickWall = new BrickWall(Vector2.zero, new Vector2(P2M.x, P1M.y));
            }

            OwnElement = this;
        }

        /// <summary>
        /// 重新计算，更新宽高和位置后
        /// </summary>
        public override void ReCal()
        {
            //仅用于在更新后的重计算，创建新窗框不能调用
            base.ReCal();



            // ReCal dereferences arcBar, and also brickWall when wallShow is set, so CalFrame must
            // already have run. Here the arc is re-anchored to the current top-left and top-right
            // corners and takes the current arc height before recomputing.
            arcBar.UpdateBar(new Vector2(P1M.x, P2M.y), P2M);
            arcBar.ArcHeightM = _arcHeightM;
            arcBar.ReCal();
            // Each arc vertical bar is re-fitted in place. Its edge x positions are kept, its
            // bottom moves to the frame's top edge, and its top moves onto the arc's inner circle.
            ArcVBarList.ForEach(b =>
            {
                Vector2 leftInPt = Vector2.zero;
                Vector2 leftOutPt = Vector2.zero;
                Vector2 rightInPt = Vector2.zero;
                Vector2 rightOutPt = Vector2.zero;
                //重定横杆位置
                bool isneedDel1 = VirtualCCHelper.LineInterCircle(new Vector2(b.P1M.x, -100), new Vector2(b.P1M.x, 100), arcBar.ArcCenterPt + arcBar.CenterPtM, arcBar.InRadius * arcBar.InRadius, ref leftOutPt, ref leftInPt);
                bool isneedDel2 = VirtualCCHelper.LineInterCircle(new Vector2(b.P2M.x, -100), new Vector2(b.P2M.x, 100), arcBar.ArcCenterPt + arcBar.CenterPtM, arcBar.InRadius * arcBar.InRadius, ref rightOutPt, ref rightInPt);
                //计算角度
                Vector2 barVec = rightInPt - leftInPt;
                Vector2 yVec = new Vector2(1f, 0f);
                float angle2 = VirtualCCHelper.AngleBetween(yVec, barVec);
                // The bottom sits HeightM above P1M.y and the top is the right-edge intersection.
                // The angle of the line between the two intersections, measured from the x axis,
                // gives the cut of the bar's top.
                b.UpdateBar(new Vector2(b.P1M.x, HeightM + P1M.y), rightInPt, angle2);

            });
            ArcVBarList.ForEach(
              b => b.ReCal()
              );

            //重定圆弧的玻璃
            Vector2 bottomVecpt = new Vector2(P1M.x, P2M.y);
            Vector2 topVecpt = new Vector2(P2M.x, P2M.y);
            // The arc geometry is rebuilt from the frame's own fields rather than read from
            // arcBar: the two top corners plus the apex, which sits _arcHeightM above the midpoint
            // of the top edge.
            Vector2 arceVecPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM);
            Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(bottomVecpt, arceVecPt, topVecpt);
            // The glass follows the inner edge of the arc, so the radius is reduced by the frame
            // width. For a circle through the three points, a 2 m wide frame with a 0.8 m rise has
            // radius (1² + 0.8²) / (2 × 0.8) = 1.025 m. With a 0.06 m frame that gives 0.965 m.
            float inRadius = Vector2.Distance(arcCenterPt, arceVecPt) - _frameWidthM;
            //求交点
            Vector2 leftPt = Vector2.zero;
            Vector2 rightPt = Vector2.zero;
            // The inner apex, one frame width below the outer apex, is the middle point passed to
            // the outline builders.
            Vector2 topPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM - _frameWidthM);
            // The top-edge line meets the inner circle at leftPt and rightPt, the two ends of the
            // arc glass along the top edge.
            bool isInter = VirtualCCHelper.LineInterCircle(bottomVecpt, topVecpt, arcCenterPt, inRadius * inRadius, ref leftPt, ref rightPt);
            // With no arc vertical bars, every arc pane is rebuilt as the full segment between
            // leftPt and rightPt.
            if (ArcVBarList.Count == 0)
            {
                ArcGlassList.ForEach(g =>
                {
                    List<Vector2> glassList = new List<Vector2>();
                    Vector2 leftInPt = leftPt;
                    Vector2 rightInPt = rightPt;
                    GetGlassList(ref glassList, leftPt, topPt, rightPt, leftInPt, rightInPt);
                    g.UpdateSize(glassList);
                });
                ArcGlassList.ForEach(
                  b => b.ReCal()
                  );
            }
            else
            {
                //弓背有竖杆
                ArcGlassList.ForEach(g =>
                {
                    // xList collects every boundary in the arc area: the two inner-circle ends on
                    // the top edge and both edge x positions of every arc vertical bar.
                    List<Vector2> glassList = new List<Vector2>();
                    List<float> xList = new List<float>();
                    xList.Add(leftPt.x);
                    ArcVBarList.ForEach(bar => xList.Add(bar.P1M.x));
                    ArcVBarList.ForEach(bar => xList.Add(bar.P2M.x));
                    xList.Add(rightPt.x);
                    xList = xList.OrderBy(x => x).ToList<float>();
                    // After sorting, leftX is the last boundary left of the pane's center and
                    // rightX the first boundary right of it. For example, boundaries 0.1, 0.97,
                    // 1.03 and 1.9 with a center at 1.5 give 1.03 and 1.9. If no boundary lies on
                    // a side, List.Find and FindLast return 0.
                    float leftX = xList.FindLast((float ptX) => ptX < g.CenterPtM.x);
                    float rightX = xList.Find((float ptX) => ptX > g.CenterPtM.x);
                    //y求交点
                    Vector2 leftInPt = leftPt;
                    Vector2 rightInPt = rightPt;
                    Vector2 leftOutPt = Vector2.zero;
                    Vector2 rightOutPt = Vector2.zero;
                    // Vertical lines at leftX and rightX are cut with the inner circle. leftInPt
                    // and rightInPt start as the top-edge ends and take the second ref result of
                    // each intersection.
                    bool isInter2 = VirtualCCHelper.LineInterCircle(new Vector2(leftX, -100), new Vector2(leftX, 100), arcCenterPt, inRadius * inRadius, ref leftOutPt, ref leftInPt);
                    bool isInter3 = VirtualCCHelper.LineInterCircle(new Vector2(rightX, -100), new Vector2(rightX, 100), arcCenterPt, inRadius * inRadius, ref rightOutPt, ref rightInPt);
                    // The pane becomes a strip running from the top edge height P2M.y up to the
                    // inner arc, between the two intersections.
                    GetGlassPartList(ref glassList, leftPt, topPt, rightPt, leftInPt, rightInPt, P2M.y);
                    g.UpdateSize(glassList);
                });
                ArcGlassList.ForEach(
                  b => b.ReCal()
                  );
            }
            //构造砖墙

            if (wallShow)
            {
                // The wall is rebuilt from the frame's left edge at y 0 up to the frame's bottom
                // y, and sits at z 0.01.
                brickWall.UpdateWall(new Vector3(P1M.x, 0f, 0.01f), new Vector3(P1M.x + WidthM, P1M.y, 0.01f));
                brickWall.ReCal();
            }
            UpdateJoinBar();
        }

        /// <summary>
        /// 平分后的水平平开窗调整，用于奇偶窗位置调整
        /// 主要保证柱子的中间玻璃和横杆对齐
        /// </summary>
        public override void ReCalHorizontalOffset()
        {

            // Only the base adjustment runs; ArcVBarList and ArcGlassList are not touched here.
            base.ReCalHorizontalOffset();


        }

        /// <summary>
        /// 检查是否在窗框空白空间
        /// </summary>
        /// <param name="touchPt">屏幕坐标</param>
        /// <returns></returns>
        public override bool CheckIn(Vector3 touchPt)
        {
            //转到屏幕坐标
            Vector3 bottomLeftPt = Camera.main.WorldToScreenPoint(P1M3 + 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0));
            // The hit zone is the frame rectangle inset by 1.5 frame widths on every side,
            // projected to screen space through Camera.main. For example, a 0.06 m profile moves
            // each edge 0.09 m inwards.
            Vector3 topRightPt = Camera.main.WorldToScreenPoint(P2M3 - 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0));
            // Touches beside the inset rectangle always return false.
            if (touchPt.x > bottomLeftPt.x && touchPt.x < topRightPt.x)
            {
                if (touchPt.y > bottomLeftPt.y && touchPt.y < topRightPt.y)
                {
                    //横杆检查
                    foreach (var barItem in HBarList)
                    {
                        // Each horizontal bar is widened by half a mullion above and below before
                        // the screen box test, so a touch anywhere on a bar's visible width counts
                        // as on the bar and blocks the command.
                        Vector3 barP1M3 = Camera.main.WorldToScreenPoint(barItem.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                        Vector3 barP2M3 = Camera.main.WorldToScreenPoint(barItem.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                        //在横杆区域内
                        if (VirtualCCHelper.CheckPtIn(barP1M3, barP2M3, touchPt))
                        {
                            return false;
                        }
                    }
                    //竖杆检查
                    foreach (var barItem in VBarList)
                    {
                        // Vertical bars get the same half-mullion widening to the left and right.
                        Vector3 barP1M3 = Camera.main.WorldToScreenPoint(barItem.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                        Vector3 barP2M3 = Camera.main.WorldToScreenPoint(barItem.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                        //在竖杆区域内
                        if (VirtualCCHelper.CheckPtIn(barP1M3, barP2M3, touchPt))
                        {
                            return false;
                        }
                    }
                    //在玻璃中
                    foreach (CCBase glass in CCBaseList)
                    {
                        // A touch on an item in CCBaseList is refused, except that
                        // Create_GlassLeaf may go onto a ScreenLeaf and Create_ScreenLeaf onto a
                        // GlassLeaf. When the item is allowed, the loop moves on to the next item.
                        Vector3 glassP1M3 = Camera.main.WorldToScreenPoint(glass.P1M3);
                        Vector3 ExtraScreenPtPt2 = Camera.main.WorldToScreenPoint(glass.P2M3);
                        if (VirtualCCHelper.CheckPtIn(glassP1M3, ExtraScreenPtPt2, touchPt))
                        {
                            if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                            {
                                //在底部空间玻璃上允许增加电动玻璃
                                ScreenLeaf tt = glass as ScreenLeaf;
                                if (tt == null) return false;
                            }
                            else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                            {
                                //在底部空间玻璃上允许增加电动纱扇
                                GlassLeaf tt = glass as GlassLeaf;
                                if (tt == null) return false;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }

                    // A touch inside the rectangle and clear of every bar and blocking item is on
                    // free space.
                    return true;
                }
                else
                {
                    // Outside the rectangle's y range, only glass, vertical-bar and horizontal-bar
                    // creation can target the arc area; any other command returns false.
                    if (VirtualCCHelper.CmdType == CommandType.Create_Glass
                        || VirtualCCHelper.CmdType == CommandType.Create_VBar
                        || VirtualCCHelper.CmdType == CommandType.Create_HBar)
                    {
                        //判断是否选中到弓圆弧内部
                        if (touchPt.y > topRightPt.y)
                        {
                            // The arc bar's world center is ArcCenterPt plus CenterPtM. It is
                            // projected to screen space so that distances compare in pixels.
                            Vector3 arcCenterScreenPt = Camera.main.WorldToScreenPoint(new Vector3((arcBar.ArcCenterPt + arcBar.CenterPtM).x, (arcBar.ArcCenterPt + arcBar.CenterPtM).y, 0));
                            Vector3 topScreenP2MPt = Camera.main.WorldToScreenPoint(P2M);
                            // The screen distance to the top-right corner P2M sets the limit
                            // radius, so a touch farther from the center than that corner is
                            // outside the arc. The Vector3 screen points convert to Vector2, which
                            // drops z.
                            if (Vector2.Distance(touchPt, arcCenterScreenPt) > Vector2.Distance(topScreenP2MPt, arcCenterScreenPt))
                            {
                                return false;
                            }
                            // Inside the arc, horizontal bars, ArcVBarList bars and arc panes all
                            // block the touch. Arc pane boxes are widened by half a mullion on
                            // each side.
                            foreach (var barItem in HBarList)
                            {
                                Vector3 barP1M3 = Camera.main.WorldToScreenPoint(barItem.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                                Vector3 barP2M3 = Camera.main.WorldToScreenPoint(barItem.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                                //在横杆区域内
                                if (VirtualCCHelper.CheckPtIn(barP1M3, barP2M3, touchPt))
                                {
                                    return false;
                                }
                            }
                            //竖杆检查
                            foreach (var barItem in ArcVBarList)
                            {
                                Vector3 barP1M3 = Camera.main.WorldToScreenPoint(barItem.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                                Vector3 barP2M3 = Camera.main.WorldToScreenPoint(barItem.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                                //在竖杆区域内
                                if (VirtualCCHelper.CheckPtIn(barP1M3, barP2M3, touchPt))
                                {
                                    return false;
                                }
                            }
                            //在玻璃中
                            foreach (Glass glass in ArcGlassList)
                            {
                                Vector3 glassP1M3 = Camera.main.WorldToScreenPoint(glass.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                                Vector3 ExtraScreenPtPt2 = Camera.main.WorldToScreenPoint(glass.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                                if (VirtualCCHelper.CheckPtIn(glassP1M3, ExtraScreenPtPt2, touchPt))
                                {
                                    return false;
                                }
                            }
                            //在玻璃中
                            foreach (CCBase glass in CCBaseList)
                            {
                                // Only Create_Glass, Create_VBar or Create_HBar reach this branch,
                                // so any CCBaseList item under the touch returns false here.
                                Vector3 glassP1M3 = Camera.main.WorldToScreenPoint(glass.P1M3);
                                Vector3 ExtraScreenPtPt2 = Camera.main.WorldToScreenPoint(glass.P2M3);
                                if (VirtualCCHelper.CheckPtIn(glassP1M3, ExtraScreenPtPt2, touchPt))
                                {
                                    if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                                    {
                                        //在底部空间玻璃上允许增加电动玻璃
                                        ScreenLeaf tt = glass as ScreenLeaf;
                                        if (tt == null) return false;
                                    }
                                    else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                                    {
                                        //在底部空间玻璃上允许增加电动纱扇
                                        GlassLeaf tt = glass as GlassLeaf;
                                        if (tt == null) return false;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                            // A touch inside the arc circle and clear of its bars and panes is on
                            // free arc space.
                            return true;
                        }
                    }
                    return false;
                }

            }
            // Touches outside the rectangle's x range always return false.
            return false;
        }

        /// <summary>
        /// 平开窗 增加竖杆
        /// </summary>
        /// <param name="touchPt">选择点 单位：屏幕坐标</param>
        /// <returns></returns>
        public override BarStruct AddBar(Vector3 touchPt, BarPosition barType)
        {
            //转到屏幕坐标
            Vector3 bottomLeftPt = P1M3 + 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0);
            // Unlike CheckIn, these bounds stay in world meters with no camera projection, so
            // touchPt is compared as a world point.
            Vector3 topRightPt = P2M3 - 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0);
            if (touchPt.x > bottomLeftPt.x && touchPt.x < topRightPt.x)
            {
                if (touchPt.y > bottomLeftPt.y && touchPt.y < topRightPt.y)
                {

                    // Touches inside the inset rectangle go to the base frame's bar logic; only
                    // the band above it is handled here.
                    return base.AddBar(touchPt, barType);

                }
                //判断是否选中到弓圆弧内部
                else if (touchPt.y > topRightPt.y)
                {
                    Bar newBar = null;
                    Bar lowBar = null;
                    Bar surperBar = null;
                    // The arc area takes vertical bars only, so a horizontal bar request returns
                    // null.
                    if (barType == BarPosition.Horizental)
                    {
                        return null;
                    }
                    else if (barType == BarPosition.Vertical)
                    {
                        Vector2 touchPt0 = Vector2.zero;
                        Vector2 touchPt1 = Vector2.zero;//新竖杆位置


                        // The new bar stands on topBar and ends under arcBar, and both are
                        // returned as influenced parts.
                        lowBar = topBar;
                        surperBar = arcBar;


                        Vector2 leftPt = Vector2.zero;
                        Vector2 leftPt2 = Vector2.zero;
                        Vector2 rightPt = Vector2.zero;
                        Vector2 rightPt2 = Vector2.zero;
                        //重定横杆位置
                        bool isneedDel1 = VirtualCCHelper.LineInterCircle(new Vector2(touchPt.x - _mullionWidthM * 0.5f, touchPt.y), new Vector2(touchPt.x - _mullionWidthM * 0.5f, 100), arcBar.ArcCenterPt + arcBar.CenterPtM, arcBar.InRadius * arcBar.InRadius, ref leftPt2, ref leftPt);
                        // Vertical lines at touch x minus and plus half a mullion, starting at the
                        // touch height, are cut with the arc's inner circle. For example, a touch
                        // at x 1.0 with a 0.06 m mullion tests x 0.97 and x 1.03.
                        bool isneedDel2 = VirtualCCHelper.LineInterCircle(new Vector2(touchPt.x + _mullionWidthM * 0.5f, touchPt.y), new Vector2(touchPt.x + _mullionWidthM * 0.5f, 100), arcBar.ArcCenterPt + arcBar.CenterPtM, arcBar.InRadius * arcBar.InRadius, ref rightPt2, ref rightPt);

                        //计算角度
                        Vector2 barVec = rightPt - leftPt;
                        // The top cut angle is the slope from the left to the right intersection,
                        // measured from the x axis, as in ReCal.
                        Vector2 yVec = new Vector2(1f, 0f);
                        float angle2 = VirtualCCHelper.AngleBetween(yVec, barVec);

                        // The bottom sits on the top edge, HeightM above P1M.y, at the left
                        // intersection's x; the top is the right intersection. Both points are
                        // rounded with RoundM.
                        touchPt0 = new Vector2(leftPt.x, P1M.y + HeightM);
                        touchPt1 = rightPt;
                        touchPt0 = VirtualCCHelper.RoundM(touchPt0);
                        touchPt1 = VirtualCCHelper.RoundM(touchPt1);
                        // Arc bars get a square cut, the mullion width, the slope angle and the
                        // FrameNormal area. They are kept in ArcVBarList so that ReCal and
                        // AddGlass can find them.
                        newBar = new Bar(BarPosition.Vertical, BarCutType.Cut90,
                            touchPt0, touchPt1, _mullionWidthM, angle2, TopslopeArea.FrameNormal);
                        ArcVBarList.Add(newBar);



                    }


                    if (newBar != null)
                    {
                        newBar.OwnFrame = this;
                        //给自己设定，让橡皮可以删除
                        newBar.OwnElement = newBar;

                    }
                    // lowBar and surperBar are set only in the vertical branch.
                    List<CCBase> infleuceCCBaseList = new List<CCBase>();
                    infleuceCCBaseList.Add(lowBar);
                    infleuceCCBaseList.Add(surperBar);
                    return new BarStruct(newBar, infleuceCCBaseList);
                }
            }
            // Touches beside the inset rectangle, or at or below its bottom, add no bar.
            return null;
        }
        /// <summary>
        /// 检查是否在弓圆弧中
        /// </summary>
        public bool CheckInArc(Vector3 touchPt, BarPosition barType)
        {
            //转到屏幕坐标
            Vector3 bottomLeftPt = P1M3 + 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0);
            // Same inset world-space bounds as AddBar. Only a point above the rectangle, within
            // its x range, gives true.
            Vector3 topRightPt = P2M3 - 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0);
            if (touchPt.x > bottomLeftPt.x && touchPt.x < topRightPt.x)
            {
                // A point inside the inset rectangle belongs to the lower area, not the arc.
                if (touchPt.y > bottomLeftPt.y && touchPt.y < topRightPt.y)
                {
                    return false;
                }
                //判断是否选中到弓圆弧内部
                else if (touchPt.y > topRightPt.y)
                {
                    return true;
                }
            }
            // Points beside or below the inset rectangle are not in the arc.
            return false;
        }

        /// <summary>
        /// 平开窗 增加玻璃
        /// 
        ///      1    
        ///   
        /// 0      2
        /// </summary>
        /// <param name="touchPt">选择点 单位：屏幕坐标</param>
        /// <returns></returns>
        public override CCBaseStruct AddGlass(Vector3 touchPt)
        {
            //转到屏幕坐标
            Vector3 bottomLeftPt = P1M3 + 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0);
            Vector3 topRightPt = P2M3 - 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0);
            // Uses the same world-space inset bounds as AddBar, and touches inside the rectangle
            // go to the base frame.
            if (touchPt.x > bottomLeftPt.x && touchPt.x < topRightPt.x)
            {
                if (touchPt.y > bottomLeftPt.y && touchPt.y < topRightPt.y)
                {
                    return base.AddGlass(touchPt);

                }
                //判断是否选中到弓圆弧内部
                else if (touchPt.y > topRightPt.y)
                {
                    // A touch above the rectangle creates one arc pane, shaped by where the touch
                    // falls between the arc bars.
                    Glass newGlass = null;
                    List<Vector2> glassList = new List<Vector2>();
                    Vector2 bottomVecpt = new Vector2(P1M.x, P2M.y);
                    Vector2 topVecpt = new Vector2(P2M.x, P2M.y);
                    Vector2 arceVecPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM);
                    // The arc geometry is derived with the same steps as in ReCal, so a pane made
                    // here matches what ReCal rebuilds later.
                    Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(bottomVecpt, arceVecPt, topVecpt);
                    float inRadius = Vector2.Distance(arcCenterPt, arceVecPt) - _frameWidthM;
                    //求交点
                    Vector2 leftPt = Vector2.zero;
                    Vector2 rightPt = Vector2.zero;
                    Vector2 topPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y + _arcHeightM - _frameWidthM);
                    bool isInter = VirtualCCHelper.LineInterCircle(bottomVecpt, topVecpt, arcCenterPt, inRadius * inRadius, ref leftPt, ref rightPt);
                    // Without arc vertical bars, the pane fills the whole segment, as in ReCal.
                    if (ArcVBarList.Count == 0)
                    {
                        Vector2 leftInPt = leftPt;
                        Vector2 rightInPt = rightPt;
                        GetGlassList(ref glassList, leftPt, topPt, rightPt, leftInPt, rightInPt);
                        newGlass = new Glass(glassList);
                    }
                    else
                    {
                        //弓背有竖杆
                        //分左右
                        float leftX = 0;
                        float rightX = 0;

                        // The boundaries are built as in ReCal, but the strip is chosen around the
                        // touch x instead of a pane center.
                        List<float> xList = new List<float>();
                        xList.Add(leftPt.x);
                        ArcVBarList.ForEach(bar => xList.Add(bar.P1M.x));
                        ArcVBarList.ForEach(bar => xList.Add(bar.P2M.x));
                        xList.Add(rightPt.x);
                        xList = xList.OrderBy(x => x).ToList<float>();
                        leftX = xList.FindLast((float ptX) =>
                        {
                            if (ptX < touchPt.x)
                                return true;
                            return false;
                        });
                        rightX = xList.Find((float ptX) =>
                        {
                            if (ptX > touchPt.x)
                                return true;
                            return false;
                        });

                        Bar leftObject = null;
                        Bar rightObject = null;
                        // A bar whose left edge equals rightX borders the new pane on its right,
                        // and one whose right edge equals leftX borders it on the left. The
                        // near-exact comparison works because the boundary values were copied from
                        // those same fields.
                        ArcVBarList.ForEach(bar =>
                        {
                            if (Math.Abs(bar.P1M.x - rightX) < float.Epsilon) { rightObject = bar; }
                            if (Math.Abs(bar.P2M.x - leftX) < float.Epsilon) { leftObject = bar; }
                        });
                        //y求交点
                        Vector2 leftPt0 = new Vector2(leftX, -100);
                        Vector2 leftPt1 = new Vector2(leftX, 100);
                        Vector2 leftPt2 = new Vector2(rightX, -100);
                        Vector2 rightPt2 = new Vector2(rightX, 100);
                        Vector2 leftPt4 = leftPt;
                        Vector2 leftPt3 = rightPt;
                        Vector2 rightPt4 = Vector2.zero;
                        Vector2 rightPt3 = Vector2.zero;
                        // leftPt4 and leftPt3 start as the top-edge ends and receive the second
                        // ref result of the vertical-line intersections at leftX and rightX.
                        bool isInter2 = VirtualCCHelper.LineInterCircle(leftPt0, leftPt1, arcCenterPt, inRadius * inRadius, ref rightPt4, ref leftPt4);
                        bool isInter3 = VirtualCCHelper.LineInterCircle(leftPt2, rightPt2, arcCenterPt, inRadius * inRadius, ref rightPt3, ref leftPt3);

                        // The pane is the strip between the two intersections, running from the
                        // top edge height up to the inner arc.
                        GetGlassPartList(ref glassList, leftPt, topPt, rightPt, leftPt4, leftPt3, P2M.y);
                        newGlass = new Glass(glassList);
                        // Neighbouring arc bars record the pane in their RightList or LeftList,
                        // which links bars and glass on each side.
                        if (leftObject != null && leftObject != leftBar)
                        {
                            leftObject.RightList.Add(newGlass);
                        }
                        if (rightObject != null && rightObject != rightBar)
                        {
                            rightObject.LeftList.Add(newGlass);
                        }

                    }
                    if (newGlass != null)
                    {
                        // Adding the pane to ArcGlassList lets ReCal refit it later.
                        ArcGlassList.Add(newGlass);
                    }
                    if (newGlass != null)
                    {
                        newGlass.OwnFrame = this;
                        //给自己设定，让橡皮可以删除
                        newGlass.OwnElement = newGlass;
                    }
                    // The frame itself is reported as the influenced element.
                    List<CCBase> infleuceCCBaseList = new List<CCBase>();
                    infleuceCCBaseList.Add(this);

                    return new CCBaseStruct(newGlass, infleuceCCBaseList);

                }
            }

            // Touches beside the inset rectangle, or at or below its bottom, add no glass.
            return null;

        }

        /// <summary>
        /// Builds the outline of a whole arc segment as a fan of quads from the middle of the top
        /// edge out to the inner arc. arcPt1, arcPt2 and arcPt3 fix the circle, while leftPt and
        /// rightPt bound the angular range.
        /// </summary>
        protected void GetGlassList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt)
        {
            // 28 steps give 28 quads of four points each, so glassList grows by 112 points.
            int devideNum = 28;
            //arcCenterPt
            Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            Vector2 centerPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y);
            // The radius is taken to the middle point, which callers pass as the inner apex.
            float inRadius = Vector2.Distance(arcCenterPt, arcPt2);
            Vector2 leftVec = (leftPt - arcCenterPt);
            Vector2 rightVec = (rightPt - arcCenterPt);
            Vector2 yVec = new Vector2(1f, 0);
            float startAngle = VirtualCCHelper.AngleBetween(yVec, leftVec);
            float endAngle = VirtualCCHelper.AngleBetween(yVec, rightVec);
            // The span between the two end angles is split evenly. For example, ends at 120° and
            // 60° give a 60° span and steps of about 2.14°.
            float angle = Math.Abs(startAngle - endAngle);
            float deltaAngle = angle / devideNum;
            Vector2 pt1;
            Vector2 pt2;
            Vector2 leftInPt = Vector2.zero;
            Vector2 rightInPt = Vector2.zero;
            // The chord from leftPt to rightPt is cut with the same circle. These points replace
            // any arc samples that fall below HeightM.
            bool isInter = VirtualCCHelper.LineInterCircle(leftPt, rightPt, arcCenterPt, inRadius * inRadius, ref leftInPt, ref rightInPt);
            // As i counts down, theta runs from endAngle plus the full span down to endAngle, one
            // step per pass. When startAngle is the larger angle, this walks from the left end to
            // the right end.
            for (int i = devideNum; i > 0; i--)
            {
                float theta = VirtualCCHelper.ConvertDegreesToRadians(endAngle + i * deltaAngle);
                float theta2 = VirtualCCHelper.ConvertDegreesToRadians(endAngle + (i - 1) * deltaAngle);

                // Each step samples two neighbouring points on the circle, converting degrees to
                // radians and offsetting by the center.
                pt1 = new Vector2((float)(inRadius * Math.Cos(theta)), (float)(inRadius * Math.Sin(theta))) + arcCenterPt;
                pt2 = new Vector2((float)(inRadius * Math.Cos(theta2)), (float)(inRadius * Math.Sin(theta2))) + arcCenterPt;
                //判断是否在内部需要替换掉的玻璃中，如果是就用交点代替
                if (i > devideNum * 0.5f)
                {
                    // In the first half of the steps (i above 14), samples that dip below HeightM
                    // snap to the left chord intersection; in later steps they snap to the right
                    // one.
                    if (pt1.y < HeightM) { pt1 = leftInPt; }
                    if (pt2.y < HeightM) { pt2 = leftInPt; }
                }
                else
                {
                    if (pt1.y < HeightM) { pt1 = rightInPt; }
                    if (pt2.y < HeightM) { pt2 = rightInPt; }

                }
                // Each quad is a thin wedge made of a point 0.001 m left of the top-edge midpoint,
                // the first arc sample, the midpoint itself, then the second arc sample.
                glassList.Add(centerPt - new Vector2(0.001f, 0f));
                glassList.Add(pt1);
                glassList.Add(centerPt);
                glassList.Add(pt2);
            }




        }
        /// <summary>
        /// Builds the outline of one strip of the arc area. Each of the 28 steps adds a quad
        /// running from the baseline yPos straight up to the inner arc, and leftPt and rightPt
        /// bound the strip's sides.
        /// </summary>
        protected void GetGlassPartList(ref List<Vector2> glassList, Vector2 arcPt1, Vector2 arcPt2, Vector2 arcPt3, Vector2 leftPt, Vector2 rightPt, float yPos)
        {

            int devideNum = 28;
            //arcCenterPt
            Vector2 arcCenterPt = VirtualCCHelper.GetArcCenterPt(arcPt1, arcPt2, arcPt3);
            Vector2 centerPt = new Vector2(0.5f * (P1M.x + P2M.x), P2M.y);
            // As in GetGlassList, the radius runs to the middle point, which callers pass as the
            // inner apex.
            float inRadius = Vector2.Distance(arcCenterPt, arcPt2);
            Vector2 leftVec = (leftPt - arcCenterPt);
            Vector2 rightVec = (rightPt - arcCenterPt);
            Vector2 yVec = new Vector2(1f, 0);
            float startAngle = VirtualCCHelper.AngleBetween(yVec, leftVec);
            float endAngle = VirtualCCHelper.AngleBetween(yVec, rightVec);
            float angle = Math.Abs(startAngle - endAngle);
            float deltaAngle = angle / devideNum;
            Vector2 pt1;
            Vector2 pt2;
            Vector2 leftInPt = leftPt;
            Vector2 rightInPt = rightPt;
            // The angle walk is the same as in GetGlassList, but the samples are used without any
            // snapping.
            for (int i = devideNum; i > 0; i--)
            {
                float theta = VirtualCCHelper.ConvertDegreesToRadians(endAngle + i * deltaAngle);
                float theta2 = VirtualCCHelper.ConvertDegreesToRadians(endAngle + (i - 1) * deltaAngle);

                pt1 = new Vector2((float)(inRadius * Math.Cos(theta)), (float)(inRadius * Math.Sin(theta))) + arcCenterPt;
                pt2 = new Vector2((float)(inRadius * Math.Cos(theta2)), (float)(inRadius * Math.Sin(theta2))) + arcCenterPt;
                // Each step adds the first sample dropped to yPos, the first sample, the second
                // sample dropped to yPos, then the second sample. For example, samples at (0.5,
                // 1.8) and (0.55, 1.82) with yPos 1.5 add (0.5, 1.5), (0.5, 1.8), (0.55, 1.5) and
                // (0.55, 1.82).
                glassList.Add(new Vector2(pt1.x, yPos));
                glassList.Add(pt1);
                glassList.Add(new Vector2(pt2.x, yPos));
                glassList.Add(pt2);
            }


        }
    }



}
