/*
 * Door-window variants with Chinese Description text; Null, the 0 default, is described as null.
 */
using System.ComponentModel;

namespace Assets.Scripts.Models {
	public enum DoorWindowType {
		[Description("null")]
		Null,

		[Description("左单耳窗")]
		LeftSingleWindow,

		[Description("右单耳窗")]
		RightSingleWindow,

		[Description("双耳窗")]
		DoubleWindow,
	}
}
