/*
 * Computes the three-point polyline that shows how a fixed sash opens: a chevron from one corner,
 * through the mid-height of the opposite vertical edge, to the other corner on the first side.
 * Inward ways set FullLine true and outward ways set it false, with the same points. ReCal hands
 * the points, count and FullLine to an AnyOpenWaySelfMgr under AttachObject. It also shows the
 * child LineRenderer only outside 3D mode. Update only stores the corners and open way, so the
 * points must be recomputed before they change.
 */
using MathNet.Numerics.LinearAlgebra;
using UnityEngine;


namespace Assets.Scripts.Comm
{
    public class AnyFixedLeafOpenWay : GALSARENDrawBase
    {
        private LeafOpenWay leafOpenWay;


        /// <summary>
        /// Sized for six points, but Cal fills only the first openWayPtLength (three). Readers must
        /// use OpenWayPtLength, not the array length.
        /// </summary>
        private Vector3d[] openWayVertices;

        private int openWayPtLength;

        private bool fullLine;

        public AnyFixedLeafOpenWay(Vector2d _p1m, Vector2d _p2m, FrameBase _frameBase, LeafOpenWay _leafOpenWay)
        {
            this.p1M = _p1m;
            this.p2M = _p2m;
            this.ownFrame = _frameBase;
            this.leafOpenWay = _leafOpenWay;
            Cal();
        }





        public Vector3d[] OpenWayVertices
        {
            get { return openWayVertices; }
            set { openWayVertices = value; }
        }


        public int OpenWayPtLength
        {
            get { return openWayPtLength; }
            set { openWayPtLength = value; }
        }

        public bool FullLine
        {
            get { return fullLine; }
            set { fullLine = value; }
        }

        public override Vector3d DrawCenterPt3
        {
            get
            {
                // The anchor uses only the z offset and does not depend on the sash position.
                return new Vector3d(0, 0, VirtualSunHouseHelper.OutOpenWayLineOffset);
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


        public override void Cal()
        {
            centerPt = 0.5 * (p1M + p2M);

            double x1 = 2 * (centerPt.x - p1M.x);
            double y1 = 2 * (centerPt.y - p1M.y);
            double x2 = x1 * 0.5;
            double y2 = y1 * 0.5;


            openWayPtLength = 3;

            // A new array on every call, so earlier points never carry over.
            openWayVertices = new Vector3d[2 * 3];

          

            // Example: p1M (0,0), p2M (1,2). InwardLeft gives (1,0), (0,1), (1,2), with the apex
            // on p1M's edge.
            if (leafOpenWay == LeafOpenWay.InwardLeft)
            {
                openWayPtLength = 3;
                fullLine = true;
                openWayVertices[0] = (Vector3d)new Vector2d(p2M.x, p1M.y);
                openWayVertices[1] = (Vector3d)new Vector2d(p1M.x, centerPt.y);
                openWayVertices[2] = (Vector3d)p2M;
            }
            else if (leafOpenWay == LeafOpenWay.InwardRight)
            {
                openWayPtLength = 3;
                fullLine = true;
                openWayVertices[0] = (Vector3d)p1M;
                openWayVertices[1] = (Vector3d)new Vector2d(p2M.x, centerPt.y);
                openWayVertices[2] = (Vector3d)new Vector2d(p1M.x, p2M.y);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                openWayPtLength = 3;
                fullLine = false;
                openWayVertices[0] = (Vector3d)new Vector2d(p2M.x, p1M.y);
                openWayVertices[1] = (Vector3d)new Vector2d(p1M.x, centerPt.y);
                openWayVertices[2] = (Vector3d)p2M;
            }
            else if (leafOpenWay == LeafOpenWay.OutwardRight)
            {
                openWayPtLength = 3;
                fullLine = false;
                openWayVertices[0] = (Vector3d)p1M;
                openWayVertices[1] = (Vector3d)new Vector2d(p2M.x, centerPt.y);
                openWayVertices[2] = (Vector3d)new Vector2d(p1M.x, p2M.y);
            }
           
        }


        public override void ReCal()
        {
            // Base recalculation runs first; then the attached children are updated with the
            // points from the last Cal.
            base.ReCal();
            if (AttachObject != null)
            {

                var openWayMgr = AttachObject.GetComponentInChildren<AnyOpenWaySelfMgr>();

                // The manager gets the count together with the array, because the array holds more
                // slots than points.
                if (openWayMgr != null)
                {
                    openWayMgr.FullLine = FullLine;

                    openWayMgr.OpenWayLength = OpenWayPtLength;

                    openWayMgr.Vertices = OpenWayVertices;
                }

                var renderer = AttachObject.GetComponentInChildren<LineRenderer>();

                if (renderer != null)
                {
                    // In 3D mode the line renderer is hidden; in every other mode it is shown.
                    if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                    {
                        renderer.enabled = false;
                    }
                    else
                    {
                        renderer.enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// No recalculation here: openWayVertices and fullLine keep their old values until Cal
        /// runs.
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m, LeafOpenWay _leafOpenWay)
        {
            p1M = _p1m;
            p2M = _p2m;

            leafOpenWay = _leafOpenWay;
        }
    }
}
