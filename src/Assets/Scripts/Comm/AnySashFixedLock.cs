/*
 * Builds a fixed-size window lock plate for a sash leaf and places it half a frame bar width
 * inside one vertical edge, chosen by the leaf's opening way. Cal produces the geometry; the
 * constructor runs it, and so does the start of every ReCal. Update merely replaces the corners,
 * so ReCal must follow to move the plate. When an object is attached, ReCal rebuilds its mesh and
 * collider and, in 3D mode, positions it on the leaf's -z face, the face opposite the one
 * AnySashDoorFixedLock uses.
 */
using UnityEngine;


namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 固定门锁
    /// </summary>
    public class AnySashFixedLock : GALSARENDrawBase
    {
        private LeafOpenWay leafOpenWay;
        private double zPos;
        //锁的初始位置，此位置为中心位置
        private Vector3d lockCenter = Vector3d.zero;
        /// <summary>
        /// Overwritten by the constructor; in 3D mode ReCal subtracts it from ZPos to put the plate
        /// on the leaf's -z face.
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
                // Adds the line offset to the leaf depth but leaves out halfZLength, so in 3D mode
                // this is not where ReCal places the attached object.
                return LockCenterWorld + new Vector3d(0d, 0d, zPos + VirtualSunHouseHelper.LineBarOffset);
            }
        }

        public AnySashFixedLock(Vector2d _p1m, Vector2d _p2m, FrameBase _frameBase, LeafOpenWay _leafOpenWay,double _zPos,double _halfZLength)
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
            // Only the midpoint's y is used, as the plate's height on the leaf.
            centerPt = 0.5f * (p1M + p2M);
            double width = 2d * (centerPt.x - p1M.x);
            double height = 2d * (centerPt.y - p1M.y);
            double halfWidht = width * 0.5f;
            double halfHeight = height * 0.5f;
            // The arrays are recreated on each call, and the quad is split into triangles (0,1,2)
            // and (3,0,2).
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

            // The plate is always 0.053 by 0.316 whatever the leaf size; the vertices are relative
            // to lockCenter.
            float lockWidth = 0.053F;
            float lockHeight = 0.316f;
            float halfLockWidth = 0.5f * lockWidth;
            float halfLockHeight = 0.5f * lockHeight;
            // Only the two push ways define the plate; for any other value the vertices keep their
            // default value and lockCenter keeps its previous position.
            if (leafOpenWay == LeafOpenWay.LeftPush)
            {
                uvs = new Vector2d[]
               {
                new Vector2d(1,0),
                new Vector2d(0,0),
                new Vector2d(0,1),
                new Vector2d(1,1)
               };
                // The centre is half the owning frame's leaf width left of the right edge, at
                // mid-height; corners (0,0) and (2,1) with LeafWidthM 0.06 give (1.97, 0.5).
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
                // The centre is half a leaf width right of the left edge, so the same corners give
                // (0.03, 0.5).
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
            // Cal runs first so the mesh uses the corners last given to Update.
            Cal();
            if (AttachObject != null)
            {
                MeshFilter meshFilter = AttachObject.GetComponent<MeshFilter>();
                // A fresh mesh replaces the filter's mesh and, when a MeshCollider exists, its
                // collision shape as well.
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

                // This local hides the field. The 2D depth is ZPos plus the line offset; the 3D
                // depth moves back by halfZLength, so ZPos 0.0225 with halfZLength 0.0225 gives 0
                // before the offset.
                double zPos = ZPos + VirtualSunHouseHelper.LineBarOffset;
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    zPos = ZPos - halfZLength + VirtualSunHouseHelper.LineBarOffset;
                }
                AttachObject.transform.position = LockCenterWorld + new Vector3d(0d, 0d, zPos);
            }
        }
        /// <summary>
        /// Stores the corners only; the plate moves on the next ReCal.
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m)
        {
            p1M = _p1m;
            p2M = _p2m;



        }
        #endregion
    }
}
