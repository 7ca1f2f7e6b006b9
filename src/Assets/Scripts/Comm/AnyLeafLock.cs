/*
 * Builds a flat rectangle that marks the lock of an opening leaf and places it on the side
 * opposite the hinges. Cal finds the hole by guid and takes the bar facing the hinge side for the
 * opening way. It puts the lock center half a leaf width inward from that bar's midpoint and fills
 * the quad's vertices, UVs and normals. ReCal reruns Cal and, when an object is attached, swaps in
 * a new mesh and moves the object. The constructor calls Cal, so the hole must already exist in
 * the frame.
 */
using System;
using System.Linq;
using Assets.Scripts.Comm;
using UnityEngine;
using DestMath;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意开启的-锁
    /// </summary>
    public class AnyLeafLock : GALSARENDrawBase
    {
        /// <summary>
        /// Decides which bar the lock sits by and in which direction it is shifted. A new value
        /// applies at the next Cal or ReCal.
        /// </summary>
        private LeafOpenWay leafOpenWay;
        /// <summary>
        /// Must match a hole in ownFrame.HoleInfoGroup, or Cal gets null and throws when it reads
        /// PtList.
        /// </summary>
        protected string holeIndexGuid = string.Empty;
        private Vector3d lockCenter = Vector3d.zero;
        private double zPos;
        /// <summary>
        /// Subtracted from zPos in 3D mode so that the lock sits at the leaf edge.
        /// </summary>
        private double halfZLength = 0.04;

        public AnyLeafLock(string _holeIndexGuid, FrameBase _frameBase, LeafOpenWay _leafOpenWay)
        {
            this.holeIndexGuid = _holeIndexGuid;
            this.ownFrame = _frameBase;
            leafOpenWay = _leafOpenWay;

            typeName = GetType().Name;

            // Runs last because Cal reads the frame, the guid and the opening way stored above.
            Cal();
        }
        public Vector3d LockCenterWorld
        {
            get
            {
                return lockCenter;
            }
            // A value set here is replaced by the next Cal whenever the opening way matches a
            // branch.
            set { lockCenter = value; }
        }
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Only LockHingsOffset is added, unlike the z that ReCal uses for the object
                // position.
                return LockCenterWorld + new Vector3d(0, 0, VirtualSunHouseHelper.LockHingsOffset);
            }
        }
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
        /// <summary>
        /// 计算数据。
        /// </summary>
        public override void Cal()
        {
            var hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            var ptList = hole.PtList;

            // Local vertices centred on the origin. ReCal places the object at lockCenter.
            vertices = new Vector3d[4];
            normals = new Vector3d[4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0d, 0d, -1d);
            }
            // Two triangles that share the diagonal 0-2 cover the quad.
            triangles = new int[] {
                0,1,2,3,0,2
            };
            // Default UVs, which stay in place when leafOpenWay matches no branch. The left and
            // right branches assign the same values again.
            uvs = new Vector2d[] {
                   new Vector2d(1,0),
                    new Vector2d(0,0),
                    new Vector2d(0,1),
                    new Vector2d(1,1)
                };
            // 开启界面宽
            var ws = 0.053f;
            // 开启界面高
            var hs = 0.316f;
            // Half width 0.0265 and half height 0.158, so the lock quad is larger than a hinge
            // quad.
            var hsf_2 = 0.5f * ws;
            var hhf_2 = 0.5f * hs;

            // Left-hinged ways put the lock by the right bar, across from the hinges. With no
            // matching branch, the vertices stay default and lockCenter keeps its earlier value.
            if (leafOpenWay == LeafOpenWay.InwardLeft ||
                leafOpenWay == LeafOpenWay.OutwardLeft ||
                leafOpenWay == LeafOpenWay.InwardLeftDown ||
                leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                uvs = new Vector2d[] {
                    new Vector2d(1,0),
                    new Vector2d(0,0),
                    new Vector2d(0,1),
                    new Vector2d(1,1)
                };
                var bar = hole.RightBar;
                // Finds the hole corners nearest the bar's higher and lower endpoints. If both
                // endpoints share the same y, both searches use P2M.
                var barUp = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y > bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barDown = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y < bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();

                // The midpoint of the right side is moved left by half the leaf width. Corners
                // (2,0) and (2,1.5) with LeafWidthM 0.08 give (1.96,0.75).
                lockCenter = (barUp + barDown) * 0.5 - new Vector2d(ownFrame.LeafWidthM * 0.5, 0);
                vertices[0] = new Vector3d(hsf_2, -hhf_2);
                vertices[1] = new Vector3d(-hsf_2, -hhf_2);
                vertices[2] = new Vector3d(-hsf_2, hhf_2);
                vertices[3] = new Vector3d(hsf_2, hhf_2);
            }
            else if (leafOpenWay == LeafOpenWay.InwardRight ||
                leafOpenWay == LeafOpenWay.OutwardRight ||
                leafOpenWay == LeafOpenWay.InwardRightDown ||
                leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                uvs = new Vector2d[] {
                    new Vector2d(1,0),
                    new Vector2d(0,0),
                    new Vector2d(0,1),
                    new Vector2d(1,1)
                };
                // Right-hinged ways use the left bar and shift the lock right by half the leaf
                // width.
                var bar = hole.LeftBar;
                var barUp = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y > bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barDown = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y < bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();

                lockCenter = (barUp + barDown) * 0.5 + new Vector2d(ownFrame.LeafWidthM * 0.5, 0);

                vertices[0] = new Vector3d(hsf_2, -hhf_2);
                vertices[1] = new Vector3d(-hsf_2, -hhf_2);
                vertices[2] = new Vector3d(-hsf_2, hhf_2);
                vertices[3] = new Vector3d(hsf_2, hhf_2);
            }
            else if (leafOpenWay == LeafOpenWay.InwardDown ||
                leafOpenWay == LeafOpenWay.OutwardDown)
            {
                uvs = new Vector2d[] {
                    new Vector2d(0,1),
                    new Vector2d(1,1),
                    new Vector2d(1,0),
                    new Vector2d(0,0)
                };
                // Down-opening ways place the lock by the top bar, using the corners nearest its
                // lower-x and higher-x endpoints.
                var bar = hole.TopBar;
                var barLeft = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x < bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barRight = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x > bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();

                // 求锁下方的中点
                lockCenter = (barLeft + barRight) * 0.5 - new Vector2d(0, ownFrame.LeafWidthM * 0.5);

                // Flat quad, 0.316 wide and 0.053 tall, because the half sizes swap axes for
                // horizontal bars.
                vertices[0] = new Vector3d(-hhf_2, -hsf_2);
                vertices[1] = new Vector3d(-hhf_2, hsf_2);
                vertices[2] = new Vector3d(hhf_2, hsf_2);
                vertices[3] = new Vector3d(hhf_2, -hsf_2);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardUp ||
                leafOpenWay == LeafOpenWay.InwardUp)
            {
                uvs = new Vector2d[] {
                    new Vector2d(0,1),
                    new Vector2d(1,1),
                    new Vector2d(1,0),
                    new Vector2d(0,0)
                };
                // Up-opening ways use the bottom bar and shift the lock up by half the leaf width.
                var bar = hole.BottomBar;
                var barLeft = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x < bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barRight = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x > bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();

                lockCenter = (barLeft + barRight) * 0.5 + new Vector2d(0, ownFrame.LeafWidthM * 0.5);

                vertices[0] = new Vector3d(-hhf_2, -hsf_2);
                vertices[1] = new Vector3d(-hhf_2, hsf_2);
                vertices[2] = new Vector3d(hhf_2, hsf_2);
                vertices[3] = new Vector3d(hhf_2, -hsf_2);
            }

        }

        /// <summary>
        /// Recomputes through Cal and touches the scene only when an object is attached. That
        /// object must carry a MeshFilter.
        /// </summary>
        public override void ReCal()
        {
            Cal();
            if (AttachObject != null)
            {
                MeshFilter mh = AttachObject.GetComponent<MeshFilter>();
                // The current mesh is read before it is replaced and destroyed afterwards, but
                // only when it is not the new one.
                Mesh oldMesh = mh.sharedMesh;
                Mesh tmpMesh = new Mesh();
                tmpMesh.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                tmpMesh.triangles = triangles;
                tmpMesh.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                tmpMesh.normals = CCMathHelper.TransVectorDToVectorArray(normals);
                mh.mesh = tmpMesh;
                if (oldMesh != null && oldMesh != tmpMesh)
                {
                    UnityEngine.Object.Destroy(oldMesh);
                }
                MeshCollider mc = AttachObject.GetComponent<MeshCollider>();
                if (mc != null)
                {
                    // The collider, if present, shares the new mesh so that picking matches the
                    // drawn shape.
                    mc.sharedMesh = tmpMesh;
                }

                // 设置平移
                double z = this.zPos + VirtualSunHouseHelper.LineBarOffset;
                // 为3D时，设置为边缘处
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    // In 3D mode, zPos 0.2 gives 0.16 plus LineBarOffset, which puts the lock at
                    // the leaf edge.
                    z = this.zPos - halfZLength + VirtualSunHouseHelper.LineBarOffset;
                }
                AttachObject.transform.position = LockCenterWorld + new Vector3d(0, 0, z);
            }
        }
    }
}
