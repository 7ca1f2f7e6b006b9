/*
 * Leaf open way, angle, frame join and door TORMENEX settings passed as one value; a default
 * instance has open way None and TORMENEX type None.
 */
namespace Assets.Scripts.Comm {
    public struct LeafUIParameter {
        public LeafOpenWay _leafOpenWay;
        public int _angle;
        public BarJoinType _frameJoinType;

        /// <summary>
        /// KFC的类型
        /// </summary>
        public DoorTORMENEXEnum _doorTORMENEX;

        /// <summary>
        /// 左右门带高度值
        /// </summary>
        public float _doorTORMENEX_ZymValue;
    }
}
