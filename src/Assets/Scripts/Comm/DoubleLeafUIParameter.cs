namespace Assets.Scripts.Comm {
	/// <summary>
	/// Same fields as UIDoubleLeafParaDetile, but not Serializable, so Unity does not save it as a
	/// field.
	/// </summary>
	public struct DoubleLeafUIParameter {
		/// <summary>
		/// 窗扇开启方式
		/// </summary>
		public LeafOpenMethod _leafOpenMethod;

		/// <summary>
		/// 框的角度
		/// </summary>
		public int _angle;

		/// <summary>
		/// 框接法
		/// </summary>
		public BarJoinType _frameJoinType;

        /// <summary>
        /// KFC的类型
        /// </summary>
        public DoorTORMENEXEnum _doorTORMENEX;

        /// <summary>
        /// 左右门带高度值
        /// </summary>
        public float _doorTORMENEX_ZymValue;
    }
}
