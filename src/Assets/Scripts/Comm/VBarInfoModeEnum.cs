/*
 * Vertical-bar info modes; Null is 0, while None and NoAll are separate values.
 */
namespace Assets.Scripts.Comm {
	public enum VBarInfoModeEnum {
		Null,
		Down,
		Up,
		None,
		NoAll
	}
}
