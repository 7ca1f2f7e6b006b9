/*
 * Computes a flat rectangular door-lock mark for one frame hole and, when a scene object is
 * attached, writes it into that object's mesh and places the object. Cal finds the hole by GUID,
 * uses the open way to pick the hole bar the lock sits by, centres the lock halfway along that bar
 * moved half a leaf width into the sash, and builds a quad in local coordinates around that
 * centre. ReCal runs Cal again and copies the quad into a new Unity Mesh. The open way is set from
 * outside, so it must be updated before ReCal for a change to appear.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 门锁
    /// </summary>
    public class AnyLeafDoorLock : GALSARENDrawBase
    {
        protected string holeIndexGuid = string.Empty;

        //窗户开启方式
        private LeafOpenWay leafOpenWay;

        private Vector3d lockCenter = Vector3d.zero;

        //Z轴方向深度的一半
        private double halfZLength = 0.04;

        //所在平面Z轴坐标位置
        private double zPos = 0.0f;

        public AnyLeafDoorLock(string _holeIndexGuid, FrameBase _frameBase, LeafOpenWay _leafOpenWay)
        {
            holeIndexGuid = _holeIndexGuid;
            ownFrame = _frameBase;
            leafOpenWay = _leafOpenWay;
            typeName = this.GetType().Name;
            Cal();
        }

        /// <summary>
        /// 锁的世界坐标
        /// </summary>
        public Vector3d LockCenterWorld
        {
            get { return lockCenter; }
            set
            {
                lockCenter = value;
            }
        }
        public override Vector3d DrawCenterPt3
        {
            // Pulls the centre back along z by LockHingsOffset; ReCal places the object with its
            // own z offset instead.
            get { return LockCenterWorld + new Vector3d(0, 0, -VirtualSunHouseHelper.LockHingsOffset); }
        }


        /// <summary>
        /// 窗户开启方式
        /// </summary>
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
        /// Base depth that ReCal uses when placing the object; Cal does not read it.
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

        /// <summary>
        /// 绘制数据
        /// </summary>
        public override void Cal()
        {
            //墙面洞口信息
            var hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);

            //孔洞点列表
            var pt = hole.PtList;

            //按需绘制锁

            Vector2d leftDown = VirtualSunHouseHelper.GetHoleLeftDown(pt);
            Vector3d leftDownOffset = leftDown;
            Vector2d lenWi = VirtualSunHouseHelper.GetHoleCenter(pt);

            double sx = 2.0f * (lenWi.x - leftDown.x);
            double sy = 2.0f * (lenWi.y - leftDown.y);

            double sxHalf = sx * 0.5f;
            double syHalf = sy * 0.5f;

            vertices = new Vector3d[4];
            normals = new Vector3d[4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0d, 0d, -1d);
            }
            // Two triangles that share the 0–2 diagonal cover the quad.
            triangles = new int[] { 0, 1, 2, 3, 0, 2 };
            uvs = new Vector2d[]{
                        new Vector2d(1,0),
                        new Vector2d(0,0),
                        new Vector2d(0,1),
                        new Vector2d(1,1)
            };

            // Lock mark size in metres, 0.053 wide and 0.316 tall; the horizontal cases swap the
            // two.
            float xLen = 0.053f;
            float yLen = 0.316f;

            float xHalf = 0.5f * xLen;
            float yHalf = 0.5f * yLen;

            var leftBar = hole.LeftBar;
            var rightBar = hole.RightBar;

            // Left-opening ways put the lock by the right bar, right-opening ways by the left bar,
            // down ways by the top bar and up ways by the bottom bar. For None or any other way no
            // branch runs: the vertices keep their zero default, which gives an empty quad, and
            // lockCenter keeps its last value.
            if (leafOpenWay == LeafOpenWay.InwardLeft || leafOpenWay == LeafOpenWay.OutwardLeft || leafOpenWay == LeafOpenWay.InwardLeftDown || leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                uvs = new Vector2d[]{
                                    new Vector2d(1,0),
                                    new Vector2d(0,0),
                                    new Vector2d(0,1),
                                    new Vector2d(1,1)
                 };
                var targetBar = hole.RightBar;

                // The two picks are the hole points nearest each end of the bar; only their
                // midpoint is used, so their order does not matter.
                Vector2d downPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.y > targetBar.P2M.y ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();
                Vector2d upPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.y < targetBar.P2M.y ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();

                // Moving half a leaf width left puts the lock just inside the sash's right edge,
                // e.g. a right bar from (2,0) to (2,2) with a leaf width of 0.06 m gives (1.97,
                // 1).
                lockCenter = 0.5f * (downPt + upPt) - new Vector2d(ownFrame.LeafWidthM * 0.5, 0);

                vertices[0] = new Vector3d(xHalf, -yHalf);
                vertices[1] = new Vector3d(-xHalf, -yHalf);
                vertices[2] = new Vector3d(-xHalf, +yHalf);
                vertices[3] = new Vector3d(+xHalf, +yHalf);
            }
            else if (leafOpenWay == LeafOpenWay.InwardRight || leafOpenWay == LeafOpenWay.OutwardRight || leafOpenWay == LeafOpenWay.InwardRightDown || leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                uvs = new Vector2d[]{
                                    new Vector2d(1,0),
                                    new Vector2d(0,0),
                                    new Vector2d(0,1),
                                    new Vector2d(1,1)
                   };
                var targetBar = hole.LeftBar;
                Vector2d downPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.y > targetBar.P2M.y ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();
                Vector2d upPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.y < targetBar.P2M.y ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();

                // Mirror of the left-opening case: half a leaf width to the right of the left bar.
                lockCenter = 0.5f * (downPt + upPt) + new Vector2d(ownFrame.LeafWidthM * 0.5f, 0);

                vertices[0] = new Vector3d(xHalf, -yHalf);
                vertices[1] = new Vector3d(-xHalf, -yHalf);
                vertices[2] = new Vector3d(-xHalf, +yHalf);
                vertices[3] = new Vector3d(+xHalf, +yHalf);
            }
            else if (leafOpenWay == LeafOpenWay.InwardDown || leafOpenWay == LeafOpenWay.OutwardDown)
            {
                // The quad is turned a quarter turn in these cases, and the texture coordinates
                // turn with it, so the image's long axis still runs along the quad's long side.
                uvs = new Vector2d[]{
                                    new Vector2d(0,1),
                                    new Vector2d(1,1),
                                    new Vector2d(1,0),
                                    new Vector2d(0,0)
                     };
                var targetBar = hole.TopBar;
                Vector2d leftPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.x < targetBar.P2M.x ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();
                Vector2d rightPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.x > targetBar.P2M.x ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();

                // Half a leaf width below the top bar, so the lock sits inside the sash's top
                // edge.
                lockCenter = 0.5f * (leftPt + rightPt) - new Vector2d(0, ownFrame.LeafWidthM * 0.5f);

                vertices[0] = new Vector3d(-yHalf, -xHalf);
                vertices[1] = new Vector3d(-yHalf, xHalf);
                vertices[2] = new Vector3d(yHalf, xHalf);
                vertices[3] = new Vector3d(yHalf, -xHalf);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardUp || leafOpenWay == LeafOpenWay.InwardUp)
            {
                uvs = new Vector2d[]{
                                    new Vector2d(0,1),
                                    new Vector2d(1,1),
                                    new Vector2d(1,0),
                                    new Vector2d(0,0)
                     };
                var targetBar = hole.BottomBar;
                Vector2d leftPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.x < targetBar.P2M.x ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();
                Vector2d rightPt = pt.OrderBy(item => Vector3d.Distance(item, targetBar.P1M.x > targetBar.P2M.x ? targetBar.P1M : targetBar.P2M)).FirstOrDefault();

                // Half a leaf width above the bottom bar, inside the sash's bottom edge.
                lockCenter = 0.5f * (leftPt + rightPt) + new Vector2d(0, ownFrame.LeafWidthM * 0.5f);

                vertices[0] = new Vector3d(-yHalf, -xHalf);
                vertices[1] = new Vector3d(-yHalf, xHalf);
                vertices[2] = new Vector3d(yHalf, xHalf);
                vertices[3] = new Vector3d(yHalf, -xHalf);
            }
        }

        public override void ReCal()
        {
            Cal();
            if (AttachObject != null)
            {
                MeshFilter MF = AttachObject.GetComponent<MeshFilter>();
                // A new mesh is built on every call rather than editing the old one, and the
                // collider, if present, gets the same mesh so its shape matches the drawn quad.
                Mesh m = new Mesh();
                m.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                m.triangles = triangles;
                m.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                m.normals = CCMathHelper.TransVectorDToVectorArray(normals);
                UnityEngine.Object.Destroy(MF.mesh);
                MF.mesh = m;


                MeshCollider meshCollider = AttachObject.GetComponent<MeshCollider>();
                if (meshCollider != null)
                {
                    meshCollider.sharedMesh = m;
                }

                // The quad is built around its local origin, so the object's position decides
                // where it appears. In 3D mode the depth is raised by halfZLength: zPos 0 gives
                // 0.04 − LineBarOffset instead of −LineBarOffset.
                var offset = zPos - VirtualSunHouseHelper.LineBarOffset;
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    offset = zPos + halfZLength - VirtualSunHouseHelper.LineBarOffset;
                }
                AttachObject.transform.position = LockCenterWorld + new Vector3d(0, 0, offset);
            }
        }
    }
}
