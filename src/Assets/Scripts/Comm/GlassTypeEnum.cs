namespace Assets.Scripts.Comm {
	public enum GlassTypeEnum {
		/// <summary>
		/// Null is 0; Normal, Vertices, FrameUC and GlassTF follow as 1 to 4.
		/// </summary>
		Null,

		/// <summary>
		/// 普通玻璃
		/// </summary>
		Normal,

		/// <summary>
		/// 异形玻璃
		/// </summary>
		Vertices,

		/// <summary>
		/// 异形框内玻璃
		/// </summary>
		FrameUC,

		/// <summary>
		/// 弧形框内玻璃
		/// </summary>
		GlassTF,
	}
}
