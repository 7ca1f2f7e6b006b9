/*
 * Pairs two CornerBar strips, a head bar and a side bar, placed around the group's local origin.
 * frameJoinPos decides how they sit: for Left and Right they run vertically side by side, and for
 * Top they lie horizontally one above the other. Each bar takes half of the group's span across
 * its axis. UpdateSize stores new corners. ReCal pushes the derived corners into both bars,
 * rebuilds them, then updates the angle label under AttachAngleInfoObject. ReCalHorizontalOffset
 * separately moves the group's object to OriPtM3.
 */
using DG.Tweening;
using System.Collections.Generic;
using Assets.Scripts.Interface;
using Assets.Scripts.Manager;
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 包边线条  包含垂线和一条横
    /// </summary>
    public class CornerBarGroup : CCBase
    {
        /// <summary>
        /// Passed to the side bar on construction, negated for Left and unchanged for Right and
        /// Top, and shown in the angle label by ReCal.
        /// </summary>
        private float cornerAngle;
        private FrameJoinPos frameJoinPos;
        private CornerBar headCornerBar;
        private CornerBar sideCornerBar;
        /// <summary>
        /// Starts empty; this class never adds to it.
        /// </summary>
        public List<CCBase> FrameList;
        public Frame ParentFrame;
        /// <summary>
        /// Optional; when it is set, ReCal updates its children named Line and CValue.
        /// </summary>
        public GameObject AttachAngleInfoObject;

        /// <summary>
        /// Stored and exposed through JoinType; nothing here reads it otherwise.
        /// </summary>
        private FrameJoinType joinType;
        /// <summary>
        /// For Left, the head bar gets AroundCornerHeadWidthM and angle 0. For Right and Top the
        /// roles swap: the side bar gets the head width and the head bar AroundCornerSideWidthM.
        /// Any other join position leaves both bars null, and ReCal then skips them.
        /// </summary>
        public CornerBarGroup(Vector2 _p1, Vector2 _p2, CornerBarPosition cornerBarPosition, FrameJoinPos _frameJoinPos, float _cornerAngle, FrameJoinType _joinType)
        {
            TypeName = "CornerBarGroup";
            P1M = _p1;
            P2M = _p2;
            cornerAngle = _cornerAngle;
            frameJoinPos = _frameJoinPos;
            joinType = _joinType;
            FrameList = new List<CCBase>();
            if (frameJoinPos == FrameJoinPos.Left)
            {
                // For P1M (0,0) and P2M (0.1,2), the head bar runs from (0,0) to (0.05,2) and the
                // side bar from (-0.05,0) to (0,2), splitting the x span on either side of x = 0.
                headCornerBar = new CornerBar(Vector2.zero, new Vector2(0.5f * (P2M - P1M).x, P2M.y - P1M.y), cornerBarPosition,
                    VirtualCCHelper.AroundCornerHeadWidthM, 0);
                sideCornerBar = new CornerBar(new Vector2(0.5f * (P1M - P2M).x, P1M.y), new Vector2(0, P2M.y - P1M.y), cornerBarPosition,
                    VirtualCCHelper.AroundCornerSideWidthM, -_cornerAngle);
            }
            else if (frameJoinPos == FrameJoinPos.Right)
            {
                sideCornerBar = new CornerBar(Vector2.zero, new Vector2(0.5f * (P2M - P1M).x, P2M.y - P1M.y), cornerBarPosition,
                    VirtualCCHelper.AroundCornerHeadWidthM, _cornerAngle);
                headCornerBar = new CornerBar(new Vector2(0.5f * (P1M - P2M).x, P1M.y), new Vector2(0, P2M.y - P1M.y), cornerBarPosition,
                    VirtualCCHelper.AroundCornerSideWidthM, 0);
            }
            else if (frameJoinPos == FrameJoinPos.Top)
            {
                // Top splits the y span instead. For P1M (0,0) and P2M (2,0.1), the side bar runs
                // from (0,0) to (2,0.05) above y = 0 and the head bar from (0,-0.05) to (2,0)
                // below it.
                sideCornerBar = new CornerBar(new Vector2(0, 0), new Vector2((P2M - P1M).x, (P2M.y - P1M.y) * 0.5f),
                    cornerBarPosition,
                    VirtualCCHelper.AroundCornerHeadWidthM, _cornerAngle);
                headCornerBar = new CornerBar(new Vector2(0, -(P2M.y - P1M.y) * 0.5f), new Vector2((P2M - P1M).x, 0),
                    cornerBarPosition,
                    VirtualCCHelper.AroundCornerSideWidthM, 0);
            }
        }

        public CornerBar HeadCornerBar
        {
            get { return headCornerBar; }
            set { headCornerBar = value; }
        }

        public CornerBar SideCornerBar
        {
            get { return sideCornerBar; }
            set { sideCornerBar = value; }
        }
        public override Vector2 CenterPtM
        {
            get { return (P1M + P2M) * 0.5f; }
        }

        /// <summary>
        /// For Left and Right this is the x midpoint at P1M.y, for Top it is P1M.x at the y
        /// midpoint, and otherwise it is the centre. A Left group with P1M (0,0) and P2M (0.1,2)
        /// gives (0.05,0,0).
        /// </summary>
        public Vector3 OriPtM3
        {
            get
            {
                if (frameJoinPos == FrameJoinPos.Left || frameJoinPos == FrameJoinPos.Right)
                {
                    return new Vector3(CenterPtM.x, P1M.y, 0);
                }
                else if (frameJoinPos == FrameJoinPos.Top)
                {
                    return new Vector3(P1M.x, CenterPtM.y, 0);
                }
                return new Vector3(CenterPtM.x, CenterPtM.y, 0);
            }
        }

        public float LengthM
        {
            get { return GetBarlenghtM(); }
        }

        public float LengthMM
        {
            get { return GetBarlenghtM() * 1000; }
        }
        /// <summary>
        /// Returns the signed span: y for Left and Right, x for Top, 0 otherwise.
        /// </summary>
        public float GetBarlenghtM()
        {
            if (IsVertical())
                return (P2M.y - P1M.y);
            else if (IsHorizontal())
                return (P2M.x - P1M.x);
            else
                return 0;
        }

        public bool IsVertical()
        {
            if (frameJoinPos == FrameJoinPos.Left || frameJoinPos == FrameJoinPos.Right)
            {
                return true;
            }
            return false;
        }

        public bool IsHorizontal()
        {
            if (frameJoinPos == FrameJoinPos.Top)
            {
                return true;
            }
            return false;
        }
        public float CornerAngle
        {
            get { return cornerAngle; }
            set { cornerAngle = value; }
        }

        public FrameJoinType JoinType
        {
            get { return joinType; }
            set { joinType = value; }
        }


        /// <summary>
        /// Only moves the group's object to OriPtM3; the bars are not rebuilt.
        /// </summary>
        public virtual void ReCalHorizontalOffset()
        {
            if (AttachObject == null)
            {
                Debug.Log("FROM CornerBarGroup:AttactObject is null");
                return;
            }
            AttachObject.transform.localPosition = OriPtM3;
        }
        /// <summary>
        /// Only stores the corners; ReCal applies them to the bars.
        /// </summary>
        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            P1M = _p1;
            P2M = _p2;
        }
        /// <summary>
        /// Each branch recomputes both bars' corners from the current P1M and P2M, keeping y from
        /// P1M.y to P2M.y for Left and Right, then rebuilds both bars. Each CornerBar.ReCal logs
        /// and returns early when that bar has no AttachObject.
        /// </summary>
        public override void ReCal()
        {
            if (frameJoinPos == FrameJoinPos.Left)
            {
                headCornerBar.UpdateSize(new Vector2(0, P1M.y), new Vector2(0.5f * (P2M - P1M).x, P2M.y));
                sideCornerBar.UpdateSize(new Vector2(0.5f * (P1M - P2M).x, P1M.y), new Vector2(0, P2M.y));
                headCornerBar.ReCal();
                sideCornerBar.ReCal();
            }
            else if (frameJoinPos == FrameJoinPos.Right)
            {
                sideCornerBar.UpdateSize(new Vector2(0, P1M.y), new Vector2(0.5f * (P2M - P1M).x, P2M.y));
                headCornerBar.UpdateSize(new Vector2(0.5f * (P1M - P2M).x, P1M.y), new Vector2(0, P2M.y));
                headCornerBar.ReCal();
                sideCornerBar.ReCal();
            }
            else if (frameJoinPos == FrameJoinPos.Top)
            {
                sideCornerBar.UpdateSize(new Vector2(0, 0), new Vector2((P2M - P1M).x, (P2M.y - P1M.y) * 0.5f));
                headCornerBar.UpdateSize(new Vector2(0, -(P2M.y - P1M.y) * 0.5f), new Vector2((P2M - P1M).x, 0));
                headCornerBar.ReCal();
                sideCornerBar.ReCal();
            }
            // Builds the label's leader line: two points at x = 0, starting at P1M.y and ending
            // 0.1 lower. P1M.y of 0 gives (0,0,0) and (0,-0.1,0).
            Vector3[] vertices4World = new Vector3[]
            {
                new Vector3(0, P1M.y, 0),
                new Vector3(0, P1M.y-0.1f, 0)
            };
            if (AttachAngleInfoObject != null)
            {
                for (int i = 0; i < AttachAngleInfoObject.transform.childCount; i++)
                {
                    Transform childObj = AttachAngleInfoObject.transform.GetChild(i);
                    // Children are matched by exact name; other children are skipped, as are
                    // matching children that lack the expected component.
                    if (childObj.name == "Line")
                    {
                        var lr = childObj.GetComponent<LineRenderer>();
                        if (lr != null)
                        {
                            lr.SetPositions(vertices4World);
                        }
                    }
                    if (childObj.name == "CValue")
                    {
                        // Places the text 0.05 under the line's lower end, at y = P1M.y - 0.15; an
                        // angle of 90 shows as 转角90°.
                        childObj.localPosition = vertices4World[1] + new Vector3(0, -0.05f, 0);
                        var tm = childObj.GetComponent<TextMesh>();
                        if (tm != null)
                        {
                            tm.text = "转角" + CornerAngle + "°";
                        }
                    }
                }
            }
        }
    }
}
