using System;
using UnityEngine;
namespace Assets.Scripts.Models
{
    /// <summary>
    /// Serializable copy of FoldLeafUIParameter, with the underscores dropped from the field names.
    /// </summary>
    [Serializable]
    public struct UIFoldLeafParaDetile {

		/// <summary>
		/// 左扇叶片数
		/// </summary>
		public int leftCount;

		/// <summary>
		/// 右扇叶片数
		/// </summary>
		public int rightCount;

		/// <summary>
		/// 是否有中间梃
		/// </summary>
		public bool existJointBar;

		/// <summary>
		/// 窗扇开启方式
		/// </summary>
		public Comm.LeafOpenMethod leafOpenMethod;

		/// <summary>
		/// 框接法
		/// </summary>
		public Comm.BarJoinType barJoinType;
    }
}
