/*
 * Reference bar sides; Null is 0, so an unset RefBar reads Null.
 */
namespace Assets.Scripts.Comm {
	public enum RefBarPos {
		Null,
		Up,
		Down,
		Left,
		Right
	}
}
