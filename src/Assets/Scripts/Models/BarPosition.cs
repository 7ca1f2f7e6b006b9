/*
 * Bar positions; FrameCASAny comes first, so it is the 0 default.
 */
namespace Assets.Scripts.Models {
	public enum BarPosition {
		FrameCASAny,
		Top,
		Right,
		Bottom,
		Left,
		Horizental,
		Vertical,
		AnyHorizental,
		AnyVertical,
		Any,
		FrameUC,
		FrameTF
	}
}
