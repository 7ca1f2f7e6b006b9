// Stands in for UnityEngine.Bounds: an axis-aligned box given by center and extents.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Vector3 size => extents * 2f;

        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = center - extents, hi = center + extents;
            lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
            hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
            extents = (hi - lo) * 0.5f;
            center = lo + extents;
        }
    }
}
