/*
 * Turns two frame-relative endpoints into a trimmed quadrilateral whose ends stop at the inner
 * faces of the two neighbour bars, minBar and maxBar. The constructor stores the frame,
 * neighbours, endpoints and bar type, then calls Cal. Cal resolves absolute endpoints and the
 * midpoint and rebuilds the corner, normal, uv and triangle arrays, keeping every corner relative
 * to the midpoint. GetBarDoubleSidePt, CheckIn and GetSidePtGroup read those corners back by
 * adding the centre again. The global show mode decides whether a flat quad or a 24-vertex box is
 * produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 竖挺，贯穿式
    /// 基线为水平或垂直
    /// </summary>
    public class MullionBar : BarBase
    {
        /// <summary>
        /// Depth position of the bar's middle along z; the 3D mesh puts its front and back faces
        /// halfZLength either side of it.
        /// </summary>
        private double zPos;
        /// <summary>
        /// Half the bar's depth in z, so the 3D box is 0.06 deep; it also feeds the uv unwrap
        /// width.
        /// </summary>
        private double halfZLength = 0.03;

        /// <summary>
        /// 竖挺板条 构造函数
        /// </summary>
        /// <param name="_mullionBarPara"></param>
        public MullionBar(MullionBarPara _mullionBarPara)
            : base(_mullionBarPara.heightM, _mullionBarPara.barWidthM)
        {
            typeName = this.GetType().Name;
            DrawQuationType = QuationType.MullionBar;

            ownFrame = _mullionBarPara.frameBase;
            minBar = _mullionBarPara.minBar;
            maxBar = _mullionBarPara.maxBar;
            p1MVector = (Vector2d)_mullionBarPara.p1MVector;
            p2MVector = (Vector2d)_mullionBarPara.p2MVector;
            barType = _mullionBarPara.anyBarType;
            // Must run last, because Cal reads the frame, both neighbours and both endpoints
            // assigned above.
            Cal();
        }

        /// <summary>
        /// barType selects which corner pair GetSidePtGroup returns for a given side.
        /// </summary>
        public AnyBarType BarType
        {
            get { return barType; }
            set { barType = value; }
        }

        #region 虚功能
        /// <summary>
        /// 返回竖挺形状的另两个点（在竖挺两侧）
        /// </summary>
        /// <param name="_sidePt">竖挺一侧中点</param>
        /// <returns>竖挺该侧的两个点</returns>
        public List<Vector2> GetSidePtGroup(Vector2 _sidePt)
        {
            List<Vector2> sideVector2 = new List<Vector2>();
            // Corners are stored relative to the centre, so each one gets CenterPt3 added back
            // before it is flattened to 2D.
            if (barType == AnyBarType.Horizental) // 横向竖挺
            {
                // A point above the baseline gets corners 2 and 1, which come from the GetLineUpPt
                // edge; any other point gets corners 0 and 3 from the GetLineDownPt edge.
                if (_sidePt.y > p1M.y)
                {
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[2]));
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[1]));
                }
                else
                {
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[0]));
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[3]));
                }
            }
            else if (barType == AnyBarType.Vertical) // 纵向竖挺
            {
                // For a vertical bar the mapping flips: a point right of the baseline gets corners
                // 0 and 3, a point on the left gets corners 2 and 1.
                if (_sidePt.x > p1M.x)
                {
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[0]));
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[3]));
                }
                else
                {
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[2]));
                    sideVector2.Add((Vector2)VirtualSunHouseHelper.TransVector3To2(CenterPt3 + vertices[1]));
                }
            }
            // The list is empty when barType is neither horizontal nor vertical.
            return sideVector2;
        }
        #endregion

        #region 重载基类方法
        public override void Cal()
        {
            // The endpoints are kept relative to the frame, so they are resolved again on every
            // Cal and follow any change to the frame.
            p1M = ownFrame.TransVectorToAbsolute(p1MVector);
            p2M = ownFrame.TransVectorToAbsolute(p2MVector);

            centerPt = 0.5 * (p1M + p2M);
            if (IsArcBar())
            {
                ReCalVertices_Arc();
            }
            else
            {
                ReCalVertices_Rectangle();
            }

            // Corners 0 and 3 both lie on the down edge, and corners 1 and 2 on the up edge, so
            // these are the lengths of the two long sides; they differ when a neighbour is slanted
            // or arched.
            double len01 = Vector2d.Distance((Vector2d)vertices[0], (Vector2d)vertices[3]);
            double len02 = Vector2d.Distance((Vector2d)vertices[1], (Vector2d)vertices[2]);
            minLengthM = Math.Min(len01, len02);
            maxLengthM = Math.Max(len01, len02);
        }
        // 输入世界坐标
        public override bool CheckIn(Vector3d _touchPt)
        {
            List<Vector2d> pts1 = GetBarDoubleSidePt();
            List<Vector2d> pts2 = VirtualSunHouseHelper.WorldToScrren(pts1);
            // The test runs against the four corners in world coordinates, taken in outline order.
            bool isIn = VirtualSunHouseHelper.IsInPolygon(_touchPt, pts1);
            return isIn;
        }
        // 两侧点，没有转换成AR坐标系
        public override List<Vector2d> GetBarDoubleSidePt()
        {
            // The order is 0 down-min, 1 up-min, 2 up-max, 3 down-max, which walks round the
            // outline so the list forms a simple polygon.
            return new List<Vector2d>() { (Vector2d)(vertices[0] + CenterPt3), (Vector2d)(vertices[1] + CenterPt3), (Vector2d)(vertices[2] + CenterPt3), (Vector2d)(vertices[3] + CenterPt3) };
        }
        #endregion

        #region 内部功能函数
        protected void ReCalVertices_Rectangle()
        {
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];
            normals = new Vector3d[4];
            // Two triangles, (0,1,2) and (3,0,2), cover the quad.
            triangles = new int[] { 0, 1, 2, 3, 0, 2 };

            // 一份点表示屋檐两侧的位置
            Vector2d vPt10 = VirtualSunHouseHelper.GetLineDownPt(p1M, p2M, p1M, 0.5 * barWidthM);
            // The bar's baseline is offset half its width to each side, giving the two long edge
            // lines, down (vPt10 to vPt20) and up (vPt11 to vPt21).
            Vector2d vPt20 = VirtualSunHouseHelper.GetLineDownPt(p1M, p2M, p2M, 0.5 * barWidthM);
            Vector2d vPt11 = VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p1M, 0.5 * barWidthM);
            Vector2d vPt21 = VirtualSunHouseHelper.GetLineUpPt(p1M, p2M, p2M, 0.5 * barWidthM);

            // 一份点表示ARBar两侧的位置
            Vector2d vPt30 = VirtualSunHouseHelper.GetLineMoveTargetPt(minBar.P1M, minBar.P2M,
                0.5 * (p1M + p2M), minBar.P1M, minBar.BarWidthM * 0.5);
            // Each neighbour's centreline is shifted half that neighbour's width, with this bar's
            // midpoint as the target, giving the neighbour face the bar ends on.
            Vector2d vPt31 = VirtualSunHouseHelper.GetLineMoveTargetPt(minBar.P1M, minBar.P2M,
                0.5 * (p1M + p2M), minBar.P2M, minBar.BarWidthM * 0.5);
            Vector2d vPt40 = VirtualSunHouseHelper.GetLineMoveTargetPt(maxBar.P1M, maxBar.P2M,
                0.5 * (p1M + p2M), maxBar.P1M, maxBar.BarWidthM * 0.5);
            Vector2d vPt41 = VirtualSunHouseHelper.GetLineMoveTargetPt(maxBar.P1M, maxBar.P2M,
                0.5 * (p1M + p2M), maxBar.P2M, maxBar.BarWidthM * 0.5);

            // 求竖挺两侧屋檐点
            Vector2d vInterPt1 = VirtualSunHouseHelper.GetIntersection(vPt10, vPt20, vPt30, vPt31);
            // Each long edge is cut by both neighbour faces: 1 and 3 are on the minBar side, 2 and
            // 4 on the maxBar side, with 1 and 2 on the down edge.
            Vector2d vInterPt2 = VirtualSunHouseHelper.GetIntersection(vPt10, vPt20, vPt40, vPt41);
            Vector2d vInterPt3 = VirtualSunHouseHelper.GetIntersection(vPt11, vPt21, vPt30, vPt31);
            Vector2d vInterPt4 = VirtualSunHouseHelper.GetIntersection(vPt11, vPt21, vPt40, vPt41);

            // When both cuts fall on the same point the quad would have no length, so the second
            // one is moved 0.2 along x; for example, two cuts at (1,1) become (1,1) and (1.2,1).
            if (Vector2d.Distance(vInterPt1, vInterPt2) < VirtualSunHouseHelper.FloatEpsilon)
            {
                vInterPt2 = vInterPt1 + new Vector2d(0.2, 0);
            }
            if (Vector2d.Distance(vInterPt3, vInterPt4) < VirtualSunHouseHelper.FloatEpsilon)
            {
                vInterPt4 = vInterPt3 + new Vector2d(0.2, 0);
            }

            // For an arched neighbour the straight cut is replaced by the edge line's crossing
            // with the arch's inner circle, radius OutRadiusM minus BarWidthM, passed as a squared
            // radius.
            if (minBar.IsArcBar())
            {
                Vector2d vPt_50 = Vector2d.zero, vPt_51 = Vector2d.zero;
                VirtualSunHouseHelper.StraightLineInterCircle(vPt10, vPt20, minBar.ArcCenterPtWorld,
                    (minBar.OutRadiusM - minBar.BarWidthM) * (minBar.OutRadiusM - minBar.BarWidthM), ref vPt_50, ref vPt_51);
                // Of the two crossings, the one nearer the edge's start point is kept, so the cut
                // lands on the side facing this bar.
                vInterPt1 = Vector2d.Distance(vPt_50, vPt10) < Vector2d.Distance(vPt_51, vPt10) ? vPt_50 : vPt_51;

                VirtualSunHouseHelper.StraightLineInterCircle(vPt11, vPt21, minBar.ArcCenterPtWorld,
                    (minBar.OutRadiusM - minBar.BarWidthM) * (minBar.OutRadiusM - minBar.BarWidthM), ref vPt_50, ref vPt_51);
                vInterPt3 = Vector2d.Distance(vPt_50, vPt11) < Vector2d.Distance(vPt_51, vPt11) ? vPt_50 : vPt_51;
            }
            if (maxBar.IsArcBar())
            {
                Vector2d vPt_52 = Vector2d.zero, vPt_53 = Vector2d.zero;
                VirtualSunHouseHelper.StraightLineInterCircle(vPt10, vPt20, maxBar.ArcCenterPtWorld,
                    (maxBar.OutRadiusM - maxBar.BarWidthM) * (maxBar.OutRadiusM - maxBar.BarWidthM), ref vPt_52, ref vPt_53);
                // On the maxBar side the nearer crossing is measured from the edge's end point,
                // vPt20 or vPt21.
                vInterPt2 = Vector2d.Distance(vPt_52, vPt20) < Vector2d.Distance(vPt_53, vPt20) ? vPt_52 : vPt_53;

                VirtualSunHouseHelper.StraightLineInterCircle(vPt11, vPt21, maxBar.ArcCenterPtWorld,
                    (maxBar.OutRadiusM - maxBar.BarWidthM) * (maxBar.OutRadiusM - maxBar.BarWidthM), ref vPt_52, ref vPt_53);
                vInterPt4 = Vector2d.Distance(vPt_52, vPt21) < Vector2d.Distance(vPt_53, vPt21) ? vPt_52 : vPt_53;
            }

            // The corners are stored relative to centerPt in loop order, and the outline keeps its
            // own copy so it stays 2D after the 3D rebuild.
            vertices[0] = outLineVertices[0] = (Vector3d)(vInterPt1 - centerPt);
            vertices[1] = outLineVertices[1] = (Vector3d)(vInterPt3 - centerPt);
            vertices[2] = outLineVertices[2] = (Vector3d)(vInterPt4 - centerPt);
            vertices[3] = outLineVertices[3] = (Vector3d)(vInterPt2 - centerPt);

            UnitPoint p0 = new UnitPoint(vertices[0].x, vertices[0].y);
            UnitPoint p1 = new UnitPoint(vertices[1].x, vertices[1].y);
            UnitPoint p2 = new UnitPoint(vertices[2].x, vertices[2].y);
            UnitPoint p3 = new UnitPoint(vertices[3].x, vertices[3].y);
            // The up edge, from corner 1 to corner 2, is the reference line for v.
            Line yan_xian = new Line(p1, p2);
            // u is 1 on the down edge and 0 on the up edge. v is distance along the up edge from
            // corner 1, so a down corner takes the position of its projection; square ends give
            // corner 0 v = 0 and corner 3 v = the up edge length.
            uvs = new Vector2d[]
            {
                new Vector2d(1, Vector2d.Distance((Vector2d)vertices[1], new Vector2d(yan_xian.GetProjectction(p0).X,yan_xian.GetProjectction(p0).Y))),
                new Vector2d(0, 0),
                new Vector2d(0, Vector2d.Distance((Vector2d)vertices[1], (Vector2d)vertices[2])),
                new Vector2d(1, Vector2d.Distance((Vector2d)vertices[1], new Vector2d(yan_xian.GetProjectction(p3).X,yan_xian.GetProjectction(p3).Y)))
            };
            // The 3D mode replaces every array with a box of six faces with four vertices each, so
            // each face can carry its own normal.
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // 立体显示
                int len = 36;
                vertices = new Vector3d[24];
                normals = new Vector3d[24];
                uvs = new Vector2d[24];
                triangles = new int[len];
                #region 三角形绘制方向
                // 三角形绘制方向应该是：顶点向量与法向量夹角小于90°
                // 顺时针顶点绘制三角形，0，1，2，3，0，2表示外侧，3，2，1，0，2，0表示内侧
                for (int i = 0, j = 0; i < len; i += 6, j += 4)
                {
                    // Each face repeats the quad pattern offset by its first vertex; for example,
                    // i = 6, j = 4 gives 4,5,6,7,4,6.
                    triangles[i] = j;
                    triangles[i + 1] = j + 1;
                    triangles[i + 2] = j + 2;
                    triangles[i + 3] = j + 3;
                    triangles[i + 4] = j;
                    triangles[i + 5] = j + 2;
                }
                #endregion
                // Subtracting these centres puts the front face at z = -(zPos + halfZLength) and
                // the back face at z = -(zPos - halfZLength); with zPos 0 that is -0.03 and +0.03.
                Vector3d zhongxin_1 = new Vector3d(centerPt.x, centerPt.y, zPos + halfZLength);
                Vector3d zhongxin_2 = new Vector3d(centerPt.x, centerPt.y, zPos - halfZLength);
                vertices[0] = (Vector3d)vInterPt1 - zhongxin_1;
                vertices[1] = (Vector3d)vInterPt3 - zhongxin_1;
                vertices[2] = (Vector3d)vInterPt4 - zhongxin_1;
                vertices[3] = (Vector3d)vInterPt2 - zhongxin_1;

                // The back face lists the same corners in reverse order, so its triangles wind the
                // opposite way from the front face.
                vertices[4] = (Vector3d)vInterPt3 - zhongxin_2;
                vertices[5] = (Vector3d)vInterPt1 - zhongxin_2;
                vertices[6] = (Vector3d)vInterPt2 - zhongxin_2;
                vertices[7] = (Vector3d)vInterPt4 - zhongxin_2;

                // The four side faces reuse corner positions: 8 to 11 are the minBar end, 12 to 15
                // the maxBar end, 16 to 19 the up edge and 20 to 23 the down edge.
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

                for (int i = 0; i < normals.Length; i += 4)
                    normals[i] = Vector3d.zero;
                // The normals are fixed axis directions per face and do not depend on which way
                // the bar runs; the front face at negative z faces back.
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

                double scale = 1.0;
                // Every face starts from the flat quad's uv pattern; the x values of the front,
                // back, up and down faces are then overwritten below.
                uvs[0] = uvs[4] = uvs[8] = uvs[12] = uvs[16] = uvs[20] =
                    new Vector2d(scale, Vector2d.Distance(new Vector2d(vertices[1].x, vertices[1].y),
                        new Vector2d(yan_xian.GetProjectction(p0).X, yan_xian.GetProjectction(p0).Y)));
                uvs[1] = uvs[5] = uvs[9] = uvs[13] = uvs[17] = uvs[21] = new Vector2d(0, 0);
                uvs[2] = uvs[6] = uvs[10] = uvs[14] = uvs[18] = uvs[22] = new Vector2d(0, Vector2d.Distance((Vector2d)vertices[1], (Vector2d)vertices[2]));
                uvs[3] = uvs[7] = uvs[11] = uvs[15] = uvs[19] = uvs[23] =
                    new Vector2d(1, Vector2d.Distance((Vector2d)vertices[1], new Vector2d(yan_xian.GetProjectction(p3).X, yan_xian.GetProjectction(p3).Y)));
                // len1 is the bar's width measured at corner 3, the distance from that down corner
                // to the up edge.
                double len1 = Vector2d.Distance((Vector2d)vertices[3], new Vector2d(yan_xian.GetProjectction(p3)));
                // len2 is the perimeter of the cross-section, two widths plus two depths.
                double len2 = len1 * 2 + halfZLength * 2;
                uvs[1].x = uvs[2].x = 0.0;
                // The x values unwrap front, down, back and up faces into one strip; with width
                // 0.05 and half depth 0.03, len2 is 0.16 and u runs 0, 0.3125, 0.5, 0.8125, 1.
                uvs[0].x = uvs[3].x = uvs[21].x = uvs[22].x = len1 / len2;
                uvs[5].x = uvs[6].x = uvs[20].x = uvs[23].x = (len1 + halfZLength) / len2;
                uvs[4].x = uvs[7].x = uvs[17].x = uvs[18].x = (len1 * 2 + halfZLength) / len2;
                uvs[16].x = uvs[19].x = 1.0;
            }
        }
        protected void ReCalVertices_Arc()
        {
        }
        #endregion
    }
}
