/*
 * Builds a small flat rectangle that marks one hinge of an opening leaf and places it on the frame
 * bar the leaf turns on. Cal finds the hole in the owning frame by guid and picks a bar from the
 * opening way. It then sets the quad's local vertices, UVs and normals and the hinge center. ReCal
 * reruns Cal and, when a scene object is attached, loads the result into a new Unity mesh and
 * moves the object. The constructor runs Cal at once, so the frame must already hold the hole when
 * the hinge is created.
 */
using System;
using System.Linq;
using Assets.Scripts.Comm;
using UnityEngine;
using DestMath;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意开启的闭窗合叶。
    /// </summary>
    public class AnyLeafHinge : GALSARENDrawBase
    {
        /// <summary>
        /// Chooses which bar of the hole carries the hinge and whether the quad stands upright or
        /// lies flat. A value changed through the property takes effect only at the next Cal or
        /// ReCal.
        /// </summary>
        private LeafOpenWay leafOpenWay;
        /// <summary>
        /// Guid of the hole that Cal searches for in ownFrame.HoleInfoGroup. It must match a hole,
        /// or Find returns null and reading PtList throws.
        /// </summary>
        protected string holeIndexGuid = string.Empty;
        // 几何中心：Hinge Geometry Center，同时是MeshObject组件的数据依据。
        private Vector3d hingeCenter = Vector3d.zero;
        /// <summary>
        /// Index 0 puts the hinge 75% of the way along its bar and any other value puts it at 25%,
        /// so two hinges on one bar sit at opposite quarters.
        /// </summary>
        private int hingeIndex;
        /// <summary>
        /// Depth of the leaf plane. ReCal adds LineBarOffset to it and, in 3D mode, also subtracts
        /// halfZLength.
        /// </summary>
        private double zPos;
        private double halfZLength = 0.04;
        /// <summary>
        /// Mesh made by the last ReCal, kept so the next ReCal can destroy it before building a
        /// replacement.
        /// </summary>
        private Mesh builtMesh;

        public AnyLeafHinge(string _holeIndexGuid, FrameBase _frameBase, LeafOpenWay _leafOpenWay, int _hingeIndex)
        {
            this.holeIndexGuid = _holeIndexGuid;
            this.ownFrame = _frameBase;
            leafOpenWay = _leafOpenWay;
            hingeIndex = _hingeIndex;

            typeName = GetType().Name;

            // Runs last because Cal reads the frame, the guid, the opening way and the hinge index
            // stored above.
            Cal();
        }
        public Vector3d HingeCenterWorld
        {
            get {
                return hingeCenter;
            }
            // A value set here is overwritten by the next Cal whenever the opening way matches one
            // of its branches.
            set { hingeCenter = value; }
        }
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Only LockHingsOffset is added here, so this z differs from the one ReCal gives
                // the attached object.
                return HingeCenterWorld + new Vector3d(0, 0, VirtualSunHouseHelper.LockHingsOffset);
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
        /// 计算数据。
        /// </summary>
        public override void Cal()
        {
            var hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            var ptList = hole.PtList;

            // Vertices are local to the hinge center and centred on the origin, because ReCal
            // moves the object to hingeCenter.
            vertices = new Vector3d[4];
            normals = new Vector3d[4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0d, 0d, -1d);
            }
            // The triangles 0-1-2 and 3-0-2 share the diagonal 0-2 and together cover the quad.
            triangles = new int[] {
                0,1,2,3,0,2
            };
            // 开启界面宽
            var ws = 0.03f;
            // 开启界面高
            var hs = 0.125f;
            // hsf_2 is half of ws (0.015) and hhf_2 is half of hs (0.0625).
            var hsf_2 = 0.5f * ws;
            var hhf_2 = 0.5f * hs;
            var hingePercentIndex = 0.75f;
            // Left-hinged ways use the left bar. If leafOpenWay matches no branch, the vertices
            // stay default and uvs and hingeCenter keep their earlier values.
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
                var bar = hole.LeftBar;
                // Takes the bar endpoint with the larger y, then the hole corner nearest to it, so
                // the hinge line runs between hole corners. If both endpoints share the same y,
                // P2M is chosen for both barUp and barDown, and the hinge collapses onto one
                // corner.
                var barUp = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y > bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barDown = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y < bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();

                // Example: with barDown (0,0) and barUp (0,2), index 0 gives (0,1.5) and any other
                // index gives (0,0.5).
                hingeCenter = barDown + (barUp - barDown) * (hingeIndex == 0 ? hingePercentIndex : 1 - hingePercentIndex);

                // Upright quad 0.03 wide and 0.125 tall. Its corners run bottom-right,
                // bottom-left, top-left, top-right to match the UV order above.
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
                // Right-hinged ways use the right bar, with the same corner search and upright
                // quad as the left case.
                var bar = hole.RightBar;
                var barUp = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y > bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barDown = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.y < bar.P2M.y ? bar.P1M : bar.P2M)).FirstOrDefault();

                hingeCenter = barDown + (barUp - barDown) * (hingeIndex == 0 ? hingePercentIndex : 1 - hingePercentIndex);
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
                // Bottom-hinged ways run along the bottom bar and take the hole corners nearest
                // its lower-x and higher-x endpoints.
                var bar = hole.BottomBar;
                var barLeft = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x < bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barRight = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x > bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();

                // Measured from the right corner. With barRight (2,0) and barLeft (0,0), index 0
                // gives (0.5,0) and other indices give (1.5,0).
                hingeCenter = barRight + (barLeft - barRight) * (hingeIndex == 0 ? hingePercentIndex : 1 - hingePercentIndex);

                // The quad lies flat here, 0.125 wide and 0.03 tall, because hhf_2 now goes on x
                // and hsf_2 on y.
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
                // Top-hinged ways repeat the bottom case on the top bar.
                var bar = hole.TopBar;
                var barLeft = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x < bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();
                var barRight = ptList.OrderBy(item => Vector3d.Distance(item, bar.P1M.x > bar.P2M.x ? bar.P1M : bar.P2M)).FirstOrDefault();

                hingeCenter = barRight + (barLeft - barRight) * (hingeIndex == 0 ? hingePercentIndex : 1 - hingePercentIndex);

                vertices[0] = new Vector3d(-hhf_2, -hsf_2);
                vertices[1] = new Vector3d(-hhf_2, hsf_2);
                vertices[2] = new Vector3d(hhf_2, hsf_2);
                vertices[3] = new Vector3d(hhf_2, -hsf_2);
            }
        }

        /// <summary>
        /// Recomputes through Cal and rebuilds the mesh and position only when an object is
        /// attached. That object must carry a MeshFilter, since mh is used without a check.
        /// </summary>
        public override void ReCal()
        {
            Cal();
            if (AttachObject != null)
            {
                MeshFilter mh = AttachObject.GetComponent<MeshFilter>();
                if (builtMesh != null)
                {
                    // Frees the mesh from the previous ReCal so that repeated rebuilds do not pile
                    // up mesh objects.
                    UnityEngine.Object.Destroy(builtMesh);
                }
                Mesh tmpMesh = new Mesh();
                builtMesh = tmpMesh;
                tmpMesh.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                tmpMesh.triangles = triangles;
                tmpMesh.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                tmpMesh.normals = CCMathHelper.TransVectorDToVectorArray(normals);
                mh.mesh = tmpMesh;
                MeshCollider mc = AttachObject.GetComponent<MeshCollider>();
                if (mc != null)
                {
                    // The collider, if present, gets the same mesh instance, so picking follows
                    // the drawn shape.
                    mc.sharedMesh = tmpMesh;
                }

                // 设置平移
                double z = this.zPos + VirtualSunHouseHelper.LineBarOffset;
                // 为3D时，设置为边缘处
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    // In 3D mode the hinge moves back by halfZLength to the leaf edge. For
                    // example, zPos 0.2 gives 0.16 plus LineBarOffset.
                    z = this.zPos - halfZLength + VirtualSunHouseHelper.LineBarOffset;
                }
                AttachObject.transform.position = HingeCenterWorld + new Vector3d(0, 0, z);
            }
        }
    }
}
