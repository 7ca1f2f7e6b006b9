/*
 * Label placement; Any is 0 here, so it is the default.
 */
namespace Assets.Scripts.Models {
	/// <summary>
	/// 标注摆放方式
	/// </summary>
	public enum InfoLabelDirection {
		Any,
		HorizentalDown,
		HorizentalUp,
		VerticalLeft,
		VerticalRight
	}
}
