/*
 * Five label levels plus Null, which is 0 and the default.
 */
namespace Assets.Scripts.Comm {
	/// <summary>
	/// 任意边标注细分
	/// </summary>
	public enum AnyInfoLabelType {
		Null,
		Level1,
		Level2,
		Level3,
		Level4,
		Level5
	}
}
