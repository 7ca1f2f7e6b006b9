using System.ComponentModel;

namespace Assets.Scripts.Models {
	/// <summary>
	/// UnConfirm is 0, so a default-initialised status reads as unconfirmed.
	/// </summary>
	public enum SolutionMapStatus {
		[Description("未确认")]
		UnConfirm,

		/// <summary>
		/// 未发送
		/// </summary>
		[Description("未发送")]
		UnSend,

		/// <summary>
		/// 已发送
		/// </summary>
		[Description("已发送")]
		Send,

	}
}
