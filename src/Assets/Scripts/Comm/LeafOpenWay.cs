/*
 * Opening ways for a leaf; the first nineteen members carry Chinese Description attributes, while
 * the members from NoWay onward have none.
 */
using System.ComponentModel;

namespace Assets.Scripts.Comm {
	public enum LeafOpenWay {
		/// <summary>
		/// None is 0, so a default LeafOpenWay is this member, described as fixed.
		/// </summary>
		[Description("固定")]
		None,

		[Description("外右开")]
		OutwardRight,

		[Description("外左开")]
		OutwardLeft,

		[Description("外悬")]
		OutwardUp,

		[Description("外上悬右开")]
		OutwardRightUp,

		[Description("外上悬左开")]
		OutwardLeftUp,

		[Description("内右开")]
		InwardRight,

		[Description("内左开")]
		InwardLeft,

		[Description("内倒")]
		InwardDown,

		[Description("内倒右开")]
		InwardRightDown,

		[Description("内倒左开")]
		InwardLeftDown,

		[Description("左推")]
		LeftPush,

		[Description("右推")]
		RigthPush,

		[Description("左右推")]
		LeftRigthPush,

		[Description("上推")]
		UpPush,

		[Description("下推")]
		DownPush,

		[Description("上下推")]
		UpDownPush,

		[Description("外倒")]
		OutwardDown,

		[Description("内悬")]
		InwardUp,
		/// <summary>
		/// Values keep counting up from InwardUp, so reordering or inserting members above shifts
		/// every number from here on.
		/// </summary>
		NoWay,
		Other,
		Null,
		HoldLeft,
		HoldRight,
		OutLeft,
		OutRight,
		Glided,
		UnKonwn,
		UnOpen
	}
}
