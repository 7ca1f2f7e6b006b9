/*
 * Builds a flat mesh from the outline paths of a shape and, in 3D mode, turns it into a two-sided
 * slab. The constructor flattens all paths into one point list and creates an AnyLinePress from
 * the same bars and corner points, then calls Cal. Cal places the vertices relative to the hole
 * center of the corner points, triangulates them with CCMathHelper.WidelyTriangleIndex, and uses
 * the plain x,y coordinates as UVs. In 3D mode the back face sits at zPos - halfZLength and a
 * reversed front face at zPos + halfZLength, and the two are joined. ReCal runs the base
 * recalculation and then the press lines.
 */
#pragma warning disable CS0114

using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Manage;
using UnityEngine;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 创建任意bar造型的三角屋顶
    /// </summary>
    public class AnyTriRoof : GALSARENDrawBase
    {
        private double zPos = 0f;
        /// <summary>
        /// 压缝
        /// </summary>
        protected AnyLinePress anyLinePressGroup;
        /// <summary>
        /// 框架Bar边
        /// </summary>
        protected List<BarBase> barList;
        /// <summary>
        /// 外部线点
        /// </summary>
        protected List<Vector2d> ptList;
        /// <summary>
        /// 外部线路径
        /// </summary>
        protected List<List<Vector2d>> ptPathListGroup;
        /// <summary>
        /// 外部线路径所有点
        /// </summary>
        protected List<Vector2d> ptTotalPathList;
        /// <summary>
        /// 玻璃厚度
        /// </summary>
        private double halfZLength = 0.03f;

        /// <summary>
        /// 任意造型屋顶Mesh构造函数
        /// </summary>
        /// <param name="_barGroup">造型子集边组</param>
        /// <param name="_ptGroup">造型子集点组</param>
        /// <param name="_ptPathGroup">造型子集路径组</param>
        /// <param name="_frm">框架基座</param>
        public AnyTriRoof(List<BarBase> _barGroup, List<Vector2d> _ptGroup, List<List<Vector2d>> _ptPathGroup, FrameBase _frm)
        {
            this.barList = _barGroup;
            this.ptList = _ptGroup;
            this.ptPathListGroup = _ptPathGroup;
            this.ownFrame = _frm;
            // This list is filled here and rebuilt from ptPathListGroup on every Cal.
            ptTotalPathList = new List<Vector2d>();
            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x => { ptTotalPathList.Add(x); });
            });
            // The press lines are built from the corner points and bars, not from the path points,
            // before the mesh is calculated.
            anyLinePressGroup = new AnyLinePress(barList, ptList, _frm);
            Cal();
        }
        /// <summary>
        /// 压线组
        /// </summary>
        public AnyLinePress AnyLinePressGroup { get => anyLinePressGroup; set => anyLinePressGroup = value; }

        public override void Cal()
        {
            // Clearing first keeps the points from being added twice, since the constructor has
            // already filled the list.
            this.ptTotalPathList.Clear();
            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x => { ptTotalPathList.Add(x); });
            });
            List<Vector2d> _tptPathGroup = ptTotalPathList;
            //得到中心点
            centerPt = VirtualSunHouseHelper.GetHoleCenter(ptList);
            List<Vector3d> baseVerticesPlace = VirtualSunHouseHelper.TransVectorList2To3(_tptPathGroup, centerPt);
            //框架的点
            this.vertices = baseVerticesPlace.ToArray();
            //法线
            this.normals = new Vector3d[baseVerticesPlace.Count];
            // The single face points all of its normals toward -Z.
            for (int i = 0; i < normals.Length; i++) { normals[i] = new Vector3d(0, 0, -1); }
            //UV坐标
            this.uvs = new Vector2d[baseVerticesPlace.Count];
            //三角形点列
            List<Vector3d> _clockwisePoints = vertices.ToList<Vector3d>();//判定逆时针
            List<int> _indexList = new List<int>();
            List<Vector2d> _pointList = new List<Vector2d>();
            for (int i = 0; i < vertices.Length; i++)
            {
                _indexList.Add(i);
                _pointList.Add(new Vector2d(vertices[i].x, vertices[i].y));
            }
            // The UVs are the raw x,y coordinates of the vertices, so one texture unit spans one
            // coordinate unit.
            uvs = _pointList.ToArray();
            this.triangles = CCMathHelper.WidelyTriangleIndex(_clockwisePoints, _indexList).ToArray();

            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                //背面面部
                Vector3d[] bkVertices = (Vector3d[])this.vertices.Clone();
                // The back face keeps the original vertex order, so it can reuse the single-face
                // triangle indices unchanged.
                int[] bktriangles = (int[])this.triangles.Clone();
                Vector3d[] bkNormals = new Vector3d[bkVertices.Length];
                Vector2d[] bkUvs = new Vector2d[bkVertices.Length];
                for (int i = 0; i < bkVertices.Length; i++)
                {
                    bkUvs[i] = new Vector2d(bkVertices[i].x, bkVertices[i].y);
                    bkNormals[i] = new Vector3d(0, 0, -1);
                    bkVertices[i] = new Vector3d(bkVertices[i].x, bkVertices[i].y, zPos - halfZLength);
                }
                //正面面部
                List<Vector3d> clockwiselist = vertices.ToList<Vector3d>();
                // Reversing the vertex order flips the winding of the front face, so it faces the
                // opposite way to the back face.
                clockwiselist.Reverse();//逆时针排序
                Vector3d[] fwVertices = clockwiselist.ToArray();
                List<int> _indexList2 = new List<int>();
                for (int i = 0; i < fwVertices.Length; i++)
                {
                    _indexList2.Add(i);
                }
                uvs = _pointList.ToArray();
                int[] fwTriangles = CCMathHelper.WidelyTriangleIndex(fwVertices.ToList(), _indexList2).ToArray();
                // The front indices are shifted past the back vertices. With 5 vertices per face,
                // a front triangle (0,1,2) becomes (5,6,7).
                int FrontTriangleOffSetCount = bkVertices.Length;
                for (int i = 0; i < fwTriangles.Length; i++)
                { //记得把单个面的结果偏移到总数组上面
                    fwTriangles[i] = fwTriangles[i] + FrontTriangleOffSetCount;
                }
                Vector3d[] fwNormals = new Vector3d[fwVertices.Length];
                Vector2d[] fwUvs = new Vector2d[fwVertices.Length];
                for (int i = 0; i < fwVertices.Length; i++)
                {
                    fwUvs[i] = new Vector2d(fwVertices[i].x, fwVertices[i].y);
                    fwNormals[i] = new Vector3d(0, 0, 1);
                    // With zPos 0 and halfZLength 0.03, the back face lies at z -0.03 and the
                    // front face at 0.03, a slab 0.06 thick.
                    fwVertices[i] = new Vector3d(fwVertices[i].x, fwVertices[i].y, zPos + halfZLength);
                }

                // The final arrays hold the back face first, then the front face, for twice the
                // single-face vertex count.
                this.vertices = bkVertices.Concat<Vector3d>(fwVertices).ToArray(); ;
                this.triangles = bktriangles.Concat<int>(fwTriangles).ToArray();
                this.normals = bkNormals.Concat<Vector3d>(fwNormals).ToArray();
                this.uvs = bkUvs.Concat<Vector2d>(fwUvs).ToArray();
            }
        }

        public override void ReCal()
        {
            // The press lines are recalculated after the base step, because they are kept apart
            // from this mesh.
            base.ReCal();
            anyLinePressGroup.ReCal();
        }
    }
}
