/*
 * Builds the four bars of a rectangular leaf frame from a size given in millimetres and keeps them
 * positioned inside the frame's rectangle. The constructor stores the corners in metres, the join
 * type and the bar width. CalFrame then creates the left, right, top and bottom bars, and ReCal
 * moves those same bar objects after UpdateFrame has changed the size, join type or width. The
 * join type decides which bars run the full length of their side and which are cut short to fit
 * between the others.
 */
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 框扇、
    /// </summary>
    public class LeafFrame : CCBase
    {
        /// <summary>
        /// The four bars made by CalFrame; they stay null until it runs, and ReCal reuses them
        /// rather than making new ones.
        /// </summary>
        public Bar topBar, bottomBar, leftBar, rightBar;
    
        /// <summary>
        /// Holds the same four bars as the fields above, in the order left, right, top, bottom, so
        /// they can be handled together.
        /// </summary>
        public List<Bar> FrameBarList;

        /// <summary>
        /// Corner values used before the frame is calculated, kept in metres and rounded through
        /// the P1MPre/P1MMPre setters.
        /// </summary>
        protected Vector2 p1MPre;

        protected Vector2 p2MPre;

        /// <summary>
        /// Bar width (profile depth) in metres; every bar is offset inward from the frame edge by
        /// this amount.
        /// </summary>
        protected float _leafWidthM;


        protected BarJoinType BarJoinType;


        /// <summary>
        /// 扇连接方式
        /// </summary>
        public Assets.Scripts.Models.FrameJoinType FrmJoinType;

        /// <summary>
        /// 框扇发生拼样时的左右位置，拼样才需要用到
        /// </summary>
        public FrameJoinPos FrmJoinPos;

        /// <summary>
        /// 扇类型
        /// </summary>
        public FrameType FrameType;

        /// <summary>
        /// 固定扇、平开扇、上悬扇、内开上悬、外开上悬
        /// </summary>
        public DoorWindowType DoorWindowType;

        /// <summary>
        /// Turns the millimetre position and size into metres, so P2M is the opposite corner; for
        /// example, P1MM (100, 0) with 800 x 1200 mm gives P1M (0.1, 0) and P2M (0.9, 1.2). No bars
        /// are made here, so CalFrame must run before ReCal.
        /// </summary>
        public LeafFrame(FrameParameter frameParameter, BarJoinType _barJoinType, float leafWidthM) : base()
        {
            TypeName = "LeafFrame";
            P1M = new Vector2(frameParameter.P1MM.x * 0.001f, frameParameter.P1MM.y * 0.001f);
            P2M = new Vector2(P1M.x + frameParameter.WidthMM * 0.001f, P1M.y + frameParameter.HeightMM * 0.001f);

            this.BarJoinType = _barJoinType;

            FrmJoinType = frameParameter.FrmJoinType;
            FrmJoinPos = frameParameter.FrmJoinPos;
            FrameType = frameParameter.FrameType;
            DoorWindowType = frameParameter.DoorWindowType;

            FrameBarList = new List<Bar>();

            _leafWidthM = leafWidthM;
        }

        /// <summary>
        /// 框扇宽度
        /// </summary>
        public float LeafWidthM => _leafWidthM;

        /// <summary>
        /// 用于计算前的参数
        /// </summary>
        public float WidthMPre
        {
            // Pre-calculation width taken from the rounded Pre corners, in metres.
            get => VirtualCCHelper.RoundM(P2MPre.x - P1MPre.x);
        }

        public float WidthMM
        {
            // Converts the metre width to millimetres and rounds the result.
            get => VirtualCCHelper.RoundMM(WidthM * 1000);
        }
        public float HeightMM
        {
            get => VirtualCCHelper.RoundMM(HeightM * 1000);
        }

        public float HeightMPre
        {
            get => VirtualCCHelper.RoundM(P2MPre.y - P1MPre.y);
        }

        public Vector2 P1MMPre
        {
            // The getter turns the stored metres into rounded millimetres, and the setter does the
            // reverse, so both units read the same stored value.
            get => VirtualCCHelper.RoundMM(p1MPre * 1000);
            set => p1MPre = VirtualCCHelper.RoundM(value * 0.001f);
        }

        public Vector2 P2MMPre
        {
            get => VirtualCCHelper.RoundMM(p2MPre * 1000);
            set => p2MPre = VirtualCCHelper.RoundM(value * 0.001f);
        }


        /// <summary>
        /// Same stored corner as P1MMPre but read and written in metres, rounded both ways.
        /// </summary>
        public Vector2 P1MPre
        {
            get => VirtualCCHelper.RoundM(p1MPre);
            set => p1MPre = VirtualCCHelper.RoundM(value);
        }

        public Vector2 P2MPre
        {
            get => VirtualCCHelper.RoundM(p2MPre);
            set => p2MPre = VirtualCCHelper.RoundM(value);
        }

        /// <summary>
        /// Public access to the join type; changing it takes effect on bars only at the next ReCal.
        /// </summary>
        public BarJoinType FrameBarJoinType
        {
            get { return this.BarJoinType; }
            set { this.BarJoinType = value; }
        }


        /// <summary>
        /// The displayed size is the frame's outer size in metres.
        /// </summary>
        public override float KShowWidth => this.WidthM;

        public override float KShowHeight => this.HeightM;

        /// <summary>
        /// Chooses the cut from the join type: Straight45 gives Cut45, while StraightH and Joint45
        /// give Cut90. Any other value keeps the Cut45 default.
        /// </summary>
        public virtual void CalFrame()
        {
            BarCutType barCutType = BarCutType.Cut45;
            if (BarJoinType == BarJoinType.Straight45)
            {
                barCutType = BarCutType.Cut45;
            }
            else if (BarJoinType == BarJoinType.StraightH)
            {
                barCutType = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.Joint45)
            {
                barCutType = BarCutType.Cut90;
            }

            // With a 45° cut every bar spans its whole side, so the ends of adjacent bars overlap
            // in the corner squares, where the mitres meet.
            if (barCutType == BarCutType.Cut45)
            {
                leftBar = new Bar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + _leafWidthM, P2M.y), _leafWidthM);
                rightBar = new Bar(BarPosition.Right, barCutType, new Vector2(P2M.x - _leafWidthM, P1M.y), P2M, _leafWidthM);
                topBar = new Bar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - _leafWidthM), P2M, _leafWidthM);
                bottomBar = new Bar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + _leafWidthM), _leafWidthM);
            }
            else if (barCutType == BarCutType.Cut90)
            {
                // StraightH: the top and bottom bars run the full width, and the side bars sit
                // between them. With P1M (0, 0), P2M (1, 1.5) and width 0.05, the left bar runs
                // from (0, 0.05) to (0.05, 1.45).
                if (BarJoinType == BarJoinType.StraightH)
                {
                    leftBar = new Bar(BarPosition.Left, barCutType, new Vector2(P1M.x, P1M.y + _leafWidthM), new Vector2(P1M.x + _leafWidthM, P2M.y - _leafWidthM), _leafWidthM);
                    rightBar = new Bar(BarPosition.Right, barCutType, new Vector2(P2M.x - _leafWidthM, P1M.y + _leafWidthM), new Vector2(P2M.x, P2M.y - _leafWidthM), _leafWidthM);
                    topBar = new Bar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - _leafWidthM), P2M, _leafWidthM);
                    bottomBar = new Bar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + _leafWidthM), _leafWidthM);
                }
                else if (BarJoinType == BarJoinType.Joint45)
                {
                    leftBar = new Bar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + _leafWidthM, P2M.y), _leafWidthM);
                    rightBar = new Bar(BarPosition.Right, barCutType, new Vector2(P2M.x - _leafWidthM, P1M.y), P2M, _leafWidthM);
                    topBar = new Bar(BarPosition.Top, barCutType, new Vector2(P1M.x + _leafWidthM, P2M.y - _leafWidthM), new Vector2(P2M.x - _leafWidthM, P2M.y), _leafWidthM);
                    bottomBar = new Bar(BarPosition.Bottom, barCutType, new Vector2(P1M.x + _leafWidthM, P1M.y), new Vector2(P2M.x - _leafWidthM, P1M.y + _leafWidthM), _leafWidthM);
                }
                else
                {
                    leftBar = new Bar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + _leafWidthM, P2M.y), _leafWidthM);
                    rightBar = new Bar(BarPosition.Right, barCutType, new Vector2(P2M.x - _leafWidthM, P1M.y), P2M, _leafWidthM);
                    topBar = new Bar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - _leafWidthM), P2M, _leafWidthM);
                    bottomBar = new Bar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + _leafWidthM), _leafWidthM);
                }
            }

            // Bars are appended to the list rather than replacing it, and each bar is then linked
            // back to this frame through OwnElement.
            FrameBarList.Add(leftBar);

            FrameBarList.Add(rightBar);

            FrameBarList.Add(topBar);

            FrameBarList.Add(bottomBar);

            FrameBarList.ForEach(x => x.OwnElement = this);
        }

        /// <summary>
        /// 重新计算
        /// </summary>
        public virtual void UpdateFrame(FrameParameter frameSize, BarJoinType _barJoinType, float barWidth)
        {
            P1M = new Vector2(frameSize.P1MM.x * 0.001f, frameSize.P1MM.y * 0.001f);
            P2M = new Vector2(P1M.x + frameSize.WidthMM * 0.001f, P1M.y + frameSize.HeightMM * 0.001f);

            this.BarJoinType = _barJoinType;

            _leafWidthM = barWidth;

        }
        /// <summary>
        /// 仅仅用于调整extern变化
        /// </summary>
        public override void ReCal()
        {
            // Uses the same join-type-to-cut mapping as CalFrame, so the same join type gives the
            // same layout.
            BarCutType barCutType = BarCutType.Cut45;
            if (BarJoinType == BarJoinType.Straight45)
            {
                barCutType = BarCutType.Cut45;
            }
            else if (BarJoinType == BarJoinType.StraightH)
            {
                barCutType = BarCutType.Cut90;
            }
            else if (BarJoinType == BarJoinType.Joint45)
            {
                barCutType = BarCutType.Cut90;
            }

            // Uses the current width, which UpdateFrame may have changed after CalFrame.
            float barWidth = _leafWidthM;

            // Repositions the existing bar objects with the same geometry rules as CalFrame. If
            // CalFrame has not run yet, these bar fields are still null.
            if (barCutType == BarCutType.Cut45)
            {
                leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + barWidth, P2M.y));
                rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y), P2M);
                topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - barWidth), P2M);
                bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + barWidth));
            }
            else if (barCutType == BarCutType.Cut90)
            {
                if (BarJoinType == BarJoinType.StraightH)
                {
                    leftBar.UpdateBar(BarPosition.Left, barCutType, new Vector2(P1M.x, P1M.y + barWidth), new Vector2(P1M.x + barWidth, P2M.y - barWidth));
                    rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y + barWidth), new Vector2(P2M.x, P2M.y - barWidth));
                    topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - barWidth), P2M);
                    bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + barWidth));
                }
                else if (BarJoinType == BarJoinType.Joint45)
                {
                    leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + barWidth, P2M.y));
                    rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y), P2M);
                    topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x + barWidth, P2M.y - barWidth), new Vector2(P2M.x - barWidth, P2M.y));
                    bottomBar.UpdateBar(BarPosition.Bottom, barCutType, new Vector2(P1M.x + barWidth, P1M.y), new Vector2(P2M.x - barWidth, P1M.y + barWidth));

                }
                else
                {
                    leftBar.UpdateBar(BarPosition.Left, barCutType, P1M, new Vector2(P1M.x + barWidth, P2M.y));

                    rightBar.UpdateBar(BarPosition.Right, barCutType, new Vector2(P2M.x - barWidth, P1M.y), P2M);

                    topBar.UpdateBar(BarPosition.Top, barCutType, new Vector2(P1M.x, P2M.y - barWidth), P2M);

                    bottomBar.UpdateBar(BarPosition.Bottom, barCutType, P1M, new Vector2(P2M.x, P1M.y + barWidth));

                }
            }

            // Each bar recalculates itself only after all four have their new end points, so a
            // bar's own calculation sees the updated layout of the whole frame.
            FrameBarList.ForEach(x => x.ReCal());
        }

    }
}
