using System.ComponentModel;

namespace Assets.Scripts.Models {
	/// <summary>
	/// Values are pinned explicitly, so they stay fixed if members are added.
	/// </summary>
	public enum SolutionMapCreateMethods {
		/// <summary>
		/// 新增方式
		/// </summary>
		[Description("新增方式")]
		Create = 0,

		/// <summary>
		/// 图库导入方式
		/// </summary>
		[Description("图库导入方式")]
		Import = 1,
	}
}
