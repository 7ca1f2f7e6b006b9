/*
 * Builds the mesh for a straight strip between P1M and P2M whose axis comes from its
 * CornerBarPosition: Left and Right run along y, Up runs along x, and any other position gives
 * zero length. The strip is a centred quad in 2D mode or a 24-vertex box in 3D mode, chosen in
 * CalVertices. UpdateBar and UpdateSize only store new corners. ReCal then rebuilds the arrays,
 * picks the material for the mode, gives a new mesh to the attached MeshFilter and passes the
 * centre and vertices to SelfManager.
 */
using DG.Tweening;
using System;
using System.Linq;
using Assets.Scripts.Interface;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    public class CornerBar : CCBase
    {
        protected Vector3[] _vertices;
        protected int[] _triangles;
        protected Vector2[] _uvs; //2d的图集坐标
        protected Vector3[] _normals; //3d的法线
        /// <summary>
        /// Stored and exposed through CornerAngle; none of the geometry here reads it.
        /// </summary>
        private float _cornerAngle;
        protected float _barWidthM;//边缘线条的宽度
        /// <summary>
        /// Added to the bar width in the 2D layout. It starts at 0, only this class or a subclass
        /// can change it, and any value at or above FloatEpsilon makes CalVerticesValue skip
        /// writing the vertices.
        /// </summary>
        protected float _coverPlateWidthM;
        public CornerBarPosition _cornerBarPosition;//边缘线条的位置定位
        /// <summary>
        /// The 2D path sets both profile lengths to the full bar length; the public setters let
        /// callers replace them.
        /// </summary>
        protected float profileLengthLeft;//左侧线条原始的长度
        protected float profileLengthRight;//右侧线条原始的长度
        /// <summary>
        /// The 3D box is centred on zPos with depth zLength, so the default faces lie at z = -0.05
        /// and z = 0.05.
        /// </summary>
        protected float zPos = 0;
        protected float zLength = .1f;
        /// <summary>
        /// Vertices are computed only when the corners differ by more than FloatEpsilon on the axis
        /// tested: x for Left and Right, y for Up. Otherwise, and for any other position, the
        /// arrays stay null until CalVertices or ReCal runs.
        /// </summary>
        public CornerBar(Vector2 _p1, Vector2 _p2, CornerBarPosition cornerBarPosition, float barWidth, float cornerAngle)
        {
            TypeName = "CornerBar";
            P1M = _p1;
            P2M = _p2;
            _cornerAngle = cornerAngle;
            _cornerBarPosition = cornerBarPosition;
            _barWidthM = barWidth;
            _coverPlateWidthM = 0;//绘图时距离庄线绘图处的距离，庄线的宽度，只初始化，用的时候在内部根据需要自制，不要轻易调用
            if (IsVertical())
            {
                if (Math.Abs(_p1.x - _p2.x) > VirtualCCHelper.FloatEpsilon)
                    CalVertices();
            }
            else if (IsHorizontal())
            {
                if (Math.Abs(_p1.y - _p2.y) > VirtualCCHelper.FloatEpsilon)
                    CalVertices();
            }
        }

        public override Vector2 CenterPtM
        {
            get { return (P1M + P2M) * 0.5f; }
        }

        public float CornerBarWidthM
        {
            get { return _barWidthM; }
        }

        public float CornerBarCoverPlateWidthM
        {
            get { return _coverPlateWidthM; }
        }

        public Vector3 CenterPtM3
        {
            // Shifts the bar's centre 0.005 toward -z.
            get { return new Vector3(CenterPtM.x, CenterPtM.y, -.005f); }
        }

        /// <summary>
        /// This is the y extent in millimetres whatever the orientation, so a y span of 1.2 m gives
        /// 1200.
        /// </summary>
        public override float HeightMM
        {
            get { return 1000 * (P2M.y - P1M.y); }
        }

        public float LengthM
        {
            get { return GetBarlenghtM(); }
        }

        public float LengthMM
        {
            get { return GetBarlenghtM() * 1000; }
        }

        public float HalfLengthM
        {
            get { return GetBarlenghtM() * 0.5f; }
        }

        public float HalfLengthMM
        {
            get { return GetBarlenghtM() * 1000 * 0.5f; }
        }
        public Vector3[] Vertices
        {
            get { return _vertices; }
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
        public bool IsVertical()
        {
            if (_cornerBarPosition == CornerBarPosition.Left || _cornerBarPosition == CornerBarPosition.Right)
            {
                return true;
            }
            return false;
        }

        public bool IsHorizontal()
        {
            if (_cornerBarPosition == CornerBarPosition.Up)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the signed extent along the bar's axis: y for Left and Right, x for Up, 0
        /// otherwise. A Left bar with P1M (0,0) and P2M (0.05,1.2) gives 1.2.
        /// </summary>
        public float GetBarlenghtM()
        {
            if (IsVertical())
                return (P2M.y - P1M.y);
            else if (IsHorizontal())
                return (P2M.x - P1M.x);
            else
                return 0;
        }
        public void CalVertices()
        {
            // Any mode other than ThreeDMode uses the 2D quad.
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
        public virtual void CalVertices2D()
        {
            _vertices = new Vector3[4];
            _normals = new Vector3[4];
            // The triangles 0-1-2 and 3-2-1 share the edge between vertices 1 and 2, which
            // CalVerticesValue places on opposite corners.
            _triangles = new int[] { 0, 1, 2, 3, 2, 1 };
            //设置定额位置
            CalVerticesValue();
            #region 贴图uv

            // u runs from 0 to 1 across the width and v from 0 to the length in metres. For a
            // length of 1.2 the vertices get (0,0), (0,1.2), (1,0) and (1,1.2).
            if (IsVertical())
            {
                _uvs = new Vector2[]
                {
                    new Vector2(0, 0),
                    new Vector2(0, _vertices[1].y - _vertices[0].y),
                    new Vector2(1,_vertices[2].y - _vertices[0].y),
                    new Vector2(1,_vertices[3].y - _vertices[0].y)
                };
            }
            else if (IsHorizontal())
            {
                // Uses the same scheme turned for an Up bar: v is the x distance along the length,
                // and u is 1 on the lower edge and 0 on the upper. For any other position _uvs
                // keeps what it held before.
                _uvs = new Vector2[]
                {
                    new Vector2(1,0),
                    new Vector2(0,0),
                    new Vector2(1,_vertices[2].x-_vertices[0].x),
                    new Vector2(0,_vertices[3].x-_vertices[1].x)
                };
            }

            // The quad faces -z.
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;

            #endregion
        }

        /// <summary>
        /// Must run after _vertices holds four entries. hx is half of the bar width plus the cover
        /// plate, and hy is half the length. Width 0.04 and length 1.2 put a vertical bar's corners
        /// at x = ±0.02 and y = ±0.6; an Up bar swaps the axes.
        /// </summary>
        private void CalVerticesValue()
        {
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }
            float totalWidth = CornerBarWidthM + CornerBarCoverPlateWidthM;
            float hx = totalWidth * 0.5f;
            float hy = HalfLengthM;
            if (CornerBarCoverPlateWidthM < VirtualCCHelper.FloatEpsilon)
            {
                if (IsVertical())
                {
                    _vertices[0] = new Vector3(-hx, -hy);
                    _vertices[1] = new Vector3(-hx, hy);
                    _vertices[2] = new Vector3(hx, -hy);
                    _vertices[3] = new Vector3(hx, hy);
                    // Both profile lengths come out as the full bar length, 1.2 in the example, so
                    // ProfileLengthMax equals it too.
                    profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[1]);
                    profileLengthRight = Vector2.Distance(_vertices[2], _vertices[3]);
                }
                else if (IsHorizontal())
                {
                    _vertices[0] = new Vector3(-hy, -hx);
                    _vertices[1] = new Vector3(-hy, hx);
                    _vertices[2] = new Vector3(hy, -hx);
                    _vertices[3] = new Vector3(hy, hx);

                    // For an Up bar the long edges run along x, so the pairs 0-2 and 1-3 are
                    // measured instead.
                    profileLengthLeft = Vector2.Distance(_vertices[0], _vertices[2]);
                    profileLengthRight = Vector2.Distance(_vertices[1], _vertices[3]);
                }
            }
        }
        #region 3D墙体

        public float HalfZLength
        {
            get { return 0.5f * zLength; }
        }
        public float ZLength
        {
            get { return zLength; }
            set { zLength = value; }
        }
        public float ProfileLengthLeft
        {
            get { return profileLengthLeft; }
            set { profileLengthLeft = value; }
        }
        public float ProfileLengthRight
        {
            get { return profileLengthRight; }
            set { profileLengthRight = value; }
        }

        public float ProfileLengthMax
        {
            get { return Mathf.Max(profileLengthLeft, profileLengthRight); }
        }

        public float CornerAngle
        {
            get { return _cornerAngle; }
            set { _cornerAngle = value; }
        }
        /// <summary>
        /// Allocates 24 vertices as six faces of four so each face keeps its own normal. Triangles
        /// use the 2D quad's pattern shifted by 4 per face: face 1 gives 4,5,6 and 7,6,5, for 36
        /// indices in all.
        /// </summary>
        public virtual void CalVertices3D()
        {
            int verticesIndex = 6 * 6;
            _vertices = new Vector3[4 * 6];
            _normals = new Vector3[4 * 6];
            _triangles = new int[verticesIndex];
            for (int i = 0, j = 0; i < verticesIndex; i += 6, j += 4)
            {
                _triangles[i] = j;
                _triangles[i + 1] = j + 1;
                _triangles[i + 2] = j + 2;
                _triangles[i + 3] = j + 3;
                _triangles[i + 4] = j + 2;
                _triangles[i + 5] = j + 1;
            }
            //设置定宽度
            CalVerticesValue3D();
            //设置定额位置
            _uvs = new Vector2[4 * 6];
            for (int i = 0; i < _normals.Length; i += 4)
            {
                _normals[i] = _vertices[i];
            }
            // Sets the outward normal of each face in vertex order: back for the face at the lower
            // z, forward for the far one, then left, right, up and down for the side faces built
            // in CalVerticesValue3D.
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
        /// <summary>
        /// The box puts its width on x and its length on y, and an Up bar its length on x and its
        /// width on y, as the 2D quad does.
        /// </summary>
        private void CalVerticesValue3D()
        {
            // Guards against use before CalVertices3D allocates the array.
            if (_vertices == null)
            {
                throw new Exception("Bar未初始化，顶点数组异常");
            }
            // Only the bar width is used here; unlike the 2D path, the cover plate width is not
            // added. Width 0.04, length 1.2 and the default ZLength give a Left bar a box of ±0.02
            // by ±0.6 by ±0.05 around zPos.
            float cornerBarWidth = CornerBarWidthM;
            float hx = IsHorizontal() ? HalfLengthM : cornerBarWidth * 0.5f;
            float hy = IsHorizontal() ? cornerBarWidth * 0.5f : HalfLengthM;
            float hz = HalfZLength;
            //正面
            _vertices[0] = new Vector3(-hx, -hy, zPos - hz);
            _vertices[1] = new Vector3(-hx, hy, zPos - hz);
            _vertices[2] = new Vector3(hx, -hy, zPos - hz);
            _vertices[3] = new Vector3(hx, hy, zPos - hz);
            //背面
            _vertices[4] = new Vector3(hx, -hy, zPos + hz);
            _vertices[5] = new Vector3(hx, hy, zPos + hz);
            _vertices[6] = new Vector3(-hx, -hy, zPos + hz);
            _vertices[7] = new Vector3(-hx, hy, zPos + hz);
            //左面
            _vertices[8] = _vertices[6];
            _vertices[9] = _vertices[7];
            _vertices[10] = _vertices[0];
            _vertices[11] = _vertices[1];
            //右面
            _vertices[12] = _vertices[2];
            _vertices[13] = _vertices[3];
            _vertices[14] = _vertices[4];
            _vertices[15] = _vertices[5];
            //上面
            _vertices[16] = _vertices[1];
            _vertices[17] = _vertices[7];
            _vertices[18] = _vertices[3];
            _vertices[19] = _vertices[5];
            //下面
            _vertices[20] = _vertices[2];
            _vertices[21] = _vertices[4];
            _vertices[22] = _vertices[0];
            _vertices[23] = _vertices[6];
        }
        #endregion
        /// <summary>
        /// Changing the position can switch the bar between the y and x axis; nothing is rebuilt
        /// until ReCal.
        /// </summary>
        public virtual void UpdateBar(Vector2 _p1, Vector2 _p2, CornerBarPosition cornerBarPosition)
        {
            P1M = _p1;
            P2M = _p2;
            _cornerBarPosition = cornerBarPosition;
        }
        /// <summary>
        /// Keeps the current position and rebuilds nothing.
        /// </summary>
        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            P1M = _p1;
            P2M = _p2;
        }
        public override void ReCal()
        {
            // The arrays are rebuilt before the AttachObject check, so they track the corners even
            // when nothing is attached.
            CalVertices();
            if (AttachObject == null)
            {
                Debug.Log("FROM Bar:AttactObject is null    ");
                return;
            }
            // Loads the material from Resources on every call and leaves the current one if the
            // asset is missing; a MeshRenderer is expected on the object.
            MeshRenderer mr = AttachObject.GetComponent<MeshRenderer>();

            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
            {
                Material m = Resources.Load<Material>("Materials/Bar");
                if (m != null)
                {
                    mr.material = m;
                }
            }
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                Material m = Resources.Load<Material>("Materials/BarThree");
                if (m != null)
                {
                    mr.material = m;
                }
            }
            else
            {
                Material m = Resources.Load<Material>("Materials/Bar");
                if (m != null)
                {
                    mr.material = m;
                }
            }
            MeshFilter mf = AttachObject.GetComponent<MeshFilter>();

            // Assigns a fresh Mesh on each call, setting vertices before triangles so the indices
            // refer to existing vertices.
            Mesh mesh = new Mesh();
            mesh.vertices = _vertices;
            mesh.triangles = _triangles;
            mesh.uv = _uvs;
            mesh.normals = _normals;
            mf.mesh = mesh;
            // SelfManager receives the bar centre, the local vertex array and its count, which is
            // 4 in 2D and 24 in 3D, then refreshes.
            SelfManager selfManager = AttachObject.GetComponent<SelfManager>();
            selfManager.LocalPos = CenterPtM3;
            selfManager.Vertices4World = Vertices;
            selfManager.ptNumber = Vertices.Length;
            selfManager.Refresh();
        }
    }
}
