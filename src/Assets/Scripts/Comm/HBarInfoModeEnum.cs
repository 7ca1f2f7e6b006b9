namespace Assets.Scripts.Comm {
	/// <summary>
	/// 横边信息显示方式细分
	/// </summary>
	public enum HBarInfoModeEnum {
		/// <summary>
		/// Null is 0, the value of a default-initialised field.
		/// </summary>
		Null,
		Right,
		Left,
		None,
		NoAll
	}
}
