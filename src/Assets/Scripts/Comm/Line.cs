using System;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// The infinite straight line through two points, directed from P1 to P2. Normal points to the
    /// left of that direction, so for a frame outline listed clockwise it points outwards: the line
    /// (0,0)-(1,0) has Normal (0,1).
    /// </summary>
    public class Line
    {
        private UnitPoint p1;
        private UnitPoint p2;

        public Line(UnitPoint _p1, UnitPoint _p2)
        {
            p1 = _p1;
            p2 = _p2;
        }
        public Line(Vector2 _p1, Vector2 _p2) : this(new UnitPoint(_p1), new UnitPoint(_p2)) { }
        public Line(Vector2d _p1, Vector2d _p2) : this(new UnitPoint(_p1), new UnitPoint(_p2)) { }

        public UnitPoint P1
        {
            get { return p1; }
        }
        public UnitPoint P2
        {
            get { return p2; }
        }
        /// <summary>
        /// Unit direction from P1 to P2; zero when both points coincide.
        /// </summary>
        private Vector2d Direction
        {
            get { return (p2.ToVector2d() - p1.ToVector2d()).normalized; }
        }
        /// <summary>
        /// 法线: the direction turned 90 degrees counter-clockwise, of length 1.
        /// </summary>
        public Vector2d Normal
        {
            get
            {
                Vector2d dir = Direction;
                return new Vector2d(-dir.y, dir.x);
            }
        }
        /// <summary>
        /// 投影点: the foot of the perpendicular from _pt, e.g. (2,3) on the line (0,0)-(1,0) gives
        /// (2,0).
        /// </summary>
        public UnitPoint GetProjectction(UnitPoint _pt)
        {
            Vector2d dir = Direction;
            Vector2d start = p1.ToVector2d();
            double t = Dot(_pt.ToVector2d() - start, dir);
            return new UnitPoint(start + dir * t);
        }
        /// <summary>
        /// Signed distance, positive on the Normal side: (2,3) to the line (0,0)-(1,0) is 3, and
        /// (2,-3) is -3.
        /// </summary>
        public double DistanceTo(UnitPoint _pt)
        {
            return Dot(_pt.ToVector2d() - p1.ToVector2d(), Normal);
        }
        public double AbsDistanceTo(UnitPoint _pt)
        {
            return Math.Abs(DistanceTo(_pt));
        }
        private static double Dot(Vector2d _a, Vector2d _b)
        {
            return _a.x * _b.x + _a.y * _b.y;
        }
    }
}
