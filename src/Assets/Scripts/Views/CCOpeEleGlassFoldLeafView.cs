/*
 * Selects the fold-leaf command when its button is clicked and highlights that button among its
 * siblings. Each LateUpdate, while CmdType matches and VirtualCCHelper.ObjectScript is not empty,
 * it ignores pointers over UI. Otherwise, on a left-button release, it looks through ReleationMap
 * for a Frame whose CheckIn accepts the mouse position. It then dispatches ClickSignal with that
 * frame, its key and the click's world position on the frame's depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;
using Assets.Scripts.Interface;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UniRx;
using UnityEngine.EventSystems;


namespace Assets.Scripts.Views
{
	public class CCOpeEleGlassFoldLeafView : View
	{
		private Button button;
		public CommandType type  = CommandType.Create_FoldLeaf;


		public Signal<FoldLeafParameter> ClickSignal = new Signal<FoldLeafParameter>();

		internal void Init()
		{
			button = GetComponent<Button> ();

			if (button != null) {
				button.onClick.AddListener (OnButtonClick);
			}


		}

		void OnButtonClick()
		{
			VirtualCCHelper.CmdType = this.type;
			// Every Image under the parent is reset to white, then the nearest Image on this
			// object or an ancestor gets the other colour, so one button at a time stands out.
			Image[] allChildImages = gameObject.transform.parent.GetComponentsInChildren<Image> ();
			for (int i = 0; i < allChildImages.Length; i++) {
				allChildImages [i].color = new Color (1f, 1f, 1f);
			}
			gameObject.GetComponentInParent<Image> ().color = new Color (252f/255f, 124f/255, 76f/255);
		}

		// 判断鼠标点击位置是否有UGUI对象
		private bool CheckGuiRaycastObjects()
		{
			// Raycasts the UI at the current mouse position; any hit means the release landed on
			// UI rather than a frame.
			PointerEventData eventData = new PointerEventData (VirtualCCHelper.EventSystem);
			eventData.pressPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

			eventData.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

			List<RaycastResult> list = new List<RaycastResult>();

			VirtualCCHelper.GraphicRaycaster.Raycast(eventData, list);
			return list.Count > 0;
		}

		public void LateUpdate()
		{
			// 只有当创建的cc base为当前框时，才需要下面的点击等判断

			if (type != VirtualCCHelper.CmdType)
				return;
			// 当前已经绘制了框,才开始算逻辑,框没绘制 直接退出
			if (VirtualCCHelper.ObjectScript.Count==0)
				return;

			if (VirtualCCHelper.CmdType == CommandType.Create_FoldLeaf) {

				if (CheckGuiRaycastObjects())
					return;
				
				if (VirtualCCHelper.IsOnUGUI ())
					return;

				if (Input.GetMouseButtonUp (0)) {
					bool bChecked = false;
					FoldLeafParameter para = new FoldLeafParameter ();
					Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

					// There is no break, so if several frames contain the point, the parameter
					// ends up holding the last one iterated.
					foreach (KeyValuePair<int, CCBase> item in VirtualCCHelper.ReleationMap) {
						if (item.Value.CheckIn (Input.mousePosition)) {
							Frame frame = item.Value as Frame;
							if (frame != null) {
								bChecked = true;
								para.type = this.type;
								para.OwnID = item.Key;
								para.OwnFrame = frame;
								para.MousePos =Input.mousePosition;  // 鼠标位置
																		// 计算鼠标点击位置所在的等比例平面 的世界坐标位置
																		// 先计算一下距离  
								Vector3 _pos = Input.mousePosition;
								// The depth passed to ScreenToWorldPoint is the z distance between
								// frame and camera, so the point lies on the frame's plane. For
								// example, camera z -10 and frame z 0 give 10.
								_pos.z = Math.Abs (frame.AttachObject.transform.position.z - Camera.main.gameObject.transform.position.z);
								Vector3 _positon = Camera.main.ScreenToWorldPoint (_pos);
								para.WorldPos = _positon;
							}
						}
					}



					// Nothing is sent for a release outside every frame.
					if (bChecked)
						ClickSignal.Dispatch (para);

				}
			}
		}
	}
}
