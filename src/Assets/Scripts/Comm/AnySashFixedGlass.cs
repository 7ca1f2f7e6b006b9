/*
 * Produces the mesh of a fixed glass pane that fills a rectangle given by two corners, and keeps
 * an AnySashFixedLinePress object in step with it. Cal builds a quad whose vertices are relative
 * to the rectangle's midpoint. In 3D mode the quad becomes two opposite-facing quads at
 * -halfZLength and +halfZLength, with no side faces. Update forwards new corners to the line
 * press, and ReCal gives it the glass depth before recalculating it, so both objects share corners
 * and depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 固定玻璃
    /// </summary>
    public class AnySashFixedGlass : GALSARENDrawBase
    {
        protected AnySashFixedLinePress anyLinePressGroup;
        private double zPos;
        private double halfZLength = 0.03D;

        public AnySashFixedGlass(Vector2d _p1M, Vector2d _p2M, FrameBase _frm, double _zPos, double _halfZlength)
        {
            p1M = _p1M;
            p2M = _p2M;
            ownFrame = _frm;
            // The line press gets the same corners and depth but the full thickness, which is
            // twice the half depth.
            this.anyLinePressGroup = new AnySashFixedLinePress(_p1M, _p2M, _frm, _zPos, _halfZlength * 2d);
            zPos = _zPos;
            halfZLength = _halfZlength;
            Cal();
        }

        public AnySashFixedLinePress AnyLinePressGroup
        {
            get
            {
                return anyLinePressGroup;
            }

            set
            {
                anyLinePressGroup = value;
            }
        }

        public override Vector3d DrawCenterPt3
        {
            get
            {
               // Vertices are relative to centerPt, so this point places the pane in the scene at
               // depth ZPos.
               return new Vector3d(centerPt.x,centerPt.y,ZPos);
            }
        }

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

        public override void Cal()
        {
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];
            normals = new Vector3d[4];
            triangles = new int[]
            {
                0,1,2,
                3,0,2

            };
            // Corners run p1, (p1.x,p2.y), p2, (p2.x,p1.y). For example, p1 (0,0) and p2 (1,2)
            // give centre (0.5,1) and local vertices (-0.5,-1), (-0.5,1), (0.5,1), (0.5,-1).
            centerPt = 0.5f * (p1M + p2M);
            vertices[0] = outLineVertices[0] = p1M - centerPt;
            vertices[1] = outLineVertices[1] = new Vector2d(p1M.x, p2M.y) - centerPt;
            vertices[2] = outLineVertices[2] = p2M - centerPt;
            vertices[3] = outLineVertices[3] = new Vector2d(p2M.x, p1M.y) - centerPt;
            // The UVs are the local x and y in metres, not scaled to 0 to 1, so a texture repeats
            // according to the pane's real size.
            List<Vector2d> pts = new List<Vector2d>();
            for (int i = 0; i < vertices.Length; i++)
            {
                pts.Add(new Vector2d(vertices[i].x, vertices[i].y));
            }
            uvs = pts.ToArray();
            // The single-sided 2D pane faces -z.
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0, 0, -1d);
            }

            //绘制3D
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // The front face keeps the original winding, faces -z, and is moved to z =
                // -halfZLength.
                Vector3d[] frontVertices = (Vector3d[])vertices.Clone();
                int[] frontTriangles = (int[])triangles.Clone();
                Vector3d[] frontNormals = new Vector3d[frontVertices.Length];
                Vector2d[] frontUvs = new Vector2d[frontVertices.Length];
                for (int i = 0; i < frontVertices.Length; i++)
                {
                    frontUvs[i] = new Vector2d(frontVertices[i].x, frontVertices[i].y);
                    frontNormals[i] = Vector3d.back;
                    frontVertices[i] = new Vector3d(frontVertices[i].x, frontVertices[i].y, 0 - halfZLength);
                }
                // Reversing the vertex order flips the winding so the back face shows from +z. Its
                // triangles come from CCMathHelper.WidelyTriangleIndex and are shifted by the
                // front vertex count (4), because both faces share one vertex array.
                List<Vector3d> backVerticesList = vertices.ToList();
                backVerticesList.Reverse();
                Vector3d[] backVertices = backVerticesList.ToArray();
                List<int> vIndexList = new List<int>();
                for (int i = 0; i < backVertices.Length; i++)
                {
                    vIndexList.Add(i);
                }
                uvs = pts.ToArray();
                int[] backTriangles = CCMathHelper.WidelyTriangleIndex(backVertices.ToList(), vIndexList).ToArray();
                int offsetLength = frontVertices.Length;
                for (int i = 0; i < backTriangles.Length; i++)
                {
                    backTriangles[i] = backTriangles[i] + offsetLength;
                }
                Vector3d[] backNormals = new Vector3d[backVertices.Length];
                Vector2d[] backUvs = new Vector2d[backVertices.Length];
                for (int i = 0; i < backVertices.Length; i++)
                {
                    backUvs[i] = new Vector2d(backVertices[i].x, backVertices[i].y);
                    backNormals[i] = Vector3d.forward;
                    backVertices[i] = new Vector3d(backVertices[i].x, backVertices[i].y, halfZLength);
                }

                // Front vertices take indices 0 to 3 and back vertices 4 to 7; normals and UVs are
                // joined in the same order so every index still matches.
                vertices = frontVertices.Concat(backVertices).ToArray();
                triangles = frontTriangles.Concat(backTriangles).ToArray();
                normals = frontNormals.Concat(backNormals).ToArray();
                uvs = frontUvs.Concat(backUvs).ToArray();
            }
        }
        public override void ReCal()
        {
            // The line press receives the glass depth before its own ReCal so both are drawn at
            // the same z.
            base.ReCal();
            this.anyLinePressGroup.ZPos = this.ZPos;
            this.anyLinePressGroup.ReCal();
        }

        /// <summary>
        /// Only stores the corners here and in the line press; a later ReCal applies them.
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m)
        {
            p1M = _p1m;
            p2M = _p2m;
            this.anyLinePressGroup.Update(p1M, p2M);
        }
    }
}
