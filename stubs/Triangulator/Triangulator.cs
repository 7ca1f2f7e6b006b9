// Stands in for Triangulator (the Unity-wiki script): ear clipping of a simple polygon given as 2D
// points, either winding; the triangles come out clockwise, the side Unity shows.
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
    readonly Vector2[] points;

    public Triangulator(Vector2[] points)
    {
        this.points = points;
    }

    /// <summary>
    /// Indices into the points, three a triangle. A degenerate rest is left out.
    /// </summary>
    public int[] Triangulate()
    {
        var triangles = new List<int>();
        float area = 0;
        for (int i = 0; i < points.Length; i++)
            area += Cross(points[i], points[(i + 1) % points.Length]);
        // The corners left, counter-clockwise.
        var corners = new List<int>();
        for (int i = 0; i < points.Length; i++)
            corners.Add(area > 0 ? i : points.Length - 1 - i);
        while (corners.Count > 2)
        {
            int n = corners.Count, ear = 0;
            while (ear < n && !IsEar(corners, corners[(ear + n - 1) % n], corners[ear], corners[(ear + 1) % n]))
                ear++;
            if (ear == n)
                break;
            triangles.Add(corners[(ear + n - 1) % n]);
            triangles.Add(corners[(ear + 1) % n]);
            triangles.Add(corners[ear]);
            corners.RemoveAt(ear);
        }
        return triangles.ToArray();
    }

    /// <summary>
    /// a, b, c turn left and no other corner lies in the triangle.
    /// </summary>
    bool IsEar(List<int> corners, int ia, int ib, int ic)
    {
        Vector2 a = points[ia], b = points[ib], c = points[ic];
        if (Cross(b - a, c - a) <= 0)
            return false;
        foreach (int corner in corners)
        {
            if (corner == ia || corner == ib || corner == ic)
                continue;
            Vector2 p = points[corner];
            if (Cross(b - a, p - a) >= 0 && Cross(c - b, p - b) >= 0 && Cross(a - c, p - c) >= 0)
                return false;
        }
        return true;
    }

    static float Cross(Vector2 u, Vector2 v) => u.x * v.y - u.y * v.x;
}
