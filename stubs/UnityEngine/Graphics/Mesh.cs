// Stands in for UnityEngine.Mesh: vertex, normal, uv and triangle arrays (copied in and out, as in
// Unity), in one submesh (nothing here sets more).
using System;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        int[] m_Triangles = new int[0];
        [NonSerialized] internal MeshFilter owner;   // the filter whose own copy this is

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = Copy(value); }
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Copy(value); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = Copy(value); }
        public int[] triangles { get => (int[])m_Triangles.Clone(); set => m_Triangles = Copy(value); }

        public int subMeshCount => 1;

        public int[] GetTriangles(int submesh) => triangles;

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_UV = new Vector2[0];
            m_Triangles = new int[0];
        }

        static T[] Copy<T>(T[] value) => value == null ? new T[0] : (T[])value.Clone();

        // The copy MeshFilter.mesh hands out in place of a shared mesh (the arrays are never
        // changed in place, so the copy may share them).
        internal Mesh Duplicate(string copyName)
        {
            var copy = (Mesh)MemberwiseClone();
            copy.name = copyName;
            return copy;
        }
    }
}
