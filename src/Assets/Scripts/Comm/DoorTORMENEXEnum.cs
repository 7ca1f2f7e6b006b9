namespace Assets.Scripts.Comm {
	/// <summary>
	/// KFC的类型
	/// </summary>
	public enum DoorTORMENEXEnum {
		/// <summary>
		/// None is 0, so default parameter structs carry no TORMENEX type.
		/// </summary>
		None,

		/// <summary>
		/// 上门带
		/// </summary>
		Swm,

		/// <summary>
		/// 左右门带
		/// </summary>
		Zym,

		/// <summary>
		/// 带横门带
		/// </summary>
		Hls,
		tormenex_Null
	}
}
