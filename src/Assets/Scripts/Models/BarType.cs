/*
 * Bar shapes: Line (0, the default), Triangle or Arc.
 */
namespace Assets.Scripts.Models {
	public enum BarType {
		Line,
		Triangle,
		Arc
	}
}
