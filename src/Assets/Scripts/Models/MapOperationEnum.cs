using UnityEngine;

namespace Assets.Scripts.Models {
	/// <summary>
	/// No explicit values, so inserting a member renumbers every later one.
	/// </summary>
	public enum MapOperationEnum {
		Create,
		Update,
		Send,     //发送给工厂
		Receive,  //从工厂接收
		Synchronization,//同步版本信息
		IsSend,   //是否已经发送
	}
}
