/*
 * Builds the mesh for an insect screen as a rectangle centred on the origin and sized from two
 * stored corner points. It is a flat quad, or a thin box of depth zLength in 3D show mode.
 * UpdateSize only stores rounded corners. ReCal rebuilds the vertex, triangle, UV and normal
 * arrays for the current show mode, assigns a new Mesh to the attached object's MeshFilter, and
 * passes the centre offset and vertex copies to its SelfManager. Call UpdateSize before ReCal for
 * a new size to show; with no attached object, ReCal only refreshes the arrays.
 */
using UnityEngine;
using Assets.Scripts.Interface;
using Assets.Scripts.UI;
using Assets.Scripts;

namespace Assets.Scripts.Comm
{
    public class FlyScreen : CCBase
    {
        /// <summary>
        /// Mesh-local vertex positions centred on the origin; the object itself is placed at
        /// PosOffset3M.
        /// </summary>
        private Vector3[] _vertices;
        public Vector3[] _vertices4World;
        /// <summary>
        /// Copies of the mesh vertices after CalVertices, replaced with screen-space points by
        /// ReCal when an object is attached.
        /// </summary>
        public Vector3[] _vertices4;
        private int[] _triangles;
        private Vector2[] _uvs;
        private Vector3[] _normals;

        /// <summary>
        /// Centre of the box along z, used by CalVertices3D; defaults to 0.
        /// </summary>
        protected float zPos;
        /// <summary>
        /// Full box depth; the faces sit at zPos plus or minus half of it, so 0.02 puts them at
        /// -0.01 and 0.01 when zPos is 0.
        /// </summary>
        protected float zLength = 0.02f;


        public FlyScreen(Vector2 _p1, Vector2 _p2)
        {
            this.TypeName = "FlyScreen";
            this.P1M = _p1;
            this.P2M = _p2;
            // Builds the arrays at once, so the getters return arrays before the first ReCal.
            CalVertices();
        }

        public Vector3[] Vertices
        {
            get
            {
                return this._vertices;
            }
        }

        public Vector3[] Vertices4World
        {
            get
            {
                return this._vertices4World;
            }
        }

        public Vector3[] Vertices4
        {
            get
            {
                return this._vertices4;

            }
        }

        public int[] Triangles
        {
            get
            {
                return this._triangles;
            }
        }

        public Vector2[] UVS
        {
            get
            {
                return this._uvs;
            }
        }

        public Vector3[] Normals
        {
            get
            {
                return this._normals;
            }
        }

        public override float WidthM
        {
            // Positive only when P1M is the left corner; HeightM likewise needs P1M to be the
            // lower one.
            get { return P2M.x - P1M.x; }
        }

        public override float HeightM
        {
            get { return P2M.y - P1M.y; }
        }

        public Vector2 PosOffset2M
        {
            get
            {
                // Midpoint of the two corners, used as the local position because the vertices are
                // centred on the origin; for (0,0) and (1.2,2.0) it is (0.6,1.0).
                return (this.P2M + this.P1M) *0.5f;
            }

        }


        public Vector2 PosOffset3M
        {
            get
            {
                return (Vector2)new Vector3(this.PosOffset2M.x, this.PosOffset2M.y,0f);
            }
        }

        /// <summary>
        /// 计算顶点坐标
        /// </summary>
        public void CalVertices()
        {
            // Any mode other than 3D falls back to the flat quad.
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)            // 2D
            {
                CalVertices2D();
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                CalVertices3D();
            }
            else
            {
                CalVertices2D();
            }
        }

