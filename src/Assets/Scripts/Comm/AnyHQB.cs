/*
 * Builds the sash bars and glass inside one opening of a frame, found in HoleInfoGroup by its
 * Guid. The opening's PtList corners become the outer corners, and CalPtIn moves each one inward
 * by the leaf width. One LeafBar is then made per edge, with a bead height from
 * CalLinePressHeight. Arc paths for the inner outline follow, each bar computes itself, and an
 * AnyGlass is built from the bars, inner corners and paths. ReCal repeats these steps on the
 * existing objects.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 绘制扇料
    /// </summary>
    public class AnyHQB : GALSARENDrawBase
    {
        /// <summary>
        /// 所属玻璃
        /// </summary>
        protected AnyGlass anyGlass;

        /// <summary>
        /// 扇料型材列表
        /// </summary>
        protected List<BarBase> anyLeafBarList;
        /// <summary>
        /// 展开角点顶点
        /// </summary>
        protected List<Vector2d> ptOutList;
        /// <summary>
        /// 开启角点顶点
        /// </summary>
        protected List<Vector2d> ptInList;
        /// <summary>
        /// 开启路径点
        /// </summary>
        protected List<List<Vector2d>> ptInPathListGroup;
        /// <summary>
        /// 所在窗洞的标识
        /// </summary>
        protected string holeIndexGuid = string.Empty;
        /// <summary>
        /// 扇料型材宽度
        /// </summary>
        protected double leafWidthM = 0.1f;

        private BarJoinType frameJoinType = BarJoinType.Straight45;

        public AnyHQB(string _holeIndexGuid, FrameBase _frm, double _leafWidthM = 0.1f)
        {
            this.typeName = this.GetType().Name;
            base.DrawQuationType = QuationType.HQB;
            holeIndexGuid = _holeIndexGuid;
            ownFrame = _frm;
            leafWidthM = _leafWidthM;
            // Cal runs in the constructor, so the frame must already hold an opening with this
            // Guid whose PtList is filled. Otherwise Find returns null and Cal throws
            // NullReferenceException.
            Cal();
        }
        /// <summary>
        /// 扇料型材列表
        /// </summary>
        public List<BarBase> LeafBarList
        {
            get { return anyLeafBarList; }
            set { anyLeafBarList = value; }
        }
        /// <summary>
        /// 所属玻璃
        /// </summary>
        public AnyGlass AnyGlass
        {
            get { return anyGlass; }
            set { anyGlass = value; }
        }
        public BarJoinType BarJoinType
        {
            get { return frameJoinType; }
            set { frameJoinType = value; }
        }
        public override Vector3d DrawCenterPt3
        {
            get
            {
                return (Vector3d)Vector3.zero;
            }
        }
        public List<Vector2d> PtOutList
        {
            get { return this.ptOutList; }
            set { this.ptOutList = value; }
        }
        public double Area
        {
            get
            {
                // This is the bounding box of the outer corners, not the polygon: (0,0), (2,0),
                // (1,1) give 2 × 1 = 2. An empty list throws.
                var minX = ptOutList.Min(item => item.x);
                var minY = ptOutList.Min(item => item.y);
                var maxX = ptOutList.Max(item => item.x);
                var maxY = ptOutList.Max(item => item.y);
                return (maxX - minX) * (maxY - minY);
            }
        }
        public override void Cal()
        {
            var holeInfo = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            List<BarBase> tempHoleBarList = holeInfo.BarList;
            List<Vector2d> tempHolePtList = holeInfo.PtList;
            //扇料数量
            int count = tempHolePtList.Count;
            anyLeafBarList = new List<BarBase>();
            ptOutList = new List<Vector2d>();
            ptInList = new List<Vector2d>();
            ptInPathListGroup = new List<List<Vector2d>>();

            // Both lists start as copies so they have the right length; the inner one is
            // overwritten next.
            tempHolePtList.ForEach(item => { ptOutList.Add(item); ptInList.Add(item); });
            ///计算内部角点
            for (int i = 0; i < count; i++)
            {
                // CalPtIn reads the whole outer list, so every outer corner must be set before any
                // inner corner is computed.
                ptInList[i] = VirtualSunHouseHelper.CalPtIn(i, ptOutList, tempHoleBarList, leafWidthM);
            }
            //生成扇料型材
            ///直接生成型材列表，型材属性按照窗洞型材计算
            //1.首先生成型材，顺序和窗洞一致
            for (int i = 0; i < count; i++)
            {
                double inheight = CalLinePressHeight(count, i);
                // Leaf bar i spans corner i to the next corner, and the last wraps to corner 0,
                // matching the opening's bar order.
                anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, i, i == count - 1 ? 0 : i + 1, inheight, leafWidthM));
            }
            //得出圆弧路径点
            CCMathHelper.GetArcPoint(anyLeafBarList, ptInList, ref ptInPathListGroup);
            //anyLeafBarList型材列表
            //ptInPathListGroup，所有路径点
            anyLeafBarList.ForEach(item => { item.Cal(); });
            //生成玻璃
            anyGlass = new AnyGlass(anyLeafBarList, ptInList, ptInPathListGroup,ownFrame);
            anyGlass.HalfZLength = 0.005f;
        }
        public override void ReCal()
        {
            var holeInfo = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            List<BarBase> tempHoleBarList = holeInfo.BarList;
            List<Vector2d> tempHolePtList = holeInfo.PtList;
            //扇料数量
            int count = tempHolePtList.Count;
            // Bars and lists were sized in Cal, so a changed corner count is logged and the old
            // geometry kept.
            if (count != ptOutList.Count)
            {
                Debug.LogError("扇料数量改变，退出处理");
                return;
            }
            if (AttachObject != null)
            {
                AttachObject.transform.position = DrawCenterPt3;
            }
            for (int i = 0; i < count; i++)
            {
                // Lists are overwritten element by element, keeping the instances created in Cal.
                ptOutList[i] = ptInList[i] = tempHolePtList[i];
            }
            ///计算内部角点
            for (int i = 0; i < count; i++)
            {
                ptInList[i] = VirtualSunHouseHelper.CalPtIn(i, ptOutList, tempHoleBarList, leafWidthM);
            }
            for (int i = 0; i < count; i++)
            {
                // Arc edges' bead heights depend on the new corner positions, so all are
                // recomputed before the bars recalculate.
                double innerHeight = CalLinePressHeight(count, i);
                anyLeafBarList[i].HeightM = innerHeight;
            }
            CCMathHelper.GetArcPoint(anyLeafBarList, ptInList, ref ptInPathListGroup);
            anyLeafBarList.ForEach(item => { item.ReCal(); });
            anyGlass.ReCal();
        }
        /// <summary>
        /// 计算扇料的压块
        /// </summary>
        /// <param name="PointCount"></param>
        /// <param name="i"></param>
        /// <returns></returns>
        private double CalLinePressHeight(int PointCount, int i)
        {
            // The default is the opening bar's InHeightM; only an arc FrameBar gets a measured
            // value.
            var holeInfo = ownFrame.HoleInfoGroup.Find(item => item.Guid == holeIndexGuid);
            List<BarBase> tempHoleBarList = holeInfo.BarList;
            double inheight = tempHoleBarList[i].InHeightM;
            if (tempHoleBarList[i].IsArcBar() && tempHoleBarList[i].TypeName == "FrameBar")
            {
                FrameBar tempBar = tempHoleBarList[i] as FrameBar;
                if (tempBar != null)
                {
                    // The height is the gap from the chord midpoint to the inner circle along the
                    // chord normal. The line through the midpoint and a point 10 units along the
                    // normal is cut with the circle, and the crossing nearer the midpoint is kept.
                    // E.g. centre (0,0), inner radius 1, chord (−0.6,0.6)–(0.6,0.6): midpoint
                    // (0,0.6), crossings (0,±1), height 0.4.
                    Line tempLine = new Line(ptOutList[i], ptOutList[i + 1 >= PointCount ? 0 : i + 1]);
                    UnitPoint midP = new UnitPoint((0.5 * (ptOutList[i] + ptOutList[i + 1 >= PointCount ? 0 : i + 1])));
                    Vector2d midPt = new Vector2d(midP.X, midP.Y);
                    Vector2d _div2CenterPt = tempBar.ArcCenterPtWorld;
                    double _div1InRadiusM = tempBar.OutRadiusM - tempBar.BarWidthM;
                    Vector2d px1 = Vector2d.zero;
                    Vector2d px2 = Vector2d.zero;
                    VirtualSunHouseHelper.StraightLineInterCircle(midP, midP.Move(tempLine.Normal * 10d), _div2CenterPt, _div1InRadiusM * _div1InRadiusM, ref px1, ref px2);
                    Vector2d _p = Vector2d.Distance(px1, midPt) < Vector2d.Distance(px2, midPt) ? px1 : px2;
                    inheight = Vector2d.Distance(_p, midPt);
                }
            }
            return inheight;
        }
    }
}
