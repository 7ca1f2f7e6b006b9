/*
 * A group of sliding sashes filling one four-point opening of the owning frame. The path code,
 * for example "00-11-220", lists the sashes between "-" signs. A part of two digits is a glass
 * sash: the first digit is its place counted from the left, the second its track. A part of three
 * digits is a screen sash: the second digit is its track and the third the glass place it covers.
 * The n glass places split the opening's bounding box evenly, neighbours overlapping by one leaf
 * width, so a 2.0 m opening with two places and 0.08 m leaves gives two 1.04 m sashes at x 0 and
 * 0.96. Each sash slides one step (its width less the overlap) towards the middle: places left of
 * the middle to the right, the others to the left, and a screen like the glass it covers. Cal
 * builds the sashes from the hole, ReCal moves them after the hole has changed. Openings with
 * another point count are left empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 推拉窗扇组
    /// </summary>
    public class AnyGlassSashs : GALSARENDrawBase
    {
        /// <summary>
        /// Key of the opening in ownFrame.HoleInfoGroup, looked up on every Cal and ReCal.
        /// </summary>
        protected string holeIndexGuid = string.Empty;
        /// <summary>
        /// 扇框宽度
        /// </summary>
        protected double leafWidthM = 0.05f;
        /// <summary>
        /// 路数编码
        /// </summary>
        private string sashInfo;
        private List<string> sashPartList;
        private List<AnySashFixedLeaf> sashLeafList = new List<AnySashFixedLeaf>();
        private double area = 0;

        public AnyGlassSashs(string _holeIndexGuid, FrameBase _frm, double _leafWidthM, string _sashInfo)
        {
            typeName = this.GetType().Name;
            DrawQuationType = QuationType.SashLeaf;
            holeIndexGuid = _holeIndexGuid;
            ownFrame = _frm;
            leafWidthM = _leafWidthM;
            sashInfo = _sashInfo;
            sashPartList = _sashInfo.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            Cal();
        }

        /// <summary>
        /// 扇片集合, in the order of the path code.
        /// </summary>
        public List<AnySashFixedLeaf> SashLeafList
        {
            get { return sashLeafList; }
        }

        /// <summary>
        /// Area of the opening's bounding box.
        /// </summary>
        public double Area
        {
            get { return area; }
        }

        public override void Cal()
        {
            sashLeafList.Clear();
            List<Vector2d> ptList = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid).PtList;
            if (ptList.Count != 4)
            {
                return;
            }
            sashPartList.ForEach(part =>
            {
                Vector2d p1, p2;
                double xOffset = GetSashRect(ptList, part, out p1, out p2);
                sashLeafList.Add(new AnySashFixedLeaf(p1, p2, ownFrame, leafWidthM, sashInfo, part,
                    xOffset > 0 ? LeafOpenWay.RigthPush : LeafOpenWay.LeftPush, xOffset));
            });
        }

        public override void ReCal()
        {
            List<Vector2d> ptList = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid).PtList;
            if (ptList.Count != 4 || sashLeafList.Count != sashPartList.Count)
            {
                return;
            }
            List<Vector2d> cornerList = new List<Vector2d>();
            for (int i = 0; i < sashPartList.Count; i++)
            {
                Vector2d p1, p2;
                sashLeafList[i].XOffset = GetSashRect(ptList, sashPartList[i], out p1, out p2);
                cornerList.Add(p1);
                cornerList.Add(p2);
            }
            // The group object moves first; each sash then puts its own object back in place.
            if (AttachObject != null)
            {
                AttachObject.transform.position = DrawCenterPt3;
            }
            for (int i = 0; i < sashLeafList.Count; i++)
            {
                sashLeafList[i].Update(cornerList[2 * i], (Vector2)cornerList[2 * i + 1]);
                sashLeafList[i].ReCal();
            }
        }

        /// <summary>
        /// Sets the lower-left and upper-right corners of the sash for one part of the path code
        /// and returns how far it slides. Also refreshes the area and the group centre.
        /// </summary>
        private double GetSashRect(List<Vector2d> _ptList, string _part, out Vector2d _p1, out Vector2d _p2)
        {
            double minX = _ptList.Min(item => item.x);
            double maxX = _ptList.Max(item => item.x);
            double minY = _ptList.Min(item => item.y);
            double maxY = _ptList.Max(item => item.y);
            area = (maxX - minX) * (maxY - minY);
            centerPt = new Vector2d(0.5 * (minX + maxX), 0.5 * (minY + maxY));

            int glassCount = Math.Max(1, sashPartList.Count(item => item.Length == 2));
            int place = int.Parse(_part.Length == 2 ? _part.Substring(0, 1) : _part.Substring(2, 1));
            double sashWidth = (maxX - minX + (glassCount - 1) * leafWidthM) / glassCount;
            double step = sashWidth - leafWidthM;
            _p1 = new Vector2d(minX + place * step, minY);
            _p2 = new Vector2d(_p1.x + sashWidth, maxY);
            return place + 0.5 < glassCount * 0.5 ? step : -step;
        }
    }
}
