// Stands in for the vendored community Vector3d: a double-precision 3D vector (global namespace).
using System;
using UnityEngine;

public struct Vector3d
{
    public double x, y, z;

    public Vector3d(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }
    public Vector3d(double x, double y) { this.x = x; this.y = y; z = 0d; }
    public Vector3d(Vector3 v) { x = v.x; y = v.y; z = v.z; }

    public static Vector3d zero => new Vector3d(0d, 0d, 0d);
    public static Vector3d forward => new Vector3d(0d, 0d, 1d);
    public static Vector3d back => new Vector3d(0d, 0d, -1d);

    public static double Distance(Vector3d a, Vector3d b) => Math.Sqrt(Dot(a - b, a - b));
    public static double Dot(Vector3d lhs, Vector3d rhs) => lhs.x * rhs.x + lhs.y * rhs.y + lhs.z * rhs.z;

    public static Vector3d Cross(Vector3d lhs, Vector3d rhs) =>
        new Vector3d(lhs.y * rhs.z - lhs.z * rhs.y, lhs.z * rhs.x - lhs.x * rhs.z, lhs.x * rhs.y - lhs.y * rhs.x);

    public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.x - b.x, a.y - b.y, a.z - b.z);
    // A planar point minus a spatial one keeps the depth (the plain conversions would make it ambiguous).
    public static Vector3d operator -(Vector2d a, Vector3d b) => new Vector3d(a.x - b.x, a.y - b.y, -b.z);

    public static implicit operator Vector3d(Vector3 v) => new Vector3d(v.x, v.y, v.z);
    public static implicit operator Vector3(Vector3d v) => new Vector3((float)v.x, (float)v.y, (float)v.z);
}
