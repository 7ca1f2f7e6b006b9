using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// A point in double precision. Move returns a new point and leaves this one unchanged.
    /// </summary>
    public struct UnitPoint
    {
        private double x;
        private double y;

        public UnitPoint(double _x, double _y)
        {
            x = _x;
            y = _y;
        }
        public UnitPoint(Vector2 _pt) : this(_pt.x, _pt.y) { }
        public UnitPoint(Vector2d _pt) : this(_pt.x, _pt.y) { }

        public double X
        {
            get { return x; }
        }
        public double Y
        {
            get { return y; }
        }
        /// <summary>
        /// The point shifted by _offset, e.g. (1,2) moved by Normal * 0.5 with Normal (0,1) gives
        /// (1,2.5).
        /// </summary>
        public UnitPoint Move(Vector2d _offset)
        {
            return new UnitPoint(x + _offset.x, y + _offset.y);
        }
        public Vector2d ToVector2d()
        {
            return new Vector2d(x, y);
        }
        public Vector2 ToVector2()
        {
            return new Vector2((float)x, (float)y);
        }
        /// <summary>
        /// Lets new Vector2d(unitPoint) and Vector2 parameters take a point directly.
        /// </summary>
        public static implicit operator Vector2(UnitPoint _pt)
        {
            return _pt.ToVector2();
        }
    }
}
