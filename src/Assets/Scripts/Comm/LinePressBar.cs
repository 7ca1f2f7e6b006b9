/*
 * Builds the geometry of a bar that spans two corners of a closed ring of outer and inner points,
 * either as a straight four-cornered strip or as an arc sampled into 32 segments. Cal puts the
 * bar's center at the midpoint of the two outer corners and then, based on IsArcBar, fills the
 * inherited vertices, normals, triangles, uvs and outLineVertices arrays; in ShowMode.ThreeDMode
 * each flat quad is extruded into six faces. ReCal runs Cal and copies those arrays into a new
 * Unity Mesh on the attached object. The arc helpers and the arc builder share topPtWorld,
 * arcCenterPtWorld and outRadiusM, which GetArcBarOutPt and ReCalVertices_Arc overwrite each time
 * they run.
 */
using System.Collections.Generic;
using UnityEngine;
using ExtensionMethods;
using UniRx;
using Random = UnityEngine.Random;
using Polygon2D;
using Assets.Scripts.NetWork.Data.Types;
using Xft;
using System;

namespace Assets.Scripts.Comm
{
    public class LinePressBar : BarBase
    {
        #region 成员变量
        /// <summary>
        /// Indices of the bar's two ends; the same index selects both the outer and the inner
        /// corner, so ptOutList and ptInList must stay parallel.
        /// </summary>
        protected int startIndex;
        protected int endIndex;
        /// <summary>
        /// Neighbouring indices just outside the bar, wrapped around the ring by the constructor.
        /// </summary>
        protected int preIndex;
        protected int nextIndex;
        /// <summary>
        /// PtCount reads only ptOutList, so ptInList is assumed to hold at least as many points.
        /// </summary>
        protected List<Vector2d> ptOutList;
        protected List<Vector2d> ptInList;
        /// <summary>
        /// Depth center of the 3D extrusion; the front and back faces sit halfZLength on either
        /// side of it, so the bar is 2 × 0.035 = 0.07 deep.
        /// </summary>
        double zPos;
        double halfZLength = 0.035;
        /// <summary>
        /// Mesh most recently built by ReCal, released when the next one replaces it.
        /// </summary>
        private Mesh lastShowMesh;
        #endregion
        /// <summary>
        /// Only stores the inputs and works out the neighbour indices; no geometry exists until Cal
        /// or ReCal runs.
        /// </summary>
        public LinePressBar(FrameBase _frameBase, List<Vector2d> _ptOutList, List<Vector2d> _ptInList, int _startIndex, int _endIndex,
            double _heightM, double _barWidthM) : base(_heightM, _barWidthM)
        {
            typeName = GetType().Name;
            ownFrame = _frameBase;
            // ptOutList is assigned before the wraparound checks because PtCount reads it.
            ptOutList = _ptOutList;
            ptInList = _ptInList;
            startIndex = _startIndex;
            endIndex = _endIndex;
            // Wraps backwards: with 8 points and startIndex 0, preIndex becomes 7.
            preIndex = _startIndex - 1;
            if (preIndex < 0)
            {
                preIndex = PtCount - 1;
            }
            // Wraps forwards: with 8 points and endIndex 7, nextIndex becomes 0.
            nextIndex = _endIndex + 1;
            if (nextIndex >= PtCount)
            {
                nextIndex = 0;
            }
        }
        #region 属性
        public int PtCount
        {
            get
            {
                return ptOutList.Count;
            }
        }
        /// <summary>
        /// 是否圆弧大料，有些时候两端距离并不长，但在8个外点上的大料
        /// </summary>
        public bool IsBigArc
        {
            // True when the straight distance between the outer end corners is under twice
            // heightM; for example, with heightM 0.1 the ends must be closer than 0.2.
            get
            {
                if (Vector2d.Distance(GetOutPosition(startIndex), GetOutPosition(endIndex)) < heightM * 2)
                {
                    return true;
                }
                return false;
            }
        }
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Only centerPt's x and y are used, and the point is raised in z by
                // LockHingsOffset.
                return new Vector3d(centerPt.x, centerPt.y, 0)
                    + new Vector3d(0, 0, VirtualSunHouseHelper.LockHingsOffset);
            }
        }
        #endregion
        #region 方法
        public override Vector2d GetOutPosition(int _index)
        {
            // An out-of-range index gives Vector2d.zero rather than throwing, so a bad index
            // places a corner at the origin without an error.
            if (_index < 0 || _index >= PtCount)
            {
                return Vector2d.zero;
            }
            return ptOutList[_index];
        }

        public override Vector2d GetInPosition(int _index)
        {
            // Same range rule as GetOutPosition, checked against the outer list's count.
            if (_index < 0 || _index >= PtCount)
            {
                return Vector2d.zero;
            }
            return ptInList[_index];
        }

        public override void Cal()
        {
            // centerPt is set first because both mesh builders subtract it from every vertex,
            // which makes the mesh local to this midpoint.
            Vector2d pt1 = GetOutPosition(startIndex);
            Vector2d pt2 = GetOutPosition(endIndex);
            centerPt = 0.5 * (pt1 + pt2);
            if (IsArcBar())
            {
                ReCalVertices_Arc();
            }
            else
            {
                ReCalVertices_Rectangle();
            }
            // p1M and p2M are the midpoints across the bar's thickness at each end; for example,
            // an outer corner (0,0) with inner corner (0,0.1) gives (0,0.05).
            p1M = 0.5 * (GetOutPosition(startIndex) + GetInPosition(startIndex));
            p2M = 0.5 * (GetOutPosition(endIndex) + GetInPosition(endIndex));
        }

        /// <summary>
        /// 重新计算相关数据和并更新自身的mesh
        /// </summary>
        public override void ReCal()
        {
            // Cal rebuilds the arrays even when no object is attached, so the data stays current
            // for callers that only read it.
            Cal();
            if (AttachObject != null)
            {
                MeshFilter mf = AttachObject.GetComponent<MeshFilter>();
                // A new Mesh is built on every call and assigned to mf.mesh; the arrays are
                // converted from double vectors to Unity's float types.
                Mesh showMesh = new Mesh();
                showMesh.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                showMesh.triangles = triangles;
                showMesh.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                showMesh.normals = CCMathHelper.TransVectorDToVectorArray(normals);
                mf.mesh = showMesh;
                if (lastShowMesh != null && lastShowMesh != showMesh)
                {
                    UnityEngine.Object.Destroy(lastShowMesh);
                }
                lastShowMesh = showMesh;
                MeshCollider meshCollider = AttachObject.GetComponent<MeshCollider>();
                if (meshCollider != null)
                {
                    // The collider shares the same mesh instance so that hit tests match what is
                    // shown.
                    meshCollider.sharedMesh = showMesh;
                }
                // The object is placed at CenterPt3 and offset by OutLineOffset in z; vertices are
                // relative to centerPt, so this puts them back in place.
                AttachObject.transform.position = CenterPt3 + new Vector3d(0, 0, VirtualSunHouseHelper.OutLineOffset);
                AnyBarSelfMgr anyBarSelfMgr = AttachObject.GetComponentInChildren<AnyBarSelfMgr>();
                // The child manager receives the closed outline, not the render vertices.
                anyBarSelfMgr.Vertices = OutLineVertices;
            }
        }

        /// <summary>
        /// 获取小料外部对应点
        /// 外部指逆时针方向
        /// </summary>
        /// <returns></returns>
        public override List<Vector2d> GetBarOutSidePt()
        {
            // Straight bars give the outer start and end corners in that order; arc bars give the
            // sampled outer arc.
            List<Vector2d> pts = new List<Vector2d>();
            if (IsArcBar())
            {
                List<Vector2d> bigOutPts = GetArcBarOutPt();
                pts.AddRange(bigOutPts);
            }
            else
            {
                pts.Add(GetOutPosition(startIndex));
                pts.Add(GetOutPosition(endIndex));
            }
            return pts;
        }

        /// <summary>
        /// 获取小料内部对应点
        /// 内部指顺时针方向
        /// </summary>
        /// <returns></returns>
        public override List<Vector2d> GetBarInSidePt()
        {
            // Points run from end back to start, so appending them after GetBarOutSidePt's result
            // closes a loop.
            List<Vector2d> pts = new List<Vector2d>();
            if (IsArcBar())
            {
                List<Vector2d> bigInPts = GetArcBarInPt();
                // GetArcBarInPt samples from start to end, so reversing it matches the
                // end-to-start order of the straight case.
                bigInPts.Reverse();
                pts.AddRange(bigInPts);
            }
            else
            {
                pts.Add(GetInPosition(endIndex));
                pts.Add(GetInPosition(startIndex));
            }
            return pts;
        }

        /// <summary>
        /// 获取圆弧小料外部的一系列点
        /// 外部指逆时针方向
        /// </summary>
        /// <returns></returns>
        protected List<Vector2d> GetArcBarOutPt()
        {
            // Returns null for straight bars, so callers must check IsArcBar first, as
            // GetBarOutSidePt does.
            if (!IsArcBar())
            {
                return null;
            }
            List<Vector2d> pts = new List<Vector2d>();
            int ptNumPerSide = 4;
            Vector2d pt1 = GetOutPosition(startIndex);
            Vector2d pt2 = GetOutPosition(endIndex);
            Vector2d pt11 = GetInPosition(startIndex);
            Vector2d pt22 = GetInPosition(endIndex);
            // These writes go to the shared fields, so calling this method also updates the arc
            // center and radius seen by other members.
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(pt1, pt2, centerPt, heightM);
            //找出圆心和半径
            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(pt1, topPtWorld, pt2);
            // The circle passes through pt1, topPtWorld and pt2, so the distance to topPtWorld is
            // the outer radius.
            outRadiusM = Vector2.Distance(arcCenterPtWorld, topPtWorld);
            double inRadiusM = outRadiusM - barWidthM;//小料圆心角径比
            //【间隔化】分出一系列的点
            Vector2 vTemp = new Vector2(1, 0);
            Vector2 vInitial = pt1 - arcCenterPtWorld;
            Vector2 vTerminal = pt2 - arcCenterPtWorld;
            float fAngleInitial = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vInitial));
            float fAngleTerminal = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vTerminal));
            // Makes the sweep run counter-clockwise from the end angle up to the start angle; for
            // example, start 10° and end 80° become 370° and 80°, a 290° span split into steps of
            // 72.5°.
            if (fAngleInitial < fAngleTerminal)
            {
                fAngleInitial += 360;
            }
            float diffAngle = Math.Abs(fAngleInitial - fAngleTerminal);
            float diffAngleEach = diffAngle / ptNumPerSide;

            Vector2 vInitial1 = pt11 - arcCenterPtWorld;
            Vector2 vTerminal1 = pt22 - arcCenterPtWorld;
            float fAngleInitial1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vInitial1));
            float fAngleTerminal1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vTerminal1));
            if (fAngleInitial1 < fAngleTerminal1)
            {
                fAngleInitial1 += 360;
            }
            float diffAngle1 = Math.Abs(fAngleInitial1 - fAngleTerminal1);
            float diffAngleEach1 = diffAngle1 / ptNumPerSide;

            // Counts i from 4 down to 0, so the five samples run from the start angle to the end
            // angle; the first sample lands on pt1 because pt1 lies on the circle.
            for (int i = ptNumPerSide; i >= 0; i--)
            {
                double angle = VirtualSunHouseHelper.ConvertDegreesToRadians(fAngleTerminal + i * diffAngleEach);
                Vector2d pt =
                    new Vector2d(outRadiusM * Math.Cos(angle), outRadiusM * Math.Sin(angle));
                pts.Add(pt + arcCenterPtWorld);

            }
            // pt1 is appended after the five arc samples, giving six points in all.
            pts.Add(pt1);
            return pts;
        }

        /// <summary>
        /// 获取圆弧小料内部的一系列点
        /// 内部指顺时针方向
        /// </summary>
        /// <returns></returns>
        protected List<Vector2d> GetArcBarInPt()
        {
            if (!IsArcBar())
            {
                return null;
            }
            List<Vector2d> pts = new List<Vector2d>();
            int ptNumPerSide = 4;
            Vector2d pt1 = GetOutPosition(startIndex);
            Vector2d pt2 = GetOutPosition(endIndex);
            Vector2d pt11 = GetInPosition(startIndex);
            Vector2d pt22 = GetInPosition(endIndex);
            // Unlike GetArcBarOutPt, this uses locals only, so the shared arc fields are left
            // unchanged.
            Vector2d topPt = VirtualSunHouseHelper.GetLineUpPt(pt1, pt2, centerPt, heightM);
            //找出圆心和半径
            Vector2d arcCenterPtLocal = VirtualSunHouseHelper.GetArcCenterPt(pt1, topPt, pt2);
            float outRadiusM = Vector2.Distance(arcCenterPtLocal, topPt);
            // The inner arc shares the outer arc's center, and its radius is smaller by the bar
            // width.
            double inRadiusM = outRadiusM - barWidthM;//小料圆心角径比
            //【间隔化】分出一系列的点
            Vector2 vTemp = new Vector2(1, 0);
            Vector2 vInitial = pt1 - arcCenterPtLocal;
            Vector2 vTerminal = pt2 - arcCenterPtLocal;
            float fAngleInitial = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vInitial));
            float fAngleTerminal = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vTerminal));
            if (fAngleInitial < fAngleTerminal)
            {
                fAngleInitial += 360;
            }
            float diffAngle = Math.Abs(fAngleInitial - fAngleTerminal);
            float diffAngleEach = diffAngle / ptNumPerSide;

            Vector2 vInitial1 = pt11 - arcCenterPtLocal;
            Vector2 vTerminal1 = pt22 - arcCenterPtLocal;
            float fAngleInitial1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vInitial1));
            float fAngleTerminal1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vTerminal1));
            if (fAngleInitial1 < fAngleTerminal1)
            {
                fAngleInitial1 += 360;
            }
            float diffAngle1 = Math.Abs(fAngleInitial1 - fAngleTerminal1);
            float diffAngleEach1 = diffAngle1 / ptNumPerSide;

            // Angles come from the inner corners' own directions, not the outer ones, so the inner
            // samples begin and end in line with pt11 and pt22.
            for (int i = ptNumPerSide; i >= 0; i--)
            {
                double angle = VirtualSunHouseHelper.ConvertDegreesToRadians(fAngleTerminal1 + i * diffAngleEach1);
                Vector2d pt =
                    new Vector2d(inRadiusM * Math.Cos(angle), inRadiusM * Math.Sin(angle));
                pts.Add(pt + arcCenterPtLocal);
            }
            // pt11 is appended after the five inner samples, the same way pt1 is added to the
            // outer list.
            pts.Add(pt11);
            return pts;
        }

        /// <summary>
        /// 计算其顶点数组、法线数组、三角形数组、UV数组
        /// 矩形小料
        /// </summary>
        protected void ReCalVertices_Rectangle()
        {
            // The flat quad is stored twice: as render vertices and as the outline, both in order
            // outer start, outer end, inner end, inner start.
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];
            normals = new Vector3d[4];
            // Two triangles, (0,1,2) and (3,0,2), cover the quad; their order sets the face's
            // winding.
            triangles = new int[6] { 0, 1, 2, 3, 0, 2 };
            uvs = new Vector2d[4];
            vertices[0] = outLineVertices[0] = GetOutPosition(startIndex) - centerPt;
            vertices[1] = outLineVertices[1] = GetOutPosition(endIndex) - centerPt;
            vertices[2] = outLineVertices[2] = GetInPosition(endIndex) - centerPt;
            vertices[3] = outLineVertices[3] = GetInPosition(startIndex) - centerPt;
            // These 2D copies let the inner corners be projected onto the outer edge line for
            // texture lengths.
            UnitPoint upStart = new UnitPoint(vertices[0].x, vertices[0].y);
            UnitPoint upEnd = new UnitPoint(vertices[1].x, vertices[1].y);
            UnitPoint upInStart = new UnitPoint(vertices[3].x, vertices[3].y);
            UnitPoint upInEnd = new UnitPoint(vertices[2].x, vertices[2].y);
            Line upLineL = new Line(upStart, upEnd);
            // u is 0 on the outer edge and 1 on the inner edge; v is the distance from vertex 0
            // along the outer edge. For example, an outer edge of length 2 gives v = 2 at vertex
            // 1, and an inner corner projecting 0.1 along the edge gets v = 0.1.
            uvs = new Vector2d[4] { new Vector2d(0, 0), new Vector2d(0, Vector2d.Distance(vertices[0], vertices[1])),
                new Vector2d(1, Vector2d.Distance(vertices[0], new Vector2d(upLineL.GetProjectction(upInEnd).X, upLineL.GetProjectction(upInEnd).Y)))
                ,new Vector2d(1, Vector2d.Distance(vertices[0], new Vector2d(upLineL.GetProjectction(upInStart).X, upLineL.GetProjectction(upInStart).Y))),};
            //三维模式下uvs计算方式
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // Six faces of four vertices each give 24 vertices and 6 × 6 = 36 triangle
                // indices.
                int length = 24 * 6 / 4;
                vertices = new Vector3d[24];
                normals = new Vector3d[24];
                uvs = new Vector2d[24];
                triangles = new int[length];
                int trianglesIndex = 0;
                int verticesIndex = 0;
                // Each face uses the same (0,1,2),(3,0,2) pattern, moved on by four vertices per
                // face.
                while (trianglesIndex < length)
                {
                    triangles[trianglesIndex] = verticesIndex;
                    triangles[trianglesIndex + 1] = verticesIndex + 1;
                    triangles[trianglesIndex + 2] = verticesIndex + 2;
                    triangles[trianglesIndex + 3] = verticesIndex + 3;
                    triangles[trianglesIndex + 4] = verticesIndex;
                    triangles[trianglesIndex + 5] = verticesIndex + 2;
                    trianglesIndex += 6;
                    verticesIndex += 4;
                }
                //front
                Vector3d pt1_f = new Vector3d(centerPt.x, centerPt.y, zPos + halfZLength);
                Vector3d pt2_f = new Vector3d(centerPt.x, centerPt.y, zPos - halfZLength);
                vertices[0] = GetOutPosition(startIndex) - pt1_f;
                vertices[1] = GetOutPosition(endIndex) - pt1_f;
                vertices[2] = GetInPosition(endIndex) - pt1_f;
                vertices[3] = GetInPosition(startIndex) - pt1_f;
                //back
                vertices[4] = GetOutPosition(endIndex) - pt2_f;
                vertices[5] = GetOutPosition(startIndex) - pt2_f;
                vertices[6] = GetInPosition(startIndex) - pt2_f;
                vertices[7] = GetInPosition(endIndex) - pt2_f;
                //up
                vertices[8] = vertices[5];
                vertices[9] = vertices[4];
                vertices[10] = vertices[1];
                vertices[11] = vertices[0];
                //down
                vertices[12] = vertices[3];
                vertices[13] = vertices[2];
                vertices[14] = vertices[7];
                vertices[15] = vertices[6];
                //left
                vertices[16] = vertices[1];
                vertices[17] = vertices[4];
                vertices[18] = vertices[7];
                vertices[19] = vertices[2];
                //right
                vertices[20] = vertices[5];
                vertices[21] = vertices[0];
                vertices[22] = vertices[3];
                vertices[23] = vertices[6];
                for (int i = 0; i < normals.Length; i += 4)
                {
                    normals[i] = Vector3d.zero;
                }
                //front
                normals[0] = Vector3d.back;
                normals[1] = Vector3d.back;
                normals[2] = Vector3d.back;
                normals[3] = Vector3d.back;
                //back
                normals[4] = (Vector3d)Vector3.forward;
                normals[5] = (Vector3d)Vector3.forward;
                normals[6] = (Vector3d)Vector3.forward;
                normals[7] = (Vector3d)Vector3.forward;
                //up
                normals[8] = (Vector3d)Vector3.left;
                normals[9] = (Vector3d)Vector3.left;
                normals[10] = (Vector3d)Vector3.left;
                normals[11] = (Vector3d)Vector3.left;
                //down
                normals[12] = (Vector3d)Vector3.right;
                normals[13] = (Vector3d)Vector3.right;
                normals[14] = (Vector3d)Vector3.right;
                normals[15] = (Vector3d)Vector3.right;
                //left
                normals[16] = (Vector3d)Vector3.up;
                normals[17] = (Vector3d)Vector3.up;
                normals[18] = (Vector3d)Vector3.up;
                normals[19] = (Vector3d)Vector3.up;
                //right
                normals[20] = (Vector3d)Vector3.down;
                normals[21] = (Vector3d)Vector3.down;
                normals[22] = (Vector3d)Vector3.down;
                normals[23] = (Vector3d)Vector3.down;
                //uvs
                uvs[0] = uvs[4] = uvs[8] = uvs[12] = uvs[16] = uvs[20] = new Vector2d(0, 0);
                uvs[1] = uvs[5] = uvs[9] = uvs[13] = uvs[17] = uvs[21] = new Vector2d(0, Vector2d.Distance(vertices[0], vertices[1]));
                uvs[2] = uvs[6] = uvs[10] = uvs[14] = uvs[18] = uvs[22] = new Vector2d(1,
                    Vector2d.Distance(vertices[0], new Vector2d(upLineL.GetProjectction(upInEnd).X, upLineL.GetProjectction(upInEnd).Y)));
                uvs[3] = uvs[7] = uvs[11] = uvs[15] = uvs[19] = uvs[23] = new Vector2d(1,
                    Vector2d.Distance(vertices[0], new Vector2d(upLineL.GetProjectction(upInStart).X, upLineL.GetProjectction(upInStart).Y)));
                //side
                double diffDis = Vector2d.Distance(vertices[3], new Vector2d(upLineL.GetProjectction(upInStart)));
                // u is then laid along one strip of faces: for example, diffDis 0.05 and
                // halfZLength 0.035 give sumZDis 0.17 and stops at 0, 0.294, 0.5, 0.794 and 1.
                double sumZDis = diffDis * 2 + halfZLength * 2;
                uvs[0].x = uvs[1].x = 0;
                uvs[2].x = uvs[3].x = uvs[12].x = uvs[13].x = diffDis / sumZDis;
                uvs[6].x = uvs[7].x = uvs[14].x = uvs[15].x = (diffDis + halfZLength) / sumZDis;
                uvs[4].x = uvs[5].x = uvs[8].x = uvs[9].x = (diffDis * 2 + halfZLength) / sumZDis;
                uvs[10].x = uvs[11].x = 1;
            }
        }

        /// <summary>
        /// 计算其顶点数组、法线数组、三角形数组、UV数组
        /// 弧形小料
        /// </summary>
        protected void ReCalVertices_Arc()
        {
            // 32 arc segments, each a quad of 4 vertices and 6 triangle indices: 128 vertices and
            // 192 indices in flat mode.
            int length = 32 * 4;
            int triLength = 32 * 6;
            normals = new Vector3d[length];
            triangles = new int[triLength];
            Vector3d[] verticesArc = new Vector3d[length];
            Vector2d[] uvsArc = new Vector2d[length];
            Vector2d pt1 = GetOutPosition(startIndex);
            Vector2d pt2 = GetOutPosition(endIndex);
            Vector2d pt11 = GetInPosition(startIndex);
            Vector2d pt22 = GetInPosition(endIndex);
            // Sets the same shared fields as GetArcBarOutPt, so both leave the same center and
            // radius for the same input.
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(pt1, pt2, centerPt, heightM);
            //找出圆心和半径
            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(pt1, topPtWorld, pt2);
            outRadiusM = Vector2.Distance(arcCenterPtWorld, topPtWorld);
            // Inner radius is the outer radius less the bar width; the inner arc uses the same
            // center.
            double inRadiusM = outRadiusM - barWidthM;//小料圆心角径比
            //【间隔化】分出一系列的点
            Vector2 vTemp = new Vector2(1, 0);
            Vector2 vInitial = pt1 - arcCenterPtWorld;
            Vector2 vTerminal = pt2 - arcCenterPtWorld;
            float fAngleInitial = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vInitial));
            float fAngleTerminal = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vTerminal));
            // Same wrap as in GetArcBarOutPt: if the start angle is smaller, 360 is added so the
            // sweep runs counter-clockwise from the end angle.
            if (fAngleInitial < fAngleTerminal)
            {
                fAngleInitial += 360;
            }
            float diffAngle = Math.Abs(fAngleInitial - fAngleTerminal);
            // The outer sweep is split into 32 equal steps; a 90° span gives 2.8125° per segment.
            float diffAngleEach = diffAngle / 32;

            Vector2 vInitial1 = pt11 - arcCenterPtWorld;
            Vector2 vTerminal1 = pt22 - arcCenterPtWorld;
            float fAngleInitial1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vInitial1));
            float fAngleTerminal1 = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(vTemp, vTerminal1));
            if (fAngleInitial1 < fAngleTerminal1)
            {
                fAngleInitial1 += 360;
            }
            float diffAngle1 = Math.Abs(fAngleInitial1 - fAngleTerminal1);
            // The inner sweep is split separately, so inner and outer steps can differ when the
            // inner corners are not on the outer corners' rays.
            float diffAngleEach1 = diffAngle1 / 32;

            int subscriptNormals = 0;
            // Counts i from 32 down to 1, so the first quad sits at the start end and the last
            // quad reaches the end angle at i − 1 = 0.
            for (int i = 32; i > 0; i--)
            {
                double angle = VirtualSunHouseHelper.ConvertDegreesToRadians(fAngleTerminal + i * diffAngleEach);
                double angle1 = VirtualSunHouseHelper.ConvertDegreesToRadians(fAngleTerminal + (i - 1) * diffAngleEach);
                double angle2 = VirtualSunHouseHelper.ConvertDegreesToRadians(fAngleTerminal1 + i * diffAngleEach1);
                double angle3 = VirtualSunHouseHelper.ConvertDegreesToRadians(fAngleTerminal1 + (i - 1) * diffAngleEach1);
                Vector2d pt3 =
                    new Vector2d(inRadiusM * Math.Cos(angle2), inRadiusM * Math.Sin(angle2));
                Vector2d pt4 =
                    new Vector2d(outRadiusM * Math.Cos(angle), outRadiusM * Math.Sin(angle));
                Vector2d pt5 =
                    new Vector2d(inRadiusM * Math.Cos(angle3), inRadiusM * Math.Sin(angle3));
                Vector2d pt6 =
                    new Vector2d(outRadiusM * Math.Cos(angle1), outRadiusM * Math.Sin(angle1));

                // Quad corners run inner at i, outer at i, outer at i − 1, inner at i − 1, all
                // made relative to centerPt like the straight bar.
                verticesArc[subscriptNormals] = (Vector3d)(pt3 + arcCenterPtWorld - centerPt);
                verticesArc[subscriptNormals + 1] = (Vector3d)(pt4 + arcCenterPtWorld - centerPt);
                verticesArc[subscriptNormals + 2] = (Vector3d)(pt6 + arcCenterPtWorld - centerPt);
                verticesArc[subscriptNormals + 3] = (Vector3d)(pt5 + arcCenterPtWorld - centerPt);

                Vector2 vInitialT = pt1 - arcCenterPtWorld;
                // v for each corner is its radius times the angle from AngleBetween against the
                // start direction, converted to radians; for example, radius 1 and 30° give about
                // 0.524.
                float fAngleTT = (float)(inRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)
                    (new Vector2d(verticesArc[subscriptNormals].x, verticesArc[subscriptNormals].y) - arcCenterPtWorld), vInitialT)));
                float fAngleTTO = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)
                    (new Vector2d(verticesArc[subscriptNormals + 1].x, verticesArc[subscriptNormals + 1].y) - arcCenterPtWorld), vInitialT)));
                float fAngleTTO1 = (float)(outRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)
                    (new Vector2d(verticesArc[subscriptNormals + 2].x, verticesArc[subscriptNormals + 2].y) - arcCenterPtWorld), vInitialT)));
                float fAngleTTO2 = (float)(inRadiusM * VirtualSunHouseHelper.ConvertDegreesToRadians(VirtualSunHouseHelper.AngleBetween((Vector2)
                    (new Vector2d(verticesArc[subscriptNormals + 3].x, verticesArc[subscriptNormals + 3].y) - arcCenterPtWorld), vInitialT)));
                // u is 1 on the inner edge and 0 on the outer edge, matching the straight bar.
                uvsArc[subscriptNormals] = new Vector2(1, fAngleTT);
                uvsArc[subscriptNormals + 1] = new Vector2(0, fAngleTTO);
                uvsArc[subscriptNormals + 2] = new Vector2(0, fAngleTTO1);
                uvsArc[subscriptNormals + 3] = new Vector2(1, fAngleTTO2);
                subscriptNormals += 4;
            }
            //获取外部索引
            List<Vector3d> pts = new List<Vector3d>();
            int indexTemp = 0;
            int subscriptStart = 0;
            // Takes the outer corner at i from each quad, from start to end, then adds the last
            // quad's outer corner at i − 1 so the outer edge reaches the end angle: 33 points.
            while (indexTemp < 32)
            {
                pts.Add(verticesArc[subscriptStart + 1]);
                if (indexTemp == 31)
                {
                    pts.Add(verticesArc[subscriptStart + 2]);
                }
                indexTemp += 1;
                subscriptStart += 4;
            }
            //获取内部索引
            int indexTempIn = 31;
            int subscriptEnd = verticesArc.Length - 4;
            while (indexTempIn >= 0)
            {
                pts.Add(verticesArc[subscriptEnd + 3]);
                if (indexTempIn == 0)
                {
                    pts.Add(verticesArc[subscriptEnd]);
                }
                indexTempIn -= 1;
                subscriptEnd -= 4;
            }
            outLineVertices = pts.ToArray();
            for (int i = 0; i < 128; i += 4)
            {
                normals[i] = Vector3d.back;
                normals[i + 1] = Vector3d.back;
                normals[i + 2] = Vector3d.back;
                normals[i + 3] = Vector3d.back;
            }
            //计算2.5维索引
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // In 3D each of the 32 quads becomes 24 vertices (six faces), giving 768 vertices
                // and 32 × 36 = 1152 triangle indices.
                length = 32 * 4 * 6;
                triLength = 32 * 36;
                vertices = new Vector3d[length];
                normals = new Vector3d[length];
                triangles = new int[triLength];
                uvs = new Vector2d[length];
                // The front copy is shifted to zPos − halfZLength and the back copy to zPos +
                // halfZLength.
                Vector3d v = new Vector3d(0, 0, zPos - halfZLength);
                Vector3d vv = new Vector3d(0, 0, zPos + halfZLength);
                int index = 0;
                int indexDouble = 0;
                while (index < verticesArc.Length)
                {
                    vertices[indexDouble] = verticesArc[index] + v;
                    vertices[indexDouble + 1] = verticesArc[index + 1] + v;
                    vertices[indexDouble + 2] = verticesArc[index + 2] + v;
                    vertices[indexDouble + 3] = verticesArc[index + 3] + v;

                    // Back corners are swapped in pairs (1,0,3,2) so the back face winds the other
                    // way from the front.
                    vertices[indexDouble + 4] = verticesArc[index + 1] + vv;
                    vertices[indexDouble + 5] = verticesArc[index] + vv;
                    vertices[indexDouble + 6] = verticesArc[index + 3] + vv;
                    vertices[indexDouble + 7] = verticesArc[index + 2] + vv;

                    // The side faces reuse the front and back corners so that each segment is
                    // closed on all four sides.
                    vertices[indexDouble + 8] = vertices[indexDouble + 5];
                    vertices[indexDouble + 9] = vertices[indexDouble + 4];
                    vertices[indexDouble + 10] = vertices[indexDouble + 1];
                    vertices[indexDouble + 11] = vertices[indexDouble];

                    vertices[indexDouble + 12] = vertices[indexDouble + 3];
                    vertices[indexDouble + 13] = vertices[indexDouble + 2];
                    vertices[indexDouble + 14] = vertices[indexDouble + 7];
                    vertices[indexDouble + 15] = vertices[indexDouble + 6];

                    vertices[indexDouble + 16] = vertices[indexDouble + 1];
                    vertices[indexDouble + 17] = vertices[indexDouble + 4];
                    vertices[indexDouble + 18] = vertices[indexDouble + 7];
                    vertices[indexDouble + 19] = vertices[indexDouble + 2];

                    vertices[indexDouble + 20] = vertices[indexDouble + 5];
                    vertices[indexDouble + 21] = vertices[indexDouble];
                    vertices[indexDouble + 22] = vertices[indexDouble + 3];
                    vertices[indexDouble + 23] = vertices[indexDouble + 6];

                    // Every face of a segment uses the segment's flat texture coordinates; the
                    // back face gets them in the same swapped order as its corners.
                    uvs[indexDouble] = uvsArc[index];
                    uvs[indexDouble + 1] = uvsArc[index + 1];
                    uvs[indexDouble + 2] = uvsArc[index + 2];
                    uvs[indexDouble + 3] = uvsArc[index + 3];

                    uvs[indexDouble + 4] = uvsArc[index + 1];
                    uvs[indexDouble + 5] = uvsArc[index];
                    uvs[indexDouble + 6] = uvsArc[index + 3];
                    uvs[indexDouble + 7] = uvsArc[index + 2];

                    uvs[indexDouble + 8] = uvs[indexDouble];
                    uvs[indexDouble + 9] = uvs[indexDouble + 1];
                    uvs[indexDouble + 10] = uvs[indexDouble + 2];
                    uvs[indexDouble + 11] = uvs[indexDouble + 3];

                    uvs[indexDouble + 12] = uvs[indexDouble];
                    uvs[indexDouble + 13] = uvs[indexDouble + 1];
                    uvs[indexDouble + 14] = uvs[indexDouble + 2];
                    uvs[indexDouble + 15] = uvs[indexDouble + 3];

                    uvs[indexDouble + 16] = uvs[indexDouble];
                    uvs[indexDouble + 17] = uvs[indexDouble + 1];
                    uvs[indexDouble + 18] = uvs[indexDouble + 2];
                    uvs[indexDouble + 19] = uvs[indexDouble + 3];

                    uvs[indexDouble + 20] = uvs[indexDouble];
                    uvs[indexDouble + 21] = uvs[indexDouble + 1];
                    uvs[indexDouble + 22] = uvs[indexDouble + 2];
                    uvs[indexDouble + 23] = uvs[indexDouble + 3];

                    index += 4;
                    indexDouble += 24;
                }
                // Normals repeat in the same six-face order for every block of 24 vertices.
                for (int i = 0; i < vertices.Length; i += 24)
                {
                    normals[i] = (Vector3d)Vector3.back;
                    normals[i + 1] = (Vector3d)Vector3.back;
                    normals[i + 2] = (Vector3d)Vector3.back;
                    normals[i + 3] = (Vector3d)Vector3.back;

                    normals[i + 4] = (Vector3d)Vector3.forward;
                    normals[i + 5] = (Vector3d)Vector3.forward;
                    normals[i + 6] = (Vector3d)Vector3.forward;
                    normals[i + 7] = (Vector3d)Vector3.forward;

                    normals[i + 8] = (Vector3d)Vector3.left;
                    normals[i + 9] = (Vector3d)Vector3.left;
                    normals[i + 10] = (Vector3d)Vector3.left;
                    normals[i + 11] = (Vector3d)Vector3.left;

                    normals[i + 12] = (Vector3d)Vector3.right;
                    normals[i + 13] = (Vector3d)Vector3.right;
                    normals[i + 14] = (Vector3d)Vector3.right;
                    normals[i + 15] = (Vector3d)Vector3.right;

                    normals[i + 16] = (Vector3d)Vector3.up;
                    normals[i + 17] = (Vector3d)Vector3.up;
                    normals[i + 18] = (Vector3d)Vector3.up;
                    normals[i + 19] = (Vector3d)Vector3.up;

                    normals[i + 20] = (Vector3d)Vector3.down;
                    normals[i + 21] = (Vector3d)Vector3.down;
                    normals[i + 22] = (Vector3d)Vector3.down;
                    normals[i + 23] = (Vector3d)Vector3.down;

                }
            }
            else
            {
                // In flat mode the arrays are cloned, so later edits to verticesArc or uvsArc do
                // not reach the mesh arrays.
                vertices = (Vector3d[])verticesArc.Clone();
                uvs = (Vector2d[])uvsArc.Clone();
                for (int i = 0; i < 128; i += 4)
                {
                    normals[i] = Vector3d.back;
                    normals[i + 1] = Vector3d.back;
                    normals[i + 2] = Vector3d.back;
                    normals[i + 3] = Vector3d.back;
                }
            }
            // The (0,1,2),(2,3,0) pattern is filled up to triLength, so it covers all 128 flat
            // vertices or all 768 extruded ones.
            int indexTriangle = 0;
            int index2 = 0;
            while (indexTriangle < triLength)
            {
                triangles[indexTriangle] = index2;
                triangles[indexTriangle + 1] = index2 + 1;
                triangles[indexTriangle + 2] = index2 + 2;
                triangles[indexTriangle + 3] = index2 + 2;
                triangles[indexTriangle + 4] = index2 + 3;
                triangles[indexTriangle + 5] = index2;
                indexTriangle += 6;
                index2 += 4;
            }
        }
        #endregion
    }
}
