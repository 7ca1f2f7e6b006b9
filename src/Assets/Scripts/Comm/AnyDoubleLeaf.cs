/*
 * Splits a four-point hole of the owning frame into two side-by-side opening leaves. Cal finds the
 * hole by its guid and takes the bounding box of its points. It records the area and center, then
 * builds a left and a right AnyFixedLeaf that meet at the box's middle x. ReCal repeats the lookup
 * and pushes the new halves, the open method and the angle into the existing leaves, then asks
 * each to recalculate. Cal must run before ReCal, because ReCal only updates leaves that Cal
 * created. Holes with any other point count are ignored by both methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
namespace Assets.Scripts.Comm
{
    public class AnyDoubleLeaf : GALSARENDrawBase
    {
        /// <summary>
        /// Key used by Cal and ReCal to look up this leaf pair's hole in ownFrame.HoleInfoGroup on
        /// every call.
        /// </summary>
        protected string holeIndexGuid = string.Empty;
        /// <summary>
        /// Bar width handed to both leaves, which inset their glass and inner outline by this
        /// amount on every side.
        /// </summary>
        protected double leafWidthM = 0.05f;
        private BarJoinType frameJoinType = BarJoinType.Straight45;
        public AnyDoubleLeaf(string _holeIndexGuid, FrameBase _frm,double _leafWidthM)
        {
            typeName = this.GetType().Name;
            DrawQuationType = QuationType.DoubleGlassLeaf;
            this.holeIndexGuid = _holeIndexGuid;
            ownFrame = _frm;
            leafWidthM = _leafWidthM;
            {
                // The default comes from the global config: the two inward ways give In and every
                // other way gives Out. It must be set before Cal, because Cal passes it to both
                // leaves.
                if (VirtualSunHouseHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardLeft
               || VirtualSunHouseHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardRight)
                    openMethod = LeafOpenMethod.In;
                else
                    openMethod = LeafOpenMethod.Out;
            }
            Cal();
        }

        private LeafOpenMethod openMethod;

        /// <summary>
        /// 边框连接方式
        /// </summary>
        public BarJoinType BarJoinType
        {
            get => frameJoinType;
            set => frameJoinType = value;
        }

        /// <summary>
        /// Reaches the leaves only through ReCal; Cal builds them at their own default angle.
        /// </summary>
        private int angle;//内开窗的开启角度
        /// <summary>
        /// 开启角度，角度0-90;
        /// </summary>
        public int Angle
        {
            get => angle;
            set => angle = value;
        }

        /// <summary>
        /// Created by Cal and reused by ReCal. They stay null if the hole never had four points.
        /// </summary>
        private AnyFixedLeaf leftLeaf = null;
        private AnyFixedLeaf rightLeaf = null;

        public AnyFixedLeaf LeftLeaf { get => leftLeaf; set => leftLeaf = value; }
        public AnyFixedLeaf RightLeaf { get => rightLeaf; set => rightLeaf = value; }
        public LeafOpenMethod OpenMethod { get => openMethod; set => openMethod = value; }

        private double area = 0;
        public double Area { get => area; set => area = value; }
        public override void Cal()
        {
            // Find returns null when no hole carries this guid, so the hole must exist or the next
            // line throws.
            HoleInfo hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            List<BarBase> barList = hole.BarList;
            List<Vector2d> ptList = hole.PtList;
            int count = ptList.Count;
            if (count != 4)
            {
                return;
            }
            // Only the extremes are used, so any four points are treated as their axis-aligned
            // box. Example: points (0,0), (2,0), (2,1.5), (0,1.5) give area 3, center (1,0.75), a
            // left leaf (0,0)-(1,1.5) and a right leaf (1,0)-(2,1.5).
            double min_x = ptList.Min(item => item.x);
            double max_x = ptList.Max(item => item.x);
            double min_y = ptList.Min(item => item.y);
            double max_y = ptList.Max(item => item.y);
            area = (max_x - min_x) * System.Math.Abs(max_y - min_y);
            centerPt = 0.5F * new Vector2d(min_x + max_x, min_y + max_y);

            leftLeaf = new AnyFixedLeaf(new Vector2d(min_x, min_y), new Vector2d(0.5f * (min_x + max_x), max_y),ownFrame,leafWidthM, openMethod);
            // The trailing 1 sets the leaf position, so this leaf pivots on its p2 edge, the outer
            // right side.
            rightLeaf = new AnyFixedLeaf(new Vector2d(0.5f * (min_x + max_x), min_y), new Vector2d(max_x, max_y),ownFrame, leafWidthM, openMethod, 1);
           
        }

        public override void ReCal()
        {
            HoleInfo hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            List<BarBase> barList = hole.BarList;
            List<Vector2d> ptList = hole.PtList;
            int count = ptList.Count;
            if (count != 4)
            {
                return;
            }
            double min_x = ptList.Min(item => item.x);
            double max_x = ptList.Max(item => item.x);
            double min_y = ptList.Min(item => item.y);
            double max_y = ptList.Max(item => item.y);
            area = (max_x - min_x) * (max_y - min_y);
            centerPt = 0.5F * new Vector2d(min_x + max_x, min_y + max_y);

            if(AttachObject!=null )
            AttachObject.transform.position = DrawCenterPt3;

            // Update only stores the new corners, method and angle. The ReCal calls that follow
            // are what rebuild each leaf.
            leftLeaf.Update(new Vector2d(min_x, min_y), new Vector2d(0.5 * (min_x + max_x), max_y), openMethod, angle);
             rightLeaf.Update(new Vector2d(0.5 * (min_x + max_x), min_y), new Vector2d(max_x, max_y), openMethod, angle);
            leftLeaf.ReCal();
            rightLeaf.ReCal();
        }
    }
}
