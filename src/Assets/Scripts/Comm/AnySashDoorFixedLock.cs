/*
 * Builds a flat, fixed-size lock plate for a door leaf and places it near one vertical edge of the
 * leaf at mid-height. For LeftPush the plate goes near the right edge, and for RigthPush near the
 * left edge. The constructor stores the leaf's two corners, the owning frame, the opening way and
 * the depth values, then runs Cal. Update only replaces the corners, so the owner must call ReCal
 * afterwards; ReCal reruns Cal and rebuilds the Unity mesh and collider of the attached object. In
 * 3D mode the plate sits on the leaf's +z face, the opposite face from AnySashFixedLock.
 */
using UnityEngine;


namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 门式固定锁
    /// </summary>
    public class AnySashDoorFixedLock : GALSARENDrawBase
    {
        private LeafOpenWay leafOpenWay;
        private double zPos;
        //锁的初始位置，此位置为中心位置
        private Vector3d lockCenter = Vector3d.zero;
        /// <summary>
        /// Default half depth. The constructor always overwrites it, and in 3D mode ReCal adds it
        /// to ZPos to move the plate from the leaf's mid-depth onto its face.
        /// </summary>
        private double halfZLength = 0.035D;
        /// <summary>
        /// 锁的中心位置
        /// </summary>
        public Vector3d LockCenterWorld
        {
            get { return lockCenter; }
            set { lockCenter = value; }
        }
        /// <summary>
        /// 绘制的中心点
        /// </summary>
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // This depth is the leaf depth minus the line offset only, without halfZLength, so
                // in 3D mode it differs from where ReCal puts the attached object.
                return LockCenterWorld + new Vector3d(0d, 0d, zPos - VirtualSunHouseHelper.LineBarOffset);
            }
        }

        public AnySashDoorFixedLock(Vector2d _p1m, Vector2d _p2m, FrameBase _frameBase, LeafOpenWay _leafOpenWay,double _zPos,double _halfZLength)
        {
            p1M = _p1m;
            p2M = _p2m;
            ownFrame = _frameBase;
            leafOpenWay = _leafOpenWay;
            zPos = _zPos;
            halfZLength = _halfZLength;
            Cal();
        }

        #region COMMON
        public LeafOpenWay LeafOpenWay
        {
            get
            {
                return leafOpenWay;
            }

            set
            {
                leafOpenWay = value;
            }
        }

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
        /// <summary>
        /// 计算
        /// </summary>
        public override void Cal()
        {
            // centerPt is the midpoint of the two corners; only its y is used, as the lock's
            // height on the leaf.
            centerPt = 0.5f * (p1M + p2M);
            double width = 2d * (centerPt.x - p1M.x);
            double height = 2d * (centerPt.y - p1M.y);
            double halfWidht = width * 0.5f;
            double halfHeight = height * 0.5f;
            // The arrays are recreated on every call, and the quad built from vertices 0 to 3 is
            // split into triangles (0,1,2) and (3,0,2).
            vertices = new Vector3d[4];
            normals = new Vector3d[4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0d, 0d, -1d);
            }
            //顶点索引
            triangles = new int[]
            {
                0,1,2,3,0,2
            };
            //图片设置，坐标系需要转换
            uvs = new Vector2d[]
            {
                new Vector2d(1,0),
                new Vector2d(0,0),
                new Vector2d(0,1),
                new Vector2d(1,1)
            };

            // The plate is always 0.053 by 0.316 whatever the leaf size, and its vertices are
            // relative to lockCenter, which ReCal uses as the object's position.
            float lockWidth = 0.053F;
            float lockHeight = 0.316f;
            float halfLockWidth = 0.5f * lockWidth;
            float halfLockHeight = 0.5f * lockHeight;
            // Only LeftPush and RigthPush set the vertices and lockCenter; for any other opening
            // way the four vertices keep their default value and lockCenter keeps whatever it held
            // before.
            if (leafOpenWay == LeafOpenWay.LeftPush)
            {
                uvs = new Vector2d[]
               {
                new Vector2d(1,0),
                new Vector2d(0,0),
                new Vector2d(0,1),
                new Vector2d(1,1)
               };
                // The centre is half the frame's leaf width inside the right edge, at mid-height;
                // corners (0,0) and (1,2) with LeafWidthM 0.05 give (0.975, 1.0).
                lockCenter = (new Vector2d(p2M.x, centerPt.y) - new Vector2d(ownFrame.LeafWidthM * 0.5D, 0));
                //左下角
                vertices[0] = new Vector3d(halfLockWidth, -halfLockHeight);
                //右下角
                vertices[1] = new Vector3d(-halfLockWidth, -halfLockHeight);
                //右上角
                vertices[2] = new Vector3d(-halfLockWidth, halfLockHeight);
                //左上角
                vertices[3] = new Vector3d(halfLockWidth, halfLockHeight);

            }
            else if (leafOpenWay == LeafOpenWay.RigthPush)
            {
                uvs = new Vector2d[]
                {
                new Vector2d(1,0),
                new Vector2d(0,0),
                new Vector2d(0,1),
                new Vector2d(1,1)
                };
                // The centre is half a leaf width inside the left edge, so the same corners give
                // (0.025, 1.0).
                lockCenter = (new Vector2d(p1M.x, centerPt.y) + new Vector2d(ownFrame.LeafWidthM * 0.5D, 0));
                //左下角
                vertices[0] = new Vector3d(halfLockWidth, -halfLockHeight);
                //右下角
                vertices[1] = new Vector3d(-halfLockWidth, -halfLockHeight);
                //右上角
                vertices[2] = new Vector3d(-halfLockWidth, halfLockHeight);
                //左上角
                vertices[3] = new Vector3d(halfLockWidth, halfLockHeight);
            }
        }
        /// <summary>
        /// 重计算
        /// </summary>
        public override void ReCal()
        {
            // Cal runs first so the mesh reflects the corners last passed to Update; without an
            // attached object only the data arrays are refreshed.
            Cal();
            if (AttachObject != null)
            {
                MeshFilter meshFilter = AttachObject.GetComponent<MeshFilter>();
                // A new Mesh is built on each call and is also given to the MeshCollider when one
                // exists, so the collision shape matches the drawn plate.
                Mesh mesh = new Mesh();
                mesh.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                mesh.triangles = triangles;
                mesh.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                mesh.normals = CCMathHelper.TransVectorDToVectorArray(normals);
                if (meshFilter.sharedMesh != null)
                {
                    Object.Destroy(meshFilter.sharedMesh);
                }
                meshFilter.mesh = mesh;

                MeshCollider mc = AttachObject.GetComponent<MeshCollider>();
                if (mc != null)
                {
                    mc.sharedMesh = mesh;
                }

                // This local hides the field. In 2D the plate sits at ZPos minus the line offset;
                // in 3D it moves by halfZLength to the +z face, so ZPos 0.0225 with halfZLength
                // 0.0225 gives 0.045 before the offset.
                double zPos = ZPos - VirtualSunHouseHelper.LineBarOffset;
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    zPos = ZPos + halfZLength - VirtualSunHouseHelper.LineBarOffset;
                }

                AttachObject.transform.position = LockCenterWorld + new Vector3d(0d, 0d, zPos);
            }
        }

        /// <summary>
        /// Stores the new corners only; nothing is recomputed until ReCal.
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m)
        {
            p1M = _p1m;
            p2M = _p2m;
        }
        #endregion
    }
}
