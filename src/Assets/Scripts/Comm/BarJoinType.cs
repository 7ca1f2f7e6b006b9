namespace Assets.Scripts.Comm {
	/// <summary>
	/// StraightV is 0 and so the default join. StraightH is 1, unlike in QuaDrangleBarJoinType.
	/// </summary>
	public enum BarJoinType {
		/// <summary>
		/// 竖通
		/// </summary>
		StraightV,

		/// <summary>
		/// 横通
		/// </summary>
		StraightH,

		/// <summary>
		/// 斜通
		/// </summary>
		Straight45,

		/// <summary>
		/// 梯形斜边是竖斜通
		/// </summary>
		StraightV45,

		/// <summary>
		/// 梯形斜边是横斜通
		/// </summary>
		Straight45V,

		/// <summary>
		/// 45度
		/// </summary>
		Strict45,

		/// <summary>
		/// 高梯形斜边是竖斜通
		/// </summary>
		StraightUHDV,
		None,
		Normal,
		StraightR,
		Arc,
		Joint45,
		Vertical,
		Horizental
	}
}
