/*
 * Turns one span of a sash outline, given as paired outer and inner point lists and a start and
 * end index, into a glazing-bead mesh: either a straight quad or a curved strip. Cal sets the
 * span's centre first, then picks the arc or straight builder. That builder fills the base-class
 * vertex, triangle, normal, uv and outline arrays relative to the centre. ReCal runs Cal and loads
 * those arrays into a new Unity mesh on the attached object. The global show mode decides between
 * a flat face and a closed box of six faces per quad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 带弧度的压条
    /// </summary>
    public class SashLinePressBar : BarBase
    {
        /// <summary>
        /// Index of the span's first point in both lists. GetInPosition bounds-checks against the
        /// outer list's count, so the inner list must hold at least as many points as the outer
        /// one.
        /// </summary>
        protected int startIndex;
        protected int endIndex;
        /// <summary>
        /// Neighbour indices before the start and after the end, wrapping round the closed outline.
        /// </summary>
        protected int preIndex;
        protected int nextIndex;
        protected List<Vector2d> ptOutList;
        protected List<Vector2d> ptInList;

        double zPos;//表示其所在的Z轴位置
        /// <summary>
        /// Half the bead's depth along z. The 3D straight box runs from minus to plus this value,
        /// and the constructor always overwrites this default.
        /// </summary>
        double halfZLength = 0.035;
        Mesh builtMesh;
        
        /// <summary>
        /// Keeps references to the caller's point lists rather than copies, so later edits to those
        /// lists change what Cal reads.
        /// </summary>
        public SashLinePressBar(FrameBase _frameBase, List<Vector2d> _ptOutList, List<Vector2d> _ptInList, int _startIndex, int _endIndex, double _heightM, double _barWidthM, double _zPos, double _halfZLength) : base(_heightM, _barWidthM)
        {
            typeName = this.GetType().Name;
            ownFrame = _frameBase;
            ptOutList = _ptOutList;
            ptInList = _ptInList;
            startIndex = _startIndex;
            endIndex = _endIndex;
            zPos = _zPos;
            halfZLength = _halfZLength;

            // ptOutList must already be assigned here because PtCount reads it. With 10 points,
            // start 0 wraps preIndex to 9, and end 9 wraps nextIndex to 0.
            preIndex = _startIndex - 1;
            if (preIndex < 0)
                preIndex = PtCount - 1;

            nextIndex = _endIndex + 1;
            if (nextIndex >= PtCount)
                nextIndex = 0;
        }



        /// <summary>
        /// 获的点的数量
        /// </summary>
        public int PtCount
        {
            get
            {
                // Taken from the outer list only; the inner list is indexed with the same range.
                return ptOutList.Count;
            }
        }


        /// <summary>
        /// 是否是大弯弧—基于两点间的距离
        /// </summary>
        public bool IsBigArc
        {
            get
            {
                // True when the outer chord is shorter than twice the bulge height. A 1.0 m chord
                // with heightM 0.6 gives 1.0 < 1.2, so true; with heightM 0.4 it is false.
                return Vector2d.Distance(this.GetOutPosition(startIndex), this.GetOutPosition(endIndex)) < heightM * 2 ? true : false;
            }
        }

        /// <summary>
        /// 绘图的中心点
        /// 原点应该放在前2个点的中点上
        /// 默认情况下绘制的模型是在xy平面内的，但凸出的面积方向向上
        /// </summary>
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Lifts the 2D centre to the bar's z plane plus the shared line-bar offset, the
                // same z that ReCal adds when placing the object.
                return new Vector3d(centerPt.x, centerPt.y, 0) + new Vector3d(0, 0, zPos + VirtualSunHouseHelper.LineBarOffset);
            }
        }

        /// <summary>
        /// 带弧度的压条不用实现这个属性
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


        /// <summary>
        /// 获得该条带弧度最靠外的点
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public override Vector2d GetOutPosition(int _index)
        {
            // An out-of-range index yields the origin instead of throwing, so a bad index puts a
            // corner at (0,0) without any error.
            if (_index < 0 || _index >= PtCount)
                return Vector2d.zero;

            return ptOutList[_index];
        }

        /// <summary>
        /// 获得该条带弧度最靠内的点
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public override Vector2d GetInPosition(int _index)
        {
            if (_index < 0 || _index >= PtCount)
                return Vector2d.zero;

            return ptInList[_index];
        }


        public override void Cal()
        {
            // The centre must be set before either builder runs, since both express every vertex
            // relative to it.
            Vector2d p1 = this.GetOutPosition(startIndex);
            Vector2d p2 = this.GetOutPosition(endIndex);
            centerPt = 0.5 * (p1 + p2);

            // The choice between curved and straight made here is also made again by the outside
            // and inside point getters, so they stay consistent with the mesh.
            if (IsArcBar())
                ReCalVertices_Arc();
            else
                ReCalVertices_Rectangle();

            // p1M and p2M are the midpoints across the bead at each end, halfway between the outer
            // and inner point.
            p1M = 0.5 * (GetOutPosition(startIndex) + GetInPosition(startIndex));
            p2M = 0.5 * (GetOutPosition(endIndex) + GetInPosition(endIndex));

        }

        public override void ReCal()
        {
            // Cal always refreshes the arrays; the Unity objects are only updated when a game
            // object is attached.
            Cal();

            if (AttachObject != null)
            {
                MeshFilter mf = AttachObject.GetComponent<MeshFilter>();
                // A fresh mesh is made on every call, so the vertex count can change between the
                // 4, 24, 128 or 768 produced by the different builders and modes.
                if (builtMesh != null)
                    UnityEngine.Object.Destroy(builtMesh);
                Mesh m = new Mesh();
                builtMesh = m;

                // The double-precision arrays are converted to Unity's float types here.
                m.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                m.triangles = triangles;
                m.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                m.normals = CCMathHelper.TransVectorDToVectorArray(normals);

                mf.mesh = m;
                // The collider is optional; when present it gets the same new mesh, so picking
                // follows the drawn shape.
                MeshCollider mc = AttachObject.GetComponent<MeshCollider>();
                if (mc != null)
                    mc.sharedMesh = m;
                // The mesh is built around the centre, so the object is moved to the centre at the
                // bar's z plane.
                AttachObject.transform.position = (Vector3)(this.CenterPt3 + new Vector3d(0, 0, zPos + VirtualSunHouseHelper.LineBarOffset));
                // The outline, not the render vertices, goes to the child manager. In arc mode
                // that is the 66-point closed loop from ReCalVertices_Arc.
                AnyBarSelfMgr tmpMgr = AttachObject.GetComponentInChildren<AnyBarSelfMgr>();
                tmpMgr.Vertices = OutLineVertices;
            }
        }

        /// <summary>
        /// 获得带弧度边外边缘的点
        /// 返回值必须按照逆时针获得
        /// </summary>
        /// <returns></returns>
        public override List<Vector2d> GetBarOutSidePt()
        {
            List<Vector2d> ptList = new List<Vector2d>();
            // Arc bars return the sampled outer arc; straight bars return just the two outer
            // corners, start then end.
            if (IsArcBar())
            {
                List<Vector2d> ptTmpList = this.GetArcBarOutPt();
                ptList.AddRange(ptTmpList);
            }
            else
            {
                ptList.Add(this.GetOutPosition(startIndex));
                ptList.Add(this.GetOutPosition(endIndex));
            }
            // Counter-clockwise order is required by callers; together with GetBarInSidePt it
            // forms one closed polygon.
            return ptList;
        }

        /// <summary>
        /// 获得带弧度边内边缘的点
        /// 返回值必须按照顺时针获得
        /// </summary>
        /// <returns></returns>
        public override List<Vector2d> GetBarInSidePt()
        {
            List<Vector2d> ptList = new List<Vector2d>();
            if (IsArcBar())
            {
                List<Vector2d> ptTmpList = this.GetArcBarInPt();
                // Reversed so the inner edge runs back from end to start; appended after
                // GetBarOutSidePt it closes the loop.
                ptTmpList.Reverse();
                ptList.AddRange(ptTmpList);
            }
            else
            {
                // End before start, for the same reason as the reversal in the arc branch.
                ptList.Add(this.GetInPosition(endIndex));
                ptList.Add(this.GetInPosition(startIndex));
            }
            return ptList;
        }


        /// <summary>
        /// Returns null for a straight bar. It also writes topPtWorld, arcCenterPtWorld and
        /// outRadiusM on the object as a side effect.
        /// </summary>
        protected List<Vector2d> GetArcBarOutPt()
        {
            if (!IsArcBar())
                return null;

            List<Vector2d> ptList = new List<Vector2d>();
            int precision = 4;
            Vector2d ptStart = this.GetOutPosition(startIndex);
            Vector2d ptEnd = this.GetOutPosition(endIndex);
            Vector2d ptInStart = this.GetInPosition(startIndex);
            Vector2d ptInEnd = this.GetInPosition(endIndex);
            // The arc is fixed by three points: both outer ends, plus a top point heightM off the
            // chord at its midpoint. The circle through them gives the centre, and the
            // centre-to-top distance gives the outer radius.
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(ptStart, ptEnd, centerPt, heightM);
            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(ptStart, topPtWorld, ptEnd);
            outRadiusM = Vector2.Distance((Vector2)arcCenterPtWorld, (Vector2)topPtWorld);
            double inRadius = outRadiusM - barWidthM;

            Vector2 v1 = (Vector2)(ptStart - arcCenterPtWorld);
            Vector2 v2 = (Vector2)(ptEnd - arcCenterPtWorld);
            float start = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v1));
            float end = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v2));
            // Forces start above end so the sweep is start minus end. Start 150° and end 30° give
            // arc 120° and step 30°. Start 10° and end 350° become 370° and arc 20°, crossing 0°.
            if (start < end) start += 360;
            float arc = Math.Abs(start - end);
            float step = arc / precision;

            Vector2 v1In = (Vector2)(ptInStart - arcCenterPtWorld);
            Vector2 v2In = (Vector2)(ptInEnd - arcCenterPtWorld);
            float startIn = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v1In));
            float endIn = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v2In));
            if (startIn < endIn) startIn += 360;
            float arcIn = Math.Abs(startIn - endIn);
            float stepIn = arcIn / precision;

            // i counts down from 4 to 0, so points run from the start angle (end + 4·step = start)
            // to the end angle. With the 150°/30° example they fall at 150, 120, 90, 60 and 30
            // degrees.
            for (int i = precision; i >= 0; i--)
            {
                double angleRad = VirtualSunHouseHelper.ConvertDegreesToRadians(end+ i * step);
                Vector2d ptPos = new Vector2d(( outRadiusM) * Math.Cos(angleRad), (outRadiusM) * Math.Sin(angleRad));
                ptList.Add( ptPos  + arcCenterPtWorld);
            }
            // The start corner is appended once more, so the list holds six points and ends where
            // it began.
            ptList.Add(ptStart);
            return ptList;
        }


        /// <summary>
        /// Same arc construction as GetArcBarOutPt, but kept in locals, so calling it leaves the
        /// shared arc fields untouched. Returns null for a straight bar.
        /// </summary>
        protected List<Vector2d> GetArcBarInPt()
        {
            if (!IsArcBar())
                return null;

            List<Vector2d> ptList = new List<Vector2d>();
            int precision = 4;
            Vector2d ptStart = this.GetOutPosition(startIndex);
            Vector2d ptEnd = this.GetOutPosition(endIndex);
            Vector2d ptInStart = this.GetInPosition(startIndex);
            Vector2d ptInEnd = this.GetInPosition(endIndex);
            Vector2d topPt = VirtualSunHouseHelper.GetLineUpPt(ptStart, ptEnd, centerPt, heightM);
            Vector2d arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(ptStart, topPt, ptEnd);
            float outRadiusM = Vector2.Distance((Vector2)arcCenterPtWorld, (Vector2)topPt);
            double inRadius = outRadiusM - barWidthM;

            Vector2 v1 = (Vector2)(ptStart - arcCenterPtWorld);
            Vector2 v2 = (Vector2)(ptEnd - arcCenterPtWorld);
            float start = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v1));
            float end = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v2));
            if (start < end) start += 360;
            float arc = Math.Abs(start - end);
            float step = arc / precision;

            Vector2 v1In = (Vector2)(ptInStart - arcCenterPtWorld);
            Vector2 v2In = (Vector2)(ptInEnd - arcCenterPtWorld);
            float startIn = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v1In));
            float endIn = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v2In));
            if (startIn < endIn) startIn += 360;
            float arcIn = Math.Abs(startIn - endIn);
            float stepIn = arcIn / precision;
            
            for (int i = precision; i >= 0; i--)
            {
                // Inner points use the inner ends' own angles and the radius outer minus bar
                // width. They run from the inner start angle to the inner end angle.
                double angleRad = VirtualSunHouseHelper.ConvertDegreesToRadians(endIn + i * stepIn);
                Vector2d ptPos = new Vector2d(inRadius * Math.Cos(angleRad), inRadius * Math.Sin(angleRad));
                ptList.Add(ptPos+arcCenterPtWorld);
            }
            // The inner start corner is appended last, so after GetBarInSidePt reverses the list
            // it comes first.
            ptList.Add(ptInStart);
            return ptList;
        }


        /// <summary>
        /// Builds the straight bead. The flat quad, outline and uvs are always computed first; in
        /// 3D mode the vertices, normals, uvs and triangles are replaced, and only the outline and
        /// the line and projection points are kept.
        /// </summary>
        protected void ReCalVertices_Rectangle()
        {
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];
            normals = new Vector3d[4];
            normals[0] = normals[1] = normals[2] = normals[3] = Vector3.back;
            // Two triangles, 0-1-2 and 3-0-2, cover the quad outer start, outer end, inner end,
            // inner start.
            triangles = new int[] { 0, 1, 2, 3, 0, 2 };
            uvs = new Vector2d[4];
            
            vertices[0] = outLineVertices[0] = (Vector3d)(this.GetOutPosition(startIndex) - centerPt);
            vertices[1] = outLineVertices[1] = (Vector3d)(this.GetOutPosition(endIndex) - centerPt);
            vertices[2] = outLineVertices[2] = (Vector3d)(this.GetInPosition(endIndex) - centerPt);
            vertices[3] = outLineVertices[3] = (Vector3d)(this.GetInPosition(startIndex) - centerPt);

            UnitPoint pt1 = new UnitPoint(vertices[0].x, vertices[0].y);
            UnitPoint pt2 = new UnitPoint(vertices[1].x, vertices[1].y);
            UnitPoint pt3 = new UnitPoint(vertices[2].x, vertices[2].y);
            UnitPoint pt4 = new UnitPoint(vertices[3].x, vertices[3].y);
            Line l = new Line(pt1, pt2);

            // u is 0 on the outer edge and 1 on the inner. v is the distance along the outer edge
            // from vertex 0, with inner corners projected onto that edge. An outer edge from
            // (-0.5,0) to (0.5,0) with inner corners at x 0.45 and -0.45 gives v 0, 1, 0.95 and
            // 0.05.
            uvs = new Vector2d[] { new Vector2d(0, 0), new Vector2d(0, Vector2d.Distance((Vector2d)vertices[0], (Vector2d)vertices[1])),
                    new Vector2d(1, Vector2d.Distance((Vector2d)vertices[0], new Vector2d(l.GetProjectction(pt3).X,l.GetProjectction(pt3).Y))),
                    new Vector2d(1, Vector2d.Distance((Vector2d)vertices[0],new Vector2d(l.GetProjectction(pt4).X,l.GetProjectction(pt4).Y))) };

            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // Six faces of four vertices each, 36 indices, every face using the same
                // two-triangle pattern as the flat quad.
                int tmpNum = 6 * 6;
                vertices = new Vector3d[4 * 6];
                normals = new Vector3d[4 * 6];
                uvs = new Vector2d[4 * 6];
                triangles = new int[tmpNum];
                for (int index = 0, initIndex = 0; index < tmpNum; index += 6, initIndex += 4)
                {
                    triangles[index] = initIndex;
                    triangles[index + 1] = initIndex + 1;
                    triangles[index + 2] = initIndex + 2;
                    triangles[index + 3] = initIndex + 3;
                    triangles[index + 4] = initIndex;
                    triangles[index + 5] = initIndex + 2;
                }
                
                // Subtracting these puts the front face at z = -halfZLength and the back face at
                // +halfZLength around the centre.
                Vector3d vec3_1 = new Vector3d(centerPt.x, centerPt.y, halfZLength);
                Vector3d vec3_2 = new Vector3d(centerPt.x, centerPt.y, -halfZLength);
                vertices[0] = (Vector3d)this.GetOutPosition(startIndex) - vec3_1;
                vertices[1] = (Vector3d)this.GetOutPosition(endIndex) - vec3_1;
                vertices[2] = (Vector3d)this.GetInPosition(endIndex) - vec3_1;
                vertices[3] = (Vector3d)this.GetInPosition(startIndex) - vec3_1;
                // Back-face corners are listed in the reverse order of the front, so their
                // triangles wind opposite to the front face's.
                vertices[4] = (Vector3d)this.GetOutPosition(endIndex) - vec3_2;
                vertices[5] = (Vector3d)this.GetOutPosition(startIndex) - vec3_2;
                vertices[6] = (Vector3d)this.GetInPosition(startIndex) - vec3_2;
                vertices[7] = (Vector3d)this.GetInPosition(endIndex) - vec3_2;

                // The four side faces reuse corners of the front and back faces as separate
                // copies, so each face can carry its own normal and uv.
                vertices[8] = vertices[5];
                vertices[9] = vertices[4];
                vertices[10] = vertices[1];
                vertices[11] = vertices[0];

                vertices[12] = vertices[3];
                vertices[13] = vertices[2];
                vertices[14] = vertices[7];
                vertices[15] = vertices[6];

                vertices[16] = vertices[1];
                vertices[17] = vertices[4];
                vertices[18] = vertices[7];
                vertices[19] = vertices[2];

                vertices[20] = vertices[5];
                vertices[21] = vertices[0];
                vertices[22] = vertices[3];
                vertices[23] = vertices[6];

                //设置法线

                for (int index = 0; index < normals.Length; index += 4)
                {
                    normals[index] = Vector3d.zero;
                }

                // Each face gets one fixed axis direction for all four of its vertices.
                normals[0] = Vector3.back;
                normals[1] = Vector3.back;
                normals[2] = Vector3.back;
                normals[3] = Vector3.back;

                normals[4] = Vector3.forward;
                normals[5] = Vector3.forward;
                normals[6] = Vector3.forward;
                normals[7] = Vector3.forward;

                normals[8] = Vector3.left;
                normals[9] = Vector3.left;
                normals[10] = Vector3.left;
                normals[11] = Vector3.left;

                normals[12] = Vector3.right;
                normals[13] = Vector3.right;
                normals[14] = Vector3.right;
                normals[15] = Vector3.right;

                normals[16] = Vector3.up;
                normals[17] = Vector3.up;
                normals[18] = Vector3.up;
                normals[19] = Vector3.up;

                normals[20] = Vector3.down;
                normals[21] = Vector3.down;
                normals[22] = Vector3.down;
                normals[23] = Vector3.down;

                #region 设置UV坐标
                // Every face first receives the flat quad's uvs; the x values of the front, back
                // and two side faces are then rewritten below.
                uvs[0] = uvs[4] = uvs[8] = uvs[12] = uvs[16] = uvs[20] = new Vector2d(0, 0);
                uvs[1] = uvs[5] = uvs[9] = uvs[13] = uvs[17] = uvs[21] = new Vector2d(0, Vector2d.Distance((Vector2d)vertices[0], (Vector2d)vertices[1]));
                uvs[2] = uvs[6] = uvs[10] = uvs[14] = uvs[18] = uvs[22] = new Vector2d(1, Vector2d.Distance((Vector2d)vertices[0], new Vector2d(l.GetProjectction(pt3).X, l.GetProjectction(pt3).Y)));
                uvs[3] = uvs[7] = uvs[11] = uvs[15] = uvs[19] = uvs[23] = new Vector2d(1, Vector2d.Distance((Vector2d)vertices[0], new Vector2d(l.GetProjectction(pt4).X, l.GetProjectction(pt4).Y)));

                // sideDistance is the bead's width across, from the inner start corner to its
                // projection on the outer edge. With width 0.05 and halfZLength 0.035 the total is
                // 0.17, and the x breakpoints are 0, 0.294, 0.5, 0.794 and 1.
                double sideDistance = Vector2d.Distance((Vector2d)vertices[3], new Vector2d(l.GetProjectction(pt4)));
                double totalDistance = sideDistance * 2.0 + halfZLength * 2.0;
                // These breakpoints lay the texture along u across the front, a side, the back and
                // the other side in turn. Faces 16 to 23 keep the 0 and 1 set above.
                uvs[0].x = uvs[1].x = 0.0;
                uvs[2].x = uvs[3].x = uvs[12].x = uvs[13].x = sideDistance / totalDistance;
                uvs[6].x = uvs[7].x = uvs[14].x = uvs[15].x = (sideDistance + halfZLength) / totalDistance;
                uvs[4].x = uvs[5].x = uvs[8].x = uvs[9].x = (sideDistance * 2.0 + halfZLength) / totalDistance;
                uvs[10].x = uvs[11].x = 1.0;
                #endregion
            }
        }

        /// <summary>
        /// Builds the curved bead from 32 segments, each a quad of four vertices, with every vertex
        /// relative to centerPt.
        /// </summary>
        protected void ReCalVertices_Arc()
        {
            int tmpNum = 32 * 4;

            normals = new Vector3d[tmpNum];

            int trianglesNum = 32 * 6;
            triangles = new int[trianglesNum];//每4个顶点组成1个矩形块，每个矩形块6个顶点索引
            Vector3d[] tmpVertices = new Vector3d[tmpNum];
            Vector2d[] tmpUVS = new Vector2d[tmpNum];
            //矩形框生成的三角形轨迹是左下→顶点 →右上→右下

            Vector2d ptStart = this.GetOutPosition(startIndex);
            Vector2d ptEnd = this.GetOutPosition(endIndex);
            Vector2d ptInStart = this.GetInPosition(startIndex);
            Vector2d ptInEnd = this.GetInPosition(endIndex);

            // Recomputes and stores the arc centre, top point and outer radius exactly as
            // GetArcBarOutPt does, so both use the same circle.
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(ptStart, ptEnd, centerPt, heightM);
            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(ptStart, topPtWorld, ptEnd);
            outRadiusM = Vector2.Distance((Vector2)arcCenterPtWorld, (Vector2)topPtWorld);
            double inRadius = outRadiusM - barWidthM;

            Vector2 v1 = (Vector2)(ptStart - arcCenterPtWorld);
            Vector2 v2 = (Vector2)(ptEnd - arcCenterPtWorld);
            float start1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v1));
            float end1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v2));
            if (start1 < end1) start1 += 360;
            float arc1 = Math.Abs(start1 - end1);
            float step1 = arc1 / 32;

            Vector2 v1In = (Vector2)(ptInStart - arcCenterPtWorld);
            Vector2 v2In = (Vector2)(ptInEnd - arcCenterPtWorld);
            float startIn = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v1In));
            float endIn = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(new Vector2(1, 0), v2In));
            if (startIn < endIn) startIn += 360;
            float arcIn = Math.Abs(startIn - endIn);
            float stepIn = arcIn / 32;

            int tmpCount = 0;
            // i runs from 32 down to 1, so segment 0 starts at the start angle and segment 31 ends
            // at the end angle. Each quad is inner at angle i, outer at i, outer at i-1, then
            // inner at i-1.
            for (int i = 32; i > 0; i--)
            {
                double angle1 = VirtualSunHouseHelper.ConvertDegreesToRadians(end1 + i * step1);
                double angle2 = VirtualSunHouseHelper.ConvertDegreesToRadians(end1 + (i - 1) * step1);
                double angleIn3 = VirtualSunHouseHelper.ConvertDegreesToRadians(endIn + i * stepIn);
                double angleIn4 = VirtualSunHouseHelper.ConvertDegreesToRadians(endIn + (i - 1) * stepIn);


                Vector2d p1 = new Vector2d(inRadius * Math.Cos(angleIn3), inRadius * Math.Sin(angleIn3));
                Vector2d p2 = new Vector2d((outRadiusM) * Math.Cos(angle1), (outRadiusM) * Math.Sin(angle1));
                Vector2d p3 = new Vector2d(inRadius * Math.Cos(angleIn4), inRadius * Math.Sin(angleIn4));
                Vector2d p4 = new Vector2d((outRadiusM) * Math.Cos(angle2), (outRadiusM) * Math.Sin(angle2));

                tmpVertices[tmpCount] = (Vector3d)(p1 + arcCenterPtWorld - centerPt);
                tmpVertices[tmpCount + 1] = (Vector3d)(p2 + arcCenterPtWorld - centerPt);
                tmpVertices[tmpCount + 2] = (Vector3d)(p4 + arcCenterPtWorld - centerPt);
                tmpVertices[tmpCount + 3] = (Vector3d)(p3 + arcCenterPtWorld - centerPt);

                Vector2 vertex = (Vector2)(ptStart - arcCenterPtWorld);

                // v is the radius times the angle, in radians, between the vertex's offset from the
                // arc centre and the start point's direction. u is 1 on the inner edge and 0 on
                // the outer.
                float v = (float)(inRadius * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)p1, vertex)));
                float v1b = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)p2, vertex)));
                float v2b = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)p4, vertex)));
                float v3 = (float)(inRadius * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)p3, vertex)));
                tmpUVS[tmpCount] = (Vector2d)new Vector2(1, v);
                tmpUVS[tmpCount + 1] = (Vector2d)new Vector2(0, v1b);
                tmpUVS[tmpCount + 2] = (Vector2d)new Vector2(0, v2b);
                tmpUVS[tmpCount + 3] = (Vector2d)new Vector2(1, v3);
                tmpCount += 4;
            }

            // Outer vertex 1 of each segment, plus the last segment's vertex 2, gives 33 outer
            // points from start to end.
            List<Vector3d> vec3List = new List<Vector3d>();
            int initIndex_1 = 0;
            for (int i = 0; i < 32; i++)
            {
                vec3List.Add(tmpVertices[initIndex_1 + 1]);
                if (i == 31)
                    vec3List.Add(tmpVertices[initIndex_1 + 2]);
                initIndex_1 += 4;
            }
            // Inner vertex 3 from segment 31 down to 0, plus segment 0's vertex 0, gives 33 inner
            // points back to the start.
            int initIndex_2 = 31;//需要从最大数开始下降遍历
            for (int i = 31; i >= 0; i--)
            {
                vec3List.Add(tmpVertices[initIndex_2 * 4 + 3]);
                if (i == 0)
                    vec3List.Add(tmpVertices[initIndex_2 * 4 + 0]);
                initIndex_2 -= 1;
            }
            // The 66 points form one closed loop, outer edge forward and inner edge backward.
            outLineVertices = vec3List.ToArray();

            for (int i = 0; i < 32 * 4; i++)
            {
                normals[i] = Vector3.back;
            }

            // In 3D each flat quad becomes a box of 24 vertices: 32 × 24 = 768 vertices and 32 ×
            // 36 = 1152 triangle indices.
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                tmpNum = 32 * 4 * 6;

                vertices = new Vector3d[tmpNum];
                normals = new Vector3d[tmpNum];

                trianglesNum = 32 * 6 * 6;
                triangles = new int[trianglesNum];
                uvs = new Vector2d[tmpNum];

                // As in the straight case, the front face sits at -halfZLength and the back face
                // at +halfZLength.
                Vector3d vec3_1 = new Vector3d(0, 0, -halfZLength);
                Vector3d vec3_2 = new Vector3d(0, 0, halfZLength);
                int index = 0;
                int count = 0;
                while (index < tmpVertices.Length)
                {
                    vertices[count] = tmpVertices[index] + vec3_1;
                    vertices[count + 1] = tmpVertices[index + 1] + vec3_1;
                    vertices[count + 2] = tmpVertices[index + 2] + vec3_1;
                    vertices[count + 3] = tmpVertices[index + 3] + vec3_1;
                    vertices[count + 4] = tmpVertices[index + 1] + vec3_2;
                    vertices[count + 5] = tmpVertices[index] + vec3_2;
                    vertices[count + 6] = tmpVertices[index + 3] + vec3_2;
                    vertices[count + 7] = tmpVertices[index + 2] + vec3_2;

                    // Side faces copy corners of the front and back faces in the same layout as
                    // ReCalVertices_Rectangle.
                    vertices[count + 8] = vertices[count + 5];
                    vertices[count + 9] = vertices[count + 4];
                    vertices[count + 10] = vertices[count + 1];
                    vertices[count + 11] = vertices[count];

                    vertices[count + 12] = vertices[count + 3];
                    vertices[count + 13] = vertices[count + 2];
                    vertices[count + 14] = vertices[count + 7];
                    vertices[count + 15] = vertices[count + 6];

                    vertices[count + 16] = vertices[count + 1];
                    vertices[count + 17] = vertices[count + 4];
                    vertices[count + 18] = vertices[count + 7];
                    vertices[count + 19] = vertices[count + 2];

                    vertices[count + 20] = vertices[count + 5];
                    vertices[count + 21] = vertices[count];
                    vertices[count + 22] = vertices[count + 3];
                    vertices[count + 23] = vertices[count + 6];

                    // The back face swaps uvs in pairs to match its swapped corners; all four side
                    // faces reuse the front face's uvs.
                    uvs[count] = tmpUVS[index];
                    uvs[count + 1] = tmpUVS[index + 1];
                    uvs[count + 2] = tmpUVS[index + 2];
                    uvs[count + 3] = tmpUVS[index + 3];
                    uvs[count + 4] = tmpUVS[index + 1];
                    uvs[count + 5] = tmpUVS[index];
                    uvs[count + 6] = tmpUVS[index + 3];
                    uvs[count + 7] = tmpUVS[index + 2];

                    uvs[count + 8] = uvs[count];
                    uvs[count + 9] = uvs[count + 1];
                    uvs[count + 10] = uvs[count + 2];
                    uvs[count + 11] = uvs[count + 3];

                    uvs[count + 12] = uvs[count];
                    uvs[count + 13] = uvs[count + 1];
                    uvs[count + 14] = uvs[count + 2];
                    uvs[count + 15] = uvs[count + 3];

                    uvs[count + 16] = uvs[count];
                    uvs[count + 17] = uvs[count + 1];
                    uvs[count + 18] = uvs[count + 2];
                    uvs[count + 19] = uvs[count + 3];

                    uvs[count + 20] = uvs[count];
                    uvs[count + 21] = uvs[count + 1];
                    uvs[count + 22] = uvs[count + 2];
                    uvs[count + 23] = uvs[count + 3];

                    index += 4;
                    count += 24;
                }
                //设置normals数组
                for (int j = 0; j < vertices.Length; j += 24)
                {
                    normals[j] = Vector3.back;
                    normals[j + 1] = Vector3.back;
                    normals[j + 2] = Vector3.back;
                    normals[j + 3] = Vector3.back;

                    normals[j + 4] = Vector3.forward;
                    normals[j + 5] = Vector3.forward;
                    normals[j + 6] = Vector3.forward;
                    normals[j + 7] = Vector3.forward;

                    normals[j + 8] = Vector3.left;
                    normals[j + 9] = Vector3.left;
                    normals[j + 10] = Vector3.left;
                    normals[j + 11] = Vector3.left;

                    normals[j + 12] = Vector3.right;
                    normals[j + 13] = Vector3.right;
                    normals[j + 14] = Vector3.right;
                    normals[j + 15] = Vector3.right;

                    normals[j + 16] = Vector3.up;
                    normals[j + 17] = Vector3.up;
                    normals[j + 18] = Vector3.up;
                    normals[j + 19] = Vector3.up;

                    normals[j + 20] = Vector3.down;
                    normals[j + 21] = Vector3.down;
                    normals[j + 22] = Vector3.down;
                    normals[j + 23] = Vector3.down;
                }
            }
            else
            {
                // In 2D the segment quads are used directly: 128 vertices and 192 indices.
                vertices = (Vector3d[])tmpVertices.Clone();
                uvs = (Vector2d[])tmpUVS.Clone();
                for (int j = 0; j < 128; j++)
                {
                    normals[j] = Vector3.back;
                }
            }
            int index3 = 0;
            int count3 = 0;
            // One index pattern serves both modes, since trianglesNum was set to match. Each quad
            // of four becomes the triangles c, c+1, c+2 and c+2, c+3, c.
            while (index3 < trianglesNum)
            {
                triangles[index3] = count3;
                triangles[index3 + 1] = count3 + 1;
                triangles[index3 + 2] = count3 + 2;
                triangles[index3 + 3] = count3 + 2;
                triangles[index3 + 4] = count3 + 3;
                triangles[index3 + 5] = count3;

                index3 += 6;
                count3 += 4;
            }
        }
    }
}
