/*
 * Press line shapes; Normal is 0 and therefore the default value.
 */
namespace Assets.Scripts.Comm {
	public enum LinePressType {
		Normal,
		Vertices,
		TwoConcaveHull
	}
}
