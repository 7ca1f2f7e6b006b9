/*
 * Models one rectangular opening sash given by a corner p1M and the opposite corner p2M. Cal lays
 * out an outer rectangle and an inner one inset by leafWidthM, and builds four LeafBar pieces
 * joining consecutive corners. It fits a glass pane and an open-way marker to the inner rectangle
 * and places a handle, a lock and two hinges from the outer one. The leaf's pivot is the x of its
 * hinge side at y 0, chosen by leafPos. ReCal rewrites the corner lists in place, hands the new
 * corners to every child, recalculates them and then applies the opening angle; Update only stores
 * new inputs and must be followed by ReCal.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Messages;
using PolyTool;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 扇类
    ///包含扇框杆，玻璃组件，锁，把手，铰链等
    /// </summary>
    public class AnyFixedLeaf : GALSARENDrawBase
    {
        /// <summary>
        /// 任意形状玻璃
        /// </summary>
        private AnyFixedGlass anyGlass;

        /// <summary>
        /// 任意形状开启方式
        /// </summary>
        private AnyFixedLeafOpenWay anyLeafOpenWay;

        /// <summary>
        /// 任意形状锁类
        /// </summary>
        private AnyFixedLeafLock anyLeafLock;

        /// <summary>
        /// 任意形状把手类
        /// </summary>
        private AnyFixedLeafDoorLock anyLeafDoorLock;

        /// <summary>
        /// 铰链0类
        /// </summary>
        private AnyFixedLeafHinge anyLeafHinge0;

        /// <summary>
        /// 铰链1类
        /// </summary>
        private AnyFixedLeafHinge anyLeafHinge1;

        /// <summary>
        /// Four bars, one per edge, built for the corner index pairs 0-1, 1-2, 2-3 and 3-0.
        /// </summary>
        private List<LeafBar> anyLeafBarList;
        /// <summary>
        /// Outer corners in the order p1, (p1.x,p2.y), p2, (p2.x,p1.y). Indices 0 and 2 are the
        /// opposite corners that the children receive.
        /// </summary>
        private List<Vector2d> ptOutList;
        /// <summary>
        /// Inner corners in the same order, each moved leafWidthM toward the middle on both axes.
        /// </summary>
        private List<Vector2d> ptInList;
        private double leafWidthM = 0.05f;

        /// <summary>
        /// 边框连接方式
        /// </summary>
        private BarJoinType frameJoinType = BarJoinType.Straight45;

        /// <summary>
        /// 角度0-90°
        /// </summary>
        private int angle;

        /// <summary>
        /// 扇的开启方式-内开还是外开
        /// </summary>
        private LeafOpenMethod leafOpenMethod;

        /// <summary>
        /// 双开窗的位置，
        /// pos=0扇的位置1
        /// pos=1扇的位置2
        /// </summary>
        private int leafPos = 0;

        public AnyFixedLeaf(Vector2d _p1M, Vector2d _p2M, FrameBase _frm,
            double _leafWidthM, LeafOpenMethod _leafOpenMethod, int _leafPos = 0)
        {
            typeName = this.GetType().Name;
            p1M = _p1M;
            p2M = _p2M;
            leafPos = _leafPos;
            ownFrame = _frm;
            leafWidthM = _leafWidthM;
            leafOpenMethod = _leafOpenMethod;
            Cal();
        }

        /// <summary>
        /// 平开门窗四边连接信息
        /// </summary>
        public List<LeafBar> LeafBarList { get => anyLeafBarList; set => anyLeafBarList = value; }

        /// <summary>
        ///扇玻璃实体
        /// </summary>
        public AnyFixedGlass AnyGlass { get => anyGlass; set => anyGlass = value; }
       
        /// <summary>
        /// 扇的开启方式
        /// </summary>
        public LeafOpenWay LeafOpenWay
        {
            get
            {
                // In with position 0 gives InwardLeft and position 1 gives InwardRight; Out gives
                // the outward pair. Any other method falls back to InwardLeft. Children use this
                // value to pick the hinge side and the handle side.
                if (leafOpenMethod == LeafOpenMethod.In)
                {
                    if (leafPos == 0)
                    {
                        return LeafOpenWay.InwardLeft;
                    }
                    else
                    {
                        return LeafOpenWay.InwardRight;
                    }
                }
                else if (leafOpenMethod == LeafOpenMethod.Out)
                {
                    if (leafPos == 0)
                    {
                        return LeafOpenWay.OutwardLeft;
                    }
                    else
                    {
                        return LeafOpenWay.OutwardRight;
                    }
                }

                return LeafOpenWay.InwardLeft;
            }
        }

        /// <summary>
        /// 返回扇边相对于中心的偏移量
        /// </summary>
        public Vector2d LeafSelfOffset
        {
            get
            {
                if (leafPos == 0)
                {
                    return new Vector2d(p1M.x - centerPt.x, 0f);
                }
                return new Vector2d(p2M.x - centerPt.x, 0);
            }
        }


        /// <summary>
        /// 返回开启方式的
        /// </summary>
        public AnyFixedLeafOpenWay AnyLeafOpenWayObject { get => anyLeafOpenWay; set => anyLeafOpenWay = value; }

        /// <summary>
        /// 边框连接方式
        /// </summary>
        public BarJoinType BarJoinType
        {
            get => frameJoinType;
            set => frameJoinType = value;
        }
        
        /// <summary>
        /// 任意形状锁
        /// </summary>
        public AnyFixedLeafLock AnyLeafLock { get => anyLeafLock; set => anyLeafLock = value; }

        /// <summary>
        /// 开启角度，角度0-90;
        /// </summary>
        public int Angle
        {
            get => angle;
            set => angle = value;
        }

        /// <summary>
        /// 铰链对象0
        /// </summary>
        public AnyFixedLeafHinge AnyLeafHinge0 { get => anyLeafHinge0; set => anyLeafHinge0 = value; }

        /// <summary>
        /// 铰链对象1
        /// </summary>
        public AnyFixedLeafHinge AnyLeafHinge1 { get => anyLeafHinge1; set => anyLeafHinge1 = value; }

        /// <summary>
        /// 绘制扇时的旋转中心坐标
        /// </summary>
        public override Vector3d DrawCenterPt3
        {
            get
            {
                // Matches centerPt: the x of the hinge-side edge at y 0. ReCal moves the attached
                // object here so that turning it swings the leaf about that edge.
                if (leafPos == 0)
                {
                    return new Vector2d(p1M.x, 0f);
                }
                else
                {
                    return new Vector2d(p2M.x, 0f);
                }
            }
        }

        /// <summary>
        /// 任意形状把手
        /// </summary>
        public AnyFixedLeafDoorLock AnyLeafDoorLock { get => anyLeafDoorLock; set => anyLeafDoorLock = value; }

        public override void Cal()
        {
            // Unlike the glass, centerPt here is not the rectangle's middle but the hinge edge:
            // p1M.x for position 0 and p2M.x for position 1.
            centerPt = new Vector2d(leafPos==0?p1M.x:p2M.x, 0f);
            anyLeafBarList = new List<LeafBar>();
            ptOutList = new List<Vector2d>();
            ptInList = new List<Vector2d>();

            ptOutList.Add(p1M);
            ptOutList.Add(new Vector2d(p1M.x, p2M.y));
            ptOutList.Add(p2M);
            ptOutList.Add(new Vector2d(p2M.x, p1M.y));

            // Example: p1 (0,0), p2 (1,1.5) and leafWidthM 0.05 give inner corners (0.05,0.05),
            // (0.05,1.45), (0.95,1.45), (0.95,0.05).
            ptInList.Add(new Vector2d(p1M.x + leafWidthM, p1M.y + leafWidthM));
            ptInList.Add(new Vector2d(p1M.x + leafWidthM, p2M.y - leafWidthM));
            ptInList.Add(new Vector2d(p2M.x - leafWidthM, p2M.y - leafWidthM));
            ptInList.Add(new Vector2d(p2M.x - leafWidthM, p1M.y + leafWidthM));

            // Each bar receives both corner lists plus the pair of indices that forms its edge.
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 0, 1,0f,leafWidthM));
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 1, 2, 0f, leafWidthM));
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 2, 3, 0f, leafWidthM));
            anyLeafBarList.Add(new LeafBar(ownFrame, ptOutList, ptInList, 3, 0, 0f, leafWidthM));

            anyLeafBarList.ForEach(item => {
                item.Cal();
            });

            // Glass and the open-way marker use the inner opposite corners; the lock, handle and
            // hinges use the outer ones. All receive the open way as it stands now.
            anyGlass = new AnyFixedGlass(ptInList[0], ptInList[2], ownFrame);
            anyLeafOpenWay = new AnyFixedLeafOpenWay(ptInList[0], ptInList[2], ownFrame, LeafOpenWay);

            anyLeafLock = new AnyFixedLeafLock(ptOutList[0], ptOutList[2], ownFrame, LeafOpenWay);
            anyLeafDoorLock = new AnyFixedLeafDoorLock(ptOutList[0], ptOutList[2], ownFrame, LeafOpenWay);
            anyLeafHinge0 = new AnyFixedLeafHinge(ptOutList[0], ptOutList[2], OwnFrame, LeafOpenWay, 0);
            anyLeafHinge1 = new AnyFixedLeafHinge(ptOutList[0], ptOutList[2], OwnFrame, LeafOpenWay, 1);

        }

        public override void ReCal()
        {
            // The rotation helper is called with angle 0 here and with Angle at the end, so
            // everything in between is rebuilt between the two calls.
            VirtualSunHouseHelper.SetLeafRotation(AttachObject, LeafOpenWay, 0 );
            centerPt = new Vector2d(leafPos == 0 ? p1M.x : p2M.x, 0f);
            // The lists are filled to four points by Cal; any other count stops ReCal after the
            // rotation reset and the pivot update.
            if (ptOutList.Count != 4 || ptInList.Count != 4)
            {
                return;
            }
            // The existing list objects, the same ones given to the LeafBar constructors, are
            // updated in place rather than replaced.
            ptOutList[0] = p1M;
            ptOutList[1] = new Vector2d(p1M.x, p2M.y);
            ptOutList[2] = p2M;
            ptOutList[3] = new Vector2d(p2M.x, p1M.y);

            ptInList[0] = new Vector2d(p1M.x + leafWidthM, p1M.y + leafWidthM);
            ptInList[1] = new Vector2d(p1M.x + leafWidthM, p2M.y - leafWidthM);
            ptInList[2] = new Vector2d(p2M.x - leafWidthM, p2M.y - leafWidthM);
            ptInList[3] = new Vector2d(p2M.x - leafWidthM, p1M.y + leafWidthM);

            anyGlass.Update(ptInList[0], ptInList[2]);
            anyLeafOpenWay.Update(ptInList[0], ptInList[2], LeafOpenWay);
            // The lock, handle and hinges receive only new corners; their open way stays the one
            // passed when Cal created them. Only the open-way marker gets the current value.
            anyLeafLock.Update(ptOutList[0], ptOutList[2]);
            anyLeafDoorLock.Update(ptOutList[0], ptOutList[2]);
            anyLeafHinge0.Update(ptOutList[0], ptOutList[2]);
            anyLeafHinge1.Update(ptOutList[0], ptOutList[2]);


            if(AttachObject!=null)
            AttachObject.transform.position = DrawCenterPt3;

            // Children are recalculated only after all of them have new corners, so each ReCal
            // works from this call's geometry.
            anyLeafBarList.ForEach(item => {
                item.ReCal();
            });

            anyGlass.ReCal();
            anyLeafOpenWay.ReCal();
            anyLeafLock.ReCal();
            anyLeafDoorLock.ReCal();
            anyLeafHinge0.ReCal();
            anyLeafHinge1.ReCal();

            // The stored Angle is applied last, after positions and meshes are set.
            VirtualSunHouseHelper.SetLeafRotation(AttachObject, LeafOpenWay, Angle );
        }

        /// <summary>
        /// 更新平开窗的左下角和右上角的位置
        /// </summary>
        /// <param name="_p1m"></param>
        /// <param name="_p2m"></param>
        /// <param name="_leafOpenMethod"></param>
        /// <param name="_angle"></param>
        public void Update(Vector2d _p1m, Vector2 _p2m, LeafOpenMethod _leafOpenMethod, int _angle)
        {
            // Only stores inputs; nothing is rebuilt until ReCal runs.
            this.p1M = _p1m;
            this.p2M = _p2m;
            this.leafOpenMethod = _leafOpenMethod;
            this.Angle = _angle;
        }
    }

  
}
