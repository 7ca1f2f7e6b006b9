/*
 * Handles mouse picking in the 3D scene. Each frame, unless a UI graphic is under the cursor or
 * the 2D room mode is on, a left click casts a physics ray. A hit turns the hit object's owner red
 * while the rest of the root tree goes back to black, and a hit on a dimension label turns that
 * label red. The mediator calls Init to fetch shared objects from VirtualCCHelper, then relays the
 * view's label-name and double-click signals to injected application signals. A second hit on the
 * current object within 0.25 seconds counts as a double click instead of a new selection.
 */
using Assets.Scripts.Comm;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Assets.Scripts.Settings;
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Manager;
using Assets.Scripts.Api;
using UnityEngine.UI;
using Assets.Scripts.Models;
using ZXing;
using ZXing.QrCode.Internal;
using ZXing.Common;


namespace Assets.Scripts.Views
{

	public class CCRayCastMediator : Mediator
	{

		[Inject]
		public CCRayCastView ccRayCastView { get; set; }

		[Inject]
		public MS_AutoModi ms_autoModi { get; set; }

        [Inject]
        public MS_DoubleClicked ms_DoubleClicked { get; set; }

        public override void OnRegister()
		{
			ccRayCastView.Init();

			ccRayCastView.AudoModiSignal.AddListener(DoAutoModi);
            ccRayCastView.DoubleSignal.AddListener(DoDoubleClicked);
		}

        private void DoDoubleClicked()
        {
            ms_DoubleClicked.Dispatch();
        }

        private void DoAutoModi(string _name)
		{
			ms_autoModi.Dispatch(_name);
		}
	}

	public class CCRayCastView : View
	{
		/// <summary>
		/// Carries the name of a clicked dimension label, one of infoLabelNameList; the mediator
		/// forwards it unchanged to ms_autoModi.
		/// </summary>
		public Signal<string> AudoModiSignal = new Signal<string>();
        public Signal DoubleSignal = new Signal();

        private GameObject rootGameObject;
		private GameObject eventObject;
		private GameObject uGUIObject;
		private EventSystem eventSystem;
		private GraphicRaycaster graphicRaycaster;
		/// <summary>
		/// t1 holds the time of the last accepted selection click and t2 the time of the current
		/// click, both in real seconds since startup.
		/// </summary>
		private float t1 = 0, t2 = 0;

		/// <summary>
		/// Names that mark a clickable dimension value; a hit on one of these colours its parent's
		/// TextMesh and raises AudoModiSignal.
		/// </summary>
		private List<string> infoLabelNameList = new List<string> {
			"FrameHDownValue",
			"FrameVRightValue",
			"FrameHUpValue",
			"FrameVLeftValue",
			"FrameTopHeightValue",
			"VLeftValue",
			"VRightValue",
			"HUpValue",
			"HDownValue",
			"ArcHUpValue",
		};


		/// <summary>
		/// preInfoLabel remembers the label coloured red last time, so SetInfoLabel can turn it
		/// back to black before highlighting the new one.
		/// </summary>
		private GameObject preInfoLabel;
		private GameObject currentInfoLabel;

		internal void Init()
		{
			rootGameObject = VirtualCCHelper.RootGroupObject;
			eventObject = VirtualCCHelper.EventObject;
			uGUIObject = VirtualCCHelper.UGUIObject;
			eventSystem = eventObject.GetComponent<EventSystem>();
			graphicRaycaster = uGUIObject.GetComponent<GraphicRaycaster>();
		}

		/// <summary>
		/// Builds a pointer event at the mouse position and asks the canvas's GraphicRaycaster for
		/// hits; any hit means a UI graphic covers the cursor.
		/// </summary>
		private bool CheckGuiRaycastObjects()
		{
			PointerEventData eventData = new PointerEventData(eventSystem)
			{
				pressPosition = Input.mousePosition,
				position = Input.mousePosition
			};

			var list = new List<RaycastResult>();
			graphicRaycaster.Raycast(eventData, list);

			return list.Count > 0;
		}

