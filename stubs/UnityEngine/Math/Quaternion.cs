// Stands in for UnityEngine.Quaternion: rotations as Unity computes them (degrees, left-handed,
// Euler angles applied Z, then X, then Y; eulerAngles read back in 0..360).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            axis = axis.normalized;
            if (axis.sqrMagnitude == 0f) return identity;
            double half = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        [Newtonsoft.Json.JsonIgnore] public Vector3 eulerAngles
        {
            get
            {
                // Rotation matrix entries of this quaternion.
                float r01 = 2f * (x * y - w * z), r02 = 2f * (x * z + w * y);
                float r10 = 2f * (x * y + w * z), r11 = 1f - 2f * (x * x + z * z), r12 = 2f * (y * z - w * x);
                float r00 = 1f - 2f * (y * y + z * z), r22 = 1f - 2f * (x * x + y * y);
                double ex, ey, ez;
                if (r12 <= -0.999999f)
                {
                    ex = Math.PI / 2; ey = Math.Atan2(r01, r00); ez = 0;
                }
                else if (r12 >= 0.999999f)
                {
                    ex = -Math.PI / 2; ey = Math.Atan2(-r01, r00); ez = 0;
                }
                else
                {
                    ex = Math.Asin(-r12); ey = Math.Atan2(r02, r22); ez = Math.Atan2(r10, r11);
                }
                return new Vector3(Positive(ex), Positive(ey), Positive(ez));
            }
        }

        /// <summary>
        /// Wraps strictly into 0..360, so -0.001 becomes 359.999. Unity instead leaves angles less
        /// than 0.0001 radian (about 0.0057 degrees) below 0 as they are, and turns angles within
        /// that margin of 360 into small negative values, so the two can differ near 0 and 360.
        /// </summary>
        static float Positive(double radians)
        {
            float deg = (float)(radians * (180.0 / Math.PI)) + 0f;
            if (deg < 0f) deg += 360f;
            return deg >= 360f ? deg - 360f : deg;
        }

        // The shortest rotation from one direction to the other; opposite directions turn half
        // a circle about the axis perpendicular to 'from' and to the coordinate axis nearest
        // perpendicular to it.
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized, to = toDirection.normalized;
            float dot = Vector3.Dot(from, to);
            if (dot < -1f + 1e-6f)
            {
                float ax = Math.Abs(from.x), ay = Math.Abs(from.y), az = Math.Abs(from.z);
                Vector3 pick = ax < ay ? (ax < az ? Vector3.right : Vector3.forward) : (ay < az ? Vector3.up : Vector3.forward);
                Vector3 axis = Vector3.Cross(pick, from).normalized;
                return new Quaternion(axis.x, axis.y, axis.z, 0f);
            }
            Vector3 c = Vector3.Cross(from, to);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + dot));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            Vector3 f = forward.normalized;
            // A zero forward vector gives identity silently here; Unity also returns identity but
            // logs "Look rotation viewing vector is zero".
            if (f.sqrMagnitude == 0f) return identity;
            Vector3 r = Vector3.Cross(Vector3.up, f).normalized;
            if (r.sqrMagnitude == 0f) return FromToRotation(Vector3.forward, f);
            Vector3 u = Vector3.Cross(f, r);
            return FromBasis(r, u, f);
        }

        // Quaternion of the rotation matrix whose columns are r, u, f.
        static Quaternion FromBasis(Vector3 r, Vector3 u, Vector3 f)
        {
            float trace = r.x + u.y + f.z;
            Quaternion q;
            if (trace > 0f)
            {
                float s = (float)Math.Sqrt(trace + 1f) * 2f;
                q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
            }
            else if (r.x > u.y && r.x > f.z)
            {
                float s = (float)Math.Sqrt(1f + r.x - u.y - f.z) * 2f;
                q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            else if (u.y > f.z)
            {
                float s = (float)Math.Sqrt(1f + u.y - r.x - f.z) * 2f;
                q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            else
            {
                float s = (float)Math.Sqrt(1f + f.z - r.x - u.y) * 2f;
                q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
            }
            return Normalize(q);
        }

        public static Quaternion Inverse(Quaternion rotation) => new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);

        static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return mag < Mathf.Epsilon ? identity : new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs) => new Quaternion(
            lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
            lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
            lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
            lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
            float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
            float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
            float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
            return new Vector3(
                (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
                (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
                (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
        }

        public override string ToString()
        {
            IFormatProvider p = CultureInfo.InvariantCulture.NumberFormat;
            return "(" + x.ToString("F1", p) + ", " + y.ToString("F1", p) + ", " + z.ToString("F1", p) + ", " + w.ToString("F1", p) + ")";
        }
    }
}
