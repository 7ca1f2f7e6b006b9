/*
 * Sash kinds, glass or screen, with Null as the 0 default.
 */
namespace Assets.Scripts.Comm {
	public enum SashType {
		Null,
		GlassSash,
		ScreenSash
	}
}
