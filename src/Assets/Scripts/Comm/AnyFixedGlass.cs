/*
 * Builds a flat rectangular glass pane between two opposite corners, keeping its mesh data
 * relative to the pane's center, and owns the glazing strip built from the same corners. In 2D
 * mode the mesh is one quad facing -z. In 3D mode it becomes two parallel faces: the original
 * order at -halfZLength facing back, and a reversed copy at +halfZLength facing forward, joined
 * into single arrays. Update stores new corners and passes them to the strip; ReCal then
 * recalculates the pane and then the strip.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意形状绘制固定玻璃类
    /// </summary>
    public class AnyFixedGlass : GALSARENDrawBase
    {
        /// <summary>
        /// 玻璃的压线条
        /// </summary>
        protected AnyFixedLinePress anyLinePressGroup;

        public AnyFixedGlass(Vector2d _p1M, Vector2d _p2M, FrameBase _frm)
        {
            this.p1M = _p1M;
            this.p2M = _p2M;
            ownFrame = _frm;
            // The strip is created from the same corners before Cal, so it exists whenever ReCal
            // or Update forwards to it.
            this.anyLinePressGroup = new AnyFixedLinePress(_p1M, _p2M, _frm);
            Cal();
        }

        public AnyFixedLinePress AnyLinePressGroup { get => anyLinePressGroup; set => anyLinePressGroup = value; }

        /// <summary>
        /// 玻璃的绘制位置
        /// </summary>
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // The pane's x and y come from centerPt, while its depth comes from zPos, which no
                // method here changes.
                return new Vector3d(centerPt.x, centerPt.y, zPos);
            }
        }

        private double zPos = 0f;

        /// <summary>
        /// 玻璃中心坐标的Z坐标值
        /// </summary>
        public double ZPos
        {
            get
            {
                return zPos;
            }

            set
            {
                zPos = value;
            }
        }

        //3D显示模式，玻璃厚度的一半
        private double halfZLength = 0.03f;

        public override void Cal()
        {
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];
            normals = new Vector3d[4];
            // Two triangles (0,1,2) and (3,0,2) cover the quad formed by the four corners below.
            triangles = new int[]{0,1,2,3, 0, 2 };

            centerPt = 0.5 * (p1M + p2M);

            // Corners go p1, (p1.x,p2.y), p2, (p2.x,p1.y), minus the center. Example: p1
            // (0.05,0.05) and p2 (0.95,1.45) give center (0.5,0.75) and vertices (-0.45,-0.7),
            // (-0.45,0.7), (0.45,0.7), (0.45,-0.7).
            vertices[0] = outLineVertices[0] = p1M - centerPt;
            vertices[1] = outLineVertices[1] = new Vector2d(p1M.x, p2M.y) - centerPt;
            vertices[2] = outLineVertices[2] = p2M - centerPt;
            vertices[3] = outLineVertices[3] = new Vector2d(p2M.x, p1M.y) - centerPt;

            List<Vector2d> ptListTemp = new List<Vector2d>();
            for (int i = 0; i < vertices.Length; i++)
            {
                ptListTemp.Add(new Vector2d(vertices[i].x, vertices[i].y));
            }

            // UVs are the local x and y in metres, so texture scale follows pane size rather than
            // stretching to 0..1.
            uvs = ptListTemp.ToArray();

            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0f, 0f, -1f);
            }

            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // The first face keeps the original order and triangles and is pushed to z
                // -halfZLength with back-facing normals.
                Vector3d[] leftVert = (Vector3d[])vertices.Clone();
                int[] leftTri = (int[])triangles.Clone();
                Vector3d[] leftNormal = new Vector3d[leftVert.Length];
                Vector2d[]leftUV = new Vector2d[leftVert.Length];
                for (int i = 0; i < leftVert.Length; i++)
                {
                    leftUV[i] = new Vector2d(leftVert[i].x, leftVert[i].y);
                    leftNormal[i] = Vector3d.back;
                    leftVert[i] = new Vector3d(leftVert[i].x, leftVert[i].y, -halfZLength);
                }

                List<Vector3d> vertexRightList = vertices.ToList();
                // Reversing the order flips the winding, so the second face shows from the
                // opposite side.
                vertexRightList.Reverse();

                Vector3d[] rightVert = vertexRightList.ToArray();
 
                List<int> indexList = new List<int>();
                for (int i = 0; i < rightVert.Length;i++)
                {
                    indexList.Add(i);
                }

                uvs = ptListTemp.ToArray();
                int[] rightTri = CCMathHelper.WidelyTriangleIndex(rightVert.ToList(), indexList).ToArray();
                int size= leftVert.Length;
                for (int i = 0; i < rightTri.Length; i++)
                {
                    // The second face's vertices follow the first face's in the concatenated
                    // array, so its indices are shifted by the first face's vertex count, here 4.
                    rightTri[i] = rightTri[i] + size ;
                }

                Vector3d[] rightNormal = new Vector3d[rightVert.Length];
                Vector2d[] rightUV = new Vector2d[rightVert.Length];
                for (int i = 0; i < rightVert.Length; i++)
                {
                    rightUV[i] = new Vector2d(rightVert[i].x, rightVert[i].y);
                    rightNormal[i] = Vector3d.forward;
                    rightVert[i] = new Vector3d(rightVert[i].x, rightVert[i].y, halfZLength);
                }

                vertices = leftVert.Concat(rightVert).ToArray();
                triangles = leftTri.Concat(rightTri).ToArray();
                normals= leftNormal.Concat(rightNormal).ToArray();
                uvs = leftUV.Concat(rightUV).ToArray();
            }
        }

        public override void ReCal()
        {
            base.ReCal();
            // The pane is recalculated before the strip, so both use the corners stored by the
            // last Update.
            anyLinePressGroup.ReCal();
        }

        /// <summary>
        /// 重新计算顶点的更新信息
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m)
        {
            // Only stores the corners and forwards them to the strip; the pane's mesh arrays are
            // not rebuilt here.
            this.p1M = _p1m;
            this.p2M = _p2m;
            anyLinePressGroup.Update(p1M, _p2m);
        }
    }
}
