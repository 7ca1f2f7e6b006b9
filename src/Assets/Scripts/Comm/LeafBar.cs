/*
 * Builds the mesh and outline of one sash bar that spans two points of a frame's outer and inner
 * outlines. Cal takes the midpoint of the two outer points as centerPt. Then, depending on
 * IsArcBar, it fills the inherited vertices, triangles, normals, uvs and outLineVertices either as
 * a four-corner quad (a 24-vertex box in ThreeDMode) or as a 32-segment arc strip. Every mesh
 * vertex is stored relative to centerPt, so Cal must run again whenever the point lists, indices,
 * heightM or barWidthM change. The arc paths share one construction: a top point that GetLineUpPt
 * derives from the outer chord and heightM, the circle through both outer ends and that top, and
 * angles swept from the start point down to the end point. GetBarOutSidePt and GetBarInSidePt
 * return the two edges in opposite directions so that, appended, they close a loop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class LeafBar : BarBase
    {
        /// <summary>
        /// Indices of the bar's two ends; GetOutPosition and GetInPosition read the same index from
        /// each list, so the outer and inner lists must be index-aligned.
        /// </summary>
        protected int startIndex;
        protected int endIndex;
        /// <summary>
        /// Neighbour indices wrapped round the closed outline: with 6 points, startIndex 0 gives
        /// preIndex 5 and endIndex 5 gives nextIndex 0.
        /// </summary>
        protected int preIndex;
        protected int nextIndex;
        /// <summary>
        /// The lists are held by reference, not copied, so the setters below and any outside edits
        /// change what the next Cal builds.
        /// </summary>
        private List<Vector2d> ptOutList;
        private List<Vector2d> ptInList;
        /// <summary>
        /// Half the box depth in z; it stays 0.04 unless the 3D constructor sets it, which gives a
        /// depth of 0.08.
        /// </summary>
        private double halfZLength = 0.04;
        /// <summary>
        /// Reported by DrawCenterPt3 only; the mesh vertices are not shifted by it.
        /// </summary>
        private double zPos;

        /// <summary>
        /// ptOutList must be assigned before the wrap checks, because PtCount reads its Count.
        /// </summary>
        public LeafBar(FrameBase _frameBase, List<Vector2d> _ptOutList, List<Vector2d> _ptInList, int _startIndex, int _endIndex, double _heightM, double _barWidthM)
            : base(_heightM, _barWidthM)
        {
            typeName = this.GetType().Name;
            ownFrame = _frameBase;
            ptOutList = _ptOutList;
            ptInList = _ptInList;
            startIndex = _startIndex;
            endIndex = _endIndex;
            preIndex = _startIndex - 1;
            if (preIndex < 0)
            {
                preIndex = PtCount - 1;
            }
            nextIndex = _endIndex + 1;
            if (nextIndex >= PtCount)
            {
                nextIndex = 0;
            }
        }

        //For三维模式
        public LeafBar(FrameBase _frameBase, List<Vector2d> _ptOutList, List<Vector2d> _ptInList, int _startIndex, int _endIndex, double _heightM, double _barWidthM, double _zPos, double _halfZlength)
            : base(_heightM, _barWidthM)
        {
            // Same setup as the first constructor, plus the depth position and half-depth used by
            // DrawCenterPt3 and the ThreeDMode box.
            typeName = this.GetType().Name;
            ownFrame = _frameBase;
            ptOutList = _ptOutList;
            ptInList = _ptInList;
            startIndex = _startIndex;
            endIndex = _endIndex;
            preIndex = _startIndex - 1;
            if (preIndex < 0)
            {
                preIndex = PtCount - 1;
            }
            nextIndex = _endIndex + 1;
            if (nextIndex >= PtCount)
            {
                nextIndex = 0;
            }

            zPos = _zPos;
            halfZLength = _halfZlength;
        }

        /// <summary>
        /// Counted from the outer list only, so the inner list must hold at least this many points.
        /// </summary>
        public int PtCount
        {
            get { return ptOutList.Count; }
        }

        public bool IsBigArc
        {
            get
            {
                // True when the outer chord is shorter than twice heightM: a chord of 1.0 with
                // heightM 0.6 gives 1.0 < 1.2, true; with heightM 0.4 it is false. It does not
                // consult IsArcBar.
                if (Vector2.Distance(GetOutPosition(startIndex), GetOutPosition(endIndex)) < heightM * 2)
                {
                    return true;
                }
                return false;
            }
        }

        public List<Vector2d> PtOutList
        {
            get { return ptOutList; }
            set { ptOutList = value; }
        }

        public List<Vector2d> PtInList
        {
            get { return ptInList; }
            set { ptInList = value; }
        }

        public override Vector3d DrawCenterPt3
        {
            // Uses the centerPt from the last Cal, so it is out of date until Cal has run.
            get { return new Vector3d(centerPt.x, centerPt.y, zPos); 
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

        public override Vector2d GetOutPosition(int _index)
        {
            // An index outside the outer list yields (0,0) instead of throwing, which places that
            // corner at the origin.
            if (_index < 0 || _index >= PtCount)
            {
                return Vector2d.zero;
            }
            return ptOutList[_index];
        }
        public override Vector2d GetInPosition(int _index)
        {
            // The range check uses the outer list's count, so ptInList must be at least that long.
            if (_index < 0 || _index >= PtCount)
            {
                return Vector2d.zero;
            }
            return ptInList[_index];
        }

        public override void Cal()
        {

            var outStart = GetOutPosition(startIndex);
            var outEnd = GetOutPosition(endIndex);

            // centerPt must be set before either vertex builder runs, since both subtract it to
            // make the mesh local to this midpoint.
            centerPt = 0.5d * (outStart + outEnd);

            // The arc branch also refreshes topPtWorld, arcCenterPtWorld and outRadiusM on the
            // instance.
            if (IsArcBar())
            {
                ReCalVertices_Arc();
            }
            else
            {
                ReCalVertices_Rectangle();
            }

            //显示线会用到的
            p1M = 0.5 * (GetOutPosition(startIndex) + GetInPosition(startIndex));
            // Like p1M, the midpoint between the outer and inner point at this end, so p1M to p2M
            // runs down the middle of the bar.
            p2M = 0.5 * (GetOutPosition(endIndex) + GetInPosition(endIndex));
        }

        public override List<Vector2d> GetBarOutSidePt()
        {
            List<Vector2d> ptList = new List<Vector2d>();
            if (IsArcBar())
            {
                // 33 points along the outer arc, from the start end to the end end.
                List<Vector2d> ediList = GetArcBarOutPt();
                ptList.AddRange(ediList);
            }
            else
            {
                // A straight bar needs only its two outer corners, start then end.
                ptList.Add(GetOutPosition(startIndex));
                ptList.Add(GetOutPosition(endIndex));
            }

            return ptList;
        }

      public override List<Vector2d> GetBarInSidePt()
        {
            List<Vector2d> ptList = new List<Vector2d>();
            if (IsArcBar())
            {

                // GetArcBarInPt runs from start to end; reversing it makes the inner edge run from
                // end to start, so it closes the outline after the outer edge.
                List<Vector2d> edgeList = GetArcBarInPt();
                edgeList.Reverse();
                ptList.AddRange(edgeList);
            }
            else
            {
                // End before start, matching the closing order of the arc case.
                ptList.Add(GetInPosition(endIndex));
                ptList.Add(GetInPosition(startIndex));
            }
            return ptList;
        }

        /// <summary>
        /// 处于外部的日照弧度分界线
        /// </summary>
        /// <returns></returns>
        protected List<Vector2d> GetArcBarOutPt()
        {
            // Returns null for a straight bar, so callers must check IsArcBar first, as
            // GetBarOutSidePt does.
            if (!IsArcBar())
            {
                return null;
            }

            List<Vector2d> ptList = new List<Vector2d>();
            Vector2d pOut1 = GetOutPosition(startIndex);
            Vector2d pOut2 = GetOutPosition(endIndex);
            Vector2d pIn1 = GetInPosition(startIndex);
            Vector2d pIn2 = GetInPosition(endIndex);
            Vector2d pOutCenter = 0.5 * (pOut1 + pOut2);

            // Unlike GetArcBarInPt, this writes topPtWorld, arcCenterPtWorld and outRadiusM on the
            // instance, overwriting the values ReCalVertices_Arc left.
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(pOut1, pOut2, pOutCenter, heightM);

            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(pOut1, topPtWorld, pOut2);

            // The radius is measured to the top point, which lies on the same circle as both outer
            // ends.
            outRadiusM = Vector2.Distance(arcCenterPtWorld, topPtWorld);
            double inRadiusM = outRadiusM - barWidthM;

            Vector2 xAxis = new Vector2(1, 0);
            Vector2 outV1 = pOut1 - arcCenterPtWorld;
            Vector2 outV2 = pOut2 - arcCenterPtWorld;
            float startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, outV1));
            float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, outV2));
            // Keeps startAngle above endAngle so the sweep runs from start down to end: start 150
            // and end 30 span 120; start 20 and end 340 becomes 380 and spans 40, crossing 0.
            if (startAngle < endAngle)
            {
                startAngle += 360;
            }

            float degreeSpan = Math.Abs(startAngle - endAngle);
            // 32 equal steps give 33 points; a 120 degree span steps 3.75 degrees.
            float aveDegree = degreeSpan / 32.0f;
            Vector2 inV1 = pIn1 - arcCenterPtWorld;
            Vector2 inV2 = pIn2 - arcCenterPtWorld;
            float startInAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, inV1));
            float endInAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, inV2));

            if (startInAngle < endInAngle)
            {
                startInAngle += 360;
            }

            float degreInSpan = Math.Abs(startInAngle - endInAngle);
            float aveDegreeIn = degreInSpan / 32.0f;

            // i = 32 gives endAngle + span, which is startAngle, and i = 0 gives endAngle, so the
            // points run from the start end to the end end, each at outRadiusM from
            // arcCenterPtWorld.
            for (int i = 32; i >= 0; i--)
            {
                double cosAngleOut = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle + i * aveDegree);

                Vector2d p = new Vector2d();
                p.x = outRadiusM * Math.Cos(cosAngleOut);
                p.y = outRadiusM * Math.Sin(cosAngleOut);
                ptList.Add(p + arcCenterPtWorld);
            }
            return ptList;
        }

        /// <summary>
        /// Repeats the outer construction in locals only, so it leaves the instance's arc fields
        /// untouched; it also returns null for a straight bar.
        /// </summary>
        protected List<Vector2d> GetArcBarInPt()
        {
            if (!IsArcBar())
            {
                return null;
            }

            List<Vector2d> ptList = new List<Vector2d>();
            Vector2d pOut1 = GetOutPosition(startIndex);
            Vector2d pOut2 = GetOutPosition(endIndex);
            Vector2d pIn1 = GetInPosition(startIndex);
            Vector2d pIn2 = GetInPosition(endIndex);
            Vector2d pOutCenter = 0.5 * (pOut1 + pOut2);

            Vector2d pOutTop = VirtualSunHouseHelper.GetLineUpPt(pOut1, pOut2, pOutCenter, heightM);

            Vector2d pArcCenter = VirtualSunHouseHelper.GetArcCenterPt(pOut1, pOutTop, pOut2);

            var outRadiosM = Vector2.Distance(pArcCenter, pOutTop);
            // The inner radius is the outer radius less barWidthM, so the inner arc is concentric
            // with the outer one; the inner end points only fix its angles.
            var inRadiusM = outRadiosM - barWidthM;

            Vector2 xAxis = new Vector2(1, 0);

            Vector2 outV1 = pOut1 - pArcCenter;
            Vector2 outV2 = pOut2 - pArcCenter;
            float startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, outV1));
            float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, outV2));
            if (startAngle < endAngle)
            {
                startAngle += 360;
            }

            float degreeSpan = Math.Abs(startAngle - endAngle);
            float aveDegree = degreeSpan / 32.0f;

            Vector2 inV1 = pIn1 - pArcCenter;
            Vector2 inV2 = pIn2 - pArcCenter;
            float startInAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, inV1));
            float endInAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, inV2));
            if (startInAngle < endInAngle)
            {
                startInAngle += 360;
            }

            float degreInSpan = Math.Abs(startInAngle - endInAngle);
            float aveDegreeIn = degreInSpan / 32.0f;

            // Sweeps the inner points' own range from startInAngle down to endInAngle, so the
            // first and last points lie in the directions of pIn1 and pIn2 but at inRadiusM.
            for (int i = 32; i >= 0; --i)
            {
                var cosAngleIn = VirtualSunHouseHelper.ConvertDegreesToRadians(endInAngle + i * aveDegreeIn);

                Vector2d p = new Vector2d();
                p.x = inRadiusM * Math.Cos(cosAngleIn);
                p.y = inRadiusM * Math.Sin(cosAngleIn);
                ptList.Add(p + pArcCenter);
            }

            return ptList;

        }

        protected void ReCalVertices_Rectangle()
        {
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];

            // Corners go round the quad as outer start, outer end, inner end, inner start,
            // relative to centerPt with z 0; outLineVertices gets the same four.
            vertices[0] = outLineVertices[0] = new Vector3d(
                (GetOutPosition(startIndex) - centerPt).x,
                (GetOutPosition(startIndex) - centerPt).y, 0);

            vertices[1] = outLineVertices[1] = new Vector3d(
                (GetOutPosition(endIndex) - centerPt).x,
                (GetOutPosition(endIndex) - centerPt).y, 0);

            vertices[2] = outLineVertices[2] = new Vector3d(
                (GetInPosition(endIndex) - centerPt).x,
                (GetInPosition(endIndex) - centerPt).y, 0);

            vertices[3] = outLineVertices[3] = new Vector3d(
                (GetInPosition(startIndex) - centerPt).x,
                (GetInPosition(startIndex) - centerPt).y, 0);

            // In the flat case the normals keep their default zero values.
            normals = new Vector3d[4];

            // Two triangles, 0-1-2 and 3-0-2, sharing the diagonal from corner 0 to corner 2.
            triangles = new int[] { 0, 1, 2, 3, 0, 2 };



            uvs = new Vector2d[4];


            // These 2D copies and the line v are taken before the 3D branch replaces vertices,
            // which is what lets the 3D UVs below still use them.
            UnitPoint v0 = new UnitPoint(vertices[0].x, vertices[0].y);
            UnitPoint v1 = new UnitPoint(vertices[1].x, vertices[1].y);
            UnitPoint v2 = new UnitPoint(vertices[2].x, vertices[2].y);
            UnitPoint v3 = new UnitPoint(vertices[3].x, vertices[3].y);

            //this code is for computing UV. we need to compute the length of one side,
            //and the length of the other side, which is the spacing of vertices[3] and the side we need to compute.
            Line v = new Line(v0, v1);
            // u is 0 on the outer edge and 1 on the inner edge; v is a distance from corner 0
            // along the outer edge, with the inner corners measured at the points GetProjectction
            // gives on line v.
            uvs = new Vector2d[]{
            new Vector2d(0, 0),
            new Vector2d(0, Vector2d.Distance(vertices[0], vertices[1])),
            new Vector2d(1, Vector2d.Distance(vertices[0], new Vector2d(v.GetProjectction(v2).X, v.GetProjectction(v2).Y))),
            new Vector2d(1, Vector2d.Distance(vertices[0], new Vector2d(v.GetProjectction(v3).X, v.GetProjectction(v3).Y))),
        };

            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // Six faces with four vertices each, so each face carries its own normals; 36
                // indices make 12 triangles.
                int meshCount = 36;
                vertices = new Vector3d[24];
                normals = new Vector3d[24];
                uvs = new Vector2d[24];
                triangles = new int[meshCount];
                int v_index = 0;
                int i_index = 0;
                // Each face repeats the flat quad's pattern (i, i+1, i+2) and (i+3, i, i+2).
                while (v_index < meshCount)  // 6 faces, 4 vertices each, 6 indices each. 
                {
                    triangles[v_index] = i_index;
                    triangles[v_index + 1] = i_index + 1 ;
                    triangles[v_index + 2] = i_index + 2;

                    triangles[v_index + 3] = i_index + 3;
                    triangles[v_index + 4] = i_index;
                    triangles[v_index + 5] = i_index + 2;

                    v_index += 6;
                    i_index += 4;
                }

                // Subtracting these centres makes the box local to centerPt and puts the two large
                // faces 2 * halfZLength apart in z, 0.08 with the default.
                Vector3d topCenter = new Vector3d(centerPt.x, centerPt.y, halfZLength);
                Vector3d botCenter = new Vector3d(centerPt.x, centerPt.y, -halfZLength);

                //Top
                vertices[0] = (Vector3d)GetOutPosition(startIndex) - topCenter;
                vertices[1] = (Vector3d)GetOutPosition(endIndex) - topCenter;
                vertices[2] = (Vector3d)GetInPosition(endIndex) - topCenter;
                vertices[3] = (Vector3d)GetInPosition(startIndex) - topCenter;

                //Bot
                vertices[4] = (Vector3d)GetOutPosition(endIndex) - botCenter;
                vertices[5] = (Vector3d)GetOutPosition(startIndex) - botCenter;
                vertices[6] = (Vector3d)GetInPosition(startIndex) - botCenter;
                vertices[7] = (Vector3d)GetInPosition(endIndex) - botCenter;

                //左面
                vertices[8] = vertices[5];
                vertices[9] = vertices[4];
                vertices[10] = vertices[1];
                vertices[11] = vertices[0];
                //右面
                vertices[12] = vertices[3];
                vertices[13] = vertices[2];
                vertices[14] = vertices[7];
                vertices[15] = vertices[6];
                //远面
                vertices[16] = vertices[1];
                vertices[17] = vertices[4];
                vertices[18] = vertices[7];
                vertices[19] = vertices[2];
                //近面
                vertices[20] = vertices[5];
                vertices[21] = vertices[0];
                vertices[22] = vertices[3];
                vertices[23] = vertices[6];

                for (int i = 0; i < normals.Length; i = i + 4)
                {
                    normals[i] = Vector3d.zero;
                }
                // Each face gets one fixed axis direction, whatever the slope of the bar in the
                // plane.
                normals[0] = (Vector3d)Vector3.back;
                normals[1] = (Vector3d)Vector3.back;
                normals[2] = (Vector3d)Vector3.back;
                normals[3] = (Vector3d)Vector3.back;

                normals[4] = (Vector3d)Vector3.forward;
                normals[5] = (Vector3d)Vector3.forward;
                normals[6] = (Vector3d)Vector3.forward;
                normals[7] = (Vector3d)Vector3.forward;

                normals[8] = (Vector3d)Vector3.left;
                normals[9] = (Vector3d)Vector3.left;
                normals[10] = (Vector3d)Vector3.left;
                normals[11] = (Vector3d)Vector3.left;

                normals[12] = (Vector3d)Vector3.right;
                normals[13] = (Vector3d)Vector3.right;
                normals[14] = (Vector3d)Vector3.right;
                normals[15] = (Vector3d)Vector3.right;

                normals[16] = (Vector3d)Vector3.up;
                normals[17] = (Vector3d)Vector3.up;
                normals[18] = (Vector3d)Vector3.up;
                normals[19] = (Vector3d)Vector3.up;

                normals[20] = (Vector3d)Vector3.down;
                normals[21] = (Vector3d)Vector3.down;
                normals[22] = (Vector3d)Vector3.down;
                normals[23] = (Vector3d)Vector3.down;
                
                // Every face starts with the flat quad's four UVs; the u values of the top,
                // bottom, left and right faces are then replaced below.
                uvs[0] = uvs[4] = uvs[8] = uvs[12] = uvs[16] = uvs[20] = new Vector2d(0, 0);
                uvs[1] = uvs[5] = uvs[9] = uvs[13] = uvs[17] = uvs[21] = new Vector2d(0, Vector2d.Distance(vertices[0], vertices[1]));
                uvs[2] = uvs[6] = uvs[10] = uvs[14] = uvs[18] = uvs[22] = new Vector2d(1, Vector2d.Distance(vertices[0], new Vector2d(v.GetProjectction(v2).X, v.GetProjectction(v2).Y)));
                uvs[3] = uvs[7] = uvs[11] = uvs[15] = uvs[19] = uvs[23] = new Vector2d(1, Vector2d.Distance(vertices[0], new Vector2d(v.GetProjectction(v3).X, v.GetProjectction(v3).Y)));

                // 3d 材质特殊处理
                double xlength = Vector2d.Distance(vertices[3], new Vector2d(v.GetProjectction(v3)));
                double ourLength = xlength * 2 + halfZLength * 2;

                // These lay four faces side by side on one u strip: top 0 to a, right a to b,
                // bottom b to c, left c to 1. With xlength 0.05 and halfZLength 0.04, ourLength is
                // 0.18, and a, b and c are about 0.278, 0.5 and 0.778.
                uvs[0].x = uvs[1].x = 0;
                uvs[2].x = uvs[3].x = uvs[12].x = uvs[13].x = xlength / ourLength;
                uvs[6].x = uvs[7].x = uvs[14].x = uvs[15].x = (xlength + halfZLength) / ourLength;
                uvs[4].x = uvs[5].x = uvs[8].x = uvs[9].x = ((xlength * 2) + halfZLength) / ourLength;
                uvs[10].x = uvs[11].x = 1;

            }
        }

        protected void ReCalVertices_Arc()
        {

            // 32 segments, each one quad of four vertices and six indices: 128 vertices and 192
            // indices.
            var cacheEdgeStep = 32;
            int resultMeshCount = cacheEdgeStep * 4;
            int resultTriangles = cacheEdgeStep * 6;

            vertices = new Vector3d[resultMeshCount];
            normals = new Vector3d[resultMeshCount];
            triangles = new int[resultTriangles];
            uvs = new Vector2d[resultMeshCount];


            Vector2d pOut1 = GetOutPosition(startIndex);
            Vector2d pOut2 = GetOutPosition(endIndex);
            Vector2d pIn1 = GetInPosition(startIndex);
            Vector2d pIn2 = GetInPosition(endIndex);
            Vector2d pOutCenter = 0.5 * (pOut1 + pOut2);

            // The same arc as GetArcBarOutPt, likewise stored in topPtWorld, arcCenterPtWorld and
            // outRadiusM.
            topPtWorld = VirtualSunHouseHelper.GetLineUpPt(pOut1, pOut2, pOutCenter, heightM);

            arcCenterPtWorld = VirtualSunHouseHelper.GetArcCenterPt(pOut1, topPtWorld, pOut2);

            outRadiusM = Vector2.Distance(arcCenterPtWorld, topPtWorld);
            double inRadiusM = outRadiusM - barWidthM;

            Vector2 xAxis = new Vector2(1, 0);

            Vector2 outV1 = pOut1 - arcCenterPtWorld;
            Vector2 outV2 = pOut2 - arcCenterPtWorld;

            float startAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, outV1));
            float endAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, outV2));
            if (startAngle < endAngle)
            {
                startAngle += 360;
            }

            float degreeSpan = Math.Abs(startAngle - endAngle);
            float aveDegree = degreeSpan / cacheEdgeStep;

            Vector2 inV1 = pIn1 - arcCenterPtWorld;
            Vector2 inV2 = pIn2 - arcCenterPtWorld;
            float startInAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, inV1));
            float endInAngle = VirtualSunHouseHelper.CalAngle(VirtualSunHouseHelper.AngleBetween(xAxis, inV2));

            // Inner angles are wrapped on their own and cut into the same 32 steps, so each outer
            // step pairs with an inner one.
            if (startInAngle < endInAngle)
            {
                startInAngle += 360;
            }

            float degreInSpan = Math.Abs(startInAngle - endInAngle);
            float aveDegreeIn = degreInSpan / cacheEdgeStep;

            var vertexIndex = 0;
            // Segment i runs from angle step i to step i - 1, so the first quad touches the start
            // end and the last quad touches the end end.
            for (int i = cacheEdgeStep; i >= 1; i--)
            {
                var cosAngleOut1 = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle + i * aveDegree);
                var cosAngleOut2 = VirtualSunHouseHelper.ConvertDegreesToRadians(endAngle + (i - 1) * aveDegree);
                var cosAngle1 = VirtualSunHouseHelper.ConvertDegreesToRadians(endInAngle + i * aveDegreeIn);
                var cosAngle2 = VirtualSunHouseHelper.ConvertDegreesToRadians(endInAngle + (i - 1) * aveDegreeIn);

                Vector2d pIn1_1 = new Vector2d();
                pIn1_1.x = inRadiusM * Math.Cos(cosAngle1);
                pIn1_1.y = inRadiusM * Math.Sin(cosAngle1);
                Vector2d pOut1_1 = new Vector2d();
                pOut1_1.x = outRadiusM * Math.Cos(cosAngleOut1);
                pOut1_1.y = outRadiusM * Math.Sin(cosAngleOut1);
                Vector2d pIn1_2 = new Vector2d();
                pIn1_2.x = inRadiusM * Math.Cos(cosAngle2);
                pIn1_2.y = inRadiusM * Math.Sin(cosAngle2);
                Vector2d pOut1_2 = new Vector2d();
                pOut1_2.x = outRadiusM * Math.Cos(cosAngleOut2);
                pOut1_2.y = outRadiusM * Math.Sin(cosAngleOut2);

                // Quad order is inner, outer, next outer, next inner; adding arcCenterPtWorld and
                // subtracting centerPt makes the vertices local to the chord midpoint, as for a
                // straight bar.
                vertices[vertexIndex++] = pIn1_1 + arcCenterPtWorld - centerPt;
                vertices[vertexIndex++] = pOut1_1 + arcCenterPtWorld - centerPt;
                vertices[vertexIndex++] = pOut1_2 + arcCenterPtWorld - centerPt;
                vertices[vertexIndex++] = pIn1_2 + arcCenterPtWorld - centerPt;
            }
           
            // Vertex 4k+1 of each quad gives the outer points from start to end, and vertex 126
            // adds the final outer point, 33 in all.
            List<Vector3d> outsidePointList = new List<Vector3d>();
            var tIndex1 = 0;
            var tIndex2 = 0;
            while (tIndex1 < cacheEdgeStep)
            {

                outsidePointList.Add(vertices[tIndex2 + 1]);
                if (tIndex1 == cacheEdgeStep - 1)
                {
                    outsidePointList.Add(vertices[tIndex2 + 2]);
                }
                tIndex1++;
                tIndex2 += 4;
            }

            // Walking the quads backwards, vertex 4k+3 gives the inner points from end to start,
            // and vertex 0 adds the inner start, closing a 66-point loop.
            var tIndex3 = cacheEdgeStep - 1;
            var tIndex4 = vertices.Length - 4;
            while (tIndex3 >= 0)
            {

                outsidePointList.Add(vertices[tIndex4 + 3]);
                if (tIndex3 == 0)
                {
                    outsidePointList.Add(vertices[tIndex4]);
                }
                tIndex3--;
                tIndex4 -= 4;
            }

            outLineVertices = outsidePointList.ToArray();

            var tIndex5 = 0;
            var tIndex6 = 0;
            // Each quad splits into (i, i+1, i+2) and (i+2, i+3, i), sharing the diagonal from the
            // inner vertex to the next outer vertex.
            while (tIndex5 < resultTriangles)
            {
                triangles[tIndex5] = tIndex6;
                triangles[tIndex5 + 1] = tIndex6 + 1;
                triangles[tIndex5 + 2] = tIndex6 + 2;

                triangles[tIndex5 + 3] = tIndex6 + 2;
                triangles[tIndex5 + 4] = tIndex6 + 3;
                triangles[tIndex5 + 5] = tIndex6 ;

                tIndex5 = tIndex5 + 6;
                tIndex6 = tIndex6 + 4;
            }


            // Every arc vertex gets the same Vector3d.back normal.
            for (int i = 0; i < resultMeshCount; i++)
            {
                normals[i] = Vector3d.back;
            }


        }

    }
}
