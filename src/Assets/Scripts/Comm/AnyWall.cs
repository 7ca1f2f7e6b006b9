/*
 * Builds a wall mesh from the outline paths of a shape: one flat face in 2D, and a two-sided slab
 * in 3D. The constructors flatten the paths, set the drawing type to Wall, optionally set
 * FastQuick, and then call Cal. In 3D mode Cal first offsets the outline outward. When a path has
 * more than one point and FastQuick is on, it instead takes an outline built by OutHoleInfo around
 * the owning frame's bars. The vertices keep their own coordinates, are triangulated, and in 3D
 * are copied into back and front faces at slightly random depths around zPos. Area returns the
 * size of the bounding box of the path points.
 */
#pragma warning disable CS0114

using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Manage;
using UnityEngine;
using DestMath;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 创建任意bar造型的墙
    /// </summary>
    public class AnyWall : GALSARENDrawBase
    {
        #region Field
        private double zPos = 0f;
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
        private double halfZLength = 0.05f;

        /// <summary>
        /// Stays false unless the second constructor sets it.
        /// </summary>
        private bool fastQuick = false;
        #endregion

        #region 构造函数
        /// <summary>
        /// 任意造型墙Mesh构造函数
        /// </summary>
        /// <param name="_barGroup">造型子集边组</param>
        /// <param name="_ptGroup">造型子集点组</param>
        /// <param name="_ptPathGroup">造型子集路径组</param>
        /// <param name="_frm">框架基座</param>
        public AnyWall(List<BarBase> _barGroup, List<Vector2d> _ptGroup, List<List<Vector2d>> _ptPathGroup, FrameBase _frm)
        {
            // The type name is taken from the runtime class, so a derived wall records its own
            // name.
            typeName = this.GetType().Name;
            this.DrawQuationType = QuationType.Wall;
            this.barList = _barGroup;
            this.ptList = _ptGroup;
            this.ptPathListGroup = _ptPathGroup;
            this.ownFrame = _frm;
            ptTotalPathList = new List<Vector2d>();
            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x => { ptTotalPathList.Add(x); });
            });
            Cal();
        }
        /// <summary>
        /// 任意造型墙Mesh构造函数 带速算货物标记优化
        /// </summary>
        /// <param name="_barGroup">造型子集边组</param>
        /// <param name="_ptGroup">造型子集点组</param>
        /// <param name="_ptPathGroup">造型子集路径组</param>
        /// <param name="_frm">框架基座</param>
        /// <param name="bFastQuick">快速优化货物标记</param>
        public AnyWall(List<BarBase> _barGroup, List<Vector2d> _ptGroup, List<List<Vector2d>> _ptPathGroup, FrameBase _frm,bool bFastQuick)
        {
            typeName = this.GetType().Name;
            this.DrawQuationType = QuationType.Wall;
            this.barList = _barGroup;
            this.ptList = _ptGroup;
            this.ptPathListGroup = _ptPathGroup;
            this.ownFrame = _frm;
            ptTotalPathList = new List<Vector2d>();
            ptPathListGroup.ForEach(item =>
            {
                item.ForEach(x => { ptTotalPathList.Add(x); });
            });
            // FastQuick is set before Cal, because Cal reads it to choose the outline.
            FastQuick = bFastQuick;
            Cal();
        }
        #endregion

        #region public
        /// <summary>
        /// 速算嫉妒优化
        /// </summary>
        public bool FastQuick { get => fastQuick; set => fastQuick = value; }
        #endregion
        /// <summary>
        /// 墙的面积
        /// </summary>
        public double Area 
        { 
            get {
                // Area is the bounding box, not the polygon area. Points (0,0), (2,0) and (0,1)
                // give 2×1 = 2, though the triangle covers 1. An empty point list makes LINQ Min
                // throw.
                double minx = ptTotalPathList.Min(item => item.x);
                double miny = ptTotalPathList.Min(item => item.y);
                double maxx = ptTotalPathList.Max(item => item.x);
                double maxy = ptTotalPathList.Max(item => item.y);
                return (maxx - minx) * (maxy - miny);
            }
        }

        #region Func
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
            //3d模式下使用更大的窗框造型来创造墙的视觉效果
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // The integer Random.Range excludes its upper bound, so the jitter is 0.001 to
                // 0.009. With FrameWidthM 0.06 the offset is 0.121 to 0.129, and it changes on
                // every Cal.
                _tptPathGroup = CCMathHelper.GetPtOutList(ptTotalPathList, ownFrame.FrameWidthM * 2f + 0.001f * UnityEngine.Random.Range(1,10));
                // True when any path holds more than one point.
                bool _bHole = ptPathListGroup.Exists(item => item.Count > 1);
                //假如存在多个点组并且测试，生成带孔的点列
                if (_bHole && FastQuick)
                {
                    List<BarBase> frameBar = new List<BarBase>();
                    // The frame's bars are copied into a new list before they are handed to
                    // OutHoleInfo.
                    OwnFrame.FrameBarGroup.ForEach(item => { frameBar.Add(item); });
                    // This offset is one frame width plus jitter, while the plain branch above
                    // uses two widths.
                    double _outAdd = ownFrame.FrameWidthM + 0.001f * UnityEngine.Random.Range(1, 10);
                    OutHoleInfo _out1 = new OutHoleInfo(frameBar);
                    _out1.OutValue = _outAdd;
                    _out1.OwnFrame = OwnFrame;
                    // ReCal runs after OutValue and OwnFrame are set and before PtOutPathList is
                    // read.
                    _out1.ReCal();
                    _tptPathGroup = _out1.PtOutPathList;
                }
            }
            //得到中心点
            centerPt = new Vector2d(0, 0);
            // Logs the center on every Cal.
            Debug.Log("centerPt: " + centerPt.ToString("F3"));
            List<Vector3d> baseVerticesPlace = VirtualSunHouseHelper.TransVectorList2To3(_tptPathGroup, centerPt);
            //框架的点
            this.vertices = baseVerticesPlace.ToArray();
            //法线
            this.normals = new Vector3d[baseVerticesPlace.Count];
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
            uvs = _pointList.ToArray();
            this.triangles = CCMathHelper.WidelyTriangleIndex(_clockwisePoints, _indexList).ToArray();

            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                //背面面部
                Vector3d[] bkVertices = (Vector3d[])this.vertices.Clone();
                int[] bktriangles = (int[])this.triangles.Clone();
                Vector3d[] bkNormals = new Vector3d[bkVertices.Length];
                Vector2d[] bkUvs = new Vector2d[bkVertices.Length];
                for (int i = 0; i < bkVertices.Length; i++)
                {
                    bkUvs[i] = new Vector2d(bkVertices[i].x, bkVertices[i].y);
                    bkNormals[i] = new Vector3d(0, 0, -1);
                    // The jitter is drawn again for each vertex. With halfZLength 0.05 each back
                    // vertex gets a z between -0.059 and -0.051, so the back face need not be
                    // flat.
                    bkVertices[i] = new Vector3d(bkVertices[i].x, bkVertices[i].y,zPos - (halfZLength + 0.001f* UnityEngine.Random.Range(1, 10)));
                }
                //正面面部
                List<Vector3d> clockwiselist = vertices.ToList<Vector3d>();
                // Reversing the vertex order flips the winding of the front face.
                clockwiselist.Reverse();//逆时针排序
                Vector3d[] fwVertices = clockwiselist.ToArray();
                List<int> _indexList2 = new List<int>();
                for (int i = 0; i < fwVertices.Length; i++)
                {
                    _indexList2.Add(i);
                }
                uvs = _pointList.ToArray();
                int[] fwTriangles = CCMathHelper.WidelyTriangleIndex(fwVertices.ToList(), _indexList2).ToArray();
                // The front indices are shifted by the back vertex count. With 4 vertices, index 0
                // becomes 4.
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
                    // Each front vertex gets a z between 0.051 and 0.059 when zPos is 0, drawn
                    // separately per vertex.
                    fwVertices[i] = new Vector3d(fwVertices[i].x, fwVertices[i].y, zPos + (halfZLength + 0.001f * UnityEngine.Random.Range(1, 10)));
                }

                // The final arrays hold the back face first, then the front face.
                this.vertices = bkVertices.Concat<Vector3d>(fwVertices).ToArray(); ;
                this.triangles = bktriangles.Concat<int>(fwTriangles).ToArray();
                this.normals = bkNormals.Concat<Vector3d>(fwNormals).ToArray();
                this.uvs = bkUvs.Concat<Vector2d>(fwUvs).ToArray();
            }
        }

        public override void ReCal()
        {
            // Only the base recalculation runs here. Cal, with its new random offsets, is not
            // called again.
            base.ReCal();
        }
        #endregion

    }
}
