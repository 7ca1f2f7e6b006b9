/*
 * Label placement choices for any-edge labels; Null is 0, the default.
 */
namespace Assets.Scripts.Comm {
	/// <summary>
	/// 任意边标注方式细分
	/// </summary>
	public enum AnyInfoLabelDirection {
		Null,
		HorizentalDown,
		HorizentalUp,
		VerticalLeft,
		VerticalRight,
		Any
	}
}
