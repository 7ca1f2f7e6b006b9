namespace Assets.Scripts.Comm {
	/// <summary>
	/// 拉杆位置
	/// </summary>
	public enum JoinBarPosition {
		/// <summary>
		/// Mirrors CornerBarPosition member for member, including Any at 0.
		/// </summary>
		Any,
		Left,
		Right,
		Up
	}
}
