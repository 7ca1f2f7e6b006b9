/*
 * Builds the press-line bars that run along a closed outline of frame bars. barList and ptOutList
 * are indexed in parallel: barList[i] is the edge that starts at point i. Cal derives one inner
 * point per outer point with VirtualSunHouseHelper.CalPtIn, using the width lineWidthM. It then
 * gives each edge a height and creates one LinePressBar per edge. ReCal reuses the bars made by
 * Cal and updates their points and heights in place, so Cal must run first and the point count
 * must not change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意造型压缝
    /// </summary>
    public class AnyLinePress : GALSARENDrawBase
    {
        /// <summary>
        /// 压线组
        /// </summary>
        protected List<LinePressBar> linePressBarList;
        /// <summary>
        /// 外部线点组
        /// </summary>
        protected List<Vector2d> ptOutList;
        /// <summary>
        /// 内部线点组
        /// </summary>
        protected List<Vector2d> ptInList;
        /// <summary>
        /// 框架Bar边
        /// </summary>
        protected List<BarBase> barList;

        /// <summary>
        /// 压线F宽度
        /// </summary>
        protected double lineWidthM = 0.02f;
        /// <summary>
        /// 任意造型压缝构造函数
        /// </summary>
        /// <param name="_barList">Bar边</param>
        /// <param name="_outPtList">外点组</param>
        /// <param name="_frm"></param>
        public AnyLinePress(List<BarBase> _barList, List<Vector2d> _outPtList, FrameBase _frm)
        {
            // ownFrame must be set before Cal, because each LinePressBar is built with it.
            this.ownFrame = _frm;
            this.barList = _barList;
            this.ptOutList = _outPtList;
            Cal();
        }
        /// <summary>
        /// 压线的Bar组
        /// </summary>
        public List<LinePressBar> LinePressBarList { get => linePressBarList; set => linePressBarList = value; }
        public override void Cal()
        {
            List<BarBase> _barList = barList;
            List<Vector2d> _ptList = ptOutList;
            int _ptCount = _ptList.Count;
            linePressBarList = new List<LinePressBar>();
            ptInList = new List<Vector2d>();
            // Filling ptInList with copies first gives it the same length as the outer list, so
            // the indexed writes below do not go out of range.
            _ptList.ForEach(item => { ptInList.Add(item); });//设置为相同
            //Bar的宽度
            for (int i = 0; i < _ptCount; i++)
                ptInList[i] = VirtualSunHouseHelper.CalPtIn(i, ptOutList, _barList, lineWidthM);
            //压线的高度
            double _height;
            for (int i = 0; i < _ptCount; i++)
            {
                _height = CalLinePressHeight(_ptCount, i);
                // The last edge wraps back to point 0. With 4 points the edges are 0→1, 1→2, 2→3
                // and 3→0.
                linePressBarList.Add(new LinePressBar(ownFrame, ptOutList, ptInList, i, i == _ptCount - 1 ? 0 : i + 1, _height, lineWidthM));

            }
            //计算距离
            linePressBarList.ForEach((item) => { item.Cal(); });
        }

        public override void ReCal()
        {
            List<BarBase> _barList = barList;
            List<Vector2d> _ptList = ptOutList;
            int _ptCount = _ptList.Count;
            if (_ptCount != ptOutList.Count) { Debug.LogError("压线数量改变，退出处理"); return; }//目前的处理都满足
            // Resets each inner point to its outer point before the inset is computed again.
            for (int i = 0; i < _ptCount; i++) { { ptInList[i] = ptOutList[i] = _ptList[i]; } }
            for (int i = 0; i < _ptCount; i++)
                ptInList[i] = VirtualSunHouseHelper.CalPtIn(i, ptOutList, _barList, lineWidthM);
            //压线的高度
            double _height;
            for (int i = 0; i < _ptCount; i++)
            {
                _height = CalLinePressHeight(_ptCount, i);
                // Only the height is pushed into the existing bars. The bar list still has the
                // count that Cal created.
                linePressBarList[i].HeightM = _height;
            }
            //计算距离
            linePressBarList.ForEach((item) => { item.ReCal(); });
        }


        /// <summary>
        /// 计算压线的高度
        /// </summary>
        /// <param name="PointCount"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private double CalLinePressHeight(int PointCount, int i)
        {
            // InHeightM is kept only for an arc bar whose TypeName is neither FrameBar nor
            // LeafBar, or whose cast fails. A straight bar always gets 0.
            double _height = barList[i].InHeightM;
            if (barList[i].IsArcBar())
            {

                if (barList[i].TypeName == "FrameBar")
                {
                    FrameBar _bar = barList[i] as FrameBar;
                    if (_bar != null)
                    {
                        // The chord runs from point i to the next point, wrapping to 0 after the
                        // last one.
                        Line _line = new Line(ptOutList[i], ptOutList[i + 1 >= PointCount ? 0 : i + 1]);
                        UnitPoint _center = new UnitPoint((0.5f * (ptOutList[i] + ptOutList[i + 1 >= PointCount ? 0 : i + 1])));
                        Vector2d _refPt = new Vector2d(_center.X, _center.Y);
                        Vector2d _circlecenter = _bar.ArcCenterPtWorld;
                        // The arc is measured on its inner edge, at the outer radius minus the bar
                        // width.
                        double _circleRadius = _bar.OutRadiusM - _bar.BarWidthM;
                        Vector2d _p1 = Vector2d.zero;
                        Vector2d _p2 = Vector2d.zero;
                        // A line through the chord midpoint, along the chord normal, is cut with
                        // the inner circle, and the nearer of the two hits becomes the height.
                        // Example: circle center (0,0), inner radius 1, midpoint (0,0.6) with a
                        // vertical normal. The hits are (0,1) and (0,-1), at distances 0.4 and
                        // 1.6, so the height is 0.4.
                        VirtualSunHouseHelper.StraightLineInterCircle(_center, _center.Move(_line.Normal * 10),
                            _circlecenter, _circleRadius * _circleRadius, ref _p1, ref _p2);
                        Vector2d _temp = Vector2d.Distance(_p1, _refPt) < Vector2d.Distance(_p2, _refPt) ? _p1 : _p2;
                        _height = (Vector2d.Distance(_temp, _refPt));
                    }
                }
                else if (barList[i].TypeName == "LeafBar")
                {
                    LeafBar _bar = barList[i] as LeafBar;
                    if (_bar != null)
                    {
                        Line _line = new Line(ptOutList[i], ptOutList[i + 1 >= PointCount ? 0 : i + 1]);
                        UnitPoint _center = new UnitPoint((0.5f * (ptOutList[i] + ptOutList[i + 1 >= PointCount ? 0 : i + 1])));
                        // This branch measures with the float Vector2, converting _p1 and _p2 from
                        // Vector2d. Its height therefore has single precision, unlike the FrameBar
                        // branch.
                        Vector2 _refPt = new Vector2((float)_center.X, (float)_center.Y);
                        Vector2d _circlecenter = _bar.ArcCenterPtWorld;
                        double _circleRadius = _bar.OutRadiusM - _bar.BarWidthM;
                        Vector2d _p1 = Vector2d.zero;
                        Vector2d _p2 = Vector2d.zero;
                        VirtualSunHouseHelper.StraightLineInterCircle(_center, _center.Move(_line.Normal * 10),
                            _circlecenter, _circleRadius * _circleRadius, ref _p1, ref _p2);
                        Vector2d _temp = Vector2.Distance(_p1, _refPt) < Vector2.Distance(_p2, _refPt) ? _p1 : _p2;
                        _height = (Vector2.Distance(_temp, _refPt));
                    }
                }
            }
            else
            {
                _height = 0;
            }
            return _height;

        }
    }
}
