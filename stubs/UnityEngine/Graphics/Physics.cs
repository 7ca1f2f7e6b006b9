// Stands in for UnityEngine.Physics, Collider and MeshCollider: Raycast tests the ray against the
// front faces of the mesh colliders of active objects, in world space.
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class MeshCollider : Collider
    {
        Mesh m_Mesh;
        bool m_MeshSet;

        // Unless set, the mesh of the object's MeshFilter, as Unity assigns on adding the collider.
        public Mesh sharedMesh
        {
            get
            {
                if (!m_MeshSet)
                {
                    m_Mesh = gameObject.Held<MeshFilter>()?.sharedMesh;
                    m_MeshSet = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_MeshSet = true; }
        }

        // Distance along the ray to the nearest hit, or null.
        internal float? Raycast(Ray ray)
        {
            Mesh mesh = sharedMesh;
            if (mesh == null) return null;
            // The mesh's current vertices are read on every cast here, whereas Unity bakes the
            // collider when its mesh is assigned, so later vertex edits reach Unity's raycasts
            // only after the mesh is reassigned.
            Vector3[] v = mesh.vertices;
            int[] tri = mesh.triangles;
            Transform t = transform;
            var world = new Vector3[v.Length];
            for (int i = 0; i < v.Length; i++) world[i] = t.TransformPoint(v[i]);
            float? best = null;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                float? d = RayTriangle(ray, world[tri[i]], world[tri[i + 1]], world[tri[i + 2]]);
                if (d.HasValue && (!best.HasValue || d.Value < best.Value)) best = d;
            }
            return best;
        }

        // Möller-Trumbore; a triangle is hit only from its front (clockwise) side.
        static float? RayTriangle(Ray ray, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 e1 = b - a, e2 = c - a;
            if (Vector3.Dot(ray.direction, Vector3.Cross(e1, e2)) >= 0f) return null;
            Vector3 p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Math.Abs(det) < 1e-12f) return null;
            float inv = 1f / det;
            Vector3 s = ray.origin - a;
            float u = Vector3.Dot(s, p) * inv;
            if (u < 0f || u > 1f) return null;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(ray.direction, q) * inv;
            if (w < 0f || u + w > 1f) return null;
            float d = Vector3.Dot(e2, q) * inv;
            return d >= 0f ? d : null;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float best = float.PositiveInfinity;
            // Only mesh colliders are tested in this stub; Unity's Physics.Raycast also hits box,
            // sphere, capsule and other collider shapes.
            foreach (var collider in Object.FindObjectsOfType<MeshCollider>())
            {
                if (!collider.enabled) continue;
                float? d = collider.Raycast(ray);
                if (d.HasValue && d.Value < best)
                {
                    best = d.Value;
                    hitInfo = new RaycastHit { point = ray.GetPoint(d.Value), collider = collider };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
