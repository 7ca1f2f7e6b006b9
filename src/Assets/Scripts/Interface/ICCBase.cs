/*
 * Requires ReCal and a bool CheckIn test on a Vector3 touch point.
 */
using UnityEngine;

namespace Assets.Scripts.Interface {
	public interface ICCBase {
		void ReCal();

		bool CheckIn(Vector3 touchPt);
	}
}
