using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

namespace Assets.Scripts.Comm
{
	/// <summary>
	/// for any scene
	/// 
	/// 任意斜边 边边连接类型
	/// </summary>
	public enum AnyBarJoinType
	{
		/// <summary>
		/// 垂直于参考线的连接
		/// </summary>
		StraightV,	

		/// <summary>
		/// 平行于参考线的连接
		/// </summary>
		StraightH,	

		/// <summary>
		/// 与参考线45度的连接
		/// </summary>
		Straight45	
	}
}
