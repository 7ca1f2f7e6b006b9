/*
 * Lays out a rectangular frame between two corner points, with a row of evenly spaced horizontal
 * bars inside it. The constructor builds a LeafFrame from the size in millimetres, and the
 * four-argument form also builds the bars. UpdateSize only stores rounded corners, so ReCal must
 * follow: it repositions the attached object, updates the frame, and then refits or rebuilds the
 * bars. Bar positions come from the corners, leaf width and count current at the moment they are
 * computed.
 */
using System.Collections.Generic;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Comm
{
     /// <summary>
    /// 防盗网窗框
    /// </summary>
    public class SecurityFrame : CCBase
    {
        /// <summary>
        /// Number of bars, 3 unless set by the constructor or SecurityFrameCount; a new value
        /// reaches the bars only at the next ReCal, which then rebuilds the list.
        /// </summary>
        private int securityFrameCount=3;
        public LeafFrame _frame;
        public float _securityFrameLeafWidthM;
        /// <summary>
        /// Fixed bar height of 0.02 m, used both as each bar's size and in the spacing arithmetic.
        /// </summary>
        public float SecurityFrameHeight
        {
            get
            {
                return 0.02f;
               
            }
           
        }
        /// <summary>
        /// 防盗网横梁
        /// </summary>
        private List<Bar> securityBarList;

        BarJoinType frameJoinType = BarJoinType.Straight45;

        public GameObject SecurityListGameObject;


        /// <summary>
        /// The two-point form leaves the leaf width at 0 and the bar list empty, so the first ReCal
        /// with the default count of 3 takes the rebuild branch.
        /// </summary>
        public SecurityFrame(Vector2 p1, Vector2 p2)
        {
            TypeName = "SecurityFrame";
            P1M = p1;
            P2M = p2;
            securityBarList=new List<Bar>();
            CalFrame();
        }
        public SecurityFrame(Vector2 p1, Vector2 p2,float leafWidthM,int _count)
        {
            TypeName = "SecurityFrame";
            P1M = p1;
            P2M = p2;
            _securityFrameLeafWidthM = leafWidthM;
            securityFrameCount = _count;
            securityBarList=new List<Bar>();
            CalFrame();
            CalSecurityBar();
        }

        public override float WidthM
        {
            get { return P2M.x - P1M.x; }
        }

        public override float HeightM
        {
            get { return P2M.y - P1M.y; }
        }

        public override float WidthMM
        {
            get { return WidthM*1000; }
        }

        public override float HeightMM
        {
            get { return HeightM*1000; }
        }

        public Vector2 PosOffset2M
        {
            get { return GetOffset2M(); }
        }

        public Vector3 PosOffset3M
        {
            get { return new Vector3(PosOffset2M.x, PosOffset2M.y, 0); }
        }

        public BarJoinType BarJoinType
        {
            get { return frameJoinType; }
            set { frameJoinType = value; }
        }

        /// <summary>
        /// Returns P1M, so the attached object is anchored at the lower-left corner.
        /// </summary>
        private Vector2 GetOffset2M()
        {
            var center = (this.P2M + this.P1M)*0.5f;
            return this.P1M;
        }

        public override Vector3 P1M3
        {
            get { return new Vector3(P1M.x, P1M.y, 0); }
        }

        /// <summary>
        /// 防盗网支数
        /// </summary>
        public int SecurityFrameCount
        {
            get { return securityFrameCount; }
            set { securityFrameCount = value; }
        }
        /// <summary>
        /// 防盗网梁 列表
        /// </summary>
        public List<Bar> SecurityBarList
        {
            get { return securityBarList; }
            set { securityBarList = value; }
        }

      
        /// <summary>
        /// Appends one bar per count, so it relies on the list being empty when the constructor
        /// calls it.
        /// </summary>
        private void CalSecurityBar()
        {
            for (int i = 0; i < securityFrameCount; i++)
            {
               
                var bar = new Bar(BarPosition.Horizental, BarCutType.Cut90,
                                       GetP1MBySecurityFrameID(i), GetP2MBySecurityFrameID(i), SecurityFrameHeight);
               
                securityBarList.Add(bar);
            }
        }

        private void CalFrame()
        {
            // The frame is described from a local origin with its size in millimetres, while the
            // leaf width is passed on in metres.
            FrameParameter pms = new FrameParameter(
               Vector2.zero,
               WidthMM,
               HeightMM,
               FrameJoinType.Null,
               FrameJoinPos.Null,
               FrameType.Normal,
               DoorWindowType.Null);
            _frame = new LeafFrame(pms, this.BarJoinType, _securityFrameLeafWidthM);
            _frame.CalFrame();

        }

        /// <summary>
        /// Only stores the corners, rounded by VirtualCCHelper.RoundM; nothing is recomputed until
        /// ReCal.
        /// </summary>
        public void UpdateLeaf(Vector2 _p1, Vector2 _p2)
        {
            P1M = VirtualCCHelper.RoundM(_p1);
            P2M = VirtualCCHelper.RoundM(_p2);
        }

        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            UpdateLeaf(_p1,_p2);
        }

        #region ReCal

        public override void ReCal()
        {
            if (AttachObject == null) return;

            AttachObject.transform.localPosition = PosOffset3M;

            // Same parameters as in CalFrame, taken from the current corners, so a size stored by
            // UpdateSize reaches the frame here.
            FrameParameter pms = new FrameParameter(
              Vector2.zero,
              WidthMM,
              HeightMM,
              FrameJoinType.Null,
              FrameJoinPos.Null,
              FrameType.Normal,
              DoorWindowType.Null);
            _frame.UpdateFrame(pms, this.BarJoinType, _securityFrameLeafWidthM);

            _frame.ReCal();

            // SecurityListGameObject must be assigned by this point; it is placed at the world
            // origin, and the bar coordinates are computed from P1M itself rather than relative to
            // it.
            SecurityListGameObject.transform.position = Vector3.zero;


            // When the count is unchanged, existing bars are moved and recomputed. Otherwise the
            // old bars are dropped and a new set is built, not recomputed in this pass.
            if (this.SecurityFrameCount == securityBarList.Count)
            {
                for (int i = 0; i < securityFrameCount; i++)
                {
                    securityBarList[i].UpdateSize(GetP1MBySecurityFrameID(i), GetP2MBySecurityFrameID(i));
                }
                securityBarList.ForEach(item => item.ReCal());

            }
            else
            {
                securityBarList.Clear();
                for (int i = 0; i < securityFrameCount; i++)
                {
                    var bar = new Bar(BarPosition.Horizental, BarCutType.Cut90,
                                      GetP1MBySecurityFrameID(i),GetP2MBySecurityFrameID(i), SecurityFrameHeight);
                    securityBarList.Add(bar);
                    
                }
            }
        }

        /// <summary>
        /// Lower-left corner of bar _id, counted from the bottom from 0. The inner height, less the
        /// leaf width at top and bottom and all bar heights, is split into count+1 equal gaps.
        /// Example: P1M (0,0), P2M (1,1), leaf width 0.05, count 3: gap (1-0.1-0.06)/4 = 0.21, so
        /// bar 0 starts at y 0.26 and bar 2 at 0.05+3*0.21+2*0.02 = 0.72, with x starting at 0.05.
        /// </summary>
        public Vector2 GetP1MBySecurityFrameID(int _id)
        {
            var wallCenterMargin = (P2M.y - P1M.y - _securityFrameLeafWidthM * 2 - securityFrameCount * this.SecurityFrameHeight) / (securityFrameCount + 1);
            return new Vector2(P1M.x + _securityFrameLeafWidthM,
                P1M.y + _securityFrameLeafWidthM + (_id + 1) * wallCenterMargin + _id * this.SecurityFrameHeight);
        }

       
        /// <summary>
        /// Upper-right corner of bar _id, one bar height above its lower edge. With the numbers
        /// above, bar 0 ends at 0.28 and bar 2 at 0.74, leaving the 0.21 gap up to the inner top at
        /// 0.95; x ends at P2M.x less the leaf width. Too many bars for the height make the gap
        /// negative, and the bars then overlap.
        /// </summary>
        public Vector2 GetP2MBySecurityFrameID(int _id)
        {
            var wallCenterMargin = (P2M.y - P1M.y - _securityFrameLeafWidthM * 2 - securityFrameCount * this.SecurityFrameHeight) / (securityFrameCount + 1);
            return new Vector2(P2M.x - _securityFrameLeafWidthM,
              P1M.y + _securityFrameLeafWidthM + (_id + 1) * (wallCenterMargin + this.SecurityFrameHeight));
        }
       

        #endregion

    }
}
