// Stands in for UnityEngine.Mesh: vertex, normal, uv and triangle arrays (copied in and out, as in
// Unity), split into submeshes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        [NonSerialized] internal MeshFilter owner;   // the filter whose own copy this is

        public Mesh() { }

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = Copy(value); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Copy(value); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = Copy(value); }

        // All submeshes' triangles in a row; setting them makes a single submesh.
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (var sub in m_SubMeshes) all.AddRange(sub);
                return all.ToArray();
            }
            set => m_SubMeshes = new List<int[]> { Copy(value) };
        }

        public int subMeshCount
        {
            get => m_SubMeshes.Count;
            set
            {
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                if (value < m_SubMeshes.Count) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            if (submesh < 0 || submesh >= m_SubMeshes.Count) throw new IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
            return (int[])m_SubMeshes[submesh].Clone();
        }

        static T[] Copy<T>(T[] value) => value == null ? new T[0] : (T[])value.Clone();

        // The copy MeshFilter.mesh hands out in place of a shared mesh.
        internal Mesh Duplicate(string copyName)
        {
            var copy = (Mesh)MemberwiseClone();
            copy.m_SubMeshes = new List<int[]>(m_SubMeshes);
            copy.name = copyName;
            return copy;
        }
    }
}
