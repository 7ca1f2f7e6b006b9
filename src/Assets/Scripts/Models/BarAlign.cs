/*
 * Bar alignment; Center is 0, so alignment defaults to Center.
 */
namespace Assets.Scripts.Models {
	public enum BarAlign {
		Center,
		Top,
		Bottom,
		Left,
		Right
	}
}
