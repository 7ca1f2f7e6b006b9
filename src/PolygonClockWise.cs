/*
 * Classifies polygon vertex lists. Three methods report winding as a ClockDirection: one from
 * summed turning angles about a given normal, one from the area vector compared with that normal,
 * and one from the shoelace sum in the xy plane, with an option for a downward y axis. The fourth
 * reports convex or concave from the signs of corner cross products. All are static and keep no
 * state, and each returns None for null input or fewer than three points.
 */
using System;
using System.Collections.Generic;
using Beetle.Sweep;
using UnityEngine;
using Poly2Tri;
using Assets.Scripts.常用工具.扩展;
using U3DExtension;

public class PolygonClockWise {
    public PolygonClockWise() {

    }
    /// <summary>
    /// Sums the signed turn at each corner: angles under 180 add the angle, over 180 add the angle
    /// minus 360, and exactly 180 adds nothing. A zero total returns None.
    /// </summary>
    public static ClockDirection CalPoly3dDirection(List<Vector3> points, Vector3 normal)
    {
        if (points == null || points.Count < 3) return ClockDirection.None;

        double clockwise = 0;

        int polyPointCount = points.Count;
        for (int i = 0; i < polyPointCount; i++)
        {
            // The corner at points[j] is measured between the incoming edge i→j and the outgoing
            // edge j→k, with indices wrapping so the last corners reuse the first points.
            int j = (i + 1) % polyPointCount;
            int k = ((i + 2) % polyPointCount);
            Vector3 AB = points[j] - points[i];
            Vector3 BC = points[k] - points[j];
            var angle = Vector3Extension. SignedAngleBetween(AB, BC, normal);

            if (angle < 180)
            {
                //凸
                clockwise += angle;
            }
            else if (angle > 180)
            {
                //凹
                clockwise += angle - 360;
            }
        }

        // A positive total maps to Clockwise and a negative one to Counterclockwise, under the
        // sign convention of SignedAngleBetween about the given normal.
        if (clockwise >0)
        { 
            return ClockDirection.Clockwise;
        }
        if (clockwise < 0)
        {
            return ClockDirection.Counterclockwise;
        }
        return ClockDirection.None;
    }


    public static ClockDirection CalPoly3dDirectionNew(List<Vector3> points, Vector3 normal)
    {
        
        // Decides from the polygon's area vector (sum of vertex cross products), checked against
        // the given normal. If all points are collinear the dot is 0, which yields Counterclockwise.
        if (points == null || points.Count < 3) return ClockDirection.None;

        // Summing Cross(p[i], p[i+1]) around the closed ring gives twice the polygon's vector
        // area, independent of the origin, so its direction shows the winding.
        Vector3 areaNormal = Vector3.zero;
        for (int i = 0; i < points.Count; i++)
            areaNormal += Vector3.Cross(points[i], points[(i + 1) % points.Count]);
        if (Vector3.Dot(normal, areaNormal) > 0)
        {
            return ClockDirection.Clockwise;
        }
        return ClockDirection.Counterclockwise;
    }


    public static ClockDirection CalculateClockDirection(List<UnityEngine.Vector3> points,bool isYAxixToDown)
    {
       
        if (points == null || points.Count < 3) return ClockDirection.None;

        double clockwiseCnt = 0;

        int polyPointCount = points.Count;
        // yPolar = -1 negates every y, which flips the sign of each term and so swaps Clockwise
        // and Counterclockwise for y-down coordinates.
        int yPolar = isYAxixToDown ? -1 : 1;
        for (int i = 0; i < polyPointCount; i++)
        {
            int j = (i + 1) % polyPointCount;

            // Shoelace term of edge i->j, with z ignored. A positive total means counterclockwise.
            // Example: square (0,0), (1,0), (1,1), (0,1) sums to +2, so
            // Counterclockwise.
            double res = points[i].x * points[j].y * yPolar - points[j].x * points[i].y * yPolar;
            clockwiseCnt += res;
        }

        if (clockwiseCnt > 0)
        {
            return ClockDirection.Counterclockwise;
        }
        if (clockwiseCnt < 0)
        {
            return ClockDirection.Clockwise;
        }
        return ClockDirection.None;
    }

    public static GardaroPolygonType CalculatePolygonType(List<Vector3> points, bool isYAxixToDown)
    {
        if (points == null || points.Count < 3) return GardaroPolygonType.None;

        // Bit 1 records a negative turn and bit 2 a positive one; once both are set, the corners
        // turn both ways and the loop stops early.
        int convexFlag = 0;

        int polyPointCount = points.Count;
        // Negating y negates every res, which only swaps the two bits, so the result is the same
        // for either isYAxixToDown value.
        int yPolar = isYAxixToDown ? -1 : 1;
        for (int i = 0; i < polyPointCount; i++)
        {
            int j = (i + 1) % polyPointCount;
            int k = (i + 2) % polyPointCount;

            // z of the cross product of edges i→j and j→k, the turn at points[j], zero when the
            // corner is collinear; e.g. square (0,0), (1,0), (1,1), (0,1) gives +1 at every
            // corner, so only bit 2 is set and the result is Convex.
            double res = (points[j].x - points[i].x) * (points[k].y * yPolar - points[j].y * yPolar);
            res -= (points[j].y * yPolar - points[i].y * yPolar) * (points[k].x - points[j].x);
            if (res < 0)
            {
                convexFlag |= 1;
            }
            else if (res > 0)
            {
                convexFlag |= 2;
            }

            if (convexFlag == 3)
            {
                return GardaroPolygonType.Concave;
            }
        }

        // The flag stays 0 only when every corner is collinear, which gives None.
        return convexFlag != 0 ? GardaroPolygonType.Convex : GardaroPolygonType.None;
    }
}
