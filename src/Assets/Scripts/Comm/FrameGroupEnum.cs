namespace Assets.Scripts.Comm {
	public enum FrameGroupEnum {
		/// <summary>
		/// Null is 0, so FrameThree to FrameSix are 1 to 4, not their edge counts.
		/// </summary>
		Null,

		/// <summary>
		/// 开启3个边
		/// </summary>
		FrameThree,

		/// <summary>
		/// 开启4个边
		/// </summary>
		FrameFour,

		/// <summary>
		/// 开启5个边
		/// </summary>
		FrameFive,

		/// <summary>
		/// 开启6个边
		/// </summary>
		FrameSix,

		/// <summary>
		/// 弧形框
		/// </summary>
		FrameArc,

		/// <summary>
		/// 其他任意形状框
		/// </summary>
		FrameOther
	}
}
