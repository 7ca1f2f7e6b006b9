/*
 * Abstract base for a bar drawn in the scene, which counts as an arc when its arc height is
 * nonzero and as straight otherwise. It stores the width and arc geometry and offers point queries
 * that subclasses override. It also finds where a given line meets the bar, using a circle for arc
 * bars and the bar's own line for straight ones. Each bar keeps two lists of dependent bars.
 * UpdateVector and ReCal push changes from this bar into those lists recursively: SubMinList
 * members have their start points moved to where they cross this bar, and SubMaxList members have
 * their end points moved.
 */
namespace Assets.Scripts.Comm
{
    using System.Collections.Generic;
    using UnityEngine;
    using System;

    public abstract class BarBase : GALSARENDrawBase
    {
        /// <summary>
        /// Width in metres; the arc intersection code takes half of it off the outer radius to
        /// reach the bar's centre line.
        /// </summary>
        protected double barWidthM;
        /// <summary>
        /// IsArcBar compares the magnitude of this value with FloatEpsilon, so zero makes the bar
        /// straight.
        /// </summary>
        protected double heightM;       // 桁架弧度值
        protected double inHeightM;       // 桁架弧度值
        protected const int segments = 32;//桁架弧形信点数
        protected AnyBarType barType;

        #region 弧形桁架专用变量

        /// <summary>
        /// 弧形桁架最高点世界位置
        /// </summary>
        protected Vector2d topPtWorld;
        /// <summary>
        /// 弧形桁架圆心世界位置
        /// </summary>
        protected Vector2d arcCenterPtWorld;

        /// <summary>
        /// 弧形桁架外侧半径
        /// </summary>
        protected double outRadiusM;
        /// <summary>
        /// 最小桁架(桁架角自动优化用)
        /// </summary>
        protected BarBase minBar;
        /// <summary>
        /// 最大桁架(桁架角自动优化用)
        /// </summary>
        protected BarBase maxBar;
        /// <summary>
        /// Bars whose start point follows this bar: UpdateVector moves each one's p1 to where it
        /// crosses this bar, and ReCal recalculates each one after this bar.
        /// </summary>
        protected List<BarBase> subMinList;
        /// <summary>
        /// Bars whose end point follows this bar; UpdateVector moves their p2 instead of their p1.
        /// </summary>
        protected List<BarBase> subMaxList;

        #endregion

        /// <summary>
        /// Both lists are created here so UpdateVector and ReCal can iterate them without null
        /// checks; inHeightM, the radius, the centre and barType keep their defaults until they are
        /// set.
        /// </summary>
        public BarBase(double heightM, double barWidthM)
        {
            this.barWidthM = barWidthM;
            this.heightM = heightM;
            subMinList = new List<BarBase>();
            subMaxList = new List<BarBase>();
        }
        /// <summary>
        /// 桁架的弧度值
        /// </summary>
        public virtual double HeightM
        {
            get { return heightM; }
            set { heightM = value; }
        }
        /// <summary>
        /// 桁架的宽度
        /// </summary>
        public double BarWidthM
        {
            get { return barWidthM; }
            set { barWidthM = value; }
        }
        public double BarWidthMM
        {
            // Metres to millimetres, e.g. 0.05 m reads as 50 mm; the setter converts back the
            // other way.
            get { return barWidthM * 1000f; }
            set { barWidthM = value * 0.001f; }
        }
        /// <summary>
        /// 最小值桁架墙类
        /// </summary>
        public BarBase MinBar
        {
            get
            {
                return minBar;
            }
            set
            {
                minBar = value;
            }
        }
        /// <summary>
        /// 最大桁架墙类
        /// </summary>
        public BarBase MaxBar
        {
            get
            {
                return maxBar;
            }
            set
            {
                maxBar = value;
            }
        }
        public List<BarBase> SubMinList
        {
            get { return subMinList; }
        }
        public List<BarBase> SubMaxList
        {
            get { return subMaxList; }
        }
        public Vector2d ArcCenterPtWorld
        {
            get { return arcCenterPtWorld; }
            set { arcCenterPtWorld = value; }
        }
        public Vector2d TopPtWorld
        {
            get { return topPtWorld; }
            set { topPtWorld = value; }
        }

        public double OutRadiusM
        {
            get { return outRadiusM; }
            set { outRadiusM = value; }
        }
        /// <summary>
        /// 内侧桁架的弧度值
        /// </summary>
        public double InHeightM
        {
            get { return inHeightM; }
            set { inHeightM = value; }
        }
        /// <summary>
        /// 获取桁架外侧坐标
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public virtual Vector2d GetOutPosition(int _index)
        {
            return Vector2d.zero;
        }
        /// <summary>
        /// 获取桁架内侧坐标
        /// </summary>
        /// <param name="_index"></param>
        /// <returns></returns>
        public virtual Vector2d GetInPosition(int _index)
        {
            return Vector2d.zero;
        }
        /// <summary>
        /// 获取桁架双侧点(外侧+内侧)
        /// </summary>
        /// <returns></returns>
        public virtual List<Vector2d> GetBarDoubleSidePt()
        {
            // All outer points come first, then all inner points, as returned by the two
            // overridable methods.
            List<Vector2d> ltDoublePt = new List<Vector2d>();
            List<Vector2d> ltOutSide = GetBarOutSidePt();
            List<Vector2d> ltInSide = GetBarInSidePt();
            ltDoublePt.AddRange(ltOutSide);
            ltDoublePt.AddRange(ltInSide);
            return ltDoublePt;
        }

