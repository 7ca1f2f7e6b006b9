/*
 * Models one window sash leaf, either a glass panel or a screen panel, as mesh data. It starts
 * from two corner points in metres, an open way and a frame-bar width, and builds four things from
 * them: the glass quad or box, the open-way indicator points, an arrow quad and a LeafFrame. The
 * constructor and ReCal both run CalVertices, which picks the 2D or 3D builder from
 * VirtualCCHelper.GALSARENShowMode, and then build or update the frame from the same size in
 * millimetres. All generated points are shifted by _leafSelfOffset so the local origin lands on
 * the pivot corner that GetOffset2M returns. ReCal hands that pivot to the attached object's
 * SelfManager. UpdateLeaf and UpdateSize only store new corners, so ReCal must follow them before
 * the arrays, meshes, arrow and screen-sash press line reflect the change.
 */
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using DestMath;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 窗扇，平开，推拉
    /// </summary>
    public class SashLeaf: CCBase
    {

        /// <summary>
        /// Selects the pivot corner in GetOffset2M, the self offset and which indicator points get
        /// built. Changing it through the property rebuilds nothing until CalVertices or ReCal
        /// runs.
        /// </summary>
        private LeafOpenWay _leafOpenWay;//窗扇开启方式
        /// <summary>
        /// Glass geometry in sash-local metres. It holds 4 corners in 2D, inset by _leafWidthM, or
        /// 24 vertices of a full-size box in 3D. The array is replaced, not refilled, on every
        /// CalVertices.
        /// </summary>
        private Vector3[] _vertices;//窗户窗扇玻璃四个顶点坐标
        /// <summary>
        /// Starts as a copy of _vertices and is what ReCal passes to SelfManager.Vertices4World.
        /// </summary>
        public Vector3[] _vertices4World;//窗扇玻璃四边形顶点坐标(相机处理后的坐标)
        /// <summary>
        /// Starts as a copy of _vertices. Once an attached object exists, ReCal overwrites it with
        /// Camera.main screen points.
        /// </summary>
        public Vector3[] _vertices4; // 窗扇玻璃四边形顶点坐标(List)
        /// <summary>
        /// Index list matching _vertices: 6 entries for the 2D quad, 36 for the 3D box.
        /// </summary>
        private int[] _triangles; // 顶点索引 
        /// <summary>
        /// Scaled by width and height rounded to 0.1 m. In 3D only the first 8 entries are set.
        /// </summary>
        private Vector2[] _uvs; // 纹理坐标
        private Vector3[] _normals; //法线坐标
        /// <summary>
        /// Added to every generated point so the corner chosen in GetOffset2M sits at the local
        /// origin. For example, a right-hinged leaf 1.2 m wide gets (-1.2, 0, 0).
        /// </summary>
        private Vector3 _leafSelfOffset;  // 窗扇自身偏移量
        /// <summary>
        /// Created once in CalFrame and then updated in place by ReCal, so outside references to it
        /// stay valid.
        /// </summary>
        public LeafFrame _frame; // 窗扇边框
        /// <summary>
        /// PathWay turns this into a Z depth of -0.02 m per step.
        /// </summary>
        public int _pathway; // 窗户路径
        private int _glassPosId; // 玻璃的放置位置，onside-1是里面，outside-2是外面
        /// <summary>
        /// Only stored and returned; no geometry in this class reads it.
        /// </summary>
        private int _angle; // 窗扇角度
        /// <summary>
        /// The full sash rectangle without inset, listed counterclockwise from the bottom-right
        /// corner and drawn with OpenWayTriangles.
        /// </summary>
        public Vector3[] OpenWayFrameVertices; // 窗户开启次序边框顶点坐标
        /// <summary>
        /// Indicator points: 3 for a single way, or 6 for a combined way (two three-point shapes
        /// back to back). The array is 6 long in every case except LeafOpenWay.Null, where it is
        /// null.
        /// </summary>
        public Vector3[] OpenWayVertices; // 窗户开启次序顶点坐标
        public Vector3[] OpenWayVertices4; // 窗户开启次序顶点坐标(List)
        public Vector3[] OpenWayVertices4World; // 窗户开启次序顶点坐标(Vertor4处理)
        public int[] OpenWayTriangles;
        public Vector2[] OpenWayUVS;
        /// <summary>
        /// How many leading entries of the OpenWay point arrays are meaningful: 0, 3 or 6.
        /// </summary>
        public int OpenWayPtLength;
        public GameObject AttachArrow;//绘制箭头用的

        /// <summary>
        /// Created lazily in CalVertices2D for screen sashes and kept across recalculations, so its
        /// scene object and point data survive.
        /// </summary>
        private LinePress linePress;//压线
        public BarJoinType _frameJoinType = BarJoinType.Straight45; // 扇框之间的连接方式
        private SashType sashType = SashType.GlassSash; // 窗扇类型
        /// <summary>
        /// Stored and exposed through EndP1M and UpdateSize, but no calculation in this class reads
        /// it.
        /// </summary>
        private Vector2 endP1M; // 窗扇结束端点坐标
        /// <summary>
        /// Frame bar width in metres. The 2D glass is inset by this amount on every side, and the
        /// LeafFrame is built with the same value.
        /// </summary>
        public float _leafWidthM; // 边框宽度
        /// <summary>
        /// Box thickness, used only by CalVertices3D through HalfZLength. The default 0.04 m puts
        /// the two faces at -0.02 and +0.02.
        /// </summary>
        private float zLength = 0.04f; // Z轴厚度
        /// <summary>
        /// Private and never reassigned here, so the 3D box stays centred on z = 0.
        /// </summary>
        private float zPos = 0; // 窗扇顶点Z坐标

        /// <summary>
        /// The field assignments must precede CalVertices, which reads the corners, open way, bar
        /// width and sash type. CalFrame runs afterwards on the same corners. Corners are stored as
        /// given, while UpdateLeaf rounds them. A screen sash built in 2D mode gets a new LinePress
        /// here because linePress is still null.
        /// </summary>
        public SashLeaf(Vector2 _p1,Vector2 _p2,int pathway,int glassPosId, LeafOpenWay leafOpenWay, BarJoinType barJoinType,Vector2 _endP1,float leafWidthM,SashType _sashType= SashType.GlassSash) //_p1左下角，_p2右上角 
        {          
            this.TypeName = "SashLeaf";
            this.sashType = _sashType;
            this.P1M = _p1;
            this.P2M = _p2;
            this.endP1M = _endP1;
            this._pathway = pathway;
            this._glassPosId = glassPosId;
            this._leafOpenWay = leafOpenWay;
            this._frameJoinType = barJoinType;
            this._leafWidthM = leafWidthM;
            CalVertices();
            CalFrame();
        }

        /// <summary>
        /// Replacing this swaps the press-line object that CalVertices2D and ReCal update. Setting
        /// null makes the next 2D calculation of a screen sash create a fresh one.
        /// </summary>
        public LinePress LinePress
        {
            set
            {
               this.linePress = value;

            }
            get { return linePress; }
        }
        /// <summary>
        /// These getters return the live arrays, not copies. Each CalVertices allocates new arrays,
        /// so a reference kept by a caller goes stale after a recalculation.
        /// </summary>
        public Vector3[] Vertices
        {
            get {
                return _vertices;
            }
        }
        public Vector3[] Vertices4World
        {
            get {
                return _vertices4World;
            }
        }

        

        public Vector3[] Vertices4 {
            get {
                return _vertices4;
            }
        }

        public int[] Triangles {
            get {
                return _triangles;
            }
        }
        public Vector2[] UVS {
            get {
                return _uvs;
            }
        }

        public Vector3[] Normals {
            get {
                return _normals;
            }
        }

        /// <summary>
        /// Assumes P1M is the bottom-left and P2M the top-right corner; swapped corners give a
        /// negative width or height.
        /// </summary>
        public override float WidthM {
            get { return P2M.x - P1M.x; }
        }

        public override float HeightM {
            get { return P2M.y - P1M.y; }
        }

        /// <summary>
        /// FrameParameter receives these millimetre sizes; for example, 1.2 m becomes 1200.
        /// </summary>
        public float WidthMM {
            get { return WidthM * 1000; }
        }

        public float HeightMM {
            get { return HeightM * 1000; }
        }

        /// <summary>
        /// Recomputed on every read from the current corners and open way.
        /// </summary>
        public Vector2 PosOffset2M {
            get {
                return GetOffset2M();
            }
        }
        public Vector3 PosOffset3M {
            get {
                return new Vector3(PosOffset2M.x, PosOffset2M.y, 0);
            }
        }
        public LeafOpenWay LeafOpenWay
        {
            get { return _leafOpenWay;}
            set { this._leafOpenWay = value; }
        }
        // 窗扇路径
        public float PathWay
        {
            // Each pathway step moves the leaf 0.02 m along negative Z; pathway 2 gives -0.04.
            get { return -this._pathway * 0.02f;}
        }

        public int Angle
        {
            get {
                return _angle;
            }
            set
            {
                this._angle = value;
            }
        }

        public SashType SashType
        {
            get { return sashType; }
            set { sashType = value; }
        }

        /// <summary>
        /// Pivot in metres for placing the sash object. It is the hinge corner for side, bottom and
        /// top hung ways, P1M for Null, None (a fixed sash leaf) and the push ways, and the centre
        /// for any other value.
        /// </summary>
        private Vector2 GetOffset2M() {
            // Example with P1M (1, 0) and P2M (2, 1.5): InwardRight gives (2, 0), OutwardUp gives
            // (1, 1.5), OutwardRightUp gives (2, 1.5), and an open way matching no branch keeps
            // the centre (1.5, 0.75).
            Vector2 offsetPosM = (P2M + P1M) * 0.5f;
            if (_leafOpenWay == LeafOpenWay.InwardLeft||_leafOpenWay==LeafOpenWay.OutwardLeft||
                _leafOpenWay == LeafOpenWay.InwardLeftDown||_leafOpenWay==LeafOpenWay.InwardDown) {
                offsetPosM = P1M;
            } else if (_leafOpenWay == LeafOpenWay.InwardRight||_leafOpenWay==LeafOpenWay.OutwardRight||
                _leafOpenWay==LeafOpenWay.InwardRightDown) {
                offsetPosM = new Vector2(P2M.x, P1M.y);
            } else if (_leafOpenWay == LeafOpenWay.OutwardUp|| _leafOpenWay == LeafOpenWay.OutwardLeftUp) {
                offsetPosM = new Vector2(P1M.x, P2M.y);
            } else if (_leafOpenWay == LeafOpenWay.OutwardRightUp) {
                offsetPosM = P2M;
            } else if (_leafOpenWay == LeafOpenWay.Null || _leafOpenWay == LeafOpenWay.None) {
                offsetPosM = P1M;
            } else if (_leafOpenWay == LeafOpenWay.LeftPush || _leafOpenWay == LeafOpenWay.RigthPush || _leafOpenWay == LeafOpenWay.LeftRigthPush) {
                offsetPosM = P1M;
            }

            return offsetPosM;
        }
        public Vector2 EndP1M
        {
            set
            {
                this.endP1M = value;
            }
            get { return endP1M; }
        }

        

        
        /**
         * 计算窗框
         * */
        private void CalFrame() {
            // 计算扇框
            FrameParameter frameParameter = new FrameParameter(Vector2.zero, WidthMM, HeightMM, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
            // The frame is built from the origin in its own coordinates, so only size, join type
            // and bar width matter, not where the leaf sits.
            _frame = new LeafFrame(frameParameter,this._frameJoinType,this._leafWidthM);
            // The frame computes its geometry right after construction. Later size changes go
            // through UpdateFrame and ReCal on this same object.
            _frame.CalFrame();
        }

        /*
         * 计算顶点坐标
         * */
        public void CalVertices() {
            // Any mode other than ThreeDMode falls back to the 2D builder. The mode is read at
            // call time, so a mode switch takes effect only on the next CalVertices or ReCal.
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode) {
                CalVertices2D();
            } else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode) {
                CalVertices3D();
            } else {
                this.CalVertices2D();
            }
            
        }
        /*
         * 计算2D顶点坐标
         * */
        private void CalVertices2D() {
            _vertices = new Vector3[4];//窗扇顶点坐标
            _vertices4 = new Vector3[4];
            this._normals = new Vector3[4];
            this._vertices4World = new Vector3[4];//窗扇顶点坐标，可选择经过相机转发的坐标
            // Two triangles over the corner order used below (0 bottom-left, 1 top-left, 2
            // bottom-right, 3 top-right): 0-1-2 and 3-2-1.
            _triangles = new int[6] { 0, 1, 2, 3, 2, 1, };
            this.OpenWayFrameVertices = new Vector3[4];//窗扇开启顺序顶点坐标
            // A fan over the four OpenWayFrameVertices.
            this.OpenWayTriangles = new int[6] { 0, 1, 2, 0, 2, 3 }; // 窗扇开启方向顶点坐标

            _uvs = new Vector2[4];
            // Width and height are rounded to one decimal through a string round trip, so the UVs
            // run from 0 to roughly the size in metres; for example, 1.26 m becomes 1.3. Format
            // and parse both use the current culture.
            float winWidthM = float.Parse(WidthM.ToString("#0.0"));
            float winHeightM = float.Parse(HeightM.ToString("#0.0"));
            // The UVs span the whole rounded size even though the 2D vertices are inset by the bar
            // width.
            _uvs[0] = new Vector2(0, 0);
            _uvs[1] = new Vector2(0, winHeightM);
            _uvs[2] = new Vector2(winWidthM, 0);
            _uvs[3] = new Vector2(winWidthM, winHeightM);

            // Left, left-down and down ways keep the origin at bottom-left. Right ways shift by
            // -WidthM, up ways by -HeightM, and right-up by both, so the origin matches the
            // GetOffset2M corner. Null, the push ways and anything else get no shift.
            if (_leafOpenWay == LeafOpenWay.InwardLeft||_leafOpenWay==LeafOpenWay.OutwardLeft||
                _leafOpenWay == LeafOpenWay.InwardLeftDown || _leafOpenWay == LeafOpenWay.InwardDown) {
                _leafSelfOffset = Vector3.zero;
            } else if (_leafOpenWay == LeafOpenWay.InwardRight||_leafOpenWay==LeafOpenWay.OutwardRight||
                _leafOpenWay==LeafOpenWay.InwardRightDown){
                _leafSelfOffset = new Vector3(-WidthM, 0, 0);
            } else if (_leafOpenWay == LeafOpenWay.OutwardUp|| _leafOpenWay == LeafOpenWay.OutwardLeftUp) {
                _leafSelfOffset = new Vector3(0, -HeightM, 0);
            } else if (_leafOpenWay == LeafOpenWay.OutwardRightUp) {
                _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
            } else if (_leafOpenWay == LeafOpenWay.Null) {
                _leafSelfOffset = Vector3.zero;
            } else if (_leafOpenWay == LeafOpenWay.LeftPush || _leafOpenWay == LeafOpenWay.RigthPush || 
                _leafOpenWay == LeafOpenWay.LeftRigthPush) {
                _leafSelfOffset = Vector3.zero;
            } else {
                _leafSelfOffset = Vector3.zero;
            }

            // Corners are inset by _leafWidthM so the glass sits inside the bars. For example, 1.0
            // × 1.5 m with 0.05 m bars gives x 0.05..0.95 and y 0.05..1.45 before the offset is
            // added.
            _vertices[0] = new Vector3(_leafWidthM, _leafWidthM, 0) + _leafSelfOffset; // 按窗扇边框水平排列
            _vertices[1] = new Vector3(_leafWidthM, HeightM - _leafWidthM, 0) + _leafSelfOffset;
            _vertices[2] = new Vector3(WidthM - _leafWidthM, _leafWidthM, 0) + _leafSelfOffset;
            _vertices[3] = new Vector3(WidthM - _leafWidthM, HeightM - _leafWidthM, 0) + _leafSelfOffset;

            // Diagonal, non-unit normals in the plane. ReCal passes them to the mesh unchanged.
            _normals[0] = new Vector3(1f, -1f, 0f);
            _normals[1] = new Vector3(-1f, -1f, 0f);
            _normals[2] = new Vector3(-1f, 1f, 0f);
            _normals[3] = new Vector3(1f, 1f, 0f);


            // Vector3 is a struct, so these are independent copies; the later screen conversion of
            // _vertices4 does not alter _vertices.
            for (int i = 0; i < _vertices.Length; i++) {
                this._vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                this._vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }

            float halfWidthM = WidthM * 0.5f;
            float halfHeightM = HeightM * 0.5f;
            // The outer rectangle uses the full size with no bar inset.
            this.OpenWayFrameVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
            this.OpenWayFrameVertices[1] = new Vector3(0, 0, 0) + _leafSelfOffset;
            this.OpenWayFrameVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
            this.OpenWayFrameVertices[3] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

            // Length and arrays are reset before the branches, so each call starts from fresh
            // 6-slot arrays even if an earlier Null way left them null.
            this.OpenWayPtLength = 3;
            this.OpenWayVertices = new Vector3[6];
            this.OpenWayVertices4 = new Vector3[6];
            this.OpenWayVertices4World = new Vector3[6];
            // Each single way draws three points whose middle point lies at the midpoint of one
            // edge. InwardLeft runs (W,0) → (0,H/2) → (W,H), with its middle point on the left
            // edge.
            if (_leafOpenWay == LeafOpenWay.InwardLeft) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                // The copy loop runs over all 6 slots, so slots 3 to 5 hold zero vectors for
                // three-point ways. Only the first OpenWayPtLength entries are meaningful.
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardRight) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(WidthM, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardDown) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardLeftDown) {
                // Combined way: the first three points repeat the InwardLeft shape (middle on the
                // left edge) and the last three the InwardDown shape (middle on the bottom edge).
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(halfWidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardRightDown) {
                // Here the bottom-edge shape comes first and the right-edge shape, as in
                // InwardRight, second.
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(WidthM, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(0, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.Null) {
                // No indicator: the length is 0 and all three point arrays become null, so readers
                // get null rather than empty arrays.
                OpenWayPtLength = 0;
                OpenWayVertices = null;
                OpenWayVertices4 = null;//触屏坐标用的，在屏幕中点击窗扇时需要用到
                OpenWayVertices4World = null;//传入顶点坐标，画UGUI边框时需要
            } else if (_leafOpenWay == LeafOpenWay.OutwardLeft) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardRight) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(WidthM, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardUp) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardLeftUp) {
                // The first three points are the OutwardUp shape (middle on the top edge); the
                // last three are the left-edge shape.
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(0, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardRightUp) {
                // The first three points are the OutwardRight shape; the last three are the
                // top-edge shape.
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(WidthM, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(0, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(halfWidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            } else {
                // None, the push ways and any other value draw the same shape as InwardLeft.
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                    this.OpenWayVertices4World[i] = new Vector3(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z);
                }
            }

            // 如果窗户类型是纱窗的时候需要计算压线数据
            if (this.sashType == SashType.ScreenSash) {
                // The press-line outline is calculated only for screen sashes and only in this 2D
                // builder. An existing LinePress object is reused.
                if (this.linePress == null) // 压线为null，需要实例化压线实例
                {
                    this.linePress = new LinePress();
                } 
                // 计算压线坐标
                Vector2[] linePressPt = new Vector2[4];
                // Reorders the zigzag mesh corners 0, 1, 3, 2 into perimeter order: bottom-left,
                // top-left, top-right, bottom-right. The conversion to Vector2 drops z.
                linePressPt[0] = this._vertices[0];
                linePressPt[1] = this._vertices[1];
                linePressPt[2] = this._vertices[3];
                linePressPt[3] = this._vertices[2];
                this.linePress.OutPtArray = linePressPt;
                // The outline is assigned first so the press line's own CalVertices runs on it;
                // ReCal later reads the resulting mesh data.
                this.linePress.CalVertices();
            }

        }

        /// <summary>
        /// Half the box thickness; 0.02 for the default 0.04.
        /// </summary>
        public float HalfZLength
        {
            get { return 0.5f * zLength; }
        }

        /// <summary>
        /// Z 轴厚度
        /// </summary>
        public float ZLength
        {
            get { return this.zLength;}
            // A new thickness changes the box only on the next CalVertices3D.
            set
            {
                this.zLength = value;
            }
        }

        /// <summary>
        /// Only stored and returned; no geometry here depends on it.
        /// </summary>
        public int GlassPosId
        {
            get { return this._glassPosId; }
            set
            {
                this._glassPosId = value;                
            }
        }
        /// <summary>
        /// 计算3D顶点坐标
        /// </summary>
        private void CalVertices3D() {
            // 36 indices equals 6 faces × 2 triangles × 3. Each face has its own 4 vertices so its
            // normals stay flat.
            int verLength = 36;
            this._vertices = new Vector3[24];//窗扇顶点坐标
            this._vertices4 = new Vector3[24];
            this._normals = new Vector3[24];
            this._vertices4World = new Vector3[24];//窗扇顶点坐标，可选择经过相机转发的坐标
            this._triangles = new int[verLength];

            int j = 0;
            int k = 0;
            // Each pass emits one face with the 2D pattern shifted by k. For example, the second
            // pass (j 6, k 4) writes 4, 5, 6, 7, 6, 5.
            while (j<verLength) {
                this._triangles[j] = k;
                this._triangles[j + 1] = k + 1;
                this._triangles[j + 2] = k + 2;
                this._triangles[j + 3] = k + 3;
                this._triangles[j + 4] = k + 2;
                this._triangles[j + 5] = k + 1;
                j += 6;
                k += 4;
            }
            this.OpenWayFrameVertices = new Vector3[4];//窗扇开启顺序顶点坐标
            this.OpenWayTriangles = new int[6] { 0, 1, 2, 0, 2, 3 }; // 窗扇开启方向顶点坐标

            // Only the back (0-3) and front (4-7) faces get UVs; the other 16 slots stay (0,0).
            _uvs = new Vector2[24];
            float winWidthM = float.Parse(WidthM.ToString("#0.0"));
            float winHeightM = float.Parse(HeightM.ToString("#0.0"));
            _uvs[0] = new Vector2(0, 0);
            _uvs[1] = new Vector2(0, winHeightM);
            _uvs[2] = new Vector2(winWidthM, 0);
            _uvs[3] = new Vector2(winWidthM, winHeightM);

            _uvs[4] = new Vector2(0, 0);
            _uvs[5] = new Vector2(0, winHeightM);
            _uvs[6] = new Vector2(winWidthM, 0);
            _uvs[7] = new Vector2(winWidthM, winHeightM);

            if (_leafOpenWay == LeafOpenWay.InwardLeft || _leafOpenWay == LeafOpenWay.OutwardLeft ||
                _leafOpenWay == LeafOpenWay.InwardLeftDown || _leafOpenWay == LeafOpenWay.InwardDown) {
                _leafSelfOffset = Vector3.zero;
            } else if (_leafOpenWay == LeafOpenWay.InwardRight || _leafOpenWay == LeafOpenWay.OutwardRight ||
                _leafOpenWay == LeafOpenWay.InwardRightDown) {
                _leafSelfOffset = new Vector3(-WidthM, 0, 0);
            } else if (_leafOpenWay == LeafOpenWay.OutwardUp || _leafOpenWay == LeafOpenWay.OutwardLeftUp) {
                _leafSelfOffset = new Vector3(0, -HeightM, 0);
            } else if (_leafOpenWay == LeafOpenWay.OutwardRightUp) {
                _leafSelfOffset = new Vector3(-WidthM, -HeightM, 0);
            } else if (_leafOpenWay == LeafOpenWay.Null) {
                _leafSelfOffset = Vector3.zero;
            } else if (_leafOpenWay == LeafOpenWay.LeftPush || _leafOpenWay == LeafOpenWay.RigthPush ||
                _leafOpenWay == LeafOpenWay.LeftRigthPush) {
                _leafSelfOffset = Vector3.zero;
            } else {
                _leafSelfOffset = Vector3.zero;
            }

            // 玻璃厚度占计算
            float halfWidthM = this.HalfZLength;

            // halfWidthM holds HalfZLength here, half the thickness, unrelated to WidthM. The 3D
            // glass uses the full W × H without the 2D bar inset. Corners 0-3 form the back face
            // at zPos minus half, and 4-7 the front at zPos plus half. The front is listed right
            // to left, so the shared index pattern winds the opposite way.
            _vertices[0] = new Vector3(0f, 0f, this.zPos - halfWidthM) + this._leafSelfOffset;
            _vertices[1] = new Vector3(0f, HeightM, this.zPos - halfWidthM) + this._leafSelfOffset;
            _vertices[2] = new Vector3(WidthM, 0f, this.zPos - halfWidthM) + this._leafSelfOffset;
            _vertices[3] = new Vector3(WidthM, HeightM, this.zPos - halfWidthM) + this._leafSelfOffset;
            _vertices[4] = new Vector3(WidthM, 0f, this.zPos + halfWidthM) + this._leafSelfOffset;
            _vertices[5] = new Vector3(WidthM, HeightM, this.zPos + halfWidthM) + this._leafSelfOffset;
            _vertices[6] = new Vector3(0f, 0f, this.zPos + halfWidthM) + this._leafSelfOffset;
            _vertices[7] = new Vector3(0f, HeightM, this.zPos + halfWidthM) + this._leafSelfOffset;

            // The side faces reuse copies of the eight corners: 8-11 left (x 0), 12-15 right (x
            // W), 16-19 top (y H), and 20-23 bottom (y 0).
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

            // 24 个法线
            this._normals[0] = Vector3.back;
            this._normals[1] = Vector3.back;
            this._normals[2] = Vector3.back;
            this._normals[3] = Vector3.back;

            // Each group of four normals matches the face grouping above, one direction per face;
            // Vector3.back (z -1) goes with the back face at the lower z.
            this._normals[4] = Vector3.forward;
            this._normals[5] = Vector3.forward;
            this._normals[6] = Vector3.forward;
            this._normals[7] = Vector3.forward;

            this._normals[8] = Vector3.left;
            this._normals[9] = Vector3.left;
            this._normals[10] = Vector3.left;
            this._normals[11] = Vector3.left;

            this._normals[12] = Vector3.right;
            this._normals[13] = Vector3.right;
            this._normals[14] = Vector3.right;
            this._normals[15] = Vector3.right;

            this._normals[16] = Vector3.up;
            this._normals[17] = Vector3.up;
            this._normals[18] = Vector3.up;
            this._normals[19] = Vector3.up;

            this._normals[20] = Vector3.down;
            this._normals[21] = Vector3.down;
            this._normals[22] = Vector3.down;
            this._normals[23] = Vector3.down;

            for (int i = 0; i < _vertices.Length; i++) {
                // The Vector4 is implicitly converted to Vector3 on assignment, dropping w, so
                // these end up equal to _vertices.
                this._vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0f);
                this._vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0f);
            }

            float halfWidthM3D = WidthM * 0.5f;
            float halfHeightM3D = HeightM * 0.5f;
            // The indicator data repeats the 2D layout at z = 0 rather than lying on a glass face.
            this.OpenWayFrameVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
            this.OpenWayFrameVertices[1] = new Vector3(0, 0, 0) + _leafSelfOffset;
            this.OpenWayFrameVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
            this.OpenWayFrameVertices[3] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

            this.OpenWayPtLength = 3;
            this.OpenWayVertices = new Vector3[6];
            this.OpenWayVertices4 = new Vector3[6];
            this.OpenWayVertices4World = new Vector3[6];
            if (_leafOpenWay == LeafOpenWay.InwardLeft) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardRight) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(WidthM, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardDown) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM3D, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardLeftDown) {
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(halfWidthM3D, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.InwardRightDown) {
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM3D, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, HeightM, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(WidthM, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(0, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.Null) {
                OpenWayPtLength = 0;
                OpenWayVertices = null;
                OpenWayVertices4 = null;//触屏坐标用的，在屏幕中点击窗扇时需要用到
                OpenWayVertices4World = null;//传入顶点坐标，画UGUI边框时需要
            } else if (_leafOpenWay == LeafOpenWay.OutwardLeft) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardRight) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(WidthM, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardUp) {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM3D, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardLeftUp) {
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(0, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(halfWidthM3D, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(0, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else if (_leafOpenWay == LeafOpenWay.OutwardRightUp) {
                OpenWayPtLength = 6;
                this.OpenWayVertices[0] = new Vector3(0, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(WidthM, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(0, 0, 0) + _leafSelfOffset;

                this.OpenWayVertices[3] = new Vector3(0, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[4] = new Vector3(halfWidthM3D, HeightM, 0) + _leafSelfOffset;
                this.OpenWayVertices[5] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            } else {
                OpenWayPtLength = 3;
                this.OpenWayVertices[0] = new Vector3(WidthM, 0, 0) + _leafSelfOffset;
                this.OpenWayVertices[1] = new Vector3(0, halfHeightM3D, 0) + _leafSelfOffset;
                this.OpenWayVertices[2] = new Vector3(WidthM, HeightM, 0) + _leafSelfOffset;
                for (int i = 0; i < OpenWayVertices.Length; i++) {
                    this.OpenWayVertices4[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                    this.OpenWayVertices4World[i] = new Vector4(this.OpenWayVertices[i].x, this.OpenWayVertices[i].y, this.OpenWayVertices[i].z, 0f);
                }
            }
        }
        /*
         * 画一个箭头
         * */
        public Mesh GetArrowMesh() {
            // Builds a quad centred at the midpoint of P1M and P2M in window coordinates, not the
            // sash-local ones. Its half-width is 0.2 × width rounded to 0.1 m, and its half-height
            // is half of that. For example, width 1.04 m becomes 1.0, giving a 0.4 × 0.2 m quad.
            Vector3[] vertices = new Vector3[4];
            Vector3[] normals = new Vector3[4];
            int[] triangles = new int[6] { 0, 1, 2, 0, 2, 3 };
            Vector2 centerPos = (P1M + P2M) * 0.5f;
            float winWidthM = float.Parse(WidthM.ToString("#0.0"));
            float offset = 0.2f * winWidthM; // X偏移量
            float yAxisOffset = 0.5f * offset;
            // The UV corners follow the vertex order below, bottom-right first, so the texture
            // keeps its orientation.
            Vector2[] uvs = new Vector2[4] {
                new Vector2(1,0),new Vector2(0,0),new Vector2(0,1),new Vector2(1,1)
            };
            // The two-argument Vector3 constructor leaves z at 0; ReCal sets the depth through the
            // arrow object's position.
            vertices[0] = new Vector3(centerPos.x + offset, centerPos.y - yAxisOffset);
            vertices[1] = new Vector3(centerPos.x - offset, centerPos.y - yAxisOffset);
            vertices[2] = new Vector3(centerPos.x - offset, centerPos.y + yAxisOffset);
            vertices[3] = new Vector3(centerPos.x + offset, centerPos.y + yAxisOffset);

            normals[0] = new Vector3(1f, -1f, 0f);
            normals[1] = new Vector3(-1f, -1f, 0f);
            normals[2] = new Vector3(-1f, 1f, 0f);
            normals[3] = new Vector3(1f, 1f, 0f);

            // A new Mesh is built on each call; ReCal destroys the previous shared mesh before
            // assigning this one.
            Mesh mesh = new Mesh {
                vertices = vertices,
                triangles = triangles,
                uv = uvs,
                normals = normals
            };
            return mesh;
        }

        /**
         * 更新窗扇
         * */
        public void UpdateLeaf(Vector2 _p1,Vector2 _p2) {
            // Only stores rounded corners. Vertices, frame and attached meshes keep the old size
            // until ReCal runs.
            this.P1M = VirtualCCHelper.RoundM(_p1);
            this.P2M = VirtualCCHelper.RoundM(_p2);
        }
        /**
        * 更新窗扇
        * */
        public void UpdateLeaf(Vector2 _p1, Vector2 _p2,LeafOpenWay leafOpenWay) {
            this.P1M = VirtualCCHelper.RoundM(_p1);
            this.P2M = VirtualCCHelper.RoundM(_p2);
            // A new open way likewise waits for ReCal to move the pivot and rebuild the indicator.
            this._leafOpenWay = leafOpenWay;
        }

        /*
         * 更新窗扇大小
         * */
        public override void UpdateSize(Vector2 _p1,Vector2 _p2) {
            this.UpdateLeaf(_p1,_p2);
        }

        public override void UpdateSize(Vector2 _p1, Vector2 _p2,Vector2 _endPt) {
            this.UpdateLeaf(_p1, _p2);
            // The end point is only stored; nothing here reads it.
            this.endP1M = _endPt;
        }

        /*
         * 重新计算
         * */
        override public void ReCal() {
            // Vertices are rebuilt first, then the frame, both from the stored corners. Everything
            // after that only pushes the new data into scene objects.
            this.CalVertices();
            // Same millimetre parameters as CalFrame; UpdateFrame keeps the existing LeafFrame
            // object.
            FrameParameter frameParameter = new FrameParameter(Vector2.zero, this.WidthMM, this.HeightMM, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
            this._frame.UpdateFrame(frameParameter,this._frameJoinType,this._leafWidthM);
            this._frame.ReCal();
            
            ////////////更新箭头计算
            if (this.AttachObject != null) {
                // 窗扇箭头偏移量,要计算整个窗框偏移量
                this.AttachObject.transform.position = this.P1M3 + new Vector3(0, 0, this.PathWay);
                // After the attached object moves to P1M3 at the path depth, only children named
                // exactly "Arrow" get the rebuilt arrow mesh.
                foreach (Transform childTransform in this.AttachObject.transform) {
                    if (childTransform.gameObject.name == "Arrow") {
                        MeshFilter attachArrowMeshFilter = childTransform.gameObject.GetComponent<MeshFilter>();
                        if (attachArrowMeshFilter.sharedMesh != null) {
                            // Meshes created in code are not released along with the object using
                            // them, so the old one is destroyed before replacement to avoid
                            // accumulating meshes.
                            UnityEngine.Object.Destroy(attachArrowMeshFilter.sharedMesh);
                        }
                        attachArrowMeshFilter.mesh = this.GetArrowMesh();
                        // This sets the world position 0.001 m further along negative Z than the
                        // path depth, keeping the arrow just off the glass plane.
                        childTransform.transform.position = new Vector3(0, 0, this.PathWay) + new Vector3(0, 0, -0.001f);
                    }
                }
            }
            // Without an attached object the recalculated arrays stay in memory and nothing in the
            // scene changes.
            if (this.AttachObject==null) {
                return;
            }

            MeshFilter attachObjectMeshFilter = this.AttachObject.GetComponent<MeshFilter>();
            Mesh mesh = new Mesh {
                vertices = _vertices,
                triangles = _triangles,
                uv = _uvs,
                normals = _normals
            };
            // The old mesh is destroyed for the same reason as the arrow's, then replaced by one
            // built from the fresh arrays.
            if (attachObjectMeshFilter.sharedMesh != null) {
                UnityEngine.Object.Destroy(attachObjectMeshFilter.sharedMesh);
            }
            attachObjectMeshFilter.mesh = mesh;
            // Converts through Camera.main, so _vertices4 switches from local coordinates to
            // screen pixels here, while _vertices4World keeps the local copies.
            for (int i = 0; i < _vertices.Length; i++) { // 转发屏幕坐标
                _vertices4[i] = Camera.main.WorldToScreenPoint(_vertices[i]);
            }

            // 计算压线
            if (this.sashType == SashType.ScreenSash && this.linePress != null) {
                // This runs only for a screen sash that already has a LinePress. CalVertices3D
                // does not recompute the press line, so in 3D mode its mesh comes from the last 2D
                // calculation. In this branch the press line already has a scene object, so only
                // its mesh, offset and point list are replaced.
                if (this.linePress.AttachObject != null) {
                    MeshFilter linePressMeshFilter = this.linePress.AttachObject.GetComponent<MeshFilter>();
                    if (linePressMeshFilter.sharedMesh != null) {
                        UnityEngine.Object.Destroy(linePressMeshFilter.sharedMesh);
                    }
                    Mesh linePressMesh = new Mesh
                    {
                        vertices = this.LinePress.Vertices,
                        triangles = this.LinePress.Triangles,
                        uv = this.LinePress.UVS,
                        normals = this.LinePress.Normals
                    };
                    linePressMeshFilter.mesh = linePressMesh;
                    // A local Z offset of -0.001 keeps the press line just off the sash mesh.
                    this.linePress.AttachObject.transform.localPosition = new Vector3(0, 0, -0.001f); // 更新压线偏移量
                    // 更新压线顶点坐标
                    if (this.LinePress.LinePressPtList != null) {
                        PressLineSelfManager pressLineSelfManager = this.linePress.AttachObject.GetComponent<PressLineSelfManager>();
                        if (pressLineSelfManager != null) {// 更新压线顶点坐标
                            pressLineSelfManager.VerticesWorld = this.LinePress.LinePressPtList.ToArray();
                        }                       
                    }                   
                } else {// 之前没有编辑过压线，重新创建一个对象
                    Debug.Log("Glass LinePress is not null");
                    // First build of the press line: it is instantiated from the Resources prefab
                    // and parented under the sash object.
                    UnityEngine.Object linePressPrefab = Resources.Load("Prefab/LinePress", typeof(GameObject));
                    // 创建压线渲染物体
                    GameObject attachLinePressObject = (GameObject)GameObject.Instantiate(linePressPrefab);
                    // The name gets a suffix from the hash of a new GUID, so sibling press lines
                    // get distinct names in most cases.
                    attachLinePressObject.name = "LinePress-" + Math.Abs(Guid.NewGuid().ToString().GetHashCode());
                    MeshFilter linePressMeshFilter = attachLinePressObject.GetComponent<MeshFilter>();
                    Mesh linePressMesh = new Mesh
                    {
                        vertices = this.LinePress.Vertices,
                        triangles = this.LinePress.Triangles,
                        uv = this.LinePress.UVS,
                        normals = this.LinePress.Normals
                    };
                    linePressMeshFilter.mesh = linePressMesh;

                    attachLinePressObject.transform.SetParent(this.AttachObject.transform);
                    attachLinePressObject.transform.localPosition = new Vector3(0, 0, -0.001f);
                    // Storing the object makes later ReCal calls take the update branch above
                    // instead of creating another.
                    this.LinePress.AttachObject = attachLinePressObject;

                    // 更新压线顶点坐标
                    if (this.LinePress.LinePressPtList != null) { 
                        PressLineSelfManager pressLineSelfManager = attachLinePressObject.GetComponent<PressLineSelfManager>();
                        if (pressLineSelfManager != null) {// 更新压线顶点坐标
                            pressLineSelfManager.VerticesWorld = this.LinePress.LinePressPtList.ToArray();
                        }     
                    }                  
                }
            }
            
            // SelfManager receives the pivot plus path depth and the vertex list, then Refresh
            // applies them. ptNumber follows the array length: 4 in 2D and 24 in 3D.
            SelfManager sManager = this.AttachObject.GetComponent<SelfManager>();
          
            sManager.LocalPos = this.PosOffset3M + new Vector3(0, 0, this.PathWay);
            sManager.Vertices4World = this.Vertices4World;
            sManager.ptNumber = this.Vertices4World.Length;
            sManager.Refresh();

            
        }
    }
}
