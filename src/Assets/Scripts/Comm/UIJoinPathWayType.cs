namespace Assets.Scripts.Comm {
	/// <summary>
	/// KJL 推拉扇的开启路径（OpenPathWay）：1 单推拉，2 双推拉
	/// </summary>
	public enum UIJoinPathWayType {
		SingleSliding = 1,
		DoubleSliding = 2
	}
}
