/*
 * Builds mesh data for a wall rectangle between P1M and P2M: a flat quad in 2D mode or a closed
 * box of thickness ZLength in 3D mode, centred on the origin and widened on any side whose attach
 * flag is set. The constructor computes this data once, and UpdateSize only stores rounded
 * corners. ReCal recomputes the data, loads it into the attached object's mesh, records the
 * vertices' screen positions, and passes the offset and vertices to a SelfManager or, lacking one,
 * sets the local position.
 */
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 房间
    /// </summary>
    public class Wall : CCBase
    {
        /// <summary>
        /// 面坐标
        /// </summary>
        private Vector3[] _vertices;

        /// <summary>
        ///  世界坐标系顶点
        /// </summary>
        public Vector3[] _vertices4World;
        #region 计算用点集

        /// <summary>
        /// Starts as a copy of the local vertices; ReCal overwrites it with screen-space points
        /// from the main camera.
        /// </summary>
        public Vector3[] _vertices4;

        #endregion
        /// <summary>
        /// 3角面
        /// </summary>
        private int[] _triangles;

        /// <summary>
        /// 多贴图uv坐标
        /// </summary>
        private Vector2[] _uvs;

        /// <summary>
        /// 法线朝向
        /// </summary>
        private Vector3[] _normals;

        /// <summary>
        /// The four attach flags are read only when vertices are computed, so changing one shows
        /// only after a ReCal.
        /// </summary>
        private bool upAttach = false;
        private bool downAttach = false;
        private bool leftAttach = false;
        private bool rightAttach = false;
        /// <summary>
        /// 墙体高度
        /// </summary>
        protected float zPos;

        /// <summary>
        /// 墙体厚度
        /// </summary>
        protected float zLength = 0.12f;

        /// <summary>
        /// Computes vertices for whichever mode is current at construction; no mesh is touched
        /// until ReCal.
        /// </summary>
        public Wall(Vector2 _p1, Vector2 _p2)
        {
            TypeName = "Wall";
            P1M = _p1;
            P2M = _p2;
            CalVertices();
        }

        public Vector3[] Vertices { get { return _vertices; } }

        public Vector3[] Vertices4World { get { return _vertices4World; } }

        public Vector3[] Vertices4 { get { return _vertices4; } }

        public int[] Triangles { get { return _triangles; } }

        public Vector2[] UVS { get { return _uvs; } }

        public Vector3[] Normals { get { return _normals; } }
        #region Getter

        public override float WidthM
        {
            get { return P2M.x - P1M.x; }
        }

        public override float HeightM
        {
            get { return P2M.y - P1M.y; }
        }

        /// <summary>
        /// 墙体偏移
        /// </summary>
        public Vector2 PosOffset2M
        {
            get { return (P2M + P1M) * 0.5f; }
        }

        /// <summary>
        /// 墙体偏移
        /// </summary>
        public Vector3 PosOffset3M
        {
            // The z of -0.002 sets the wall 2 mm toward -z from the plane z = 0.
            get { return new Vector3(PosOffset2M.x, PosOffset2M.y, -0.002f); }
        }

        public float HalfZLength
        {
            get { return 0.5f * zLength; }
        }

        public float ZLength { get { return zLength; } set { zLength = value; } }

        /// <summary>
        /// 是否有上铝材料(计算时要增加过料)
        /// </summary>
        public bool UpAttach
        {
            get { return upAttach; }
            set { upAttach = value; }
        }

        /// <summary>
        /// 是否有下铝材料
        /// </summary>
        public bool DownAttach
        {
            get { return downAttach; }
            set { downAttach = value; }
        }

        /// <summary>
        /// 是否有左铝材料
        /// </summary>
        public bool LeftAttach
        {
            get { return leftAttach; }
            set { leftAttach = value; }
        }

        /// <summary>
        /// 是否有右铝材料
        /// </summary>
        public bool RightAttach
        {
            get { return rightAttach; }
            set { rightAttach = value; }
        }

        #endregion

        /// <summary>
        /// The mode is read from global VirtualCCHelper state on every call, so a mode switch
        /// reaches a wall only at its next CalVertices; any value other than the two modes yields
        /// the 2D quad.
        /// </summary>
        public void CalVertices()
        {
            //测试功能,防止MainUIController未加载导致VirtualCCHelper.GALSARENShowMode未赋值出错
            if (VirtualCCHelper.GALSARENShowMode == ShowMode.TwoDMode)
                CalVertices2D();
            else if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                CalVertices3D();
            else
                CalVertices2D();
        }

        /// <summary>
        /// Quad corners in the order bottom-left, top-left, bottom-right, top-right, relative to
        /// the wall centre. Example: P1M (0,0), P2M (2,1), no flags: corners (-1,-0.5), (-1,0.5),
        /// (1,-0.5), (1,0.5).
        /// </summary>
        public void CalVertices2D()
        {
            _vertices = new Vector3[4];
            _vertices4 = new Vector3[4];
            _vertices4World = new Vector3[4];
            _normals = new Vector3[] { Vector3.back, Vector3.back, Vector3.back, Vector3.back };

            // Triangles 0-1-2 and 3-2-1 share the diagonal from 1 to 2 and together cover the
            // quad.
            _triangles = new int[] { 0, 1, 2, 3, 2, 1 };
            float halfW = WidthM * 0.5f;
            float halfH = HeightM * 0.5f;

            // A set flag extends that side by SunHouseSquareTubeWidthM, and the UVs below are
            // extended by the same amounts.
            var leftEtx = leftAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f;
            var rightEtx = rightAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f;
            var upEtx = upAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f;
            var downEtx = downAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f;
            _vertices[0] = new Vector3(-halfW - leftEtx, -halfH - downEtx);
            _vertices[1] = new Vector3(-halfW - leftEtx, halfH + upEtx);
            _vertices[2] = new Vector3(halfW + rightEtx, -halfH - downEtx);
            _vertices[3] = new Vector3(halfW + rightEtx, halfH + upEtx);

            for (int i = 0; i < _vertices.Length; i++)
            {
                _vertices4[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
                _vertices4World[i] = new Vector3(_vertices[i].x, _vertices[i].y, _vertices[i].z);
            }
            // UVs are the wall's own coordinates in metres rather than 0..1, so one UV unit spans
            // one metre; in the example above they run from (0,0) to (2,1).
            _uvs = new Vector2[4] {
            new Vector2(P1M.x-leftEtx,P1M.y-downEtx),

            new Vector2(P1M.x-leftEtx,P2M.y+upEtx),

            new Vector2(P2M.x+rightEtx,P1M.y-downEtx),

            new Vector2(P2M.x+rightEtx,P2M.y+upEtx),

        };
        }

        /// <summary>
        /// Six faces of four vertices each give 24 vertices and 36 triangle indices. Every side is
        /// pushed out 1 mm beyond the 2D extents. Z runs from zPos - HalfZLength to zPos +
        /// HalfZLength, which is ±0.06 m around zPos at the default thickness.
        /// </summary>
        public void CalVertices3D()
        {
            //创建24个点 四个侧面 1 一面 一面
            int ptNumberCount = 36;
            _vertices = new Vector3[ptNumberCount - 12];
            _vertices4 = new Vector3[ptNumberCount - 12];
            _vertices4World = new Vector3[ptNumberCount - 12];
            _normals = new Vector3[ptNumberCount - 12];

            _triangles = new int[ptNumberCount];
            // Each face j..j+3 gets triangles j,j+1,j+2 and j+3,j+2,j+1, the same pattern as the
            // 2D quad, so every face must list its corners in that order.
            for (int i = 0, j = 0; i < ptNumberCount; i += 6, j += 4)
            {
                _triangles[i] = j;
                _triangles[i + 1] = j + 1;
                _triangles[i + 2] = j + 2;
                _triangles[i + 3] = j + 3;
                _triangles[i + 4] = j + 2;
                _triangles[i + 5] = j + 1;
            }

            _uvs = new Vector2[24];

            float halfW = WidthM * 0.5f;
            float halfH = HeightM * 0.5f;
            float halfL = HalfZLength;

            var leftEtx = (leftAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f) + 0.001f;
            var rightEtx = (rightAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f) + 0.001f;
            var upEtx = (upAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f) + 0.001f;
            var downEtx = (downAttach ? VirtualCCHelper.SunHouseSquareTubeWidthM : 0f) + 0.001f;

            _vertices[0] = new Vector3(-halfW - leftEtx, -halfH - downEtx, zPos - halfL);
            _vertices[1] = new Vector3(-halfW - leftEtx, halfH + upEtx, zPos - halfL);
            _vertices[2] = new Vector3(halfW + rightEtx, -halfH - downEtx, zPos - halfL);
            _vertices[3] = new Vector3(halfW + rightEtx, halfH + upEtx, zPos - halfL);
            // The back face mirrors the front in x, listing right before left, so the same index
            // pattern faces +z.
            _vertices[4] = new Vector3(halfW + rightEtx, -halfH - downEtx, zPos + halfL);
            _vertices[5] = new Vector3(halfW + rightEtx, halfH + upEtx, zPos + halfL);
            _vertices[6] = new Vector3(-halfW - leftEtx, -halfH - downEtx, zPos + halfL);
            _vertices[7] = new Vector3(-halfW - leftEtx, halfH + upEtx, zPos + halfL);

            // Side, top and bottom faces reuse corner positions as separate vertices so each face
            // gets its own normal and UVs: 8-11 left, 12-15 right, 16-19 top, 20-23 bottom,
            // matching the normals set below.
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
                // Vector4 converts implicitly to Vector3, dropping w, so these are plain copies of
                // the vertices.
                _vertices4[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
                _vertices4World[i] = new Vector4(_vertices[i].x, _vertices[i].y, _vertices[i].z, 0);
            }
            _normals[0] = Vector3.back;
            _normals[1] = Vector3.back;
            _normals[2] = Vector3.back;
            _normals[3] = Vector3.back;
            _normals[4] = Vector3.forward;
            _normals[5] = Vector3.forward;
            _normals[6] = Vector3.forward;
            _normals[7] = Vector3.forward;

            // Front and back faces use the same metre-based UVs as the 2D quad, including the 1 mm
            // extension.
            _uvs[0] = new Vector2(P1M.x - leftEtx, P1M.y - downEtx);

            _uvs[1] = new Vector2(P1M.x - leftEtx, P2M.y + upEtx);

            _uvs[2] = new Vector2(P2M.x + rightEtx, P1M.y - downEtx);

            _uvs[3] = new Vector2(P2M.x + rightEtx, P2M.y + upEtx);

            _uvs[4] = new Vector2(P1M.x - leftEtx, P1M.y - downEtx);

            _uvs[5] = new Vector2(P1M.x - leftEtx, P2M.y + upEtx);

            _uvs[6] = new Vector2(P2M.x + rightEtx, P1M.y - downEtx);

            _uvs[7] = new Vector2(P2M.x + rightEtx, P2M.y + upEtx);

            for (int i = 8; i < 24; i++)
            {
                _normals[i] = i < 12 ? Vector3.left : i < 16 ? Vector3.right : i < 20 ? Vector3.up : Vector3.down;
                // Side faces map (z, y) and top and bottom faces map (x, z); adding PosOffset2M
                // turns the centred x and y back into wall coordinates, so they line up with the
                // front UVs.
                _uvs[i] = i < 16
                    ? new Vector2(_vertices[i].z, _vertices[i].y + PosOffset2M.y)
                    : new Vector2(_vertices[i].x + PosOffset2M.x, _vertices[i].z);
            }
        }

        public void UpdateFlyScreen(Vector2 _p1, Vector2 _p2)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        /// <summary>
        /// Only stores the rounded corners through UpdateFlyScreen; ReCal must follow to rebuild
        /// the vertices and mesh.
        /// </summary>
        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            UpdateFlyScreen(_p1, _p2);
        }

        #region ReCal

        public override void ReCal()
        {
            // Vertices are recomputed even without an attached object, so the arrays stay current
            // for anything reading them.
            CalVertices();
            //不跟关联系统联动的单独物体
            if (AttachObject == null) return;

            // The attached object must have a MeshFilter. Its own mesh instance is cleared and
            // refilled on every call.
            MeshFilter mf = AttachObject.GetComponent<MeshFilter>();

            Mesh me = mf.mesh;
            // Clearing first lets the vertex count change between 4 in 2D and 24 in 3D without old
            // triangles indexing past the new vertices; vertices are set before triangles for the
            // same reason.
            me.Clear();
            me.vertices = _vertices;
            me.triangles = _triangles;
            me.uv = _uvs;

            me.normals = _normals;
            mf.mesh = me;

            //紫外线使用
            for (int i = 0; i < _vertices.Length; i++)
            {
                // From here _vertices4 holds screen-space points from Camera.main instead of the
                // local copy made in CalVertices, so a main camera must exist. The vertices are
                // built around the origin, so the wall's offset places them in the world first.
                _vertices4[i] = Camera.main.WorldToScreenPoint(_vertices[i] + PosOffset3M);
            }

            // SelfManager receives the centred vertices from Vertices4World, with the offset in
            // LocalPos and ptNumber equal to the vertex count, 4 or 24; the transform is set
            // directly only when no SelfManager is present.
            SelfManager selfManager = AttachObject.GetComponent<SelfManager>();
            if (selfManager != null)
            {
                selfManager.LocalPos = PosOffset3M;
                selfManager.Vertices4World = Vertices4World;
                selfManager.ptNumber = Vertices4World.Length;
                selfManager.Refresh();
            }
            else
            {
                AttachObject.transform.localPosition = PosOffset3M;
            }

        }
        #endregion
    }
}
