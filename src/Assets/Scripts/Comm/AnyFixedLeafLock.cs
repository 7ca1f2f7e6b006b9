/*
 * Builds a small flat quad that marks the lock handle on a fixed sash and places it half a leaf
 * width in from one vertical edge, at mid-height. The open way chooses the edge: p2M's x for the
 * left ways and p1M's x for the right ways. Cal computes the local quad and lockCenter from p1M,
 * p2M and ownFrame. ReCal reruns Cal, rebuilds the Unity mesh on AttachObject and moves it into
 * place. Update only stores new corners, so a ReCal must follow it.
 */
using MathNet.Numerics.LinearAlgebra;
using UnityEngine;


namespace Assets.Scripts.Comm
{
    public class AnyFixedLeafLock : GALSARENDrawBase
    {

        private LeafOpenWay leafOpenWay;


        double zPos = 0;

        private Mesh lockMesh;

        /// <summary>
        /// How far the marker is pulled back along z in 3D mode, on top of LineBarOffset.
        /// </summary>
        double halfZLength = 0.04;


        /// <summary>
        /// Cal runs here, so lockCenter and the quad are ready before the first ReCal; ownFrame
        /// must be set first because Cal reads LeafWidthM.
        /// </summary>
        public AnyFixedLeafLock(Vector2d _p1m, Vector2d _p2m, FrameBase _frameBase, LeafOpenWay _leafOpenWay)
        {
            this.p1M = _p1m;
            this.p2M = _p2m;
            this.ownFrame = _frameBase;
            this.leafOpenWay = _leafOpenWay;
            Cal();
        }

        private Vector3d lockCenter = Vector3d.zero;

        public Vector3d LockCenterWorld
        {
            get { return lockCenter; }
            set { lockCenter = value; }
        }



        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Lifts the lock centre by LockHingsOffset along z, so the drawing anchor sits off
                // the sash plane.
                return LockCenterWorld + new Vector3d(0, 0, VirtualSunHouseHelper.LockHingsOffset);
            }
        }



        public LeafOpenWay LeafOpenWay
        {
            get { return leafOpenWay; }
            set { leafOpenWay = value; }
        }


        public override void Cal()
        {
            centerPt = 0.5 * (p1M + p2M);

            double x1 = 2 * (centerPt.x - p1M.x);
            double y1 = 2 * (centerPt.y - p1M.y);
            double x2 = x1 * 0.5;
            double y2 = y1 * 0.5;



            vertices = new Vector3d[4];

            normals = new Vector3d[4];
            for (int i = 0; i < normals.Length; i++)
            {
                normals[i] = new Vector3d(0d, 0d, -1d);
            }

            // Two triangles, 0-1-2 and 3-0-2, cover the quad through the shared diagonal 0-2.
            triangles = new int[] { 0, 1, 2, 3, 0, 2 };

            uvs = new Vector2d[] { new Vector2d(1, 0), new Vector2d(0, 0), new Vector2d(0, 1), new Vector2d(1, 1) };

            // Fixed marker size; halfw and halfh make the quad centred on its local origin.
            float leafLockWidth = 0.053f;

            float leafLockHeight = 0.316f;

            float halfw = 0.5f * leafLockWidth;

            float halfh = 0.5f * leafLockHeight;


            // Example: p1M (0,0), p2M (1,2), LeafWidthM 0.1 gives a centre of (0.95,1) for the
            // left ways and (0.05,1) for the right ways. Any other open way matches neither
            // branch, so lockCenter keeps its previous value.
            if (leafOpenWay == LeafOpenWay.InwardLeft || leafOpenWay == LeafOpenWay.OutwardLeft)
            {

                uvs = new Vector2d[] { new Vector2d(1, 0), new Vector2d(0, 0), new Vector2d(0, 1), new Vector2d(1, 1) };

                lockCenter = (Vector3d)(new Vector2d(p2M.x, centerPt.y) - new Vector2d(ownFrame.LeafWidthM * 0.5, 0));

                // Corners are local to lockCenter: bottom-right, bottom-left, top-left, top-right.
                // They line up with the uv corners above.
                vertices[0] = new Vector3d(halfw, -halfh);
                vertices[1] = new Vector3d(-halfw, -halfh);
                vertices[2] = new Vector3d(-halfw, halfh);
                vertices[3] = new Vector3d(halfw, halfh);
            }
            else if (leafOpenWay == LeafOpenWay.InwardRight || leafOpenWay == LeafOpenWay.OutwardRight)
            {
                uvs = new Vector2d[] { new Vector2d(1, 0), new Vector2d(0, 0), new Vector2d(0, 1), new Vector2d(1, 1) };

                lockCenter = (Vector3d)(new Vector2d(p1M.x, centerPt.y) + new Vector2d(ownFrame.LeafWidthM * 0.5, 0));

                vertices[0] = new Vector3d(halfw, -halfh);
                vertices[1] = new Vector3d(-halfw, -halfh);
                vertices[2] = new Vector3d(-halfw, halfh);
                vertices[3] = new Vector3d(halfw, halfh);
            }
        }


        public override void ReCal()
        {
            Cal();
            // Without an attached object, only the data from Cal is refreshed.
            if (AttachObject != null)
            {
                MeshFilter filter;
                filter = AttachObject.GetComponent<MeshFilter>();
                Mesh mesh0;

                // A fresh mesh is built on each call and shared with the collider, so picking
                // matches the drawn marker.
                if (lockMesh != null)
                {
                    UnityEngine.Object.Destroy(lockMesh);
                }
                mesh0 = new Mesh();
                lockMesh = mesh0;

                mesh0.vertices = CCMathHelper.TransVectorDToVectorArray(vertices);
                mesh0.triangles = triangles;
                mesh0.uv = CCMathHelper.TransVectorDToVectorArray(uvs);
                mesh0.normals = CCMathHelper.TransVectorDToVectorArray(normals);

                filter.mesh = mesh0;

                MeshCollider collider = AttachObject.GetComponent<MeshCollider>();
                if (collider != null)
                {
                    collider.sharedMesh = mesh0;
                }


                // In 2D the marker sits at zPos plus LineBarOffset. 3D mode also subtracts
                // halfZLength, pulling the marker back by 0.04.
                double z = this.zPos + VirtualSunHouseHelper.LineBarOffset;
                if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                {
                    z = this.zPos - halfZLength + VirtualSunHouseHelper.LineBarOffset;
                }
                AttachObject.transform.position = (Vector3)(LockCenterWorld + new Vector3d(0, 0, z));
            }
        }


        /// <summary>
        /// Stores the corners only; nothing is recomputed until ReCal or Cal runs.
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m)
        {
            p1M = _p1m;
            p2M = _p2m;
        }
    }
}
