/*
 * Quality levels start at 1, so a default value of 0 matches no member.
 */
namespace Assets.Scripts.Views {
	/// <summary>
	/// Kshow渲染质量(1:极低，2：低，3：中，4：高，5：极高)
	/// </summary>
	public enum KShowRenderLevel {
		XLow = 1,

		Low = 2,

		Middle = 3,

		Hight = 4,

		XHight = 5,
	}
}
