/*
 * Builds the four bars of a rectangular frame between two opposite corners, p1M and p2M, with a
 * band lineWidthM wide. Cal lays out the outer corner list and the inset inner corner list, then
 * creates one LinePressBar per side. Update stores new corners, and ReCal then rewrites both lists
 * in place and recalculates each bar, so Update must be followed by ReCal.
 */
namespace Assets.Scripts.Comm
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// AnyFixedLinePress
    /// </summary>
    public class AnyFixedLinePress : GALSARENDrawBase
    {
        /// <summary>
        /// linePressBarList
        /// </summary>
        protected List<LinePressBar> linePressBarList;

        /// <summary>
        /// lineWidthM
        /// </summary>
        protected double lineWidthM = 0.02f;

        /// <summary>
        /// ptOutList
        /// </summary>
        protected List<Vector2d> ptOutList;

        /// <summary>
        /// ptInList
        /// </summary>
        protected List<Vector2d> ptInList;

        /// <summary>
        /// barList
        /// </summary>
        protected List<BarBase> barList;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnyFixedLinePress"/> class.
        /// </summary>
        /// <param name="_p1M">_p1M</param>
        /// <param name="_p2M">_p2M</param>
        /// <param name="_frm">_frm</param>
        public AnyFixedLinePress(Vector2d _p1M, Vector2d _p2M, FrameBase _frm)
        {
            this.ownFrame = _frm;
            this.p1M = _p1M;
            this.p2M = _p2M;
            this.Cal();
        }

        /// <summary>
        /// LinePressBarList
        /// </summary>
        public List<LinePressBar> LinePressBarList
        {
            get { return this.linePressBarList; }
            set { this.linePressBarList = value; }
        }

        /// <summary>
        /// Cal
        /// </summary>
        public override void Cal()
        {
            this.centerPt = 0.5 * (this.p1M + this.p2M);

            this.linePressBarList = new List<LinePressBar>();

            this.ptOutList = new List<Vector2d>();
            this.ptInList = new List<Vector2d>();

            // Outer corners in order p1M, (p1M.x, p2M.y), p2M, (p2M.x, p1M.y). With p1M at the
            // lower left this walks up the left side, across the top, down the right side and back
            // along the bottom.
            this.ptOutList.Add(this.p1M);
            this.ptOutList.Add(new Vector2d(this.p1M.x, this.p2M.y));
            this.ptOutList.Add(this.p2M);
            this.ptOutList.Add(new Vector2d(this.p2M.x, this.p1M.y));

            // Inner corners are each moved lineWidthM toward the inside, which assumes p1M is the
            // lower left and p2M the upper right. Example: p1M (0,0), p2M (1,2) and width 0.02
            // give (0.02,0.02), (0.02,1.98), (0.98,1.98), (0.98,0.02).
            this.ptInList.Add(new Vector2d(this.p1M.x + this.lineWidthM, this.p1M.y + this.lineWidthM));
            this.ptInList.Add(new Vector2d(this.p1M.x + this.lineWidthM, this.p2M.y - this.lineWidthM));
            this.ptInList.Add(new Vector2d(this.p2M.x - this.lineWidthM, this.p2M.y - this.lineWidthM));
            this.ptInList.Add(new Vector2d(this.p2M.x - this.lineWidthM, this.p1M.y + this.lineWidthM));

            // Each bar takes the shared lists plus a pair of consecutive indexes, closing the loop
            // with (3,0). Index i names the same corner in both lists, so the lists must stay in
            // step.
            this.linePressBarList.Add(new LinePressBar(this.ownFrame, this.ptOutList, this.ptInList, 0, 1, 0.0, this.lineWidthM));
            this.linePressBarList.Add(new LinePressBar(this.ownFrame, this.ptOutList, this.ptInList, 1, 2, 0.0, this.lineWidthM));
            this.linePressBarList.Add(new LinePressBar(this.ownFrame, this.ptOutList, this.ptInList, 2, 3, 0.0, this.lineWidthM));
            this.linePressBarList.Add(new LinePressBar(this.ownFrame, this.ptOutList, this.ptInList, 3, 0, 0.0, this.lineWidthM));

            this.linePressBarList.ForEach(item => item.Cal());
        }

        /// <summary>
        /// ReCal
        /// </summary>
        public override void ReCal()
        {
            // Entries are overwritten in place, so the same list objects handed to the bars are
            // kept. This needs the four-entry lists that Cal builds, and the constructor always
            // runs Cal first.
            this.ptOutList[0] = this.p1M;
            this.ptOutList[1] = new Vector2d(this.p1M.x, this.p2M.y);
            this.ptOutList[2] = this.p2M;
            this.ptOutList[3] = new Vector2d(this.p2M.x, this.p1M.y);

            this.ptInList[0] = new Vector2d(this.p1M.x + this.lineWidthM, this.p1M.y + this.lineWidthM);
            this.ptInList[1] = new Vector2d(this.p1M.x + this.lineWidthM, this.p2M.y - this.lineWidthM);
            this.ptInList[2] = new Vector2d(this.p2M.x - this.lineWidthM, this.p2M.y - this.lineWidthM);
            this.ptInList[3] = new Vector2d(this.p2M.x - this.lineWidthM, this.p1M.y + this.lineWidthM);

            this.linePressBarList.ForEach(item => item.ReCal());
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="_p1m">_p1m</param>
        /// <param name="_p2m">_p2m</param>
        public void Update(Vector2d _p1m, Vector2d _p2m)
        {
            // Only stores the corners; nothing is recomputed until ReCal is called.
            this.p1M = _p1m;
            this.p2M = _p2m;
        }
    }
}