        /// <summary>
        /// 2d方式，计算顶点坐标
        /// </summary>
        public void CalVertices2D()
        {
            this._vertices = new Vector3[4];
            this._vertices4 = new Vector3[4];
            this._vertices4World = new Vector3[4];
            this._normals = new Vector3[4];

            // Vertex order is bottom-left, top-left, bottom-right, top-right, so the quad is split
            // into triangles 0-1-2 and 3-2-1 along the 1-2 diagonal.
            this._triangles = new int[6] { 0, 1, 2, 3, 2, 1 };              // 三角形构成点索引

            // Rounded to one decimal through text, so the UVs equal the size and the texture
            // repeats once per unit; a width of 1.2499999 becomes 1.2, and 0.96 becomes 1.0.
            float _w = float.Parse((WidthM).ToString("#0.0"));                       // 防止浮点数计算精度问题
            float _h = float.Parse((HeightM).ToString("#0.0"));

            _uvs = new Vector2[4] { new Vector2(0f, 0f), new Vector2(0f, _h),
                                    new Vector2(_w, 0f), new Vector2(_w, _h) };

            // Positions use the unrounded size; only the UVs are rounded.
            float _w2 = WidthM * 0.5f;
            float _h2 = HeightM * 0.5f;

            this._vertices[0] = new Vector3(-_w2, -_h2);
            this._vertices[1] = new Vector3(-_w2, _h2);
            this._vertices[2] = new Vector3(_w2, -_h2);
            this._vertices[3] = new Vector3(_w2, _h2);

            // Both extra arrays start as plain copies of the local vertices.
            for (int i = 0; i < _vertices.Length; i++)
            {
                this._vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                this._vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z); 
            }

        }

        public float HalfZLength
        {
            get
            {
                return 0.5f * zLength;
            }
        }

        public float ZLength
        {
            get
            {
                return this.zLength;
            }
            set
            {
                this.zLength = value;
            }
        }

        /// <summary>
        /// 3d方式，计算顶点坐标
        /// </summary>
        public void CalVertices3D()
        {
            // Six faces of four vertices each: 24 vertices and 6 × 6 = 36 triangle indices.
            const int numTriangles = 36;
            const int numVertices = 24;

            this._vertices = new Vector3[numVertices];
            this._vertices4 = new Vector3[numVertices];
            this._vertices4World = new Vector3[numVertices];
            this._normals = new Vector3[numVertices];

            this._triangles = new int[numTriangles];

            int index = 0; int start = 0;

            // Each pass writes one face with the flat quad's pattern, offset by 4, so the second
            // face uses 4-5-6 and 7-6-5.
            while (index < numTriangles)
            {
                this._triangles[index] = start;
                this._triangles[index + 1] = start + 1;
                this._triangles[index + 2] = start + 2;
                this._triangles[index + 3] = start + 3;
                this._triangles[index + 4] = start + 2;
                this._triangles[index + 5] = start + 1;

                index += 6; start += 4;
            }
            _uvs = new Vector2[numVertices];

            float _w = float.Parse((WidthM).ToString("#0.0"));                                  // 防止浮点数计算精度问题
            float _h = float.Parse((HeightM).ToString("#0.0"));

            _uvs = new Vector2[numVertices];

            float _w2 = WidthM * 0.5f;
            float _h2 = HeightM * 0.5f;
            float _zLength = HalfZLength;

            // Vertices 0-3 are the back face at zPos minus half the depth and 4-7 the front face
            // at zPos plus half, each in the order the triangle pattern expects.
            this._vertices[0] = new Vector3(-_w2, -_h2, zPos - _zLength);
            this._vertices[1] = new Vector3(-_w2, _h2, zPos - _zLength);
            this._vertices[2] = new Vector3(_w2, -_h2, zPos - _zLength);
            this._vertices[3] = new Vector3(_w2, _h2, zPos - _zLength);

            this._vertices[4] = new Vector3(_w2, -_h2, zPos + _zLength);
            this._vertices[5] = new Vector3(_w2, _h2, zPos + _zLength);
            this._vertices[6] = new Vector3(-_w2, -_h2, zPos + _zLength);
            this._vertices[7] = new Vector3(-_w2, _h2, zPos + _zLength);

            // The side faces reuse corner positions in new slots, so each face has its own four
            // vertices: 8-11 left side, 12-15 right, 16-19 top, 20-23 bottom.
            this._vertices[8] = this._vertices[6];
            this._vertices[9] = this._vertices[7];
            this._vertices[10] = this._vertices[0];
            this._vertices[11] = this._vertices[1];
            this._vertices[12] = this._vertices[2];
            this._vertices[13] = this._vertices[3];
            this._vertices[14] = this._vertices[4];
            this._vertices[15] = this._vertices[5];
            this._vertices[16] = this._vertices[1];
            this._vertices[17] = this._vertices[7];
            this._vertices[18] = this._vertices[3];
            this._vertices[19] = this._vertices[5];
            this._vertices[20] = this._vertices[2];
            this._vertices[21] = this._vertices[4];
            this._vertices[22] = this._vertices[0];
            this._vertices[23] = this._vertices[6];

            for (int i = 0; i < _vertices.Length; i++)
            {
                // The Vector4 is converted back to Vector3, which drops the w component.
                this._vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                this._vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0); ;
            }

            // Back face normals point toward negative z and front face normals toward positive z.
            this._normals[0] = -Vector3.forward;
            this._normals[1] = -Vector3.forward;
            this._normals[2] = -Vector3.forward;
            this._normals[3] = -Vector3.forward;

            this._normals[4] = Vector3.forward;
            this._normals[5] = Vector3.forward;
            this._normals[6] = Vector3.forward;
            this._normals[7] = Vector3.forward;

            // Side faces point outward: left, right, top and bottom.
            for (int i = 8; i < 12; i++) this._normals[i] = Vector3.left;
            for (int i = 12; i < 16; i++) this._normals[i] = Vector3.right;
            for (int i = 16; i < 20; i++) this._normals[i] = Vector3.up;
            for (int i = 20; i < 24; i++) this._normals[i] = Vector3.down;

            //将uv填充到8个角度端点即可
            this._uvs[0] = new Vector2(0f, 0f);
            this._uvs[1] = new Vector2(0f, _h);
            this._uvs[2] = new Vector2(_w, 0f);
            this._uvs[3] = new Vector2(_w, _h);

            // Front vertex 4 sits on the right edge but takes u = 0, so the texture on the front
            // face runs mirrored in x against the back face.
            this._uvs[4] = new Vector2(0f, 0f);
            this._uvs[5] = new Vector2(0f, _h);
            this._uvs[6] = new Vector2(_w, 0f);
            this._uvs[7] = new Vector2(_w, _h);
        }

        /// <summary>
        /// 更新范围
        /// </summary>
        public void UpdateFlyScreen(Vector2 _p1, Vector2 _p2)
        {

            // Only the corners change here; the mesh keeps its old size until ReCal runs.
            this.P1M = VirtualCCHelper.RoundM(_p1);
            this.P2M = VirtualCCHelper.RoundM(_p2);
            
        }

        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            UpdateFlyScreen(_p1,_p2);
        }

        public override void ReCal()
        {
            // Arrays are rebuilt even without an attached object, so the getters stay current.
            CalVertices();

            if (this.AttachObject == null)
            {
                return;
            }
            MeshFilter meshFilter = this.AttachObject.GetComponent<MeshFilter>();

            //为模型赋值
            Mesh mesh = meshFilter.mesh;
            mesh.Clear();
            mesh.vertices = _vertices;
            mesh.triangles = _triangles;
            mesh.uv = _uvs;
            mesh.normals = _normals;
            meshFilter.mesh = mesh;

            //屏幕端点重新计算
            for (int i = 0; i < _vertices.Length; i++)
            {
                // Treats the local vertices as world points for Camera.main and stores their
                // screen positions in _vertices4, replacing the copies from CalVertices.
                this._vertices4[i] = Camera.main.WorldToScreenPoint(_vertices[i]);
            }

            SelfManager selfManager = this.AttachObject.GetComponent<SelfManager>();
            // SelfManager receives the centre offset, the local vertex copies and their count (4
            // or 24), and then its Refresh is called.
            selfManager.LocalPos = this.PosOffset3M;
            selfManager.Vertices4World = this.Vertices4World;
            selfManager.ptNumber = this.Vertices4World.Length;
            selfManager.Refresh();
           
        }

    }
}
