namespace Assets.Scripts.Comm {
	/// <summary>
	/// 洞的类型，BaseHole.HoleType 的取值：0 圆形，1 矩形（见 Glass.GetHoleMesh）
	/// </summary>
	public enum BaseHoleType {
		CircleHole,
		RectangleHole
	}
}
