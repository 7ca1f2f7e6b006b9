/*
 * Bar orientation: Any (0, the default), Horizental or Vertical.
 */
namespace Assets.Scripts.Comm {
	public enum LineBarType {
		Any,
		Horizental,
		Vertical
	}
}
