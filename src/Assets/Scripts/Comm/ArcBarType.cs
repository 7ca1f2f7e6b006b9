namespace Assets.Scripts.Comm {
	/// <summary>
	/// 弧形框的细分类型
	/// </summary>
	public enum ArcBarType {
		/// <summary>
		/// 横
		/// </summary>
		Horizental = 1,

		/// <summary>
		/// 竖
		/// </summary>
		Vertical = 2,

		/// <summary>
		/// 框形弧
		/// </summary>
		FrameArc = 3,

		/// <summary>
		/// 异形框
		/// </summary>
		FrameUC = 4
	}
}
