using System.ComponentModel;
using UnityEngine;

namespace Assets.Scripts.Models {
	/// <summary>
	/// UnConfirm is 0, so an unset status means not yet confirmed.
	/// </summary>
	public enum SolutionStaus {
		/// <summary>
		/// 未确认
		/// </summary>
		[Description("未确认")] UnConfirm,

		/// <summary>
		/// 已确认
		/// </summary>
		[Description("已确认")] Confirm
	}
}