        /// <summary>
        /// 获取桁架外侧点组
        /// </summary>
        /// <returns></returns>
        public virtual List<Vector2d> GetBarOutSidePt()
        {
            return null;
        }
        /// <summary>
        /// 获取桁架内侧的点组
        /// </summary>
        /// <returns></returns>
        public virtual List<Vector2d> GetBarInSidePt()
        {
            return null;
        }
        /// <summary>
        /// Gives the point where the line from _p1 to _p2 meets this bar: for an arc bar, a circle
        /// around arcCenterPtWorld at the centre-line radius; for a straight bar, the line from p1M
        /// to p2M.
        /// </summary>
        public virtual Vector2d GetIntersection(Vector2d _p1, Vector2d _p2)
        {
            Vector2d pt = Vector2d.zero;
            if (IsArcBar())
            {
                // The circle value passed is the centre-line radius squared, e.g. outRadiusM 3 and
                // barWidthM 0.2 give 2.9 squared, which is 8.41.
                int count = VirtualSunHouseHelper.GetLineInterCircleCount((Vector2)_p1, (Vector2)_p2, (Vector2)arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM));
                Vector2d pt1 = Vector2d.zero;
                Vector2d pt2 = Vector2d.zero;
                VirtualSunHouseHelper.LineInterCircle(_p1, _p2, arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM), ref pt1, ref pt2);
                // With one reported crossing, the point kept is whichever of pt1 and pt2 has the
                // smaller length, that is, the one nearer the world origin.
                if (count == 1)//与该圆相离或相切,找距离起点近的交点
                {
                    pt = pt1.magnitude < pt2.magnitude ? pt1 : pt2;
                }
                else if (count == 2)//2个交点
                {
                    // With two crossings, the point farther from _p1 is kept; any other count
                    // leaves the zero vector as the result.
                    pt = Vector2d.Distance(_p1, pt1) > Vector2d.Distance(_p1, pt2) ? pt1 : pt2;
                }
            }
            else
            {
                pt = VirtualSunHouseHelper.GetIntersection(p1M, p2M, _p1, _p2);
            }
            return pt;
        }
        /// <summary>
        /// 重写指定虚拟吸附
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        /// <returns></returns>
        public virtual bool IsAdsorptiveRange(Vector2d _p1, Vector2d _p2)
        {
            return false;
        }
        /// <summary>
        /// 相交桁架线点结算
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        /// <returns></returns>
        public virtual Vector2d AutoUpdateAdsorptiveRange(Vector2d _p1, Vector2d _p2)
        {
            Vector2d pt = Vector2d.zero;
            if (IsArcBar())
            {
                int count = VirtualSunHouseHelper.GetLineInterCircleCount((Vector2)_p1, (Vector2)_p2, (Vector2)arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM));
                Vector2d pt1 = Vector2d.zero;
                Vector2d pt2 = Vector2d.zero;
                VirtualSunHouseHelper.LineInterCircle(_p1, _p2, arcCenterPtWorld, (outRadiusM - 0.5 * barWidthM) * (outRadiusM - 0.5 * barWidthM), ref pt1, ref pt2);
                if (count == 1)//与该圆相离或相切,找距离起点近的交点
                {
                    pt = pt1.magnitude < pt2.magnitude ? pt1 : pt2;
                }
                else if (count == 2)//2个交点
                {
                    pt = Vector2d.Distance(_p1, pt1) > Vector2d.Distance(_p1, pt2) ? pt1 : pt2;
                }
            }
            else
            {
                pt = VirtualSunHouseHelper.GetIntersection(p1M, p2M, _p1, _p2);
            }
            return pt;
        }
        /// <summary>
        /// 桁架角处的调整
        /// </summary>
        /// <param name="_p1Vector"></param>
        /// <param name="_p2Vector"></param>
        public virtual void UpdateVector(Vector2d _p1Vector, Vector2d _p2Vector)
        {
            // The bar's own ends are set first, so the crossings below are measured against the
            // new line.
            p1MVector = _p1Vector;
            p2MVector = _p2Vector;
            //桁架1
            subMinList.ForEach((item) =>
            {
                //获取内框线交叉点坐标
                Vector2d new_pt1 = VirtualSunHouseHelper.GetIntersection(item.p1MVector, item.p2MVector, p1MVector, p2MVector);//linar.p1巩固物件的起点坐标
                // This call recurses, so the dependent bar's own dependents are updated as well
                // and the change spreads through the whole tree.
                item.UpdateVector(new_pt1, item.p2MVector);
            });
            //桁架二 in line segment , update point p2
            subMaxList.ForEach((item) =>
            {
                //获取交叉点坐标
                Vector2d new_pt1 = VirtualSunHouseHelper.GetIntersection(item.p1MVector, item.p2MVector, p1MVector, p2MVector);
                //移动构件
                item.UpdateVector(item.p1MVector, new_pt1);
            });
        }
        /// <summary>
        /// 重算参数
        /// </summary>
        public override void ReCal()
        {
            // This bar is recalculated first, then every SubMinList member and every SubMaxList
            // member, each of which recurses into its own lists.
            base.ReCal();
            subMinList.ForEach((item) =>
            {
                item.ReCal();
            });
            subMaxList.ForEach((item) =>
            {
                item.ReCal();
            });
        }
        public bool IsArcBar()
        {
            // Example: a heightM of 0 gives a straight bar and 0.3 gives an arc; negative heights
            // also count as arcs.
            return Math.Abs(heightM) > VirtualSunHouseHelper.FloatEpsilon ? true : false;
        }
    }
}
