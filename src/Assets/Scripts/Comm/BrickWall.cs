/*
 * Builds the mesh for a flat wall panel spanning the rectangle between the corner points P1M and
 * P2M. It is a single quad in 2D mode or a 24-vertex box in 3D mode, chosen by
 * VirtualCCHelper.GALSARENShowMode. The geometry is centred on the local origin. ReCal rebuilds
 * the arrays, hands them to the attached MeshFilter and moves the object to the rectangle's
 * midpoint through its SelfManager. UpdateWall and the ZLength setter only change stored values,
 * so ReCal must follow them before the mesh shows the change.
 */
using DG.Tweening;
using Assets.Scripts.Interface;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class BrickWall : CCBase
    {
        private Vector3[] _vertices; //垂面墙的顶点
        private Vector3[] _normals;  //3D的法向量
        /// <summary>
        /// Holds a copy of the local vertices made by each CalVertices call; ReCal does not touch
        /// it, so it stays in the mesh's local coordinates.
        /// </summary>
        public Vector3[] _vertices4World;
        /// <summary>
        /// Starts as the same copy of the local vertices; after ReCal with an attached object it
        /// holds each vertex projected to screen space by Camera.main.
        /// </summary>
        public Vector3[] _vertices4;
        private int[] _triangles;
        private Vector2[] _uvs;
        /// <summary>
        /// The 3D box is centred on zPos with depth zLength, so the default 0.1 puts its two large
        /// faces at z = -0.05 and z = 0.05.
        /// </summary>
        private float zPos = 0;
        private float zLength = .1f;
        /// <summary>
        /// The mesh this instance last created, kept so the next ReCal can destroy it while the
        /// filter still uses it.
        /// </summary>
        private Mesh _mesh;

        /// <summary>
        /// Stores the corners unrounded, unlike UpdateWall, and builds the vertex arrays at once in
        /// the current show mode; no mesh exists until ReCal runs with an AttachObject.
        /// </summary>
        public BrickWall(Vector2 _p1, Vector2 _p2)
        {
            TypeName = "BrickWall";
            P1M = _p1;
            P2M = _p2;
            CalVertices();
        }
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

        /// <summary>
        /// Signed: if P2M lies left of P1M the width is negative, which mirrors the quad's x
        /// coordinates; HeightM behaves the same way on y.
        /// </summary>
        public override float WidthM
        {
            get { return P2M.x - P1M.x; }
        }

        public override float HeightM
        {
            get { return P2M.y - P1M.y; }
        }

        /// <summary>
        /// Midpoint of the two corners, for example (1, 0.5) for P1M (0,0) and P2M (2,1); ReCal
        /// places the object there because the mesh itself is centred on the origin.
        /// </summary>
        public Vector2 PosOffset2M
        {
            get { return (P2M + P1M) * 0.5f; }
        }

        public Vector2 PosOffset3M
        {
            get { return (Vector2)new Vector3(PosOffset2M.x, PosOffset2M.y, 0); }
        }

        public void CalVertices()
        {
            // Any mode other than ThreeDMode falls back to the single quad.
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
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
        public void CalVertices2D()
        {
            _vertices = new Vector3[4];
            _normals = new Vector3[4];
            _vertices4 = new Vector3[4];
            _vertices4World = new Vector3[4];
            _triangles = new int[] { 0, 1, 2, 0, 2, 3 };
            // Width and height are rounded to one decimal through text, so 2.34 becomes "2.3" and
            // the UVs run from 0 to 2.3, one unit per metre. ToString and float.Parse both use the
            // current culture, so the round trip agrees.
            float fLength = float.Parse(WidthM.ToString("#0.0"));
            float fWidth = float.Parse(HeightM.ToString("#0.0"));
            // Each UV belongs to the vertex with the same index below: u grows with x and v with
            // y, so vertex 0 at the +x, -y corner gets (fLength, 0).
            _uvs = new Vector2[] { new Vector2(fLength, 0), new Vector2(0, 0), new Vector2(0, fWidth), new Vector2(fLength, fWidth) };
            float fx = WidthM * 0.5f;
            float fy = HeightM * 0.5f;
            float fz = 0.01f;
            // Builds a centred quad at z 0.01. For width 2 and height 1, fx = 1 and fy = 0.5 give
            // the corners (1,-0.5), (-1,-0.5), (-1,0.5) and (1,0.5). The triangles 0-1-2 and 0-2-3
            // share the diagonal from vertex 0 to vertex 2.
            _vertices[0] = new Vector3(fx, -fy, fz);
            _vertices[1] = new Vector3(-fx, -fy, fz);
            _vertices[2] = new Vector3(-fx, fy, fz);
            _vertices[3] = new Vector3(fx, fy, fz);
            // Each array gets its own Vector3 values, so later writes to _vertices4 in ReCal leave
            // _vertices and _vertices4World unchanged.
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }
        }

        #region 3D 墙体

        public float HalfZLength
        {
            get { return 0.5f * zLength; }
        }
        public float ZLength
        {
            get { return zLength; }
            set { zLength = value; }
        }

        /// <summary>
        /// Each of the six faces gets its own four vertices so it can carry its own normal; face k
        /// uses indices 4k to 4k+3.
        /// </summary>
        public void CalVertices3D()
        {
            _vertices = new Vector3[4 * 6];
            _normals = new Vector3[4 * 6];
            _vertices4 = new Vector3[4 * 6];
            _vertices4World = new Vector3[4 * 6];
            int verticesIndex = 6 * 6;
            _triangles = new int[verticesIndex];
            // Adds two triangles per face: base j gives (j, j+1, j+2) and (j+3, j+2, j+1), so the
            // second face gives 4,5,6 and 7,6,5. Six faces of six indices fill all 36 entries.
            for (int i = 0, j = 0; i < verticesIndex; i += 6, j += 4)
            {
                _triangles[i] = j;
                _triangles[i + 1] = j + 1;
                _triangles[i + 2] = j + 2;
                _triangles[i + 3] = j + 3;
                _triangles[i + 4] = j + 2;
                _triangles[i + 5] = j + 1;
            }
            float fLength = float.Parse(WidthM.ToString("#0.0"));
            float fWidth = float.Parse(HeightM.ToString("#0.0"));
            _uvs = new Vector2[6 * 4];

            float fx = WidthM * 0.5f;
            float fy = HeightM * 0.5f;
            float fz = 0.01f;
            // hZ is half the depth, 0.05 for the default ZLength. Vertices 0-3 lie at zPos - hZ
            // and 4-7 at zPos + hZ. The other faces reuse those eight positions: 8-11 at x = -fx,
            // 12-15 at x = +fx, 16-19 at y = +fy and 20-23 at y = -fy.
            float hZ = HalfZLength;
            //正面
            _vertices[0] = new Vector3(-fx, -fy, zPos - hZ);
            _vertices[1] = new Vector3(-fx, fy, zPos - hZ);
            _vertices[2] = new Vector3(fx, -fy, zPos - hZ);
            _vertices[3] = new Vector3(fx, fy, zPos - hZ);

            _vertices[4] = new Vector3(fx, -fy, zPos + hZ);
            _vertices[5] = new Vector3(fx, fy, zPos + hZ);
            _vertices[6] = new Vector3(-fx, -fy, zPos + hZ);
            _vertices[7] = new Vector3(-fx, fy, zPos + hZ);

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

            for (int i = 0; i < _vertices.Length; i++)
            {
                // Converting the Vector4 to Vector3 drops the zero w, so these copies match
                // _vertices exactly.
                _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                _vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            }
            // Normals point out of each face in vertex order: back (-z) for the face at the lower
            // z, forward for the far face, then left, right, up and down for the side faces.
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

            //uv

            _uvs[0] = new Vector2(0, 0);
            // Every face, including the thin side faces, gets the same layout: u from 0 to the
            // rounded width and v from 0 to the rounded height.
            _uvs[1] = new Vector2(0, fWidth);
            _uvs[2] = new Vector2(fLength, 0);
            _uvs[3] = new Vector2(fLength, fWidth);

            _uvs[4] = new Vector2(0, 0);
            _uvs[5] = new Vector2(0, fWidth);
            _uvs[6] = new Vector2(fLength, 0);
            _uvs[7] = new Vector2(fLength, fWidth);

            _uvs[8] = new Vector2(0, 0);
            _uvs[9] = new Vector2(0, fWidth);
            _uvs[10] = new Vector2(fLength, 0);
            _uvs[11] = new Vector2(fLength, fWidth);

            _uvs[12] = new Vector2(0, 0);
            _uvs[13] = new Vector2(0, fWidth);
            _uvs[14] = new Vector2(fLength, 0);
            _uvs[15] = new Vector2(fLength, fWidth);

            _uvs[16] = new Vector2(0, 0);
            _uvs[17] = new Vector2(0, fWidth);
            _uvs[18] = new Vector2(fLength, 0);
            _uvs[19] = new Vector2(fLength, fWidth);

            _uvs[20] = new Vector2(0, 0);
            _uvs[21] = new Vector2(0, fWidth);
            _uvs[22] = new Vector2(fLength, 0);
            _uvs[23] = new Vector2(fLength, fWidth);
        }

        #endregion

        /// <summary>
        /// Rounds through VirtualCCHelper.RoundM and only stores the result; call ReCal afterwards
        /// to rebuild the arrays and the mesh.
        /// </summary>
        public void UpdateWall(Vector2 _p1, Vector2 _p2)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        /// <summary>
        /// The arrays are recomputed first, so they follow the current corners even when no object
        /// is attached and the method returns early.
        /// </summary>
        public override void ReCal()
        {
            CalVertices();
            if (AttachObject == null)
            {
                return;
            }
            MeshFilter mf = AttachObject.GetComponent<MeshFilter>();
            // The previous mesh is destroyed only while the filter still uses it, so repeated
            // rebuilds free the old mesh and leave any mesh swapped in elsewhere alone.
            if (_mesh != null && mf.sharedMesh == _mesh)
            {
                UnityEngine.Object.Destroy(_mesh);
            }
            Mesh mesh = new Mesh();
            _mesh = mesh;
            // Vertices are set before triangles so every index already refers to an existing
            // vertex when Unity checks the triangle list.
            mesh.vertices = _vertices;
            mesh.triangles = _triangles;
            mesh.uv = _uvs;
            mesh.normals = _normals;

            mf.mesh = mesh;

            // Overwrites _vertices4 with the Camera.main screen positions of the local vertices;
            // _vertices4World keeps the local copy.
            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = Camera.main.WorldToScreenPoint(_vertices[i]);
            }

            // Expects a SelfManager and a MeshFilter on the AttachObject; the object is moved to
            // the corner midpoint because the mesh is centred on the origin.
            SelfManager selfManager = AttachObject.GetComponent<SelfManager>();
            selfManager.LocalPos = PosOffset3M;
            selfManager.RefreshTransform();
        }
    }
}
