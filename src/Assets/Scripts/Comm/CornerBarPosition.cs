namespace Assets.Scripts.Comm {
	/// <summary>
	/// 角框位置
	/// </summary>
	public enum CornerBarPosition {
		/// <summary>
		/// Same members and order as JoinBarPosition, with Any at 0.
		/// </summary>
		Any,
		Left,
		Right,
		Up
	}
}
