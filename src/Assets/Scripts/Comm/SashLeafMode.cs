/*
 * Sash leaf layouts; None is 0, so unset values read None.
 */
namespace Assets.Scripts.Comm {
	public enum SashLeafMode {
		None,
		Normal,
		LeftFixedMode,
		RightFixedMode,
	}
}
