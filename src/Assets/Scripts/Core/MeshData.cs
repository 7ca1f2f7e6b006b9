/*
 * Four public lists, each created empty with the object, that callers fill directly; the class
 * holds no logic and checks nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// 网格数据：顶点、纹理坐标、法线和三角形索引，逐步追加后再生成 Mesh
    /// </summary>
    public class MeshData
    {
        public List<Vector3> vertices = new List<Vector3>();
        public List<Vector2> texCoords = new List<Vector2>();
        public List<Vector3> normals = new List<Vector3>();
        public List<int> triangles = new List<int>();
    }
}
