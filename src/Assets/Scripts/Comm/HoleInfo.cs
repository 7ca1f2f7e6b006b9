/*
 * Describes an opening enclosed by a closed loop of bars and computes its inner outline. ReCal
 * walks the bars in order and finds the corner where each bar meets the previous one, treating
 * straight and arc bars separately. It then derives one outline point per bar with
 * VirtualSunHouseHelper.CalPtIn and the inner paths with CCMathHelper.GetArcPoint. From the
 * outline it picks the bars lying furthest left, right, up and down. The side bars and point lists
 * are valid only after ReCal, and a GUID made at construction identifies the opening.
 */
using Assets.Scripts.Comm;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class HoleInfo
    {
        /// <summary>
        /// 围成洞口的所有梃
        /// </summary>
        private List<BarBase> barList;
        /// <summary>
        /// 洞口的交点
        /// </summary>
        private List<Vector2d> ptList;

        /// <summary>
        /// 内部的路径
        /// </summary>
        private List<Vector2d> ptInPathList;

        /// <summary>
        /// 内部路径组
        /// </summary>
        private List<List<Vector2d>> ptInPathListGroup;
        /// <summary>
        /// 是否被使用
        /// </summary>
        private bool isUse;
        /// <summary>
        /// Replaced by a new GUID string in the constructor.
        /// </summary>
        private string guid = string.Empty;
        //有外接件的图形
        private GALSARENDrawBase galsarenDrawBase;

        /// <summary>
        /// The four side bars are set by ReCal from the outline's edge midpoints, not by the
        /// constructor.
        /// </summary>
        private BarBase leftBar;

        private BarBase rightBar;

        private BarBase topBar;

        private BarBase bottomBar;

        public BarBase LeftBar
        {
            get
            {
                return leftBar;
            }

            set
            {
                leftBar = value;
            }
        }

        public BarBase RightBar
        {
            get
            {
                return rightBar;
            }

            set
            {
                rightBar = value;
            }
        }

        public BarBase TopBar
        {
            get
            {
                return topBar;
            }

            set
            {
                topBar = value;
            }
        }

        public BarBase BottomBar
        {
            get
            {
                return bottomBar;
            }

            set
            {
                bottomBar = value;
            }
        }
        public List<BarBase> BarList
        {
            get
            {
                return barList;
            }

            set
            {
                barList = value;
            }
        }

        public bool IsUse
        {
            get
            {
                return isUse;
            }

            set
            {
                isUse = value;
            }
        }

        public List<Vector2d> PtList
        {
            get
            {
                return ptList;
            }

            set
            {
                ptList = value;
            }
        }

        public GALSARENDrawBase GalsarenDrawBase
        {
            get
            {
                return galsarenDrawBase;
            }

            set
            {
                galsarenDrawBase = value;
            }
        }

        public List<List<Vector2d>> PtInPathListGroup
        {
            get
            {
                return ptInPathListGroup;
            }

            set
            {
                ptInPathListGroup = value;
            }
        }

        public List<Vector2d> PtInPathList
        {
            get
            {
                return ptInPathList;
            }

            set
            {
                ptInPathList = value;
            }
        }

        public string Guid
        {
            get
            {
                return guid;
            }

            set
            {
                guid = value;
            }
        }

        /// <summary>
        /// Only stores the bars; ReCal must run before the outline or the side bars are read.
        /// </summary>
        public HoleInfo(List<BarBase> barList,bool isUse=false)
        {
            this.BarList = barList;
            this.IsUse = isUse;
            this.guid = System.Guid.NewGuid().ToString();
        }


        /// <summary>
        /// The lists are created on first use and then cleared rather than replaced, so callers
        /// holding PtList or the path lists see the new contents.
        /// </summary>
        public void ReCal()
        {
            if(ptList==null)
            {
                ptList = new List<Vector2d>();
            }
            if(ptInPathListGroup == null)
            {
                ptInPathListGroup = new List<List<Vector2d>>();
            }
            if(ptInPathList==null)
            {
                ptInPathList = new List<Vector2d>();
            }
            ptList.Clear();
            ptInPathListGroup.Clear();
            ptInPathList.Clear();


            // Holds, for each bar and in bar order, the corner where it meets the previous bar.
            List<Vector2d> tmpVertexList = new List<Vector2d>();
            for (int i = 0; i < BarList.Count; i++)
            {
                //当前定点
                Vector2d currentVertex = Vector2d.zero;
                int cIndex = i;
                // Bar 0 is paired with the last bar, which closes the loop; a single bar is paired
                // with itself.
                int preIndex = cIndex - 1 < 0 ? BarList.Count - 1 : cIndex - 1;
                //当前点线段的p1,p2
                Vector2d cPt1 = BarList[cIndex].P1M;
                Vector2d cPt2 = BarList[cIndex].P2M;
                //前梃的p1,p2
                Vector2d preP1 = BarList[preIndex].P1M;
                Vector2d preP2 = BarList[preIndex].P2M;
                //前梃trunk上顶点坐标
                Vector2d preTopPt = BarList[preIndex].TopPtWorld;
                //前梃圆心
                Vector2d preArcPt = BarList[preIndex].ArcCenterPtWorld;
                //前梃外半径
                double preOutRadius = BarList[preIndex].OutRadiusM;
                //前梃内半径
                double preInRadius = BarList[preIndex].OutRadiusM - BarList[preIndex].BarWidthM * 0.5f;
                //当前梃的顶点
                Vector2d cTopPt = BarList[cIndex].TopPtWorld;
                //当前梃圆心
                Vector2d cArcCenter = BarList[cIndex].ArcCenterPtWorld;
                // Both inner radii are the outer radius minus half the bar width; an outer radius
                // of 1.5 with width 0.06 gives 1.47.
                double cOutRadius = BarList[cIndex].OutRadiusM;
                //当前梃内半径
                double cInRadius = BarList[cIndex].OutRadiusM - BarList[cIndex].BarWidthM * 0.5f;
                //前一个梃是否是圆弧
                bool preIsArc = BarList[preIndex].IsArcBar();
                //当前梃是否是圆弧
                bool cIsArc = BarList[cIndex].IsArcBar();
                // There are four cases, set by which of the two bars is an arc. Two arcs intersect
                // their inner circles, an arc and a straight bar cross the line with the arc's
                // inner circle, and two straight bars intersect their lines.
                if (preIsArc)
                {
                    if (cIsArc)
                    {
                        //两圆相交
                        Circle cC1 = new Circle(cArcCenter, cInRadius);
                        Circle cC2 = new Circle(preArcPt, preInRadius);
                        // Equal circles, as judged by Circle's == operator, have no single
                        // crossing, so the current bar's start point is used; otherwise cPt1 is
                        // passed along as a reference point.
                        if (cC1 == cC2)
                        {
                            currentVertex = cPt1;
                        }
                        else
                        {
                            currentVertex = VirtualSunHouseHelper.CircleIntersectCircle(cC1, cC2, cPt1);
                        }
                    }
                    else
                    {
                        //直线过圆交点
                        currentVertex = CCMathHelper.LineCrossCircle(cPt1, cPt2, preP1, preP2, preArcPt, preTopPt, preInRadius, cIsArc);
                    }

                }
                else
                {
                    if (cIsArc)
                    {
                        // Same helper as the arc-then-line case with the roles swapped: the
                        // previous bar is the straight one, and the current bar supplies centre,
                        // top point and inner radius.
                        currentVertex = CCMathHelper.LineCrossCircle(preP1, preP2, cPt1, cPt2, cArcCenter, cTopPt, cInRadius, cIsArc);
                    }
                    else
                    {
                        //直线相交
                        currentVertex = VirtualSunHouseHelper.GetIntersection(cPt1, cPt2, preP1, preP2);
                    }
                }

                tmpVertexList.Add(currentVertex);
            }

            // CalPtIn turns the raw corners into one outline point per bar, so PtList.Count equals
            // BarList.Count, which the side searches need when they index BarList with outline
            // indices.
            for (int i = 0; i < BarList.Count; i++)
            {
                ptList.Add(VirtualSunHouseHelper.CalPtIn(i, barList, tmpVertexList));
            }
            // The side searches run after PtList is filled because they use its edge midpoints; an
            // empty bar list leaves PtList empty, and GetCenter(0) then throws.
            SetLeftBar();
            SetRightBar();
            SetTopBar();
            SetBottomBar();
            // GetArcPoint fills ptInPathListGroup through the ref parameter, and its lists are
            // then joined in order into ptInPathList.
            CCMathHelper.GetArcPoint(barList, ptList, ref ptInPathListGroup);
            ptInPathListGroup.ForEach(list => 
            {
                list.ForEach(item => 
                {
                    ptInPathList.Add(item);
                });
            });
            
        }

        //获取左下标
        private void SetLeftBar()
        {
            // Outline edge i, from point i to point i+1, is assigned to bar i. The bar whose edge
            // midpoint has the smallest x wins, and ties keep the lower index because the test is
            // strict. For outline (0,0),(0,1),(1,1),(1,0) the midpoints are
            // (0,0.5),(0.5,1),(1,0.5),(0.5,0), so bar 0 is left.
            int index = 0;
            float minX = GetCenter(index).x;
            for (int i = 0; i < PtList.Count; i++)
            {
                float tmpX = GetCenter(i).x;
                if (tmpX < minX)
                {
                    minX = tmpX;
                    index = i;
                }
            }
            leftBar = BarList[index];
        }
        //获取右下标
        private void SetRightBar()
        {
            // Same search for the largest x; bar 2 in the square example.
            int index = 0;
            float maxX = GetCenter(index).x;

            for (int i = 0; i < PtList.Count; i++)
            {
                float tmpX = GetCenter(i).x;
                if (tmpX > maxX)
                {
                    maxX = tmpX;
                    index = i;
                }
            }
            rightBar = BarList[index];
        }

        private void SetTopBar()
        {
            // Same search for the largest y; bar 1 in the square example.
            int index = 0;
            float maxY = GetCenter(index).y;
            for (int i = 0; i < PtList.Count; i++)
            {
                float tmpY = GetCenter(i).y;
                if (tmpY > maxY)
                {
                    maxY = tmpY;
                    index = i;
                }
            }

            topBar = BarList[index];
        }

        private void SetBottomBar()
        {
            // Same search for the smallest y; bar 3 in the square example.
            int index = 0;
            float minY = GetCenter(index).y;
            for (int i = 0; i < PtList.Count; i++)
            {
                float tmpY = GetCenter(i).y;
                if (tmpY < minY)
                {
                    minY = tmpY;
                    index = i;
                }
            }

            bottomBar = BarList[index];
        }
        /// <summary>
        /// The last point wraps to the first. The double midpoint is converted to a float Vector2,
        /// so the side comparisons run in single precision.
        /// </summary>
        private Vector2 GetCenter(int _index)
        {
            int currentIndex = _index;
            int nextIndex = _index + 1 >= PtList.Count ? 0 : _index + 1;
            return 0.5 * (PtList[currentIndex] + PtList[nextIndex]);
        }
    }
}
