/*
 * Builds the mesh for a glass pane whose outline is all of its path point lists joined in order,
 * placed around the hole center of its point list. Cal fills vertices, normals, UVs and triangles
 * as one flat face with normals along -z. In 3D show mode it replaces these with a front face and
 * a reversed back face, split along z into a thin slab. The constructor stores the bars, points
 * and frame, builds an AnyLinePress from them and then runs Cal; ReCal refreshes the base drawing
 * and that line press.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class AnyGlass : GALSARENDrawBase
    {
        double zPos;
        protected AnyLinePress anyLinePressGroup;
        protected List<BarBase> barList;
        protected List<Vector2d> ptList;
        protected List<List<Vector2d>> ptPathListGroup;
        protected List<Vector2d> ptTotalPathList;
        /// <summary>
        /// Half the slab thickness: by default the faces sit 0.03 either side of zPos, so the pane
        /// is 0.06 thick.
        /// </summary>
        double halfZLength = 0.03;
        public AnyGlass(List<BarBase> _barGroup, List<Vector2d> _ptGroup, List<List<Vector2d>> _ptPathGroup, FrameBase _frm)
        {
            this.typeName = this.GetType().Name;
            this.DrawQuationType = QuationType.Glass;
            this.barList = _barGroup;
            this.ptList = _ptGroup;
            this.ptPathListGroup = _ptPathGroup;
            this.ownFrame = _frm;
            this.ptTotalPathList = new List<Vector2d>();
            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x =>
                {
                    ptTotalPathList.Add(x);
                });
            });
            anyLinePressGroup = new AnyLinePress(barList, ptList, _frm);
            Cal();
        }

        public AnyLinePress AnyLinePressGroup
        {
            get { return anyLinePressGroup; }
            set { anyLinePressGroup = value; }
        }

        public double HalfZLength
        {
            get { return halfZLength; }
            set { halfZLength = value; }
        }

        /// <summary>
        /// Area of the axis-aligned bounding box, not of the outline polygon: points (0,0), (2,0),
        /// (0,1) give 2 * 1 = 2. Min and Max throw on an empty point list.
        /// </summary>
        public double Area
        {
            get
            {
                double minX = ptTotalPathList.Min(item => item.x);
                double minY = ptTotalPathList.Min(item => item.y);
                double maxX = ptTotalPathList.Max(item => item.x);
                double maxY = ptTotalPathList.Max(item => item.y);
                return (maxX - minX) * (maxY - minY);
            }
        }

        public override void Cal()
        {
            // The list is cleared before refilling so that repeated Cal calls do not stack
            // duplicate outline points.
            ptTotalPathList.Clear();
            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x =>
                {
                    ptTotalPathList.Add(x);
                });
            });
            var pathList = this.ptTotalPathList;
            // The center comes from ptList, not from the path points that become the vertices.
            this.centerPt = VirtualSunHouseHelper.GetHoleCenter(ptList);
            var dPtList = VirtualSunHouseHelper.TransVectorList2To3(pathList, this.centerPt);
            this.vertices = dPtList.ToArray();
            this.normals = new Vector3d[dPtList.Count];
            for (int i = 0; i < this.normals.Length; i++)
            {
                this.normals[i] = new Vector3d(0, 0, -1);
            }
            this.uvs = new Vector2d[dPtList.Count];
            var dVertices = vertices.ToList();
            var vertexIndexs = new List<int>();
            var uvs = new List<Vector2d>();
            for (var k = 0; k < this.vertices.Length; k++)
            {
                vertexIndexs.Add(k);
                // UVs reuse the vertex x and y directly, so texture coordinates follow the mesh's
                // own units.
                uvs.Add(new Vector2d(vertices[k].x, vertices[k].y));
            }
            this.uvs = uvs.ToArray();
            var vertexIndex = CCMathHelper.WidelyTriangleIndex(dVertices, vertexIndexs);
            this.triangles = vertexIndex.ToArray();
            #region 3D效果
            // Outside 3D mode the single flat face built above is the final mesh.
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // These are copies, so the flat arrays stay intact while the front face gets its
                // new z values.
                Vector3d[] beforeVertices = (Vector3d[])vertices.Clone();
                int[] beforeTriangles = (int[])triangles.Clone();
                Vector3d[] beforeNormals = new Vector3d[beforeVertices.Length];
                Vector2d[] beforeUVs = new Vector2d[beforeVertices.Length];
                for (int i = 0; i < beforeVertices.Length; i++)
                {
                    beforeUVs[i] = new Vector2d(beforeVertices[i].x, beforeVertices[i].y);
                    beforeNormals[i] = Vector3d.back;
                    beforeVertices[i] = new Vector3d(beforeVertices[i].x, beforeVertices[i].y, zPos - halfZLength);
                }

                var backVertices = vertices.ToList();
                // Reversing the vertex order before triangulating gives the back face the opposite
                // ordering to the front face.
                backVertices.Reverse();
                var backdVertices = backVertices.ToArray();

                var backvertexIndexs = new List<int>();
                for (var k = 0; k < backdVertices.Length; k++)
                {
                    backvertexIndexs.Add(k);
                }

                this.uvs = uvs.ToArray();
                var backvertexIndex = CCMathHelper.WidelyTriangleIndex(backdVertices.ToList(), backvertexIndexs);
                var backtriangles = backvertexIndex.ToArray();

                // The back vertices are appended after the front ones, so their indices shift by
                // the front count: with 4 front vertices, back index 0 becomes 4.
                int offset = beforeVertices.Length;
                for (int i = 0; i < backtriangles.Length; i++)
                {
                    backtriangles[i] = backtriangles[i] + offset;
                }

                Vector3d[] backNormals = new Vector3d[backdVertices.Length];
                Vector2d[] backUVs = new Vector2d[backdVertices.Length];
                for (int i = 0; i < backdVertices.Length; i++)
                {
                    backUVs[i] = new Vector2d(backdVertices[i].x, backdVertices[i].y);
                    backNormals[i] = Vector3d.forward;
                    backdVertices[i] = new Vector3d(backdVertices[i].x, backdVertices[i].y, zPos + halfZLength);
                }
                vertices = beforeVertices.Concat(backdVertices).ToArray();
                triangles = beforeTriangles.Concat(backtriangles).ToArray();
                normals = beforeNormals.Concat(backNormals).ToArray();
                this.uvs = beforeUVs.Concat(backUVs).ToArray();
            }
            #endregion

        }
        /// <summary>
        /// The base refresh runs before the line press refresh.
        /// </summary>
        public override void ReCal()
        {
            base.ReCal();
            this.anyLinePressGroup.ReCal();
        }
    }
}
