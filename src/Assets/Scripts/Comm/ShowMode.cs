/*
 * Display modes; TwoDMode is 0, so it is the default, not None.
 */
namespace Assets.Scripts.Comm {
	/// <summary>
	/// 显示模式(CAD模式和两维模式用2D，三维模式用3D)
	/// </summary>
	public enum ShowMode {
		TwoDMode,
		ThreeDMode,
		None,

		CADMode,
		FourDMode,
		TwoDimenMode,
		TwoDMouse
	}
}
