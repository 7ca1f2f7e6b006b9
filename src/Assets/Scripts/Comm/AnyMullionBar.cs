/*
 * Builds a mullion bar of any quadrilateral shape from four corner points. AnyMullionBarPara
 * gathers the owning frame, the two neighbouring bars and the corners, and AnyMullionBar copies
 * all of them once in its constructor. Cal averages the corners into p1M, p2M and centerPt, then
 * calls ReCalVertices_Rectangle. That method writes a flat quad: vertices relative to centerPt, an
 * outline, two triangles and length-based uvs. In 3D show mode it replaces the mesh arrays with a
 * six-faced box of 24 vertices, which the inherited ReCal turns into a Unity mesh placed at the
 * centre.
 */
using DestMath;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Parameter object for AnyMullionBar. Pt0–Pt3 have to be assigned before the object is passed
    /// on, because the bar reads every value only in its constructor.
    /// </summary>
    public class AnyMullionBarPara
    {
        #region 属性
        /// <summary>
        /// 父亲结点
        /// </summary>
        private FrameBase frameBase;
        /// <summary>
        /// 离顶点较近的Bar
        /// </summary>
        private BarBase minBar;
        /// <summary>
        /// 离顶点较远的Bar
        /// </summary>
        private BarBase maxBar;
        /// <summary>
        /// Corners of the bar, taken in order around the quad. AnyMullionBar.Cal treats pt0–pt1 as
        /// one end and pt2–pt3 as the other.
        /// </summary>
        private Vector2d pt0;
        private Vector2d pt1;
        private Vector2d pt2;
        private Vector2d pt3;
        #endregion
        /// <summary>
        /// Only the frame and the bars are set here; the corners keep their default value until
        /// they are assigned through Pt0–Pt3.
        /// </summary>
        public AnyMullionBarPara(FrameBase _frameBase, BarBase _minBar, BarBase _maxBar)
        {
            frameBase = _frameBase;
            minBar = _minBar;
            maxBar = _maxBar;
        }

        public Vector2d Pt0
        {
            get
            {
                return pt0;
            }

            set
            {
                pt0 = value;
            }
        }

        public Vector2d Pt1
        {
            get
            {
                return pt1;
            }

            set
            {
                pt1 = value;
            }
        }

        public Vector2d Pt2
        {
            get
            {
                return pt2;
            }

            set
            {
                pt2 = value;
            }
        }

        public Vector2d Pt3
        {
            get
            {
                return pt3;
            }

            set
            {
                pt3 = value;
            }
        }

        public FrameBase FrameBase
        {
            get
            {
                return frameBase;
            }

            set
            {
                frameBase = value;
            }
        }

        public BarBase MinBar
        {
            get
            {
                return minBar;
            }

            set
            {
                minBar = value;
            }
        }

        public BarBase MaxBar
        {
            get
            {
                return maxBar;
            }

            set
            {
                maxBar = value;
            }
        }
    }


    /// <summary>
    /// FrameBase must be set on the parameter object, because the base constructor call reads its
    /// MullionWidthM before any field is assigned; a null frame throws a NullReferenceException
    /// there.
    /// </summary>
    public class AnyMullionBar : BarBase
    {
        /// <summary>
        /// 在Z方向的坐标位置
        /// </summary>
        private double zPos;
        /// <summary>
        /// The bar's own corner fields. Cal reads these, so assigning the parameter object's Pt
        /// properties after construction does not change the bar.
        /// </summary>
        private Vector2d pt0;
        private Vector2d pt1;
        private Vector2d pt2;
        private Vector2d pt3;
        /// <summary>
        /// Z方向上的厚度
        /// </summary>
        private double halfZLength = 0.03;


        /// <summary>
        /// 创建一个Bar实例，用于绘制一个梃
        /// </summary>
        /// <param name="_mullionBarPara"></param>
        public AnyMullionBar(AnyMullionBarPara _mullionBarPara) : base(0, _mullionBarPara.FrameBase.MullionWidthM)
        {
            // TypeName becomes the runtime class name, the same kind of string FrameBase.CheckIn
            // compares against literal type names.
            this.typeName = GetType().Name;
            this.ownFrame = _mullionBarPara.FrameBase;
            this.minBar = _mullionBarPara.MinBar;
            this.maxBar = _mullionBarPara.MaxBar;
            this.pt0 = _mullionBarPara.Pt0;
            this.pt1 = _mullionBarPara.Pt1;
            this.pt2 = _mullionBarPara.Pt2;
            this.pt3 = _mullionBarPara.Pt3;
        }

        /// <summary>
        /// Worked example: pt0=(0,0), pt1=(2,0), pt2=(2,1) and pt3=(0,1) give p1M=(1,0), p2M=(1,1)
        /// and centerPt=(1,0.5), which is the mean of all four corners. centerPt must be set before
        /// ReCalVertices_Rectangle runs, because that method subtracts it from every corner.
        /// </summary>
        public override void Cal()
        {
            p1M = 0.5 * (pt0 + pt1);
            p2M = 0.5 * (pt2 + pt3);
            centerPt = 0.5 * (p1M + p2M);
            ReCalVertices_Rectangle();
        }

        // 后续算法都是处理 4个顶点，三角面
        // 最后计算 uv
        protected void ReCalVertices_Rectangle()
        {
            // New arrays are made on every call. The flat quad is built first even in 3D mode,
            // because outLineVertices and the UnitPoints used for the uvs come from it.
            vertices = new Vector3d[4];
            outLineVertices = new Vector3d[4];
            normals = new Vector3d[4];
            // Two triangles, 0-1-2 and 3-0-2, split the quad along the diagonal from corner 0 to
            // corner 2.
            triangles = new int[] { 0, 1, 2, 3, 0, 2 };
            //顶点坐标
            vertices[0] = outLineVertices[0] = (Vector3d)(pt0 - centerPt);
            // With the example corners and centre (1,0.5), the centred vertices are (-1,-0.5),
            // (1,-0.5), (1,0.5) and (-1,0.5).
            vertices[1] = outLineVertices[1] = (Vector3d)(pt1 - centerPt);
            vertices[2] = outLineVertices[2] = (Vector3d)(pt2 - centerPt);
            vertices[3] = outLineVertices[3] = (Vector3d)(pt3 - centerPt);
            //UV
            UnitPoint tempPt0 = new UnitPoint(vertices[0].x, vertices[0].y);
            UnitPoint tempPt1 = new UnitPoint(vertices[1].x, vertices[1].y);
            UnitPoint tempPt2 = new UnitPoint(vertices[2].x, vertices[2].y);
            UnitPoint tempPt3 = new UnitPoint(vertices[3].x, vertices[3].y);
            Line tempLine = new Line(tempPt1, tempPt2);
            // u is 1 on the pt0/pt3 side and 0 on the pt1/pt2 side. v is the distance from pt1
            // along the pt1–pt2 line, so the texture tiles by length instead of stretching. In the
            // example above, v is 0 at pt1 and 2 at pt2. A corner projecting before pt1 gets a
            // negative v.
            uvs = new Vector2d[]{new Vector2d(1, SignedAlong(vertices[1], vertices[2], tempPt0)),
                new Vector2d(0, 0),
                new Vector2d(0, Vector2d.Distance((Vector2d)vertices[1], (Vector2d)vertices[2])),
                new Vector2d(1, SignedAlong(vertices[1], vertices[2], tempPt3))};

            #region 处理3D
            //梃的3D被自身绘制
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                // In 3D mode, vertices, normals, uvs and triangles are all rebuilt, but
                // outLineVertices keeps the four flat corners from above.
                int count = 36;//表示6个面，36个点索引
                vertices = new Vector3d[24];
                normals = new Vector3d[24];
                uvs = new Vector2d[24];
                triangles = new int[36];
                // n steps through indices six per face and count1 steps through vertices four per
                // face. Each quad a,b,c,d gets the triangles (a,b,c) and (d,a,c), the same pattern
                // as the flat quad. For example, n=12 and count1=8 give 8,9,10,11,8,10.
                for (int n = 0, count1 = 0; n < count; n += 6, count1 += 4)
                {
                    triangles[n] = count1;
                    triangles[n + 1] = count1 + 1;
                    triangles[n + 2] = count1 + 2;
                    triangles[n + 3] = count1 + 3;
                    triangles[n + 4] = count1;
                    triangles[n + 5] = count1 + 2;
                }
                // The two caps differ only in the z of the centre that is subtracted:
                // zPos+halfZLength for the first and zPos-halfZLength for the second. This places
                // the caps 2*halfZLength apart, which is 0.06 with the default, and puts vertices
                // 0–3 on the −z side that their back normals face.
                Vector3d pointC0 = new Vector3d(centerPt.x, centerPt.y, zPos + halfZLength);
                Vector3d pointC1 = new Vector3d(centerPt.x, centerPt.y, zPos - halfZLength);
                vertices[0] = (Vector3d)pt0 - pointC0;
                vertices[1] = (Vector3d)pt1 - pointC0;
                vertices[2] = (Vector3d)pt2 - pointC0;
                vertices[3] = (Vector3d)pt3 - pointC0;
                // The second cap lists the corners as pt1, pt0, pt3, pt2. With this reversed
                // order, the shared triangle pattern winds the second cap the opposite way, so it
                // faces +z.
                vertices[4] = (Vector3d)pt1 - pointC1;
                vertices[5] = (Vector3d)pt0 - pointC1;
                vertices[6] = (Vector3d)pt3 - pointC1;
                vertices[7] = (Vector3d)pt2 - pointC1;
                // Each side face gets its own copies of the cap corners, because a vertex holds
                // only one normal. Shared corners would blend the cap and side normals instead of
                // giving flat faces. The faces are edge pt0–pt1 (8–11), pt2–pt3 (12–15), pt1–pt2
                // (16–19) and pt3–pt0 (20–23).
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
                for (int n = 0; n < normals.Length; n += 4)
                {
                    normals[n] = Vector3d.zero;
                }
                // Cap normals are fixed world axes, back and forward; side normals point outward
                // from each edge, in the same face order as the vertices.
                normals[0] = (Vector3d)Vector3.back;
                normals[1] = (Vector3d)Vector3.back;
                normals[2] = (Vector3d)Vector3.back;
                normals[3] = (Vector3d)Vector3.back;
                normals[4] = (Vector3d)Vector3.forward;
                normals[5] = (Vector3d)Vector3.forward;
                normals[6] = (Vector3d)Vector3.forward;
                normals[7] = (Vector3d)Vector3.forward;
                normals[8] = SideNormal(vertices[0], vertices[1]);
                normals[9] = normals[8];
                normals[10] = normals[8];
                normals[11] = normals[8];
                normals[12] = SideNormal(vertices[2], vertices[3]);
                normals[13] = normals[12];
                normals[14] = normals[12];
                normals[15] = normals[12];
                normals[16] = SideNormal(vertices[1], vertices[2]);
                normals[17] = normals[16];
                normals[18] = normals[16];
                normals[19] = normals[16];
                normals[20] = SideNormal(vertices[3], vertices[0]);
                normals[21] = normals[20];
                normals[22] = normals[20];
                normals[23] = normals[20];

                //UV
                uvs[0] = uvs[4] = uvs[8] = uvs[12] = uvs[16] = uvs[20] = new Vector2d(1, SignedAlong(vertices[1], vertices[2], tempPt0));
                uvs[1] = uvs[5] = uvs[9] = uvs[13] = uvs[17] = uvs[21] = new Vector2d(0, 0);
                uvs[2] = uvs[6] = uvs[10] = uvs[14] = uvs[18] = uvs[22] = new Vector2d(0, Vector2d.Distance((Vector2d)vertices[1], (Vector2d)vertices[2]));
                uvs[3] = uvs[7] = uvs[11] = uvs[15] = uvs[19] = uvs[23] = new Vector2d(1, SignedAlong(vertices[1], vertices[2], tempPt3));
            }
            #endregion
        }

        /// <summary>
        /// Gives the length of pt's projection onto the direction from→to, measured from `from`,
        /// and ignores z. Example: from=(0,0), to=(0,2) and pt=(1,-0.5) give (0 + (-0.5)*2)/2 =
        /// -0.5. If from and to coincide, the denominator is 0, and the double division yields NaN
        /// or infinity.
        /// </summary>
        private static double SignedAlong(Vector3d from, Vector3d to, UnitPoint pt)
        {
            double dx = to.x - from.x;
            double dy = to.y - from.y;
            return ((pt.X - from.x) * dx + (pt.Y - from.y) * dy) / System.Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Gives the unit normal in the xy plane of edge a→b, with z set to 0. Example: a=(1,-1)
        /// and b=(1,1) give (2,0), which stays unflipped and normalises to (1,0,0).
        /// </summary>
        private static Vector3d SideNormal(Vector3d a, Vector3d b)
        {
            double nx = b.y - a.y;
            double ny = a.x - b.x;
            // The test is twice the dot product of the normal with the edge midpoint. The vertices
            // are centred on centerPt, so a negative value means the normal points back toward the
            // centre, and it is flipped outward.
            if (nx * (a.x + b.x) + ny * (a.y + b.y) < 0)
            {
                nx = -nx;
                ny = -ny;
            }
            // When a and b coincide, len is 0 and the components become NaN.
            double len = System.Math.Sqrt(nx * nx + ny * ny);
            return new Vector3d(nx / len, ny / len, 0);
        }

    }
}
