/*
 * Builds four press-line bars around the axis-aligned rectangle spanned by the two corner points
 * p1M and p2M. Cal lists the outer corners in the order p1, (p1.x,p2.y), p2, (p2.x,p1.y). It
 * insets each corner by lineWidthM to get the inner corners and makes one SashLinePressBar per
 * side at depth zPos, with half-depth halfZLength. Update only stores new corners. ReCal must
 * follow it to rewrite both corner lists in place and hand the current zPos to each bar before
 * that bar recalculates.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 任意门窗簘固定条压缝
    /// </summary>
    public class AnySashFixedLinePress : GALSARENDrawBase
    {
        /// <summary>
        /// 压线组
        /// </summary>
        protected List<SashLinePressBar> linePressBarList;
        /// <summary>
        /// 外部线点组
        /// </summary>
        protected List<Vector2d> ptOutList;
        /// <summary>
        /// 内部线点组
        /// </summary>
        protected List<Vector2d> ptInList;
        /// <summary>
        /// 框架Bar边
        /// </summary>
        protected List<BarBase> barList;
        /// <summary>
        /// zPos
        /// </summary>
        private double zPos = 0f;
        /// <summary>
        /// 压线F宽度
        /// </summary>
        protected double lineWidthM = 0.02f;
        /// <summary>
        /// This default is replaced by the constructor argument before Cal reads it.
        /// </summary>
        private double halfZLength = 0.03f;
        /// <summary>
        /// 任意造型固定条压缝构造函数
        /// </summary>
        /// <param name="_p1M">p1点</param>
        /// <param name="_p2M">p2点</param>
        /// <param name="_frm"></param>
        public AnySashFixedLinePress(Vector2d _p1M, Vector2d _p2M, FrameBase _frm,double _zPos,double _halfZlength)
        {
            // All fields are assigned before Cal, because Cal builds the corners and bars from
            // them.
            this.ownFrame = _frm;
            this.p1M = _p1M;
            this.p2M = _p2M;
            this.zPos = _zPos;
            this.halfZLength = _halfZlength;
            Cal();
        }
        /// <summary>
        /// 压线的Bar组
        /// </summary>
        public List<SashLinePressBar> LinePressBarList { get => linePressBarList; set => linePressBarList = value; }
        public double ZPos { get => zPos; set => zPos = value; }


        public override void Cal()
        {
            // centerPt is the midpoint of the two corners.
            centerPt = 0.5f * (p1M + p2M);
            linePressBarList = new List<SashLinePressBar>();
            ptOutList = new List<Vector2d>();
            ptInList = new List<Vector2d>();
            //外部线点组
            ptOutList.Add(p1M);
            ptOutList.Add(new Vector2d(p1M.x, p2M.y));
            ptOutList.Add(p2M);
            ptOutList.Add(new Vector2d(p2M.x, p1M.y));
            //内部线组
            ptInList.Add(new Vector2d(p1M.x + lineWidthM, p1M.y + lineWidthM));
            ptInList.Add(new Vector2d(p1M.x + lineWidthM, p2M.y - lineWidthM));
            ptInList.Add(new Vector2d(p2M.x - lineWidthM, p2M.y - lineWidthM));
            ptInList.Add(new Vector2d(p2M.x - lineWidthM, p1M.y + lineWidthM));

            // With p1M at the lower left, the sides 0→1, 1→2, 2→3 and 3→0 are the left, top, right
            // and bottom sides. Each is created with height 0.
            linePressBarList.Add(new SashLinePressBar(ownFrame, ptOutList, ptInList, 0, 1, 0, lineWidthM, zPos, halfZLength));
            linePressBarList.Add(new SashLinePressBar(ownFrame, ptOutList, ptInList, 1, 2, 0, lineWidthM, zPos, halfZLength));
            linePressBarList.Add(new SashLinePressBar(ownFrame, ptOutList, ptInList, 2, 3, 0, lineWidthM, zPos, halfZLength));
            linePressBarList.Add(new SashLinePressBar(ownFrame, ptOutList, ptInList, 3, 0, 0, lineWidthM, zPos, halfZLength));
            linePressBarList.ForEach((item) => { item.Cal(); });
        }

        public override void ReCal()
        {

            // Writes into the lists by index, so Cal must already have created them with four
            // entries.
            ptOutList[0] = p1M;
            ptOutList[1] = new Vector2d(p1M.x, p2M.y);
            ptOutList[2] = p2M;
            ptOutList[3] = new Vector2d(p2M.x, p1M.y);
            //内部线组
            ptInList[0] = new Vector2d(p1M.x + lineWidthM, p1M.y + lineWidthM);
            ptInList[1] = new Vector2d(p1M.x + lineWidthM, p2M.y - lineWidthM);
            ptInList[2] = new Vector2d(p2M.x - lineWidthM, p2M.y - lineWidthM);
            ptInList[3] = new Vector2d(p2M.x - lineWidthM, p1M.y + lineWidthM);

            // Setting this class's ZPos does not reach the bars, so the value is copied into each
            // bar here before its ReCal.
            linePressBarList.ForEach((item) => { item.ZPos = zPos;  item.ReCal(); });
        }

        /// <summary>
        /// Only stores the corners. Nothing is rebuilt until ReCal is called.
        /// </summary>
        public void Update(Vector2d _p1m, Vector2d _p2m)
        {
            this.p1M = _p1m;
            this.p2M = _p2m;
        }
    }
}
