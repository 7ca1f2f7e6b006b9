/*
 * Turns a leaf's opening direction into a short polyline drawn across one hole of a frame. The
 * constructor stores the hole Guid, frame and direction and runs Cal at once. Cal finds the hole
 * by Guid, picks its corner points from the ends of the four bars around it, and fills
 * OpenWayVertices, OpenWayPtLength and FullLine. ReCal later copies those three values onto the
 * AnyOpenWaySelfMgr found under the attached scene object and shows the LineRenderer only outside
 * 3D mode. Inward directions set FullLine true and outward ones false, while matching inward and
 * outward sides share the same vertex layout.
 */
namespace Assets.Scripts.Comm
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// AnyLeafOpenWay 叶子中间打开线
    /// </summary>
    public class AnyLeafOpenWay : GALSARENDrawBase
    {
        /// <summary>
        /// LeafOpenWay 叶子中间打开线
        /// </summary>
        private LeafOpenWay leafOpenWay;

        /// <summary>
        /// openWayVertices
        /// </summary>
        private Vector3d[] openWayVertices;

        /// <summary>
        /// openWayPtLength
        /// </summary>
        private int openWayPtLength;

        /// <summary>
        /// fullLine
        /// </summary>
        private bool fullLine;

        /// <summary>
        /// holeIndexGuid
        /// </summary>
        protected string holeIndexGuid = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnyLeafOpenWay"/> class.
        /// </summary>
        /// <param name="_holeIndex">_holeIndex</param>
        /// <param name="_frameBase">_frameBase</param>
        /// <param name="_leafOpenWay">_leafOpenWay</param>
        public AnyLeafOpenWay(string _holeIndex, FrameBase _frameBase, LeafOpenWay _leafOpenWay)
        {
            this.holeIndexGuid = _holeIndex;
            this.ownFrame = _frameBase;
            this.leafOpenWay = _leafOpenWay;
            this.typeName = this.GetType().Name;

            // Cal runs last because it reads holeIndexGuid, ownFrame and leafOpenWay, so these
            // must be assigned first; setting LeafOpenWay afterwards leaves the vertices unchanged
            // until Cal is called again.
            this.Cal();
        }

        /// <summary>
        /// OpenWayVertices
        /// </summary>
        public Vector3d[] OpenWayVertices
        {
            get { return this.openWayVertices; }
            set { this.openWayVertices = value; }
        }

        /// <summary>
        /// OpenWayPtLength
        /// </summary>
        public int OpenWayPtLength
        {
            get { return this.openWayPtLength; }
            set { this.openWayPtLength = value; }
        }

        /// <summary>
        /// FullLine
        /// </summary>
        public bool FullLine
        {
            get { return this.fullLine; }
            set { this.fullLine = value; }
        }

        /// <summary>
        /// DrawCenterPt3
        /// </summary>
        public override Vector3d DrawCenterPt3
        {
            // A fixed offset along z only, taken from VirtualSunHouseHelper; it does not depend on
            // the hole's position or size.
            get { return new Vector3d(0, 0, VirtualSunHouseHelper.OutOpenWayLineOffset); }
        }

        /// <summary>
        /// LeafOpenWay
        /// </summary>
        public LeafOpenWay LeafOpenWay
        {
            get { return this.leafOpenWay; }
            set { this.leafOpenWay = value; }
        }

        /// <summary>
        /// Cal
        /// </summary>
        public override void Cal()
        {
            // List.Find returns null when no hole has this Guid, and the next line then throws a
            // NullReferenceException, so the hole must already be in HoleInfoGroup.
            HoleInfo holeInfo = this.ownFrame.HoleInfoGroup.Find(item => item.Guid == this.holeIndexGuid);
            List<Vector2d> ptlist = holeInfo.PtList;

            Vector2d leftDown = VirtualSunHouseHelper.GetHoleLeftDown(ptlist);
            Vector3d leftDown3 = leftDown;

            Vector2d holeCenter = VirtualSunHouseHelper.GetHoleCenter(ptlist);

            double holeWidth = 2.0 * (holeCenter.x - leftDown.x);
            double holeHeight = 2.0 * (holeCenter.y - leftDown.y);

            double holeWidth2 = holeWidth * 0.5;
            double holeHeight2 = holeHeight * 0.5;

            BarBase barLeftCurve = holeInfo.LeftBar; 
            BarBase barRightCurve = holeInfo.RightBar; 
            BarBase barTopCurve = holeInfo.TopBar; 
            BarBase barDownCurve = holeInfo.BottomBar;

            // Each corner is the hole point closest to one end of a bar: for the left and right
            // bars the end with the larger or smaller y is used, for the top and bottom bars the
            // end with the smaller or larger x. p0 and p7 are the upper and lower left corners, p1
            // and p2 the upper and lower right, p3 and p4 the left and right ends of the top, p5
            // and p6 the left and right ends of the bottom. OrderBy is stable, so on equal
            // distances the earlier point in PtList wins, and an empty PtList yields the default
            // vector.
            Vector2d p0 = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y > barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();

            Vector2d p7 = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y < barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();

            Vector2d p1 = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y > barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();

            Vector2d p2 = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y < barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();

            Vector2d p3 = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x < barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();

            Vector2d p4 = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x > barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();

            Vector2d p5 = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x < barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();

            Vector2d p6 = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x > barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();

            // Six slots are allocated but at most five are written, so consumers must read only
            // the first OpenWayPtLength entries. A direction not handled below keeps a length of 3
            // over default vectors and leaves fullLine as it was.
            this.openWayPtLength = 3;
            this.openWayVertices = new Vector3d[6];
            // A single V with its tip at the middle of the left side and its ends at the right
            // side's lower and upper corners. Example: a hole with corners (0,0), (1,0), (1,2),
            // (0,2) gives p0 (0,2) and p7 (0,0), so the vertices are (1,0), (0,1), (1,2).
            if (this.leafOpenWay == LeafOpenWay.InwardLeft)
            {
                this.openWayPtLength = 3;
                this.fullLine = true;

                // The end points repeat the queries that produced p2 and p1, so they equal those
                // corners.
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y < barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p0 + p7);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y > barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.InwardRight)
            {
                // Mirror of InwardLeft: the tip is the midpoint of the right side, and the ends
                // are the left side's lower and upper corners.
                this.openWayPtLength = 3;
                this.fullLine = true;

                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y < barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p1 + p2);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y > barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.InwardDown)
            {
                // Tip at the middle of the bottom side, ends at the top side's left and right
                // corners.
                this.openWayPtLength = 3;
                this.fullLine = true;
             
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x < barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p6 + p5);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x > barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.InwardUp)
            {
                // Tip at the middle of the top side, ends at the bottom side's left and right
                // corners.
                this.openWayPtLength = 3;
                this.fullLine = true;
                
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x < barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p3 + p4);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x > barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.InwardLeftDown)
            {
                // Two joined Vs. The first three points are the InwardLeft V ending at the upper
                // right corner; from there the line runs down to the bottom midpoint and back up
                // to the upper left corner, which is the InwardDown V. With the 1 by 2 hole above
                // the five points are (1,0), (0,1), (1,2), (0.5,0), (0,2).
                this.openWayPtLength = 5;
                this.fullLine = true;

                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y < barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p0 + p7);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y > barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
                this.openWayVertices[3] = 0.5 * (p6 + p5);
                this.openWayVertices[4] = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x < barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                // Same pattern mirrored: the InwardRight V ends at the upper left corner, then the
                // line goes to the bottom midpoint and up to the upper right corner.
                this.openWayPtLength = 5;
                this.fullLine = true;
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y < barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p1 + p2);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y > barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
                this.openWayVertices[3] = 0.5 * (p6 + p5);
                this.openWayVertices[4] = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x > barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.UnKonwn)
            {
                // No direction: the length is 0 and the vertices are set to null through the
                // property, so ReCal passes null on to AnyOpenWaySelfMgr.
                this.openWayPtLength = 0;
                this.fullLine = true;

                this.OpenWayVertices = null;
            }
            else if (this.leafOpenWay == LeafOpenWay.OutwardLeft)
            {
                // Outward cases reuse the vertex layout of the matching inward case and differ
                // only in fullLine being false.
                this.openWayPtLength = 3;
                this.fullLine = false;
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y < barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p0 + p7);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y > barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.OutwardRight)
            {
                this.openWayPtLength = 3;
                this.fullLine = false;
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y < barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p1 + p2);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y > barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.OutwardUp)
            {
                this.openWayPtLength = 3;
                this.fullLine = false;
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x < barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p3 + p4);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x > barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.OutwardDown)
            {
                this.openWayPtLength = 3;
                this.fullLine = false;
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x < barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p6 + p5);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barTopCurve.P1M.x > barTopCurve.P2M.x ? barTopCurve.P1M : barTopCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.OutwardLeftUp)
            {
                // The first V runs from the upper right corner to the lower right, the reverse of
                // InwardLeft. Its last point is therefore the lower right corner shared with the
                // OutwardUp V that follows: top midpoint, then lower left corner. With the 1 by 2
                // hole the points are (1,2), (0,1), (1,0), (0.5,2), (0,0).
                this.openWayPtLength = 5;
                this.fullLine = false;
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y > barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p0 + p7);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barRightCurve.P1M.y < barRightCurve.P2M.y ? barRightCurve.P1M : barRightCurve.P2M)).FirstOrDefault();
                this.openWayVertices[3] = 0.5 * (p3 + p4);
                this.openWayVertices[4] = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x < barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();
            }
            else if (this.leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                // Mirror of OutwardLeftUp: the OutwardRight V is reversed to end at the lower left
                // corner, then the line rises to the top midpoint and falls to the lower right
                // corner.
                this.openWayPtLength = 5;
                this.fullLine = false;
                this.openWayVertices[0] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y > barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
                this.openWayVertices[1] = 0.5 * (p1 + p2);
                this.openWayVertices[2] = ptlist.OrderBy(item => Vector3d.Distance(item, barLeftCurve.P1M.y < barLeftCurve.P2M.y ? barLeftCurve.P1M : barLeftCurve.P2M)).FirstOrDefault();
                this.openWayVertices[3] = 0.5 * (p3 + p4);
                this.openWayVertices[4] = ptlist.OrderBy(item => Vector3d.Distance(item, barDownCurve.P1M.x > barDownCurve.P2M.x ? barDownCurve.P1M : barDownCurve.P2M)).FirstOrDefault();
            }
        }

        /// <summary>
        /// 重新计算
        /// </summary>
        public override void ReCal()
        {
            // Base recalculation runs first; the steps below forward the current field values and
            // switch the line's visibility.
            base.ReCal();
            if (this.AttachObject != null)
            {
                // Both components are looked up under AttachObject on every call, and a missing
                // component is skipped rather than treated as an error.
                AnyOpenWaySelfMgr anyOpenWaySelfMgr = this.AttachObject.GetComponentInChildren<AnyOpenWaySelfMgr>();
                if (anyOpenWaySelfMgr != null)
                {
                    anyOpenWaySelfMgr.FullLine = this.FullLine;
                    anyOpenWaySelfMgr.OpenWayLength = this.OpenWayPtLength;
                    anyOpenWaySelfMgr.Vertices = this.OpenWayVertices;
                }

                LineRenderer lineRenderer = this.AttachObject.GetComponentInChildren<LineRenderer>();
                if (lineRenderer != null)
                {
                    // The flat line is hidden in 3D mode and shown in every other mode.
                    if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
                    {
                        lineRenderer.enabled = false;
                    }
                    else
                    {
                        lineRenderer.enabled = true;
                    }
                }
            }
        }
    }
}
