/*
 * Splits a rectangle, given by two corner points, into a left leaf and a right leaf at the
 * midpoint of its x range. It also keeps the settings both leaves share: opening side, swing
 * angle, frame joint style, and floor spring type and value. The constructors choose the leaf
 * class and the opening side, and UpdateLeaf re-splits the rectangle when its corners change.
 * ReCal pushes the shared settings down to both leaves and then has each leaf recalculate itself.
 * Changes to the public fields or properties reach the leaves only on the next ReCal.
 */
using UnityEngine;
using Assets.Scripts;
using Assets.Scripts.Interface;
using Assets.Scripts.UI;

namespace Assets.Scripts.Comm
{
    public class DoubleLeaf : CCBase
    {
        /// <summary>
        /// Swing angle, copied unchanged to both leaves in ReCal, so the two leaves always get the
        /// same value.
        /// </summary>
        public int _angle;                                                                          // 开门角度
        public LeafOpenMethod _OpenMethod;                                                          // 开门方式
        public Leaf _leftLeaf;                                                                      // 左边的门
        public Leaf _rightLeaf;                                                                     // 右边的门
        public float _leafWidthM;                                                                   // 门板宽度 


        private DoorTORMENEXEnum doorTORMENEX;                                    //地弹簧类型
        /// <summary>
        /// Default 255, kept in millimetres; DoorTORMENEX_ZymValueM reads and writes the same field in
        /// metres.
        /// </summary>
        private float doorTORMENEX_ZymValueMM = 255;                                          // 地弹簧重心值 标准门

        private BarJoinType barJoinType = BarJoinType.Straight45;                                       // 拼接方式
        
        public DoubleLeaf(Vector2 _p1, Vector2 _p2, float leafWidthM)
        {
            this.TypeName = "DoubleLeaf";

            this.P1M = _p1;
            this.P2M = _p2;
            
            // The opening side comes from the global default: either inward default makes the door
            // open In, and any other value makes it Out.
            if (VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardLeft || VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardRight)
            {
                this._OpenMethod = LeafOpenMethod.In;
            }
            else
            {
                this._OpenMethod = LeafOpenMethod.Out;
            }
            this._leafWidthM = leafWidthM;

            // _OpenMethod must already be set here, because GetLeftLeafOpenWay reads it. The
            // leaves meet at the x midpoint: for _p1 (0,0) and _p2 (1.6,2.1) the left leaf spans
            // (0,0)-(0.8,2.1) and the right leaf (0.8,0)-(1.6,2.1).
            this._leftLeaf = new Leaf(_p1, new Vector2(0.5f * (_p1.x + _p2.x), _p2.y), GetLeftLeafOpenWay(), this._leafWidthM, "Leaf");
            this._rightLeaf = new Leaf(new Vector2(0.5f * (_p1.x + _p2.x), _p1.y), _p2, GetRightLeafOpenWay(), this._leafWidthM, "Leaf");
           
        }

        public DoubleLeaf(Vector2 _p1, Vector2 _p2, float leafWidthM, string type)
        {
            this.TypeName = "DoubleLeaf";

            this.P1M = _p1;
            this.P2M = _p2;

            if (VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardLeft || VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardRight)
            {
                this._OpenMethod = LeafOpenMethod.In;
            }
            else
            {
                this._OpenMethod = LeafOpenMethod.Out;
            }
            this._leafWidthM = leafWidthM;
            // Only the exact strings "ScreenLeaf" and "GlassLeaf" pick those leaf classes; any
            // other string, including null, gives plain Leaf objects.
            if (type == "ScreenLeaf")
            {
                this._leftLeaf = new ScreenLeaf(_p1, new Vector2(0.5f * (_p1.x + _p2.x), _p2.y), GetLeftLeafOpenWay(), this._leafWidthM);
                this._rightLeaf = new ScreenLeaf(new Vector2(0.5f * (_p1.x + _p2.x), _p1.y), _p2, GetRightLeafOpenWay(), this._leafWidthM);
            }
            else if (type == "GlassLeaf")
            {
                this._leftLeaf = new GlassLeaf(_p1, new Vector2(0.5f * (_p1.x + _p2.x), _p2.y), GetLeftLeafOpenWay(), this._leafWidthM);
                this._rightLeaf = new GlassLeaf(new Vector2(0.5f * (_p1.x + _p2.x), _p1.y), _p2, GetRightLeafOpenWay(), this._leafWidthM);
            }
            else
            {
                this._leftLeaf = new Leaf(_p1, new Vector2(0.5f * (_p1.x + _p2.x), _p2.y), GetLeftLeafOpenWay(), this._leafWidthM, "Leaf");
                this._rightLeaf = new Leaf(new Vector2(0.5f * (_p1.x + _p2.x), _p1.y), _p2, GetRightLeafOpenWay(), this._leafWidthM, "Leaf");
            }

        }

