namespace Assets.Scripts.Comm {
	/// <summary>
	/// 扇+扇开启模式
	/// </summary>
	public enum LeafInLeafOpenMethod {
		/// <summary>
		/// LDDoubleOut is 0, so it is the default open method.
		/// </summary>
		LDDoubleOut,
		DDDoubleIn,
		DDInOut
	}
}
