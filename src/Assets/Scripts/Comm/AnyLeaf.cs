/*
 * Builds a sash that fills one frame hole: from the hole's corner points it derives outer and
 * inner outlines, one LeafBar per edge, the glass inside the inner outline, and the open-way
 * marker, window lock, door lock and two hinges. Cal creates these once, and ReCal rewrites the
 * same objects when the hole moves or resizes, as long as its corner count is unchanged. Every
 * call looks the hole up by GUID, so the hole must still be in HoleInfoGroup, or Find returns null
 * and the next access throws. The open way chooses the corner the attached object sits at and is
 * passed on to the parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 扇
    /// </summary>
    public class AnyLeaf : GALSARENDrawBase
    {
        protected string holeIndexGuid = string.Empty;

        /// <summary>
        /// 扇宽度
        /// </summary>
        protected double leafWidthM = 0.05f;

        /// <summary>
        /// 杆件连接方式
        /// </summary>
        private BarJoinType frameJoinType = BarJoinType.Straight45;

        protected AnyGlass anyGlass;

        /// <summary>
        /// Index i holds the bar from corner i to corner i+1, with the last bar closing back to
        /// corner 0.
        /// </summary>
        protected List<BarBase> anyLeafBarList;
        /// <summary>
        /// A copy of the hole's points; ptInList has the same length and holds each matching inner
        /// corner, one leaf width inside.
        /// </summary>
        protected List<Vector2d> ptOutList;
        protected List<Vector2d> ptInList;

        /// <summary>
        /// Inner path points along arc edges, filled by GetArcPoint and handed to the glass.
        /// </summary>
        protected List<List<Vector2d>> ptInPathListGroup;

        /// <summary>
        /// Opening angle, applied by ReCal after the geometry has been rebuilt with the leaf
        /// unrotated.
        /// </summary>
        private int angle;
        private LeafOpenWay leafOpenWay;

        private Vector3d leafLeftDownPos;
        private Vector3d leafSelfOffset;

        private AnyLeafOpenWay anyLeafOpenWay;
        private AnyLeafLock anyLeafLock;

        private AnyLeafHinge anyLeafHinge0;
        private AnyLeafHinge anyLeafHinge1;

        private AnyLeafDoorLock anyLeafDoorLock;

        public AnyLeaf(string _holeIndexGuid, FrameBase _frm, double _leafWidthM)
        {
            typeName = this.GetType().Name;
            DrawQuationType = QuationType.GlassLeaf;

            holeIndexGuid = _holeIndexGuid;
            ownFrame = _frm;
            leafWidthM = _leafWidthM;
            // The open way is read from configuration before Cal, because Cal passes it to every
            // fitting it creates and uses it for the offset.
            this.leafOpenWay = VirtualSunHouseHelper.ParaConfig.LeafDefaultOpenWay;
            Cal();
        }

        /// <summary>
        /// 扇料列表
        /// </summary>
        public List<BarBase> LeafBarList
        {
            get { return anyLeafBarList; }
            set { anyLeafBarList = value; }
        }

        /// <summary>
        /// 扇玻璃
        /// </summary>
        public AnyGlass AnyGlass
        {
            get { return anyGlass; }
            set { anyGlass = value; }
        }

        /// <summary>
        /// 门窗开启方式
        /// </summary>
        public LeafOpenWay LeafOpenWay
        {
            get { return leafOpenWay; }
            set
            {
                // Setting the open way also updates the fittings and rebuilds the sash, so Cal
                // must already have run.
                SetLeafOpenWay(value);
            }
        }

        /// <summary>
        /// 扇左下节点旋转前位置
        /// </summary>
        public Vector3d LeafLeftDownPos
        {
            get { return leafLeftDownPos; }
            set
            {
                leafLeftDownPos = value;
            }
        }

        /// <summary>
        /// 扇偏移量
        /// </summary>
        public Vector3d LeafSelfOffset
        {
            get { return leafSelfOffset; }
            set
            {
                leafSelfOffset = value;
            }
        }

        /// <summary>
        /// 窗户开合标识图元 
        /// </summary>
        public AnyLeafOpenWay AnyLeafOpenWayObject
        {
            get
            {
                return anyLeafOpenWay;
            }
            set
            {
                anyLeafOpenWay = value;
            }
        }
        /// <summary>
        /// 窗户锁
        /// </summary>
        public AnyLeafLock AnyLeafLock
        {
            get
            {
                return anyLeafLock;
            }
            set
            {
                anyLeafLock = value;
            }
        }

        /// <summary>
        /// 窗户铰链0
        /// </summary>
        public AnyLeafHinge AnyLeafHinge0
        {
            get
            {
                return anyLeafHinge0;
            }
            set
            {
                anyLeafHinge0 = value;
            }
        }

        /// <summary>
        /// 窗户铰链1
        /// </summary>
        public AnyLeafHinge AnyLeafHinge1
        {
            get
            {
                return anyLeafHinge1;
            }
            set
            {
                anyLeafHinge1 = value;
            }
        }

        /// <summary>
        /// 就铝连结构
        /// </summary>
        public BarJoinType BarJoinType
        {
            get
            {
                return frameJoinType;
            }
            set
            {
                frameJoinType = value;
            }
        }

        public int Angle
        {
            set
            {
                angle = value;
            }
            get
            {
                return angle;
            }
        }
        public override Vector3d DrawCenterPt3
        {
            // The attached object is placed at the hole's lower-left point plus the corner offset
            // that the open way selects.
            get { return LeafLeftDownPos + LeafSelfOffset; }
        }

        public List<Vector2d> PtOutList
        {
            get { return ptOutList; }
            set { ptOutList = value; }
        }

        public AnyLeafDoorLock AnyLeafDoorLock
        {
            get
            {
                return anyLeafDoorLock;
            }
            set
            {
                anyLeafDoorLock = value;
            }
        }

        public double Area
        {
            get
            {
                // Area of the outer outline's bounding box, e.g. corners (0,0), (1.2,0), (1.2,2),
                // (0,2) give 2.4 m²; for an arched outline this is larger than the enclosed area.
                double pointX1 = ptOutList.Min(item => item.x);
                double pointY1 = ptOutList.Min(item => item.y);
                double pointX2 = ptOutList.Max(item => item.x);
                double pointY2 = ptOutList.Max(item => item.y);

                return (pointX2 - pointX1) * (pointY2 - pointY1);
            }
        }
        /// <summary>
        /// 绘制数据
        /// </summary>
        public override void Cal()
        {
            //墙面洞口信息
            var hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);

            //孔洞杆件列表
            var barList = hole.BarList;

            //孔洞点列表
            var pt = hole.PtList;
            //洞口点个数
            var cnt = pt.Count;

            //开计算窗单元结果列表
            anyLeafBarList = new List<BarBase>();

            // The lists are created only here; ReCal refills these same objects.
            ptOutList = new List<Vector2d>();
            ptInList = new List<Vector2d>();

            //内扇路径点
            ptInPathListGroup = new List<List<Vector2d>>();

            // ptInList starts as a copy of the outer points so it has one slot per corner before
            // CalPtIn overwrites each one.
            pt.ForEach(item =>
            {
                ptOutList.Add(item);
                ptInList.Add(item);
            });

            //计算扇内侧点
            for (int j = 0; j < cnt; j++)
            {
                // Each inner corner is computed from the whole outer outline and the hole bars, so
                // all outer points must be in place first.
                ptInList[j] = VirtualSunHouseHelper.CalPtIn(j, ptOutList, barList, leafWidthM);
            }

            for (int i = 0; i < cnt; i++)
            {
                var linePressHeight = CalLinePressHeight(cnt, i);

                // With four corners the bars are 0–1, 1–2, 2–3 and 3–0.
                anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, i, i == cnt - 1 ? 0 : i + 1, linePressHeight, leafWidthM));

            }
            // Arc inner paths are computed before the bars' Cal runs, and the bars are calculated
            // before the glass is built from them.
            CCMathHelper.GetArcPoint(anyLeafBarList, ptInList, ref ptInPathListGroup);

            anyLeafBarList.ForEach(item => item.Cal());

            anyGlass = new AnyGlass(anyLeafBarList, ptInList, ptInPathListGroup, ownFrame);
            anyLeafOpenWay = new AnyLeafOpenWay(holeIndexGuid, ownFrame, leafOpenWay);
            anyLeafLock = new AnyLeafLock(holeIndexGuid, ownFrame, leafOpenWay);
            anyLeafDoorLock = new AnyLeafDoorLock(holeIndexGuid, ownFrame, leafOpenWay);
            anyLeafHinge0 = new AnyLeafHinge(holeIndexGuid, OwnFrame, leafOpenWay, 0);
            anyLeafHinge1 = new AnyLeafHinge(holeIndexGuid, OwnFrame, leafOpenWay, 1);

            // Positioning comes last because the offset depends on the current open way.
            leafLeftDownPos = VirtualSunHouseHelper.GetHoleLeftDown(pt);
            leafSelfOffset = GetLeafSelfOffset();
        }
        public override void ReCal()
        {
            // The leaf is turned back to angle 0 first, so the geometry and position are rebuilt
            // unrotated; the stored Angle is applied again at the end.
            VirtualSunHouseHelper.SetLeafRotation(AttachObject, this.LeafOpenWay, 0);
            //墙面洞口信息
            var hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);

            //孔洞杆件列表
            var barList = hole.BarList;

            //孔洞点列表
            var pt = hole.PtList;
            //洞口点个数
            var cnt = pt.Count;

            // The bars, inner points and fittings were built for the original corner count; if the
            // hole gained or lost corners, nothing is updated and the leaf stays at angle 0.
            if (cnt != ptOutList.Count)
            {
                Debug.LogError("扇料数量改变，退出处理");
                return;
            }

            leafLeftDownPos = VirtualSunHouseHelper.GetHoleLeftDown(pt);
            leafSelfOffset = GetLeafSelfOffset();

            if (AttachObject != null)
            {
                AttachObject.transform.position = DrawCenterPt3;
            }

            //更新节点列表

            for (int i = 0; i < cnt; i++)
            {
                // The existing lists, which Cal handed to every LeafBar and to AnyGlass, are
                // overwritten in place rather than replaced.
                ptOutList[i] = ptInList[i] = pt[i];
            }

            //计算扇内侧点
            for (int i = 0; i < cnt; i++)
            {
                ptInList[i] = VirtualSunHouseHelper.CalPtIn(i, ptOutList, barList, leafWidthM);
            }

            // Existing bars only get a new height; they are not created again.
            for (int i = 0; i < cnt; i++)
            {
                var linePressHeight = CalLinePressHeight(cnt, i);
                anyLeafBarList[i].HeightM = linePressHeight;
            }
            CCMathHelper.GetArcPoint(anyLeafBarList, ptInList, ref ptInPathListGroup);
            anyLeafBarList.ForEach(item => item.ReCal());

            anyGlass.ReCal();

            anyLeafOpenWay.ReCal();

            anyLeafLock.ReCal();

            // SetLeafOpenWay does not update the door lock, so the door lock copies the open way
            // from the window lock here, after that lock has been refreshed.
            anyLeafDoorLock.LeafOpenWay = anyLeafLock.LeafOpenWay;
            anyLeafDoorLock.ReCal();

            anyLeafHinge0.ReCal();
            anyLeafHinge1.ReCal();

            VirtualSunHouseHelper.SetLeafRotation(AttachObject, this.LeafOpenWay, Angle);
        }

        /// <summary>
        /// 设置开启方式
        /// </summary>
        /// <param name="_leafOpenWay"></param>
        private void SetLeafOpenWay(LeafOpenWay _leafOpenWay)
        {
            // The new value is stored before the parts are updated and before ReCal, which reads
            // it for the offset.
            leafOpenWay = _leafOpenWay;

            //设置开窗形式后更新开窗标记
            if (this.anyLeafOpenWay != null)
            {
                this.anyLeafOpenWay.LeafOpenWay = this.leafOpenWay;
            }

            //设置开窗形式后更新锁窗标记
            if (this.anyLeafLock != null)
            {
                this.anyLeafLock.LeafOpenWay = this.leafOpenWay;
            }

            //更新铰链图元
            if (this.anyLeafHinge0 != null)
            {
                this.anyLeafHinge0.LeafOpenWay = this.leafOpenWay;
            }
            if (this.anyLeafHinge1 != null)
            {
                this.anyLeafHinge1.LeafOpenWay = this.leafOpenWay;
            }

            ReCal();
        }

        /// <summary>
        /// 获取扇偏移量
        /// </summary>
        /// <returns></returns>
        private Vector2d GetLeafSelfOffset()
        {
            //墙面洞口信息
            var hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            var pt = hole.PtList;

            Vector2d leftDown = VirtualSunHouseHelper.GetHoleLeftDown(pt);
            Vector2d lenWi = VirtualSunHouseHelper.GetHoleCenter(pt);

            // sx and sy are twice the distance from the lower-left point to the hole center, e.g.
            // lower-left (0,0) and center (0.6,1) give sx 1.2 and sy 2.
            double sx = 2.0f * (lenWi.x - leftDown.x);
            double sy = 2.0f * (lenWi.y - leftDown.y);

            double sxHalf = sx * 0.5f;
            double syHalf = sy * 0.5f;

            Vector2d offsetVector = Vector2d.zero;

            // Left- and down-opening ways keep the lower-left point; right-opening ways move to
            // lower right (sx,0); up-opening ways move to upper left (0,sy); OutwardRightUp moves
            // to upper right; None and any other value keep lower left.
            if (leafOpenWay == LeafOpenWay.InwardLeft || leafOpenWay == LeafOpenWay.OutwardLeft || leafOpenWay == LeafOpenWay.InwardLeftDown || leafOpenWay == LeafOpenWay.InwardDown || leafOpenWay == LeafOpenWay.OutwardDown)
            {
                offsetVector = Vector2d.zero;
            }
            else if (leafOpenWay == LeafOpenWay.InwardRight || leafOpenWay == LeafOpenWay.OutwardRight || leafOpenWay == LeafOpenWay.InwardRightDown)
            {
                offsetVector = new Vector2d(sx, 0);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardUp || leafOpenWay == LeafOpenWay.OutwardLeftUp || leafOpenWay == LeafOpenWay.InwardUp)
            {
                offsetVector = new Vector2d(0, sy);
            }
            else if (leafOpenWay == LeafOpenWay.OutwardRightUp)
            {
                offsetVector = new Vector2d(sx, sy);
            }
            else if (leafOpenWay == LeafOpenWay.None)
            {
                offsetVector = Vector2d.zero;
            }
            else
            {
                offsetVector = Vector2d.zero;
            }

            return offsetVector;
        }

        /// <summary>
        /// Returns the height for bar i: the hole bar's inner height, or for an arc FrameBar the
        /// distance from the chord midpoint to the arc's inner edge.
        /// </summary>
        private double CalLinePressHeight(int PointCount, int i)
        {
            //墙面洞口信息
            var hole = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);

            //孔洞杆件列表
            var barList = hole.BarList;

            double linePressHeight = barList[i].InHeightM;

            if (barList[i].IsArcBar() && barList[i].TypeName == "FrameBar")
            {
                FrameBar arcBar = barList[i] as FrameBar;

                if (arcBar != null)
                {
                    // The chord joins outer point i to the next one, wrapping to point 0 after the
                    // last.
                    Line line = new Line(ptOutList[i], ptOutList[i + 1 >= PointCount ? 0 : i + 1]);

                    UnitPoint pt = new UnitPoint(0.5 * (ptOutList[i] + ptOutList[i + 1 >= PointCount ? 0 : i + 1]));

                    Vector2d ptPos = new Vector2d(pt.X, pt.Y);

                    var dAO = arcBar.ArcCenterPtWorld;
                    // Radius of the arc's inner edge: the outer radius minus the bar width, around
                    // the arc center.
                    var outR = arcBar.OutRadiusM - arcBar.BarWidthM;
                    Vector2d pt1 = Vector2d.zero;
                    Vector2d pt2 = Vector2d.zero;

                    // The line through the chord midpoint along the chord normal meets that circle
                    // at two points, and the nearer one gives the height. For a 2 m chord on a 1 m
                    // circle centred at the chord midpoint, both points are 1 m away, so the
                    // height is 1 m.
                    VirtualSunHouseHelper.StraightLineInterCircle(pt, pt.Move(line.Normal * 10), dAO, outR * outR, ref pt1, ref pt2);

                    Vector2d pt3 = Vector2d.Distance(pt1, ptPos) < Vector2d.Distance(pt2, ptPos) ? pt1 : pt2;

                    linePressHeight = Vector2d.Distance(pt3, ptPos);
                }
            }

            return linePressHeight;
        }
    }
}
