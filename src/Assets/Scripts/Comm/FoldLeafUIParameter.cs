namespace Assets.Scripts.Comm {
	/// <summary>
	/// Fields mirror UIFoldLeafParaDetile with underscore names; only that struct is Serializable.
	/// </summary>
	public struct FoldLeafUIParameter {
		/// <summary>
		/// 左扇叶片数
		/// </summary>
		public int _leftCount;

		/// <summary>
		/// 右扇叶片数
		/// </summary>
		public int _rightCount;

		/// <summary>
		/// 是否有中间梃
		/// </summary>
		public bool _existJointBar;

		/// <summary>
		/// 窗扇开启方式
		/// </summary>
		public LeafOpenMethod _leafOpenMethod;

		/// <summary>
		/// 框接法
		/// </summary>
		public BarJoinType _barJoinType;
	}
}
