/*
 * Offsets 2D point rings by a distance and intersects lines. Each offset point is found by
 * shifting the edge before and the edge after a vertex and intersecting the two shifted lines with
 * GetIntersection. OutSideEnlarge and InSideEnlarge shift edges through VirtualSunHouseHelper's
 * Vector2d helpers, while GetPtInList uses this class's float GetLineDownPt. The Enlarge methods
 * also detect a closing point equal to the first one, drop it while offsetting and then put it
 * back on both the input and the result.
 */
using System;
using System.Collections.Generic;
using Sabresaurus.SabreCSG;
using System.Linq;
using Assets.Scripts.Comm;
using UnityEngine;
using U3DExtension;

namespace Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// Neighbours wrap around, so the points are always treated as a closed ring. The caller's
        /// list is changed during the call and restored at the end. It needs at least one point,
        /// because an empty list makes both ends default to (0,0) and RemoveAt(-1) throws.
        /// </summary>
        public static List<Vector2> OutSideEnlarge(List<Vector2> ptList, float offsetValue)
        {

            bool isClosed = false;

            // The Vector2 ends are widened to Vector3 with z = 0, and ends closer than 0.00001
            // count as the same point.
            double dis = Vector3.Distance(ptList.FirstOrDefault(), ptList.LastOrDefault());
            if (dis < 0.00001f)
            {
                ptList.RemoveAt(ptList.Count - 1);
                isClosed = true;
            }
            var offsetList = new List<Vector2>();
            for (int i = 0; i < ptList.Count; i++)
            {
                offsetList.Add(CalPt_Out(ptList, i, offsetValue));
            }

            if (isClosed)
            {
                // The result closes on its own first offset point, matching how the input was
                // closed.
                offsetList.Add(offsetList.FirstOrDefault());
                // Restores the removed end, so the caller's list again ends on a point, now an
                // exact copy of its first.
                ptList.Add(ptList.FirstOrDefault());
            }

            return offsetList;
        }

        /// <summary>
        /// Same closing-point handling as OutSideEnlarge, but each vertex goes through CalPt_In,
        /// which shifts edges with GetLineDownPt instead of GetLineUpPt.
        /// </summary>
        public static List<Vector2> InSideEnlarge(List<Vector2> ptList, float offsetValue)
        {

            bool isClosed = false;

            double dis = Vector3.Distance(ptList.FirstOrDefault(), ptList.LastOrDefault());
            if (dis < 0.00001f)
            {
                ptList.RemoveAt(ptList.Count - 1);

                isClosed = true;
            }

            var offsetList = new List<Vector2>();
            for (int i = 0; i < ptList.Count; i++)
            {
                offsetList.Add(CalPt_In(ptList, i, offsetValue));
            }

            if (isClosed)
            {
                offsetList.Add(offsetList.FirstOrDefault());
                ptList.Add(ptList.FirstOrDefault());
            }

            return offsetList;
        }

        /// <summary>
        /// For vertex p1 with next p3 and previous p2 (indices wrap), both ends of edge p3–p1 and
        /// of edge p1–p2 are moved by _moveValue, then the two moved lines are intersected;
        /// collinear neighbouring edges make the lines parallel, and the point may then come back
        /// as (0,0).
        /// </summary>
        private static Vector2 CalPt_Out(List<Vector2> oriPtList, int _index, double _moveValue)
        {
            Vector2 outPt = Vector2.zero;
            int tempIndex = _index + 1;
            if (tempIndex >= oriPtList.Count)
            {
                tempIndex = 0;
            }
            int preIndex = _index - 1;
            if (preIndex < 0)
            {
                preIndex = oriPtList.Count - 1;
            }
            Vector2 p3 = oriPtList[tempIndex];
            Vector2 p1 = oriPtList[_index];
            Vector2 p2 = oriPtList[preIndex];
            // Points are cast to Vector2d for the helper and the results cast back to Vector2
            // before intersecting.
            Vector2d p3_1 = VirtualSunHouseHelper.GetLineUpPt((Vector2d)p3, (Vector2d)p1, (Vector2d)p3, _moveValue);
            Vector2d p3_2 = VirtualSunHouseHelper.GetLineUpPt((Vector2d)p3, (Vector2d)p1, (Vector2d)p1, _moveValue);
            Vector2d p2_1 = VirtualSunHouseHelper.GetLineUpPt((Vector2d)p1, (Vector2d)p2, (Vector2d)p1, _moveValue);
            Vector2d p2_2 = VirtualSunHouseHelper.GetLineUpPt((Vector2d)p1, (Vector2d)p2, (Vector2d)p2, _moveValue);
            //求焦点
            outPt = GetIntersection((Vector2)p3_1, (Vector2)p3_2, (Vector2)p2_1, (Vector2)p2_2);
            return outPt;

        }

        /// <summary>
        /// Works like CalPt_Out, with the same wrapped neighbours and intersection step, but shifts
        /// through GetLineDownPt.
        /// </summary>
        private static Vector2 CalPt_In(List<Vector2> oriPtList, int _index, double _moveValue)
        {
            Vector2 inPt = Vector2.zero;
            int tempIndex = _index + 1;
            if (tempIndex >= oriPtList.Count)
            {
                tempIndex = 0;
            }
            int preIndex = _index - 1;
            if (preIndex < 0)
            {
                preIndex = oriPtList.Count - 1;
            }
            Vector2 p3 = oriPtList[tempIndex];
            Vector2 p1 = oriPtList[_index];
            Vector2 p2 = oriPtList[preIndex];
            Vector2d p3_1 = VirtualSunHouseHelper.GetLineDownPt((Vector2d)p3, (Vector2d)p1, (Vector2d)p3, _moveValue);
            Vector2d p3_2 = VirtualSunHouseHelper.GetLineDownPt((Vector2d)p3, (Vector2d)p1, (Vector2d)p1, _moveValue);
            Vector2d p2_1 = VirtualSunHouseHelper.GetLineDownPt((Vector2d)p1, (Vector2d)p2, (Vector2d)p1, _moveValue);
            Vector2d p2_2 = VirtualSunHouseHelper.GetLineDownPt((Vector2d)p1, (Vector2d)p2, (Vector2d)p2, _moveValue);

            inPt = GetIntersection((Vector2)p3_1, (Vector2)p3_2, (Vector2)p2_1, (Vector2)p2_2);
            return inPt;
        }


        /// <summary>
        /// 深copy的意思是，不改变oriPtList的值
        /// </summary>
        public static List<Vector2> GetPtInList(List<Vector2> oriPtList, float moveValue)
        {
            // Expects a closed ring without a repeated end point, since unlike the Enlarge methods
            // it does not detect or remove one.
            List<Vector2> inPt = new List<Vector2>();

            for (int i = 0; i < oriPtList.Count; i++)
            {
                inPt.Add(CalPtIn(oriPtList, i, moveValue));
            }

            return inPt;
        }

        private static Vector2 CalPtIn(List<Vector2> oriPtList, int _index, float _moveValue)
        {
            Vector2 inPt = Vector2.zero;
            // Index 0 takes the last point as its previous point, and the last index takes point 0
            // as its next.
            int preIndex = (_index <= 0) ? oriPtList.Count - 1 : _index - 1;
            int tempIndex = (_index >= oriPtList.Count - 1) ? 0 : _index + 1;

            Vector2 p2 = oriPtList[preIndex];
            Vector2 p1 = oriPtList[_index];
            Vector2 p3 = oriPtList[tempIndex];

            // Edges are passed forward, previous→current and current→next, where CalPt_In passes
            // next→current and current→previous.
            Vector2 p2_1 = GetLineDownPt(p2, p1, p2, _moveValue);
            Vector2 p2_2 = GetLineDownPt(p2, p1, p1, _moveValue);
            Vector2 p1_1 = GetLineDownPt(p1, p3, p1, _moveValue);
            Vector2 p1_2 = GetLineDownPt(p1, p3, p3, _moveValue);
            inPt = GetIntersection(p2_1, p2_2, p1_1, p1_2);
            return inPt;
        }

        public static Vector2 GetLineUpPt(Vector2 _lineStart, Vector2 _lineEnd, Vector2 _oriPt, float _width)
        {
            //直线一般式Ax+By+C=0求
            Line line = new Line(_lineStart, _lineEnd);
            // Moves _oriPt along the Normal of the line through _lineStart and _lineEnd, scaled by
            // _width, then converts the UnitPoint's X and Y back to float.
            var pt = new UnitPoint(_oriPt.x, _oriPt.y);
            var unitPt = pt.Move(line.Normal * _width);
            return new Vector2((float)unitPt.X, (float)unitPt.Y);
        }


        public static Vector2 GetLineDownPt(Vector2 _lineStart, Vector2 _lineEnd, Vector2 _oriPt, float _width)
        {
            Line line = new Line(_lineStart, _lineEnd);

            var pt = new UnitPoint(_oriPt.x, _oriPt.y);
            // The negated normal moves the point to the opposite side of the same line from
            // GetLineUpPt.
            var unitPt = pt.Move(-line.Normal * _width);
            return new Vector2((float)unitPt.X, (float)unitPt.Y);
        }




        /// <summary>
        /// 一般式联立，求交点
        /// </summary>
        public static Vector2 GetIntersection(Vector2 lineFirstStar, Vector2 lineFirstEnd, Vector2 lineSecondStar, Vector2 lineSecondEnd)
        {
            // Slopes are taken only for non-vertical lines; flag bit 1 marks the first line as
            // non-vertical and bit 2 the second, which picks the case below.
            double lineFirstK = 0;
            double lineSecondK = 0;
            int flag = 0;
            if (lineFirstStar.x != lineFirstEnd.x)
            {
                lineFirstK = (lineFirstEnd.y - lineFirstStar.y) / (lineFirstEnd.x - lineFirstStar.x);
                flag |= 1;
            }
            if (lineSecondStar.x != lineSecondEnd.x)
            {
                lineSecondK = (lineSecondEnd.y - lineSecondStar.y) / (lineSecondEnd.x - lineSecondStar.x);
                flag |= 2;
            }
            switch (flag)
            {
                // Both lines are vertical, so they are parallel or the same line, and (0,0) is
                // returned either way.
                case 0:
                    if (lineFirstStar.x == lineSecondStar.x)
                    {
                        return new Vector2(0, 0);
                    }
                    else
                    {
                        return new Vector2(0, 0);
                    }
                case 1:
                    // The second line is vertical, so x is its x and y comes from the first line's
                    // point-slope form y = k1(x − x1) + y1, written with the sign moved.
                    float x1 = lineSecondStar.x;
                    double y1 = (lineFirstStar.x - x1) * (-lineFirstK) + lineFirstStar.y;
                    return new Vector2(x1, (float)y1);
                case 2:
                    // The first line is vertical, so x is its x and y comes from the second line's
                    // slope, mirroring case 1.
                    float x2 = lineFirstStar.x;
                    double y2 = (lineSecondStar.x - x2) * (-lineSecondK) + lineSecondStar.y;
                    return new Vector2(x2, (float)y2);
                case 3:
                    // Equal slopes mean parallel or identical lines and give (0,0), so a (0,0)
                    // result can mean no single crossing as well as a real crossing at the origin.
                    if (lineFirstK == lineSecondK)
                    {
                        return new Vector2(0, 0);
                    }
                    // Solves k1(x − x1) + y1 = k2(x − x2) + y2 for x and takes y from the first
                    // line; e.g. (0,0)–(1,1) with k1 = 1 and (0,2)–(1,1) with k2 = −1 give x = (0
                    // − 0 − 0 + 2)/2 = 1 and y = 1, so (1,1).
                    double x = (lineFirstK * lineFirstStar.x - lineSecondK * lineSecondStar.x - lineFirstStar.y + lineSecondStar.y) / (lineFirstK - lineSecondK);
                    double y = lineFirstK * x - lineFirstK * lineFirstStar.x + lineFirstStar.y;
                    return new Vector2((float)x, (float)y);
            }
            return new Vector2(0, 0);
        }



    }
}