		void Update()
		{
			// Over UI, or in 2D room mode, the whole frame is skipped, so clicks never reach the
			// 3D scene.
			if (CheckGuiRaycastObjects())
			{
				return;
			}

			if (VirtualCCHelper.In2DRoomStatus)
			{
				return;
			}

			if (Input.GetMouseButtonDown(0))
			{
				if (VirtualCCHelper.IsOnUGUI())
				{
					return;
				}
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit))
				{
					t2 = Time.realtimeSinceStartup;
					// Example: with t1 = 5.00, a click at 5.20 gives 0.20 < 0.25 and is tested as
					// a double click, while a click at 5.30 gives 0.30 and becomes a new
					// selection.
					if (t2 - t1 < 0.25f)                                  //when 2 mouse clicks are within 0.25sec, accept as double click
					{
                        // The hit is mapped to its SelfManager owner the same way as in the
                        // selection below, so it can match the stored CurrentGameObject.
                        GameObject go = hit.transform.gameObject;
                        var selfManager = go.GetComponent<SelfManager>();
                        if (selfManager != null) go = selfManager.OwnGameObject;

                        if (VirtualCCHelper.CurrentGameObject == go)
                        {
                            // Returning here leaves t1 and the highlight as they are; because t1
                            // does not move, further clicks within 0.25 s of that selection also
                            // count as double clicks.
                            DoubleSignal.Dispatch();
						    return;
						}
					}

					t1 = t2;                                          //update t1 with new time

					VirtualCCHelper.CurrentGameObject = hit.transform.gameObject; 

					// Every line renderer under the root returns to black and sorting order 1
					// before the new selection is coloured, so only one selection shows at a time.
					ResetGameObject(rootGameObject);

					var _gameobject = hit.transform.gameObject;
					var _selfmanager = VirtualCCHelper.CurrentGameObject.GetComponent<SelfManager>();
					if (_selfmanager != null) {
						_gameobject = _selfmanager.OwnGameObject;
						VirtualCCHelper.CurrentGameObject = _gameobject;
					}
					SetGameObject(_gameobject);

					if (infoLabelNameList.Contains(hit.transform.gameObject.name))
					{
						// The label colour sits on the parent's TextMesh, not on the object that
						// was hit.
						currentInfoLabel = hit.transform.parent.gameObject;

						SetInfoLabel();
						AudoModiSignal.Dispatch(hit.transform.gameObject.name);
					}
				}
				else
				{
					// Clicking empty space clears every highlight; t1 is not updated on a miss.
					ResetGameObject(rootGameObject);
					ResetInfoLabel();
				}
			}
		}

		private void ResetGameObject(GameObject parentGameObject)
		{
			var lineRenderer = parentGameObject.GetComponent<LineRenderer>();
			if (lineRenderer != null)
			{
				var matterial = lineRenderer.material;
				if (matterial != null)
					matterial.SetColor("_Color", Color.black);

				lineRenderer.sortingOrder = 1;
			}

			foreach (Transform child in parentGameObject.transform)
			{
				ResetGameObject(child.gameObject);
			}
		}

		/// <summary>
		/// Colours the target's LineRenderer red with sorting order 10 so it draws over the reset
		/// lines at 1; children named CornerGroup or JoinBar, and their whole subtrees, keep their
		/// reset look.
		/// </summary>
		private void SetGameObject(GameObject targetObj)
		{
			var lineRenderer = targetObj.GetComponent<LineRenderer>();
			if (lineRenderer != null)
			{
				var matterial = lineRenderer.material;
				if (matterial != null)
					matterial.SetColor("_Color", Color.red);

				lineRenderer.sortingOrder = 10;
			}

			foreach (Transform child in targetObj.transform)
			{
				if (child.gameObject.name != "CornerGroup" && child.gameObject.name != "JoinBar")
				{
					SetGameObject(child.gameObject);
				}
			}
		}

		/// <summary>
		/// Turns both remembered labels black but keeps the references.
		/// </summary>
		private void ResetInfoLabel()
		{
			if (currentInfoLabel != null)
			{
				var textMesh = currentInfoLabel.GetComponent<TextMesh>();
				if (textMesh != null)
					textMesh.color = Color.black;
			}

			if (preInfoLabel != null)
			{
				var textMesh = preInfoLabel.GetComponent<TextMesh>();
				if (textMesh != null)
					textMesh.color = Color.black;
			}
		}

		/// <summary>
		/// Expects currentInfoLabel to be set by the caller; afterwards the current label becomes
		/// the previous one.
		/// </summary>
		private void SetInfoLabel()
		{
			if (preInfoLabel != null)
			{
				var textMesh = preInfoLabel.GetComponent<TextMesh>();
				if (textMesh != null)
					textMesh.color = Color.black;
			}

			var textMesh2 = currentInfoLabel.GetComponent<TextMesh>();
			if (textMesh2 != null)
				textMesh2.color = Color.red;

			preInfoLabel = currentInfoLabel;
		}
	}
}
