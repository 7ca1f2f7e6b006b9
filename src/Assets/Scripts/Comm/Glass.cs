/*
 * Models one glass pane as a rectangle, a rectangle with notched corners, a triangle or a point
 * list, and turns it into mesh arrays centred on CenterPtM. The constructors and UpdateSize
 * methods store corners, slope or points; CalVertices then picks a builder from glassType and
 * VirtualCCHelper.GALSARENShowMode. That builder refills the vertex, triangle, uv and normal
 * arrays and, for some shapes, the LinePress, GT_Normal and GT_CC companions. ReCal runs
 * CalVertices and, when AttachObject is set, pushes the arrays into its MeshFilter and
 * SelfManager, repositions hole objects and refreshes the companion meshes at fixed z offsets.
 * Setters and UpdateSize do not rebuild anything, so ReCal or CalVertices has to follow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Interface;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class Glass:CCBase
    {
        /// <summary>
        /// Mesh vertices in metres, offset so that CenterPtM is the origin. CalVertices replaces
        /// the array on each call, and its length depends on shape and show mode, for example 4 for
        /// a 2D rectangle or 24 for a 3D box.
        /// </summary>
        protected Vector3[] _vertices;
        /// <summary>
        /// Filled by the builders in this class only as a copy of the centred _vertices values, and
        /// handed to SelfManager by ReCal; it is not screen-projected here.
        /// </summary>
        public Vector3[] _vertices4World;
        /// <summary>
        /// Starts as a copy of _vertices, but ReCal overwrites each entry with a Camera.main
        /// screen-space point, so what it holds depends on whether ReCal has run since the last
        /// CalVertices.
        /// </summary>
        public Vector3[] _vertices4;

        /// <summary>
        /// Index list into _vertices; each builder writes it with a winding that matches its own
        /// vertex layout.
        /// </summary>
        protected int[] _triangles;
        /// <summary>
        /// One uv per vertex; only CalVertices2D_Normal writes non-zero values, and the other
        /// builders leave every entry at zero.
        /// </summary>
        protected Vector2[] _uvs;
        /// <summary>
        /// Per-vertex normals; the rectangle paths and the 8-point 3D polygon path set them, while
        /// the other polygon, FrameUC and triangle builders leave zero vectors.
        /// </summary>
        protected Vector3[] _normals;

        //GlassType
        private GlassTypeEnum glassType;

        //glass基本属性
        public float _topslope = 0; //顶边坡度
        /// <summary>
        /// Frame whose corner descriptors uCorner0 to uCorner3 drive the FrameUC builders and
        /// SetCenterPt. Only the FrameUC constructor sets it, so those builders must not run for a
        /// pane built another way.
        /// </summary>
        protected FrameUC frameUC;
        /// <summary>
        /// Depth of the pane's mid-plane: the 3D builders place the back layer at zPos -
        /// HalfZLength and the front at zPos + HalfZLength. Nothing in this class assigns it, so it
        /// stays at its default of 0 unless a subclass does.
        /// </summary>
        protected float zPos;
        /// <summary>
        /// Full pane thickness in metres, seeded by InitData from VirtualCCHelper.zLength_Glass and
        /// read by the 3D builders through HalfZLength.
        /// </summary>
        protected float zLength;
        /// <summary>
        /// Reference centre that CenterPtM returns for FrameUC and GlassTF panes. SetCenterPt
        /// refills it on every FrameUC build; the GlassTF constructor sets it once from the point
        /// average.
        /// </summary>
        protected Vector2 glassCenter;


        //列表
        private List<CircleHole> circleHoleList;
        /// <summary>
        /// Holes whose AttachObject ReCal re-meshes and repositions; the constructors start it
        /// empty, and ReCal skips it when it has been set to null.
        /// </summary>
        public List<CircleHole> CircleHoleList
        {
            get { return circleHoleList; }
            set { circleHoleList = value; }
        }

        private List<RectangleHole> rectHoleList;
        /// <summary>
        /// Rectangular holes, handled by ReCal in the same way as CircleHoleList.
        /// </summary>
        public List<RectangleHole> RectHoleList
        {
            get { return rectHoleList; }
            set { rectHoleList = value; }
        }

        //压线
        private LinePress linePress;
        /// <summary>
        /// Outline overlay, rebuilt by the rectangle builders and by the 4- and 8-point polygon
        /// paths. The 2D polygon builder sets it to null for other point counts, and ReCal
        /// refreshes it only when it and its AttachObject exist.
        /// </summary>
        public LinePress LinePress
        {
            get
            {
                return linePress;
            }
            set
            {
                linePress = value;
            }
        }

        //钢化
        private GT_Normal gt_Normal;
        /// <summary>
        /// Companion built when HGT_NormalCount or VGT_NormalCount is non-zero and the top is flat.
        /// A rebuild with both counts zero sets it back to null, dropping any instance assigned
        /// through this setter.
        /// </summary>
        public GT_Normal Gt_Normal
        {
            get
            {
                return gt_Normal;
            }
            set
            {
                gt_Normal = value;
            }
        }

        /// <summary>
        /// Second accessor over the same gt_Normal field as Gt_Normal, so reads and writes through
        /// either are interchangeable.
        /// </summary>
        public GT_Normal Gt_Normal1
        {
            get
            {
                return gt_Normal;
            }
            set
            {
                gt_Normal = value;
            }
        }
        /// <summary>
        /// Copied into GT_Normal.HGTCount; together with VGT_NormalCount it decides whether
        /// gt_Normal exists after the next flat-top rebuild.
        /// </summary>
        private int hGT_NormalCount = 0;
        public int HGT_NormalCount
        {
            get
            {
                return hGT_NormalCount;
            }
            set
            {
                hGT_NormalCount = value;
            }
        }

        /// <summary>
        /// Copied into GT_Normal.VGTCount; its role is the same as HGT_NormalCount's.
        /// </summary>
        private int vGT_NormalCount = 0;
        public int VGT_NormalCount
        {
            get
            {
                return vGT_NormalCount;
            }
            set
            {
                vGT_NormalCount = value;
            }
        }

        /// <summary>
        /// These getters return the live arrays, not copies. Because CalVertices assigns new
        /// arrays, a caller holding an earlier reference keeps the earlier geometry.
        /// </summary>
        public Vector3[] Vertices
        {
            get { return _vertices; }
        }

        public Vector3[] Vertices4World
        {
            get { return _vertices4World; }
        }

        public Vector3[] Vertices4
        {
            get { return _vertices4; }
        }

        public int[] Triangles
        {
            get { return _triangles; }
        }
        public Vector2[] UVS
        {
            get { return _uvs; }
        }
        public Vector3[] Normals
        {
            get { return _normals; }
        }

        /// <summary>
        /// Index copied into GT_CC.Index. The default -1, or any negative value, means none, and
        /// the next flat-top rebuild then sets gt_CC to null.
        /// </summary>
        private int currentCCGTIndex = -1;
        public int CurrentCCGTIndex
        {
            get
            {
                return currentCCGTIndex;
            }
            set
            {
                currentCCGTIndex = value;
            }
        }

        //个性化
        private GT_CC gt_CC;
        /// <summary>
        /// Rebuilt alongside gt_Normal under the same flat-top and shape conditions, but driven by
        /// CurrentCCGTIndex instead of the counts.
        /// </summary>
        public GT_CC Gt_CC
        {
            get
            {
                return gt_CC;
            }
            set
            {
                gt_CC = value;
            }
        }

        /// <summary>
        /// Plain rectangle from P1M to P2M with a flat top. InitData runs before CalVertices so the
        /// thickness is already set. A two-argument call resolves to this overload rather than the
        /// one with an optional slope, because C# prefers the candidate that needs no omitted
        /// optional parameters.
        /// </summary>
        public Glass(Vector2 _p1,Vector2 _p2)
        {
            InitData();
            TypeName = "Glass";
            P1M = _p1;
            P2M = _p2;
            glassType=GlassTypeEnum.Normal;

            circleHoleList = new List<CircleHole>();
            rectHoleList = new List<RectangleHole>();
            
            CalVertices();
        }

        /// <summary>
        /// Rectangle that follows frameUC's corners. glassCenter is not set here; SetCenterPt fills
        /// it inside the FrameUC builder that CalVertices picks.
        /// </summary>
        public Glass(Vector2 _p1, Vector2 _p2,FrameUC _frameUC)
        {
            InitData();
            TypeName = "Glass";
            P1M = _p1;
            P2M = _p2;
            frameUC=_frameUC;
            glassType = GlassTypeEnum.FrameUC;

            circleHoleList = new List<CircleHole>();
            rectHoleList = new List<RectangleHole>();

            CalVertices();
        }

        /// <summary>
        /// Arbitrary point list, with P1M and P2M taken as its bounding box, so CenterPtM is the
        /// box middle. For (0,0), (2,0), (0,1) and (2,1) the box is (0,0) to (2,1) and the centre
        /// is (1, 0.5). The list must be non-empty, because LINQ Min and Max throw on an empty
        /// sequence.
        /// </summary>
        public Glass(List<Vector2> ptList)
        {
            InitData();
            TypeName = "Glass";

            var x1 = ptList.Min(Pt =>
            {

                return Pt.x;

            });
            var x2 = ptList.Max(Pt =>
            {

                return Pt.x;

            });

            var y1 = ptList.Min(Pt =>
            {

                return Pt.y;

            });
            var y2 = ptList.Max(Pt =>
            {

                return Pt.y;

            });

          
            // The corners are stored before CalVertices runs because the polygon builders subtract
            // CenterPtM, which for this type is the midpoint of P1M and P2M.
            P1M = new Vector2(x1, y1);
            P2M = new Vector2(x2, y2);

            circleHoleList = new List<CircleHole>();
            rectHoleList = new List<RectangleHole>();
            glassType = GlassTypeEnum.Vertices;
            VertexArray = ptList;

            CalVertices();
        }

        /// <summary>
        /// Triangle pane: P1M and P2M are kept as given instead of being derived from ptList, and
        /// the builders read three points from VertexArray.
        /// </summary>
        public Glass(Vector2 _p1,Vector2 _p2, List<Vector2> ptList)
        {
            InitData();
            TypeName = "Glass";
            P1M = _p1;
            P2M = _p2;

            circleHoleList = new List<CircleHole>();
            rectHoleList = new List<RectangleHole>();
            glassType = GlassTypeEnum.GlassTF;

            // Centroid of the points; for example (0,0), (3,0) and (0,3) give (1,1). It is
            // computed only here, so later UpdateSize(List) calls keep this centre.
            glassCenter=new Vector2(ptList.Average(x => x.x), ptList.Average(x => x.y));

            VertexArray = ptList;

            CalVertices();

        }

        /// <summary>
        /// Rectangle with a sloped top edge. topslope is in degrees, and any magnitude at or above
        /// VirtualCCHelper.FloatEpsilon makes the rectangle builders move the top-left corner.
        /// </summary>
        public Glass(Vector2 _p1, Vector2 _p2,float topslope=0)
        {
            InitData();
            TypeName = "Glass";
            P1M = _p1;
            P2M = _p2;
            _topslope = topslope;

            circleHoleList = new List<CircleHole>();
            rectHoleList = new List<RectangleHole>();
            glassType = GlassTypeEnum.Normal;

            CalVertices();
        }

        //属性
        override public float WidthM
        {
            get
            {

                // Width and height come from the stored corners; the builders treat P1M as the
                // lower-left corner and P2M as the upper-right one, and reversed corners give
                // negative values here.
                return P2M.x - P1M.x;
            }
        }

        override public float HeightM
        {
            get
            {

                return P2M.y - P1M.y;
            }
        }

        //中心点
        public Vector2 PosOffset2M
        {
            get
            {
                // Midpoint of the stored corners for every glass type; unlike CenterPtM it ignores
                // glassCenter.
                return (P2M + P1M) * 0.5f;
            }
        }

        /// <summary>
        /// Unlike PosOffset2M, this uses CenterPtM, so for FrameUC and GlassTF panes it is
        /// glassCenter. ReCal passes it to SelfManager as the local position, which is the same
        /// origin the vertices were centred on.
        /// </summary>
        public Vector3 PosOffset3M
        {
            get
            {
                return new Vector3(CenterPtM.x, CenterPtM.y,0);
            }
        }

        public GlassTypeEnum GlassType
        {
            get { return glassType; }
            set { glassType = value; }
        }

        #region Z轴
        public float HalfZLength
        {
            // Half the thickness; with a zLength of 0.01 the 3D box layers sit at zPos - 0.005 and
            // zPos + 0.005.
            get { return 0.5f * zLength; }
        }

        public float ZLength
        {
            get
            {
                return zLength;
            }
            set
            {
                zLength = value;
            }
        }
        #endregion

        public override Vector2 CenterPtM
        {
            get
            {
                // FrameUC and GlassTF return the stored glassCenter, and every other type returns
                // the box midpoint. For FrameUC the stored value belongs to the previous build
                // until SetCenterPt runs in the current one.
                if (glassType == GlassTypeEnum.FrameUC || glassType == GlassTypeEnum.GlassTF)
                {
                    return glassCenter;
                }
                return (P1M + P2M)*0.5f;
            }
        }

        public Vector3 CenterPtM3
        {
            get
            {
                // Same rule as CenterPtM, returned as a Vector3 with z = 0 through Unity's
                // implicit Vector2 conversion.
                if (glassType == GlassTypeEnum.FrameUC || glassType == GlassTypeEnum.GlassTF)
                {
                    return glassCenter;
                }
                return (P1M + P2M) * 0.5f;
            }
        }

        private void InitData()
        {
            // Every constructor calls this first, before CalVertices reads HalfZLength.
            zLength = VirtualCCHelper.zLength_Glass;
        }

        //公共方法

        /// <summary>
        /// 获取孔位移动坐标，米为单位,所有孔位都是坐标
        /// </summary>
        /// <param name="baseHole"></param>
        /// <returns></returns>
        public Vector2 GetHolePosM(BaseHole baseHole)
        {
            // Stays at zero when AttachPt is not 0 to 3.
            Vector2 offset = Vector2.zero;

            // AttachPt picks the reference corner, and OffsetM is measured inward from it: 0
            // bottom-left, 1 top-left, 2 bottom-right, 3 top-right. With P1M (0,0), P2M (1,2) and
            // OffsetM (0.1, 0.2), corner 3 gives (0.9, 1.8).
            if (baseHole.AttachPt == 0)
            {
                offset = P1M + baseHole.OffsetM;
            }
            if (baseHole.AttachPt == 1)
            {
                offset = new Vector2(P1M.x + baseHole.OffsetM.x, P2M.y - baseHole.OffsetM.y);
            }
            if (baseHole.AttachPt == 2)
            {
                offset = new Vector2(P2M.x - baseHole.OffsetM.x, P1M.y + baseHole.OffsetM.y);
            }
            if (baseHole.AttachPt == 3)
            {
                offset = new Vector2(P2M.x - baseHole.OffsetM.x, P2M.y - baseHole.OffsetM.y);
            }

            return offset;
        }

        /// <summary>
        /// 计算mesh
        /// </summary>
        /// <param name="baseHole"></param>
        public Mesh GetHoleMesh(BaseHole baseHole)
        {

            // Returns an empty mesh when HoleType is neither 0 nor 1. The shape is built around
            // the hole's own origin, and ReCal then moves the hole object to its GetHolePosM
            // position.
            Mesh mesh = new Mesh();
            if (baseHole.HoleType == 0)
            {

                // HoleType 0 has to be a CircleHole, or the cast throws InvalidCastException.
                CircleHole circleHole = (CircleHole)baseHole;
                float radius = circleHole.RadiusM;
                // Triangle fan with one centre vertex and 50 rim points, giving 51 vertices and 50
                // triangles.
                int percircleNum = 50;
                int vertaxNum = 1 + percircleNum;
                Vector3[] normals = new Vector3[vertaxNum];
                Vector3[] vertices = new Vector3[vertaxNum];

                vertices[0] = Vector3.zero;

                float angle = 360;
                // This is 2π radians. The rim starts at half of it, π, which is the point
                // (-radius, 0), and each step subtracts 2π/50, or 7.2 degrees.
                float circleAngle = 0.0174532924f * angle; // Mathf.Deg2Rad
                float startAngle = circleAngle / 2;
                float stepAngle = circleAngle / percircleNum;
                // Rim vertices go clockwise because the angle decreases at each step.
                for (int i = 1; i < vertaxNum; i++)
                {
                    float cosA = Mathf.Cos(startAngle);
                    float sinA = Mathf.Sin(startAngle);
                    vertices[i] = new Vector3(cosA * radius, sinA * radius, 0);
                    startAngle -= stepAngle; //顺时针
                }


                int triangesNum = percircleNum * 3;
                int[] triangles = new int[triangesNum];
                int j = 0;
                int k = 1;
                // Fills the first 49 triangles (0, k, k+1) for k = 1 to 49; the loop stops at j =
                // 147 so the closing triangle can wrap back to vertex 1.
                while (j < triangesNum - 3)
                {
                    triangles[j] = 0;
                    triangles[j + 1] = k;
                    triangles[j + 2] = k + 1;
                    j += 3;
                    k += 1;
                }
                // The closing triangle joins the last rim vertex, 50, to the first, 1.
                triangles[triangesNum - 3] = 0;
                triangles[triangesNum - 2] = vertaxNum - 1;
                triangles[triangesNum - 1] = 1;


                Vector2[] uvs = new Vector2[vertaxNum];
                for (int i = 0; i < vertaxNum; i++)
                {
                    // Maps the circle's -radius..radius extent onto 0..1, so the centre gets (0.5,
                    // 0.5) and the rim point (-radius, 0) gets (0, 0.5).
                    uvs[i] = new Vector2(vertices[i].x / radius / 2 + 0.5f, vertices[i].y / radius / 2 + 0.5f);
                }

                mesh.vertices = vertices;
                // The normals array keeps its default zero vectors.
                mesh.normals = normals;
                mesh.triangles = triangles;
                mesh.uv = uvs;

            }
            if (baseHole.HoleType == 1)
            {
                // HoleType 1 has to be a RectangleHole for this cast to succeed.
                RectangleHole rectangleHole = (RectangleHole)baseHole;
                Vector3[] vertices = new Vector3[4];
                Vector3[] normals = new Vector3[4];


                // Vertices go bottom-left, top-left, bottom-right, top-right, and the triangles
                // (0,1,2) and (3,2,1) share the 1-2 diagonal, the same quad layout the glass
                // builders use.
                int[] triangles = new int[6] { 0, 1, 2, 3, 2, 1 };

                Vector2[] uvs = new Vector2[4] {
                           new Vector2(0,0),
                           new Vector2(1,0),
                           new Vector2(0,1),
                           new Vector2(1,1)
                       };

                // Centred on the hole origin, so a 0.2 by 0.1 hole spans x from -0.1 to 0.1 and y
                // from -0.05 to 0.05.
                vertices[0] = new Vector3(-0.5f * rectangleHole.WidthM, -0.5f * rectangleHole.HeightM);
                vertices[1] = new Vector3(-0.5f * rectangleHole.WidthM, 0.5f * rectangleHole.HeightM);
                vertices[2] = new Vector3(0.5f * rectangleHole.WidthM, -0.5f * rectangleHole.HeightM);
                vertices[3] = new Vector3(0.5f * rectangleHole.WidthM, 0.5f * rectangleHole.HeightM);


                mesh.vertices = vertices;
                mesh.triangles = triangles;
                mesh.uv = uvs;
                mesh.normals = normals;
            }

            return mesh;
        }

        //计算三视图

        public void CalVertices()
        {
            // Dispatches on glassType and then on VirtualCCHelper.GALSARENShowMode: ThreeDMode
            // selects the 3D builder, while TwoDMode or any other mode selects the 2D one. A
            // glassType not listed here is built as a Normal rectangle.
            if (glassType == GlassTypeEnum.Vertices)
            {
                if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
                {
                    CalVertices2D_Vertices();
                }
                else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    CalVertices3D_Vertices();
                }
                else
                {
                    CalVertices2D_Vertices();
                }

            }
            else if (glassType == GlassTypeEnum.Normal)
            {
                if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
                {
                    CalVertices2D_Normal();
                }
                else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    CalVertices3D_Normal();
                }
                else
                {
                    CalVertices2D_Normal();
                }

            }
            else if (glassType == GlassTypeEnum.FrameUC)
            {
                if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
                {
                    CalVertices2D_FrameUC();
                }
                else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    CalVertices3D_FrameUC();
                }
                else
                {
                    CalVertices2D_FrameUC();
                }
            }
            else if (glassType == GlassTypeEnum.GlassTF)
            {
                if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
                {
                    CalVertices2D_GlassTF();
                }
                else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    CalVertices3D_GlassTF();
                }
                else
                {
                    CalVertices2D_GlassTF();
                }
            }
            else
            {
                if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
                {
                    CalVertices2D_Normal();
                }
                else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    CalVertices3D_Normal();
                }
                else
                {
                    CalVertices2D_Normal();
                }
            }
        }

        /// <summary>
        /// 计算任意多边形2D数据(俯视图和主视图)
        /// </summary>
        public void CalVertices2D_Vertices()
        {
            // Each group of four points is one quad, and the outline below traces a quad's
            // perimeter when its points come bottom-left, top-left, bottom-right, top-right.
            _vertices = new Vector3[VertexArray.Count];
            _vertices4 = new Vector3[VertexArray.Count];
            _vertices4World = new Vector3[VertexArray.Count];
            _normals = new Vector3[VertexArray.Count];

            // Four points form one quad with two triangles.
            if (VertexArray.Count == 4)
            {
                _triangles = new[] { 0, 1, 2, 3, 2, 1 };
            }
            else if (VertexArray.Count == 8)
            {
                // Eight points form two quads, from vertices 0-3 and 4-7.
                _triangles = new[] { 0, 1, 2, 3, 2, 1, 4, 5, 6, 7, 6, 5 };
            }
            else
            {
                // Other counts give Count / 4 quads by integer division: 12 points give 3 quads
                // and 18 indices, and any 1 to 3 leftover points are never referenced.
                _triangles = new int[((VertexArray.Count) / 4) * 2 * 3];
                int i = 0;
                int j = 0;
                while (i < _triangles.Length)
                {
                    _triangles[i] = j;
                    _triangles[i + 1] = j + 1;
                    _triangles[i + 2] = j + 2;
                    _triangles[i + 3] = j + 3;
                    _triangles[i + 4] = j + 2;
                    _triangles[i + 5] = j + 1;

                    i = i + 6;
                    j = j + 4;
                }
            }

            _uvs = new Vector2[VertexArray.Count];

            float WidthSmall = WidthM / 2;
            float HeightSmall = HeightM / 2;

            //初始化「限定点」、「屏幕点」数据
            for (int i = 0; i < VertexArray.Count; i++)
            {
                // Centres each point on CenterPtM, the bounding-box midpoint for this type; z
                // stays 0 through the implicit Vector2 to Vector3 conversion.
                _vertices[i] = VertexArray[i] - CenterPtM;
            }
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }
            // LinePress is created on first use and then reused across rebuilds.
            if (linePress == null)
            {
                linePress = new LinePress();
            }

            Vector2[] arrPt = new Vector2[4];
            // Outline order 0, 1, 3, 2 walks the quad's perimeter.
            if (VertexArray.Count == 4)
            {
                arrPt[0] = _vertices[0];
                arrPt[1] = _vertices[1];
                arrPt[2] = _vertices[3];
                arrPt[3] = _vertices[2];

                linePress.OutPtArray = arrPt;
                linePress.CalVertices();
            }
            else if (VertexArray.Count == 8)
            {
                // Eight points give a five-point outline through vertices 0, 1, 3, 7 and 6.
                arrPt = new Vector2[5];
                arrPt[0] = _vertices[0];
                arrPt[1] = _vertices[1];
                arrPt[2] = _vertices[3];
                arrPt[3] = _vertices[7];
                arrPt[4] = _vertices[6];

                linePress.OutPtArray = arrPt;
                linePress.CalVertices();
            }
            else
            {
                // Any other count drops the outline entirely, while the vertex and triangle arrays
                // built above are kept.
                Debug.Log("CalVertices2D_Vertices VertexArray.Count:" + VertexArray.Count);
                linePress = null;
                return;
            }

        }

        /// <summary>
        /// 计算普通2D数据(俯视图和主视图)
        /// </summary>
        public void CalVertices2D_Normal()
        {
            // Flat rectangle centred on the origin, laid out bottom-left, top-left, bottom-right,
            // top-right to match the triangles (0,1,2) and (3,2,1).
            _vertices = new Vector3[4];
            _vertices4 = new Vector3[4];
            _vertices4World = new Vector3[4];
            _normals = new Vector3[4];


            _triangles = new[] { 0, 1, 2, 3, 2, 1 };

            // Vertex i takes uv i, so top-left gets (1,0) and bottom-right gets (0,1), and u runs
            // along the height.
            _uvs = new[] {
                new Vector2(0,0),
                new Vector2(1,0),
                new Vector2(0,1),
                new Vector2(1,1)
            };

            float WidthSmall = WidthM / 2;
            float HeightSmall = HeightM / 2;

            _vertices[0] = new Vector3(-WidthSmall, -HeightSmall, 0);
            _vertices[1] = new Vector3(-WidthSmall, HeightSmall, 0);
            _vertices[2] = new Vector3(WidthSmall, -HeightSmall, 0);
            _vertices[3] = new Vector3(WidthSmall, HeightSmall, 0);

            //重新计算顶边坡度
            if (Math.Abs(_topslope) >= VirtualCCHelper.FloatEpsilon)
            {
                // With a slope, a line through the top-right corner at _topslope degrees and the
                // vertical line x = -WidthSmall, through (-WidthSmall, 1) and (-WidthSmall, 0),
                // are passed to GetIntersection, and its result replaces the top-left vertex. If
                // it returns their crossing, width 2, height 2 and 10 degrees put that corner near
                // (-1, 0.65), which is 1 - 2·tan(10°).
                float radInclined = VirtualCCHelper.ConvertDegreesToRadians(_topslope);
                Vector2 arcPt = new Vector2(WidthSmall, HeightSmall);
                Vector2 pt2 = new Vector2((float)(arcPt.x + Math.Cos(radInclined)),
                                              (float)(arcPt.y + Math.Sin(radInclined)));
                Vector2 p1 = new Vector2(-WidthSmall, 1);//上边固定点一
                Vector2 p2 = new Vector2(-WidthSmall, 0);//上边固定点二
                Vector2 newPt = VirtualCCHelper.GetIntersection(arcPt, pt2, p1, p2);
                _vertices[1] = new Vector3(newPt.x, newPt.y, 0);
            }

            //平移
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }

            // Fixed diagonal vectors of length √2, listed in the vertex order above.
            _normals[0] = new Vector3(1, -1, 0);
            _normals[1] = new Vector3(-1, -1, 0);
            _normals[2] = new Vector3(-1, 1, 0);
            _normals[3] = new Vector3(1, 1, 0);

            #region
            if (linePress == null)
            {
                linePress = new LinePress();
            }
            // Perimeter order is bottom-left, top-left, top-right, bottom-right; a moved top-left
            // corner is included, so the outline follows the slope.
            Vector2[] arrPt = { _vertices[0], _vertices[1], _vertices[3], _vertices[2] };

            linePress.OutPtArray = arrPt;
            linePress.CalVertices();
            #endregion

            // With a flat top, GT_Normal and GT_CC get vertex 0 and vertex 3, the bottom-left and
            // top-right corners. With a slope this block is skipped, and both keep whatever they
            // held before.
            if (Math.Abs(_topslope) <= VirtualCCHelper.FloatEpsilon)
            {
                //构造钢化数据
                if (hGT_NormalCount != 0 || vGT_NormalCount != 0)
                {
                    // The existing instance is reused and refilled; when both counts are zero the
                    // else branch clears it.
                    if (gt_Normal == null)
                    {
                        gt_Normal = new GT_Normal();
                    }
                    gt_Normal.P1m = _vertices[0];
                    gt_Normal.P2m = _vertices[3];
                    gt_Normal.HGTCount = hGT_NormalCount;
                    gt_Normal.VGTCount = vGT_NormalCount;

                    gt_Normal.CalVertices();
                }
                else
                {
                    gt_Normal = null;
                }

                #region 构造X镂空数据
                // A negative index clears gt_CC; otherwise it is reused or created and rebuilt
                // over the same two corners as gt_Normal.
                if (currentCCGTIndex >= 0)//设置了新的X镂空
                {
                    if (gt_CC == null)
                    {
                        gt_CC = new GT_CC();
                    }
                    gt_CC.P1m = _vertices[0];
                    gt_CC.P2m = _vertices[3];
                    gt_CC.Index = currentCCGTIndex;

                    gt_CC.CalVertices();

                }
                else
                {
                    gt_CC = null;
                }
                #endregion
            }

        }

        /// <summary>
        /// 计算2D数据(俯视图和主视图)
        /// </summary>
        public void CalVertices2D_FrameUC()
        {
            // Diagonal of a square whose side is the frame width, FrameWidthM·√2; a FrameWidthM of
            // 0.05 gives about 0.0707. A corner descriptor farther than this, by more than
            // FloatEpsilon, from the glass corner leaves that corner plain.
            float blockLength=(float)Math.Sqrt(frameUC.FrameWidthM * frameUC.FrameWidthM +
                                                frameUC.FrameWidthM * frameUC.FrameWidthM);

            List<Vector3> vertexList=new List<Vector3>();

            //获取四个角的真实数据
            Vector2 leftDown = P1M;
            Vector2 leftUp = new Vector2(P1M.x,P2M.y);
            Vector2 rightDown = new Vector2(P2M.x, P1M.y);
            Vector2 rightUp = P2M;

            //中心点
            SetCenterPt(leftDown,leftUp,rightDown,rightUp);

            // SetCenterPt has to run before these subtractions, because CenterPtM returns
            // glassCenter for FrameUC. Corners are visited bottom-left (uCorner0), top-left
            // (uCorner1), top-right (uCorner3), bottom-right (uCorner2), so the points go around
            // the outline in order.
            if (Vector2.Distance(frameUC.uCorner0.Pos, leftDown) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(leftDown - CenterPtM);
            }
            else
            {
                // A near corner of Rectangle type becomes three points, corner + LeftPtOffsetM,
                // corner + both offsets and corner + RightPtOffsetM, cutting a notch. A near
                // corner of any other type stays a single point.
                if (frameUC.uCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(leftDown + frameUC.uCorner0.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(leftDown + frameUC.uCorner0.LeftPtOffsetM + frameUC.uCorner0.RightPtOffsetM - CenterPtM);
                    vertexList.Add(leftDown + frameUC.uCorner0.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(leftDown - CenterPtM);
                }
                
            }

            if (Vector2.Distance(frameUC.uCorner1.Pos, leftUp) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(leftUp - CenterPtM);
            }
            else
            {
                if (frameUC.uCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(leftUp + frameUC.uCorner1.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(leftUp + frameUC.uCorner1.LeftPtOffsetM + frameUC.uCorner1.RightPtOffsetM - CenterPtM);
                    vertexList.Add(leftUp + frameUC.uCorner1.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(leftUp - CenterPtM);
                }

                
            }
            if (Vector2.Distance(frameUC.uCorner3.Pos, rightUp) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(rightUp - CenterPtM);
            }
            else
            {
                if (frameUC.uCorner3.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(rightUp + frameUC.uCorner3.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(rightUp + frameUC.uCorner3.LeftPtOffsetM + frameUC.uCorner3.RightPtOffsetM - CenterPtM);
                    vertexList.Add(rightUp + frameUC.uCorner3.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(rightUp - CenterPtM);
                }
                
            }
            if (Vector2.Distance(frameUC.uCorner2.Pos, rightDown) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(rightDown - CenterPtM);
            }
            else
            {

                if (frameUC.uCorner2.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(rightDown + frameUC.uCorner2.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(rightDown + frameUC.uCorner2.LeftPtOffsetM + frameUC.uCorner2.RightPtOffsetM - CenterPtM);
                    vertexList.Add(rightDown + frameUC.uCorner2.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(rightDown - CenterPtM);
                }

                
            }

            // Hub at the centre for the triangle fan; it is the last vertex, at index count - 1.
            vertexList.Add(Vector2.zero);


            int count= vertexList.Count;
            _normals = new Vector3[count];
            _uvs = new Vector2[count];

            // One fan triangle per outline edge, (hub, j, j+1), with the last one wrapping j+1
            // back to 0. Four plain corners give count 5 and 12 indices ending in (4, 3, 0); one
            // notched corner gives count 7 and 18 indices.
            _triangles=new int[(count-1)*3];
            int i = 0;
            int j = 0;
            while (i < _triangles.Length)
            {
                _triangles[i] = count-1;
                _triangles[i+1] = j;
                _triangles[i+2] = j+1;

                if (j + 1 == count-1)
                {
                    _triangles[i + 2] = 0;
                }

                i += 3;
                j += 1;
                
            }

            // Each ToArray call builds a new array, so the three fields hold the same points
            // without sharing storage.
            _vertices = vertexList.ToArray();
            _vertices4 = vertexList.ToArray();
            _vertices4World = vertexList.ToArray();

            #region 构造钢化数据(只有五边形且屋顶坡度为0的时候才构造钢化数据)
            // A count of 5 means four plain corners plus the hub, so vertices 0 and 2 are
            // bottom-left and top-right. Any notch skips this block and leaves gt_Normal and gt_CC
            // as they were.
            if (_vertices.Count() == 5 && Math.Abs(_topslope) <= VirtualCCHelper.FloatEpsilon)
            {
                //构造钢化数据

                if (hGT_NormalCount != 0 || vGT_NormalCount != 0)
                {
                    if (gt_Normal == null)
                    {
                        gt_Normal = new GT_Normal();
                    }
                    
                    gt_Normal.P1m = _vertices[0];
                    gt_Normal.P2m = _vertices[2];
                    gt_Normal.HGTCount = hGT_NormalCount;
                    gt_Normal.VGTCount = vGT_NormalCount;
                    gt_Normal.CalVertices();
                }
                else
                {
                    gt_Normal = null;
                }

                #region 构造X镂空数据
                if (currentCCGTIndex >= 0)//设置了新的X镂空
                {
                    if (gt_CC == null)
                    {
                        gt_CC = new GT_CC();
                    }
                    gt_CC.P1m = _vertices[0];
                    gt_CC.P2m = _vertices[2];
                    gt_CC.Index = currentCCGTIndex;
                    
                    gt_CC.CalVertices();

                }
                else
                {
                    gt_CC = null;
                }
                #endregion
            }
            #endregion

        }

        /// <summary>
        /// 计算非凹2D数据(俯视图和主视图)
        /// </summary>
        public void CalVertices2D_GlassTF()
        {
            // A single face (0,1,2); the loop below writes VertexArray.Count entries into three
            // slots, so the list must hold at most three points.
            _vertices = new Vector3[3];
            _vertices4 = new Vector3[3];
            _vertices4World = new Vector3[3];
            _normals = new Vector3[3];

            _triangles = new[] { 0, 1, 2 };
            
            _uvs = new Vector2[3];

            float WidthSmall = WidthM / 2;
            float HeightSmall = HeightM / 2;
            
            //(原坐标减中心点)
            for (int i = 0; i < VertexArray.Count; i++)
            {
                // Centres on glassCenter, the point average from the constructor, which puts the
                // triangle's centroid at the origin as long as VertexArray has not been replaced
                // since.
                _vertices[i] = VertexArray[i] - CenterPtM;
            }

            //平移
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }
        }

        /// <summary>
        /// 计算中心点(实际中心点是相关角落值取中间两个数的平均值)
        /// </summary>
        /// <param name="leftDown"></param>
        /// <param name="leftUp"></param>
        /// <param name="rightDown"></param>
        /// <param name="rightUp"></param>
        private void SetCenterPt(Vector2 leftDown, Vector2 leftUp, Vector2 rightDown, Vector2 rightUp)
        {
            // Each Rectangle-type corner is shifted by both offsets to the notch's inner point,
            // whether or not its descriptor lies near the glass corner; corners of other types
            // keep their raw position.
            Vector2 tlD = leftDown;
            if (frameUC.uCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
            {
                tlD = leftDown + frameUC.uCorner0.LeftPtOffsetM + frameUC.uCorner0.RightPtOffsetM;
            }
            Vector2 tlU = leftUp;
            if (frameUC.uCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
            {
                tlU = leftUp + frameUC.uCorner1.LeftPtOffsetM + frameUC.uCorner1.RightPtOffsetM;
            }
            Vector2 trD = rightDown;
            if (frameUC.uCorner2.unfilledCornerType == UnfilledCornerType.Rectangle)
            {
                trD = rightDown + frameUC.uCorner2.LeftPtOffsetM + frameUC.uCorner2.RightPtOffsetM;
            }
            Vector2 trU = rightUp;
            if (frameUC.uCorner3.unfilledCornerType == UnfilledCornerType.Rectangle)
            {
                trU = rightUp + frameUC.uCorner3.LeftPtOffsetM + frameUC.uCorner3.RightPtOffsetM;
            }

            // The centre is the mean of the middle two of the four sorted x values and of the four
            // sorted y values. For box (0,0) to (1,1) with only the bottom-left notched by offsets
            // summing to (0.1, 0.1), both sort to 0, 0.1, 1, 1, giving (0.55, 0.55) instead of
            // (0.5, 0.5).
            List<float> xlist = new List<float> { tlD.x, trU.x, tlU.x, trD.x };
            var orderXlist = from x in xlist orderby x select x;
            var xlarr = orderXlist.ToList();

            List<float> ylist = new List<float> { tlD.y, trU.y, tlU.y, trD.y };
            var orderYlist = from x in ylist orderby x select x;
            var yarr = orderYlist.ToList();

            float x1 = 0.5f * (xlarr[1] + xlarr[2]);
            float y1 = 0.5f * (yarr[1] + yarr[2]);

            glassCenter = new Vector2(x1, y1);
        }

        /// <summary>
        /// 计算任意多边形形式的数据
        /// </summary>
        public void CalVertices3D_Vertices()
        {
            int glassNumber = VertexArray.Count / 4;
            // With four points the box is built from WidthM and HeightM exactly as in
            // CalVertices3D_Normal; the point positions themselves are not read.
            if (VertexArray.Count == 4)
            {
                // Six faces of two triangles each: 36 indices over 24 vertices, four per face.
                int triangesNum = 4 * 3 * 3;

                _vertices = new Vector3[24];
                _vertices4 = new Vector3[24];
                _vertices4World = new Vector3[24];
                _normals = new Vector3[24];
                _uvs = new Vector2[24];
                _triangles = new int[triangesNum];

                int i = 0;
                int j = 0;
                // Each group of four vertices gets (j, j+1, j+2) and (j+3, j+2, j+1).
                while (i < triangesNum)
                {
                    _triangles[i] = j;
                    _triangles[i + 1] = j + 1;
                    _triangles[i + 2] = j + 2;
                    _triangles[i + 3] = j + 3;
                    _triangles[i + 4] = j + 2;
                    _triangles[i + 5] = j + 1;

                    i = i + 6;
                    j = j + 4;
                }

                float WidthSmall = WidthM / 2;
                float HeightSmall = HeightM / 2;
                float halfZLength = HalfZLength;

                // Vertices 0-3 form the back face at zPos - halfZLength and 4-7 the front face at
                // zPos + halfZLength, with 6 and 7 being the front face's left edge.
                _vertices[0] = new Vector3(-WidthSmall, -HeightSmall, zPos - halfZLength);
                _vertices[1] = new Vector3(-WidthSmall, HeightSmall, zPos - halfZLength);
                _vertices[2] = new Vector3(WidthSmall, -HeightSmall, zPos - halfZLength);
                _vertices[3] = new Vector3(WidthSmall, HeightSmall, zPos - halfZLength);
                _vertices[4] = new Vector3(WidthSmall, -HeightSmall, zPos + halfZLength);
                _vertices[5] = new Vector3(WidthSmall, HeightSmall, zPos + halfZLength);
                _vertices[6] = new Vector3(-WidthSmall, -HeightSmall, zPos + halfZLength);
                _vertices[7] = new Vector3(-WidthSmall, HeightSmall, zPos + halfZLength);

                //重新计算顶边坡度
                if (Math.Abs(_topslope) >= VirtualCCHelper.FloatEpsilon)
                {
                    // The slope moves the top-left corner on both faces, vertex 1 at the back and
                    // vertex 7 at the front, using the same construction as the 2D rectangle.
                    float radInclined = VirtualCCHelper.ConvertDegreesToRadians(_topslope);
                    Vector2 arcPt = new Vector2(WidthSmall, HeightSmall);
                    Vector2 pt2 = new Vector2((float)(arcPt.x + Math.Cos(radInclined)),
                                                  (float)(arcPt.y + Math.Sin(radInclined)));
                    Vector2 p1 = new Vector2(-WidthSmall, 1);//上边固定点一
                    Vector2 p2 = new Vector2(-WidthSmall, 0);//上边固定点二
                    Vector2 newPt = VirtualCCHelper.GetIntersection(arcPt, pt2, p1, p2);
                    _vertices[1] = new Vector3(newPt.x, newPt.y, zPos - halfZLength);
                    _vertices[7] = new Vector3(newPt.x, newPt.y, zPos + halfZLength);
                }

                // Side faces are copied from 0-7 only after the slope step, so they pick up the
                // moved corner; copying first would leave the sides unsloped. Groups are 8-11
                // left, 12-15 right, 16-19 top, 20-23 bottom.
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

                for (int i1 = 0; i1 < _vertices.Length; i1++)
                {
                    // The Vector4 with w = 0 narrows back to Vector3 by implicit conversion, so
                    // this is a plain copy of x, y and z.
                    _vertices4[i1] = new Vector4(_vertices[i1].x, _vertices[i1].y, _vertices[i1].z, 0);
                    _vertices4World[i1] = new Vector4(_vertices[i1].x, _vertices[i1].y, _vertices[i1].z, 0);
                }

                // Duplicated corner vertices let each face carry its own flat normal, in face
                // order back, forward, left, right, up, down.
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
            else if (VertexArray.Count == 8)
            {
                // Eight points give four quads, 24 indices over 16 vertices, and no side faces.
                int triangesNum = 4 * 3 * 2;
                _vertices = new Vector3[16];
                _vertices4 = new Vector3[16];
                _vertices4World = new Vector3[16];
                _normals = new Vector3[16];
                _uvs = new Vector2[16];
                _triangles = new int[triangesNum];

                int i = 0;
                int j = 0;
                while (i < triangesNum)
                {
                    _triangles[i] = j;
                    _triangles[i + 1] = j + 1;
                    _triangles[i + 2] = j + 2;
                    _triangles[i + 3] = j + 3;
                    _triangles[i + 4] = j + 2;
                    _triangles[i + 5] = j + 1;
                    i = i + 6;
                    j = j + 4;
                }

                // Vertices 0-7 are the points in list order at the back depth, and 8-15 are at the
                // front depth in the order 6, 7, 2, 3, 4, 5, 0, 1, so the front quads group the
                // points differently from the back ones.
                float WidthSmall = WidthM / 2;
                float HeightSmall = HeightM / 2;
                float halfZLength = HalfZLength;

                //(原坐标减中心点)
                _vertices[0] = new Vector3((VertexArray[0] - CenterPtM).x, (VertexArray[0] - CenterPtM).y, zPos - halfZLength);
                _vertices[1] = new Vector3((VertexArray[1] - CenterPtM).x, (VertexArray[1] - CenterPtM).y, zPos - halfZLength);
                _vertices[2] = new Vector3((VertexArray[2] - CenterPtM).x, (VertexArray[2] - CenterPtM).y, zPos - halfZLength);
                _vertices[3] = new Vector3((VertexArray[3] - CenterPtM).x, (VertexArray[3] - CenterPtM).y, zPos - halfZLength);
                _vertices[4] = new Vector3((VertexArray[4] - CenterPtM).x, (VertexArray[4] - CenterPtM).y, zPos - halfZLength);
                _vertices[5] = new Vector3((VertexArray[5] - CenterPtM).x, (VertexArray[5] - CenterPtM).y, zPos - halfZLength);
                _vertices[6] = new Vector3((VertexArray[6] - CenterPtM).x, (VertexArray[6] - CenterPtM).y, zPos - halfZLength);
                _vertices[7] = new Vector3((VertexArray[7] - CenterPtM).x, (VertexArray[7] - CenterPtM).y, zPos - halfZLength);

                _vertices[8] = new Vector3((VertexArray[6] - CenterPtM).x, (VertexArray[6] - CenterPtM).y, zPos + halfZLength);
                _vertices[9] = new Vector3((VertexArray[7] - CenterPtM).x, (VertexArray[7] - CenterPtM).y, zPos + halfZLength);
                _vertices[10] = new Vector3((VertexArray[2] - CenterPtM).x, (VertexArray[2] - CenterPtM).y, zPos + halfZLength);
                _vertices[11] = new Vector3((VertexArray[3] - CenterPtM).x, (VertexArray[3] - CenterPtM).y, zPos + halfZLength);
                _vertices[12] = new Vector3((VertexArray[4] - CenterPtM).x, (VertexArray[4] - CenterPtM).y, zPos + halfZLength);
                _vertices[13] = new Vector3((VertexArray[5] - CenterPtM).x, (VertexArray[5] - CenterPtM).y, zPos + halfZLength);
                _vertices[14] = new Vector3((VertexArray[0] - CenterPtM).x, (VertexArray[0] - CenterPtM).y, zPos + halfZLength);
                _vertices[15] = new Vector3((VertexArray[1] - CenterPtM).x, (VertexArray[1] - CenterPtM).y, zPos + halfZLength);

                // The back layer faces Vector3.back and the front layer faces Vector3.forward.
                for (int i1 = 0; i1 < 8; i1++)
                {
                    _normals[i1] = Vector3.back;
                }
                for (int i2 = 8; i2 < 16; i2++)
                {
                    _normals[i2] = Vector3.forward;
                }
               
                for (int i1 = 0; i1 < _vertices.Length; i1++)
                {
                    _vertices4[i1] = new Vector3(_vertices[i1].x, _vertices[i1].y, _vertices[i1].z);
                    _vertices4World[i1] = new Vector3(_vertices[i1].x, _vertices[i1].y, _vertices[i1].z);
                }
            }
            else
            {
                // Any other count gives two layers of VertexArray.Count points, back then front,
                // with the front copy of point i at index i + Count.
                float halfZLength = HalfZLength;
                _vertices = new Vector3[VertexArray.Count * 2];
                _vertices4 = new Vector3[VertexArray.Count * 2];
                _vertices4World = new Vector3[VertexArray.Count * 2];
                _normals = new Vector3[VertexArray.Count * 2];
                // Count / 4 quads per layer, times 6 indices per quad, times 2 layers; 12 points
                // give 36 indices.
                _triangles = new int[((VertexArray.Count) / 4) * 2 * 3 * 2];

                int i = 0;
                int j = 0;
                i = 0;
                j = 0;
                // First half: back-layer quads with the usual winding.
                while (i < ((VertexArray.Count) / 4) * 2 * 3)
                {
                    _triangles[i] = j;
                    _triangles[i + 1] = j + 1;
                    _triangles[i + 2] = j + 2;
                    _triangles[i + 3] = j + 3;
                    _triangles[i + 4] = j + 2;
                    _triangles[i + 5] = j + 1;
                    i = i + 6;
                    j = j + 4;
                }
                // The second half continues j from where the first stopped and uses the reverse
                // winding (j+1, j, j+2) and (j+2, j+3, j+1). j lands on the first front-layer
                // vertex only when Count is a multiple of four; with 12 points it reaches 12, the
                // front copy of point 0.
                while (i < _triangles.Length)
                {
                    _triangles[i] = j + 1;
                    _triangles[i + 1] = j;
                    _triangles[i + 2] = j + 2;
                    _triangles[i + 3] = j + 2;
                    _triangles[i + 4] = j + 3;
                    _triangles[i + 5] = j + 1;
                    i = i + 6;
                    j = j + 4;
                }

                // Uvs and normals stay zero in this branch.
                _uvs = new Vector2[VertexArray.Count * 2];

                float WidthSmall = WidthM / 2;
                float HeightSmall = HeightM / 2;

                //(原坐标减中心点)
                for (i = 0; i < VertexArray.Count; i++)
                {
                    _vertices[i] = new Vector3((VertexArray[i] - CenterPtM).x,(VertexArray[i]- CenterPtM).y, zPos - halfZLength);
                }
                for (i = 0; i < VertexArray.Count; i++)
                {
                    _vertices[VertexArray.Count + i] = new Vector3((VertexArray[i] - CenterPtM).x, (VertexArray[i] - CenterPtM).y, zPos + halfZLength);
                }

                //平移
                for (i = 0; i < _vertices.Length; i++)
                {
                    _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                    _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                }
            }
        }

        /// <summary>
        /// 计算简单四边形3D数据(俯视图和主视图)
        /// </summary>
        public void CalVertices3D_Normal()
        {
            // Axis-aligned box of 24 vertices, four per face, centred on the origin in x and y;
            // its layout, slope step and side-face copies are the same as in the four-point branch
            // of CalVertices3D_Vertices.
            int triangesNum = 4 * 3 * 3;

            _vertices = new Vector3[24];
            _vertices4 = new Vector3[24];
            _vertices4World = new Vector3[24];
            _normals = new Vector3[24];
            _uvs = new Vector2[24];
            _triangles = new int[triangesNum];

            int i = 0;
            int j = 0;
            while (i < triangesNum)
            {
                _triangles[i] = j;
                _triangles[i + 1] = j + 1;
                _triangles[i + 2] = j + 2;
                _triangles[i + 3] = j + 3;
                _triangles[i + 4] = j + 2;
                _triangles[i + 5] = j + 1;
                i = i + 6;
                j = j + 4;
            }

            float WidthSmall = WidthM / 2;
            float HeightSmall = HeightM / 2;
            float halfZLength = HalfZLength;

            _vertices[0] = new Vector3(-WidthSmall, -HeightSmall, zPos - halfZLength);
            _vertices[1] = new Vector3(-WidthSmall, HeightSmall, zPos - halfZLength);
            _vertices[2] = new Vector3(WidthSmall, -HeightSmall, zPos - halfZLength);
            _vertices[3] = new Vector3(WidthSmall, HeightSmall, zPos - halfZLength);
            _vertices[4] = new Vector3(WidthSmall, -HeightSmall, zPos + halfZLength);
            _vertices[5] = new Vector3(WidthSmall, HeightSmall, zPos + halfZLength);
            _vertices[6] = new Vector3(-WidthSmall, -HeightSmall, zPos + halfZLength);
            _vertices[7] = new Vector3(-WidthSmall, HeightSmall, zPos + halfZLength);

            //重新计算顶边坡度
            if (Math.Abs(_topslope) >= VirtualCCHelper.FloatEpsilon)
            {
                float radInclined = VirtualCCHelper.ConvertDegreesToRadians(_topslope);
                Vector2 arcPt = new Vector2(WidthSmall, HeightSmall);
                Vector2 pt2 = new Vector2((float)(arcPt.x + Math.Cos(radInclined)),
                                              (float)(arcPt.y + Math.Sin(radInclined)));
                Vector2 p1 = new Vector2(-WidthSmall, 1);//上边固定点一
                Vector2 p2 = new Vector2(-WidthSmall, 0);//上边固定点二
                Vector2 newPt = VirtualCCHelper.GetIntersection(arcPt, pt2, p1, p2);
                _vertices[1] = new Vector3(newPt.x, newPt.y, zPos - halfZLength);
                _vertices[7] = new Vector3(newPt.x, newPt.y, zPos + halfZLength);
            }

            // These copies come after the slope change so that the side faces share the moved
            // top-left corner.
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

            for (int i1 = 0; i1 < _vertices.Length; i1++)
            {
                _vertices4[i1] = new Vector4(_vertices[i1].x, _vertices[i1].y, _vertices[i1].z, 0);
                _vertices4World[i1] = new Vector4(_vertices[i1].x, _vertices[i1].y, _vertices[i1].z, 0);
            }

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

            #region
            if (linePress == null)
            {
                linePress = new LinePress();
            }

            // The outline uses the back-face corners, and the Vector3 to Vector2 conversion drops
            // z, giving the same perimeter as the 2D builder.
            Vector2[] arrPt = { _vertices[0], _vertices[1], _vertices[3], _vertices[2] };

            linePress.OutPtArray = arrPt;
            linePress.CalVertices();

            #endregion

            // As in 2D, with a flat top gt_Normal and gt_CC span vertex 0 to vertex 3, the back
            // face's bottom-left and top-right; with a slope both are left unchanged.
            if (Math.Abs(_topslope) <= VirtualCCHelper.FloatEpsilon)
            {
                //构造钢化数据

                if (hGT_NormalCount != 0 || vGT_NormalCount != 0)
                {
                    if (gt_Normal == null)
                    {
                        gt_Normal = new GT_Normal();
                    }
                    
                    gt_Normal.P1m = _vertices[0];
                    gt_Normal.P2m = _vertices[3];
                    gt_Normal.HGTCount = hGT_NormalCount;
                    gt_Normal.VGTCount = vGT_NormalCount;
                    gt_Normal.CalVertices();
                }
                else
                {
                    gt_Normal = null;
                }

                #region 构造X镂空数据
                if (currentCCGTIndex >= 0)//设置了新的X镂空
                {
                    if (gt_CC == null)
                    {
                        gt_CC = new GT_CC();
                    }
                    gt_CC.P1m = _vertices[0];
                    gt_CC.P2m = _vertices[3];
                    gt_CC.Index = currentCCGTIndex;
                    gt_CC.CalVertices();

                }
                else
                {
                    gt_CC = null;
                }
                #endregion
            }
        }

        /// <summary>
        /// 计算带四角镂空的3D数据(俯视图和主视图)
        /// </summary>
        public void CalVertices3D_FrameUC()
        {
            // Same outline and centre as CalVertices2D_FrameUC, but the outline plus hub is
            // emitted twice, back layer then front, with no side faces.
            float blockLength = (float)Math.Sqrt(frameUC.FrameWidthM * frameUC.FrameWidthM +
                                                frameUC.FrameWidthM * frameUC.FrameWidthM);

            List<Vector3> vertexList = new List<Vector3>();

            //获取四个角的真实数据
            Vector2 leftDown = P1M;
            Vector2 leftUp = new Vector2(P1M.x, P2M.y);
            Vector2 rightDown = new Vector2(P2M.x, P1M.y);
            Vector2 rightUp = P2M;

            //中心点
            SetCenterPt(leftDown, leftUp, rightDown, rightUp);

            if (Vector2.Distance(frameUC.uCorner0.Pos, leftDown) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(leftDown - CenterPtM);
            }
            else
            {
                if (frameUC.uCorner0.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(leftDown + frameUC.uCorner0.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(leftDown + frameUC.uCorner0.LeftPtOffsetM + frameUC.uCorner0.RightPtOffsetM - CenterPtM);
                    vertexList.Add(leftDown + frameUC.uCorner0.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(leftDown - CenterPtM);
                }
            }

            if (Vector2.Distance(frameUC.uCorner1.Pos, leftUp) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(leftUp - CenterPtM);
            }
            else
            {
                if (frameUC.uCorner1.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(leftUp + frameUC.uCorner1.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(leftUp + frameUC.uCorner1.LeftPtOffsetM + frameUC.uCorner1.RightPtOffsetM - CenterPtM);
                    vertexList.Add(leftUp + frameUC.uCorner1.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(leftUp  - CenterPtM);
                }
            }
            if (Vector2.Distance(frameUC.uCorner3.Pos, rightUp) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(rightUp - CenterPtM);
            }
            else
            {
                if (frameUC.uCorner3.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(rightUp + frameUC.uCorner3.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(rightUp + frameUC.uCorner3.LeftPtOffsetM + frameUC.uCorner3.RightPtOffsetM - CenterPtM);
                    vertexList.Add(rightUp + frameUC.uCorner3.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(rightUp  - CenterPtM);
                }
            }
            if (Vector2.Distance(frameUC.uCorner2.Pos, rightDown) - blockLength > VirtualCCHelper.FloatEpsilon)
            {
                vertexList.Add(rightDown - CenterPtM);
            }
            else
            {

                if (frameUC.uCorner2.unfilledCornerType == UnfilledCornerType.Rectangle)
                {
                    vertexList.Add(rightDown + frameUC.uCorner2.LeftPtOffsetM - CenterPtM);
                    vertexList.Add(rightDown + frameUC.uCorner2.LeftPtOffsetM + frameUC.uCorner2.RightPtOffsetM - CenterPtM);
                    vertexList.Add(rightDown + frameUC.uCorner2.RightPtOffsetM - CenterPtM);
                }
                else
                {
                    vertexList.Add(rightDown - CenterPtM);
                }
            }

            vertexList.Add(Vector2.zero);


            int count = vertexList.Count;
            _normals = new Vector3[count * 2];
            _uvs = new Vector2[count * 2];

            _triangles = new int[(count - 1) * 3*2];
            int i = 0;
            int j = 0;
            // First half of the index list is the back fan around hub count - 1. The loop ends
            // with j = count - 1, and the increment below moves j to count, the first front-layer
            // vertex.
            while (i < _triangles.Length*0.5f)
            {
                _triangles[i] = count - 1;
                _triangles[i + 1] = j;
                _triangles[i + 2] = j + 1;

                if (j + 1 == count - 1)
                {
                    _triangles[i + 2] = 0;
                }

                i += 3;
                j += 1;
            }
            j = j + 1;
            // The second half is the front fan around hub 2·count - 1, with swapped order (hub,
            // j+1, j) so it faces the other way, and its last triangle wraps to count. For count 5
            // it yields (9,6,5), (9,7,6), (9,8,7) and (9,5,8).
            while (i < _triangles.Length)
            {
                _triangles[i] = 2 * count - 1;
                _triangles[i + 1] = j + 1;
                _triangles[i + 2] = j;

                if (j + 1 == 2 * count - 1)
                {
                    _triangles[i + 1] = count;
                }

                i += 3;
                j += 1;
            }

            List<Vector3> _list=new List <Vector3>();
            float halfZLength = HalfZLength;
            // The back layer at zPos - halfZLength comes first, then the front at zPos +
            // halfZLength, matching index ranges 0 to count-1 and count to 2·count-1.
            vertexList.ForEach(x=>_list.Add(new Vector3(x.x,x.y,zPos-halfZLength)));
            vertexList.ForEach(x => _list.Add(new Vector3(x.x, x.y, zPos + halfZLength)));

            _vertices = _list.ToArray();
            _vertices4 = _list.ToArray();
            _vertices4World =_list.ToArray();
            
            #region 构造钢化数据
            // count includes the hub, so 5 again means four plain corners, and _vertices[0] and
            // [2] are the back layer's bottom-left and top-right. Neither FrameUC builder touches
            // linePress.
            if (count == 5 && Math.Abs(_topslope) <= VirtualCCHelper.FloatEpsilon)
            {
                //构造钢化数据

                if (hGT_NormalCount != 0 || vGT_NormalCount != 0)
                {
                    if (gt_Normal == null)
                    {
                        gt_Normal = new GT_Normal();
                    }

                    gt_Normal.P1m = _vertices[0];
                    gt_Normal.P2m = _vertices[2];
                    gt_Normal.HGTCount = hGT_NormalCount;
                    gt_Normal.VGTCount = vGT_NormalCount;
                    gt_Normal.CalVertices();
                }
                else
                {
                    gt_Normal = null;
                }

                #region 构造X镂空数据
                if (currentCCGTIndex >= 0)
                {
                    if (gt_CC == null)
                    {
                        gt_CC = new GT_CC();
                    }
                    gt_CC.P1m = _vertices[0];
                    gt_CC.P2m = _vertices[2];
                    gt_CC.Index = currentCCGTIndex;
                    
                    gt_CC.CalVertices();

                }
                else
                {
                    gt_CC = null;
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// 计算带三角镂空的3D数据(俯视图和主视图)
        /// </summary>
        public void CalVertices3D_GlassTF()
        {
            // Triangular slab made of a back face (0,1,2) and a front face (3,5,4) with reversed
            // winding, and no side faces.
            _vertices = new Vector3[6];
            _vertices4 = new Vector3[6];
            _vertices4World = new Vector3[6];
            _normals = new Vector3[6];

            _triangles = new[] { 0, 1, 2, 3, 5,4 };

            _uvs = new Vector2[6];

            // A quarter of zLength, so this slab is half as thick as the box shapes; a zLength of
            // 0.01 puts its faces at zPos ± 0.0025.
            float halfZLength = HalfZLength*0.5f;

            // Needs at least three points in VertexArray; only the first three are read.
            _vertices[0] = new Vector3((VertexArray[0] - CenterPtM).x,(VertexArray[0] - CenterPtM).y, zPos - halfZLength);
            _vertices[1] = new Vector3((VertexArray[1] - CenterPtM).x, (VertexArray[1] - CenterPtM).y, zPos - halfZLength);
            _vertices[2] = new Vector3((VertexArray[2] - CenterPtM).x, (VertexArray[2] - CenterPtM).y, zPos - halfZLength);
            _vertices[3] = new Vector3((VertexArray[0] - CenterPtM).x, (VertexArray[0] - CenterPtM).y, zPos + halfZLength);
            _vertices[4] = new Vector3((VertexArray[1] - CenterPtM).x, (VertexArray[1] - CenterPtM).y, zPos + halfZLength);
            _vertices[5] = new Vector3((VertexArray[2] - CenterPtM).x, (VertexArray[2] - CenterPtM).y, zPos + halfZLength);

            //平移
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }
        }

        //更新值
        public void UpdateGlass(Vector2 _p1, Vector2 _p2)
        {
            // Only stores rounded corners; nothing is rebuilt until ReCal or CalVertices runs.
            P1M =VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }
        /// <summary>
        /// This overload and the sloped one below both delegate to UpdateGlass and do not rebuild.
        /// </summary>
        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            UpdateGlass(_p1,_p2);
        }
        public override void UpdateSize(Vector2 _p1, Vector2 _p2,float topslope)
        {
            UpdateGlass(_p1, _p2);
            // A non-zero slope also makes the rectangle builders skip refreshing GT_Normal and
            // GT_CC.
            _topslope = topslope;
        }

        public override void UpdateSize(List<Vector2> ptList)
        {
            // Replaces the points without touching P1M, P2M or glassCenter, so a Vertices pane
            // keeps its old bounding-box centre and a GlassTF pane its old centroid.
            VertexArray=ptList;
        }

        /// <summary>
        /// Recomputes geometry, then updates the scene in this order: glass mesh, screen points,
        /// SelfManager, holes, outline, and the two overlays.
        /// </summary>
        public override void ReCal()
        {
            // Geometry is recomputed even when no scene object is attached.
            CalVertices();

            if (AttachObject == null)
            {
                return;
            }
            //刷新「ParentMeshFilter」数据
            MeshFilter ParentMeshFilter = AttachObject.GetComponent<MeshFilter>();
            // A new mesh is made on each call, and the previous shared mesh is destroyed first, so
            // repeated recalculation does not pile up mesh objects.
            Mesh selfGlass = new Mesh();
            selfGlass.vertices = _vertices;
            selfGlass.triangles = _triangles;
            selfGlass.uv = _uvs;
            selfGlass.normals = _normals;
            if (ParentMeshFilter.sharedMesh != null)
            {
                UnityEngine.Object.Destroy(ParentMeshFilter.sharedMesh);
            }
            ParentMeshFilter.mesh = selfGlass;

            for (int i = 0; i < _vertices.Length; i++)
            {
                // Overwrites _vertices4 with Camera.main screen-space positions, using the centred
                // _vertices values as input points.
                _vertices4[i] = Camera.main.WorldToScreenPoint(_vertices[i]);
            }
            // AttachObject must carry both a SelfManager and a MeshFilter, since the results of
            // both GetComponent calls are used without a null check.
            SelfManager scSelf = AttachObject.GetComponent<SelfManager>();

            //localposotion
            scSelf.LocalPos = PosOffset3M;
            // SelfManager gets the centred vertex copies and their count, then refreshes; the
            // LocalPos set above is CenterPtM, the origin those vertices were centred on.
            scSelf.Vertices4World = Vertices4World;
            scSelf.ptNumber = Vertices4World.Length;
            scSelf.Refresh();
            //hole计算位置
            if (circleHoleList != null)
            {
                // Each hole that has an object is re-meshed, parented to the glass object and
                // placed at its GetHolePosM position minus CenterPtM, because the glass mesh's
                // origin is CenterPtM. Holes without an AttachObject are skipped.
                circleHoleList.ForEach(x =>
                {
                    var circleHoleChild = x.AttachObject;
                    if (circleHoleChild != null)
                    {
                        Vector2 holePosition = GetHolePosM(x);
                        MeshFilter holeMesh = circleHoleChild.GetComponent<MeshFilter>();
                        if (holeMesh.sharedMesh != null)
                        {
                            UnityEngine.Object.Destroy(holeMesh.sharedMesh);
                        }
                        holeMesh.mesh = GetHoleMesh(x);
                        circleHoleChild.transform.SetParent(AttachObject.transform);
                        // HoleZValue keeps the hole off the glass plane.
                        circleHoleChild.transform.localPosition = new Vector3((holePosition - CenterPtM).x,
                            (holePosition - CenterPtM).y, HoleZValue);
                    }
                });

            }
            if (rectHoleList != null)
            {
                // Rectangle holes go through the same steps as circle holes.
                rectHoleList.ForEach(x =>
                {
                    var rectHoleChild = x.AttachObject;
                    if (rectHoleChild != null)
                    {
                        Vector2 holePosition = GetHolePosM(x);
                        MeshFilter holeMesh = rectHoleChild.GetComponent<MeshFilter>();
                        if (holeMesh.sharedMesh != null)
                        {
                            UnityEngine.Object.Destroy(holeMesh.sharedMesh);
                        }
                        holeMesh.mesh = GetHoleMesh(x);
                        rectHoleChild.transform.SetParent(AttachObject.transform);
                        rectHoleChild.transform.localPosition = new Vector3((holePosition - CenterPtM).x,
                            (holePosition - CenterPtM).y, HoleZValue);

                    }
                });
            }

            //压线
            if (linePress != null)
            {
                // The outline mesh is rebuilt from LinePress's own arrays and placed at
                // LinePressZValue in local space. Its points go to PressLineSelfManager only when
                // LinePressPtList exists and that component is present.
                if ((linePress.AttachObject != null))
                {
                    MeshFilter ParentMeshFilter_PressLine = linePress.AttachObject.GetComponent<MeshFilter>();
                    Mesh selfLine = new Mesh();
                    selfLine.vertices = LinePress.Vertices;
                    selfLine.triangles = LinePress.Triangles;
                    selfLine.uv = LinePress.UVS;
                    selfLine.normals = LinePress.Normals;
                    if (ParentMeshFilter_PressLine.sharedMesh != null)
                    {
                        UnityEngine.Object.Destroy(ParentMeshFilter_PressLine.sharedMesh);
                    }
                    ParentMeshFilter_PressLine.mesh = selfLine;

                    linePress.AttachObject.transform.localPosition = new Vector3(0, 0, LinePressZValue);

                    if (linePress.LinePressPtList != null)
                    {
                        PressLineSelfManager scLine = linePress.AttachObject.GetComponent<PressLineSelfManager>();
                        if (scLine != null)
                        {
                            scLine.VerticesWorld = LinePress.LinePressPtList.ToArray();
                        }
                    }
                }
            }


            #region 钢化
            // The GT_Normal overlay follows the same rebuild pattern and is placed at
            // GT_NormalZValue.
            if (gt_Normal != null)
            {
                if (gt_Normal.AttachObject != null)
                {
                    MeshFilter ParentMeshFilter_GT_Normal = gt_Normal.AttachObject.GetComponent<MeshFilter>();
                    Mesh selfLine = new Mesh();
                    selfLine.vertices = Gt_Normal.Vertices;
                    selfLine.triangles = Gt_Normal.Triangles;
                    selfLine.uv = Gt_Normal.UVS;
                    selfLine.normals = Gt_Normal.Normals;
                    if (ParentMeshFilter_GT_Normal.sharedMesh != null)
                    {
                        UnityEngine.Object.Destroy(ParentMeshFilter_GT_Normal.sharedMesh);
                    }
                    ParentMeshFilter_GT_Normal.mesh = selfLine;

                    gt_Normal.AttachObject.transform.localPosition = new Vector3(0, 0, GT_NormalZValue);
                }
            }
            #endregion

            #region 个性化
            // The GT_CC overlay is rebuilt the same way and placed at GT_CCZValue.
            if (gt_CC != null)
            {
                if (gt_CC.AttachObject != null)
                {
                    MeshFilter ParentMeshFilter_GT_CC = gt_CC.AttachObject.GetComponent<MeshFilter>();
                    Mesh selfLine = new Mesh();
                    selfLine.vertices = gt_CC.Vertices;
                    selfLine.triangles = gt_CC.Triangles;
                    selfLine.uv = gt_CC.UVS;
                    selfLine.normals = gt_CC.Normals;
                    if (ParentMeshFilter_GT_CC.sharedMesh != null)
                    {
                        UnityEngine.Object.Destroy(ParentMeshFilter_GT_CC.sharedMesh);
                    }
                    ParentMeshFilter_GT_CC.mesh = selfLine;

                    gt_CC.AttachObject.transform.localPosition = new Vector3(0, 0, GT_CCZValue);
                }
            }
            #endregion

        }

        #region 变量

        //常量
        private const float zGlass2DPos = 0;
        
        /// <summary>
        /// Local z offsets: glass at 0, holes and outline at -0.003, GT_Normal at -0.0015 and GT_CC
        /// at -0.001, so only the holes and the outline share a depth, and no overlay shares the
        /// glass plane.
        /// </summary>
        public const float GlassZValue = 0;
        public const float HoleZValue = -0.003f;
        public const float LinePressZValue = -0.003f;
        public const float GT_NormalZValue = -0.0015f;
        public const float GT_CCZValue = -0.001f;

        #endregion
    }
}
