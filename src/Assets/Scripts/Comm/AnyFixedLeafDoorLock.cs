/*
 * Builds the handle on a leaf as a small rectangle centered on its own origin and works out where
 * that rectangle sits on the leaf. Cal takes the leaf's outer corners and the open way, sizes the
 * rectangle from fixed metre dimensions, and places lockCenter on the side opposite the hinges,
 * half a frame leaf width in from that edge. ReCal reruns Cal and, when a scene object is
 * attached, replaces its mesh and collider mesh. It then moves the object to lockCenter at a depth
 * set by zPos and the show mode. Update only stores new corners, so ReCal must follow it.
 */
using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意形状扇把手类
    /// </summary>
    public class AnyFixedLeafDoorLock : GALSARENDrawBase
    {
        /// <summary>
        /// Set at construction; it decides which vertical edge the handle is placed on.
        /// </summary>
        LeafOpenWay leafOpenWay;

        /// <summary>
        /// 把手的绘制位置
        /// </summary>
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // This reports the handle a fixed LockHingsOffset in front of lockCenter. ReCal
                // places the attached object using zPos instead.
                return LockCenterWorld + new Vector3d(0f, 0f, -VirtualSunHouseHelper.LockHingsOffset);
            }
        }

        Vector3d lockCenter = Vector3d.zero;
       
        /// <summary>
        /// 窗，门扇把手，锁的实际捕获中心
        /// </summary>
        public Vector3d LockCenterWorld
        {
            get
            {
                return lockCenter;
            }

            set
            {
                lockCenter = value;
            }
        }

        /// <summary>
        /// 扇的开启方式
        /// </summary>
       public LeafOpenWay LeafOpenWay { get => leafOpenWay; set => leafOpenWay = value; }

        private double zPos = 0;
        private double halfZLength = 0.04f;
        private Mesh builtMesh;

        /// <summary>
        /// 把手中心坐标的Z坐标值
        /// </summary>
        public double ZPos
        {
            get
            {
                return zPos;
            }

            set
            {
                zPos = value;
            }
        }

        public AnyFixedLeafDoorLock(Vector2d _p1m, Vector2d _p2m, FrameBase _frameBase
            ,LeafOpenWay _leafOpenWay)
        {
            p1M = _p1m;
            p2M = _p2m;
            ownFrame = _frameBase;
            leafOpenWay = _leafOpenWay;
            Cal();
        }

        public override void Cal()
        {
            centerPt = 0.5F * (p1M + p2M);
            double lengthX = 2F * (centerPt.x - p1M.x);
            double lengthY = 2F * (centerPt.y - p1M.y);

            double halfX = lengthX * 0.5F;
            double halfY = lengthY * 0.5F;

            vertices = new Vector3d[4];
            normals = new Vector3d[4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0d, 0d, -1d);
            }
            triangles = new int[]{0,1, 2, 3, 0,2};

            // Each corner is mapped to a full 0..1 texture corner, so the image stretches over the
            // whole rectangle.
            uvs = new Vector2d[] { new Vector2d(1F, 0f), new Vector2d(0F, 0f), new Vector2d(0f, 1F), new Vector2d(1f, 1F) };

            // The x half-size comes from lockHeight and the y half-size from lockWidth, so the
            // rectangle is 0.053 m across and 0.316 m tall.
            float lockHeight = 53.00f/1000f;//单位（M）
            float lockWidth = 316.00f/ 1000f;//单位（M）

            float halfX1 = 0.5f * lockHeight;
            float halfY1 = 0.5f * lockWidth;

            // Left open ways put the handle at the p2 edge, the side opposite hinges that sit at
            // p1. Example: p1 (0,0), p2 (1,1.5) and LeafWidthM 0.05 give lockCenter (0.975,0.75).
            // For any other open way the vertices stay zero and lockCenter keeps its previous
            // value.
            if (leafOpenWay == LeafOpenWay.InwardLeft || leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                uvs = new Vector2d[] { new Vector2d(1F, 0f), new Vector2d(0F, 0f), new Vector2d(0f, 1F), new Vector2d(1f, 1F) };
                lockCenter = new Vector2d(p2M.x, centerPt.y) - new Vector2d(ownFrame.LeafWidthM*0.5f,0f);

                vertices[0] = new Vector3d(halfX1, -halfY1);
                vertices[1] = new Vector3d(-halfX1, -halfY1);
                vertices[2] = new Vector3d(-halfX1, halfY1);
                vertices[3] = new Vector3d(halfX1, halfY1);

            }
            else if (leafOpenWay == LeafOpenWay.InwardRight || leafOpenWay == LeafOpenWay.OutwardRight)
            {
                uvs = new Vector2d[] { new Vector2d(1F, 0f), new Vector2d(0F, 0f), new Vector2d(0f, 1F), new Vector2d(1f, 1F) };
                // Right open ways mirror this, placing the handle half a leaf width inside the p1
                // edge.
                lockCenter = new Vector2d(p1M.x, centerPt.y) + new Vector2d(ownFrame.LeafWidthM * 0.5f, 0f);

                vertices[0] = new Vector3d(halfX1, -halfY1);
                vertices[1] = new Vector3d(-halfX1, -halfY1);
                vertices[2] = new Vector3d(-halfX1, halfY1);
                vertices[3] = new Vector3d(halfX1, halfY1);

            }
        }

        public override void ReCal()
        {
            Cal();

            if (AttachObject != null)
            {
                MeshFilter attachOutline=AttachObject.GetComponent<MeshFilter>();
                // A new mesh is built on every call and assigned to both the filter and the
                // collider, so clicks hit the current shape.
                if (builtMesh != null)
                    UnityEngine.Object.Destroy(builtMesh);
                Mesh mesh = new Mesh();
                builtMesh = mesh;
                mesh.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                mesh.triangles = triangles;
                mesh.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                mesh.normals = CCMathHelper.TransVectorDToVectorArray(normals);
                attachOutline.mesh = mesh;

                MeshCollider meshCollider = AttachObject.GetComponent<MeshCollider>();
                if (meshCollider != null)
                    meshCollider.sharedMesh = mesh;

                // In 3D mode the handle is pushed a further halfZLength (0.04) along z so that it
                // sits out from the leaf surface.
                var lockZ = zPos - VirtualSunHouseHelper.LineBarOffset;
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    lockZ = zPos + halfZLength - VirtualSunHouseHelper.LineBarOffset;
                }
                AttachObject.transform.position = LockCenterWorld + new Vector3d(0f, 0f, lockZ);
            }
        }

        /// <summary>
        /// 重新计算顶点的更新信息
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m )
        {
            // Only stores the corners; lockCenter and the vertices change on the next Cal, which
            // ReCal runs.
            this.p1M = _p1m;
            this.p2M = _p2m;
        }
    }
}
