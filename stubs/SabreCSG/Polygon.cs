// Stands in for SabreCSG's polygon types as this project's copy has them: a polygon of vertices
// whose normals can be set from its plane.
using UnityEngine;

namespace Sabresaurus.SabreCSG
{
    public interface IDeepCopyable<T> { }

    public class Vertex
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 UV;

        public Vertex(Vector3 position, Vector3 normal, Vector2 uv)
        {
            Position = position;
            Normal = normal;
            UV = uv;
        }
    }

    public class Polygon
    {
        public Vertex[] Vertices;

        public Polygon(Vertex[] vertices, Material material, bool excludeFromFinal, bool userExcludeFromFinal, int uniqueIndex)
        {
            Vertices = vertices;
        }

        /// <summary>
        /// Gives every vertex the plane normal (Newell's method, so collinear corners do no harm).
        /// </summary>
        public void SetPlaneNormalsForVerteices()
        {
            Vector3 normal = Vector3.zero;
            for (int i = 0; i < Vertices.Length; i++)
            {
                Vector3 a = Vertices[i].Position;
                Vector3 b = Vertices[(i + 1) % Vertices.Length].Position;
                normal.x += (a.y - b.y) * (a.z + b.z);
                normal.y += (a.z - b.z) * (a.x + b.x);
                normal.z += (a.x - b.x) * (a.y + b.y);
            }
            normal = normal.normalized;
            foreach (var vertex in Vertices)
                vertex.Normal = normal;
        }
    }
}
