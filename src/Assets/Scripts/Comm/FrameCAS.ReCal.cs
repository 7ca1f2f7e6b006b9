/*
 * Recalculates the geometry of a frame whose top bar is an arc. ReCal first places the four outer
 * bars according to the join type. It then finds where vertical lines through the inner bars cross
 * circles derived from the arc, and uses those points to size and slope the inner arc bar, the two
 * inner uprights and the two short top bars beside them. The three arc helpers write slope and
 * offset fields that UpdateArcFixedBar reads, so they run after the outer bars and before it.
 * Finally ReCal places the labels and the optional wall, and shifts every bar and component list
 * by the wall height offset.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 头段流
    /// </summary>
    public partial class FrameCAS : Frame
    {
        //左上下梯度
        private void GetLeftRightTopTopslope(ArcBar topBar)
        {
            // Builds the outer arc's circle through three points: (P1M.x, P2M.y), P2M, and the
            // apex midway across the width, _arcHeightM above the rectangle top at P1M.y +
            // HeightM. The radius is measured to the apex, and subtracting the frame width gives
            // the circle of the arc bar's inner edge.
            Vector2 up = new Vector2(P1M.x, P2M.y);
            Vector2 downLeft = P2M;
            Vector2 buttomPt = new Vector2(P1M.x + WidthM * 0.5f, P1M.y + HeightM + _arcHeightM);
            Vector2 pt0 = VirtualCCHelper.GetArcCenterPt(up, buttomPt, downLeft);
            float radius = Vector2.Distance(pt0, buttomPt);
            float outRadius = radius - _frameWidthM;


            Vector2 ptLeft0 = Vector2.zero;
            Vector2 ptLeft1 = Vector2.zero;
            // Crosses the vertical line x = P1M.x + frame width, passed as two points at y = 100
            // and y = -100, with that inner circle. The swap below moves the higher crossing into
            // ptLeft0, which is the point used on the arc.
            bool intersectLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + this._frameWidthM, 100), new Vector2(P1M.x + this._frameWidthM, -100), pt0, outRadius * outRadius, ref ptLeft0, ref ptLeft1);
            if (ptLeft1.y > ptLeft0.y)
            {
                Vector2 temppt = ptLeft0;
                ptLeft0 = ptLeft1;
                ptLeft1 = temppt;
            }

            Vector2 ptRight0 = Vector2.zero;
            Vector2 ptRight1 = Vector2.zero;
            // Same as the left side, mirrored to the vertical line at frame width in from the
            // right edge P1M.x + WidthM; the higher crossing ends in ptRight0.
            bool intersectRight = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + this.WidthM - this._frameWidthM, 100), new Vector2(P1M.x + this.WidthM - this._frameWidthM, -100), pt0, outRadius * outRadius, ref ptRight0, ref ptRight1);
            if (ptRight1.y > ptRight0.y)
            {
                Vector2 temppt = ptRight0;
                ptRight0 = ptRight1;
                ptRight1 = temppt;
            }

            // Second circle: topBar's arc, centred at ArcCenterPt plus CenterPtM, with its outer
            // radius reduced by arcInSDisM. It is crossed with vertical lines at arcInSFrameDis in
            // from each side, again keeping the higher point in ptLeft2 and ptRight2.
            Vector2 topBarPt = topBar.ArcCenterPt + topBar.CenterPtM;
            Vector2 ptLeft2 = Vector2.zero;
            Vector2 ptLeft3 = Vector2.zero;
            intersectLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + this.arcInSFrameDis, 100), new Vector2(P1M.x + this.arcInSFrameDis, -100), topBarPt, (topBar.OutRadius - arcInSDisM) * (topBar.OutRadius - arcInSDisM), ref ptLeft2, ref ptLeft3);
            if (ptLeft3.y > ptLeft2.y)
            {
                Vector2 temppt = ptLeft2;
                ptLeft2 = ptLeft3;
                ptLeft3 = temppt;
            }
            Vector2 ptRight2 = Vector2.zero;
            Vector2 ptRight3 = Vector2.zero;
            intersectLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + this.WidthM - this.arcInSFrameDis, 100), new Vector2(P1M.x + this.WidthM - this.arcInSFrameDis, -100), topBarPt, (topBar.OutRadius - arcInSDisM) * (topBar.OutRadius - arcInSDisM), ref ptRight2, ref ptRight3);
            if (ptRight3.y > ptRight2.y)
            {
                Vector2 temppt = ptRight2;
                ptRight2 = ptRight3;
                ptRight3 = temppt;
            }
            // Each short top bar's direction runs between the crossing at the frame's inner edge
            // and the crossing at arcInSFrameDis. The left vector goes outer to inner and the
            // right one inner to outer, so both point toward increasing x when arcInSFrameDis
            // exceeds the frame width.
            Vector2 linetopslopeleft = ptLeft2 - ptLeft0;
            Vector2 linetopsloperight = ptRight0 - ptRight2;
            Vector2 horizontalLine = new Vector2(1, 0);
            // Angles are taken against the +x axis and stored in the fields that UpdateArcFixedBar
            // hands to inLeftTopBar and inRightTopBar.
            leftTopTopslope = VirtualCCHelper.AngleBetween(horizontalLine, linetopslopeleft);
            rightTopTopslope = VirtualCCHelper.AngleBetween(horizontalLine, linetopsloperight);
        }

        private void GetArcYOffset(ArcBar topBar)
        {

            // Measures how far above the rectangle top (P1M.y + HeightM) the reduced topBar circle
            // lies at the two faces of the left inner upright: x = P1M.x + arcInSFrameDis, and
            // that plus _mullionWidthM. Both faces use the same radius here, unlike in
            // GetArcTopslope.
            Vector2 topBarPt = topBar.ArcCenterPt + topBar.CenterPtM;
            Vector2 ptInLeft = Vector2.zero;
            Vector2 ptInRight = Vector2.zero;
            bool intersectInLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + arcInSFrameDis, 100), new Vector2(P1M.x + arcInSFrameDis, -100), topBarPt, (topBar.OutRadius - arcInSDisM) * (topBar.OutRadius - arcInSDisM), ref ptInLeft, ref ptInRight);
            if (ptInRight.y > ptInLeft.y)
            {
                Vector2 temppt = ptInLeft;
                ptInLeft = ptInRight;
                ptInRight = temppt;
            }

            Vector2 ptInInLeft = Vector2.zero;
            Vector2 ptInInRight = Vector2.zero;
            bool intersectInInLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, 100), new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, -100), topBarPt, (topBar.OutRadius - arcInSDisM) * (topBar.OutRadius - arcInSDisM), ref ptInInLeft, ref ptInInRight);
            if (ptInInRight.y > ptInInLeft.y)
            {
                Vector2 temppt = ptInInLeft;
                ptInInLeft = ptInInRight;
                ptInInRight = temppt;
            }


            // Offsets are relative to the rectangle top: with the top at 2.0 and the crossing at y
            // = 2.3 the offset is 0.3. Only the left side is measured, and ReCal passes
            // inArcOutYOffset for both the left and right bars.
            this.inArcOutYOffset = ptInLeft.y - (P1M.y + HeightM);
            this.inArcInYOffset = ptInInLeft.y - (P1M.y + HeightM); ;
        }



        private void GetArcTopslope(ArcBar topBar)
        {
            // Finds the top-cut slope of each inner upright. On each side it crosses the outer
            // face line, at arcInSFrameDis from the frame side, with the reduced circle. It then
            // crosses the inner face line, one mullion width further in, with a circle smaller
            // again by _mullionWidthM.
            Vector2 topBarPt = topBar.ArcCenterPt + topBar.CenterPtM;
            Vector2 ptInLeft = Vector2.zero;
            Vector2 ptInRight = Vector2.zero;
            bool intersectInLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + arcInSFrameDis, 100), new Vector2(P1M.x + arcInSFrameDis, -100), topBarPt, (topBar.OutRadius - arcInSDisM) * (topBar.OutRadius - arcInSDisM), ref ptInLeft, ref ptInRight);
            if (ptInRight.y > ptInLeft.y)
            {
                Vector2 temppt = ptInLeft;
                ptInLeft = ptInRight;
                ptInRight = temppt;
            }

            Vector2 ptInInLeft = Vector2.zero;
            Vector2 ptInInRight = Vector2.zero;
            bool intersectInInLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, 100), new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, -100), topBarPt, (topBar.OutRadius - arcInSDisM - _mullionWidthM) * (topBar.OutRadius - arcInSDisM - _mullionWidthM), ref ptInInLeft, ref ptInInRight);
            if (ptInInRight.y > ptInInLeft.y)
            {
                Vector2 temppt = ptInInLeft;
                ptInInLeft = ptInInRight;
                ptInInRight = temppt;
            }

            Vector2 ptInRightt = Vector2.zero;
            Vector2 ptInRightt2 = Vector2.zero;
            bool intersectInRighttInLeft = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + WidthM - arcInSFrameDis, 100), new Vector2(P1M.x + WidthM - arcInSFrameDis, -100), topBarPt, (topBar.OutRadius - arcInSDisM) * (topBar.OutRadius - arcInSDisM), ref ptInRightt, ref ptInRightt2);
            if (ptInRightt2.y > ptInRightt.y)
            {
                Vector2 temppt = ptInRightt;
                ptInRightt = ptInRightt2;
                ptInRightt2 = temppt;
            }

            Vector2 ptInRightt1 = Vector2.zero;
            Vector2 ptInRightt3 = Vector2.zero;
            bool intersectInRighttInLeft2 = VirtualCCHelper.LineInterCircle(new Vector2(P1M.x + WidthM - arcInSFrameDis - _mullionWidthM, 100), new Vector2(P1M.x + WidthM - arcInSFrameDis - _mullionWidthM, -100), topBarPt, (topBar.OutRadius - arcInSDisM - _mullionWidthM) * (topBar.OutRadius - arcInSDisM - _mullionWidthM), ref ptInRightt1, ref ptInRightt3);
            if (ptInRightt3.y > ptInRightt1.y)
            {
                Vector2 temppt = ptInRightt1;
                ptInRightt1 = ptInRightt3;
                ptInRightt3 = temppt;
            }
            // The left vector runs from outer face to inner face and the right vector from inner
            // face to outer face, so both point toward increasing x, as in
            // GetLeftRightTopTopslope.
            Vector2 linetopslopeleft = ptInInLeft - ptInLeft;
            Vector2 linetopsloperight = ptInRightt - ptInRightt1;
            Vector2 horizontalLine = new Vector2(1, 0);
            inLeftTopslope = VirtualCCHelper.AngleBetween(horizontalLine, linetopslopeleft);
            inRightTopslope = VirtualCCHelper.AngleBetween(horizontalLine, linetopsloperight);
            // When an outer face line misses the circle, its points stay at Vector2.zero and the
            // angle says nothing. Fixed values replace it: 0 on the left and 180 on the right.
            // Only the outer-face intersections are checked.
            if (intersectInLeft == false)
            {
                inLeftTopslope = 0;
            }
            if (intersectInRighttInLeft == false)
            {
                inRightTopslope = 180;
            }
        }


        private void UpdateArcFixedBar(float _leftInOffset, float _inArcYOffset, float _inArcLeftTopslope, float _inArcRightTopslope)
        {
            // The inner arc bar spans between the two uprights at height top + _inArcYOffset. Its
            // size argument is the rise from there to arcInSDisM below the outer apex, that is
            // _arcHeightM - arcInSDisM - _inArcYOffset; with 0.5, 0.05 and 0.15 this gives 0.3.
            arcInBar.UpdateBar(BarPosition.Top, BarCutType.Cut90, new Vector2(P1M.x + arcInSFrameDis, P1M.y + HeightM + _inArcYOffset),
                new Vector2(P1M.x + WidthM - arcInSFrameDis, P1M.y + HeightM + _inArcYOffset), P1M.y + _arcHeightM + HeightM - arcInSDisM - (P1M.y + HeightM + _inArcYOffset)
                , QuaDrangleBarJoinType.StraightInclined);


            // Each inner upright is one mullion wide. It starts at the frame's inner bottom edge,
            // P1M.y + frame width, and ends at the arc offset with the slope from GetArcTopslope.
            // The right one mirrors it, measured in from P1M.x + WidthM.
            inLeftBar.UpdateBar(new Vector2(P1M.x + arcInSFrameDis, P1M.y + _frameWidthM),
                new Vector2(P1M.x + arcInSFrameDis + _mullionWidthM, P1M.y + HeightM + _inArcYOffset),

                _inArcLeftTopslope);
            inRightBar.UpdateBar(new Vector2(P1M.x + WidthM - _mullionWidthM - arcInSFrameDis, P1M.y + _frameWidthM),
                new Vector2(P1M.x + WidthM - arcInSFrameDis, P1M.y + HeightM + _inArcYOffset),
                _inArcRightTopslope);

            // The short top bars fill the gap between the frame's inner side and each upright,
            // running from top + _leftInOffset to the arc offset. The right bar lists its inner
            // end first, so the points of both bars go left to right.
            this.inLeftTopBar.UpdateBar(new Vector2(P1M.x + _frameWidthM, P1M.y + HeightM + _leftInOffset),
                new Vector2(P1M.x + arcInSFrameDis, P1M.y + HeightM + _inArcYOffset), leftTopTopslope);

            this.inRightTopBar.UpdateBar(new Vector2(P1M.x + WidthM - arcInSFrameDis, P1M.y + HeightM + _inArcYOffset),
                new Vector2(P1M.x + WidthM - _frameWidthM, P1M.y + HeightM + _leftInOffset), rightTopTopslope);
            // The fixed bars are recalculated only after all five bars above have their new
            // endpoints.
            InFrameFixedBarList.ForEach(x => x.ReCal());

        }

        public override void ReCal()
        {
            // Runs before any bar is updated, so it records the lowest Y of the inner arc bar and
            // the two short top bars from the previous layout, each less the previous wall height.
            InitPrePara();

            // Cut45 is the default. StraightH and StraightV switch to square cuts, and any other
            // join type keeps Cut45.
            BarCutType barCut = BarCutType.Cut45;
            if (this.BarJoinType == BarJoinType.Straight45)
            {
                barCut = BarCutType.Cut45;
            }
            else if (this.BarJoinType == BarJoinType.StraightH)
            {
                barCut = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.StraightV)
            {
                barCut = BarCutType.Cut90;
            }

            float beamWidth = _frameWidthM;
            float halfClass = 0.5f * beamWidth;
            float halfWidth = 0.5f * WidthM;
            float halfheight = 0.5f * HeightM;


            // Runs before the outer bars are placed; the side bars below take outLeftTopslope and
            // outRightTopslope.
            GetTopslope();

            if (barCut == BarCutType.Cut45)
            {//四个框45切割
                // Mitred frame: every bar spans the full corner-to-corner extent, and the top bar
                // carries the arc rise _arcHeightM.
                leftBar.UpdateBar(BarPosition.Left, barCut,
                  P1M, new Vector2(P1M.x + beamWidth, P1M.y + HeightM),
                  this.outLeftTopslope, QuaDrangleBarJoinType.StraightInclined);
                rightBar.UpdateBar(BarPosition.Right, barCut,
                    new Vector2(P1M.x + WidthM - beamWidth, P1M.y),
                    new Vector2(P1M.x + WidthM, P1M.y + HeightM),
                    this.outRightTopslope, QuaDrangleBarJoinType.StraightInclined);
                topBar.UpdateBar(BarPosition.Top, barCut,
                   new Vector2(P1M.x, P1M.y + HeightM),
                   new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);

                bottomBar.UpdateBar(BarPosition.Bottom, barCut,
                    P1M, new Vector2(P1M.x + WidthM, P1M.y + beamWidth), 0,
                    QuaDrangleBarJoinType.StraightInclined);
            }
            else if (barCut == BarCutType.Cut90)
            {
                if (BarJoinType == BarJoinType.StraightV)
                {
                    leftBar.UpdateBar(BarPosition.Left, barCut,
                        P1M, new Vector2(P1M.x + beamWidth, P1M.y + HeightM),
                        this.outLeftTopslope, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, barCut,
                        new Vector2(P1M.x + WidthM - beamWidth, P1M.y),
                        new Vector2(P1M.x + WidthM, P1M.y + HeightM),
                        this.outRightTopslope, QuaDrangleBarJoinType.StraightInclined);
                    // The arched top bar is mitred whichever cut the other three bars get.
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45,
                       new Vector2(P1M.x, P1M.y + HeightM),
                       new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);

                    // With vertical joins the side bars run the full height, so the bottom bar is
                    // shortened to fit between them, from P1M.x + beamWidth to P1M.x + WidthM -
                    // beamWidth.
                    bottomBar.UpdateBar(BarPosition.Bottom, barCut,
                        new Vector2(P1M.x + beamWidth, P1M.y),
                        new Vector2(P1M.x + WidthM - beamWidth, P1M.y + beamWidth), 0,
                        QuaDrangleBarJoinType.StraightInclined);
                }
                else if (BarJoinType == BarJoinType.StraightH)
                { //第四根拼角 
                    // With horizontal joins the bottom bar runs the full width, and the side bars
                    // start one beam width up, resting on it.
                    leftBar.UpdateBar(BarPosition.Left, barCut,
                        new Vector2(P1M.x, P1M.y + beamWidth), new Vector2(P1M.x + beamWidth, P1M.y + HeightM),
                       this.outLeftTopslope, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, barCut,
                        new Vector2(P1M.x + WidthM - beamWidth, P1M.y + beamWidth),
                        new Vector2(P1M.x + WidthM, P1M.y + HeightM),
                        this.outRightTopslope, QuaDrangleBarJoinType.StraightInclined);
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45,
                       new Vector2(P1M.x, P1M.y + HeightM), new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);

                    bottomBar.UpdateBar(BarPosition.Bottom, barCut,
                    P1M, new Vector2(P1M.x + WidthM, P1M.y + beamWidth), 0,
                    QuaDrangleBarJoinType.StraightInclined);
                }
                else
                { //第一根拼角 
                    leftBar.UpdateBar(BarPosition.Left, barCut,
                        P1M, new Vector2(P1M.x + beamWidth, P1M.y + HeightM),
                        this.outLeftTopslope, QuaDrangleBarJoinType.StraightInclined);
                    rightBar.UpdateBar(BarPosition.Right, barCut,
                        new Vector2(P1M.x + WidthM - beamWidth, P1M.y),
                        new Vector2(P1M.x + WidthM, P1M.y + HeightM),
                        this.outRightTopslope, QuaDrangleBarJoinType.StraightInclined);
                    topBar.UpdateBar(BarPosition.Top, BarCutType.Cut45,
                       new Vector2(P1M.x, P1M.y + HeightM),
                       new Vector2(P1M.x + WidthM, P1M.y + HeightM), _arcHeightM, QuaDrangleBarJoinType.StraightInclined);

                    bottomBar.UpdateBar(BarPosition.Bottom, barCut,
                        P1M, new Vector2(P1M.x + WidthM, P1M.y + beamWidth), 0,
                        QuaDrangleBarJoinType.StraightInclined);
                }
            }
            // Recalculated before the arc helpers, which read topBar's arc centre and radius. The
            // helpers cast topBar to ArcBar, so topBar must be one; a null from the cast throws at
            // the first member access.
            FrameBarList.ForEach(x => x.ReCal());

            this.GetLeftRightTopTopslope(this.topBar as ArcBar);
            this.GetArcYOffset(this.topBar as ArcBar);
            this.GetArcTopslope(this.topBar as ArcBar);

            // The fields written by the three helpers above are consumed here. The same left
            // offset and arc offset serve both sides and are also passed to InitArcOutIn.
            this.UpdateArcFixedBar(this.outLeftOffset, this.inArcOutYOffset, this.inLeftTopslope, this.inRightTopslope);
            this.InitArcOutIn(this.outLeftOffset, this.inArcOutYOffset);

            // Dimension labels run along the bottom edge and up the right side of the rectangle,
            // and are recalculated after their endpoints are set.
            hDownInfoLabel.UpdateLabel(P1M, new Vector2(P1M.x + WidthM, P1M.y));
            vRightInfoLabel.UpdateLabel(new Vector2(P1M.x + WidthM, P1M.y), new Vector2(P1M.x + WidthM, P1M.y + HeightM));
            hDownInfoLabel.ReCal();
            vRightInfoLabel.ReCal();

            if (wallShow)
            {
                // The wall fills the strip from y = 0 up to the frame bottom at P1M.y across the
                // frame width, placed at z = 0.01.
                brickWall.UpdateWall(new Vector3(P1M.x, 0, 0.01f), new Vector3(P1M.x + WidthM, P1M.y, 0.01f));
                brickWall.ReCal();
            }
            // These steps come after all frame and inner bars are placed, so the wall height shift
            // moves components that already have their new layout.
            UpdateJoinBar();
            ReCalWallHeight();

            //别的类会调这个方法初始化框体，需要重新统计宽高
            ReCalWidth();
            ReCalHeight();
        }

        /// <summary>
        /// 内开扇弧形处理
        /// </summary>
        public void ReCalArcOutIn()
        {
            // Recalculates only the variable inner bars and then the variable glass; outer and
            // fixed bars are not touched.
            this.InFrameVariableBarList.ForEach(x => x.ReCal());
            this.InFrameVariableGlassList.ForEach(x => x.ReCal());
        }

        /// <summary>
        /// 计算前的初始化，记录前置条件
        /// </summary>
        private void InitPrePara() {
            leftTopMinYPre = inLeftTopBar.GetMinY() - WallHeightMPre;
            rightTopMinYPre = inRightTopBar.GetMinY() - WallHeightMPre;
            inTopMinYPre = arcInBar.GetMinY() - WallHeightMPre;
        }
        //更新墙高
        private void ReCalWallHeight()
        {
            // Reads WallHeightOffset once so every bar and component in all nine lists, including
            // the CASLeft and CASRight ones, moves by the same vector.
            Vector2 wallHeightOffset = WallHeightOffset;

            VBarList.ForEach(b => { b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset); });
            VBarListCASLeft.ForEach(b => { b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset); });
            VBarListCASRight.ForEach(b => { b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset); });

            HBarList.ForEach(b => { b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset); });
            HBarListCASLeft.ForEach(b => { b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset); });
            HBarListCASRight.ForEach(b => { b.UpdateBar(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset); });

            CCBaseList.ForEach(b =>
            {
                // Glass with a vertex outline has each vertex shifted into a new list, and its
                // P1M/P2M corners are shifted too. Glass without an outline and every other
                // component type only move their corners.
                if (b.TypeName == "Glass")
                {
                    if (b.VertexArray != null)
                    {
                        List<Vector2> listArray = new List<Vector2>();
                        b.VertexArray.ForEach(x => { listArray.Add(x + wallHeightOffset); });
                        b.UpdateSize(listArray);
                        b.UpdateSize(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
                    }
                    else
                    {
                        b.UpdateSize(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
                    }
                }
                else {
                    b.UpdateSize(b.P1M + wallHeightOffset, b.P2M + wallHeightOffset);
                }
            });
            CCBaseListCASLeft.ForEach(b =>
            {
                if (b.TypeName == "Glass")
                {
                    if (b.VertexArray != null)
                    {
                        List<Vector2> listArray = new List<Vector2>();
                        b.VertexArray.ForEach(x => { listArray.Add(x + wallHeightOffset); });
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
            CCBaseListCASRight.ForEach(b =>
            {
                if (b.TypeName == "Glass")
                {
                    if (b.VertexArray != null)
                    {
                        List<Vector2> listArray = new List<Vector2>();
                        b.VertexArray.ForEach(x => { listArray.Add(x + wallHeightOffset); });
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

            // Recalculation is a separate pass that starts only after every list has been moved.
            VBarList.ForEach(b => b.ReCal());
            VBarListCASLeft.ForEach(b => b.ReCal());
            VBarListCASRight.ForEach(b => b.ReCal());
            HBarList.ForEach(b => b.ReCal());
            HBarListCASLeft.ForEach(b => b.ReCal());
            HBarListCASRight.ForEach(b => b.ReCal());
            CCBaseList.ForEach(b => b.ReCal());
            CCBaseListCASLeft.ForEach(b => b.ReCal());
            CCBaseListCASRight.ForEach(b => b.ReCal());
        }
    }
}