        public BarJoinType BarJoinType
        {
            get { return barJoinType; }
            set { barJoinType = value; }
        }


        public DoorTORMENEXEnum DoorTORMENEX
        {
            get { return doorTORMENEX; }
            set { doorTORMENEX = value; }
        }

        public float DoorTORMENEX_ZymValueMM
        {
            get { return doorTORMENEX_ZymValueMM; }
            set { doorTORMENEX_ZymValueMM = value; }
        }

        /// <summary>
        /// Metre view of the millimetre field: 255 reads as 0.255, and writing 0.3 stores 300.
        /// </summary>
        public float DoorTORMENEX_ZymValueM
        {
            get { return doorTORMENEX_ZymValueMM * 0.001f; }
            set { doorTORMENEX_ZymValueMM = value * 1000; }
        }


        /// <summary>
        /// 更新左右两扇门的范围
        /// </summary>
        /// <param name="_p1"></param>
        /// <param name="_p2"></param>
        public void UpdateLeaf(Vector2 _p1, Vector2 _p2)
        {
            // The stored corners go through VirtualCCHelper.RoundM, while the split below uses the
            // points as they were passed in.
            this.P1M = VirtualCCHelper.RoundM(_p1);
            this.P2M = VirtualCCHelper.RoundM(_p2);

            this._leftLeaf.UpdateLeaf(_p1, new Vector2(0.5f * (_p1.x + _p2.x), _p2.y), GetLeftLeafOpenWay());       // 计算左边的门
            this._rightLeaf.UpdateLeaf(new Vector2(0.5f * (_p1.x + _p2.x), _p1.y), _p2, GetRightLeafOpenWay());
        }

        public override void UpdateSize(Vector2 _p1, Vector2 _p2)
        {
            UpdateLeaf(_p1, _p2);
        }

        public override void ReCal()
        {
            // Re-splits from the stored corners first, so leaf bounds and open ways follow the
            // current _OpenMethod. It then copies the shared settings, and each leaf's ReCal runs
            // last so it sees them.
            UpdateLeaf(P1M,P2M);

            this._leftLeaf.Angle = _angle;
            this._rightLeaf.Angle = _angle;
            this._leftLeaf.BarJoinType = this.BarJoinType;
            this._rightLeaf.BarJoinType = this.BarJoinType;

            _leftLeaf.DoorTORMENEX = DoorTORMENEX;
            // Handed over in metres through the leaf's own property.
            _leftLeaf.DoorTORMENEX_ZymValueM = DoorTORMENEX_ZymValueM;
            _rightLeaf.DoorTORMENEX = DoorTORMENEX;
            _rightLeaf.DoorTORMENEX_ZymValueM = DoorTORMENEX_ZymValueM;

            _leftLeaf.ReCal();
            _rightLeaf.ReCal();
            
        }



        /// <summary>
        /// 获取门的开的方向
        /// </summary>
        /// <returns></returns>
        public LeafOpenWay GetLeftLeafOpenWay()
        {
            // Returns None when _OpenMethod is neither In nor Out; the constructors only ever set
            // In or Out.
            if (_OpenMethod == LeafOpenMethod.In)
            {
                return LeafOpenWay.InwardLeft;
            }
            else if (_OpenMethod == LeafOpenMethod.Out)
            {
                return LeafOpenWay.OutwardLeft;
            }
            else
            {
                return LeafOpenWay.None;
            }
        }

        /// <summary>
        /// 获取右侧门的开门方向
        /// </summary>
        /// <returns></returns>
        public LeafOpenWay GetRightLeafOpenWay()
        {
            if (_OpenMethod == LeafOpenMethod.In)
            {
                return LeafOpenWay.InwardRight;
            }
            else if (_OpenMethod == LeafOpenMethod.Out)
            {
                return LeafOpenWay.OutwardRight;
            }
            else
            {
                return LeafOpenWay.None;
            }
        }




    }
}
