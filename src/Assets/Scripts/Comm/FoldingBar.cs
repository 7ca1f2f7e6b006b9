/*
 * Builds the mesh data for a bar folded into two sloped segments that meet at a ridge on the line
 * x = 0, with coordinates centred on the bar's middle. The flat and solid builders allocate the
 * arrays, call their own corner calculation, and then fill normals and UVs. The flat corner
 * calculation also writes the slope angles, section centre points, end offsets and
 * profileLengthLeft that the properties expose. ReCal rebuilds the arrays and puts them into a new
 * Unity Mesh with a material chosen by the show mode. It then stretches the neighbouring bars in
 * the Up/Down or Left/Right lists to meet this bar and recalculates each of them in turn.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Models;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 折构件-橡示截面围成的多边形
    /// </summary>
    public class FoldingBar : Bar
    {
        /// <summary>
        /// Rise of the ridge above the outer corners, in metres. A value whose magnitude is below
        /// FloatEpsilon leaves the Cut45 corners unslanted.
        /// </summary>
        private float _triagnelHeightM;
        /// <summary>
        /// Section centre points in member-local coordinates, rewritten on every flat corner
        /// calculation from the outer top edge of each segment.
        /// </summary>
        private Vector3 leftProfileCenterPtM3;
        private Vector3 rightProfileCenterPtM3;

        /// <summary>
        /// Angles of the left and right top edges from +x, in degrees. The flat calculation writes
        /// them only when the ridge height is non-zero; the solid calculation works out its own
        /// local copies and does not store them.
        /// </summary>
        private float _leftTopslope;
        private float _rightTopslope;

        /// <summary>
        /// End offsets derived from corners moved one bar width along the edge normals. Top offsets
        /// are stored negated and bottom offsets positive.
        /// </summary>
        private float _leftTopOffset;
        private float _leftBottomOffset;
        private float _rightTopOffset;
        private float _rightBottomOffset;

        private int _foldingCount = 2;

        /// <summary>
        /// Fields are assigned before InitAttactBar, InitAlign and CalVertices because the vertex
        /// calculation reads the width, ridge height, cut type and end points.
        /// </summary>
        public FoldingBar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2, float barWidthM, float triagnelHeightM)
            : base()
        {
            _barType = BarType.Triangle;

            _triagnelHeightM = triagnelHeightM;
            TypeName = "FoldingBar";
            P1M = _p1;
            P2M = _p2;

            _barPosition = barPosition;
            _barCutType = barCutType;
            _barWidthM = barWidthM;
            InitAttactBar();
            InitAlign();
            CalVertices();
        }

        public int FoldingCount
        {
            get { return _foldingCount; }
            set
            {
                _foldingCount = value;
            }
        }

        /// <summary>
        /// 折构件折构高度
        /// </summary>
        public float TriagnelHeightM
        {
            get { return _triagnelHeightM; }
            // Setting the height only stores it. Vertices, slopes and offsets stay as they were
            // until ReCal or another vertex calculation runs.
            set
            {
                _triagnelHeightM = value;
            }
        }

        /// <summary>
        /// 折构件折构高度(mm)
        /// </summary>
        public float TriagnelHeightMM
        {
            // Converts metres to millimetres through RoundMM, so 0.25 m reads as 250.
            get { return VirtualCCHelper.RoundMM(_triagnelHeightM * 1000); }
            set
            {
                // Scales millimetres to metres before RoundM, so 250 mm stores 0.25 m. Like the
                // metre setter, it does not rebuild any geometry.
                _triagnelHeightM = VirtualCCHelper.RoundM(value * 0.001F);
            }
        }

        /// <summary>
        /// Read-only; holds whatever the last flat corner calculation produced, so it is only
        /// current after a flat vertex build.
        /// </summary>
        public Vector3 LeftProfileCenterPtM3
        {
            get { return leftProfileCenterPtM3; }
        }

        public Vector3 RightProfileCenterPtM3
        {
            get { return rightProfileCenterPtM3; }
        }
        public float LeftTopslope
        {
            get { return _leftTopslope; }
            // A value set here is replaced the next time the flat calculation runs with a non-zero
            // ridge height.
            set
            {
                _leftTopslope = value;
            }
        }

        public float RightTopslope
        {
            get { return _rightTopslope; }
            set
            {
                _rightTopslope = value;
            }
        }

        /// <summary>
        /// The setters only store values; the flat calculation overwrites all four offsets on every
        /// run.
        /// </summary>
        public float LeftTopOffset
        {
            get { return _leftTopOffset; }
            set { _leftTopOffset = value; }
        }

        public float LeftBottomOffset
        {
            get { return _leftBottomOffset; }
            set { _leftBottomOffset = value; }
        }

        public float RightTopOffset
        {
            get { return _rightTopOffset; }
            set { _rightTopOffset = value; }
        }

        public float RightBottomOffset
        {
            get { return _rightBottomOffset; }
            set { _rightBottomOffset = value; }
        }

        #region 设置顶点
        public override void CalVertices2D()
        {
            // Eight corners: 0–3 form the left segment and 4–7 the right one, with 2/4 and 3/5 on
            // the ridge line x = 0. The four-component point arrays are sized to match.
            _vertices = new Vector3[8];
            _normals = new Vector3[8];
            _vertices4 = new Vector3[8];
            _vertices4World = new Vector3[8];
            // Two quads, each drawn as a pair of triangles sharing a diagonal: 0-1-2 and 3-2-1 for
            // the left segment, 4-5-6 and 7-6-5 for the right.
            _triangles = new int[]{
				// Bottom
				0, 1, 2,
                3, 2, 1,
                4, 5, 6,
                7, 6, 5
			};


            // Must run after _vertices is allocated above, because the method throws on a null
            // array and writes into the existing slots.
            CalVerticesTopValue();
            //此时_vertices赋值完毕
            for (int i = 0; i < _vertices.Length; i++)
            {
                // Copies each corner with a zero fourth component into both the local and the
                // world point arrays, so both start out with the same local coordinates.
                _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                _vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            }
            // Every corner of the flat mesh gets Vector3.back as its normal.
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;
            _normals[4] = Vector3.back;
            _normals[5] = Vector3.back;
            _normals[6] = Vector3.back;
            _normals[7] = Vector3.back;

            // leftOffsetPt is outer corner 1 pushed one bar width along the negated normal of the
            // left top edge 1→3. The left UV heights below are measured as distances from it.
            Vector2 pt1 = _vertices[1];
            Line line1 = new Line(_vertices[1], _vertices[3]);
            UnitPoint pt1s = new UnitPoint(pt1.x, pt1.y);
            UnitPoint _tmp = pt1s.Move(-line1.Normal * _barWidthM);
            Vector2 leftOffsetPt = new Vector2((float)_tmp.X, (float)_tmp.Y);

            // The same construction for the right segment, starting from outer corner 7 and using
            // the edge 5→7.
            Line line2 = new Line(_vertices[5], _vertices[7]);
            UnitPoint pt2s = new UnitPoint(_vertices[7].x, _vertices[7].y);
            _tmp = pt2s.Move(-line2.Normal * _barWidthM);
            Vector2 rightOffsetPt = new Vector2((float)_tmp.X, (float)_tmp.Y);

            _uvs = new Vector2[8];

            // u alternates between 0 and 1 across each segment while v carries metric distances,
            // so the texture scales with segment length. Corner 1 anchors the left quad at (0,0)
            // and corner 7 anchors the right quad at (1,0).
            _uvs[0] = new Vector2(1, Vector2.Distance(_vertices[0], leftOffsetPt));
            _uvs[1] = new Vector2(0, 0);
            _uvs[2] = new Vector2(1, Vector2.Distance(_vertices[2], leftOffsetPt));
            _uvs[3] = new Vector2(0, Vector2.Distance(_vertices[1], _vertices[3]));


            _uvs[4] = new Vector2(0, Vector2.Distance(_vertices[4], rightOffsetPt));
            _uvs[5] = new Vector2(1, Vector2.Distance(_vertices[5], _vertices[7]));
            _uvs[6] = new Vector2(0, Vector2.Distance(_vertices[6], rightOffsetPt));
            _uvs[7] = new Vector2(1, 0);
        }
        #endregion
        #region 设置顶点
        public override void CalVertices3D()
        {
            // Two solids of six faces each, with four vertices per face. That gives 48 vertices
            // and 12 quads, i.e. 72 triangle indices.
            int count = 24 * 3;
            _vertices = new Vector3[24 * 2];
            _normals = new Vector3[24 * 2];
            _vertices4 = new Vector3[24 * 2];
            _triangles = new int[count];
            // Each pass writes one quad of two triangles over four consecutive vertices; for
            // example i = 6 gives 4-5-6 and 7-6-5.
            for (int i = 0, _value = 0; i < count; i += 6, _value += 4)
            {

                _triangles[i] = _value + 0;
                _triangles[i + 1] = _value + 1;
                _triangles[i + 2] = _value + 2;
                _triangles[i + 3] = _value + 3;
                _triangles[i + 4] = _value + 2;
                _triangles[i + 5] = _value + 1;
            }


            // Fills all 48 positions, and their normals, from the corner outline. The UV and
            // normal steps below depend on it having run first.
            CalVerticesTop3DValue();
            //此时_vertices赋值完毕
            _uvs = new Vector2[24 * 2];
            // Every face of the left solid reuses one UV pattern. u alternates 1,0,1,0, and v is
            // the x distance of vertices 1–3 from vertex 0 of the back face.
            _uvs[0] = _uvs[0 + 4] = _uvs[0 + 8] = _uvs[0 + 12] = _uvs[0 + 16] = _uvs[0 + 20] = new Vector2(1, 0);
            _uvs[0 + 1] = _uvs[0 + 1 + 4] = _uvs[0 + 1 + 8] = _uvs[0 + 1 + 12] = _uvs[0 + 1 + 16] = _uvs[0 + 1 + 20] = new Vector2(0, _vertices[1].x - _vertices[0].x);
            _uvs[0 + 2] = _uvs[0 + 2 + 4] = _uvs[0 + 2 + 8] = _uvs[0 + 2 + 12] = _uvs[0 + 2 + 16] = _uvs[0 + 2 + 20] = new Vector2(1, _vertices[2].x - _vertices[0].x);
            _uvs[0 + 3] = _uvs[0 + 3 + 4] = _uvs[0 + 3 + 8] = _uvs[0 + 3 + 12] = _uvs[0 + 3 + 16] = _uvs[0 + 3 + 20] = new Vector2(0, _vertices[3].x - _vertices[0].x);

            // The right solid (24–47) copies the same pattern, so its texture spacing also comes
            // from the left solid's back-face vertices.
            _uvs[24] = _uvs[24 + 4] = _uvs[24 + 8] = _uvs[24 + 12] = _uvs[24 + 16] = _uvs[24 + 20] = new Vector2(1, 0);
            _uvs[24 + 1] = _uvs[24 + 1 + 4] = _uvs[24 + 1 + 8] = _uvs[24 + 1 + 12] = _uvs[24 + 1 + 16] = _uvs[24 + 1 + 20] = new Vector2(0, _vertices[1].x - _vertices[0].x);
            _uvs[24 + 2] = _uvs[24 + 2 + 4] = _uvs[24 + 2 + 8] = _uvs[24 + 2 + 12] = _uvs[24 + 2 + 16] = _uvs[24 + 2 + 20] = new Vector2(1, _vertices[2].x - _vertices[0].x);
            _uvs[24 + 3] = _uvs[24 + 3 + 4] = _uvs[24 + 3 + 8] = _uvs[24 + 3 + 12] = _uvs[24 + 3 + 16] = _uvs[24 + 3 + 20] = new Vector2(0, _vertices[3].x - _vertices[0].x);

            // Copies each position with a zero fourth component; this solid path leaves the world
            // array as it was.
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            }
            // Normals are set per group of four: back, forward, left, right, up, down. These
            // values were already written while placing the vertices, and the right solid's 24–47
            // keep the normals set there.
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;

            _normals[4] = Vector3.forward;
            _normals[5] = Vector3.forward;
            _normals[6] = Vector3.forward;
            _normals[7] = Vector3.forward;

            _normals[8] = Vector3.left;
            _normals[9] = Vector3.left;
            _normals[10] = Vector3.left;
            _normals[11] = Vector3.left;

            _normals[12] = Vector3.right;
            _normals[13] = Vector3.right;
            _normals[14] = Vector3.right;
            _normals[15] = Vector3.right;

            _normals[16] = Vector3.up;
            _normals[17] = Vector3.up;
            _normals[18] = Vector3.up;
            _normals[19] = Vector3.up;

            _normals[20] = Vector3.down;
            _normals[21] = Vector3.down;
            _normals[22] = Vector3.down;
            _normals[23] = Vector3.down;
        }
        #endregion
        #region 计算顶点值
        /// <summary>
        /// 计算折构件顶点值
        /// </summary>
        private void CalVerticesTopValue()
        {
            // The array is not allocated here. The caller must size it to eight first, and a null
            // array raises an exception.
            if (_vertices == null)
            {
                throw new System.Exception("Bar未初始化，顶点及三角数组异常");
            }

            float _barWidth = _barWidthM;
            float fhalfBarWidth = _barWidth * 0.5F;
            float _halfLength = HalfLengthM;


            // Only Cut45 seeds the outline: outer corners sit at ±halfLength, inner bottom corners
            // one bar width inward, the ridge top at fhalfBarWidth plus the ridge height, and the
            // inner ridge point at the origin. With halfLength 1, width 0.1 and height 0.2: corner
            // 1 = (-1, 0.05), 0 = (-0.9, -0.05), 3 = (0, 0.25), 6 = (0.9, -0.05), 7 = (1, 0.05).
            if (_barCutType == BarCutType.Cut45)
            {
                _vertices[0] = new Vector3(-_halfLength + _barWidth, -fhalfBarWidth);
                _vertices[1] = new Vector3(-_halfLength, fhalfBarWidth);
                _vertices[2] = new Vector3(0, 0);
                _vertices[3] = new Vector3(0, fhalfBarWidth + _triagnelHeightM);

                // The right segment shares the ridge line with the left one, so corners 4 and 5
                // start as copies of 2 and 3.
                _vertices[4] = _vertices[2];
                _vertices[5] = _vertices[3];
                _vertices[6] = new Vector3(_halfLength - _barWidth, -fhalfBarWidth);
                _vertices[7] = new Vector3(_halfLength, fhalfBarWidth);
            }

            // Slanted inner edges are computed only for a non-zero height. With zero height the
            // angle would be 0 and the barWidth / sin division below would have no finite result,
            // so the flat Cut45 corners are kept.
            if (Math.Abs(_triagnelHeightM) >= VirtualCCHelper.FloatEpsilon)
            {
                // v1 runs along the left top edge from outer corner 1 to ridge top 3. Its angle
                // from +x becomes the left slope in degrees; in the example it is about 11.31°.
                Vector2 v1 = new Vector2(0, _triagnelHeightM + fhalfBarWidth) - new Vector2(-_halfLength, fhalfBarWidth);

                Vector2 v2 = new Vector2(1, 0);

                _leftTopslope = VirtualCCHelper.AngleBetween(v2, v1);

                float fTopslope = VirtualCCHelper.ConvertDegreesToRadians(_leftTopslope);
                // v3 lies on y = fhalfBarWidth, barWidth / sin(θ) inside the outer corner. The
                // line through v3 at angle θ is therefore parallel to the top edge and one bar
                // width from it. Example: sin ≈ 0.196, barWidth / sin ≈ 0.51, v3 ≈ (-0.49, 0.05).
                Vector2 v3 = new Vector2((float)(-_halfLength + _barWidth / Math.Sin(fTopslope)), fhalfBarWidth);

                // v4 is one unit further along that slope, giving GetIntersection a second point
                // on the inner edge line.
                Vector2 v4 = new Vector2((float)(v3.x + Math.Cos(fTopslope)), (float)(v3.y + Math.Sin(fTopslope)));

                Vector2 v5 = new Vector2(0, 0);
                Vector2 v6 = new Vector2(0, 1);

                // Crossing the inner edge with the vertical x = 0 gives the inner ridge point,
                // which both segments share through corners 2 and 4. Example: y ≈ 0.05 + 0.49 ×
                // 0.2 ≈ 0.148.
                Vector2 intersectPt = VirtualCCHelper.GetIntersection(v3, v4, v5, v6);
                _vertices[2] = intersectPt;

                _vertices[4] = intersectPt;

                // Crossing the same line with x = -halfLength + barWidth moves corner 0 onto the
                // inner edge. Example: y ≈ 0.05 − 0.41 × 0.2 ≈ -0.032.
                Vector2 v7 = new Vector2(-_halfLength + _barWidth, 0);
                Vector2 v8 = new Vector2(-_halfLength + _barWidth, 1);
                Vector2 intersectPt2 = VirtualCCHelper.GetIntersection(v3, v4, v7, v8);
                _vertices[0] = intersectPt2;


                // v12 runs from the ridge top down to the right outer corner. The right inner edge
                // starts from the shared inner ridge point rather than from an offset of its own,
                // and it meets x = halfLength − barWidth at corner 6.
                Vector2 v12 = new Vector2(_halfLength, fhalfBarWidth) - new Vector2(0, _triagnelHeightM + fhalfBarWidth);

                _rightTopslope = VirtualCCHelper.AngleBetween(v2, v12);
                float fTopslope2 = VirtualCCHelper.ConvertDegreesToRadians(_rightTopslope);
                Vector2 v13 = intersectPt;
                Vector2 v14 = new Vector2((float)(v13.x + Math.Cos(fTopslope2)), (float)(v13.y + Math.Sin(fTopslope2)));


                Vector2 v15 = new Vector2(_halfLength - _barWidth, 0);
                Vector2 v16 = new Vector2(_halfLength - _barWidth, 1);
                Vector2 intersectPt3 = VirtualCCHelper.GetIntersection(v13, v14, v15, v16);
                _vertices[6] = intersectPt3;

            }
            #region 计算左截面中心点的坐标
            //计算左截面中心点
            Vector2 lefttmp = (_vertices[1] + _vertices[3]) * 0.5F;

            //_vertices 坐标的原点在构件的中点
            Line lefttmpLeftLine = new Line(_vertices[1], _vertices[3]);
            // The left section centre is the midpoint of top edge 1→3 moved half a bar width along
            // the negated edge normal. In the example the midpoint before the move is (-0.5,
            // 0.15).
            UnitPoint lefttmpLeftCenterPt = new UnitPoint(lefttmp.x, lefttmp.y);
            UnitPoint lefttmpLeftCenterHalfPt2 = lefttmpLeftCenterPt.Move(-lefttmpLeftLine.Normal * _barWidthM * 0.5F);

            Vector2 _tmpLeftPoint = new Vector2((float)lefttmpLeftCenterHalfPt2.X, (float)lefttmpLeftCenterHalfPt2.Y);

            //左剖面中心点
            leftProfileCenterPtM3 = _tmpLeftPoint;
            #endregion

            #region 计算右截面中心点的坐标
            //计算右截面中心点
            Vector2 righttmp = (_vertices[5] + _vertices[7]) * 0.5F;

            //_vertices 坐标的原点在构件的中点
            Line righttmpLeftLine = new Line(_vertices[5], _vertices[7]);
            // The right section centre is built the same way from edge 5→7.
            UnitPoint righttmpLeftCenterPt = new UnitPoint(righttmp.x, righttmp.y);
            UnitPoint righttmpLeftCenterHalfPt2 = righttmpLeftCenterPt.Move(-righttmpLeftLine.Normal * _barWidthM * 0.5F);

            Vector2 _tmpRightPoint = new Vector2((float)righttmpLeftCenterHalfPt2.X, (float)righttmpLeftCenterHalfPt2.Y);
            //右剖面中心点
            rightProfileCenterPtM3 = _tmpRightPoint;
            #endregion


            // Copies of corners 1, 3, 5 and 7 are moved one full bar width along the negated edge
            // normals, the same move used for the UV offset points.
            Vector2 lefttop = _vertices[1];
            Vector2 leftbottom = _vertices[3];
            Vector2 rightleft = _vertices[5];
            Vector2 rightright = _vertices[7];
            UnitPoint lefttopUP = new UnitPoint(lefttop.x, lefttop.y);
            UnitPoint leftbottomUP = new UnitPoint(leftbottom.x, leftbottom.y);
            UnitPoint rightleftUP = new UnitPoint(rightleft.x, rightleft.y);
            UnitPoint rightrightUP = new UnitPoint(rightright.x, rightright.y);

            leftbottomUP = leftbottomUP.Move(-lefttmpLeftLine.Normal * _barWidthM);
            lefttopUP = lefttopUP.Move(-lefttmpLeftLine.Normal * _barWidthM);

            rightrightUP = rightrightUP.Move(-righttmpLeftLine.Normal * _barWidthM);
            rightleftUP = rightleftUP.Move(-righttmpLeftLine.Normal * _barWidthM);
            lefttop = new Vector2((float)lefttopUP.X, (float)lefttopUP.Y);
            leftbottom = new Vector2((float)leftbottomUP.X, (float)leftbottomUP.Y);
            rightleft = new Vector2((float)rightleftUP.X, (float)rightleftUP.Y);
            rightright = new Vector2((float)rightrightUP.X, (float)rightrightUP.Y);

            // Each offset is a distance from a moved corner to an inner corner: left top from
            // moved 3 to ridge point 2, left bottom from moved 1 to corner 0, right top from moved
            // 7 to 6, right bottom from moved 5 to 4. Top offsets are negated.
            _leftTopOffset = -Vector2.Distance(leftbottom, _vertices[2]);
            _leftBottomOffset = Vector2.Distance(lefttop, _vertices[0]);

            _rightTopOffset = -Vector2.Distance(rightright, _vertices[6]);
            _rightBottomOffset = Vector2.Distance(rightleft, _vertices[4]);

            // profileLengthLeft is the length of the left top edge; in the example √(1² + 0.2²) ≈
            // 1.02.
            profileLengthLeft = Vector2.Distance(_vertices[1], _vertices[3]);
        }

        private void CalVerticesTop3DValue()
        {
            if (_vertices == null)
            {
                throw new System.Exception("Bar未初始化，顶点及三角数组异常");
            }

            float _barWidth = _barWidthM;
            float fhalfBarWidth = _barWidth * 0.5F;
            float _halfLength = HalfLengthM;
            float _halfZLength = HalfZLength;

            // The outline is built in a local eight-point array because _vertices here holds the
            // 48 solid vertices that are extruded from it.
            Vector2[] _tempVerticesTop;
            _tempVerticesTop = new Vector2[8];
            if (_barCutType == BarCutType.Cut45)
            {
                _tempVerticesTop[0] = new Vector2(-_halfLength + _barWidth, -fhalfBarWidth);
                _tempVerticesTop[1] = new Vector2(-_halfLength, fhalfBarWidth);
                _tempVerticesTop[2] = new Vector2(0, 0);
                _tempVerticesTop[3] = new Vector2(0, fhalfBarWidth + _triagnelHeightM);

                _tempVerticesTop[4] = _tempVerticesTop[2];
                _tempVerticesTop[5] = _tempVerticesTop[3];
                _tempVerticesTop[6] = new Vector2(_halfLength - _barWidth, -fhalfBarWidth);
                _tempVerticesTop[7] = new Vector2(_halfLength, fhalfBarWidth);
            }

            // Uses the same slope construction as the flat calculation, but the angles stay local,
            // so LeftTopslope and RightTopslope are not updated by the solid path.
            if (Math.Abs(_triagnelHeightM) >= VirtualCCHelper.FloatEpsilon)
            {
                Vector2 v1 = new Vector2(0, _triagnelHeightM + fhalfBarWidth) - new Vector2(-_halfLength, fhalfBarWidth);

                Vector2 v2 = new Vector2(1, 0);

                float topslope = VirtualCCHelper.AngleBetween(v2, v1);

                float fTopslope = VirtualCCHelper.ConvertDegreesToRadians(topslope);
                Vector2 v3 = new Vector2((float)(-_halfLength + _barWidth / Math.Sin(fTopslope)), fhalfBarWidth);

                Vector2 v4 = new Vector2((float)(v3.x + Math.Cos(fTopslope)), (float)(v3.y + Math.Sin(fTopslope)));

                Vector2 v5 = new Vector2(0, 0);
                Vector2 v6 = new Vector2(0, 1);

                Vector2 intersectPt = VirtualCCHelper.GetIntersection(v3, v4, v5, v6);
                _tempVerticesTop[2] = intersectPt;

                _tempVerticesTop[4] = intersectPt;

                Vector2 v7 = new Vector2(-_halfLength + _barWidth, 0);
                Vector2 v8 = new Vector2(-_halfLength + _barWidth, 1);
                Vector2 intersectPt2 = VirtualCCHelper.GetIntersection(v3, v4, v7, v8);
                _tempVerticesTop[0] = intersectPt2;


                Vector2 v12 = new Vector2(_halfLength, fhalfBarWidth) - new Vector2(0, _triagnelHeightM + fhalfBarWidth);

                float topslope1 = VirtualCCHelper.AngleBetween(v2, v12);
                float fTopslope2 = VirtualCCHelper.ConvertDegreesToRadians(topslope1);
                Vector2 v13 = intersectPt;
                Vector2 v14 = new Vector2((float)(v13.x + Math.Cos(fTopslope2)), (float)(v13.y + Math.Sin(fTopslope2)));


                Vector2 v15 = new Vector2(_halfLength - _barWidth, 0);
                Vector2 v16 = new Vector2(_halfLength - _barWidth, 1);
                Vector2 intersectPt3 = VirtualCCHelper.GetIntersection(v13, v14, v15, v16);
                _tempVerticesTop[6] = intersectPt3;

            }

            // Left solid: the back face 0–3 sits at z = zPos − halfZ and the front face 4–7 at z =
            // zPos + halfZ. The front corners are listed in swapped pairs (2,3,0,1), so the front
            // triangles wind the opposite way in x–y.
            _vertices[0] = new Vector3(_tempVerticesTop[0].x, _tempVerticesTop[0].y, zPos - _halfZLength);
            _vertices[1] = new Vector3(_tempVerticesTop[1].x, _tempVerticesTop[1].y, zPos - _halfZLength);
            _vertices[2] = new Vector3(_tempVerticesTop[2].x, _tempVerticesTop[2].y, zPos - _halfZLength);
            _vertices[3] = new Vector3(_tempVerticesTop[3].x, _tempVerticesTop[3].y, zPos - _halfZLength);

            _vertices[4] = new Vector3(_tempVerticesTop[2].x, _tempVerticesTop[2].y, zPos + _halfZLength);
            _vertices[5] = new Vector3(_tempVerticesTop[3].x, _tempVerticesTop[3].y, zPos + _halfZLength);
            _vertices[6] = new Vector3(_tempVerticesTop[0].x, _tempVerticesTop[0].y, zPos + _halfZLength);
            _vertices[7] = new Vector3(_tempVerticesTop[1].x, _tempVerticesTop[1].y, zPos + _halfZLength);

            // Side faces reuse cap positions as separate copies so each face can carry its own
            // normal. 8–11 form the outer end, 12–15 the ridge end, 16–19 the top edge and 20–23
            // the inner edge.
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];

            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];

            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];

            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];

            // Normals are set by face group in the same order the triangles index them.
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;

            _normals[4] = Vector3.forward;
            _normals[5] = Vector3.forward;
            _normals[6] = Vector3.forward;
            _normals[7] = Vector3.forward;

            _normals[8] = Vector3.left;
            _normals[9] = Vector3.left;
            _normals[10] = Vector3.left;
            _normals[11] = Vector3.left;

            _normals[12] = Vector3.right;
            _normals[13] = Vector3.right;
            _normals[14] = Vector3.right;
            _normals[15] = Vector3.right;

            _normals[16] = Vector3.up;
            _normals[17] = Vector3.up;
            _normals[18] = Vector3.up;
            _normals[19] = Vector3.up;

            _normals[20] = Vector3.down;
            _normals[21] = Vector3.down;
            _normals[22] = Vector3.down;
            _normals[23] = Vector3.down;


            // The right solid repeats the same layout from outline corners 4–7, shifted by 24.
            _vertices[24] = new Vector3(_tempVerticesTop[4].x, _tempVerticesTop[4].y, zPos - _halfZLength);
            _vertices[25] = new Vector3(_tempVerticesTop[5].x, _tempVerticesTop[5].y, zPos - _halfZLength);
            _vertices[26] = new Vector3(_tempVerticesTop[6].x, _tempVerticesTop[6].y, zPos - _halfZLength);
            _vertices[27] = new Vector3(_tempVerticesTop[7].x, _tempVerticesTop[7].y, zPos - _halfZLength);

            _vertices[28] = new Vector3(_tempVerticesTop[6].x, _tempVerticesTop[6].y, zPos + _halfZLength);
            _vertices[29] = new Vector3(_tempVerticesTop[7].x, _tempVerticesTop[7].y, zPos + _halfZLength);
            _vertices[30] = new Vector3(_tempVerticesTop[4].x, _tempVerticesTop[4].y, zPos + _halfZLength);
            _vertices[31] = new Vector3(_tempVerticesTop[5].x, _tempVerticesTop[5].y, zPos + _halfZLength);

            _vertices[32] = _vertices[30];
            _vertices[33] = _vertices[31];
            _vertices[34] = _vertices[24];
            _vertices[35] = _vertices[25];

            _vertices[36] = _vertices[26];
            _vertices[37] = _vertices[27];
            _vertices[38] = _vertices[28];
            _vertices[39] = _vertices[29];

            _vertices[40] = _vertices[25];
            _vertices[41] = _vertices[31];
            _vertices[42] = _vertices[27];
            _vertices[43] = _vertices[29];

            _vertices[44] = _vertices[26];
            _vertices[45] = _vertices[28];
            _vertices[46] = _vertices[24];
            _vertices[47] = _vertices[30];

            // The right solid's groups get the same normal sequence as the left solid's.
            _normals[24] = Vector3.back;
            _normals[25] = Vector3.back;
            _normals[26] = Vector3.back;
            _normals[27] = Vector3.back;

            _normals[28] = Vector3.forward;
            _normals[29] = Vector3.forward;
            _normals[30] = Vector3.forward;
            _normals[31] = Vector3.forward;

            _normals[32] = Vector3.left;
            _normals[33] = Vector3.left;
            _normals[34] = Vector3.left;
            _normals[35] = Vector3.left;

            _normals[36] = Vector3.right;
            _normals[37] = Vector3.right;
            _normals[38] = Vector3.right;
            _normals[39] = Vector3.right;

            _normals[40] = Vector3.up;
            _normals[41] = Vector3.up;
            _normals[42] = Vector3.up;
            _normals[43] = Vector3.up;

            _normals[44] = Vector3.down;
            _normals[45] = Vector3.down;
            _normals[46] = Vector3.down;
            _normals[47] = Vector3.down;
        }
        #endregion
        #region 对参数赋新值
        /// <summary>
        /// Replaces the end points, position and cut type and resets _topslope to 0. Width and
        /// ridge height stay, and nothing is recalculated until ReCal.
        /// </summary>
        public override void UpdateBar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2)
        {
            P1M = _p1;
            P2M = _p2;
            _barPosition = barPosition;
            _barCutType = barCutType;
            _topslope = 0F; //梯形底边轴线的旋转角度
        }
        /// <summary>
        /// Also sets the join type and ridge height; _topslope is left unchanged.
        /// </summary>
        public override void UpdateBar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2, float triagnelHeightM, QuaDrangleBarJoinType quaDrangleBarJoinType = QuaDrangleBarJoinType.StraightInclined)
        {
            P1M = _p1;
            P2M = _p2;
            _barPosition = barPosition;
            _barCutType = barCutType;
            _quaDrangleBarJoinType = quaDrangleBarJoinType;
            _triagnelHeightM = triagnelHeightM;
        }

        /// <summary>
        /// Rounds both points with RoundM. UpdateSize uses this overload, so a FoldingBar adjusted
        /// as a neighbour gets rounded end points.
        /// </summary>
        public override void UpdateBar(Vector2 _p1, Vector2 _p2)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        /// <summary>
        /// Keeps the given slope, which ReCal uses to recentre top-position bars.
        /// </summary>
        public override void UpdateBar(Vector2 _p1, Vector2 _p2, float topslope)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
            _topslope = topslope;
        }



        /// <summary>
        /// Only the end points change; the caller must follow with ReCal, as the neighbour loops
        /// below do.
        /// </summary>
        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            UpdateBar(_p1, _p2);
        }
        #endregion
        public override void ReCal()
        {
            // Geometry is rebuilt first so the mesh below gets current arrays. Without an attached
            // object the method stops after that, leaving the mesh and the neighbours untouched.
            CalVertices();

            if (AttachObject == null)
            {
                Debug.Log("FROM Bar:AttactObject is null");
                return;
            }

            // ThreeDMode loads Materials/BarThree, while FourDMode and every other mode load
            // Materials/Bar. When the load returns null, the renderer keeps its current material.
            MeshRenderer renderer = AttachObject.GetComponent<MeshRenderer>();
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.FourDMode)
            {
                Material newMat = Resources.Load<Material>("Materials/Bar");
                if (newMat != null)
                {
                    renderer.material = newMat;
                }
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                Material newMat = Resources.Load<Material>("Materials/BarThree");
                if (newMat != null)
                {
                    renderer.material = newMat;
                }
            }
            else
            {
                Material newMat = Resources.Load<Material>("Materials/Bar");
                if (newMat != null)
                {
                    renderer.material = newMat;
                }
            }


            MeshFilter filter = AttachObject.GetComponent<MeshFilter>();
            // The filter's own Mesh instance is cleared and refilled on every call. Vertices are
            // assigned before triangles because Unity checks triangle indices against the current
            // vertex count, and uv and normals must match that count.
            Mesh mesh = filter.mesh;
            mesh.Clear();
            mesh.vertices = _vertices;
            mesh.triangles = _triangles;
            mesh.uv = _uvs;
            mesh.normals = _normals;
            filter.mesh = mesh;




            //局部坐标赋值
            SelfManager sm = AttachObject.GetComponent<SelfManager>();
            // Local position defaults to PosOffset3M. A top-position bar with a non-zero _topslope
            // is recentred on the midpoint of its end points; for example P1M (0,2) and P2M (4,2)
            // give (2,2).
            sm.LocalPos = PosOffset3M;
            //斜楼板和水平板，当斜角不为0时，重新定位构件中心点到梯形中心处
            if (_barPosition == BarPosition.Top && Math.Abs(_topslope) >= VirtualCCHelper.FloatEpsilon)
            {
                sm.LocalPos = (P1M + P2M) * 0.5F;
            }
            // The world points and their count are handed to SelfManager before Refresh, so
            // Refresh works with the new values.
            sm.Vertices4World = Vertices4World;
            sm.ptNumber = Vertices4World.Length;
            sm.Refresh();


            // A horizontal bar makes the bars below it end at its P1M.y and the bars above it
            // start at its P2M.y. Each neighbour's ReCal then repeats the adjustment for its own
            // lists. Example: with P1M.y = 3, a lower bar's P2M moves from (1,0) to (1,3).
            if (IsHorizontal())
            {
                DownList.ForEach(x =>
                {
                    x.UpdateSize(x.P1M, new Vector2(x.P2M.x, P1M.y));
                    x.ReCal();
                });

                //y方向对应的上下依赖偏移也要适应变化
                UpList.ForEach(x =>
                {
                    x.UpdateSize(new Vector2(x.P1M.x, P2M.y), x.P2M);
                    x.ReCal();
                });

            }
            else if (IsVertical())
            {
                // A vertical bar makes the bars on its left end at its P1M.x and the bars on its
                // right start at its P2M.x, again recalculating each neighbour.
                LeftList.ForEach(x =>
                {
                    x.UpdateSize(x.P1M, new Vector2(P1M.x, x.P2M.y));
                    x.ReCal();
                });
                //x方向对应的左右依赖偏移也要适应变化
                RightList.ForEach(x =>
                {
                    x.UpdateSize(new Vector2(P2M.x, x.P1M.y), x.P2M);
                    x.ReCal();
                });
            }
        }

    }


}
