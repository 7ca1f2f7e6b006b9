namespace Assets.Scripts.Comm {
	/// <summary>
	/// 任意信息显示方式细分
	/// </summary>
	public enum AnyInfoVShowModeEnum {
		/// <summary>
		/// Same members and order as VBarInfoModeEnum: Null, Down, Up.
		/// </summary>
		Null,
		Down,
		Up
	}
}
