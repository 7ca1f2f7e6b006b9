using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

namespace Assets.Scripts.Comm
{
	/// <summary>
	/// for any scene
	/// 
	/// 任意斜边类别
	/// </summary>
	public enum AnyBarType
	{
		/// <summary>
		/// 正常的直线段
		/// </summary>
		Any,		

		/// <summary>
		/// 水平
		/// </summary>
		Horizental,	

		/// <summary>
		/// 垂直
		/// </summary>
		Vertical,	

		/// <summary>
		/// 弧线
		/// </summary>
		Arc			
	}
}
