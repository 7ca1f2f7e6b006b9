/*
 * Models a circle as a Vector2d center and a double radius, with equality that tolerates small
 * differences. The == operator treats two circles as equal when their centers lie closer than
 * VirtualSunHouseHelper.FloatEpsilon and their radii differ by less than that same bound; != and
 * Equals both route through it.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 圆的数据结构
    /// </summary>
    public class Circle
    {
        Vector2d pt;//点
        double r;//半径

        public Circle(Vector2d _center, double R)
        {
            this.pt = _center;
            this.r = R;
        }

        public Circle(double x, double y, double R)
        {
            this.pt = new Vector2d(x,y);
            this.r = R;
        }

        public Vector2d Pt
        {
            get { return pt; }
            set { pt = value; }
        }

        public double R
        {
            get { return r; }
            set { r = value; }
        }

     
        public static bool operator != (Circle left,Circle right)
        {
          
           return !(left ==right);
        }


        public static bool operator == (Circle left, Circle right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }

            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }

            // The centers are cast to float Vector2 before measuring, so the distance test runs at
            // float precision; the equality is not transitive, since A can match B and B match C
            // while A and C lie further apart than the bound.
            if (Vector2.Distance((Vector2)left.pt, (Vector2)right.pt) < VirtualSunHouseHelper.FloatEpsilon 
                && (Math.Abs(left.r - right.r) < VirtualSunHouseHelper.FloatEpsilon))
            {
                return true;
            }

            return false;
        }


        public override bool Equals(object obj)
        {
            if (obj is Circle)
            {
                return this == (Circle)obj;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Equality is tolerance-based, so no field-derived hash can agree with it for every
            // pair of equal circles; a constant keeps hashed collections consistent.
            return 0;
        }
    }
}
