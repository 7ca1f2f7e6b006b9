namespace Assets.Scripts.Comm {
	/// <summary>
	/// 任意信息显示方式细分
	/// </summary>
	public enum AnyInfoHShowModeEnum {
		/// <summary>
		/// Same members and order as HBarInfoModeEnum: Null, Right, Left.
		/// </summary>
		Null,
		Right,
		Left
	}
}
