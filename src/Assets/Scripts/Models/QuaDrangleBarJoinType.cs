/*
 * Quadrangle bar joins with Chinese Description text; Straight2D, the last member, has none.
 */
using System.ComponentModel;

namespace Assets.Scripts.Models {
	public enum QuaDrangleBarJoinType {
		[Description("竖通")]
		StraightV,

		[Description("斜接")]
		StraightInclined,

		[Description("横通")]
		StraightH,

		[Description("低点平切")]
		StraightLowCut,
		Straight2D
	}
}
