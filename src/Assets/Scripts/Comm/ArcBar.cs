/*
 * Builds the mesh for a curved bar. A circle is fitted to the bar's two end points and an arc
 * height, and the ring between an outer radius and an inner radius (outer minus bar width) is
 * split into 40 segments. From these it writes vertices, triangles, normals, UVs and a closed
 * outline. The arc type chosen at construction selects one of four builders, which differ in where
 * the inner arc ends: on the base line, on vertical lines one bar width in, on a horizontal line
 * one bar width up, or on lines through offset end points. CalVertices2D and CalVertices3D
 * allocate the arrays, set a fixed four-vertex triangle pattern and call the matching builder; the
 * 3D builders extrude every quad into a 24-vertex block between zPos minus and plus HalfZLength.
 * ReCal loads a material, pushes the arrays into the attached MeshFilter and hands the outline to
 * the SelfManager, while the properties and GetMinY read back the centre, radii and inner end
 * points that the builders store relative to CenterPtM.
 */
using UnityEngine;
using Assets.Scripts.Models;
using System;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 弧形板
    /// </summary>
    public class ArcBar : Bar
    {
        /// <summary>
        /// Circle centre in bar-local coordinates, i.e. relative to CenterPtM; every builder
        /// overwrites it, and ArcCenterWorldPt adds CenterPtM back.
        /// </summary>
        protected Vector2 arcCenterPt;
        /// <summary>
        /// Distance from the centre to the apex point; each builder sets it and then sets inRadius
        /// to it minus _barWidthM, so the two radii always differ by exactly the bar width.
        /// </summary>
        private float outRadius;
        private float inRadius;
        /// <summary>
        /// Chooses the builder in CalVertices(int) and Cal3D; it is assigned only in Init, so a bar
        /// keeps the arc type it was constructed with.
        /// </summary>
        private ArcBarType arcBarType;
        /// <summary>
        /// Local inner end points. The Horizental builder sets them to the end points shifted
        /// inward by one bar width; the Vertical and FrameArc builders set them to circle
        /// intersections; CalVerticesFrameUC leaves them alone and fills LeftInPtLocal and
        /// RightInPtLocal instead. GetMinY reads leftInPt.y.
        /// </summary>
        private Vector2 leftInPt;
        private Vector2 rightInPt;//记录内外弧端点以计算UV值

        //框架独有
        private Vector2 p1Offset;
        /// <summary>
        /// Both offsets are set only by the eight-argument constructor and read only by
        /// CalVerticesFrameUC, where they move the end points to define the inner cut lines; the
        /// other constructors leave them at Vector2.zero.
        /// </summary>
        private Vector2 p2Offset;

        /// <summary>
        /// 最左侧外侧切点
        /// </summary>
        public Vector2 LeftOutPtLocal = new Vector2();
        /// <summary>
        /// 最左侧内侧切点
        /// </summary>
        public Vector2 LeftInPtLocal = new Vector2();
        /// <summary>
        /// 最右侧外侧切点
        /// </summary>
        public Vector2 RightOutPtLocal = new Vector2();
        /// <summary>
        /// 最右侧内侧切点
        /// </summary>
        public Vector2 RightInPtLocal = new Vector2();

        /// <summary>
        /// Apex height in metres above the base line y = 0 for the Horizental, Vertical and
        /// FrameArc builders, which place the apex at (0, height); Init overwrites the 0.5 default
        /// with the constructor argument.
        /// </summary>
        protected float _arcHeightM = 0.5f;


        /// <summary>
        /// 弧形板
        /// </summary>
        /// <param name="barPosition">水平位置</param>
        /// <param name="_p1">下边界左（右）点坐标</param>
        /// <param name="_p2">下边界右（左）点坐标</param>
        /// <param name="barWidthM">顶、底、侧板宽度</param>
        /// <param name="arcHeightM">顶板上凸高度，若为底板向上为正</param>
        public ArcBar(BarPosition barPosition, Vector2 _p1, Vector2 _p2, float barWidthM, float arcHeightM)
        {
            // Shorthand that always builds a Horizental arc with no end offsets.
            Init(barPosition, ArcBarType.Horizental, _p1, _p2, barWidthM, arcHeightM);
        }
        /// <summary>
        /// Same as above but with a caller-chosen arc type; p1Offset and p2Offset stay zero, which
        /// matters only for FrameUC.
        /// </summary>
        public ArcBar(BarPosition barPosition, ArcBarType _arcBarType, Vector2 _p1, Vector2 _p2, float barWidthM, float arcHeightM)
        {
            Init(barPosition, _arcBarType, _p1, _p2, barWidthM, arcHeightM);
        }
        /// <summary>
        /// The offsets must be stored before Init, because Init ends by computing the vertices and
        /// the FrameUC builder reads them then.
        /// </summary>
        public ArcBar(BarPosition barPosition, ArcBarType _arcBarType, Vector2 _p1, Vector2 _p2, float barWidthM, float arcHeightM, Vector2 _p1Offset, Vector2 _p2Offset)
        {
            p1Offset = _p1Offset;
            p2Offset = _p2Offset;
            Init(barPosition, _arcBarType, _p1, _p2, barWidthM, arcHeightM);
        }


        /// <summary>
        /// Raw metre value with no rounding; assigning it stores the height only, and the mesh
        /// changes on the next vertex build.
        /// </summary>
        public float ArcHeightM
        {
            get { return _arcHeightM; }
            set { _arcHeightM = value; }
        }

        /// <summary>
        /// Millimetre view of the same height: 0.5 m reads as 500 after the helper's rounding, and
        /// writing 250 stores 0.25 m after RoundM.
        /// </summary>
        public float ArcHeightMM
        {
            get { return VirtualCCHelper.RoundMM(_arcHeightM * 1000); }
            set { _arcHeightM = VirtualCCHelper.RoundM(value * 0.001f); }
        }

        public Vector2 ArcCenterPt
        {
            get { return arcCenterPt; }
            set { arcCenterPt = value; }
        }

        /// <summary>
        /// Local centre plus CenterPtM; for a centre of (0, -0.75) and CenterPtM (2, 1) this is (2,
        /// 0.25).
        /// </summary>
        public Vector2 ArcCenterWorldPt
        {
            get { return arcCenterPt + CenterPtM; }
        }

        /// <summary>
        /// The setter only changes the stored value; the next builder run recomputes both radii
        /// from the apex and bar width.
        /// </summary>
        public float OutRadius
        {
            get { return outRadius; }
            set { outRadius = value; }
        }

        public float InRadius
        {
            get { return inRadius; }
            set { inRadius = value; }
        }

        /// <summary>
        /// leftInPt and rightInPt are stored locally, so these getters add CenterPtM to give world
        /// positions.
        /// </summary>
        public Vector2 LeftInPt
        {
            get { return leftInPt + CenterPtM; }
        }

        public Vector2 RightInPt
        {
            get { return rightInPt + CenterPtM; }
        }

        /// <summary>
        /// LeftOutPtLocal and the other three public corner fields are written only by
        /// CalVerticesFrameUC; for the other arc types they keep their initial zero, so these
        /// getters then return CenterPtM.
        /// </summary>
        public Vector2 LeftOutPt
        {
            get { return LeftOutPtLocal + CenterPtM; }
        }

        public Vector2 RightOutPt
        {
            get { return RightOutPtLocal + CenterPtM; }
        }

        /// <summary>
        /// Shared constructor body: the arc height, arc type, end points, position and width are
        /// all assigned before InitAttactBar, InitAlign and CalVertices run, so anything those base
        /// steps compute sees the new values.
        /// </summary>
        void Init(BarPosition barPosition, ArcBarType _arcBarType, Vector2 _p1, Vector2 _p2, float barWidthM, float arcHeightM)
        {
            _barType = BarType.Triangle;
            _arcHeightM = arcHeightM;
            arcBarType = _arcBarType;
            TypeName = "ArcBar";
            this.P1M = _p1;
            P2M = _p2;
            _barPosition = barPosition;
            _barWidthM = barWidthM;
            this.InitAttactBar();
            this.InitAlign();
            CalVertices();

        }

        /// <summary>
        /// 2D build: 40 quads of four vertices give 160 vertices and 40 × 2 triangles, i.e. 240
        /// indices; all arrays are reallocated on every call, so the sizes always match the
        /// triangle indices.
        /// </summary>
        public override void CalVertices2D()
        {

            //在半径方向分段
            int segments = 40;
            //外弧段点数
            int ptNumber = segments * 4;
            //三角形个数
            int tNumber = segments * 2 * 3;
            // _vertices must exist before the builder runs, because each builder throws if it is
            // still null.
            _vertices = new Vector3[ptNumber];
            _normals = new Vector3[ptNumber]; //绘制时设置为摄像机方向
            _vertices4 = new Vector3[ptNumber];
            _vertices4World = new Vector3[ptNumber];
            _triangles = new int[tNumber];
            _uvs = new Vector2[ptNumber];

            // Fills _vertices, _uvs and LineVertices for the current arc type; with an arc type
            // outside the four handled ones, the arrays stay at their zero defaults.
            CalVertices(segments);

            // Copies every vertex into both 4-vector arrays; they are Vector3 arrays, so the 0
            // given as w is dropped by Unity's implicit Vector4-to-Vector3 conversion.
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                _vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            }

            int count = 0;
            int point = 0;

            // Every quad is laid out as in1, out1, in2, out2, so indices (0,1,2) and (3,2,1) cover
            // it with two triangles; count steps 6 and point steps 4, giving 40 iterations for 240
            // indices and 160 vertices.
            while (count < tNumber)
            {
                _triangles[count] = point;
                _triangles[count + 1] = point + 1;
                _triangles[count + 2] = point + 2;
                _triangles[count + 3] = point + 3;
                _triangles[count + 4] = point + 2;
                _triangles[count + 5] = point + 1;

                count += 3 * 2;
                point += 2 * 2;
            }

            for (int i = 0; i < ptNumber * 1; i++)
            {
                // The 2D mesh is flat in z = 0, so every vertex shares one normal pointing along
                // -z.
                _normals[i] = Vector3.back;
            }

        }


        /// <summary>
        /// 板点顶点坐标以及UV坐标
        /// </summary>
        /// <param name="segments"></param>
        private void CalVertices(int segments)
        {
            // Dispatches on the arc type fixed in Init; the four builders share the quad order and
            // the outline layout, and differ only in where the inner arc ends.
            if (arcBarType == ArcBarType.Horizental)
            {
                CalVerticesH(segments);
            }
            else if (arcBarType == ArcBarType.Vertical)
            {
                CalVerticesV(segments);
            }
            else if (arcBarType == ArcBarType.FrameArc)
            {
                CalVerticesFrameArc(segments);
            }
            else if (arcBarType == ArcBarType.FrameUC)
            {
                CalVerticesFrameUC(segments);
            }
        }

        /// <summary>
        /// 水平板点顶点坐标以及UV坐标
        /// </summary>
        /// <param name="segments"></param>
        private void CalVerticesH(int segments)
        {
            // Guards against being called before CalVertices2D has allocated the arrays; the
            // indices below assume exactly 4 × segments entries.
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            // Both profile lengths are set to the full chord length, 2 × HalfLengthM; the
            // Vertical, FrameArc and FrameUC builders set only the left one.
            profileLengthLeft = profileLengthRight = HalfLengthM * 2;

            float thickness = _barWidthM;

            float halfThickness = thickness * 0.5f;
            float halfProfileLength = HalfLengthM;

            //两端点坐标
            Vector2 p1 = new Vector2(-halfProfileLength, 0);
            // The chord is laid along the local x axis, centred on x = 0, so the circle centre
            // found below lies on x = 0 and mirroring a point's x gives its partner on the other
            // side.
            Vector2 p2 = new Vector2(halfProfileLength, 0);


            // With HalfLengthM 1 and height 0.5, the circle through (-1,0), (0,0.5) and (1,0) has
            // centre (0, -0.75) and radius 1.25; with bar width 0.1 the inner radius is 1.15.
            Vector2 arcPt = new Vector2(0, _arcHeightM);
            Vector2 arcCenter = VirtualCCHelper.GetArcCenterPt(p1, arcPt, p2);//圆心坐标

            arcCenterPt = arcCenter;

            outRadius = Vector2.Distance(arcCenter, arcPt);
            inRadius = outRadius - thickness;

            // Decides whether the arc is at most a half circle: the centre at or below the chord,
            // as in the example where -0.75 < 0, takes this branch, while a height greater than
            // the half-length lifts the centre above y = 0 and uses the else branch.
            if (p1.y >= arcCenter.y)
            {
                Vector2 p1Vector = p1 - arcCenter;
                Vector2 p2Vector = p2 - arcCenter;

                Vector2 xV = new Vector2(1, 0);

                // Direction of each end point seen from the centre, in degrees; in the example p2
                // lies along (1, 0.75), about 36.87°, and p1 along (-1, 0.75), about 143.13°.
                float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
                float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

                // The sweep is the plain difference here: 143.13 - 36.87 = 106.26°, so each of 40
                // segments spans about 2.66°.
                float angle = Math.Abs(angle1 - angle2);
                float subAngle = angle / segments;//切分角度

                int count = 0;

                Vector2 pIn1 = Vector2.zero;
                Vector2 pIn2 = Vector2.zero;

                // i counts down, so quad k spans from angle2 + (segments - k) × subAngle to one
                // step less. Inner and outer points share each angle, and each quad's in2/out2
                // coincide with the next quad's in1/out1, so neighbouring quads meet without gaps.
                for (int i = segments; i > 0; i--)
                {
                    float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                    float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                    Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_2)), (float)(inRadius * Math.Sin(angle_2)));
                    Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));
                    Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_1)), (float)(inRadius * Math.Sin(angle_1)));
                    Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                    // Each quad is stored as inner start, outer start, inner end, outer end; the
                    // triangle pattern and the outline code rely on this order.
                    _vertices[count++] = tempPt_in1 + arcCenter;
                    _vertices[count++] = tempPt_out1 + arcCenter;
                    _vertices[count++] = tempPt_in2 + arcCenter;
                    _vertices[count++] = tempPt_out2 + arcCenter;
                }

                //校正p1，p2
                VirtualCCHelper.LineInterCircle(p1, p2, arcCenter, inRadius * inRadius, ref pIn1, ref pIn2);
                // Radial inner points at the two ends fall below the base line y = 0 because the
                // inner radius is shorter. Even indices are exactly the inner points, so any of
                // them with negative y is moved onto where y = 0 meets the inner circle: pIn1 in
                // the first half of the array, pIn2 in the second. In the example the last inner
                // point (0.92, -0.06) moves to x = ±0.872, y = 0.
                for (int i = 0; i < _vertices.Length * 0.5f; i += 2)
                {
                    if (_vertices[i].y < 0)
                    {
                        _vertices[i] = pIn1;
                    }
                }
                // Second half of the quads, 80 to 158 for 160 vertices, snaps to the other
                // intersection pIn2.
                for (int i = (int)(_vertices.Length * 0.5f); i < _vertices.Length; i += 2)
                {
                    if (_vertices[i].y < 0)
                    {
                        _vertices[i] = pIn2;
                    }
                }


                //提供外轮廓以作线绘
                int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
                // The outline has 2 × 40 + 3 = 83 points: one start point, 40 outer starts, the
                // last outer and inner end points, then 40 inner points walking back.
                LineVertices = new Vector3[lineVerticesNum];

                count = 0;
                // Starts at the first quad's inner point so that the outline runs outward along
                // the outer arc first.
                LineVertices[count++] = _vertices[0];
                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                    if (i == segments - 1)
                    {
                        LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                        LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                    }
                }


                // Walks the inner start points from the last quad back to j = 0, so the final
                // entry repeats _vertices[0] and the outline closes on itself.
                for (int i = segments - 1, j = _vertices.Length - 4; i >= 0; i--, j -= 4)
                {
                    LineVertices[count++] = _vertices[j];	//内侧逐点
                }

                Vector2 p1Temp = p1;
                Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
                // Its two results are not read by the UV loop that follows.
                VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

                // UVs store arc length along y: the angle between a vertex and the centre-to-p1
                // direction, converted to radians and multiplied by that point's radius. x is 1 on
                // the inner edge and 0 on the outer. In the example the outer point at p1 gets 0
                // and the outer point at p2 gets 1.25 × 1.8546 ≈ 2.318.
                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    //p1-------arcCenter 两条直线确认0度要在p1的上方  

                    Vector2 refVector = (p1Temp - arcCenterPt);

                    // Reads the already snapped positions, so a moved inner end point gets the
                    // angle of its new position.
                    float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                    float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                    float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                    float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                    // Even slots are inner points and take x = 1; odd slots are outer points and
                    // take x = 0.
                    _uvs[j] = new Vector2(1, u1);
                    _uvs[j + 1] = new Vector2(0, u2);
                    _uvs[j + 2] = new Vector2(1, u3);
                    _uvs[j + 3] = new Vector2(0, u4);
                }
            }
            else
            {
                // More-than-half-circle case: for height 1.5 and half-length 1 the centre is (0,
                // 0.4167) and the radius is 1.0833, so the arc passes below the centre and the
                // plain angle difference would give the short way round.
                Vector2 p1Vector = p1 - arcCenter;
                Vector2 p2Vector = p2 - arcCenter;

                Vector2 xV = new Vector2(1, 0);

                float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
                float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

                // A negative angle is lifted by 360 so both lie in 0..360; in the example p2's
                // -22.62° becomes 337.38° and p1's -157.38° becomes 202.62°.
                if (angle1 < 0) angle1 += 360;
                if (angle2 < 0) angle2 += 360;

                // The long way round: 360 - |202.62 - 337.38| = 225.24°, which is the sweep over
                // the top of the circle.
                float angle = 360 - Math.Abs(angle1 - angle2);
                float subAngle = angle / segments;//切分角度

                //为保证取值正确，需要minXPt和P1，p2在一行
                Vector2 minXPt = Vector2.zero, minXPt2 = Vector2.zero;
                // The inner arc ends are taken where the horizontal line y = p1.y meets the inner
                // circle; the line is given by two points 100 to each side, and after the swap
                // minXPt is the intersection with the smaller x.
                VirtualCCHelper.LineInterCircle(new Vector2(-100, p1.y), new Vector2(100, p1.y), arcCenter, inRadius * inRadius, ref minXPt, ref minXPt2);
                if (minXPt.x > minXPt2.x)
                {
                    Vector2 temp = minXPt;
                    minXPt = minXPt2;
                    minXPt2 = temp;
                }
                // The right-hand end is minXPt mirrored across x = 0, which matches the other
                // intersection because the centre lies on x = 0.
                Vector2 v_9_6 = minXPt - arcCenter;
                Vector2 v_0_3 = new Vector2(-minXPt.x, minXPt.y) - arcCenter;
                float angle_900 = VirtualCCHelper.AngleBetween(xV, v_9_6);
                float angle_030 = VirtualCCHelper.AngleBetween(xV, v_0_3);
                if (angle_900 < 0) angle_900 += 360;
                if (angle_030 < 0) angle_030 += 360;

                // The inner sweep uses the same long-way-round rule as the outer one, so both arcs
                // go over the top.
                float angle_09 = 360 - Math.Abs(angle_900 - angle_030);

                float subAngle_09 = angle_09 / segments;


                int count = 0;

                //自右侧最下部开始逆时针
                for (int i = segments; i > 0; i--)
                {
                    // Outer points step from angle2 by subAngle, while inner points step from
                    // angle_030 by subAngle_09. Each quad joins the same step index on both arcs,
                    // so inner and outer divide their own sweeps into 40 equal parts, and the
                    // inner ends finish on y = p1.y rather than needing the snap of the first
                    // branch.
                    float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                    float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                    Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));
                    Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                    float angle_09_2 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + i * subAngle_09);
                    float angle_09_1 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + (i - 1) * subAngle_09);

                    Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_09_2)), (float)(inRadius * Math.Sin(angle_09_2)));
                    Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_09_1)), (float)(inRadius * Math.Sin(angle_09_1)));

                    _vertices[count++] = tempPt_in1 + arcCenter;
                    _vertices[count++] = tempPt_out1 + arcCenter;
                    _vertices[count++] = tempPt_in2 + arcCenter;
                    _vertices[count++] = tempPt_out2 + arcCenter;

                }


                //提供外轮廓以作线绘
                int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
                LineVertices = new Vector3[lineVerticesNum];

                count = 0;
                LineVertices[count++] = _vertices[0];
                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                    if (i == segments - 1)
                    {
                        LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                        LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                    }
                }


                for (int i = segments - 1, j = _vertices.Length - 4; i >= 0; i--, j -= 4)
                {
                    LineVertices[count++] = _vertices[j];	//内侧逐点
                }

                //计算Uv坐标
                Vector2 p1Temp = p1;
                Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
                VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    //p1-------arcCenter 两条直线确认0度要在p1的上方  

                    Vector2 refVector = (p1Temp - arcCenterPt);

                    float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                    float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                    float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                    float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                    _uvs[j] = new Vector2(1, u1);
                    _uvs[j + 1] = new Vector2(0, u2);
                    _uvs[j + 2] = new Vector2(1, u3);
                    _uvs[j + 3] = new Vector2(0, u4);
                }
            }

            // Inner end points for this type are the chord ends moved one bar width toward the
            // middle; GetMinY then reports y = 0 plus CenterPtM3.y.
            leftInPt = p1 + new Vector2(_barWidthM, 0);
            rightInPt = p2 + new Vector2(-_barWidthM, 0);


        }

        /// <summary>
        /// 垂直板点顶点坐标以及UV坐标
        /// </summary>
        /// <param name="segments"></param>
        private void CalVerticesV(int segments)
        {

            // Same null guard as CalVerticesH; the 2D arrays must be allocated first.
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            // Only the left profile length is set by this builder.
            profileLengthLeft = HalfLengthM * 2;

            float thickness = _barWidthM;

            float halfThickness = thickness * 0.5f;
            float halfProfileLength = HalfLengthM;

            //两端点坐标
            Vector2 p1 = new Vector2(-halfProfileLength, 0);
            Vector2 p2 = new Vector2(halfProfileLength, 0);


            Vector2 arcPt = new Vector2(0, _arcHeightM);
            Vector2 arcCenter = VirtualCCHelper.GetArcCenterPt(p1, arcPt, p2);//圆心坐标


            arcCenterPt = arcCenter;

            outRadius = Vector2.Distance(arcCenter, arcPt);
            inRadius = outRadius - thickness;

            // Unlike the Horizental builder, there is no branch on where the centre lies: the
            // sweep is always the plain angle difference.
            Vector2 p1Vector = p1 - arcCenter;
            Vector2 p2Vector = p2 - arcCenter;

            Vector2 xV = new Vector2(1, 0);

            float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
            float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

            float angle = Math.Abs(angle1 - angle2);
            float subAngle = angle / segments;//切分角度


            //为保证取值正确，需要minXPt和P1，p2在一行
            Vector2 minXPt = Vector2.zero, minXPt2 = Vector2.zero;
            // Inner arc ends are cut by the vertical line x = -halfLength + barWidth. The swap
            // keeps the higher of its two intersections with the inner circle in minXPt, the one
            // on the arc side. In the example (centre (0,-0.75), inner radius 1.15) this gives
            // (-0.9, -0.034).
            VirtualCCHelper.LineInterCircle(new Vector2(-halfProfileLength + _barWidthM, 100), new Vector2(-halfProfileLength + _barWidthM, -100), arcCenter, inRadius * inRadius, ref minXPt, ref minXPt2);
            if (minXPt2.y > minXPt.y)
            {
                Vector2 temp = minXPt;
                minXPt = minXPt2;
                minXPt2 = temp;
            }

            // The right inner end is the mirror (0.9, -0.034) in the example, so the two cut lines
            // sit one bar width inside each end.
            leftInPt = minXPt;
            rightInPt = new Vector2(-minXPt.x, minXPt.y);
            Vector2 v_9_6 = minXPt - arcCenter;
            Vector2 v_0_3 = new Vector2(-minXPt.x, minXPt.y) - arcCenter;
            float angle_900 = VirtualCCHelper.AngleBetween(xV, v_9_6);
            float angle_030 = VirtualCCHelper.AngleBetween(xV, v_0_3);
            // Inner sweep between the two cut points; with no normalisation this relies on both
            // angles coming from the same side of the wrap point.
            float angle_09 = Math.Abs(angle_900 - angle_030);

            float subAngle_09 = angle_09 / segments;
            //切分参考角度


            int count = 0;

            //自右侧最下部开始逆时针
            for (int i = segments; i > 0; i--)
            {
                // Outer points follow the full sweep between p1 and p2, inner points the shorter
                // sweep between the cut points, both in 40 steps.
                float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                float angle_09_2 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + i * subAngle_09);
                float angle_09_1 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + (i - 1) * subAngle_09);

                Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_09_2)), (float)(inRadius * Math.Sin(angle_09_2)));
                Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));

                Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_09_1)), (float)(inRadius * Math.Sin(angle_09_1)));
                Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                _vertices[count++] = tempPt_in1 + arcCenter;
                _vertices[count++] = tempPt_out1 + arcCenter;
                _vertices[count++] = tempPt_in2 + arcCenter;
                _vertices[count++] = tempPt_out2 + arcCenter;

            }


            //提供外轮廓以作线绘
            int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
            LineVertices = new Vector3[lineVerticesNum];

            count = 0;
            // Outline and UVs below use the same layout and arc-length rule as the Horizental
            // builder.
            LineVertices[count++] = _vertices[0];
            for (int i = 0, j = 0; i < segments; i++, j += 4)
            {
                LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                if (i == segments - 1)
                {
                    LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                    LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                }
            }


            for (int i = segments - 1, j = _vertices.Length - 4; i >= 0; i--, j -= 4)
            {
                LineVertices[count++] = _vertices[j];	//内侧逐点
            }

            //计算Uv坐标
            Vector2 p1Temp = p1;
            Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

            for (int i = 0, j = 0; i < segments; i++, j += 4)
            {
                //p1-------arcCenter 两条直线确认0度要在p1的上方  

                Vector2 refVector = p1Temp - arcCenterPt;

                float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                _uvs[j] = new Vector2(1, u1);
                _uvs[j + 1] = new Vector2(0, u2);
                _uvs[j + 2] = new Vector2(1, u3);
                _uvs[j + 3] = new Vector2(0, u4);
            }
        }

        /// <summary>
        /// Builds a frame arc whose inner arc ends on the horizontal line y = barWidth, one bar
        /// width above the base line, giving a flat cut at both ends.
        /// </summary>
        private void CalVerticesFrameArc(int segments)
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            profileLengthLeft = HalfLengthM * 2;

            float thickness = _barWidthM;

            float halfThickness = thickness * 0.5f;
            float halfProfileLength = HalfLengthM;

            //两端点坐标
            Vector2 p1 = new Vector2(-halfProfileLength, 0);
            Vector2 p2 = new Vector2(halfProfileLength, 0);


            Vector2 arcPt = new Vector2(0, _arcHeightM);
            Vector2 arcCenter = VirtualCCHelper.GetArcCenterPt(p1, arcPt, p2);//圆心坐标

            arcCenterPt = arcCenter;

            outRadius = Vector2.Distance(arcCenter, arcPt);
            inRadius = outRadius - thickness;


            // Same half-circle test as CalVerticesH: a centre at or below the chord uses the plain
            // sweep, otherwise the 360-minus form.
            if (p1.y >= arcCenter.y)
            {
                Vector2 p1Vector = p1 - arcCenter;
                Vector2 p2Vector = p2 - arcCenter;

                Vector2 xV = new Vector2(1, 0);

                float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
                float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

                float angle = Math.Abs(angle1 - angle2);
                float subAngle = angle / segments;//切分角度

                Vector2 minXPt = Vector2.zero, minXPt2 = Vector2.zero;
                // Both end points of the cut line have y equal to the bar width, so the line is
                // horizontal at that height. In the example (centre (0,-0.75), inner radius 1.15,
                // width 0.1) the intersections are x = ±0.775.
                VirtualCCHelper.LineInterCircle(new Vector2(-100, thickness), new Vector2(100, _barWidthM), arcCenter, inRadius * inRadius, ref minXPt, ref minXPt2);

                // After the swap minXPt is the left intersection and minXPt2 the right one, and
                // they are stored directly as the inner end points.
                if (minXPt.x > minXPt2.x)
                {
                    Vector2 temp = minXPt;
                    minXPt = minXPt2;
                    minXPt2 = temp;
                }

                leftInPt = minXPt;
                rightInPt = minXPt2;

                Vector2 v_9_6 = minXPt - arcCenter;
                Vector2 v_0_3 = new Vector2(-minXPt.x, minXPt.y) - arcCenter;
                float angle_900 = VirtualCCHelper.AngleBetween(xV, v_9_6);
                float angle_030 = VirtualCCHelper.AngleBetween(xV, v_0_3);
                // Inner sweep from the right cut point to the left one, split into 40 equal steps
                // like the outer sweep.
                float angle_09 = Math.Abs(angle_900 - angle_030);

                float subAngle_09 = angle_09 / segments;
                //切分参考角度


                int count = 0;

                //自右侧最下部开始逆时针
                for (int i = segments; i > 0; i--)
                {
                    // The quad order matches CalVerticesH, so the shared triangle and outline code
                    // applies unchanged.
                    float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                    float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                    float angle_09_2 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + i * subAngle_09);
                    float angle_09_1 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + (i - 1) * subAngle_09);

                    Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_09_2)), (float)(inRadius * Math.Sin(angle_09_2)));
                    Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));

                    Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_09_1)), (float)(inRadius * Math.Sin(angle_09_1)));
                    Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                    _vertices[count++] = tempPt_in1 + arcCenter;
                    _vertices[count++] = tempPt_out1 + arcCenter;
                    _vertices[count++] = tempPt_in2 + arcCenter;
                    _vertices[count++] = tempPt_out2 + arcCenter;

                }


                //提供外轮廓以作线绘
                int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
                LineVertices = new Vector3[lineVerticesNum];

                count = 0;
                LineVertices[count++] = _vertices[0];
                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                    if (i == segments - 1)
                    {
                        LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                        LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                    }
                }


                for (int i = segments - 1, j = _vertices.Length - 4; i >= 0; i--, j -= 4)
                {
                    LineVertices[count++] = _vertices[j];	//内侧逐点
                }

                //计算Uv坐标
                Vector2 p1Temp = p1;
                Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
                VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    //p1-------arcCenter 两条直线确认0度要在p1的上方  

                    Vector2 refVector = (p1Temp - arcCenterPt);

                    float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                    float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                    float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                    float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                    _uvs[j] = new Vector2(1, u1);
                    _uvs[j + 1] = new Vector2(0, u2);
                    _uvs[j + 2] = new Vector2(1, u3);
                    _uvs[j + 3] = new Vector2(0, u4);
                }
            }
            else
            {

                Vector2 p1Vector = p1 - arcCenter;
                Vector2 p2Vector = p2 - arcCenter;

                Vector2 xV = new Vector2(1, 0);

                float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
                float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

                if (angle1 < 0) angle1 += 360;
                if (angle2 < 0) angle2 += 360;

                // Long-way-round sweep for an arc taller than a half circle, as in the Horizental
                // else branch.
                float angle = 360 - Math.Abs(angle1 - angle2);
                float subAngle = angle / segments;//切分角度

                Vector2 minXPt = Vector2.zero, minXPt2 = Vector2.zero;
                // Same horizontal cut line at y = barWidth as in the first branch.
                VirtualCCHelper.LineInterCircle(new Vector2(-100, thickness), new Vector2(100, _barWidthM), arcCenter, inRadius * inRadius, ref minXPt, ref minXPt2);

                if (minXPt.x > minXPt2.x)
                {
                    Vector2 temp = minXPt;
                    minXPt = minXPt2;
                    minXPt2 = temp;
                }

                leftInPt = minXPt;
                rightInPt = minXPt2;

                Vector2 v_9_6 = minXPt - arcCenter;
                Vector2 v_0_3 = new Vector2(-minXPt.x, minXPt.y) - arcCenter;
                float angle_900 = VirtualCCHelper.AngleBetween(xV, v_9_6);
                float angle_030 = VirtualCCHelper.AngleBetween(xV, v_0_3);

                // Both cut-point angles are lifted into 0..360 before their difference is turned
                // into the long-way sweep.
                if (angle_900 < 0) angle_900 += 360;
                if (angle_030 < 0) angle_030 += 360;

                float angle_09 = 360 - Math.Abs(angle_900 - angle_030);

                float subAngle_09 = angle_09 / segments;
                //切分参考角度


                int count = 0;

                //自右侧最下部开始逆时针
                for (int i = segments; i > 0; i--)
                {
                    // Outer and inner points again advance together over their own sweeps, keeping
                    // 40 quads.
                    float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                    float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);


                    float angle_09_2 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + i * subAngle_09);
                    float angle_09_1 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + (i - 1) * subAngle_09);

                    Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_09_2)), (float)(inRadius * Math.Sin(angle_09_2)));
                    Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));

                    Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_09_1)), (float)(inRadius * Math.Sin(angle_09_1)));
                    Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                    _vertices[count++] = tempPt_in1 + arcCenter;
                    _vertices[count++] = tempPt_out1 + arcCenter;
                    _vertices[count++] = tempPt_in2 + arcCenter;
                    _vertices[count++] = tempPt_out2 + arcCenter;
                }

                //提供外轮廓以作线绘
                int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
                LineVertices = new Vector3[lineVerticesNum];

                count = 0;
                LineVertices[count++] = _vertices[0];
                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                    if (i == segments - 1)
                    {
                        LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                        LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                    }
                }

                for (int i = segments - 1, j = _vertices.Length - 4; i >= 0; i--, j -= 4)
                {
                    LineVertices[count++] = _vertices[j];	//内侧逐点
                }

                //计算Uv坐标
                Vector2 p1Temp = p1;
                Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
                VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

                for (int i = 0, j = 0; i < segments; i++, j += 4)
                {
                    //p1-------arcCenter 两条直线确认0度要在p1的上方  
                    Vector2 refVectorNew = p1Temp - arcCenterPt;

                    float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVectorNew)));//内侧起始点
                    float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVectorNew)));//内侧终止点
                    float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVectorNew)));//外侧起始点
                    float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVectorNew)));//外侧终止点
                    _uvs[j] = new Vector2(1, u1);
                    _uvs[j + 1] = new Vector2(0, u2);
                    _uvs[j + 2] = new Vector2(1, u3);
                    _uvs[j + 3] = new Vector2(0, u4);
                }
            }

        }


        /// <summary>
        /// 框架点顶点坐标以及UV坐标
        /// </summary>
        /// <param name="segments"></param>
        private void CalVerticesFrameUC(int segments)
        {
            // Builds the arc for a frame member from its real end points rather than a symmetric
            // chord; each inner end is cut by a horizontal or vertical line through the end point
            // shifted by its offset.
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            profileLengthLeft = HalfLengthM * 2;

            float thickness = _barWidthM;

            float halfThickness = thickness * 0.5f;


            //两端点坐标
            Vector2 p1 = P1M - CenterPtM;
            // End points relative to CenterPtM, so the chord can have any direction and the centre
            // need not lie on x = 0.
            Vector2 p2 = P2M - CenterPtM;
            // Each cut line starts as the offset point repeated; the branches below widen it into
            // a long horizontal or vertical line through that point.
            Vector2 p1InPt = p1 + p1Offset;
            Vector2 p1InPt2 = p1 + p1Offset;
            Vector2 p2InPt = p2 + p2Offset;
            Vector2 p2InPt2 = p2 + p2Offset;
            //横向边
            if (Math.Abs(p1Offset.x) < VirtualCCHelper.FloatEpsilon && Math.Abs(p2Offset.y) < VirtualCCHelper.FloatEpsilon)
            {
                // For p1Offset (0, 0.1) and p2Offset (-0.1, 0) this branch applies: p1's cut is
                // the horizontal line y = p1.y + 0.1, and p2's is the vertical line x = p2.x -
                // 0.1.
                p1InPt = new Vector2(-100, p1InPt.y);
                p1InPt2 = new Vector2(100, p1InPt.y);
                p2InPt = new Vector2(p2InPt.x, -100);
                p2InPt2 = new Vector2(p2InPt.x, 100);
            }
            else if (Math.Abs(p1Offset.y) < VirtualCCHelper.FloatEpsilon && Math.Abs(p2Offset.x) < VirtualCCHelper.FloatEpsilon)
            {
                //纵向框架线
                p1InPt = new Vector2(p1InPt.x, -100);
                // Mirror case: p1's offset is purely horizontal, so its cut is vertical, and p2's
                // cut is horizontal.
                p1InPt2 = new Vector2(p1InPt.x, 100);
                p2InPt = new Vector2(-100, p2InPt.y);
                p2InPt2 = new Vector2(100, p2InPt.y);
            }
            // The helper gives the apex point for the chord midpoint and ArcHeightM; the circle is
            // then fitted through p1, this point and p2.
            Vector2 arcPt = VirtualCCHelper.GetLineUpPt(p1, p2, (p1 + p2) / 2, ArcHeightM);//获取外弧最高点坐标
            Vector2 arcCenter = VirtualCCHelper.GetArcCenterPt(p1, arcPt, p2);//圆心坐标

            arcCenterPt = arcCenter;

            outRadius = Vector2.Distance(arcCenterPt, arcPt);
            inRadius = outRadius - thickness;

            Vector2 p1Vector = p1 - arcCenterPt;
            Vector2 p2Vector = p2 - arcCenterPt;

            Vector2 xV = new Vector2(1, 0);

            float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
            float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

            float angle = Math.Abs(angle1 - angle2);

            float subAngle = angle / segments;//切分角度

            //计算左右端点
            Vector2 _pLeft = Vector2.zero, _pLeft1 = Vector2.zero;
            // Each cut line meets the inner circle twice; both intersections of each line are kept
            // for the choice below.
            VirtualCCHelper.LineInterCircle(p1InPt, p1InPt2, arcCenterPt, inRadius * inRadius, ref _pLeft, ref _pLeft1);
            Vector2 _pRight = Vector2.zero, _pRight1 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(p2InPt, p2InPt2, arcCenterPt, inRadius * inRadius, ref _pRight, ref _pRight1);

            // Of each pair, the point nearer the apex is kept, because it lies on the same side as
            // the arc.
            Vector2 pLeft = Vector2.Distance(_pLeft, arcPt) < Vector2.Distance(_pLeft1, arcPt) ? _pLeft : _pLeft1;
            Vector2 pRight = Vector2.Distance(_pRight, arcPt) < Vector2.Distance(_pRight1, arcPt) ? _pRight : _pRight1;


            // Directions from the centre to the chosen inner ends give the inner sweep, which
            // differs from the outer one when the cuts are not radial.
            Vector2 p1LineVector = pLeft - arcCenterPt;
            Vector2 p1LineVector2 = pRight - arcCenterPt;

            float angle1_p1 = VirtualCCHelper.AngleBetween(xV, p1LineVector);
            float angle2_p2 = VirtualCCHelper.AngleBetween(xV, p1LineVector2);

            // Only when the left end's angle is negative and the right's positive is the left one
            // passed through CalAngle; the span is then the absolute difference, split into 40
            // steps.
            if (angle1_p1 < 0 && angle2_p2 > 0)
            {
                angle1_p1 = VirtualCCHelper.CalAngle(angle1_p1);
            }
            float lineAngle = Math.Abs(angle1_p1 - angle2_p2);
            float lineSubAngle = lineAngle / segments;


            // These four public corners are written only here; the properties LeftOutPt and the
            // others turn them into world points by adding CenterPtM.
            LeftOutPtLocal = p1;
            LeftInPtLocal = pLeft;
            RightOutPtLocal = p2;
            RightInPtLocal = pRight;

            int count = 0;
            //自右侧最下部开始逆时针
            for (int i = segments; i > 0; i--)
            {
                // Outer points step from angle2 (p2's direction), inner points from angle2_p2
                // (pRight's direction), both counting down so quads keep the in1, out1, in2, out2
                // order.
                float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                float angle1_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2_p2 + i * lineSubAngle);
                float angle1_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2_p2 + (i - 1) * lineSubAngle);

                Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle1_2)), (float)(inRadius * Math.Sin(angle1_2)));
                Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));

                Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle1_1)), (float)(inRadius * Math.Sin(angle1_1)));
                Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                _vertices[count++] = tempPt_in1 + arcCenterPt;
                _vertices[count++] = tempPt_out1 + arcCenterPt;
                _vertices[count++] = tempPt_in2 + arcCenterPt;
                _vertices[count++] = tempPt_out2 + arcCenterPt;
            }


            //提供外轮廓以作线绘
            int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
            LineVertices = new Vector3[lineVerticesNum];

            count = 0;
            // The outline and UVs use the same layout as the other builders, measured against the
            // centre-to-p1 direction.
            LineVertices[count++] = _vertices[0];
            for (int i = 0, j = 0; i < segments; i++, j += 4)
            {
                LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                if (i == segments - 1)
                {
                    LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                    LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                }
            }

            for (int i = segments - 1, j = _vertices.Length - 4; i >= 0; i--, j -= 4)
            {
                LineVertices[count++] = _vertices[j];	//内侧逐点
            }

            //计算Uv坐标
            Vector2 p1Temp = p1;
            Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(p1, arcCenterPt, arcCenterPt, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

            for (int i = 0, j = 0; i < segments; i++, j += 4)
            {
                //p1-------arcCenter 两条直线确认0度要在p1的上方  
                Vector2 refVector = (p1Temp - arcCenterPt);

                float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                _uvs[j] = new Vector2(1, u1);
                _uvs[j + 1] = new Vector2(0, u2);
                _uvs[j + 2] = new Vector2(1, u3);
                _uvs[j + 3] = new Vector2(0, u4);
            }
        }

        /// <summary>
        /// 3D counterpart of CalVertices(int); it writes 24 vertices per segment into the arrays
        /// CalVertices3D allocated.
        /// </summary>
        private void Cal3D(int segments)
        {
            if (arcBarType == ArcBarType.Horizental)
            {
                CalVerticesH3D(segments);
            }
            else if (arcBarType == ArcBarType.Vertical)
            {
                CalVerticesV3D(segments);
            }
            else if (arcBarType == ArcBarType.FrameArc)
            {
                CalVerticesFrameArc3D(segments);
            }
            else if (arcBarType == ArcBarType.FrameUC)
            {
                CalVerticesFrameUC3D(segments);
            }
        }

        /// <summary>
        /// The FrameUC arc in 3D: the 2D build lays out its quads (in1, out1, in2, out2), their UVs,
        /// end points and outline, and each quad becomes a 24-vertex segment block as in
        /// CalVerticesH3D, the outline on the front face.
        /// </summary>
        private void CalVerticesFrameUC3D(int segments)
        {
            // The 960-entry 3D arrays are set aside while 160-entry arrays let the 2D builder run
            // with its own four-vertex indexing; they must be restored before the 24-vertex blocks
            // are written, or the loop below would index past the smaller arrays.
            Vector3[] vertices3D = _vertices;
            Vector2[] uvs3D = _uvs;
            _vertices = new Vector3[segments * 4];
            _uvs = new Vector2[segments * 4];
            // Also sets LineVertices, the corner fields and the circle fields, which stay in place
            // after the swap back.
            CalVerticesFrameUC(segments);
            Vector3[] quads = _vertices;
            Vector2[] quadUvs = _uvs;
            _vertices = vertices3D;
            _uvs = uvs3D;

            // Front face at zPos - HalfZLength and back face at zPos + HalfZLength; the block
            // layout is the same as in CalVerticesH3D.
            float halfZLength = HalfZLength;
            for (int i = 0, count = 0; i < segments; i++, count += 24)
            {
                // The i-th 2D quad is entries 4i..4i+3 in in1, out1, in2, out2 order, while its 3D
                // block starts at 24i.
                var tempPts = new Vector3[4] { quads[i * 4], quads[i * 4 + 1], quads[i * 4 + 2], quads[i * 4 + 3] };
                _vertices[count] = new Vector3(tempPts[0].x, tempPts[0].y, zPos - halfZLength);
                _vertices[count + 1] = new Vector3(tempPts[1].x, tempPts[1].y, zPos - halfZLength);
                _vertices[count + 2] = new Vector3(tempPts[2].x, tempPts[2].y, zPos - halfZLength);
                _vertices[count + 3] = new Vector3(tempPts[3].x, tempPts[3].y, zPos - halfZLength);

                _vertices[count + 4] = new Vector3(tempPts[2].x, tempPts[2].y, zPos + halfZLength);
                _vertices[count + 5] = new Vector3(tempPts[3].x, tempPts[3].y, zPos + halfZLength);
                _vertices[count + 6] = new Vector3(tempPts[0].x, tempPts[0].y, zPos + halfZLength);
                _vertices[count + 7] = new Vector3(tempPts[1].x, tempPts[1].y, zPos + halfZLength);

                //底部
                _vertices[count + 8] = _vertices[count + 6];
                // Slots 8..11 and 12..15 are the flat end faces at the segment's two angles, each
                // joining a front pair to its back pair.
                _vertices[count + 9] = _vertices[count + 7];
                _vertices[count + 10] = _vertices[count];
                _vertices[count + 11] = _vertices[count + 1];

                //顶部
                _vertices[count + 12] = _vertices[count + 2];
                _vertices[count + 13] = _vertices[count + 3];
                _vertices[count + 14] = _vertices[count + 4];
                _vertices[count + 15] = _vertices[count + 5];

                //外侧
                _vertices[count + 16] = _vertices[count + 1];
                // Slots 16..19 are the outer curved face (out1, out2 on both z sides) and 20..23
                // the inner curved face.
                _vertices[count + 17] = _vertices[count + 7];
                _vertices[count + 18] = _vertices[count + 3];
                _vertices[count + 19] = _vertices[count + 5];

                //内侧
                _vertices[count + 20] = _vertices[count + 2];
                _vertices[count + 21] = _vertices[count + 4];
                _vertices[count + 22] = _vertices[count];
                _vertices[count + 23] = _vertices[count + 6];

                // The UVs follow the same pattern as the other 3D builds.
                Vector2[] u = { quadUvs[i * 4], quadUvs[i * 4 + 1], quadUvs[i * 4 + 2], quadUvs[i * 4 + 3] };
                _uvs[count] = u[0];
                _uvs[count + 1] = u[1];
                _uvs[count + 2] = u[2];
                _uvs[count + 3] = u[3];

                _uvs[count + 4] = u[2];
                _uvs[count + 5] = u[3];
                _uvs[count + 6] = u[0];
                _uvs[count + 7] = u[1];

                _uvs[count + 8] = _uvs[count + 6];
                _uvs[count + 9] = _uvs[count + 7];
                _uvs[count + 10] = _uvs[count];
                _uvs[count + 11] = _uvs[count + 1];

                _uvs[count + 12] = _uvs[count + 2];
                _uvs[count + 13] = _uvs[count + 3];
                _uvs[count + 14] = _uvs[count + 4];
                _uvs[count + 15] = _uvs[count + 5];

                _uvs[count + 16] = u[0];
                _uvs[count + 17] = u[1];
                _uvs[count + 18] = u[2];
                _uvs[count + 19] = u[3];

                _uvs[count + 20] = u[2];
                _uvs[count + 21] = u[3];
                _uvs[count + 22] = u[0];
                _uvs[count + 23] = u[1];
            }

            //提供外轮廓以作线绘
            for (int i = 0; i < LineVertices.Length; i++)
            {
                // The outline comes from the 2D build at z = 0 and is moved onto the front face so
                // that it lines up with the extruded mesh.
                LineVertices[i] = new Vector3(LineVertices[i].x, LineVertices[i].y, zPos - halfZLength);
            }
        }

        /// <summary>
        /// Horizental 3D build: it computes the circle, quads and UVs directly, without the two
        /// branches of CalVerticesH, so it always uses the plain sweep between the end angles.
        /// </summary>
        private void CalVerticesH3D(int segments)
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            float thickness = _barWidthM;

            float halfThickness = thickness * 0.5f;
            float halfProfileLength = HalfLengthM;

            //两端点坐标
            Vector2 p1 = new Vector2(-halfProfileLength, 0);
            Vector2 p2 = new Vector2(halfProfileLength, 0);


            Vector2 arcPt = new Vector2(0, _arcHeightM);
            Vector2 arcCenter = VirtualCCHelper.GetArcCenterPt(p1, arcPt, p2);//圆心坐标

            arcCenterPt = arcCenter;

            // Writes the computed centre to the Unity console on every 3D build.
            Debug.Log("centerPt:" + arcCenter);

            outRadius = Vector2.Distance(arcCenter, arcPt);
            inRadius = outRadius - thickness;

            Vector2 p1Vector = p1 - arcCenter;
            Vector2 p2Vector = p2 - arcCenter;

            Vector2 xV = new Vector2(1, 0);

            float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
            float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

            float angle = Math.Abs(angle1 - angle2);
            float subAngle = angle / segments;//切分角度


            int count = 0;
            float halfZLength = HalfZLength;
            //自右侧最下部开始逆时针
            for (int i = segments; i > 0; i--)
            {
                float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                // Inner and outer points share each angle here, so the quads are radial as in the
                // first branch of CalVerticesH.
                Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_2)), (float)(inRadius * Math.Sin(angle_2)));
                Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));
                Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_1)), (float)(inRadius * Math.Sin(angle_1)));
                Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                var tempPts = new Vector2[4] { tempPt_in1 + arcCenter, tempPt_out1 + arcCenter, tempPt_in2 + arcCenter, tempPt_out2 + arcCenter };
                // Slots 0..3 form the front face at zPos - HalfZLength in the 2D quad order, which
                // the UV loop later reads back.
                _vertices[count] = new Vector3(tempPts[0].x, tempPts[0].y, zPos - halfZLength);
                _vertices[count + 1] = new Vector3(tempPts[1].x, tempPts[1].y, zPos - halfZLength);
                _vertices[count + 2] = new Vector3(tempPts[2].x, tempPts[2].y, zPos - halfZLength);
                _vertices[count + 3] = new Vector3(tempPts[3].x, tempPts[3].y, zPos - halfZLength);

                // The back face lists in2, out2, in1, out1, reversing the quad's order; together
                // with the shared triangle pattern this turns its winding round to face +z.
                _vertices[count + 4] = new Vector3(tempPts[2].x, tempPts[2].y, zPos + halfZLength);
                _vertices[count + 5] = new Vector3(tempPts[3].x, tempPts[3].y, zPos + halfZLength);
                _vertices[count + 6] = new Vector3(tempPts[0].x, tempPts[0].y, zPos + halfZLength);
                _vertices[count + 7] = new Vector3(tempPts[1].x, tempPts[1].y, zPos + halfZLength);

                //底部
                _vertices[count + 8] = _vertices[count + 6];
                _vertices[count + 9] = _vertices[count + 7];
                _vertices[count + 10] = _vertices[count];
                _vertices[count + 11] = _vertices[count + 1];

                //顶部
                _vertices[count + 12] = _vertices[count + 2];
                // Slots 12..15 repeat the in2/out2 pair from front and back, the other end face.
                _vertices[count + 13] = _vertices[count + 3];
                _vertices[count + 14] = _vertices[count + 4];
                _vertices[count + 15] = _vertices[count + 5];

                //外侧
                _vertices[count + 16] = _vertices[count + 1];
                // Slots 16..19 take out1 and out2 on both z sides to form the outer curved face.
                _vertices[count + 17] = _vertices[count + 7];
                _vertices[count + 18] = _vertices[count + 3];
                _vertices[count + 19] = _vertices[count + 5];

                //内侧
                _vertices[count + 20] = _vertices[count + 2];
                // Slots 20..23 take in1 and in2 on both z sides to form the inner curved face.
                _vertices[count + 21] = _vertices[count + 4];
                _vertices[count + 22] = _vertices[count];
                _vertices[count + 23] = _vertices[count + 6];

                count += 24;
            }

            Vector2 pIn1 = Vector2.zero;
            Vector2 pIn2 = Vector2.zero;
            var isInInerSect = VirtualCCHelper.LineInterCircle(p1, p2, arcCenter, inRadius * inRadius, ref pIn1, ref pIn2);//校正p1，p2
            // Every vertex in the first half, not just the inner ones, is tested, and only x and y
            // are replaced so each keeps its z. The -FloatEpsilon threshold stops outer end
            // points, which sit at y = 0 up to rounding, from being moved.
            for (int i = 0; i < _vertices.Length * 0.5f; i++)
            {
                if (_vertices[i].y < -VirtualCCHelper.FloatEpsilon)
                {
                    _vertices[i] = new Vector3(pIn1.x, pIn1.y, _vertices[i].z);
                }
            }
            // The second half snaps onto the other chord intersection, pIn2, in the same way.
            for (int i = (int)(_vertices.Length * 0.5f); i < _vertices.Length; i++)
            {
                if (_vertices[i].y < -VirtualCCHelper.FloatEpsilon)
                {
                    _vertices[i] = new Vector3(pIn2.x, pIn2.y, _vertices[i].z);
                }
            }

            //提供外轮廓以作线绘
            int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
            LineVertices = new Vector3[lineVerticesNum];

            count = 0;
            // Same 83-point outline as in 2D, but it steps through the blocks 24 at a time and
            // reads each block's front-face slots 0..3, so the outline lies at zPos - HalfZLength.
            LineVertices[count++] = _vertices[0];
            for (int i = 0, j = 0; i < segments; i++, j += 24)
            {
                LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                if (i == segments - 1)
                {
                    LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                    LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                }
            }

            for (int i = segments - 1, j = _vertices.Length - 24; i >= 0; i--, j -= 24)
            {
                LineVertices[count++] = _vertices[j];	//内侧逐点
            }

            //计算Uv坐标
            Vector2 p1Temp = p1;
            Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

            // Arc lengths are measured from the centre-to-p1 direction, read from the snapped
            // front-face positions.
            Vector2 refVector = (p1Temp - arcCenterPt);

            for (int i = 0, j = 0; i < segments; i++, j += 24)
            {
                //p1-------arcCenter 两条直线确认0度要在p1的上方  


                float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                // Front face: inner points take x = 1 and outer points x = 0, with y the arc
                // length, as in 2D.
                _uvs[j] = new Vector2(1, u1);
                _uvs[j + 1] = new Vector2(0, u2);
                _uvs[j + 2] = new Vector2(1, u3);
                _uvs[j + 3] = new Vector2(0, u4);

                // Back face UVs follow its reversed vertex order, so each position gets the same
                // UV on both faces.
                _uvs[j + 4] = new Vector2(1, u3);
                _uvs[j + 5] = new Vector2(0, u4);
                _uvs[j + 6] = new Vector2(1, u1);
                _uvs[j + 7] = new Vector2(0, u2);

                // End faces copy the UVs of the vertices they duplicate, so both end faces share
                // one small strip of the texture.
                _uvs[j + 8] = _uvs[j + 6];
                _uvs[j + 9] = _uvs[j + 7];
                _uvs[j + 10] = _uvs[j];
                _uvs[j + 11] = _uvs[j + 1];

                _uvs[j + 12] = _uvs[j + 2];
                _uvs[j + 13] = _uvs[j + 3];
                _uvs[j + 14] = _uvs[j + 4];
                _uvs[j + 15] = _uvs[j + 5];

                // Curved faces reuse the front-face UV pattern slot for slot, so the texture runs
                // along the arc on every face.
                _uvs[j + 16] = new Vector2(1, u1);
                _uvs[j + 17] = new Vector2(0, u2);
                _uvs[j + 18] = new Vector2(1, u3);
                _uvs[j + 19] = new Vector2(0, u4);

                _uvs[j + 20] = new Vector2(1, u3);
                _uvs[j + 21] = new Vector2(0, u4);
                _uvs[j + 22] = new Vector2(1, u1);
                _uvs[j + 23] = new Vector2(0, u2);
            }

        }

        /// <summary>
        /// Vertical 3D build: cut points, inner and outer sweeps match CalVerticesV; each quad is
        /// then extruded into the 24-vertex block used by CalVerticesH3D.
        /// </summary>
        private void CalVerticesV3D(int segments)
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            float thickness = _barWidthM;

            float halfThickness = thickness * 0.5f;
            float halfProfileLength = HalfLengthM;

            //两端点坐标
            Vector2 p1 = new Vector2(-halfProfileLength, 0);
            Vector2 p2 = new Vector2(halfProfileLength, 0);


            Vector2 arcPt = new Vector2(0, _arcHeightM);
            Vector2 arcCenter = VirtualCCHelper.GetArcCenterPt(p1, arcPt, p2);//圆心坐标


            arcCenterPt = arcCenter;

            outRadius = Vector2.Distance(arcCenter, arcPt);
            inRadius = outRadius - thickness;

            Vector2 p1Vector = p1 - arcCenter;
            Vector2 p2Vector = p2 - arcCenter;

            Vector2 xV = new Vector2(1, 0);

            float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
            float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

            float angle = Math.Abs(angle1 - angle2);
            float subAngle = angle / segments;//切分角度


            //为保证取值正确，需要minXPt和P1，p2在一行
            Vector2 minXPt = Vector2.zero, minXPt2 = Vector2.zero;
            // Same vertical cut line one bar width inside the left end, keeping the higher
            // intersection so the cut lies on the arc side.
            VirtualCCHelper.LineInterCircle(new Vector2(-halfProfileLength + _barWidthM, 100), new Vector2(-halfProfileLength + _barWidthM, -100), arcCenter, inRadius * inRadius, ref minXPt, ref minXPt2);
            if (minXPt2.y > minXPt.y)
            {
                Vector2 temp = minXPt;
                minXPt = minXPt2;
                minXPt2 = temp;
            }

            // The inner end points are stored here as well, so GetMinY works after either a 2D or
            // a 3D build.
            leftInPt = minXPt;
            rightInPt = new Vector2(-minXPt.x, minXPt.y);
            Vector2 v_9_6 = minXPt - arcCenter;
            Vector2 v_0_3 = new Vector2(-minXPt.x, minXPt.y) - arcCenter;
            float angle_900 = VirtualCCHelper.AngleBetween(xV, v_9_6);
            float angle_030 = VirtualCCHelper.AngleBetween(xV, v_0_3);
            float angle_09 = Math.Abs(angle_900 - angle_030);

            float subAngle_09 = angle_09 / segments;
            //切分参考角度

            float halfZLength = HalfZLength;
            int count = 0;

            //自右侧最下部开始逆时针
            for (int i = segments; i > 0; i--)
            {
                float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                float angle_09_2 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + i * subAngle_09);
                float angle_09_1 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + (i - 1) * subAngle_09);

                Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_09_2)), (float)(inRadius * Math.Sin(angle_09_2)));
                Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));

                Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_09_1)), (float)(inRadius * Math.Sin(angle_09_1)));
                Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                // From here on the block layout, outline and UVs are the same as in
                // CalVerticesH3D.
                var tempPts = new Vector2[4] { tempPt_in1 + arcCenter, tempPt_out1 + arcCenter, tempPt_in2 + arcCenter, tempPt_out2 + arcCenter };
                _vertices[count] = new Vector3(tempPts[0].x, tempPts[0].y, zPos - halfZLength);
                _vertices[count + 1] = new Vector3(tempPts[1].x, tempPts[1].y, zPos - halfZLength);
                _vertices[count + 2] = new Vector3(tempPts[2].x, tempPts[2].y, zPos - halfZLength);
                _vertices[count + 3] = new Vector3(tempPts[3].x, tempPts[3].y, zPos - halfZLength);

                _vertices[count + 4] = new Vector3(tempPts[2].x, tempPts[2].y, zPos + halfZLength);
                _vertices[count + 5] = new Vector3(tempPts[3].x, tempPts[3].y, zPos + halfZLength);
                _vertices[count + 6] = new Vector3(tempPts[0].x, tempPts[0].y, zPos + halfZLength);
                _vertices[count + 7] = new Vector3(tempPts[1].x, tempPts[1].y, zPos + halfZLength);

                //底部
                _vertices[count + 8] = _vertices[count + 6];
                _vertices[count + 9] = _vertices[count + 7];
                _vertices[count + 10] = _vertices[count];
                _vertices[count + 11] = _vertices[count + 1];

                //顶部
                _vertices[count + 12] = _vertices[count + 2];
                _vertices[count + 13] = _vertices[count + 3];
                _vertices[count + 14] = _vertices[count + 4];
                _vertices[count + 15] = _vertices[count + 5];

                //外侧
                _vertices[count + 16] = _vertices[count + 1];
                _vertices[count + 17] = _vertices[count + 7];
                _vertices[count + 18] = _vertices[count + 3];
                _vertices[count + 19] = _vertices[count + 5];

                //内侧
                _vertices[count + 20] = _vertices[count + 2];
                _vertices[count + 21] = _vertices[count + 4];
                _vertices[count + 22] = _vertices[count];
                _vertices[count + 23] = _vertices[count + 6];

                count += 24;
            }


            //提供外轮廓以作线绘
            int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
            LineVertices = new Vector3[lineVerticesNum];

            count = 0;
            LineVertices[count++] = _vertices[0];
            for (int i = 0, j = 0; i < segments; i++, j += 24)
            {
                LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                if (i == segments - 1)
                {
                    LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                    LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                }
            }

            for (int i = segments - 1, j = _vertices.Length - 24; i >= 0; i--, j -= 24)
            {
                LineVertices[count++] = _vertices[j];	//内侧逐点
            }

            //计算Uv坐标
            Vector2 p1Temp = p1;
            Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
            VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

            for (int i = 0, j = 0; i < segments; i++, j += 24)
            {
                //p1-------arcCenter 两条直线确认0度要在p1的上方  

                Vector2 refVector = p1Temp - arcCenterPt;

                float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                _uvs[j] = new Vector2(1, u1);
                _uvs[j + 1] = new Vector2(0, u2);
                _uvs[j + 2] = new Vector2(1, u3);
                _uvs[j + 3] = new Vector2(0, u4);

                _uvs[j + 4] = new Vector2(1, u3);
                _uvs[j + 5] = new Vector2(0, u4);
                _uvs[j + 6] = new Vector2(1, u1);
                _uvs[j + 7] = new Vector2(0, u2);

                _uvs[j + 8] = _uvs[j + 6];
                _uvs[j + 9] = _uvs[j + 7];
                _uvs[j + 10] = _uvs[j];
                _uvs[j + 11] = _uvs[j + 1];

                _uvs[j + 12] = _uvs[j + 2];
                _uvs[j + 13] = _uvs[j + 3];
                _uvs[j + 14] = _uvs[j + 4];
                _uvs[j + 15] = _uvs[j + 5];

                _uvs[j + 16] = new Vector2(1, u1);
                _uvs[j + 17] = new Vector2(0, u2);
                _uvs[j + 18] = new Vector2(1, u3);
                _uvs[j + 19] = new Vector2(0, u4);

                _uvs[j + 20] = new Vector2(1, u3);
                _uvs[j + 21] = new Vector2(0, u4);
                _uvs[j + 22] = new Vector2(1, u1);
                _uvs[j + 23] = new Vector2(0, u2);
            }
        }

        /// <summary>
        /// FrameArc 3D build: the two branches and the horizontal cut at y = barWidth match
        /// CalVerticesFrameArc, followed by the 24-vertex extrusion of CalVerticesH3D.
        /// </summary>
        private void CalVerticesFrameArc3D(int segments)
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点及三角数组异常");
            }

            profileLengthLeft = HalfLengthM * 2;

            float thickness = _barWidthM;

            float halfThickness = thickness * 0.5f;
            float halfProfileLength = HalfLengthM;

            //两端点坐标
            Vector2 p1 = new Vector2(-halfProfileLength, 0);
            Vector2 p2 = new Vector2(halfProfileLength, 0);


            Vector2 arcPt = new Vector2(0, _arcHeightM);
            Vector2 arcCenter = VirtualCCHelper.GetArcCenterPt(p1, arcPt, p2);//圆心坐标

            arcCenterPt = arcCenter;

            outRadius = Vector2.Distance(arcCenter, arcPt);
            inRadius = outRadius - thickness;

            float halfZLength = HalfZLength;
            int count = 0;

            // Arcs up to a half circle take the plain sweep; taller arcs take the long-way-round
            // sweep in the else branch.
            if (p1.y >= arcCenter.y)
            {
                Vector2 p1Vector = p1 - arcCenter;
                Vector2 p2Vector = p2 - arcCenter;

                Vector2 xV = new Vector2(1, 0);

                float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
                float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

                float angle = Math.Abs(angle1 - angle2);
                float subAngle = angle / segments;//切分角度

                Vector2 minXPt = Vector2.zero, minXPt2 = Vector2.zero;
                // Cut line at y = barWidth, with the two intersections sorted left to right and
                // stored as the inner end points.
                VirtualCCHelper.LineInterCircle(new Vector2(-100, thickness), new Vector2(100, _barWidthM), arcCenter, inRadius * inRadius, ref minXPt, ref minXPt2);

                if (minXPt.x > minXPt2.x)
                {
                    Vector2 temp = minXPt;
                    minXPt = minXPt2;
                    minXPt2 = temp;
                }

                leftInPt = minXPt;
                rightInPt = minXPt2;

                Vector2 v_9_6 = minXPt - arcCenter;
                Vector2 v_0_3 = new Vector2(-minXPt.x, minXPt.y) - arcCenter;
                float angle_900 = VirtualCCHelper.AngleBetween(xV, v_9_6);
                float angle_030 = VirtualCCHelper.AngleBetween(xV, v_0_3);
                float angle_09 = Math.Abs(angle_900 - angle_030);

                float subAngle_09 = angle_09 / segments;
                //切分参考角度


                //自右侧最下部开始逆时针
                for (int i = segments; i > 0; i--)
                {
                    float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                    float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);

                    float angle_09_2 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + i * subAngle_09);
                    float angle_09_1 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + (i - 1) * subAngle_09);

                    Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_09_2)), (float)(inRadius * Math.Sin(angle_09_2)));
                    Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));

                    Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_09_1)), (float)(inRadius * Math.Sin(angle_09_1)));
                    Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                    // Same front, back, end and curved face layout as the other 3D builders.
                    var tempPts = new Vector2[4] { tempPt_in1 + arcCenter, tempPt_out1 + arcCenter, tempPt_in2 + arcCenter, tempPt_out2 + arcCenter };
                    _vertices[count] = new Vector3(tempPts[0].x, tempPts[0].y, zPos - halfZLength);
                    _vertices[count + 1] = new Vector3(tempPts[1].x, tempPts[1].y, zPos - halfZLength);
                    _vertices[count + 2] = new Vector3(tempPts[2].x, tempPts[2].y, zPos - halfZLength);
                    _vertices[count + 3] = new Vector3(tempPts[3].x, tempPts[3].y, zPos - halfZLength);

                    _vertices[count + 4] = new Vector3(tempPts[2].x, tempPts[2].y, zPos + halfZLength);
                    _vertices[count + 5] = new Vector3(tempPts[3].x, tempPts[3].y, zPos + halfZLength);
                    _vertices[count + 6] = new Vector3(tempPts[0].x, tempPts[0].y, zPos + halfZLength);
                    _vertices[count + 7] = new Vector3(tempPts[1].x, tempPts[1].y, zPos + halfZLength);

                    //底部
                    _vertices[count + 8] = _vertices[count + 6];
                    _vertices[count + 9] = _vertices[count + 7];
                    _vertices[count + 10] = _vertices[count];
                    _vertices[count + 11] = _vertices[count + 1];

                    //顶部
                    _vertices[count + 12] = _vertices[count + 2];
                    _vertices[count + 13] = _vertices[count + 3];
                    _vertices[count + 14] = _vertices[count + 4];
                    _vertices[count + 15] = _vertices[count + 5];

                    //外侧
                    _vertices[count + 16] = _vertices[count + 1];
                    _vertices[count + 17] = _vertices[count + 7];
                    _vertices[count + 18] = _vertices[count + 3];
                    _vertices[count + 19] = _vertices[count + 5];

                    //内侧
                    _vertices[count + 20] = _vertices[count + 2];
                    _vertices[count + 21] = _vertices[count + 4];
                    _vertices[count + 22] = _vertices[count];
                    _vertices[count + 23] = _vertices[count + 6];

                    count += 24;
                }


                //提供外轮廓以作线绘
                int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
                LineVertices = new Vector3[lineVerticesNum];

                count = 0;
                LineVertices[count++] = _vertices[0];
                for (int i = 0, j = 0; i < segments; i++, j += 24)
                {
                    LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                    if (i == segments - 1)
                    {
                        LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                        LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                    }
                }


                for (int i = segments - 1, j = _vertices.Length - 24; i >= 0; i--, j -= 24)
                {
                    LineVertices[count++] = _vertices[j];	//内侧逐点
                }

                //计算Uv坐标
                Vector2 p1Temp = p1;
                Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
                VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

                for (int i = 0, j = 0; i < segments; i++, j += 24)
                {
                    //p1-------arcCenter 两条直线确认0度要在p1的上方  

                    Vector2 refVector = (p1Temp - arcCenterPt);

                    float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVector)));//内侧起始点
                    float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVector)));//内侧终止点
                    float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVector)));//外侧起始点
                    float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVector)));//外侧终止点
                    _uvs[j] = new Vector2(1, u1);
                    _uvs[j + 1] = new Vector2(0, u2);
                    _uvs[j + 2] = new Vector2(1, u3);
                    _uvs[j + 3] = new Vector2(0, u4);

                    _uvs[j + 4] = new Vector2(1, u3);
                    _uvs[j + 5] = new Vector2(0, u4);
                    _uvs[j + 6] = new Vector2(1, u1);
                    _uvs[j + 7] = new Vector2(0, u2);

                    _uvs[j + 8] = _uvs[j + 6];
                    _uvs[j + 9] = _uvs[j + 7];
                    _uvs[j + 10] = _uvs[j];
                    _uvs[j + 11] = _uvs[j + 1];

                    _uvs[j + 12] = _uvs[j + 2];
                    _uvs[j + 13] = _uvs[j + 3];
                    _uvs[j + 14] = _uvs[j + 4];
                    _uvs[j + 15] = _uvs[j + 5];

                    _uvs[j + 16] = new Vector2(1, u1);
                    _uvs[j + 17] = new Vector2(0, u2);
                    _uvs[j + 18] = new Vector2(1, u3);
                    _uvs[j + 19] = new Vector2(0, u4);

                    _uvs[j + 20] = new Vector2(1, u3);
                    _uvs[j + 21] = new Vector2(0, u4);
                    _uvs[j + 22] = new Vector2(1, u1);
                    _uvs[j + 23] = new Vector2(0, u2);

                }
            }
            else
            {
                Vector2 p1Vector = p1 - arcCenter;
                Vector2 p2Vector = p2 - arcCenter;

                Vector2 xV = new Vector2(1, 0);

                float angle1 = VirtualCCHelper.AngleBetween(xV, p1Vector);
                float angle2 = VirtualCCHelper.AngleBetween(xV, p2Vector);

                if (angle1 < 0) angle1 += 360;
                if (angle2 < 0) angle2 += 360;

                // Angles are lifted into 0..360 and the sweep goes the long way round, as in the
                // 2D else branch.
                float angle = 360 - Math.Abs(angle1 - angle2);
                float subAngle = angle / segments;//切分角度

                Vector2 minXPt = Vector2.zero, minXPt2 = Vector2.zero;
                VirtualCCHelper.LineInterCircle(new Vector2(-100, thickness), new Vector2(100, _barWidthM), arcCenter, inRadius * inRadius, ref minXPt, ref minXPt2);

                if (minXPt.x > minXPt2.x)
                {
                    Vector2 temp = minXPt;
                    minXPt = minXPt2;
                    minXPt2 = temp;
                }

                leftInPt = minXPt;
                rightInPt = minXPt2;

                Vector2 v_9_6 = minXPt - arcCenter;
                Vector2 v_0_3 = new Vector2(-minXPt.x, minXPt.y) - arcCenter;
                float angle_900 = VirtualCCHelper.AngleBetween(xV, v_9_6);
                float angle_030 = VirtualCCHelper.AngleBetween(xV, v_0_3);

                if (angle_900 < 0) angle_900 += 360;
                if (angle_030 < 0) angle_030 += 360;

                float angle_09 = 360 - Math.Abs(angle_900 - angle_030);

                float subAngle_09 = angle_09 / segments;
                //切分参考角度


                //自右侧最下部开始逆时针
                for (int i = segments; i > 0; i--)
                {
                    float angle_2 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + i * subAngle);
                    float angle_1 = VirtualCCHelper.ConvertDegreesToRadians(angle2 + (i - 1) * subAngle);


                    float angle_09_2 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + i * subAngle_09);
                    float angle_09_1 = VirtualCCHelper.ConvertDegreesToRadians(angle_030 + (i - 1) * subAngle_09);

                    Vector2 tempPt_in1 = new Vector2((float)(inRadius * Math.Cos(angle_09_2)), (float)(inRadius * Math.Sin(angle_09_2)));
                    Vector2 tempPt_out1 = new Vector2((float)(outRadius * Math.Cos(angle_2)), (float)(outRadius * Math.Sin(angle_2)));

                    Vector2 tempPt_in2 = new Vector2((float)(inRadius * Math.Cos(angle_09_1)), (float)(inRadius * Math.Sin(angle_09_1)));
                    Vector2 tempPt_out2 = new Vector2((float)(outRadius * Math.Cos(angle_1)), (float)(outRadius * Math.Sin(angle_1)));

                    // Each quad becomes one 24-vertex block at 24i, matching the triangle indices
                    // set in CalVertices3D.
                    var tempPts = new Vector2[4] { tempPt_in1 + arcCenter, tempPt_out1 + arcCenter, tempPt_in2 + arcCenter, tempPt_out2 + arcCenter };
                    _vertices[count] = new Vector3(tempPts[0].x, tempPts[0].y, zPos - halfZLength);
                    _vertices[count + 1] = new Vector3(tempPts[1].x, tempPts[1].y, zPos - halfZLength);
                    _vertices[count + 2] = new Vector3(tempPts[2].x, tempPts[2].y, zPos - halfZLength);
                    _vertices[count + 3] = new Vector3(tempPts[3].x, tempPts[3].y, zPos - halfZLength);

                    _vertices[count + 4] = new Vector3(tempPts[2].x, tempPts[2].y, zPos + halfZLength);
                    _vertices[count + 5] = new Vector3(tempPts[3].x, tempPts[3].y, zPos + halfZLength);
                    _vertices[count + 6] = new Vector3(tempPts[0].x, tempPts[0].y, zPos + halfZLength);
                    _vertices[count + 7] = new Vector3(tempPts[1].x, tempPts[1].y, zPos + halfZLength);

                    //底部
                    _vertices[count + 8] = _vertices[count + 6];
                    _vertices[count + 9] = _vertices[count + 7];
                    _vertices[count + 10] = _vertices[count];
                    _vertices[count + 11] = _vertices[count + 1];

                    //顶部
                    _vertices[count + 12] = _vertices[count + 2];
                    _vertices[count + 13] = _vertices[count + 3];
                    _vertices[count + 14] = _vertices[count + 4];
                    _vertices[count + 15] = _vertices[count + 5];

                    //外侧
                    _vertices[count + 16] = _vertices[count + 1];
                    _vertices[count + 17] = _vertices[count + 7];
                    _vertices[count + 18] = _vertices[count + 3];
                    _vertices[count + 19] = _vertices[count + 5];

                    //内侧
                    _vertices[count + 20] = _vertices[count + 2];
                    _vertices[count + 21] = _vertices[count + 4];
                    _vertices[count + 22] = _vertices[count];
                    _vertices[count + 23] = _vertices[count + 6];

                    count += 24;
                }

                //提供外轮廓以作线绘
                int lineVerticesNum = 2 * segments + 2 + 1;//外侧为segments+1 内侧为segments+1 加末端两点
                LineVertices = new Vector3[lineVerticesNum];

                count = 0;
                LineVertices[count++] = _vertices[0];
                for (int i = 0, j = 0; i < segments; i++, j += 24)
                {
                    LineVertices[count++] = _vertices[j + 1];	//外侧逐次外侧点
                    if (i == segments - 1)
                    {
                        LineVertices[count++] = _vertices[j + 3];	//外侧最后一点
                        LineVertices[count++] = _vertices[j + 2];	//内侧最后一点
                    }
                }

                for (int i = segments - 1, j = _vertices.Length - 24; i >= 0; i--, j -= 24)
                {
                    LineVertices[count++] = _vertices[j];	//内侧逐点
                }

                //计算Uv坐标
                Vector2 p1Temp = p1;
                Vector2 p1TempIn1 = Vector2.zero, p1TempIn2 = Vector2.zero;
                VirtualCCHelper.LineInterCircle(p1, arcCenter, arcCenter, inRadius * inRadius, ref p1TempIn1, ref p1TempIn2);

                for (int i = 0, j = 0; i < segments; i++, j += 24)
                {
                    //p1-------arcCenter 两条直线确认0度要在p1的上方  
                    Vector2 refVectorNew = (p1Temp - arcCenterPt);
                    float u1 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j].x, _vertices[j].y) - arcCenterPt), refVectorNew)));//内侧起始点
                    float u2 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 1].x, _vertices[j + 1].y) - arcCenterPt), refVectorNew)));//内侧终止点
                    float u3 = (float)(inRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 2].x, _vertices[j + 2].y) - arcCenterPt), refVectorNew)));//外侧起始点
                    float u4 = (float)(outRadius * VirtualCCHelper.ConvertDegreesToRadians(VirtualCCHelper.AngleBetween((new Vector2(_vertices[j + 3].x, _vertices[j + 3].y) - arcCenterPt), refVectorNew)));//外侧终止点
                    _uvs[j] = new Vector2(1, u1);
                    _uvs[j + 1] = new Vector2(0, u2);
                    _uvs[j + 2] = new Vector2(1, u3);
                    _uvs[j + 3] = new Vector2(0, u4);

                    _uvs[j + 4] = new Vector2(1, u3);
                    _uvs[j + 5] = new Vector2(0, u4);
                    _uvs[j + 6] = new Vector2(1, u1);
                    _uvs[j + 7] = new Vector2(0, u2);

                    _uvs[j + 8] = _uvs[j + 6];
                    _uvs[j + 9] = _uvs[j + 7];
                    _uvs[j + 10] = _uvs[j];
                    _uvs[j + 11] = _uvs[j + 1];

                    _uvs[j + 12] = _uvs[j + 2];
                    _uvs[j + 13] = _uvs[j + 3];
                    _uvs[j + 14] = _uvs[j + 4];
                    _uvs[j + 15] = _uvs[j + 5];

                    _uvs[j + 16] = new Vector2(1, u1);
                    _uvs[j + 17] = new Vector2(0, u2);
                    _uvs[j + 18] = new Vector2(1, u3);
                    _uvs[j + 19] = new Vector2(0, u4);

                    _uvs[j + 20] = new Vector2(1, u3);
                    _uvs[j + 21] = new Vector2(0, u4);
                    _uvs[j + 22] = new Vector2(1, u1);
                    _uvs[j + 23] = new Vector2(0, u2);

                }
            }
        }


        /// <summary>
        /// 点顶点坐标以及UV坐标
        /// </summary>
        public override void CalVertices3D()
        {
            //在半径方向分段
            int segments = 40;
            //外弧段点数
            int ptNumber = segments * 24;
            //三角形个数
            int tNumber = segments * 6 * 2 * 3;
            // 40 blocks of 24 vertices give 960 entries and 40 × 6 faces × 2 triangles × 3 = 1440
            // indices; the arrays are reallocated on each call.
            _vertices = new Vector3[ptNumber];
            _normals = new Vector3[ptNumber]; //绘制时设置为摄像机方向
            _vertices4 = new Vector3[ptNumber];
            _vertices4World = new Vector3[ptNumber];
            _triangles = new int[tNumber];
            _uvs = new Vector2[ptNumber];


            int count = 0;
            int point = 0;

            // Every face is four vertices in the same order as a 2D quad, so the 2D
            // (0,1,2)/(3,2,1) pattern repeats 240 times and covers all six faces of every block.
            while (count < tNumber)
            {
                _triangles[count] = point;
                _triangles[count + 1] = point + 1;
                _triangles[count + 2] = point + 2;
                _triangles[count + 3] = point + 3;
                _triangles[count + 4] = point + 2;
                _triangles[count + 5] = point + 1;

                count += 3 * 2;
                point += 2 * 2;
            }

            // Runs after the triangles are set, but the index pattern does not depend on
            // positions, so only the final array sizes matter.
            Cal3D(segments);

            // Only _vertices4 is refilled here; the 2D build also refreshes _vertices4World.
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            }


            //3D绘制法线方向设置

            for (int i = 0; i < _vertices.Length; i += 24)
            {
                // Each face's four vertices share one axis-aligned normal: front face -z, back
                // face +z, slots 8..11 left, 12..15 right, outer face up and inner face down.
                _normals[i] = Vector3.back;
                _normals[i + 1] = Vector3.back;
                _normals[i + 2] = Vector3.back;
                _normals[i + 3] = Vector3.back;

                _normals[i + 4] = Vector3.forward;
                _normals[i + 5] = Vector3.forward;
                _normals[i + 6] = Vector3.forward;
                _normals[i + 7] = Vector3.forward;

                _normals[i + 8] = Vector3.left;
                _normals[i + 9] = Vector3.left;
                _normals[i + 10] = Vector3.left;
                _normals[i + 11] = Vector3.left;

                _normals[i + 12] = Vector3.right;
                _normals[i + 13] = Vector3.right;
                _normals[i + 14] = Vector3.right;
                _normals[i + 15] = Vector3.right;

                _normals[i + 16] = Vector3.up;
                _normals[i + 17] = Vector3.up;
                _normals[i + 18] = Vector3.up;
                _normals[i + 19] = Vector3.up;

                _normals[i + 20] = Vector3.down;
                _normals[i + 21] = Vector3.down;
                _normals[i + 22] = Vector3.down;
                _normals[i + 23] = Vector3.down;
            }
        }


        /// <summary>
        /// Rebuilds the geometry and then refreshes the attached object's material, mesh and
        /// outline manager; when nothing is attached it stops after the rebuild, so the arrays are
        /// current but no mesh changes.
        /// </summary>
        public override void ReCal()
        {
            //给定两端点 计算对应中点坐标 中心坐标
            //生成对应的三角形组 位置坐标、UV坐标、三角形顶点参考坐标

            CalVertices();
            if (AttachObject == null)
            {
                Debug.Log("FROM Bar:AttactObject is null");
                return;
            }

            // The renderer is taken without a null check, so the attached object must carry a
            // MeshRenderer as well as a MeshFilter and a SelfManager.
            MeshRenderer mr = AttachObject.GetComponent<MeshRenderer>();
            // Material follows the global show mode: "Materials/BarThree" in 3D mode and
            // "Materials/Bar" otherwise. If Resources.Load finds no asset it returns null and the
            // current material is left in place.
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
            {
                Material mat = (Material)Resources.Load("Materials/Bar");
                if (mat != null)
                {
                    mr.material = mat;
                }

            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                Material mat = (Material)Resources.Load("Materials/BarThree");
                if (mat != null)
                {
                    mr.material = mat;
                }
            }
            else
            {
                Material mat = (Material)Resources.Load("Materials/Bar");
                if (mat != null)
                {
                    mr.material = mat;
                }
            }
            MeshFilter mf = AttachObject.GetComponent<MeshFilter>();
            // Vertices are assigned before triangles because Unity checks triangle indices against
            // the current vertex count. Normals and uv must match that count too. The filter's
            // mesh is cleared and refilled on every call.
            Mesh mesh = mf.mesh;
            mesh.Clear();
            mesh.vertices = _vertices;
            mesh.triangles = _triangles;
            mesh.normals = _normals;
            mesh.uv = _uvs;
            mf.mesh = mesh;

            //标记点
            var manager = AttachObject.GetComponent<SelfManager>();
            // The manager receives the local offset and the outline, with ptNumber kept equal to
            // the outline length (83 for 40 segments), then redraws.
            manager.LocalPos = PosOffset3M;
            manager.Vertices4World = LineVertices;
            manager.ptNumber = LineVertices.Length;
            manager.Refresh();
        }

        /// <summary>
        /// Only stores the new ends, position, cut type, join type and height; nothing is rebuilt
        /// here, so the builders pick the values up when they next run, for example through ReCal.
        /// </summary>
        public override void UpdateBar(BarPosition barPosition, BarCutType barCutType, Vector2 _p1, Vector2 _p2, float arcHeightM, QuaDrangleBarJoinType quaDrangleBarJoinType = QuaDrangleBarJoinType.StraightInclined)
        {
            P1M = _p1;
            P2M = _p2;
            _barPosition = barPosition;
            _barCutType = barCutType;
            _quaDrangleBarJoinType = quaDrangleBarJoinType;
            _arcHeightM = arcHeightM;
        }

        /// <summary>
        /// Short form that changes only the end points and arc height and leaves the position and
        /// cut settings as they were; it does not rebuild either.
        /// </summary>
        public override void UpdateBar(Vector2 _p1, Vector2 _p2, float arcHeightM)
        {
            P1M = _p1;
            P2M = _p2;
            _arcHeightM = arcHeightM;
        }

        /// <summary>
        /// Lowest point taken as the left inner end's y plus CenterPtM3.y; for the Vertical example
        /// (-0.9, -0.034) with CenterPtM3.y 2 this returns 1.966. FrameUC builds do not update
        /// leftInPt.
        /// </summary>
        public override float GetMinY()
        {
            return leftInPt.y + CenterPtM3.y;
        }

    }
}
