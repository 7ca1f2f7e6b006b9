/*
 * Builds mesh data (vertices, triangle indices, UVs and normals) for a flat band. The band lies
 * between an outer outline and an inner outline offset inward by a fixed width, and is
 * triangulated with the inner outline as a hole. Callers set OutPtArray and LinePressType, call
 * CalVertices, then read the getters. CalVertices picks a single-sided build or a two-sided slab
 * build from the shared show mode. Only the TwoConcaveHull type produces output; any other type
 * leaves the arrays as they were.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Common;
using UnityEngine;
using Utils;


namespace Assets.Scripts.Comm
{
    public class LinePress
    {
        private Vector3[] _vertices;
        private int[] _triangles;
        private Vector2[] _uvs;
        private Vector3[] _normals;
        private GameObject attachObject;
        private Vector2[] _outPtArray;
        private List<Vector2> _inPtList;
        /// <summary>
        /// Only LinePressType.TwoConcaveHull makes either build method produce a mesh.
        /// </summary>
        private LinePressType linePressType;
        /// <summary>
        /// Offset distance handed to MathUtils.GetPtInList when deriving the inner outline from the
        /// outer one.
        /// </summary>
        private float linePressWidth;
        protected float zPos;
        protected float zLength;

        public LinePress()
        {
            // Slab thickness for the 3D build, whose two faces sit at plus and minus half of this
            // value on Z.
            this.zLength = VirtualCCHelper.zLength_Glass_LinePress;
            this.linePressWidth = VirtualCCHelper.width_Glass_LinePress;
        }

        public Vector3[] Vertices { get { return this._vertices; } }
        public int[] Triangles { get { return this._triangles; } }
        public Vector2[] UVS { get { return this._uvs; } }
        public Vector3[] Normals { get { return this._normals; } }
        public GameObject AttachObject { get { return this.attachObject; } set { this.attachObject = value; } }
        public Vector2[] OutPtArray { get { return this._outPtArray; } set { this._outPtArray = value; } }
        public List<Vector3> LinePressPtList { get; set; }
        public LinePressType LinePressType { get { return this.linePressType; } set { this.linePressType = value; } }
        public List<Vector2> InPtList { get { return this._inPtList; } set { this._inPtList = value; } }

        public void CalVertices()
        {
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
            {
                CalVertices2D();
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                CalVertices3D();
            }
            else
            {
                CalVertices2D();
            }
        }

        private void CalVertices2D()
        {
            if (this.linePressType == LinePressType.TwoConcaveHull)
            {
                List<Vector3> outPtList = new List<Vector3>();
                List<List<Vector3>> holeLists = new List<List<Vector3>>();
                CollectionUtils.ArrayAddToList(this._outPtArray, outPtList);
                // InPtList is recomputed here, so a value assigned through its setter is replaced.
                // The loops below index it with the outer point count, so it must hold at least
                // that many points.
                this._inPtList = MathUtils.GetPtInList(this._outPtArray.ToList(), this.linePressWidth);
                List<Vector3> tempholeList = new List<Vector3>();
                // Inner points are lifted to z = 0 so they can serve as the hole outline for
                // triangulation.
                this._inPtList.ForEach((item) => { tempholeList.Add(new Vector3(item.x, item.y, 0)); });
                holeLists.Add(tempholeList);
                List<GraphTraverse<Vector3>.Triangle> triangles = GraphUtils.GetAllTriangles(new List<List<Vector3>>() { outPtList }, holeLists);
                // The mesh is unindexed and each triangle gets its own three vertices. For
                // example, 10 triangles give 30 vertices, normals, UVs and indices.
                int verticesNum = triangles.Count * 3;
                this._normals = new Vector3[verticesNum];
                for (int i = 0; i < this._normals.Length; i++)
                {
                    // Every vertex of the flat mesh faces -Z.
                    this._normals[i] = new Vector3(0, 0, -1);
                }
                List<Vector3> verticesList = new List<Vector3>();
                triangles.ForEach((tri) =>
                {
                    verticesList.Add(tri.Q0.data);
                    verticesList.Add(tri.Q1.data);
                    verticesList.Add(tri.Q2.data);
                });
                this._vertices = verticesList.ToArray();
                this._uvs = new Vector2[verticesNum];
                this._triangles = new int[verticesNum];
                for (int i = 0; i < verticesNum; i++)
                {
                    this._triangles[i] = i;
                    // The UV is the vertex's x and y, since the implicit Vector3-to-Vector2
                    // conversion drops z.
                    this._uvs[i] = verticesList[i];
                }
                // For each outer point this adds a spoke: outer, inner, back to outer. It then
                // repeats the first outer point to close the outer loop, walks the inner loop, and
                // closes it the same way. With 4 outer points that gives 12 + 1 + 4 + 1 = 18
                // entries.
                this.LinePressPtList = new List<Vector3>();
                var outCount = this._outPtArray.Count();
                for (int i = 0; i < outCount; i++)
                {
                    LinePressPtList.Add(this._outPtArray[i]);
                    LinePressPtList.Add(this._inPtList[i]);
                    LinePressPtList.Add(this._outPtArray[i]);
                }
                LinePressPtList.Add(this._outPtArray[0]);
                for (int i = 0; i < outCount; i++)
                {
                    LinePressPtList.Add(this._inPtList[i]);
                }
                LinePressPtList.Add(this._inPtList[0]);
            }
        }

        private void CalVertices3D()
        {
            if (this.linePressType == LinePressType.TwoConcaveHull)
            {
                List<Vector3> outPtList = new List<Vector3>();
                List<List<Vector3>> holeLists = new List<List<Vector3>>();
                CollectionUtils.ArrayAddToList(this._outPtArray, outPtList);
                this._inPtList = MathUtils.GetPtInList(this._outPtArray.ToList(), this.linePressWidth);
                List<Vector3> tempholeList = new List<Vector3>();
                this._inPtList.ForEach((item) => { tempholeList.Add(new Vector3(item.x, item.y, 0)); });
                holeLists.Add(tempholeList);
                List<GraphTraverse<Vector3>.Triangle> triangles = GraphUtils.GetAllTriangles(new List<List<Vector3>>() { outPtList }, holeLists);
                int verticesNum = triangles.Count * 3;
                // The first half of the normals belongs to the back copy at -Z, and the second
                // half to the front copy at +Z.
                this._normals = new Vector3[verticesNum * 2];
                for (int i = 0; i < verticesNum; i++)
                {
                    this._normals[i] = new Vector3(0, 0, -1);
                }
                for (int i = 0; i < verticesNum; i++)
                {
                    this._normals[verticesNum + i] = new Vector3(0, 0, 1);
                }
                List<Vector3> verticesList = new List<Vector3>();
                triangles.ForEach((tri) =>
                {
                    verticesList.Add(new Vector3(tri.Q0.data.x, tri.Q0.data.y, -0.5f * zLength));
                    verticesList.Add(new Vector3(tri.Q1.data.x, tri.Q1.data.y, -0.5f * zLength));
                    verticesList.Add(new Vector3(tri.Q2.data.x, tri.Q2.data.y, -0.5f * zLength));
                });
                triangles.ForEach((tri) =>
                {
                    verticesList.Add(new Vector3(tri.Q0.data.x, tri.Q0.data.y, 0.5f * zLength));
                    // Q1 and Q2 are swapped to reverse the winding, so this copy's faces point the
                    // opposite way from the -Z copy.
                    verticesList.Add(new Vector3(tri.Q2.data.x, tri.Q2.data.y, 0.5f * zLength));
                    verticesList.Add(new Vector3(tri.Q1.data.x, tri.Q1.data.y, 0.5f * zLength));
                });
                this._vertices = verticesList.ToArray();
                this._uvs = new Vector2[verticesNum * 2];
                this._triangles = new int[verticesNum * 2];
                // Indices run 0 to 2·verticesNum−1 in order, so 10 triangles yield 60 indices
                // covering both faces.
                for (int i = 0; i < verticesNum * 2; i++)
                {
                    this._triangles[i] = i;
                    this._uvs[i] = verticesList[i];
                }
                // The 3D build produces no outline sequence, so readers of LinePressPtList must
                // handle null.
                this.LinePressPtList = null;
            }
        }

    }

}
