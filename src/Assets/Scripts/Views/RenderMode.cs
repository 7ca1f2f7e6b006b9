namespace Assets.Scripts.Views {
	/// <summary>
	/// 渲染模式
	/// </summary>
	public enum RenderMode {
		/// <summary>
		/// DoubleRender is 0, so an unset render mode is DoubleRender.
		/// </summary>
		DoubleRender,
		SignalRernder
	}
}
