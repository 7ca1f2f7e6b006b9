using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public static class CsgModelUtil
    {
        /// <summary>
        /// Sweeps a closed 2D profile along a path and puts the mesh on _target. _extPoints gives
        /// the profile's placement: [0] offset from each path point, [1] the world direction of
        /// the profile's x, [2] that of its y, and [3] the side the faces look to; when the
        /// profile axes turn the other way round [3] the winding is reversed. The material is set
        /// on the target's renderer.
        /// </summary>
        public static void CreateModel(List<Vector3> _path, List<Vector2> _profile, List<Vector3> _extPoints, Material _material, GameObject _target)
        {
            List<Vector3> vertices = new List<Vector3>();
            List<int> triangles = new List<int>();
            bool reverse = Vector3.Dot(Vector3.Cross(_extPoints[1], _extPoints[2]), _extPoints[3]) < 0;
            int count = _profile.Count;
            for (int i = 0; i < _path.Count; i++)
            {
                foreach (Vector2 pt in _profile)
                {
                    vertices.Add(_path[i] + _extPoints[0] + _extPoints[1] * pt.x + _extPoints[2] * pt.y);
                }
            }
            // One quad per profile edge and path segment, between the profile copies at both ends.
            for (int i = 0; i + 1 < _path.Count; i++)
            {
                for (int k = 0; k < count; k++)
                {
                    int a = i * count + k;
                    int b = i * count + (k + 1) % count;
                    int c = a + count;
                    int d = b + count;
                    triangles.AddRange(reverse ? new[] { a, d, b, a, c, d } : new[] { a, b, d, a, d, c });
                }
            }
            Mesh mesh = new Mesh();
            mesh.vertices = vertices.ToArray();
            mesh.triangles = triangles.ToArray();
            _target.GetComponent<MeshFilter>().mesh = mesh;
            _target.GetComponent<MeshRenderer>().material = _material;
        }
    }
}
