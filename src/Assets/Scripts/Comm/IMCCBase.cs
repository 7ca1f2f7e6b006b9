/*
 * Contract requiring Cal, ReCal and a bool CheckIn on a Vector3 touch point.
 */
using UnityEngine;

namespace Assets.Scripts.Comm {
	public interface IMCCBase {
		void Cal();

		void ReCal();

		bool CheckIn(Vector3 touchPt);
	}
}
