/*
 * Three opening methods; Fixed is 0, so an unset field reads Fixed.
 */
namespace Assets.Scripts.Comm {
	public enum LeafOpenMethod {
		Fixed,
		In,
		Out
	}
}
