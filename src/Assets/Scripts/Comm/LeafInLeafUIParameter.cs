/*
 * Plain value bundle of leaf-in-leaf open method, open way, angle and join type.
 */
namespace Assets.Scripts.Comm {
	public struct LeafInLeafUIParameter {
		public LeafInLeafOpenMethod _leafInLeafOpenMethod;
		public LeafOpenWay _leafOpenWay;
		public int _angle;
		public BarJoinType _frameJoinType;
	}
}
