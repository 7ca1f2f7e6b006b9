namespace Assets.Scripts.Comm {
	/// <summary>
	/// KJL 导入框的拼接方式。Numbered as BarJoinType, so a BarJoinType cast to it and back keeps its
	/// value: Width has the horizontal edges run through (StraightH), Height the vertical ones
	/// (StraightV).
	/// </summary>
	public enum FrameBarJonType {
		Width = (int)BarJoinType.StraightH,
		Height = (int)BarJoinType.StraightV
	}
}
