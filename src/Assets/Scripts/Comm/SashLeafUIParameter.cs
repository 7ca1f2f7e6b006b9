/*
 * Sash count, path string, join and open way; pathWayType defaults to null.
 */
namespace Assets.Scripts.Comm {
	public struct SashLeafUIParameter {
		public int count;
		public string pathWayType;
		public BarJoinType frameJoinType;
		public LeafOpenWay leafOpenWay;
	}
}
