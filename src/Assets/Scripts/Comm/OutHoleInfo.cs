/*
 * Computes an opening's outline pushed out by OutValue, plus a sampled path along it. ReCal first
 * reads the owning frame's PtOutGroup corners and moves the two edges that meet at each corner. It
 * then intersects them, using the adjacent bar's circle instead of a straight line when that bar
 * is an arc, and fills PtList in bar order. A second pass walks PtList edge by edge, keeping
 * either the edge's start point or 20 samples along the arc. These are grouped per edge and then
 * flattened into PtOutPathList. OwnFrame, BarList and OutValue must be set before ReCal, and
 * PtOutGroup must hold one corner per bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 缩进信息类
    /// </summary>
    public class OutHoleInfo
    {
        /// <summary>
        /// 型材列表
        /// </summary>
        private List<BarBase> barList;
        /// <summary>
        /// 原始多边形顶点
        /// </summary>
        private List<Vector2d> ptList;
        /// <summary>
        /// 展开顶点
        /// </summary>
        private List<Vector2d> ptOutPathList;
        /// <summary>
        /// 圆弧路径
        /// </summary>
        private List<List<Vector2d>> ptOutPathListGroup;
        /// <summary>
        /// 偏移长度
        /// </summary>
        private double outValue;
        /// <summary>
        /// 所属Frame
        /// </summary>
        private FrameBase ownFrame;
        /// <summary>
        /// 标识
        /// </summary>
        private string guid = string.Empty;

        /// <summary>
        /// 缩进信息类
        /// </summary>
        /// <param name="barList">型材列表</param>
        public OutHoleInfo(List<BarBase> barList)
        {
            BarList = barList;
            // AnyHQB finds this opening in its frame's HoleInfoGroup by matching this string, so
            // each instance gets a fresh one.
            guid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 型材列表
        /// </summary>
        public List<BarBase> BarList
        {
            get { return barList; }
            set { barList = value; }
        }
        /// <summary>
        /// 多边形顶点
        /// </summary>
        public List<Vector2d> PtList
        {
            get { return ptList; }
            set { ptList = value; }
        }
        /// <summary>
        /// 圆弧路径
        /// </summary>
        public List<List<Vector2d>> PtInPathListGroup
        {
            get { return ptOutPathListGroup; }
            set { ptOutPathListGroup = value; }
        }
        /// <summary>
        /// 展开顶点
        /// </summary>
        public List<Vector2d> PtOutPathList
        {
            get { return ptOutPathList; }
            set { ptOutPathList = value; }
        }
        /// <summary>
        /// 标识
        /// </summary>
        public string Guid
        {
            get { return guid; }
            set { guid = value; }
        }
        /// <summary>
        /// 偏移长度
        /// </summary>
        public double OutValue
        {
            get { return outValue; }
            set { outValue = value; }
        }
        /// <summary>
        /// 所属Frame
        /// </summary>
        public FrameBase OwnFrame
        {
            get { return ownFrame; }
            set { ownFrame = value; }
        }
        /// <summary>
        /// 重新计算缩进
        /// </summary>
        public void ReCal()
        {
            // The three lists are created once and afterwards cleared and refilled in place, so a
            // list taken from a getter before ReCal holds the new points afterwards.
            if (ptList == null)
            {
                ptList = new List<Vector2d>();
            }
            if (ptOutPathListGroup == null)
            {
                ptOutPathListGroup = new List<List<Vector2d>>();
            }
            if (ptOutPathList == null)
            {
                ptOutPathList = new List<Vector2d>();
            }
            ptList.Clear();
            ptOutPathListGroup.Clear();
            ptOutPathList.Clear();
            // Pass 1: corner i of PtOutGroup is where the edge of bar preIndex meets the edge of
            // bar i. Indices wrap, so with 4 bars i = 0 pairs with bar 3, and i = 3 has nextIndex
            // 0.
            for (int i = 0; i < barList.Count; i++)
            {
                Vector2d _p = Vector2d.zero;
                Vector2d _c = Vector2d.zero;
                //计算内部的中心
                int currentIndex = i;
                int preIndex = (currentIndex - 1) < 0 ? barList.Count - 1 : currentIndex - 1;
                int nextIndex = (currentIndex + 1) >= barList.Count ? 0 : currentIndex + 1;
                Vector2d prePt = OwnFrame.PtOutGroup[preIndex];
                Vector2d currentPt = OwnFrame.PtOutGroup[currentIndex];
                Vector2d nextPt = OwnFrame.PtOutGroup[nextIndex];

                int sw = 1;//方向

                Vector2d vector1 = prePt - currentPt;
                Vector2d vector2 = nextPt - currentPt;
                // The sign of (pre − current) × (next − current) gives the turn at this corner,
                // and a positive value makes sw −1, negating the offset. Both nonzero cases use
                // the triangle's centroid as the side reference for GetLineMovePt. For collinear
                // points the product is 0, so _c stays zero and sw stays 1.
                double crossproduct = vector1.x * vector2.y - vector1.y * vector2.x;
                if (crossproduct > 0)
                {
                    _c = (prePt + currentPt + nextPt) / 3;
                    sw = -1;
                }
                else if (crossproduct < 0)
                {
                    _c = (prePt + currentPt + nextPt) / 3;
                }



                //确定中心
                Vector2d bar1_p1 = VirtualSunHouseHelper.GetLineMovePt(prePt, currentPt, prePt, _c, sw * OutValue);
                Vector2d bar1_p2 = VirtualSunHouseHelper.GetLineMovePt(prePt, currentPt, currentPt, _c, sw * OutValue);
                Vector2d bar2_p1 = VirtualSunHouseHelper.GetLineMovePt(currentPt, nextPt, currentPt, _c, sw * OutValue);
                Vector2d bar2_p2 = VirtualSunHouseHelper.GetLineMovePt(currentPt, nextPt, nextPt, _c, sw * OutValue);

                // Inner radius is the outer radius less the bar width, e.g. outer 1.2 and width
                // 0.06 give 1.14.
                bool _div1IsArc = barList[preIndex].IsArcBar();
                bool _div2IsArc = barList[currentIndex].IsArcBar();
                //前一级
                double _div1HeightM = barList[preIndex].HeightM;
                Vector2d _div1CenterPt = barList[preIndex].ArcCenterPtWorld;
                double _div1OutRadiusM = barList[preIndex].OutRadiusM;
                double _div1InRadiusM = barList[preIndex].OutRadiusM - barList[preIndex].BarWidthM;
                //现状型材
                double _div2HeightM = barList[currentIndex].HeightM;
                Vector2d _div2CenterPt = barList[currentIndex].ArcCenterPtWorld;
                double _div2OutRadiusM = barList[currentIndex].OutRadiusM;
                double _div2InRadiusM = barList[currentIndex].OutRadiusM - barList[currentIndex].BarWidthM;
                //两个矩形交点，具体类型交点
                if (_div1IsArc)
                {
                    //两个直线都是圆弧，断定为相邻两个型材完全相同，或者都外框
                    if (_div2IsArc)
                    {
                    }
                    else if (_div1HeightM > 0)
                    {
                        Vector2d px1 = Vector2d.zero;
                        Vector2d px2 = Vector2d.zero;
                        // StraightLineInterCircle takes the squared radius, hence the product.
                        // With HeightM > 0 the previous arc's circle grows to outer radius +
                        // OutValue and is cut by bar2; of the two crossings, the one nearer the
                        // original corner is kept.
                        VirtualSunHouseHelper.StraightLineInterCircle(bar2_p2, bar2_p1, _div1CenterPt, (_div1OutRadiusM + OutValue) * (_div1OutRadiusM + OutValue), ref px1, ref px2);
                        _p = Vector2d.Distance(px1, OwnFrame.PtOutGroup[currentIndex]) < Vector2d.Distance(px2, OwnFrame.PtOutGroup[currentIndex]) ? px1 : px2;
                    }
                    //不相同
                    else
                    {
                        Vector2d px1 = Vector2d.zero;
                        Vector2d px2 = Vector2d.zero;
                        // With HeightM ≤ 0 the circle is inner radius − OutValue, e.g. 1.14 − 0.02
                        // = 1.12, passed as 1.2544.
                        VirtualSunHouseHelper.StraightLineInterCircle(bar2_p2, bar2_p1, _div1CenterPt, (_div1InRadiusM - OutValue) * (_div1InRadiusM - OutValue), ref px1, ref px2);
                        _p = Vector2d.Distance(px1, OwnFrame.PtOutGroup[currentIndex]) < Vector2d.Distance(px2, OwnFrame.PtOutGroup[currentIndex]) ? px1 : px2;
                    }
                }
                //当前直线为圆弧
                else if (_div2IsArc)
                {
                    //直线1是内框
                    if (_div2HeightM > 0)
                    {
                        Vector2d px1 = Vector2d.zero;
                        Vector2d px2 = Vector2d.zero;
                        // Mirror of the cases above for an arc on bar i: the incoming moved edge
                        // bar1 is cut against bar i's own circle.
                        VirtualSunHouseHelper.StraightLineInterCircle(bar1_p1, bar1_p2, _div2CenterPt, (_div2OutRadiusM + OutValue) * (_div2OutRadiusM + OutValue), ref px1, ref px2);
                        _p = Vector2d.Distance(px1, OwnFrame.PtOutGroup[currentIndex]) < Vector2d.Distance(px2, OwnFrame.PtOutGroup[currentIndex]) ? px1 : px2;
                    }
                    //直线2是外框
                    else
                    {
                        Vector2d px1 = Vector2d.zero;
                        Vector2d px2 = Vector2d.zero;
                        VirtualSunHouseHelper.StraightLineInterCircle(bar1_p1, bar1_p2, _div2CenterPt, (_div2InRadiusM - OutValue) * (_div2InRadiusM - OutValue), ref px1, ref px2);
                        _p = Vector2d.Distance(px1, OwnFrame.PtOutGroup[currentIndex]) < Vector2d.Distance(px2, OwnFrame.PtOutGroup[currentIndex]) ? px1 : px2;
                    }
                }
                //两个直线都是直线
                else
                {
                    _p = VirtualSunHouseHelper.GetIntersection(bar1_p1, bar1_p2, bar2_p1, bar2_p2);
                }
                // One point per bar keeps ptList[i] aligned with bar i and PtOutGroup[i]; pass 2
                // depends on that.
                ptList.Add(_p);
            }

            ///生成展开路径的列表
            for (int i = 0; i < barList.Count; i++)
            {
                List<Vector2d> ptInPathList = new List<Vector2d>();
                //计算内部的中心
                int currentIndex = i;
                int preIndex = (currentIndex - 1) < 0 ? barList.Count - 1 : currentIndex - 1;
                int nextIndex = (currentIndex + 1) >= barList.Count ? 0 : currentIndex + 1;
                Vector2d prePt = ptList[currentIndex];
                Vector2d currentPt = ptList[nextIndex];
                ///对于某一个边界，如果判断该型材是不是圆弧型材
                //1.当前为直线，生成直线路径，添加边界的前顶点
                if (barList[i].IsArcBar())
                {
                    //如果是圆弧，要进行弧线路径的生成
                    Vector2d circleCenter = barList[currentIndex].ArcCenterPtWorld;
                    // The radius comes from the start corner, so samples pass through it. The end
                    // corner is left out because it opens the next edge's group.
                    double radius = Vector2d.Distance(circleCenter, prePt);
                    int divPointCount = 20;
                    // GetFX on (start, centre, end) chooses the sweep: a negative or zero cross
                    // product sweeps with decreasing angle, and a positive one sweeps with
                    // increasing angle.
                    bool sw = GetFX(prePt, circleCenter, currentPt);
                    //如果两个点外边是凹的，那么axis2相反
                    if (sw)
                    {
                        Vector2 axis1 = new Vector2(1, 0);
                        Vector2 axis2 = prePt - circleCenter;
                        Vector2 axis3 = currentPt - circleCenter;
                        float sAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(axis1, axis2));
                        float eAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(axis1, axis3));
                        // Adding 360 keeps sAngle above eAngle for the decreasing sweep. For
                        // example, start 30° and end 90° become 390° and 90°, giving a 300° span,
                        // step 15°, and samples 390°, 375°, … 105°.
                        if (sAngle < eAngle)
                        {
                            sAngle += 360f;
                        }
                        float sub = Math.Abs(sAngle - eAngle);
                        float step = sub / divPointCount;
                        for (int subi = 0; subi < divPointCount; subi++)
                        {
                            double tempCalA = VirtualSunHouseHelper.ConvertDegreesToRadians(sAngle - subi * step);
                            Vector2d tempPt = new Vector2d(radius * Math.Cos(tempCalA), radius * Math.Sin(tempCalA));
                            ptInPathList.Add(tempPt + circleCenter);
                        }
                    }
                    else
                    {
                        Vector2 axis1 = new Vector2(1, 0);
                        Vector2 axis2 = prePt - circleCenter;
                        Vector2 axis3 = currentPt - circleCenter;
                        float sAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(axis1, axis2));
                        float eAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(axis1, axis3));
                        // Increasing sweep, adding 360 to eAngle when it is below sAngle: e.g. 30° to 90° gives step 3° and
                        // samples 30°, 33°, … 87°.
                        if (eAngle < sAngle)
                        {
                            eAngle += 360f;
                        }
                        float sub = Math.Abs(sAngle - eAngle);
                        float step = sub / divPointCount;
                        for (int subi = 0; subi < divPointCount; subi++)
                        {
                            double tempCalA = VirtualSunHouseHelper.ConvertDegreesToRadians(sAngle + subi * step);
                            Vector2d tempPt = new Vector2d(radius * Math.Cos(tempCalA), radius * Math.Sin(tempCalA));
                            ptInPathList.Add(tempPt + circleCenter);
                        }
                    }
                }
                else
                {
                    // A straight edge contributes only its start corner.
                    ptInPathList.Add(prePt);
                }
                ptOutPathListGroup.Add(ptInPathList);
            }
            // Flattening in edge order gives each corner once. For example, four straight edges
            // give 4 points, and making one of them an arc gives 23.
            ptOutPathListGroup.ForEach((List<Vector2d> list) => { list.ForEach((Vector2d item) => { ptOutPathList.Add(item); }); });
        }
        /// <summary>
        /// 判断凸凹
        /// </summary>
        /// <param name="prePt"></param>
        /// <param name="currentPt"></param>
        /// <param name="nextPt"></param>
        /// <returns></returns>
        private bool GetFX(Vector2d prePt, Vector2d currentPt, Vector2d nextPt)
        {
            // Returns true for a negative or zero (collinear) cross product; ReCal passes the arc
            // centre as currentPt.
            Vector2d a = prePt;
            Vector2d b = currentPt;
            Vector2d c = nextPt;
            Vector2d vector1 = a - b;
            Vector2d vector2 = c - b;
            double crossproduct = vector1.x * vector2.y - vector1.y * vector2.x;
            if (crossproduct > 0)
            {
                return false;
            }
            else if (crossproduct < 0)
            {
                return true;
            }
            return true;
        }
    }
}
