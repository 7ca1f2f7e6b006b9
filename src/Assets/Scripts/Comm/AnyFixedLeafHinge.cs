/*
 * Places one of a leaf's two hinges as a small upright rectangle on the hinge side of the leaf.
 * Cal picks the left edge for the left open ways and the right edge for the right ones. It puts
 * hingeCenter at a fixed fraction along that edge chosen by hingeIndex, so instances with index 0
 * and 1 land at opposite ends. Update only stores new corners.
 */
using UnityEngine;
namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意形状扇铰链类
    /// </summary>
    public class AnyFixedLeafHinge : GALSARENDrawBase
    {
        LeafOpenWay leafOpenWay;

        /// <summary>
        /// 铰链的绘制位置
        /// </summary>
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Unlike the handle, which is offset toward -z, the hinge is reported
                // LockHingsOffset toward +z.
                return HingeCenterWorld + new Vector3d(0f, 0f, VirtualSunHouseHelper.LockHingsOffset);
            }
        }

        Vector3d hingeCenter = Vector3d.zero;

        /// <summary>
        /// 门窗扇铰链的实际捕获中心
        /// </summary>
        public Vector3d HingeCenterWorld
        {
            get
            {
                return hingeCenter;
            }

            set
            {
                hingeCenter = value;
            }
        }
        /// <summary>
        /// 0 puts the hinge at fraction d along its edge and any other value at 1-d.
        /// </summary>
        int hingeIndex = 0;

        /// <summary>
        /// 扇的开启方式
        /// </summary>
        public LeafOpenWay LeafOpenWay { get => leafOpenWay; set => leafOpenWay = value; }

        public AnyFixedLeafHinge(Vector2d _p1m, Vector2d _p2m, FrameBase _frameBase
            ,LeafOpenWay _leafOpenWay,int _hingeIndex)
        {
            p1M = _p1m;
            p2M = _p2m;
            ownFrame = _frameBase;
            leafOpenWay = _leafOpenWay;
            hingeIndex = _hingeIndex;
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
            triangles = new int[] { 0, 1, 2, 3, 0, 2 };

            // The x half-size uses the height, giving a rectangle 0.03 m across and 0.125 m tall.
            float hhingeHeight = 30.00f/1000f;//单位（M）
            float hingeWidth = 125.00f / 1000f;//单位（M）

            float halfX1 = 0.5f * hhingeHeight;
            float halfY1 = 0.5f * hingeWidth;

            float d = 0.75f;

            if (leafOpenWay == LeafOpenWay.InwardLeft || leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                uvs = new Vector2d[] { new Vector2d(1F, 0f), new Vector2d(0F, 0f), new Vector2d(0f, 1F), new Vector2d(1f, 1F) };
                Vector2d a = new Vector2d(p1M.x, p2M.y);
                Vector2d b = p1M;

                // The edge runs from b (bottom) to a (top). Example: p1 (0,0) and p2 (1,1.5) give
                // hinge 0 at (0,1.125) and hinge 1 at (0,0.375).
                hingeCenter = b + (a - b) * (hingeIndex == 0 ? d : (1.0f - d));


                vertices[0] = new Vector3d(halfX1, -halfY1);
                vertices[1] = new Vector3d(-halfX1, -halfY1);
                vertices[2] = new Vector3d(-halfX1, halfY1);
                vertices[3] = new Vector3d(halfX1, halfY1);

            }
            else if (leafOpenWay == LeafOpenWay.InwardRight || leafOpenWay == LeafOpenWay.OutwardRight)
            {
                uvs = new Vector2d[] { new Vector2d(1F, 0f), new Vector2d(0F, 0f), new Vector2d(0f, 1F), new Vector2d(1f, 1F) };
                Vector2d a = p2M;
                Vector2d b = new Vector2d(p2M.x, p1M.y);

                // The same fractions along the right edge, from (p2.x,p1.y) up to p2.
                hingeCenter = b + (a - b) * (hingeIndex == 0 ? d : (1.0f - d));

                vertices[0] = new Vector3d(halfX1, -halfY1);
                vertices[1] = new Vector3d(-halfX1, -halfY1);
                vertices[2] = new Vector3d(-halfX1, halfY1);
                vertices[3] = new Vector3d(halfX1, halfY1);
            }

        }



        /// <summary>
        /// 重新计算顶点的更新信息
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m )
        {
            // Only stores the corners; hingeCenter and the vertices are recomputed only when Cal
            // runs again.
            this.p1M = _p1m;
            this.p2M = _p2m;
        }


      
    }
}
