using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Geometry shared by the sunroom parts: mesh array conversion, polygon triangulation, arc
    /// paths of openings, polygon offsets and the hole merge used when a mullion is deleted.
    /// Outlines are listed clockwise (x right, y up), the order in which a face looks at the -z
    /// camera.
    /// </summary>
    public static class CCMathHelper
    {
        /// <summary>
        /// 弧线分段数, the same sampling OutHoleInfo uses for its arc paths.
        /// </summary>
        private const int ArcPointCount = 20;

        #region 网格数据转换
        public static Vector2[] TransVectorDToVectorArray(this Vector2d[] _array)
        {
            return _array == null ? null : _array.Select(item => new Vector2((float)item.x, (float)item.y)).ToArray();
        }
        public static Vector3[] TransVectorDToVectorArray(this Vector3d[] _array)
        {
            return _array == null ? null : _array.Select(item => new Vector3((float)item.x, (float)item.y, (float)item.z)).ToArray();
        }
        #endregion

        #region 精度
        /// <summary>
        /// Millimetre values keep two decimals, rounded away from zero through decimal like
        /// VirtualCCHelper.RoundMM: 2.345 becomes 2.35.
        /// </summary>
        public static float RoundMM(this float _value)
        {
            return VirtualCCHelper.RoundMM(_value);
        }
        public static double RoundMM(this double _value)
        {
            return (double)Math.Round((decimal)_value, 2, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Metre values keep five decimals: 0.123455 becomes 0.12346.
        /// </summary>
        public static double RoundM(this double _value)
        {
            return (double)Math.Round((decimal)_value, 5, MidpointRounding.AwayFromZero);
        }
        public static Vector2 RoundM(this Vector2 _value)
        {
            return VirtualCCHelper.RoundM(_value);
        }
        #endregion

        #region 三角剖分
        /// <summary>
        /// Ear-clipping triangulation of one simple polygon, convex or not. _vertices[i] is
        /// reported as _indexList[i]. Every triangle keeps the winding of the outline, so a
        /// reversed outline gives the back face. Collinear points are dropped without a triangle.
        /// </summary>
        public static List<int> WidelyTriangleIndex(List<Vector3d> _vertices, List<int> _indexList)
        {
            List<int> result = new List<int>();
            List<int> remain = Enumerable.Range(0, _vertices.Count).ToList();
            // Twice the signed area: positive for a counter-clockwise outline.
            double area = 0;
            for (int i = 0; i < _vertices.Count; i++)
            {
                Vector3d a = _vertices[i];
                Vector3d b = _vertices[(i + 1) % _vertices.Count];
                area += a.x * b.y - b.x * a.y;
            }
            double sign = area >= 0 ? 1 : -1;
            while (remain.Count > 3)
            {
                bool clipped = false;
                for (int i = 0; i < remain.Count && !clipped; i++)
                {
                    int pre = remain[(i - 1 + remain.Count) % remain.Count];
                    int cur = remain[i];
                    int next = remain[(i + 1) % remain.Count];
                    double cross = Cross(_vertices[pre], _vertices[cur], _vertices[next]) * sign;
                    if (Math.Abs(cross) < 1e-12)
                    {
                        remain.RemoveAt(i);
                        clipped = true;
                    }
                    else if (cross > 0 && !remain.Any(k => k != pre && k != cur && k != next
                        && IsInTriangle(_vertices[k], _vertices[pre], _vertices[cur], _vertices[next], sign)))
                    {
                        result.Add(_indexList[pre]);
                        result.Add(_indexList[cur]);
                        result.Add(_indexList[next]);
                        remain.RemoveAt(i);
                        clipped = true;
                    }
                }
                // A self-intersecting outline has no ear left; what is triangulated so far is kept.
                if (!clipped)
                {
                    return result;
                }
            }
            if (remain.Count == 3 && Math.Abs(Cross(_vertices[remain[0]], _vertices[remain[1]], _vertices[remain[2]])) > 1e-12)
            {
                result.AddRange(remain.Select(k => _indexList[k]));
            }
            return result;
        }
        private static double Cross(Vector3d _a, Vector3d _b, Vector3d _c)
        {
            return (_b.x - _a.x) * (_c.y - _b.y) - (_b.y - _a.y) * (_c.x - _b.x);
        }
        /// <summary>
        /// Points on the triangle's edges count as inside, except copies of its own corners.
        /// </summary>
        private static bool IsInTriangle(Vector3d _p, Vector3d _a, Vector3d _b, Vector3d _c, double _sign)
        {
            if (new[] { _a, _b, _c }.Any(item => Math.Abs(item.x - _p.x) + Math.Abs(item.y - _p.y) < 1e-9))
            {
                return false;
            }
            return Cross(_a, _b, _p) * _sign >= 0 && Cross(_b, _c, _p) * _sign >= 0 && Cross(_c, _a, _p) * _sign >= 0;
        }
        #endregion

        #region 洞口路径
        /// <summary>
        /// Fills _ptPathGroup with one list per edge of the outline _ptList, where edge i runs
        /// from point i to point i+1 along _barList[i]. A straight edge gives its start point; an
        /// arc edge gives ArcPointCount points on the circle around the bar's ArcCenterPtWorld
        /// through the start point, from the start towards the end, without the end. The list is
        /// cleared first, so a caller keeping it sees the new paths.
        /// </summary>
        public static void GetArcPoint(List<BarBase> _barList, List<Vector2d> _ptList, ref List<List<Vector2d>> _ptPathGroup)
        {
            _ptPathGroup.Clear();
            for (int i = 0; i < _ptList.Count; i++)
            {
                Vector2d startPt = _ptList[i];
                Vector2d endPt = _ptList[i + 1 >= _ptList.Count ? 0 : i + 1];
                List<Vector2d> pathList = new List<Vector2d>();
                if (_barList[i].IsArcBar())
                {
                    Vector2d center = _barList[i].ArcCenterPtWorld;
                    double radius = Vector2d.Distance(center, startPt);
                    double startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), startPt - center));
                    double endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), endPt - center));
                    Vector2d v1 = startPt - center;
                    Vector2d v2 = endPt - center;
                    // As in OutHoleInfo: when the end lies clockwise of the start (or opposite it)
                    // the path turns clockwise, otherwise counter-clockwise.
                    double sweep;
                    if (v1.x * v2.y - v1.y * v2.x <= 0)
                    {
                        sweep = -(startAngle < endAngle ? startAngle + 360 - endAngle : startAngle - endAngle);
                    }
                    else
                    {
                        sweep = endAngle < startAngle ? endAngle + 360 - startAngle : endAngle - startAngle;
                    }
                    for (int k = 0; k < ArcPointCount; k++)
                    {
                        double angle = VirtualSunHouseHelper.ConvertDegreesToRadians(startAngle + sweep * k / ArcPointCount);
                        pathList.Add(center + new Vector2d(radius * Math.Cos(angle), radius * Math.Sin(angle)));
                    }
                }
                else
                {
                    pathList.Add(startPt);
                }
                _ptPathGroup.Add(pathList);
            }
        }

        /// <summary>
        /// Corner where a straight line (through _linePt1 and _linePt2) meets an arc bar whose
        /// centre line runs from _arcPt1 to _arcPt2 on the circle (_arcCenter, _radius). Of the two
        /// crossings the one on the arc's side of its chord (the side of _arcTopPt) is kept, and of
        /// those the one nearer the arc end at the corner: the start _arcPt1 when the arc is the
        /// later bar (_isArcCurrent), otherwise its end _arcPt2. Without a crossing the line is
        /// cut with the chord.
        /// </summary>
        public static Vector2d LineCrossCircle(Vector2d _linePt1, Vector2d _linePt2, Vector2d _arcPt1, Vector2d _arcPt2,
            Vector2d _arcCenter, Vector2d _arcTopPt, double _radius, bool _isArcCurrent)
        {
            Vector2d pt1 = Vector2d.zero;
            Vector2d pt2 = Vector2d.zero;
            Vector2d arcEnd = _isArcCurrent ? _arcPt1 : _arcPt2;
            VirtualSunHouseHelper.StraightLineInterCircle(_linePt1, _linePt2, _arcCenter, _radius * _radius, ref pt1, ref pt2);
            // 65536 marks a root StraightLineInterCircle did not find.
            List<Vector2d> hits = new List<Vector2d> { pt1, pt2 }.Where(item => item.x < 65535).ToList();
            if (hits.Count == 0)
            {
                return VirtualSunHouseHelper.GetIntersection(_linePt1, _linePt2, _arcPt1, _arcPt2);
            }
            List<Vector2d> arcSide = hits.Where(item => VirtualSunHouseHelper.IsSameSide(_arcPt1, _arcPt2, _arcTopPt, item)).ToList();
            return (arcSide.Count > 0 ? arcSide : hits).OrderBy(item => Vector2d.Distance(item, arcEnd)).First();
        }
        #endregion

        #region 多边形偏移
        /// <summary>
        /// The outline with every edge moved outwards by _outValue and neighbouring edges cut
        /// with each other, so a 2 x 1 rectangle moved by 0.1 becomes 2.2 x 1.2. Outwards is found
        /// from the winding, so either order works. A point between two collinear edges is moved
        /// straight out. With no value the outline is returned as a copy.
        /// </summary>
        public static List<Vector2d> GetPtOutList(List<Vector2d> _ptList, double _outValue = 0)
        {
            int count = _ptList.Count;
            double area = 0;
            for (int i = 0; i < count; i++)
            {
                area += _ptList[i].x * _ptList[(i + 1) % count].y - _ptList[(i + 1) % count].x * _ptList[i].y;
            }
            // Normal (left of each edge) points outwards on a clockwise outline.
            double outSign = area <= 0 ? 1 : -1;
            List<Vector2d> result = new List<Vector2d>();
            for (int i = 0; i < count; i++)
            {
                Vector2d pre = _ptList[(i - 1 + count) % count];
                Vector2d cur = _ptList[i];
                Vector2d next = _ptList[(i + 1) % count];
                Vector2d n1 = new Line(pre, cur).Normal * (outSign * _outValue);
                Vector2d n2 = new Line(cur, next).Normal * (outSign * _outValue);
                Vector2d d1 = cur - pre;
                Vector2d d2 = next - cur;
                if (Math.Abs(d1.x * d2.y - d1.y * d2.x) < 1e-12)
                {
                    result.Add(cur + n2);
                }
                else
                {
                    result.Add(VirtualSunHouseHelper.GetIntersection(pre + n1, cur + n1, cur + n2, next + n2));
                }
            }
            return result;
        }
        #endregion

        #region 洞口合并
        /// <summary>
        /// Bar loop of the opening left when _mullionBar, which splits one opening into the two
        /// given ones, is taken away. Each loop is read from the bar after the mullion round to
        /// the bar before it; the first loop then runs from one end bar of the mullion to the
        /// other and the second back again, so the end bars are kept once. For [left, top, right,
        /// M] and [left, M, right, bottom] the result is [left, top, right, bottom].
        /// </summary>
        public static List<BarBase> GetEndMergeCuttingPolygonBarBase(List<BarBase> _firstBarList, List<BarBase> _secondBarList, MullionBar _mullionBar)
        {
            List<BarBase> first = RotateAfter(_firstBarList, _mullionBar);
            List<BarBase> second = RotateAfter(_secondBarList, _mullionBar);
            if (second.Count > 0 && first.Count > 0 && second[0] != first[first.Count - 1])
            {
                second.Reverse();
            }
            List<BarBase> result = new List<BarBase>(first);
            result.AddRange(second.Skip(1).Take(second.Count - 2));
            return result;
        }
        private static List<BarBase> RotateAfter(List<BarBase> _barList, BarBase _bar)
        {
            int index = _barList.IndexOf(_bar);
            List<BarBase> result = new List<BarBase>();
            for (int i = 1; i < _barList.Count; i++)
            {
                result.Add(_barList[(index + i) % _barList.Count]);
            }
            return result;
        }
        #endregion
    }
}
