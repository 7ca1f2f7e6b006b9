namespace Assets.Scripts.Comm {
	/// <summary>
	/// 表示运行在手机平台还是平板电脑
	/// </summary>
	public enum AppRunPlatform {
		/// <summary>
		/// phone is 0, so an unset platform defaults to phone.
		/// </summary>
		phone,
		pad
	}
}
