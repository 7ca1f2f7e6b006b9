// Stands in for the vendored community Vector2d: a double-precision 2D vector (global namespace).
using System;
using System.Globalization;
using UnityEngine;

public struct Vector2d
{
    public const double kEpsilon = 1e-5;
    public double x, y;

    public Vector2d(double x, double y) { this.x = x; this.y = y; }
    public Vector2d(Vector2 v) { x = v.x; y = v.y; }

    public static Vector2d zero => new Vector2d(0d, 0d);

    [Newtonsoft.Json.JsonIgnore] public double magnitude => Math.Sqrt(x * x + y * y);

    [Newtonsoft.Json.JsonIgnore] public Vector2d normalized
    {
        get
        {
            double mag = magnitude;
            return mag > kEpsilon ? this / mag : zero;
        }
    }

    public static double Distance(Vector2d a, Vector2d b) => (a - b).magnitude;

    public static Vector2d operator +(Vector2d a, Vector2d b) => new Vector2d(a.x + b.x, a.y + b.y);
    public static Vector2d operator -(Vector2d a, Vector2d b) => new Vector2d(a.x - b.x, a.y - b.y);
    public static Vector2d operator -(Vector2d a) => new Vector2d(-a.x, -a.y);
    public static Vector2d operator *(Vector2d a, double d) => new Vector2d(a.x * d, a.y * d);
    public static Vector2d operator *(double d, Vector2d a) => new Vector2d(a.x * d, a.y * d);
    public static Vector2d operator /(Vector2d a, double d) => new Vector2d(a.x / d, a.y / d);

    public static implicit operator Vector2d(Vector2 v) => new Vector2d(v.x, v.y);
    public static implicit operator Vector2(Vector2d v) => new Vector2((float)v.x, (float)v.y);
    public static implicit operator Vector2d(Vector3d v) => new Vector2d(v.x, v.y);
    public static implicit operator Vector3d(Vector2d v) => new Vector3d(v.x, v.y, 0d);

    public string ToString(string format) =>
        "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", " + y.ToString(format, CultureInfo.InvariantCulture) + ")";
}
