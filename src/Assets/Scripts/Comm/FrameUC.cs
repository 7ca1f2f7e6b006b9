/*
 * Builds and updates a rectangular frame whose four corners can each be notched (Rectangle),
 * bevelled (BevelEdge) or arched (OutArc), and places inner bars and glass inside it. CalFrame
 * first builds each corner's bars with CalFrameUC, then the four side bars with CalFrameBar, which
 * read their inner end points from those corner bars, then the size labels and an optional wall.
 * ReCal and ReCalHorizontalOffset later reposition everything after P1M and P2M change, using the
 * *Pre fields from the base class to move inner bars and panels along. CheckIn hit-tests a screen
 * point against an outline built from the corners. AddBar and AddGlass grow a new element outward
 * from the mouse until it meets the nearest corner bar or inner bar.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Common;
using Assets.Scripts.CommUtil;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Frame whose corners are UnfilledCorner objects. Each side bar runs between two corners
    /// rather than between the frame's outer corner points, so its ends move whenever a corner's
    /// shape or size changes.
    /// </summary>
    public class FrameUC:Frame
    {
        public UnfilledCorner uCorner0;  //左下角
        public UnfilledCorner uCorner1;  //左上角
        public UnfilledCorner uCorner2;  //右下角
        public UnfilledCorner uCorner3;  //右上角

        /// <summary>
        /// Filled once in the constructor in the order LeftDown, LeftUp, RightDown, RightUp, the
        /// same order as the uCorner0 to uCorner3 fields. The methods in this file address the
        /// corners through those four fields directly.
        /// </summary>
        public List<UnfilledCorner> uCornerList;  //画框的时候先画四个角，再画四条边
        
        /// <summary>
        /// The base Frame constructor runs before this body, so GetAttachPt reads whatever P1M and
        /// P2M the base has set. No bar geometry is built here; CalFrame must run before ReCal or
        /// ReCalHorizontalOffset, because they update leftBar, topBar, rightBar and bottomBar in
        /// place.
        /// </summary>
        public FrameUC(FrameParameter frameParameter, BarJoinType _barJoinType):base(frameParameter, _barJoinType)
        {
            TypeName = "FrameUC";
            // Each corner is anchored at one outer corner of the P1M to P2M rectangle. The first
            // three use the two-argument UnfilledCorner constructor, so their type and size are
            // whatever that constructor sets.
            uCorner0 = new UnfilledCorner(UnfilledCornerAttachPos.LeftDown, GetAttachPt(UnfilledCornerAttachPos.LeftDown));
            uCorner1 = new UnfilledCorner(UnfilledCornerAttachPos.LeftUp, GetAttachPt(UnfilledCornerAttachPos.LeftUp));
            uCorner2 = new UnfilledCorner(UnfilledCornerAttachPos.RightDown, GetAttachPt(UnfilledCornerAttachPos.RightDown));
            // Only the RightUp corner is given an explicit type here, Rectangle, together with
            // three extra numeric arguments for the UnfilledCorner constructor.
            uCorner3 = new UnfilledCorner(UnfilledCornerAttachPos.RightUp, GetAttachPt(UnfilledCornerAttachPos.RightUp), UnfilledCornerType.Rectangle, 0.4f, 0.4f, 0);
            // Writes each corner's Pos again from GetAttachPt. ReCal calls the same method when
            // the frame's size changes, so Pos always follows the current P1M and P2M.
            RefreshCorner();
            // The list holds references to the same four corner objects, so later changes to a
            // corner through its field are also seen through the list.
            uCornerList=new List<UnfilledCorner>();
            uCornerList.Add(uCorner0);
            uCornerList.Add(uCorner1);
            uCornerList.Add(uCorner2);
            uCornerList.Add(uCorner3);
        }

        /// <summary>
        /// Moves all four corner anchors to the current frame rectangle. It has to run before any
        /// corner or side bar is rebuilt, because every geometry method starts from
        /// _unfilledCorner.Pos.
        /// </summary>
        protected void RefreshCorner()
        {
            uCorner0.Pos = GetAttachPt(UnfilledCornerAttachPos.LeftDown);
            uCorner1.Pos = GetAttachPt(UnfilledCornerAttachPos.LeftUp);
            uCorner2.Pos = GetAttachPt(UnfilledCornerAttachPos.RightDown);
            uCorner3.Pos = GetAttachPt(UnfilledCornerAttachPos.RightUp);
        }

        //0：LeftDown，1：LeftUp，2：RightDown，3：RightUp
        private Vector2 GetAttachPt(UnfilledCornerAttachPos _value)  
        {
            // Maps an attach position to a corner of the P1M to P2M rectangle: LeftDown is P1M,
            // RightUp is P2M, and the other two mix their coordinates. Example: with P1M (0, 0)
            // and P2M (2, 1.5), LeftUp is (0, 1.5) and RightDown is (2, 0).
            if (_value == UnfilledCornerAttachPos.LeftDown)
            {
                return P1M;
            }
            else if (_value == UnfilledCornerAttachPos.LeftUp)
            {
                return new Vector2(P1M.x, P2M.y);
            }
            else if (_value == UnfilledCornerAttachPos.RightDown)
            {
                return new Vector2(P2M.x, P1M.y);
            }
            else if (_value == UnfilledCornerAttachPos.RightUp)
            {
                return P2M;
            }
            // Any other attach position falls back to P1M, the LeftDown corner.
            return P1M;
        }

        #region CalFrame 画框
        /// <summary>
        /// Builds every frame piece from scratch. Corner bars come first, then the side bars, then
        /// the labels and the wall. CalFrameBar adds each new side bar to FrameBarList and assigns
        /// leftBar, topBar, rightBar and bottomBar. The later ReCal and ReCalHorizontalOffset calls
        /// depend on those fields.
        /// </summary>
        public override void CalFrame()
        {
            float xAxisHalfLength = 0.5f * WidthM;
            float yAxisHalfLength = 0.5f * HeightM;

            //拼接方式
            BarCutType barCutType = BarCutType.Cut45;
            // Maps the join type to a cut type: Straight45 gives Cut45, StraightH and StraightV
            // give Cut90, and any other join type keeps the Cut45 default.
            if (BarJoinType == BarJoinType.Straight45)
            {
                barCutType = BarCutType.Cut45;
            }
            else if (BarJoinType == BarJoinType.StraightH)
            {
                barCutType = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.StraightV)
            {
                barCutType = BarCutType.Cut90;
            }

            //1.画角
            CalFrameUC(uCorner0, barCutType);
            // All four corners are built before any side bar. CalFrameBar reads a BevelEdge
            // corner's bevelEdgeBar vertices, or an OutArc corner's arcBar, to find the side bar's
            // inner ends, so those corner bars must already exist.
            CalFrameUC(uCorner1, barCutType);
            CalFrameUC(uCorner2, barCutType);
            CalFrameUC(uCorner3, barCutType);
            //2.画边
            CalFrameBar(uCorner0, uCorner1, barCutType);
            // The side bars go round the frame as left, top, right, then bottom. Each corner is
            // the first of one pair and the second of the next, so each corner supplies one end of
            // two adjacent sides.
            CalFrameBar(uCorner1, uCorner3, barCutType);
            CalFrameBar(uCorner3, uCorner2, barCutType);
            CalFrameBar(uCorner2, uCorner0, barCutType);

            //4.绘制尺寸指示
            hDownInfoLabel = new InfoLabel(P1M, new Vector2(P2M.x, P1M.y),InfoLabelType.Level3, InfoLabelDirection.HorizentalDown);
            // The horizontal label spans the bottom edge from P1M to (P2M.x, P1M.y), and the
            // vertical label spans the right edge from there up to P2M. ReCal later moves both
            // through UpdateLabel.
            vRightInfoLabel = new InfoLabel(new Vector2(P2M.x, P1M.y), P2M, InfoLabelType.Level3, InfoLabelDirection.VerticalRight);

            //5.绘制背景墙
            if (wallShow == true)
            {
                //新建一个与窗型大小一致的墙 
                brickWall = new BrickWall(Vector2.zero, new Vector2(P2M.x, P1M.y));
            }
        }

        /// <summary>
        /// Builds one side bar from an ordered pair of corners, and the pair decides the side.
        /// (LeftDown, LeftUp) gives leftBar, (LeftUp, RightUp) gives topBar, (RightUp, RightDown)
        /// gives rightBar and (RightDown, LeftDown) gives bottomBar. Any other pair builds nothing.
        /// Outer ends come from each corner's Pos plus an offset, and inner ends depend on the
        /// corner's type.
        /// </summary>
        private void CalFrameBar(UnfilledCorner _unfilledCorner0, UnfilledCorner _unfilledCorner1, BarCutType _barCutType = BarCutType.Cut45)
        {
            Vector2 unfilledCornerPoint0 = _unfilledCorner0.Pos;
            Vector2 unfilledCornerPoint1 = _unfilledCorner1.Pos;
            //0：LeftDown，1：LeftUp，2：RightDown，3：RightUp

            if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.LeftDown && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.LeftUp)
            {
                // Outer ends of the left side. p11 is the LeftDown corner's Pos plus its
                // RightPtOffsetM, and p13 is the LeftUp corner's Pos plus its LeftPtOffsetM. p12
                // and p14 are the matching inner ends, chosen below by corner type.
                Vector2 p11 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p13 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;

                Vector2 p12 = Vector2.zero;
                Vector2 p14 = Vector2.zero;
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // Next to a Rectangle corner the inner end sits one frame width away in both x
                    // and y, which gives a 45-degree cut. Example: with _frameWidthM 0.06 and p11
                    // at (0, 0.5), p12 is (0.06, 0.56).
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    // Next to a BevelEdge corner the inner end is the third stored vertex of the
                    // corner's bevel bar, added to that bar's CenterPtM. This makes the side bar
                    // end on the bevel's inner edge. The first corner of every pair reads this
                    // index.
                    p12 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    // Next to an OutArc corner the inner end is the arc bar's RightInPtLocal added
                    // to its CenterPtM. The arcBar must already have been built by CalFrameUC.
                    p12 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else
                {
                    // Any other corner type uses the same diagonal step as Rectangle.
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // At the upper end the step is (+f, −f), so the inner point lies to the right
                    // of and below p13, mirroring the lower end.
                    p14 = p13 + new Vector2(_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    // The second corner of every pair reads index 0 of its bevel vertices, or
                    // LeftInPtLocal of its arc. So each bevel or arc corner feeds one neighbouring
                    // side from each of its two ends.
                    p14 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p14 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else
                {
                    p14 = p13 + new Vector2(_frameWidthM, -_frameWidthM);
                }

                // Vertices are listed lower-left, upper-left, lower-right, upper-right (outer
                // bottom, outer top, inner bottom, inner top). Every side and corner bar in this
                // file uses that order, and the bar's two end points are the first and last of
                // them.
                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p13);
                vertexList.Add(p12);
                vertexList.Add(p14);

                // Stores the bar in the leftBar field. ReCalFrameBar later updates this same
                // object in place, and AddBar and AddGlass compare against it to tell the outer
                // frame apart from inner bars.
                leftBar = new Bar(BarPosition.AnyVertical, p11, p14, vertexList, _frameWidthM, BarAlign.Left);


                //frameBar 要转换成CCBase
                FrameBarList.Add(leftBar);  //这个吧框框变颜色 
                // Sets OwnElement to this frame on every bar in FrameBarList, not only on the one
                // just added.
                FrameBarList.ForEach(x => { x.OwnElement = this; });
            }
            else if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.LeftUp && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.RightUp)
            {
                // For the top side, p12 and p14 are the outer ends, taken from the LeftUp corner's
                // RightPtOffsetM and the RightUp corner's LeftPtOffsetM. p11 and p13 are the inner
                // ends below them.
                Vector2 p11 = Vector2.zero;
                Vector2 p12 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p13 = Vector2.zero;
                Vector2 p14 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // The inner left end is one frame width to the right of and below the outer
                    // left end. Example: p12 (0, 1.5) with f 0.06 gives p11 (0.06, 1.44).
                    p11 = p12 + new Vector2(_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p11 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p11 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else
                {
                    p11 = p12 + new Vector2(_frameWidthM, -_frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // The inner right end mirrors the left one: one frame width to the left and
                    // below, so (2, 1.5) becomes (1.94, 1.44).
                    p13 = p14 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p13 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p13 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else
                {
                    p13 = p14 + new Vector2(-_frameWidthM, -_frameWidthM);
                }

                // p11 is inner-left (lower), p12 is outer-left (upper), p13 is inner-right and p14
                // is outer-right. This keeps the lower-left, upper-left, lower-right, upper-right
                // order.
                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p12);
                vertexList.Add(p13);
                vertexList.Add(p14);

                // The top bar runs from the inner-left point p11 to the outer-right point p14, the
                // first and last vertices.
                topBar = new Bar(BarPosition.AnyHorizental, p11, p14, vertexList, _frameWidthM, BarAlign.Top);
                //frameBar 要转换成CCBase
                FrameBarList.Add(topBar);  //这个吧框框变颜色 
                FrameBarList.ForEach(x => { x.OwnElement = this; });
            }
            else if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.RightUp && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.RightDown)
            {
                // For the right side, p13 is the outer top end from the RightUp corner's
                // RightPtOffsetM and p14 is the outer bottom end from the RightDown corner's
                // LeftPtOffsetM. p12 and p11 are their inner counterparts to the left.
                Vector2 p11 = Vector2.zero;
                Vector2 p12 = Vector2.zero;
                Vector2 p13 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p14 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // Inner top end: one frame width left of and below the outer top end.
                    p12 = p13 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p12 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p12 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else
                {
                    p12 = p13 + new Vector2(-_frameWidthM, -_frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // Inner bottom end: one frame width left of and above the outer bottom end.
                    // Example: p14 (2, 0) with f 0.06 gives p11 (1.94, 0.06).
                    p11 = p14 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p11 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p11 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else
                {
                    p11 = p14 + new Vector2(-_frameWidthM, _frameWidthM);
                }

                // p14 comes before p13 so that the list is still inner-bottom, inner-top,
                // outer-bottom, outer-top. That is the lower-left, upper-left, lower-right,
                // upper-right order used everywhere else.
                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p12);
                vertexList.Add(p14);
                vertexList.Add(p13);
                // The right bar's end points are p11 (inner bottom) and p13 (outer top), which are
                // again the first and last vertices.
                rightBar = new Bar(BarPosition.AnyVertical, p11, p13, vertexList, _frameWidthM, BarAlign.Right);

                //frameBar 要转换成CCBase
                FrameBarList.Add(rightBar);  //这个吧框框变颜色 
                FrameBarList.ForEach(x => { x.OwnElement = this; });
            }
            else if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.RightDown && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.LeftDown)
            {
                // For the bottom side, p11 is the outer left end from the LeftDown corner's
                // LeftPtOffsetM and p13 is the outer right end from the RightDown corner's
                // RightPtOffsetM. So LeftDown feeds the bottom through LeftPtOffsetM and the left
                // side through RightPtOffsetM.
                Vector2 p11 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;
                Vector2 p12 = Vector2.zero;
                Vector2 p13 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p14 = Vector2.zero;
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // Inner right end: one frame width left of and above the outer right end, for
                    // example (2, 0) becomes (1.94, 0.06).
                    p14 = p13 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p14 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p14 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else
                {
                    p14 = p13 + new Vector2(-_frameWidthM, _frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // Inner left end: one frame width right of and above the outer left end, for
                    // example (0, 0) becomes (0.06, 0.06).
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p12 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p12 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else
                {
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }

                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p12);
                vertexList.Add(p13);
                vertexList.Add(p14);
                // The bottom bar runs from the outer-left point p11 to the inner-right point p14.
                bottomBar = new Bar(BarPosition.AnyHorizental, p11, p14, vertexList, _frameWidthM, BarAlign.Bottom);
                //frameBar 要转换成CCBase
                FrameBarList.Add(bottomBar);  //这个吧框框变颜色 
                FrameBarList.ForEach(x => { x.OwnElement = this; });
            }
        }

        /// <summary>
        /// Builds the bars of one corner according to its type. A Rectangle corner gets two bars,
        /// rectangleHBar and rectangleVBar, a BevelEdge corner gets bevelEdgeBar, and an OutArc
        /// corner gets arcBar. New bar objects are created on every call, including the calls from
        /// ReCal, and the corner's previous bars are replaced.
        /// </summary>
        private void CalFrameUC(UnfilledCorner _unfilledCorner, BarCutType _barCutType = BarCutType.Cut45)
        {
            Vector2 unfilledCornerPoint = _unfilledCorner.Pos;

            // A Rectangle corner is an L-shaped notch cut into the frame corner: WidthM along x,
            // HeightM along y, with bars one frame width thick around its inner edges. Each attach
            // position mirrors the same six points.
            if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
            {
                if (_unfilledCorner.AttachPos== UnfilledCornerAttachPos.RightUp)
                {
                    // Example for RightUp with Pos (2, 1.5), WidthM and HeightM 0.4 and frame
                    // width 0.06: p1 (1.54, 1.04), p2 (1.6, 1.1), p3 (1.94, 1.04), p4 (2, 1.1), p5
                    // (1.54, 1.44), p6 (1.6, 1.5).
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _unfilledCorner.HeightM );
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y);

                    // The horizontal piece p1, p2, p3, p4 is a strip along the notch's lower edge.
                    // In the example it spans x 1.54 to 2.0 and y 1.04 to 1.1, reaching the
                    // frame's right edge.
                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p1);
                    vertexHList.Add(p2);
                    vertexHList.Add(p3);
                    vertexHList.Add(p4);

                    // End points p1 and p4 are the strip's lower-left and upper-right bounds.
                    _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, p1, p4, vertexHList, _frameWidthM, BarAlign.Center);

                    // The vertical piece p1, p5, p2, p6 runs along the notch's left edge. In the
                    // example it spans x 1.54 to 1.6 and y 1.04 to 1.5, overlapping the horizontal
                    // piece in the p1 to p2 square.
                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p1);
                    vertexVList.Add(p5);
                    vertexVList.Add(p2);
                    vertexVList.Add(p6);

                    // End points p1 and p6 are the vertical strip's lower-left and upper-right
                    // bounds.
                    _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, p1, p6, vertexVList, _frameWidthM, BarAlign.Center);
                }
                else if(_unfilledCorner.AttachPos== UnfilledCornerAttachPos.RightDown)
                {
                    // RightDown mirrors RightUp vertically: heights are added, so the notch rises
                    // from the bottom edge. p1 is the outer upper-left point of the L, and the
                    // horizontal strip lies along the notch's upper edge.
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM);
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y );

                    // The permutation p2, p1, p4, p3 turns the mirrored points back into
                    // lower-left, upper-left, lower-right, upper-right order.
                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p2);
                    vertexHList.Add(p1);
                    vertexHList.Add(p4);
                    vertexHList.Add(p3);

                    // The end points are given as explicit bounding-box corners rather than as
                    // list entries, because after mirroring no single pair of p1 to p6 is that
                    // box's lower-left and upper-right.
                    _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM), new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM+ _frameWidthM), vertexHList, _frameWidthM, BarAlign.Center);

                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p5);
                    vertexVList.Add(p1);
                    vertexVList.Add(p6);
                    vertexVList.Add(p2);

                    _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y), new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM , unfilledCornerPoint.y + _unfilledCorner.HeightM+ _frameWidthM), vertexVList, _frameWidthM, BarAlign.Center);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    // LeftDown mirrors RightDown horizontally: widths are added, so the notch
                    // extends right of the corner point and up from it.
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM );
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y );

                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p4);
                    vertexHList.Add(p3);
                    vertexHList.Add(p2);
                    vertexHList.Add(p1);

                    // Bounding box of the horizontal strip: from (x, y + H) to (x + W + f, y + H +
                    // f).
                    _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM+ _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM+ _frameWidthM), vertexHList, _frameWidthM, BarAlign.Center);

                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p6);
                    vertexVList.Add(p2);
                    vertexVList.Add(p5);
                    vertexVList.Add(p1);

                    _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y), new Vector2(unfilledCornerPoint.x +_unfilledCorner.WidthM+ _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM+ _frameWidthM), vertexVList, _frameWidthM, BarAlign.Center);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    // LeftUp mirrors LeftDown vertically: the notch extends right of the corner
                    // point and down from it.
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _unfilledCorner.HeightM );
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y );

                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p3);
                    vertexHList.Add(p4);
                    vertexHList.Add(p1);
                    vertexHList.Add(p2);

                    // Bounding box of the horizontal strip: from (x, y − H − f) to (x + W + f, y −
                    // H).
                    _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _unfilledCorner.HeightM- _frameWidthM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM), vertexHList, _frameWidthM, BarAlign.Center);

                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p2);
                    vertexVList.Add(p6);
                    vertexVList.Add(p1);
                    vertexVList.Add(p5);

                    _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM- _frameWidthM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y ), vertexVList, _frameWidthM, BarAlign.Center);
                }
                // Any AttachPos other than the four handled leaves the two bars from an earlier
                // call, or null, and this assignment then runs on that value.
                _unfilledCorner.rectangleHBar.OwnElement = this;
                _unfilledCorner.rectangleVBar.OwnElement = this;
            }
            else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
            {
                // A BevelEdge corner is cut by a straight line from p1 to p2, the corner's two
                // offset points. The bar lies between that line and a parallel line one frame
                // width inside it, trimmed where it meets the side bars' inner edges.
                if (_unfilledCorner.AttachPos==UnfilledCornerAttachPos.RightUp)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    // p3 and p4 come from p1 and p2 through GetLineDownPt with distance
                    // _frameWidthM. The line through them is the bevel bar's inner edge, which
                    // GetIntersection uses below.
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    // For RightUp, p5 to p6 is the line through p1 and the corner point, both
                    // moved down one frame width. p7 to p8 is the line through p2 and the corner
                    // point, both moved left one frame width.
                    Vector2 p5 = new Vector2(p1.x, p1.y - _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 p7 = new Vector2(p2.x - _frameWidthM, p2.y);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y);
                    // leftp and rightp are where the inner bevel line crosses those two shifted
                    // lines, so the bar's inner edge stops exactly at the adjoining side bars.
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    // Vertex order leftp, p1, rightp, p2. CalFrameBar reads index 2 (rightp) and
                    // index 0 (leftp) back from this bar, offset by CenterPtM, as the side bars'
                    // inner ends.
                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    // The bar is built with BarPosition.Any, since the bevel is neither horizontal
                    // nor vertical, and with p1 and p2 as its end points.
                    _unfilledCorner.bevelEdgeBar = new Bar(BarPosition.Any, p1, p2, vertexList, _frameWidthM, BarAlign.Center);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    // For RightDown, p5 to p6 runs through p1 and the corner point moved left, and
                    // p7 to p8 through p2 and the corner point moved up.
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p5 = new Vector2(p1.x - _frameWidthM, p1.y);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y);
                    Vector2 p7 = new Vector2(p2.x, p2.y + _frameWidthM);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    _unfilledCorner.bevelEdgeBar = new Bar(BarPosition.Any, p1, p2, vertexList, _frameWidthM, BarAlign.Center);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    // For LeftDown the shifted lines move up (through p1) and right (through p2).
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p5 = new Vector2(p1.x, p1.y + _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 p7 = new Vector2(p2.x + _frameWidthM , p2.y);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x + _frameWidthM , unfilledCornerPoint.y);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    _unfilledCorner.bevelEdgeBar = new Bar(BarPosition.Any, p1, p2, vertexList, _frameWidthM, BarAlign.Center);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    // For LeftUp the shifted lines move right (through p1) and down (through p2).
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p5 = new Vector2(p1.x + _frameWidthM, p1.y);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y);
                    Vector2 p7 = new Vector2(p2.x, p2.y - _frameWidthM);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    _unfilledCorner.bevelEdgeBar = new Bar(BarPosition.Any, p1, p2, vertexList, _frameWidthM, BarAlign.Center);
                }
                // As with Rectangle, an unhandled AttachPos leaves whatever bevelEdgeBar the
                // corner already holds.
                _unfilledCorner.bevelEdgeBar.OwnElement = this;
            }
            else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
            {
                // An OutArc corner becomes an ArcBar between p1 and p2 with the corner's
                // ArcHeightM. Two one-frame-width offset vectors, pointing into the frame from the
                // two sides that meet at this corner, are passed along with it.
                if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    // RightUp offsets: (0, −f) and (−f, 0). The other corners use the mirrored
                    // pairs: RightDown (−f, 0) and (0, f), LeftDown (0, f) and (f, 0), LeftUp (f,
                    // 0) and (0, −f).
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(0, -_frameWidthM), new Vector2(-_frameWidthM, 0));
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(-_frameWidthM, 0), new Vector2(0, _frameWidthM));
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(0, _frameWidthM), new Vector2(_frameWidthM, 0));
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(_frameWidthM, 0), new Vector2(0, -_frameWidthM));
                }
                // The arc bar's RightInPtLocal and LeftInPtLocal, added to its CenterPtM, are what
                // CalFrameBar and ReCalFrameBar use as the side bars' inner ends.
                _unfilledCorner.arcBar.OwnElement = this;
            }
            else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.InArc)
            {
                
            }
        }
        #endregion

        #region ReCal
        /// <summary>
        /// Same corner geometry as CalFrameUC, but it reuses existing bars where it can and calls
        /// ReCal on the result. Rectangle bars are created only when null and otherwise moved with
        /// UpdateBar. The bevel bar is always updated in place, and the arc bar is always rebuilt.
        /// </summary>
        private void ReCalFrameUC(UnfilledCorner _unfilledCorner, BarCutType _barCutType = BarCutType.Cut45)
        {
            Vector2 unfilledCornerPoint = _unfilledCorner.Pos;

            if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
            {
                if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _unfilledCorner.HeightM );
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y );

                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p1);
                    vertexHList.Add(p2);
                    vertexHList.Add(p3);
                    vertexHList.Add(p4);

                    // A null check is made per bar, so a corner that just became Rectangle gets
                    // both bars created while one that already had them keeps the same objects.
                    if (_unfilledCorner.rectangleHBar == null)
                    {
                        _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, p1, p4, vertexHList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        // UpdateBar with two end points and a vertex list reshapes the existing
                        // bar object, so anything holding a reference to it sees the new geometry.
                        _unfilledCorner.rectangleHBar.UpdateBar(p1, p4, vertexHList);
                    }

                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p1);
                    vertexVList.Add(p5);
                    vertexVList.Add(p2);
                    vertexVList.Add(p6);

                    if (_unfilledCorner.rectangleVBar == null)
                    {
                        _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, p1, p6, vertexVList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        _unfilledCorner.rectangleVBar.UpdateBar(p1, p6, vertexVList);
                    }
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM );
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y );

                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p2);
                    vertexHList.Add(p1);
                    vertexHList.Add(p4);
                    vertexHList.Add(p3);

                    if (_unfilledCorner.rectangleHBar == null)
                    {
                        _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM), new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexHList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        _unfilledCorner.rectangleHBar.UpdateBar(new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM), new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexHList);
                    }

                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p5);
                    vertexVList.Add(p1);
                    vertexVList.Add(p6);
                    vertexVList.Add(p2);

                    if (_unfilledCorner.rectangleVBar == null)
                    {
                        _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y), new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexVList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        _unfilledCorner.rectangleVBar.UpdateBar(new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y), new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexVList);
                    }
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM );
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y);

                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p4);
                    vertexHList.Add(p3);
                    vertexHList.Add(p2);
                    vertexHList.Add(p1);

                    if (_unfilledCorner.rectangleHBar == null)
                    {
                        _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexHList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        _unfilledCorner.rectangleHBar.UpdateBar(new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _unfilledCorner.HeightM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexHList);
                    }

                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p6);
                    vertexVList.Add(p2);
                    vertexVList.Add(p5);
                    vertexVList.Add(p1);

                    if (_unfilledCorner.rectangleVBar == null)
                    {
                        _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexVList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        _unfilledCorner.rectangleVBar.UpdateBar(new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM), vertexVList);
                    }
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _unfilledCorner.HeightM );
                    Vector2 p5 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y );

                    List<Vector3> vertexHList = new List<Vector3>();
                    vertexHList.Add(p3);
                    vertexHList.Add(p4);
                    vertexHList.Add(p1);
                    vertexHList.Add(p2);

                    if (_unfilledCorner.rectangleHBar == null)
                    {
                        _unfilledCorner.rectangleHBar = new Bar(BarPosition.AnyHorizental, new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM), vertexHList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        _unfilledCorner.rectangleHBar.UpdateBar(new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM), vertexHList);
                    }

                    List<Vector3> vertexVList = new List<Vector3>();
                    vertexVList.Add(p2);
                    vertexVList.Add(p6);
                    vertexVList.Add(p1);
                    vertexVList.Add(p5);

                    if (_unfilledCorner.rectangleVBar == null)
                    {
                        _unfilledCorner.rectangleVBar = new Bar(BarPosition.AnyVertical, new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y), vertexVList, _frameWidthM, BarAlign.Center);
                    }
                    else
                    {
                        _unfilledCorner.rectangleVBar.UpdateBar(new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM), new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y), vertexVList);
                    }
                }
                // Both rectangle bars are recalculated even when an unhandled AttachPos skipped
                // the updates above, so they must be non-null here.
                _unfilledCorner.rectangleHBar.ReCal();
                _unfilledCorner.rectangleVBar.ReCal();
            }
            else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
            {
                if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p5 = new Vector2(p1.x, p1.y - _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 p7 = new Vector2(p2.x - _frameWidthM, p2.y);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    // There is no null check here: the corner must already own a bevelEdgeBar from
                    // an earlier CalFrameUC call before this update can run.
                    _unfilledCorner.bevelEdgeBar.UpdateBar(p1, p2, vertexList);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p5 = new Vector2(p1.x - _frameWidthM, p1.y);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y);
                    Vector2 p7 = new Vector2(p2.x, p2.y + _frameWidthM);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    _unfilledCorner.bevelEdgeBar.UpdateBar(p1, p2, vertexList);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p5 = new Vector2(p1.x, p1.y + _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 p7 = new Vector2(p2.x + _frameWidthM, p2.y);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    _unfilledCorner.bevelEdgeBar.UpdateBar(p1, p2, vertexList);
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p3 = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p4 = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p5 = new Vector2(p1.x + _frameWidthM, p1.y);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y);
                    Vector2 p7 = new Vector2(p2.x, p2.y - _frameWidthM);
                    Vector2 p8 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p3, p4, p5, p6);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p3, p4, p7, p8);

                    List<Vector3> vertexList = new List<Vector3>();
                    vertexList.Add(leftp);
                    vertexList.Add(p1);
                    vertexList.Add(rightp);
                    vertexList.Add(p2);

                    _unfilledCorner.bevelEdgeBar.UpdateBar(p1, p2, vertexList);
                }
                _unfilledCorner.bevelEdgeBar.ReCal();
            }
            else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
            {
                // Unlike the other two types, an OutArc corner gets a fresh ArcBar with the same
                // arguments as in CalFrameUC instead of an in-place update.
                if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(0, -_frameWidthM), new Vector2(-_frameWidthM, 0));
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(-_frameWidthM, 0), new Vector2(0, _frameWidthM));
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(0, _frameWidthM), new Vector2(_frameWidthM, 0));
                }
                else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    _unfilledCorner.arcBar = new ArcBar(BarPosition.FrameUC, ArcBarType.FrameUC, p1, p2, _frameWidthM, _unfilledCorner.ArcHeightM, new Vector2(_frameWidthM, 0),new Vector2(0, -_frameWidthM));
                }
                // ReCal on the new arc bar computes its geometry, including the in-points that the
                // side bars read.
                _unfilledCorner.arcBar.ReCal();
            }
            else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.InArc)
            {

            }
        }

        /// <summary>
        /// Repositions an existing side bar for a corner pair, using the same pair-to-side mapping
        /// and end-point rules as CalFrameBar, then calls UpdateBar and ReCal on it. The only
        /// difference is for corners whose type is none of Rectangle, BevelEdge or OutArc: for
        /// those, _barJoinType picks the end shape. leftBar, topBar, rightBar and bottomBar must
        /// already exist from CalFrame.
        /// </summary>
        private void ReCalFrameBar(UnfilledCorner _unfilledCorner0, UnfilledCorner _unfilledCorner1, BarJoinType _barJoinType = BarJoinType.Straight45)
        {
            Vector2 unfilledCornerPoint0 = _unfilledCorner0.Pos;
            Vector2 unfilledCornerPoint1 = _unfilledCorner1.Pos;
            if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.LeftDown && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.LeftUp)
            {
                Vector2 p11 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p13 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;
                Vector2 p12 = Vector2.zero;
                Vector2 p14 = Vector2.zero;
                // The corner type is tested before the join type in one else-if chain, so
                // Rectangle, BevelEdge and OutArc corners ignore the join type entirely.
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p12 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p12 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    // Straight45 on a plain corner: the same diagonal mitre step as a Rectangle
                    // corner.
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH on a plain corner: the left bar's outer end moves up one frame
                    // width from the corner point, leaving room for the bottom bar to run
                    // underneath. Example: Pos (0, 0), f 0.06 gives p11 (0, 0.06) and p12 (0.06,
                    // 0.06). This replaces the p11 computed from RightPtOffsetM.
                    p11 = unfilledCornerPoint0 + new Vector2(0, _frameWidthM);
                    p12 = unfilledCornerPoint0 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    // StraightV on a plain corner: the left bar reaches the corner point itself
                    // with a square end, p11 (0, 0) and p12 (0.06, 0), and the bottom bar is
                    // shortened instead.
                    p11 = unfilledCornerPoint0;
                    p12 = unfilledCornerPoint0 + new Vector2(_frameWidthM, 0);
                }
                else
                {
                    // Any other join type falls back to the diagonal step.
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p14 = p13 + new Vector2(_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p14 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p14 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    p14 = p13 + new Vector2(_frameWidthM, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH at the top end: the left bar stops one frame width below the
                    // LeftUp corner point, so the top bar covers the corner.
                    p13 = unfilledCornerPoint1 + new Vector2(0, -_frameWidthM);
                    p14 = unfilledCornerPoint1 + new Vector2(_frameWidthM, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    p13 = unfilledCornerPoint1;
                    p14 = unfilledCornerPoint1 + new Vector2(_frameWidthM, 0);
                }
                else
                {
                    p14 = p13 + new Vector2(_frameWidthM, -_frameWidthM);
                }

                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p13);
                vertexList.Add(p12);
                vertexList.Add(p14);

                // Updates the same leftBar object that CalFrame created rather than replacing it,
                // so FrameBarList and other references stay valid.
                leftBar.UpdateBar(p11, p14, vertexList);

                leftBar.ReCal();
            }
            else if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.LeftUp && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.RightUp)
            {
                // Top side: outer ends p12 and p14 come from the corners' offsets, and the inner
                // ends p11 and p13 follow the same rules as in CalFrameBar.
                Vector2 p11 = Vector2.zero;
                Vector2 p12 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p13 = Vector2.zero;
                Vector2 p14 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p11 = p12 + new Vector2(_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p11 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p11 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    p11 = p12 + new Vector2(_frameWidthM, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH on a plain LeftUp corner: the top bar reaches the corner point
                    // (p12 = Pos) with a square end one frame width deep, so horizontal bars run
                    // full length.
                    p12 = unfilledCornerPoint0;
                    p11 = unfilledCornerPoint0 + new Vector2(0, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    // StraightV: the top bar starts one frame width right of the corner, making
                    // room for the full-height left bar.
                    p12 = unfilledCornerPoint0 +  new Vector2(_frameWidthM, 0);
                    p11 = unfilledCornerPoint0 +  new Vector2(_frameWidthM, -_frameWidthM);
                }
                else
                {
                    p11 = p12 + new Vector2(_frameWidthM, -_frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p13 = p14 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p13 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p13 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    p13 = p14 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH at the RightUp end: the top bar again reaches the corner point.
                    p14 = unfilledCornerPoint1;
                    p13 = unfilledCornerPoint1 + new Vector2(0, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    // StraightV at the RightUp end: the top bar stops one frame width short of the
                    // corner.
                    p14 = unfilledCornerPoint1 + new Vector2(-_frameWidthM, 0);
                    p13 = unfilledCornerPoint1 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else
                {
                    p13 = p14 + new Vector2(-_frameWidthM, -_frameWidthM);
                }

                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p12);
                vertexList.Add(p13);
                vertexList.Add(p14);

                // Only the top bar's end points and vertices change. The order p11, p12, p13, p14
                // is the same as in CalFrameBar.
                topBar.UpdateBar(p11, p14, vertexList);
                topBar.ReCal();
            }
            else if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.RightUp && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.RightDown)
            {
                // Right side: p13 is the outer top and p14 the outer bottom, with inner ends p12
                // and p11 to their left.
                Vector2 p11 = Vector2.zero;
                Vector2 p12 = Vector2.zero;
                Vector2 p13 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p14 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p12 = p13 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p12 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p12 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    p12 = p13 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH: the right bar starts one frame width below the RightUp corner,
                    // because the top bar runs to the corner.
                    p13 = unfilledCornerPoint0 + new Vector2(0, -_frameWidthM);
                    p12 = unfilledCornerPoint0 + new Vector2(-_frameWidthM, -_frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    // StraightV: the right bar runs up to the corner point itself.
                    p13 = unfilledCornerPoint0 + new Vector2(0, 0);
                    p12 = unfilledCornerPoint0 + new Vector2(-_frameWidthM, 0);
                }
                else
                {
                    p12 = p13 + new Vector2(-_frameWidthM, -_frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p11 = p14 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p11 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p11 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    p11 = p14 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH at the bottom end: the right bar stops one frame width above the
                    // RightDown corner.
                    p14 = unfilledCornerPoint1 + new Vector2(0, _frameWidthM);
                    p11 = unfilledCornerPoint1 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    // StraightV at the bottom end: the right bar reaches the corner point.
                    p14 = unfilledCornerPoint1 + new Vector2(0, 0);
                    p11 = unfilledCornerPoint1 + new Vector2(-_frameWidthM, 0);
                }
                else
                {
                    p11 = p14 + new Vector2(-_frameWidthM, _frameWidthM);
                }

                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p12);
                vertexList.Add(p14);
                vertexList.Add(p13);

                // End points p11 (inner bottom) and p13 (outer top), the same as in CalFrameBar.
                rightBar.UpdateBar(p11, p13, vertexList);
                rightBar.ReCal();
            }
            else if (_unfilledCorner0.AttachPos == UnfilledCornerAttachPos.RightDown && _unfilledCorner1.AttachPos == UnfilledCornerAttachPos.LeftDown)
            {
                // Bottom side: p11 is the outer left end from the LeftDown corner and p13 the
                // outer right end from the RightDown corner.
                Vector2 p11 = unfilledCornerPoint1 + _unfilledCorner1.LeftPtOffsetM;
                Vector2 p12 = Vector2.zero;
                Vector2 p13 = unfilledCornerPoint0 + _unfilledCorner0.RightPtOffsetM;
                Vector2 p14 = Vector2.zero;
                if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p14 = p13 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p14 = _unfilledCorner0.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner0.bevelEdgeBar.Vertices[2].x, _unfilledCorner0.bevelEdgeBar.Vertices[2].y);
                }
                else if (_unfilledCorner0.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p14 = _unfilledCorner0.arcBar.CenterPtM + _unfilledCorner0.arcBar.RightInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    p14 = p13 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH: the bottom bar runs to the RightDown corner point with a square
                    // end, p13 = Pos and p14 = Pos + (0, f).
                    p13 = unfilledCornerPoint0 + new Vector2(0, 0);
                    p14 = unfilledCornerPoint0 + new Vector2(0, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    // StraightV: the bottom bar stops one frame width left of the corner, under
                    // the full-height right bar.
                    p13 = unfilledCornerPoint0 + new Vector2(-_frameWidthM, 0);
                    p14 = unfilledCornerPoint0 + new Vector2(-_frameWidthM, _frameWidthM);
                }
                else
                {
                    p14 = p13 + new Vector2(-_frameWidthM, _frameWidthM);
                }

                if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    p12 = _unfilledCorner1.bevelEdgeBar.CenterPtM + new Vector2(_unfilledCorner1.bevelEdgeBar.Vertices[0].x, _unfilledCorner1.bevelEdgeBar.Vertices[0].y);
                }
                else if (_unfilledCorner1.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                    p12 = _unfilledCorner1.arcBar.CenterPtM + _unfilledCorner1.arcBar.LeftInPtLocal;
                }
                else if (_barJoinType == BarJoinType.Straight45)
                {
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightH)
                {
                    // StraightH at the LeftDown end: the bottom bar reaches the corner point.
                    p11 = unfilledCornerPoint1 + new Vector2(0, 0);
                    p12 = unfilledCornerPoint1 + new Vector2(0, _frameWidthM);
                }
                else if (_barJoinType == BarJoinType.StraightV)
                {
                    // StraightV at the LeftDown end: the bottom bar starts one frame width right
                    // of the corner.
                    p11 = unfilledCornerPoint1 + new Vector2(_frameWidthM, 0);
                    p12 = unfilledCornerPoint1 + new Vector2(_frameWidthM, _frameWidthM);
                }
                else
                {
                    p12 = p11 + new Vector2(_frameWidthM, _frameWidthM);
                }

                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(p11);
                vertexList.Add(p12);
                vertexList.Add(p13);
                vertexList.Add(p14);
                // End points p11 (outer left) and p14 (inner right).
                bottomBar.UpdateBar(p11, p14, vertexList);
                bottomBar.ReCal();
            }
        }


        /// <summary>
        /// Rebuilds the frame after its size changes. Corner anchors move first, then corner bars
        /// are rebuilt, side bars updated, inner bars and panels shifted and rescaled, and finally
        /// labels and wall resized. ReCalHeight subtracts the wall offset that ReCalWallHeight has
        /// just applied, so those two calls must keep their order. leftBar and the other side bars,
        /// both labels and, when wallShow is true, brickWall must already exist from CalFrame.
        /// </summary>
        public override void ReCal()
        {
            float xAxisHalfLength = 0.5f * WidthM;
            float yAxisHalfLength = 0.5f * HeightM;

            //当长宽发生变化时需要重刷角块
            RefreshCorner();

            //拼接方式
            BarCutType barCutType = BarCutType.Cut45;
            // Same join-to-cut mapping as in CalFrame.
            if (BarJoinType == BarJoinType.Straight45)
            {
                barCutType = BarCutType.Cut45;
            }
            else if (BarJoinType == BarJoinType.StraightH)
            {
                barCutType = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.StraightV)
            {
                barCutType = BarCutType.Cut90;
            }

            //0.角块的重绘
            //1.边的重绘
            //3.信息指示点位的变化

            CalFrameUC(uCorner0, barCutType);
            // Corners are rebuilt with CalFrameUC, which creates new corner bar objects each time,
            // before any side bar reads them.
            CalFrameUC(uCorner1, barCutType);
            CalFrameUC(uCorner2, barCutType);
            CalFrameUC(uCorner3, barCutType);
            // The join type itself is passed rather than the cut type, because ReCalFrameBar has
            // to tell StraightH from StraightV, which both map to Cut90.
            ReCalFrameBar(uCorner0, uCorner1, BarJoinType);
            ReCalFrameBar(uCorner1, uCorner3, BarJoinType);
            ReCalFrameBar(uCorner3, uCorner2, BarJoinType);
            ReCalFrameBar(uCorner2, uCorner0, BarJoinType);


            //0.重新确定墙的高度
            ReCalWallHeight();

            //1.重新确定内部结构的宽度
            ReCalWidth();

            //2.重新确定内部结构的高度
            ReCalHeight();
            
            // The labels move with the new bottom edge and right edge, the same spans that
            // CalFrame gave them.
            hDownInfoLabel.UpdateLabel(P1M, new Vector2(P2M.x, P1M.y));
            vRightInfoLabel.UpdateLabel(new Vector2(P2M.x, P1M.y), P2M);

            //执行一次ReCal,才会生成相应的尺标
            hDownInfoLabel.ReCal();
            vRightInfoLabel.ReCal();

            //调整墙体大小及点位
            if (wallShow == true)
            {
                // The wall spans from the origin to the new bottom-right corner (P2M.x, P1M.y),
                // matching CalFrame.
                brickWall.UpdateWall(Vector2.zero, new Vector2(P2M.x, P1M.y));
                brickWall.ReCal();
            }
        }

        /// <summary>
        /// Recalculates the rectangle bars of all four corners without changing their geometry. The
        /// null checks let it run when a corner is not Rectangle, since CalFrameUC creates no such
        /// bars for those corners.
        /// </summary>
        public void ReUC()
        {
            //0.重绘重角
            if (uCorner0.rectangleHBar != null)
            {
                // Each bar is checked separately, so a corner whose bars are only partly set is
                // still handled.
                uCorner0.rectangleHBar.ReCal();
            }
            if (uCorner0.rectangleVBar != null)
            {
                uCorner0.rectangleVBar.ReCal();
            }

            if (uCorner1.rectangleHBar != null)
            {
                uCorner1.rectangleHBar.ReCal();
            }
            if (uCorner1.rectangleVBar != null)
            {
                uCorner1.rectangleVBar.ReCal();
            }

            if (uCorner2.rectangleHBar != null)
            {
                uCorner2.rectangleHBar.ReCal();
            }
            if (uCorner2.rectangleVBar != null)
            {
                uCorner2.rectangleVBar.ReCal();
            }

            if (uCorner3.rectangleHBar != null)
            {
                uCorner3.rectangleHBar.ReCal();
            }
            if (uCorner3.rectangleVBar != null)
            {
                uCorner3.rectangleVBar.ReCal();
            }
        }

        //重新确定墙的高度
        private void ReCalWallHeight()
        {
            // Shifts every inner vertical bar, horizontal bar and panel by WallHeightOffset,
            // moving both ends. Example: an offset of (0, 0.1) moves a bar from (1, 0.06)–(1.06,
            // 1.44) to (1, 0.16)–(1.06, 1.54).
            Vector2 offset = WallHeightOffset;
            // Bars use UpdateBar and panels use UpdateSize with the same two shifted points.
            VBarList.ForEach(b => { b.UpdateBar(b.P1M + offset, b.P2M + offset); });
            HBarList.ForEach(b => { b.UpdateBar(b.P1M + offset, b.P2M + offset); });
            CCBaseList.ForEach(b => { b.UpdateSize(b.P1M + offset, b.P2M + offset); });

            // All positions are set before any ReCal runs, so each element recalculates against
            // the final positions of the whole set.
            VBarList.ForEach(b => { b.ReCal(); });
            HBarList.ForEach(b => { b.ReCal(); });
            CCBaseList.ForEach(b => { b.ReCal(); });
        }

        //重新确定内部结构的宽度
        private void ReCalWidth()
        {
            //根据当前的墙的扩缩情况，对内部结构的宽度、位置进行调整
            VBarList.ForEach(b =>
            {
                // A vertical bar keeps its relative x position in the frame. Its old centre is
                // measured as a fraction of the old width from the old left edge. Example: ends at
                // x 0.97 and 1.03 give centre 1.0, and with P1MPre.x 0 and WidthMPre 2 the ratio
                // is 0.5.
                float ratio = ((b.P1M.x + b.P2M.x) * 0.5f - P1MPre.x) / WidthMPre;
                // The bar is then centred at the same fraction of the new width, one mullion width
                // wide, keeping its y ends. Continuing the example: P1M.x 0, WidthM 3 and mullion
                // width 0.06 give x from 1.47 to 1.53.
                b.UpdateBar(new Vector2(P1M.x + ratio * WidthM - 0.5f * _mullionWidthM, b.P1M.y), new Vector2(P1M.x + ratio * WidthM + 0.5f * _mullionWidthM, b.P2M.y));
            });

            HBarList.ForEach(b =>
            {
                // A horizontal bar whose left end sat on the old inner left edge (old P1M.x plus
                // frame width plus LeftXOffsetMPre, within FloatEpsilon) is moved to the new inner
                // left edge. Other left ends stay where they are. Example: old edge 0.06, new
                // P1M.x 0.5 and zero offsets move the end to 0.56.
                if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, b.P1M.y), b.P2M);
                }
               
                // The same test for the right end against the old inner right edge, P2MPre.x minus
                // frame width minus RightXOffsetMPre.
                if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    // The new right end is computed as P1M.x plus WidthM minus frame width minus
                    // RightXOffsetM. Example: P1M.x 0, WidthM 3, frame width 0.06 and zero offset
                    // give 2.94.
                    b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM- RightXOffsetM, b.P2M.y));
                }
            });

            // Panels follow the same two edge rules as horizontal bars, so a panel that touched
            // the frame's inner left or right edge stays attached to it.
            CCBaseList.ForEach(b =>
            {
                if (Math.Abs(b.P1M.x - _frameWidthM - LeftXOffsetMPre - P1MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(P1M.x + _frameWidthM + LeftXOffsetM, b.P1M.y), b.P2M);
                }
                
                if (Math.Abs(b.P2M.x + _frameWidthM + RightXOffsetMPre - P2MPre.x) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(b.P1M, new Vector2(P1M.x + WidthM - _frameWidthM - RightXOffsetM, b.P2M.y));
                }
            });

            // Recalculation again happens only after every element has its new width and position.
            VBarList.ForEach(b => { b.ReCal(); });
            HBarList.ForEach(b => { b.ReCal(); });
            CCBaseList.ForEach(b => { b.ReCal(); });
        }

        //重新确定内部结构的高度
        private void ReCalHeight()
        {
            // The wall offset was already added to every element by ReCalWallHeight, so it is
            // subtracted here whenever old positions are compared with P1MPre and P2MPre.
            float yOffsetOld = WallHeightOffset.y; 
            HBarList.ForEach(b =>
            {
                // A horizontal bar keeps its relative height. Example: a centre at y 0.85 after an
                // offset of 0.1 is 0.75 before it, and with P1MPre.y 0 and HeightMPre 1.5 the
                // ratio is 0.5. With new HeightM 2, P1M.y 0 and mullion width 0.06 the bar spans y
                // 0.97 to 1.03.
                float ratio = ((b.P1M.y + b.P2M.y) * 0.5f - yOffsetOld - P1MPre.y ) / HeightMPre;
                b.UpdateBar(new Vector2(b.P1M.x, P1M.y + ratio * HeightM - 0.5f * _mullionWidthM), new Vector2(b.P2M.x, P1M.y + ratio * HeightM + 0.5f * _mullionWidthM));
            });

            VBarList.ForEach(b =>
            {
                // The lower-end test has no absolute value: any lower end at or below the old
                // inner bottom edge (plus FloatEpsilon) is moved to the new inner bottom edge,
                // P1M.y plus frame width.
                if (b.P1M.y - yOffsetOld - _frameWidthM - P1MPre.y <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(new Vector2(b.P1M.x, P1M.y + _frameWidthM), b.P2M);
                }
                // An upper end that sat on the old inner top edge, within FloatEpsilon, is moved
                // to the new inner top edge, P1M.y plus HeightM minus frame width.
                if (Math.Abs(b.P2M.y - yOffsetOld + _frameWidthM - P2MPre.y) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateBar(b.P1M, new Vector2(b.P2M.x, P1M.y + HeightM - _frameWidthM));
                }
            });

            // Panels follow the same two rules as vertical bars, so panels touching the frame's
            // bottom or top stay attached.
            CCBaseList.ForEach(b =>
            {
                if (b.P1M.y - yOffsetOld  - _frameWidthM - P1MPre.y <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(new Vector2(b.P1M.x, P1M.y + _frameWidthM), b.P2M);
                }
                if (Math.Abs(b.P2M.y - yOffsetOld + _frameWidthM -P2MPre.y) <= VirtualCCHelper.FloatEpsilon)
                {
                    b.UpdateSize(b.P1M, new Vector2(b.P2M.x, P1M.y + HeightM - _frameWidthM));
                }
            });

            // All recalculation runs after every height update is applied.
            VBarList.ForEach(b => { b.ReCal(); });
            HBarList.ForEach(b => { b.ReCal(); });
            CCBaseList.ForEach(b => { b.ReCal(); });
        }
        #endregion

        #region 重置横向偏移 48方案
        //重置横向偏移
        public override void ReCalHorizontalOffset()
        {
            // Moves the frame without reshaping its corners. The side bars are reset to plain
            // axis-aligned rectangles spanning P1M to P2M, labels and wall are refreshed, and
            // every inner bar and panel is translated by how far P1M moved from P1MPre. No corner
            // method or RefreshCorner call is made here.
            float xAxisHalfLength = 0.5f * WidthM;
            float yAxisHalfLength = 0.5f * HeightM;

            //拼接方式
            BarCutType barCutType = BarCutType.Cut45;
            // Same join-to-cut mapping as in CalFrame and ReCal.
            if (BarJoinType == BarJoinType.Straight45)
            {
                barCutType = BarCutType.Cut45;
            }
            else if (BarJoinType == BarJoinType.StraightH)
            {
                barCutType = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.StraightV)
            {
                barCutType = BarCutType.Cut90;
            }

            // frameBarHalfWidth is computed from the frame width; the bar rectangles below use the
            // full width barWidthM.
            float barWidthM = _frameWidthM;
            float frameBarHalfWidth = 0.5f * barWidthM;
            //0.型材的重绘
            if (barCutType == BarCutType.Cut45)
            {
                // Cut45: all four bars span the full edge and overlap in the corners. Example:
                // with P1M (0, 0), P2M (2, 1.5) and width 0.06, left is (0, 0)–(0.06, 1.5), top is
                // (0, 1.44)–(2, 1.5) and bottom is (0, 0)–(2, 0.06).
                leftBar.UpdateBar(P1M, new Vector2(P1M.x + barWidthM, P2M.y));
                rightBar.UpdateBar(new Vector2(P2M.x - barWidthM, P1M.y), P2M);
                topBar.UpdateBar(new Vector2(P1M.x, P2M.y - barWidthM), P2M);
                bottomBar.UpdateBar(P1M, new Vector2(P2M.x, P1M.y + barWidthM));
            }
            else if (barCutType == BarCutType.Cut90)
            {
                if (BarJoinType == BarJoinType.StraightH)  
                {
                    // StraightH: the vertical bars are shortened by one width at both ends, so the
                    // left bar is (0, 0.06)–(0.06, 1.44), while the top and bottom bars run full
                    // width.
                    leftBar.UpdateBar(new Vector2(P1M.x, P1M.y + barWidthM), new Vector2(P1M.x + barWidthM, P2M.y - barWidthM));
                    rightBar.UpdateBar(new Vector2(P2M.x - barWidthM, P1M.y + barWidthM), new Vector2(P2M.x, P2M.y - barWidthM));
                    topBar.UpdateBar(new Vector2(P1M.x, P2M.y - barWidthM), P2M);
                    bottomBar.UpdateBar(P1M, new Vector2(P2M.x, P1M.y + barWidthM));
                }
                else if (BarJoinType == BarJoinType.StraightV)
                {
                    // StraightV: the vertical bars run full height and the horizontal bars are
                    // shortened, so the top bar is (0.06, 1.44)–(1.94, 1.5).
                    leftBar.UpdateBar(P1M, new Vector2(P1M.x + barWidthM, P2M.y));
                    rightBar.UpdateBar(new Vector2(P2M.x - barWidthM, P1M.y), P2M);
                    topBar.UpdateBar(new Vector2(P1M.x + barWidthM, P2M.y - barWidthM), new Vector2(P2M.x - barWidthM, P2M.y));
                    bottomBar.UpdateBar(new Vector2(P1M.x + barWidthM, P1M.y), new Vector2(P2M.x - barWidthM, P1M.y + barWidthM));
                }
                else
                {
                    leftBar.UpdateBar(P1M, new Vector2(P1M.x + barWidthM, P2M.y));
                    rightBar.UpdateBar(new Vector2(P2M.x - barWidthM, P1M.y), P2M);
                    topBar.UpdateBar(new Vector2(P1M.x, P2M.y - barWidthM), P2M);
                    bottomBar.UpdateBar(P1M, new Vector2(P2M.x, P1M.y + barWidthM));
                }
            }

            // Every bar in FrameBarList is recalculated after the four updates, including any that
            // were added to the list by earlier calls.
            FrameBarList.ForEach(x => { x.ReCal(); });

            //1.绘制尺寸指示
            hDownInfoLabel.UpdateLabel(P1M, P2M);
            // Here both labels receive the full P1M and P2M pair, while ReCal passes each label
            // only its own edge.
            vRightInfoLabel.UpdateLabel(P1M, P2M);
            //3.绘制背景墙
            if (wallShow == true)
            {
                // The wall runs from (P1M.x, 0) to (P2M.x, P1M.y) at z 0.01, so its left edge
                // follows the moved frame.
                brickWall.UpdateWall(new Vector3(P1M.x, 0, 0.01f), new Vector3(P2M.x, P1M.y, 0.01f));
                brickWall.ReCal();
            }
            //执行一次ReCal,才会生成相应的尺标
            hDownInfoLabel.ReCal();
            vRightInfoLabel.ReCal();

            // The translation is the change of P1M since P1MPre. Example: P1MPre (0, 0) and P1M
            // (0.5, 0.2) shift every inner bar and panel by (0.5, 0.2).
            VBarList.ForEach(b => { b.UpdateBar(b.P1M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y), b.P2M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y)); });
            HBarList.ForEach(b => { b.UpdateBar(b.P1M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y), b.P2M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y)); });
            CCBaseList.ForEach(b => { b.UpdateSize(b.P1M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y), b.P2M + new Vector2(P1M.x - P1MPre.x, P1M.y - P1MPre.y)); });

            // Recalculation runs after all translations are applied.
            VBarList.ForEach(b => { b.ReCal(); });
            HBarList.ForEach(b => { b.ReCal(); });
            CCBaseList.ForEach(b => { b.ReCal(); });
        }
        #endregion

        #region 点击操作,首先要做的事情是判断点击的位置是否在框项位置，如果不在，则直接跳出 并把当前窗品选中
        /// <summary>
        /// Returns true when the touch lands on the frame itself. touchPt is compared with
        /// Camera.main.WorldToScreenPoint results, so it is expected in screen coordinates. It
        /// returns false outside the corner outline, on any inner bar, and on any panel the current
        /// command does not allow.
        /// </summary>
        public override bool CheckIn(Vector3 touchPt)
        {
            List<Vector2> framePtList = new List<Vector2>();
            // Each corner's outline points are moved 1.5 frame widths diagonally toward the
            // inside. Corner 0 moves by (+, +), corner 1 by (+, −), corner 3 by (−, −) and corner
            // 2 by (−, +). With width 0.06 that is 0.09 along each axis.
            List<Vector2> p01 = GetUCPtList(uCorner0, 1.5f * new Vector3(_frameWidthM, _frameWidthM, 0) );
            // The polygon is assembled as LeftDown, LeftUp, RightUp, RightDown, going round the
            // frame. An OutArc corner contributes no points, so the outline there is a straight
            // line between its neighbours.
            p01.ForEach(x => { framePtList.Add(Camera.main.WorldToScreenPoint(x)); });
            List<Vector2> p02 = GetUCPtList(uCorner1, 1.5f * new Vector3(_frameWidthM, -_frameWidthM, 0));
            p02.ForEach(x => { framePtList.Add(Camera.main.WorldToScreenPoint(x)); });
            List<Vector2> p03 = GetUCPtList(uCorner3, 1.5f * new Vector3(-_frameWidthM, -_frameWidthM, 0));
            p03.ForEach(x => { framePtList.Add(Camera.main.WorldToScreenPoint(x)); });
            List<Vector2> p04 = GetUCPtList(uCorner2,  1.5f * new Vector3(-_frameWidthM, _frameWidthM, 0));
            p04.ForEach(x => { framePtList.Add(Camera.main.WorldToScreenPoint(x)); });

            // The containment test runs in 2D screen space, and touchPt's z is ignored.
            bool inFrame = VirtualCCHelper.IsInPolygon(new Vector2(touchPt.x, touchPt.y), framePtList);

            if (inFrame)
            {
                //虽然在框内，但是在方框边上不属于框的范畴
                //1.横向边控件
                foreach (var b in HBarList)
                {
                    // Each horizontal bar's hit box is widened by half a mullion width above and
                    // below its ends before conversion. A hit returns false, so clicks on inner
                    // bars are not taken as clicks on the frame.
                    Vector3 P1i = Camera.main.WorldToScreenPoint(b.P1M3 - new Vector3(0, HalfMullionWidthM, 0));
                    Vector3 P2i = Camera.main.WorldToScreenPoint(b.P2M3 + new Vector3(0, HalfMullionWidthM, 0));
                    if (VirtualCCHelper.CheckPtIn(P1i, P2i, touchPt))
                    {
                        return false;
                    }
                }
                //2.纵向边控件
                foreach (var b in VBarList)
                {
                    // Vertical bars are widened by half a mullion width left and right in the same
                    // way.
                    Vector3 P1i = Camera.main.WorldToScreenPoint(b.P1M3 - new Vector3(HalfMullionWidthM, 0, 0));
                    Vector3 P2i = Camera.main.WorldToScreenPoint(b.P2M3 + new Vector3(HalfMullionWidthM, 0, 0));
                    if (VirtualCCHelper.CheckPtIn(P1i, P2i, touchPt))
                    {
                        return false;
                    }
                }
                //3.内部面板,通过面板类型确定行为
                foreach (var b in CCBaseList)
                {
                    // A panel's hit box is its P1M3 to P2M3 rectangle converted to screen points.
                    Vector3 P1i = Camera.main.WorldToScreenPoint(b.P1M3);
                    Vector3 P2i = Camera.main.WorldToScreenPoint(b.P2M3);
                    if (VirtualCCHelper.CheckPtIn(P1i, P2i, touchPt))
                    {
                        // While creating a glass leaf, a hit on a panel that is neither a
                        // ScreenLeaf nor a SecurityFrame returns false. A hit on one of those two
                        // types moves on to the next panel instead.
                        if (VirtualCCHelper.CmdType == CommandType.Create_GlassLeaf)
                        {
                            var screenLeaf = b as ScreenLeaf;
                            var securityFrame = b as SecurityFrame;
                            if (screenLeaf == null && securityFrame==null)
                            {
                                return false;
                            }
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_ScreenLeaf)
                        {
                            // While creating a screen leaf, only GlassLeaf and SecurityFrame
                            // panels let the check continue.
                            var glassLeaf = b as GlassLeaf;
                            var securityFrame = b as SecurityFrame;
                            if (glassLeaf == null && securityFrame == null)
                            {
                                return false;
                            }
                        }
                        else if (VirtualCCHelper.CmdType == CommandType.Create_SecurityFrame)
                        {
                            // While creating a security frame, only GlassLeaf and ScreenLeaf
                            // panels let the check continue.
                            var glassLeaf = b as GlassLeaf;
                            var screenLeaf = b as ScreenLeaf;
                            if (glassLeaf == null && screenLeaf == null)
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // For any other command type, a hit on any panel returns false.
                            return false;
                        }
                    }
                }
                // Reached only when the touch is inside the outline and no bar or blocking panel
                // caught it.
                return true;
            }
            else
            {
                //面板可以选中 不能选中框
                return false;
            }
        }
        #endregion

        #region 内部元素增加
        //左边横线 右边 竖线
        public override BarStruct AddBar(Vector3 mousePosition, BarPosition barType)
        {
            // Adds an inner horizontal or vertical bar through the mouse position, stretched from
            // the nearest obstacle on one side to the nearest on the other. It returns the new bar
            // and the two elements it ends on. For any other barType no bar is created:
            // selectedBar stays null and the two default groups' attach bars are still returned.
            Bar selectedBar = null;
            AnyBarPtGroup targetMinBar = new AnyBarPtGroup();
            AnyBarPtGroup targetMaxBar = new AnyBarPtGroup();

            // The starting limits are the frame's inner left and right edges. GrowAnyBar then
            // pulls them inward to the closest corner bar or vertical inner bar.
            if (barType == BarPosition.Horizental)
            {
                // Each group holds three points: the lower face, centre and upper face of the bar
                // end, one mullion width apart. Example: P1M.x 0, frame width 0.06, mouse y 0.8
                // and mullion width 0.06 give x 0.06 with y 0.77, 0.8 and 0.83.
                targetMinBar = new AnyBarPtGroup(true, new Vector2(P1M.x + _frameWidthM, mousePosition.y - 0.5f * _mullionWidthM), new Vector2(P1M.x + _frameWidthM, mousePosition.y), new Vector2(P1M.x + _frameWidthM, mousePosition.y + 0.5f * _mullionWidthM), leftBar);
                targetMaxBar = new AnyBarPtGroup(true, new Vector2(P2M.x - _frameWidthM, mousePosition.y - 0.5f * _mullionWidthM), new Vector2(P2M.x - _frameWidthM, mousePosition.y), new Vector2(P2M.x - _frameWidthM, mousePosition.y + 0.5f * _mullionWidthM), rightBar);

                // The groups are passed by ref so GrowAnyBar can replace them with a closer
                // obstacle.
                GrowAnyBar(ref targetMinBar, ref targetMaxBar, LineBarType.Horizental, mousePosition);

                List<Vector3> vertexList = new List<Vector3>();

                vertexList.Add(targetMinBar.leftPt);
                vertexList.Add(targetMinBar.rightPt);
                vertexList.Add(targetMaxBar.leftPt);
                vertexList.Add(targetMaxBar.rightPt);

                //自行调整
                selectedBar = new Bar(BarPosition.Horizental, BarCutType.Cut90, targetMinBar.leftPt, targetMaxBar.rightPt, _mullionWidthM);
                // The bar joins both HBarList and HVBarList. ReCalWidth, ReCalHeight and CheckIn
                // work through HBarList.
                HBarList.Add(selectedBar);
                HVBarList.Add(selectedBar);

                // Adjacency links are recorded only with inner elements. The outer left and right
                // side bars are not given links.
                if (targetMinBar.attachBar != leftBar)
                {
                    selectedBar.LeftList.Add(targetMinBar.attachBar);
                    targetMinBar.attachBar.RightList.Add(selectedBar);
                }
                if (targetMaxBar.attachBar != rightBar)
                {
                    selectedBar.RightList.Add(targetMaxBar.attachBar);
                    targetMaxBar.attachBar.LeftList.Add(selectedBar);
                }

            }
            else if (barType == BarPosition.Vertical)
            {
                // For vertical groups leftPt is on the +x side and rightPt on the −x side of the
                // mouse, one mullion width apart, starting at the inner bottom edge.
                targetMinBar = new AnyBarPtGroup(true, new Vector2(mousePosition.x + 0.5f * _mullionWidthM, P1M.y + _frameWidthM), new Vector2(mousePosition.x, P1M.y + _frameWidthM), new Vector2(mousePosition.x - 0.5f * _mullionWidthM, P1M.y + _frameWidthM), bottomBar);
                targetMaxBar = new AnyBarPtGroup(true, new Vector2(mousePosition.x + 0.5f * _mullionWidthM, P2M.y - _frameWidthM), new Vector2(mousePosition.x, P2M.y - _frameWidthM), new Vector2(mousePosition.x - 0.5f * _mullionWidthM, P2M.y - _frameWidthM), topBar);

                // GrowAnyBar narrows the vertical span to the closest corner bar or horizontal
                // inner bar below and above the mouse.
                GrowAnyBar(ref targetMinBar, ref targetMaxBar, LineBarType.Vertical, mousePosition);

                List<Vector3> vertexList = new List<Vector3>();
                vertexList.Add(targetMinBar.rightPt);
                vertexList.Add(targetMaxBar.rightPt);
                vertexList.Add(targetMinBar.leftPt);
                vertexList.Add(targetMaxBar.leftPt);

                // The bar runs from the lower group's −x point to the upper group's +x point, its
                // lower-left and upper-right corners.
                selectedBar = new Bar(BarPosition.Vertical, BarCutType.Cut90, targetMinBar.rightPt, targetMaxBar.leftPt, _mullionWidthM);
                VBarList.Add(selectedBar);
                HVBarList.Add(selectedBar);

                //下方的相连
                if (targetMinBar.attachBar != bottomBar)
                {
                    // As with horizontal bars, up and down links are made only when the end is not
                    // an outer side bar.
                    selectedBar.DownList.Add(targetMinBar.attachBar);
                    targetMinBar.attachBar.UpList.Add(selectedBar);
                }
                //上方的相连
                if (targetMaxBar.attachBar != topBar)
                {
                    selectedBar.UpList.Add(targetMaxBar.attachBar);
                    targetMaxBar.attachBar.DownList.Add(selectedBar);
                }
            }
            else
            {
            }

            // The new bar belongs to this frame but is its own OwnElement, unlike the frame's side
            // and corner bars whose OwnElement is the frame.
            if (selectedBar != null)
            {
                selectedBar.OwnFrame = this;
                selectedBar.OwnElement = selectedBar;
            }

            // The returned list always holds both end elements, including outer side bars and
            // corner bars.
            List<CCBase> associatedCCBaseList = new List<CCBase>();
            associatedCCBaseList.Add(targetMinBar.attachBar);
            associatedCCBaseList.Add(targetMaxBar.attachBar);
            return new BarStruct(selectedBar, associatedCCBaseList);
        }

        /// <summary>
        /// Adds a glass panel filling the cell around the mouse. GrowGlass from the base class
        /// finds the cell's corners and its four bounding bars. The panel is linked into its inner
        /// neighbours and returned with every non-null bounding bar.
        /// </summary>
        public override CCBaseStruct AddGlass(Vector3 mousePosition)
        {
            Vector2 minPt = Vector2.zero, maxPt = Vector2.zero;
            Bar topBar1, bottomBar1, leftBar, rightBar;
            // The locals leftBar and rightBar hide the fields of the same names, which is why the
            // comparisons below use this.leftBar and this.rightBar.
            GrowGlass(ref minPt, ref maxPt, mousePosition, out leftBar, out rightBar, out topBar1, out bottomBar1);

            // The cell corners are rounded with RoundM before the glass is built.
            minPt = VirtualCCHelper.RoundM(minPt);
            maxPt = VirtualCCHelper.RoundM(maxPt);
            Glass glass=null;

            glass = new Glass(minPt, maxPt, this);

            //4.与外框的连接在膨胀的时候会自动添加，此处不用去维护

            CCBaseList.Add(glass);

            //5.与其他相邻边的连接，需要维护
            if (leftBar != this.leftBar)
            {
                // The glass is added to a neighbour's adjacency list only when that neighbour is
                // an inner bar, not one of the frame's own side bars.
                leftBar.RightList.Add(glass);
            }
            if (rightBar != this.rightBar)
            {
                rightBar.LeftList.Add(glass);
            }
            if (topBar1 != this.topBar)
            {
                topBar1.DownList.Add(glass);
            }
            if (bottomBar1 != this.bottomBar)
            {
                bottomBar1.UpList.Add(glass);
            }

            // glass has just been created, so ownership is always set here.
            if (glass != null)
            {
                glass.OwnFrame = this;
                glass.OwnElement = glass;
            }

            // Only non-null bounding bars go into the returned list.
            List<CCBase> associatedCCBaseList = new List<CCBase>();
            if (leftBar != null)
            {
                associatedCCBaseList.Add(leftBar);
            }
            if (rightBar != null)
            {
                associatedCCBaseList.Add(rightBar);
            }
            if (topBar1 != null)
            {
                associatedCCBaseList.Add(topBar1);
            }
            if (bottomBar1 != null)
            {
                associatedCCBaseList.Add(bottomBar1);
            }

            return new CCBaseStruct(glass, associatedCCBaseList);
        }

        #region 用UC角来检查边界
        /// <summary>
        /// Returns the outline points of one corner, shifted by offset, in world coordinates;
        /// CheckIn converts them to screen points. A Rectangle corner gives three points, a
        /// BevelEdge corner gives two, an OutArc corner gives none, and any other type gives its
        /// Pos.
        /// </summary>
        private List<Vector2> GetUCPtList(UnfilledCorner _unfilledCorner, Vector2 offset)
        {
            List<Vector2> pScreenPtList = new List<Vector2>();
            Vector2 unfilledCornerPoint = _unfilledCorner.Pos;

            if (_unfilledCorner.AttachPos== UnfilledCornerAttachPos.LeftDown)
            {
                    // For a Rectangle LeftDown corner the three points trace the inner outline of
                    // the notch's bars.
                    if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                    {
                        Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                        Vector2 p2 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                        Vector2 p3 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _frameWidthM);

                        // The order p3, p1, p2 runs from the bottom side round to the left side,
                        // continuing CheckIn's loop. Example: Pos (0, 0), WidthM and HeightM 0.4
                        // and width 0.06 give (0.46, 0.06), (0.46, 0.46), (0.06, 0.46) before the
                        // offset.
                        pScreenPtList.Add(p3 + offset);
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p2 + offset); 
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                    {
                        // A bevelled corner contributes its two cut end points, LeftPtOffsetM
                        // first.
                        Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                        Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p2 + offset);
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                    {
                    }
                    else
                    {
                        // Any type other than Rectangle, BevelEdge or OutArc contributes only the
                        // corner point.
                        pScreenPtList.Add(unfilledCornerPoint + offset );
                    }
            }
            else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
            {
                    if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                    {
                        // For LeftUp the order p2, p1, p3 runs from the left side round to the top
                        // side.
                        Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                        Vector2 p2 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                        Vector2 p3 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _frameWidthM);

                        pScreenPtList.Add(p2 + offset);
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p3 + offset); 
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                    {
                        Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                        Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p2 + offset);
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                    {
                    }
                    else
                    {
                        pScreenPtList.Add(unfilledCornerPoint + offset );
                    }
            }
            else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightDown)
            {
                    if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                    {
                        // For RightDown the order p2, p1, p3 runs from the right side round to the
                        // bottom side.
                        Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                        Vector2 p2 = new Vector2(unfilledCornerPoint.x - _frameWidthM ,unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                        Vector2 p3 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _frameWidthM);
                        
                        pScreenPtList.Add(p2 + offset);
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p3 + offset);
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                    {
                        Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                        Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p2 + offset);
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                    {
                    }
                    else
                    {
                        pScreenPtList.Add(unfilledCornerPoint + offset);
                    }
            }
            else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightUp)
            { 
                    if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                    {
                        // For RightUp the order p3, p1, p2 runs from the top side round to the
                        // right side.
                        Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                        Vector2 p2 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                        Vector2 p3 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _frameWidthM);
                        
                        pScreenPtList.Add(p3 + offset);
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p2 + offset);
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                    {
                        Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                        Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                        pScreenPtList.Add(p1 + offset);
                        pScreenPtList.Add(p2 + offset);
                    }
                    else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                    {
                    }
                    else
                    {
                        pScreenPtList.Add(unfilledCornerPoint + offset);
                    }
            }
            // The list is empty when the corner is OutArc or has an AttachPos that none of the
            // branches handles.
            return pScreenPtList;
        }
        #endregion

        /// <summary>
        /// Finds where a new bar through mousePosition would end against one corner's bars. The
        /// result is a three-point group for the bar end (two faces and a centre, one mullion width
        /// apart) plus the corner bar it touches. The parameterless group is returned when the
        /// mouse lies outside the corner's span, and for OutArc or other unhandled types.
        /// </summary>
        private AnyBarPtGroup GetUCIntersectionPtList(UnfilledCorner _unfilledCorner, LineBarType _barType, Vector3 mousePosition)
        {
            List<Vector2> pScreenPtList = new List<Vector2>();
            Vector2 unfilledCornerPoint = _unfilledCorner.Pos;
            if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftDown)
            {
                if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    // Same three notch points as GetUCPtList for LeftDown. A horizontal bar ends
                    // on the vertical strip at x p1.x, and a vertical bar ends on the horizontal
                    // strip at y p1.y.
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y + _frameWidthM);

                    if (_barType == LineBarType.Horizental)
                    {
                        // Only mouse heights strictly between p3.y and p1.y meet the notch.
                        // Otherwise the default group is returned and GrowAnyBar keeps its current
                        // limit.
                        if (mousePosition.y > p3.y && mousePosition.y < p1.y)
                        {
                            // Within half a mullion width of either end the bar snaps flush to
                            // that end. Example: p1.y 0.46, mullion width 0.06 and mouse y 0.44
                            // (above 0.43) give faces at 0.40 and 0.46 with centre 0.43.
                            if (mousePosition.y > p1.y - 0.5f * _mullionWidthM)
                            {
                                //就近放在p1上
                                return new AnyBarPtGroup(true, new Vector2(p1.x, p1.y - _mullionWidthM), new Vector2(p1.x, p1.y - _mullionWidthM * 0.5f), p1, _unfilledCorner.rectangleVBar);
                            }
                            else if (mousePosition.y < p3.y + 0.5f * _mullionWidthM)
                            {
                                //p3 就近靠到p3，并且朝y轴方向内移1/2个mullion宽度
                                return new AnyBarPtGroup(true, p3, new Vector2(p3.x, p3.y + _mullionWidthM * 0.5f), new Vector2(p3.x, p3.y + _mullionWidthM), _unfilledCorner.rectangleVBar);
                            }
                            else
                            {
                                // Otherwise the bar end is centred on the mouse height at x p1.x.
                                return new AnyBarPtGroup(true, new Vector2(p1.x, mousePosition.y - 0.5f * _mullionWidthM), new Vector2(p1.x, mousePosition.y), new Vector2(p1.x, mousePosition.y + 0.5f * _mullionWidthM), _unfilledCorner.rectangleVBar);
                            }
                        }
                        // A horizontal request outside the notch's y span returns the default
                        // group.
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        // A vertical bar meets the horizontal strip when the mouse x is between
                        // p2.x and p1.x. Near either end it snaps flush, as in the horizontal
                        // case; for example with p2.x 0.06 and mouse x 0.08 the centre becomes
                        // 0.09.
                        if (mousePosition.x > p2.x && mousePosition.x < p1.x)
                        {
                            if (mousePosition.x > p1.x - 0.5f * _mullionWidthM)
                            {
                                //就近放在p1上
                                return new AnyBarPtGroup(true, new Vector2(p1.x, p1.y), new Vector2(p1.x - _mullionWidthM * 0.5f, p1.y), new Vector2(p1.x - _mullionWidthM, p1.y), _unfilledCorner.rectangleHBar);
                            }
                            else if (mousePosition.x < p2.x + 0.5f * _mullionWidthM)
                            {
                                //就近靠到p2，并且朝x轴方向内移1/2个mullion宽度
                                return new AnyBarPtGroup(true, new Vector2(p2.x + _mullionWidthM, p3.y), new Vector2(p2.x + 0.5f*_mullionWidthM , p2.y), new Vector2(p2.x + _mullionWidthM, p2.y), _unfilledCorner.rectangleHBar);
                            }
                            else
                            {
                                return new AnyBarPtGroup(true, new Vector2(mousePosition.x + 0.5f * _mullionWidthM, p1.y), new Vector2(mousePosition.x, p1.y), new Vector2(mousePosition.x - 0.5f * _mullionWidthM, p1.y), _unfilledCorner.rectangleHBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    // For a bevelled corner p1p and p1d define the bevel bar's inner edge. leftp
                    // and rightp are that edge's ends, found from the same shifted lines as in
                    // CalFrameUC for LeftDown.
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p1p = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p1d = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p3 = new Vector2(p1.x, p1.y + _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _frameWidthM);
                    Vector2 p5 = new Vector2(p2.x + _frameWidthM, p2.y);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y);

                    Vector2 leftp = VirtualCCHelper.GetIntersection(p1p, p1d, p3, p4);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p1p, p1d, p5, p6);

                    // A horizontal bar can meet the bevel only when the mouse y is strictly
                    // between leftp.y and rightp.y.
                    if (_barType == LineBarType.Horizental)
                    {
                        if (mousePosition.y > leftp.y && mousePosition.y < rightp.y)
                        {
                            if (mousePosition.y > rightp.y - 0.5f * _mullionWidthM)
                            {
                                // Reference horizontal lines through x ±100 are intersected with
                                // the inner bevel line. Near the upper end they sit at rightp.y
                                // minus a mullion width, minus half, and rightp.y itself, so the
                                // bar end lies flush with that end.
                                Vector2 topp = new Vector2(100.0f, rightp.y - _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, rightp.y - _mullionWidthM);
                                Vector2 p7 = new Vector2(100.0f, rightp.y);
                                Vector2 p8 = new Vector2(-100.0f, rightp.y);
                                Vector2 bottomp = new Vector2(100.0f, rightp.y - 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, rightp.y - 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                // The group is (face, centre, face): the first point is one
                                // mullion width below rightp, the centre half a width below it,
                                // and the last point at rightp's height.
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else if (mousePosition.y < leftp.y + 0.5f * _mullionWidthM)
                            {
                                // Near the lower end the three lines sit at leftp.y, half a
                                // mullion width above it and a full width above it.
                                Vector2 topp = new Vector2(100.0f, leftp.y);
                                Vector2 topq = new Vector2(-100.0f, leftp.y);
                                Vector2 p7 = new Vector2(100.0f, leftp.y + _mullionWidthM);
                                Vector2 p8 = new Vector2(-100.0f, leftp.y + _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, leftp.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, leftp.y + 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                // Otherwise the lines sit at the mouse height and half a mullion
                                // width either side, so the end follows the slope of the bevel.
                                Vector2 topp = new Vector2(100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 centerp = new Vector2(100.0f, mousePosition.y);
                                Vector2 centerq = new Vector2(-100.0f, mousePosition.y);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        // For vertical bars the span test uses x between rightp.x and leftp.x, and
                        // vertical reference lines through y ±100 stand in for the horizontal
                        // ones.
                        if (mousePosition.x > rightp.x && mousePosition.x < leftp.x)
                        {
                            if (mousePosition.x > leftp.x - 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(leftp.x, 100.0f);
                                Vector2 topq = new Vector2(leftp.x, -100.0f);
                                Vector2 p7 = new Vector2(leftp.x - _mullionWidthM, 100.0f);
                                Vector2 p8 = new Vector2(leftp.x - _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(leftp.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(leftp.x - 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            if (mousePosition.x < rightp.x + 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(rightp.x + _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(rightp.x + _mullionWidthM, -100.0f);
                                Vector2 p7 = new Vector2(rightp.x, 100.0f);
                                Vector2 p8 = new Vector2(rightp.x, -100.0f);
                                Vector2 bottomp = new Vector2(rightp.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(rightp.x + 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                Vector2 topp = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, -100.0f);
                                Vector2 centerp = new Vector2(mousePosition.x, 100.0f);
                                Vector2 centerq = new Vector2(mousePosition.x, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                }

            }
            else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.LeftUp)
            {
                // LeftUp notch: p1 is the lower inner point and p3 the upper one, so the span test
                // and the snapping run from p1 upward.
                if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x + _unfilledCorner.WidthM + _frameWidthM, unfilledCornerPoint.y - _frameWidthM);

                    if (_barType == LineBarType.Horizental)
                    {
                        // The bar snaps up from p1 when within half a mullion width of it, and
                        // down to just below p3 when within half a width of p3.
                        if (mousePosition.y > p1.y && mousePosition.y < p3.y)
                        {
                            if (mousePosition.y < p1.y + 0.5f * _mullionWidthM)
                            {
                                //就近放在p1上
                                return new AnyBarPtGroup(true, new Vector2(p1.x, p1.y), new Vector2(p1.x, p1.y + _mullionWidthM * 0.5f), new Vector2(p1.x, p1.y + _mullionWidthM),_unfilledCorner.rectangleVBar);
                            }
                            else if(mousePosition.y > p3.y - 0.5f * _mullionWidthM)
                            {
                                //就近靠到p3，并且朝p3方向内移1/2个mullion宽度
                                return new AnyBarPtGroup(true, new Vector2(p1.x, p3.y - _mullionWidthM), new Vector2(p3.x, p3.y - _mullionWidthM * 0.5f), new Vector2(p3.x, p3.y), _unfilledCorner.rectangleVBar);
                            }
                            else
                            {
                                return new AnyBarPtGroup(true, new Vector2(p1.x, mousePosition.y - 0.5f * _mullionWidthM), new Vector2(p1.x, mousePosition.y), new Vector2(p1.x, mousePosition.y + 0.5f * _mullionWidthM), _unfilledCorner.rectangleVBar);
                            }
                            
                        }
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        if (mousePosition.x > p2.x && mousePosition.x < p1.x)
                        {
                            if (mousePosition.x > p1.x - 0.5f*_mullionWidthM)
                            {
                                //就近靠到p1，并且朝x轴方向内移1/2个mullion宽度
                                return new AnyBarPtGroup(true, new Vector2(p1.x, p1.y), new Vector2(p1.x - _mullionWidthM * 0.5f, p1.y), new Vector2(p1.x - _mullionWidthM, p1.y), _unfilledCorner.rectangleHBar);
                            }
                            else if (mousePosition.x < p2.x + 0.5f * _mullionWidthM)
                            {
                                //就近靠到p2，并且朝x轴方向内移1/2个mullion宽度
                                return new AnyBarPtGroup(true, new Vector2(p2.x + _mullionWidthM, p3.y), new Vector2(p2.x + 0.5f*_mullionWidthM , p2.y), new Vector2(p2.x + _mullionWidthM, p2.y), _unfilledCorner.rectangleHBar);
                            }
                            else
                            {
                                return new AnyBarPtGroup(true, new Vector2(mousePosition.x + 0.5f * _mullionWidthM, p1.y), new Vector2(mousePosition.x, p1.y), new Vector2(mousePosition.x - 0.5f * _mullionWidthM, p1.y), _unfilledCorner.rectangleHBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    // LeftUp bevel: the shifted lines move right (through p1) and down (through
                    // p2), matching CalFrameUC for this corner.
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p1p = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p1d = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p3 = new Vector2(p1.x + _frameWidthM, p1.y);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x + _frameWidthM, unfilledCornerPoint.y);
                    Vector2 p5 = new Vector2(p2.x, p2.y - _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _frameWidthM);

                    Vector2 leftp = VirtualCCHelper.GetIntersection(p1p, p1d, p3, p4);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p1p, p1d, p5, p6);

                    if (_barType == LineBarType.Horizental)
                    {
                        if (mousePosition.y > leftp.y && mousePosition.y < rightp.y)
                        {
                            if (mousePosition.y > rightp.y - 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(100.0f, rightp.y - _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, rightp.y - _mullionWidthM);
                                Vector2 p7 = new Vector2(100.0f, rightp.y);
                                Vector2 p8 = new Vector2(-100.0f, rightp.y);
                                Vector2 bottomp = new Vector2(100.0f, rightp.y - 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, rightp.y - 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else if(mousePosition.y < leftp.y + 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(100.0f, leftp.y);
                                Vector2 topq = new Vector2(-100.0f, leftp.y);
                                Vector2 p7 = new Vector2(100.0f, leftp.y + _mullionWidthM);
                                Vector2 p8 = new Vector2(-100.0f, leftp.y + _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, leftp.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, leftp.y + 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt,_unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                Vector2 topp = new Vector2(100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 centerp = new Vector2(100.0f, mousePosition.y);
                                Vector2 centerq = new Vector2(-100.0f, mousePosition.y);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        // For LeftUp the vertical span is leftp.x < x < rightp.x, the reverse of
                        // LeftDown's test.
                        if (mousePosition.x > leftp.x && mousePosition.x < rightp.x)
                        {
                            if (mousePosition.x > rightp.x - 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(rightp.x, 100.0f);
                                Vector2 topq = new Vector2(rightp.x, -100.0f);
                                Vector2 p7 = new Vector2(rightp.x - _mullionWidthM, 100.0f);
                                Vector2 p8 = new Vector2(rightp.x - _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(rightp.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(rightp.x - 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            if (mousePosition.x < leftp.x + 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(leftp.x + _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(leftp.x + _mullionWidthM, -100.0f);
                                Vector2 p7 = new Vector2(leftp.x, 100.0f);
                                Vector2 p8 = new Vector2(leftp.x, -100.0f);
                                Vector2 bottomp = new Vector2(leftp.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(leftp.x + 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                Vector2 topp = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, -100.0f);
                                Vector2 centerp = new Vector2(mousePosition.x, 100.0f);
                                Vector2 centerq = new Vector2(mousePosition.x, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                }

            }
            else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightDown)
            {
                // RightDown notch: p1 is the outer upper-left point and p3 the lower-left one, so
                // horizontal bars end at x p1.x between p3.y and p1.y.
                if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y + _unfilledCorner.HeightM + _frameWidthM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y + _frameWidthM);

                    if (_barType == LineBarType.Horizental)
                    {
                        if (mousePosition.y > p3.y && mousePosition.y < p1.y)
                        {
                            if (mousePosition.y > p1.y - 0.5f * _mullionWidthM)
                            {
                                Vector2 p1p = new Vector2(p1.x, p1.y - _mullionWidthM);
                                Vector2 p1d = new Vector2(p1.x, p1.y - _mullionWidthM * 0.5f);
                                return new AnyBarPtGroup(true, p1p, p1d, p1, _unfilledCorner.rectangleVBar);
                            }
                            else if (mousePosition.y < p3.y + 0.5f * _mullionWidthM)
                            {
                                Vector2 p3p = p3;
                                Vector2 p3d = new Vector2(p3.x, p3.y + _mullionWidthM * 0.5f);
                                return new AnyBarPtGroup(true, p3p, p3d, new Vector2(p3.x, p3.y + _mullionWidthM), _unfilledCorner.rectangleVBar);
                            }
                            else
                            {
                                Vector2 p1p = new Vector2(p1.x, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 p1c = new Vector2(p1.x, mousePosition.y);
                                Vector2 p3d = new Vector2(p1.x, mousePosition.y + 0.5f * _mullionWidthM);
                                return new AnyBarPtGroup(true, p1p, p1c, p3d, _unfilledCorner.rectangleVBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        // For vertical bars at RightDown, p1 is the left end and p2 the right end
                        // of the horizontal strip, and snapping happens toward each.
                        if (mousePosition.x > p1.x && mousePosition.x < p2.x)
                        {
                            if (mousePosition.x < p1.x + 0.5f * _mullionWidthM)
                            {
                                Vector2 p11p = new Vector2(p1.x + _mullionWidthM, p1.y);
                                Vector2 p11d = new Vector2(p1.x + _mullionWidthM * 0.5f, p1.y);
                                return new AnyBarPtGroup(true, p11p, p11d, new Vector2(p1.x, p1.y), _unfilledCorner.rectangleHBar);
                            }
                            else if (mousePosition.x > p2.x - 0.5f * _mullionWidthM)
                            {
                                Vector2 p22p = new Vector2(p2.x, p3.y);
                                Vector2 p22d = new Vector2(p2.x - 0.5f * _mullionWidthM, p2.y);
                                Vector2 p22t = new Vector2(p2.x - _mullionWidthM, p2.y);
                                return new AnyBarPtGroup(true, p22p, p22d, p22t, _unfilledCorner.rectangleHBar);
                            }
                            else
                            {
                                Vector2 p11 = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, p1.y);
                                Vector2 p22 = new Vector2(mousePosition.x, p1.y);
                                Vector2 p33 = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, p1.y);
                                return new AnyBarPtGroup(true, p11, p22, p33, _unfilledCorner.rectangleHBar);
                            }

                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p1p = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p1d = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p3 = new Vector2(p1.x - _frameWidthM, p1.y);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y);
                    Vector2 p5 = new Vector2(p2.x, p2.y + _frameWidthM);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y + _frameWidthM);

                    // Here the intersection with the left-shifted line is named rightp and the one
                    // with the up-shifted line leftp. The span tests below rely on leftp.y <
                    // rightp.y and leftp.x < rightp.x.
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p1p, p1d, p3, p4);
                    Vector2 leftp = VirtualCCHelper.GetIntersection(p1p, p1d, p5, p6);

                    if (_barType == LineBarType.Horizental)
                    {
                        if (mousePosition.y > leftp.y && mousePosition.y < rightp.y)
                        {
                            if (mousePosition.y > rightp.y - 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(100.0f, rightp.y - _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, rightp.y - _mullionWidthM);
                                Vector2 p7 = new Vector2(100.0f, rightp.y);
                                Vector2 p8 = new Vector2(-100.0f, rightp.y);
                                Vector2 bottomp = new Vector2(100.0f, rightp.y - 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, rightp.y - 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else if (mousePosition.y < leftp.y + 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(100.0f, leftp.y);
                                Vector2 topq = new Vector2(-100.0f, leftp.y);
                                Vector2 p7 = new Vector2(100.0f, leftp.y + _mullionWidthM);
                                Vector2 p8 = new Vector2(-100.0f, leftp.y + _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, leftp.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, leftp.y + 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                Vector2 topp = new Vector2(100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 centerp = new Vector2(100.0f, mousePosition.y);
                                Vector2 centerq = new Vector2(-100.0f, mousePosition.y);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        if (mousePosition.x > leftp.x && mousePosition.x < rightp.x)
                        {
                            if (mousePosition.x > rightp.x - 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(rightp.x, 100.0f);
                                Vector2 topq = new Vector2(rightp.x, -100.0f);
                                Vector2 p7 = new Vector2(rightp.x - _mullionWidthM, 100.0f);
                                Vector2 p8 = new Vector2(rightp.x - _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(rightp.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(rightp.x - 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            if (mousePosition.x < leftp.x + 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(leftp.x + _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(leftp.x + _mullionWidthM, -100.0f);
                                Vector2 p7 = new Vector2(leftp.x, 100.0f);
                                Vector2 p8 = new Vector2(leftp.x, -100.0f);
                                Vector2 bottomp = new Vector2(leftp.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(leftp.x + 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                Vector2 topp = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, -100.0f);
                                Vector2 centerp = new Vector2(mousePosition.x, 100.0f);
                                Vector2 centerq = new Vector2(mousePosition.x, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                }

            }
            else if (_unfilledCorner.AttachPos == UnfilledCornerAttachPos.RightUp)
            {
                // RightUp notch: p1 is the lower-left inner point and p3 the point one frame width
                // below the top, so horizontal bars end at x p1.x between them.
                if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    Vector2 p1 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p2 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y - _unfilledCorner.HeightM - _frameWidthM);
                    Vector2 p3 = new Vector2(unfilledCornerPoint.x - _unfilledCorner.WidthM - _frameWidthM, unfilledCornerPoint.y - _frameWidthM);

                    if (_barType == LineBarType.Horizental)
                    {
                        if (mousePosition.y > p1.y && mousePosition.y < p3.y)
                        {
                            if (mousePosition.y < p1.y + 0.5f*_mullionWidthM)
                            {
                                return new AnyBarPtGroup(true, new Vector2(p1.x, p1.y), new Vector2(p1.x, p1.y + _mullionWidthM * 0.5f), new Vector2(p1.x, p1.y + _mullionWidthM), _unfilledCorner.rectangleVBar);
                            }
                            else if (mousePosition.y > p3.y - 0.5f * _mullionWidthM)
                            {
                                //就近靠到p3，并且朝p3方向内移1/2个mullion宽度
                                return new AnyBarPtGroup(true, new Vector2(p1.x, p3.y - _mullionWidthM), new Vector2(p3.x, p3.y - _mullionWidthM * 0.5f), new Vector2(p3.x, p3.y), _unfilledCorner.rectangleVBar);
                            }
                            else
                            {
                                Vector2 p11 = new Vector2(p1.x, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 p22 = new Vector2(p1.x, mousePosition.y);
                                Vector2 p33 = new Vector2(p1.x, mousePosition.y + 0.5f * _mullionWidthM);
                                return new AnyBarPtGroup(true, p11, p22, p33, _unfilledCorner.rectangleVBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        if (mousePosition.x > p1.x && mousePosition.x < p2.x)
                        {
                            if (mousePosition.x < p1.x + 0.5f * _mullionWidthM)
                            {
                                Vector2 p11 = new Vector2(p1.x + _mullionWidthM, p1.y);
                                Vector2 p22 = new Vector2(p1.x + _mullionWidthM * 0.5f, p1.y);
                                Vector2 p33 = new Vector2(p1.x, p1.y);
                                return new AnyBarPtGroup(true, p11, p22, p33, _unfilledCorner.rectangleHBar);
                            }
                            else if (mousePosition.x > p2.x - 0.5f * _mullionWidthM)
                            {
                                return new AnyBarPtGroup(true, new Vector2(p2.x, p2.y), new Vector2(p2.x - 0.5f * _mullionWidthM, p2.y), new Vector2(p2.x - _mullionWidthM, p2.y), _unfilledCorner.rectangleHBar);
                            }
                            else
                            {
                                Vector2 p11 = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, p1.y);
                                Vector2 p22 = new Vector2(mousePosition.x, p1.y);
                                Vector2 p33 = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, p1.y);
                                return new AnyBarPtGroup(true, p11, p22, p33, _unfilledCorner.rectangleHBar);
                            }
                            
                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.BevelEdge)
                {
                    Vector2 p1 = unfilledCornerPoint + _unfilledCorner.LeftPtOffsetM;
                    Vector2 p2 = unfilledCornerPoint + _unfilledCorner.RightPtOffsetM;
                    Vector2 p1p = VirtualCCHelper.GetLineDownPt(p1, p2, p1, _frameWidthM);
                    Vector2 p1d = VirtualCCHelper.GetLineDownPt(p1, p2, p2, _frameWidthM);
                    Vector2 p3 = new Vector2(p1.x, p1.y - _frameWidthM);
                    Vector2 p4 = new Vector2(unfilledCornerPoint.x, unfilledCornerPoint.y - _frameWidthM);
                    Vector2 p5 = new Vector2(p2.x - _frameWidthM, p2.y);
                    Vector2 p6 = new Vector2(unfilledCornerPoint.x - _frameWidthM, unfilledCornerPoint.y);

                    Vector2 leftp = VirtualCCHelper.GetIntersection(p1p, p1d, p3, p4);
                    Vector2 rightp = VirtualCCHelper.GetIntersection(p1p, p1d, p5, p6);

                    if (_barType == LineBarType.Horizental)
                    {
                        // For RightUp the horizontal span is rightp.y < y < leftp.y. Snapping
                        // treats leftp as the upper end and rightp as the lower end.
                        if (mousePosition.y > rightp.y && mousePosition.y < leftp.y)
                        {
                            if (mousePosition.y > leftp.y - 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(100.0f, leftp.y - _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, leftp.y - _mullionWidthM);
                                Vector2 p7 = new Vector2(100.0f, leftp.y);
                                Vector2 p8 = new Vector2(-100.0f, leftp.y);
                                Vector2 bottomp = new Vector2(100.0f, leftp.y - 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, leftp.y - 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else if (mousePosition.y < rightp.y + 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(100.0f, rightp.y);
                                Vector2 topq = new Vector2(-100.0f, rightp.y);
                                Vector2 p7 = new Vector2(100.0f, rightp.y + _mullionWidthM);
                                Vector2 p8 = new Vector2(-100.0f, rightp.y + _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, rightp.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, rightp.y + 0.5f * _mullionWidthM);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                Vector2 topp = new Vector2(100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 topq = new Vector2(-100.0f, mousePosition.y - 0.5f * _mullionWidthM);
                                Vector2 bottomp = new Vector2(100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 bottomq = new Vector2(-100.0f, mousePosition.y + 0.5f * _mullionWidthM);
                                Vector2 centerp = new Vector2(100.0f, mousePosition.y);
                                Vector2 centerq = new Vector2(-100.0f, mousePosition.y);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        if (mousePosition.x > leftp.x && mousePosition.x < rightp.x)
                        {
                            if (mousePosition.x > rightp.x - 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(rightp.x, 100.0f);
                                Vector2 topq = new Vector2(rightp.x, -100.0f);
                                Vector2 p7 = new Vector2(rightp.x - _mullionWidthM, 100.0f);
                                Vector2 p8 = new Vector2(rightp.x - _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(rightp.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(rightp.x - 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            if (mousePosition.x < leftp.x + 0.5f * _mullionWidthM)
                            {
                                Vector2 topp = new Vector2(leftp.x + _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(leftp.x + _mullionWidthM, -100.0f);
                                Vector2 p7 = new Vector2(leftp.x , 100.0f);
                                Vector2 p8 = new Vector2(leftp.x , -100.0f);
                                Vector2 bottomp = new Vector2(leftp.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(leftp.x + 0.5f * _mullionWidthM, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 rightInt = VirtualCCHelper.GetIntersection(p1p, p1d, p7, p8);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                return new AnyBarPtGroup(true, topInt, bottomInt, rightInt, _unfilledCorner.bevelEdgeBar);
                            }
                            else
                            {
                                Vector2 topp = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, 100.0f);
                                Vector2 topq = new Vector2(mousePosition.x + 0.5f * _mullionWidthM, -100.0f);
                                Vector2 bottomp = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, 100.0f);
                                Vector2 bottomq = new Vector2(mousePosition.x - 0.5f * _mullionWidthM, -100.0f);
                                Vector2 centerp = new Vector2(mousePosition.x, 100.0f);
                                Vector2 centerq = new Vector2(mousePosition.x, -100.0f);

                                Vector2 topInt = VirtualCCHelper.GetIntersection(p1p, p1d, topp, topq);
                                Vector2 bottomInt = VirtualCCHelper.GetIntersection(p1p, p1d, bottomp, bottomq);
                                Vector2 centerInt = VirtualCCHelper.GetIntersection(p1p, p1d, centerp, centerq);
                                return new AnyBarPtGroup(true, topInt, centerInt, bottomInt, _unfilledCorner.bevelEdgeBar);
                            }
                        }
                        return new AnyBarPtGroup();
                    }
                }
                else if (_unfilledCorner.unfilledCornerType == UnfilledCornerType.OutArc)
                {
                }
            }

            // Reached for OutArc corners, other corner types, unhandled attach positions and bar
            // types other than horizontal or vertical.
            return new AnyBarPtGroup();
        }

        //获取中间Bar的相交
        private AnyBarPtGroup GetBarIntersectionPtList(Bar _bar, LineBarType _barType, Vector3 mousePosition)
        {
            // Finds where a new bar through the mouse would meet an existing inner bar. The mouse
            // must lie strictly within the existing bar's span across the new bar's direction. The
            // end is placed on the face of the existing bar nearest the mouse.
            if (_barType == LineBarType.Horizental)
            {
                // The nested ifs have no braces; the else belongs to the innermost if, so the two
                // returns choose the right or left face of the bar. Example: centre x 1.0, mouse x
                // 1.4, y 0.8 and mullion width 0.06 give x 1.03 with y 0.77, 0.8 and 0.83.
                if (mousePosition.y > _bar.P1M.y)
                    if (mousePosition.y < _bar.P2M.y)
                        if (_bar.CenterPtM.x < mousePosition.x)
                            return new AnyBarPtGroup(true, new Vector2(_bar.CenterPtM.x + 0.5f * _mullionWidthM, mousePosition.y - 0.5f * _mullionWidthM), new Vector2(_bar.CenterPtM.x + 0.5f * _mullionWidthM, mousePosition.y), new Vector2(_bar.CenterPtM.x + 0.5f * _mullionWidthM, mousePosition.y + 0.5f * _mullionWidthM), _bar);
                        else if (_bar.CenterPtM.x > mousePosition.x)
                            return new AnyBarPtGroup(true, new Vector2(_bar.CenterPtM.x - 0.5f * _mullionWidthM, mousePosition.y - 0.5f * _mullionWidthM), new Vector2(_bar.CenterPtM.x - 0.5f * _mullionWidthM, mousePosition.y), new Vector2(_bar.CenterPtM.x - 0.5f * _mullionWidthM, mousePosition.y + 0.5f * _mullionWidthM), _bar);
            }
            else if (_barType == LineBarType.Vertical)
            {
                // For a new vertical bar, the horizontal bar's x span is tested and the end goes
                // on its upper or lower face. A mouse exactly on the bar's centre line gets the
                // default group.
                if (mousePosition.x > _bar.P1M.x)
                    if (mousePosition.x < _bar.P2M.x)
                        if (_bar.CenterPtM.y < mousePosition.y)
                            return new AnyBarPtGroup(true, new Vector2(mousePosition.x + 0.5f * _mullionWidthM, _bar.CenterPtM.y + 0.5f * _mullionWidthM), new Vector2(mousePosition.x, _bar.CenterPtM.y + 0.5f * _mullionWidthM), new Vector2(mousePosition.x - 0.5f * _mullionWidthM, _bar.CenterPtM.y + 0.5f * _mullionWidthM), _bar);
                        else if (_bar.CenterPtM.y > mousePosition.y)
                            return new AnyBarPtGroup(true, new Vector2(mousePosition.x + 0.5f * _mullionWidthM, _bar.CenterPtM.y - 0.5f * _mullionWidthM), new Vector2(mousePosition.x, _bar.CenterPtM.y - 0.5f * _mullionWidthM), new Vector2(mousePosition.x - 0.5f * _mullionWidthM, _bar.CenterPtM.y - 0.5f * _mullionWidthM), _bar);
            }

            // Returned whenever the mouse is outside the bar's span or exactly on its centre.
            return new AnyBarPtGroup();
        }


        /// <summary>
        /// Narrows the two ends of a new bar to the closest obstacle on each side of the mouse.
        /// _minBar and _maxBar arrive holding the frame's inner edges. Corner bars are tried first,
        /// then every inner bar across the new bar's direction. A candidate replaces a limit only
        /// when it is closer to the mouse, so the order of the inner bars does not change the
        /// result.
        /// </summary>
        public virtual void GrowAnyBar(ref AnyBarPtGroup _minBar, ref AnyBarPtGroup _maxBar, LineBarType _barType, Vector3 mousePosition)
        {
            Vector3 realCenterP = mousePosition;
            if (_barType == LineBarType.Horizental)
            {
                //UC角进行重绘
                AnyBarPtGroup tempBar0 = GetUCIntersectionPtList(uCorner0, _barType, mousePosition);
                // Corner groups are rounded before their enable flag is tested; inner bar groups
                // are rounded only when enabled.
                UpdateAnyBarPtGroup(ref tempBar0);
                // The left-side corners (0 and 1) can only move the lower x limit to the right.
                // Example: a start at x 0.06 and an enabled LeftDown notch end at 0.46 move the
                // limit to 0.46.
                if (tempBar0.enable && tempBar0.centerPt.x > _minBar.centerPt.x)
                {
                    _minBar = tempBar0;
                    
                }
                AnyBarPtGroup tempBar1 = GetUCIntersectionPtList(uCorner1, _barType, mousePosition);
                UpdateAnyBarPtGroup(ref tempBar1);
                if (tempBar1.enable && tempBar1.centerPt.x > _minBar.centerPt.x)
                {
                    _minBar = tempBar1;
                }


                // The right-side corners (2 and 3) can only move the upper x limit to the left.
                AnyBarPtGroup tempBar2 = GetUCIntersectionPtList(uCorner2, _barType, mousePosition);
                UpdateAnyBarPtGroup(ref tempBar2);
                if (tempBar2.enable && tempBar2.centerPt.x < _maxBar.centerPt.x)
                {
                    _maxBar = tempBar2;
                }
                AnyBarPtGroup tempBar3 = GetUCIntersectionPtList(uCorner3, _barType, mousePosition);
                UpdateAnyBarPtGroup(ref tempBar3);
                if (tempBar3.enable && tempBar3.centerPt.x < _maxBar.centerPt.x)
                {
                    _maxBar = tempBar3;
                }

                // An inner vertical bar becomes the lower limit only when it lies between the
                // current lower limit and the mouse, and the upper limit only when it lies between
                // the mouse and the current upper limit. Example: mouse x 1.4 with bars centred at
                // 1.0 and 1.8 gives ends at 1.03 and 1.77.
                for (int i = 0; i < VBarList.Count; i++)
                {
                    AnyBarPtGroup tempBar = GetBarIntersectionPtList(VBarList[i], _barType, mousePosition);

                    if (tempBar.enable)
                    {
                        UpdateAnyBarPtGroup(ref tempBar);
                        // Each test uses the group's rounded centre x.
                        if (tempBar.centerPt.x > _minBar.centerPt.x && tempBar.centerPt.x < mousePosition.x)
                        {
                            _minBar = tempBar;
                        }
                        // Both tests use the same candidate, but a bar lies on only one side of
                        // the mouse, so at most one of them can match.
                        if (tempBar.centerPt.x < _maxBar.centerPt.x && tempBar.centerPt.x > mousePosition.x)
                        {
                            _maxBar = tempBar;
                        }
                    }
                }
            }
            else if (_barType == LineBarType.Vertical)
            {
                //UC角进行重绘
                AnyBarPtGroup tempBar0 = GetUCIntersectionPtList(uCorner0, _barType, mousePosition);
                // For vertical bars the bottom corners (0 and 2) raise the lower y limit.
                UpdateAnyBarPtGroup(ref tempBar0);
                if (tempBar0.enable && tempBar0.centerPt.y > _minBar.centerPt.y)
                {
                    _minBar = tempBar0;
                }
                AnyBarPtGroup tempBar2 = GetUCIntersectionPtList(uCorner2, _barType, mousePosition);
                UpdateAnyBarPtGroup(ref tempBar2);
                if (tempBar2.enable && tempBar2.centerPt.y > _minBar.centerPt.y)
                {
                    _minBar = tempBar2;
                }

                // The top corners (1 and 3) lower the upper y limit.
                AnyBarPtGroup tempBar1 = GetUCIntersectionPtList(uCorner1, _barType, mousePosition);
                UpdateAnyBarPtGroup(ref tempBar1);
                if (tempBar1.enable && tempBar1.centerPt.y < _maxBar.centerPt.y)
                {
                    _maxBar = tempBar1;
                }

                AnyBarPtGroup tempBar3 = GetUCIntersectionPtList(uCorner3, _barType, mousePosition);
                UpdateAnyBarPtGroup(ref tempBar3);
                if (tempBar3.enable && tempBar3.centerPt.y < _maxBar.centerPt.y)
                {
                    _maxBar = tempBar3;
                }
                // Inner horizontal bars set the vertical limits with the same closest-on-each-side
                // rule.
                for (int i = 0; i < HBarList.Count; i++)
                {
                    AnyBarPtGroup tempBar = GetBarIntersectionPtList(HBarList[i], _barType, mousePosition);
                    if (tempBar.enable)
                    {
                        UpdateAnyBarPtGroup(ref tempBar);
                        if (tempBar.centerPt.y > _minBar.centerPt.y && tempBar.centerPt.y < mousePosition.y)
                        {
                            _minBar = tempBar;
                        }
                        if (tempBar.centerPt.y < _maxBar.centerPt.y && tempBar.centerPt.y > mousePosition.y)
                        {
                            _maxBar = tempBar;
                        }
                    }
                }
            }
            
        }


        /// <summary>
        /// Rounds the group's three points with VirtualCCHelper.RoundM. Passing by ref writes the
        /// rounded points back into the caller's group.
        /// </summary>
        public virtual void UpdateAnyBarPtGroup(ref AnyBarPtGroup _targetAnyBarGroup)
        {
            _targetAnyBarGroup.leftPt = VirtualCCHelper.RoundM(_targetAnyBarGroup.leftPt);
            _targetAnyBarGroup.centerPt = VirtualCCHelper.RoundM(_targetAnyBarGroup.centerPt);
            _targetAnyBarGroup.rightPt = VirtualCCHelper.RoundM(_targetAnyBarGroup.rightPt);
        }
        #endregion
    }
}
