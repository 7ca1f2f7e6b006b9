/*
 * Label levels one to five; Null is 0 and the default.
 */
namespace Assets.Scripts.Models {
	/// <summary>
	/// 标注类型
	/// </summary>
	public enum InfoLabelType {
		Null,
		Level1,
		Level2,
		Level3,
		Level4,
		Level5,
	}
}
