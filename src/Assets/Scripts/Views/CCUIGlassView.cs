/*
 * Lets the user edit one glass's holes, strip image and horizontal/vertical counts in a panel,
 * then sends the edit out as a UIGlassParameter. Init wires the buttons, toggles and input fields.
 * SetGlass takes copies of the glass's circle and rectangle hole lists. Refresh rebuilds one row
 * per hole from those copies and reloads the strip selection and counts from the glass. The add
 * and delete handlers change the copies and call Refresh again. Submit packs the copies, counts
 * and selected strip id into the parameter, dispatches ClickSignal and hides the panel; cancel
 * only hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Assets.Scripts.Items;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using System;
using Assets.Scripts.Comm;
using UGuiExtention;
using UniRx;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
	public class CCUIGlassView : View
	{
		public GameObject SelfObject;

		/// <summary>
		/// Loaded once in Init and instantiated for every hole row or chooser entry that gets
		/// built.
		/// </summary>
		private UnityEngine.Object rectHolePrefab;
		private UnityEngine.Object circleHolePrefab;
		private UnityEngine.Object ccGTPrefab;

		public GameObject AddHolePanel;

		public GameObject RectInfoPanel;
		public GameObject CircleInfoPanel;

		public Toggle RectToggle;
		public Toggle CircleToggle;

		public Button AddHoleSubmitButton;
		public Button AddHoleCancelButtom;
		public Button AddHoleBtn;

		public Button SubmitButton;
		public Button CancelButtom;

		public GameObject BackGround;
		public GameObject ItemGroup;

		public InputField OffsetX;
		public InputField OffsetY;
		public InputField Width;
		public InputField Height;
		public InputField Radius;

		/// <summary>
		/// Fixed command kind carried by every parameter this view dispatches.
		/// </summary>
		CommandType type = CommandType.Update_Glass;
		/// <summary>
		/// Dispatched once per submit that passes the active check, carrying the assembled
		/// parameter.
		/// </summary>
		public Signal<UIGlassParameter> ClickSignal = new Signal<UIGlassParameter>();

		Glass glass;
		/// <summary>
		/// Working copies made by SetGlass; adding or removing entries here leaves the glass's own
		/// collections unchanged.
		/// </summary>
		List<CircleHole> circleHoleList;
		List<RectangleHole> rectHoleList;
		AsyncGameObjectSingleton gameObjectSingletonMgr;

		public Button ClearGTBtn;
		public InputField HGTInputField;
		public InputField VGTInputField;
		/// <summary>
		/// Backing field written by the input subscription, by Refresh and by the clear button.
		/// </summary>
		int hGTCount;

		public int HGTCount {
			get { return hGTCount;}
			set { hGTCount = value;}
		}

		int vGTCount;
		public int VGTCount {
			get { return vGTCount;}
			set { vGTCount = value;}
		}

		internal void Init ()
		{
			gameObjectSingletonMgr = AsyncGameObjectSingleton.GetInstance ();
			this.rectHolePrefab = Resources.Load ("Prefab/UI/RectItem", typeof(GameObject));
			this.circleHolePrefab = Resources.Load ("Prefab/UI/CircleItem", typeof(GameObject));
			ccGTPrefab = Resources.Load ("Prefab/Draw/CCGTItem", typeof(GameObject));

			EventTriggerListener.Get (this.HGTInputField.gameObject).OnMouseClick.AddListener (VirtualCCHelper.DoMouseClick);
			EventTriggerListener.Get (this.VGTInputField.gameObject).OnMouseClick.AddListener (VirtualCCHelper.DoMouseClick);

			// Empty text counts as 0; text that int.TryParse rejects, such as "-" or "3.5", keeps
			// the last good value.
			HGTInputField.OnValueChangedAsObservable ()
				.Subscribe (value => {
					int parsed;
					if (int.TryParse (value == string.Empty ? "0" : value, out parsed)) {
						HGTCount = parsed;
					}
				});
			VGTInputField.OnValueChangedAsObservable ()
				.Subscribe (value => {
					int parsed;
					if (int.TryParse (value == string.Empty ? "0" : value, out parsed)) {
						VGTCount = parsed;
					}
				});

			RectToggle.onValueChanged.AddListener (OnValChangedRect);
			CircleToggle.onValueChanged.AddListener (OnValChangedCircle);
			AddHoleBtn.onClick.AddListener (DoOpenAddHolePanel);
			SubmitButton.onClick.AddListener (OnSubmitButtonClick);
			CancelButtom.onClick.AddListener (OnCancelButtonClick);
			AddHoleSubmitButton.onClick.AddListener (OnAddHoleSubmitButtonClick);
			AddHoleCancelButtom.onClick.AddListener (OnAddHoleCancelButtonClick);

			// Each open rebuilds the chooser: the content group goes through DestroyObject first,
			// and only strips with a non-null thumb_url get an entry.
			SelectCCGTBtn.OnClickAsObservable ()
				.Subscribe (_ => {
					CCGTGroups.SetActive (true);
					gameObjectSingletonMgr.DestroyObject (CCGTContentGroup);
					List<cc_strip> infoList = VirtualCCHelper.CurrentGTData.Where (item => item.thumb_url != null).ToList ();
					infoList.ForEach (item => {
						GameObject newItem = Instantiate (ccGTPrefab) as GameObject;
						newItem.transform.SetParent (CCGTContentGroup.transform);
						newItem.name = Math.Abs (Guid.NewGuid ().ToString ().GetHashCode ()).ToString ();
						newItem.transform.localScale = Vector3.one;

						// The thumbnail path joins only the file name of thumb_url to
						// GTFolderPath, so ".../x/strip3.png" becomes GTFolderPath + "strip3.png".
						AsyncLoadImageSingleton.Instance.LoadRawImage (
							newItem.transform.GetComponentInChildren<RawImage> (), 
							VirtualCCHelper.GTFolderPath + Path.GetFileName(item.thumb_url), 
							385f, 
							500f
						);

						newItem.GetComponent<Button> ().OnClickAsObservable ()
							.Subscribe (_a => {
								// Stores the strip's id, not its list position; LoadCCGT looks the
								// strip up by that id.
								currentCCGTIndex = item.id;
								LoadCCGT();
								CCGTGroups.SetActive (false);
							});
					});
				});
			ClearGTBtn.OnClickAsObservable()
				.Subscribe(_ => {
					UnityEngine.Debug.Log("Clear GT");
					// -1 means no strip is selected; LoadCCGT and Refresh both treat any negative
					// value as none.
					currentCCGTIndex = -1;
					CCGTRawImage.texture = null;
					CCGTRawImage.gameObject.SetActive(false);	

					// Resets the backing fields and then the texts, which keeps the fields and the
					// inputs in step at 0.
					hGTCount = 0;
					vGTCount = 0;
					HGTInputField.text = hGTCount.ToString();
					VGTInputField.text = vGTCount.ToString();					
				});
			// The add panel and the strip preview start hidden until the user opens one or picks a
			// strip.
			AddHolePanel.SetActive (false);
			CCGTRawImage.gameObject.SetActive (false);
		}

		/// <summary>
		/// Holds a BaseHoleType value as an int; it stays -1 until the add panel is first opened.
		/// </summary>
		int currentType = -1;
		int currentCCGTIndex = -1;

		public Button SelectCCGTBtn;
		public GameObject CCGTGroups;
		public GameObject CCGTContentGroup;

		public RawImage CCGTRawImage;

		/// <summary>
		/// Shows the preview for currentCCGTIndex, or returns with the preview untouched when the
		/// index is negative or no strip in CurrentGTData has that id.
		/// </summary>
		private void LoadCCGT()
		{
			if (currentCCGTIndex < 0) {
				return;
			}
			cc_strip currentGTC = VirtualCCHelper.CurrentGTData.Find (item => item.id == currentCCGTIndex);
			if (currentGTC == null) {
				return;
			}
			CCGTRawImage.gameObject.SetActive (true);
			AsyncLoadImageSingleton.Instance.LoadRawImage (
				CCGTRawImage,
				VirtualCCHelper.GTFolderPath + Path.GetFileName (currentGTC.thumb_url), 
				300f,
				300f
			);
		}

		void OnAddHoleCancelButtonClick ()
		{
			AddHolePanel.SetActive (false);
		}

		/// <summary>
		/// Reads the input texts at the moment of submit and multiplies each by 0.001, so offsets
		/// 250 and -40 with radius 30 become (0.25, -0.04) and 0.03. float.Parse throws on empty or
		/// non-numeric text. Because the throw comes before Add and SetActive(false), the catch
		/// logs it with no hole added and the panel still open.
		/// </summary>
		void OnAddHoleSubmitButtonClick ()
		{
			try{
				if (currentType == (int)BaseHoleType.CircleHole) {
					CircleHole newCircle = new CircleHole (
						0, 
						currentType,
						new Vector2 (0.001f * float.Parse (OffsetX.text), 0.001f * float.Parse (OffsetY.text)),
						0.001f * float.Parse (Radius.text)
					);
					circleHoleList.Add (newCircle);
				} else if (currentType == (int)BaseHoleType.RectangleHole) {
					RectangleHole newRect = new RectangleHole (
						0, 
						currentType,
						new Vector2 (0.001f * float.Parse (OffsetX.text), 0.001f * float.Parse (OffsetY.text)),
						0.001f * float.Parse (Width.text),
						0.001f * float.Parse (Height.text)
					);
					rectHoleList.Add (newRect);
				}
				AddHolePanel.SetActive (false);
				Refresh ();
			}catch(Exception e){
				UnityEngine.Debug.LogError(e.ToString());
			}
		}

		/// <summary>
		/// currentType is set directly because assigning isOn = true to a toggle that is already on
		/// raises no change event, so OnValChangedRect would not run.
		/// </summary>
		void DoOpenAddHolePanel ()
		{	
			AddHolePanel.SetActive (true);
			currentType = (int)BaseHoleType.RectangleHole;
			RectToggle.isOn = true;
		}

		/// <summary>
		/// Reacts only to being switched on. Whichever toggle turns on sets the hole type and the
		/// visible info panel; the off event of the other toggle is ignored.
		/// </summary>
		void OnValChangedRect (bool arg0)
		{
			if (arg0) {
				currentType = (int)BaseHoleType.RectangleHole;
				RectInfoPanel.SetActive (true);
				CircleInfoPanel.SetActive (false);
			}
		}

		void OnValChangedCircle (bool arg0)
		{
			if (arg0) {
				currentType = (int)BaseHoleType.CircleHole;
				RectInfoPanel.SetActive (false);
				CircleInfoPanel.SetActive (true);
			}
		}

		public void OnSubmitButtonClick ()
		{
			if (!SelfObject.activeInHierarchy) {
				return;
			}
			// The hole lists placed in the parameter are the working copies themselves, not
			// further copies.
			UIGlassParameter parameter = new UIGlassParameter ();
			parameter.type = type;
			parameter.Glass = this.glass;
			parameter.CircleHoleList = this.circleHoleList;
			parameter.RectHoleList = this.rectHoleList;
			parameter.HGTNormalCount = hGTCount;
			parameter.VGTNormalCount = vGTCount;
			parameter.CCGTIndex = currentCCGTIndex;

			// Stays -1 when no value in ReleationMap equals this glass under ==; if several keys
			// match, the last one enumerated wins.
			parameter.TargetID = -1;
			foreach (var item in VirtualCCHelper.ReleationMap) {
				var temp = item.Value as Glass;
				if(temp != null && temp == this.glass){
					parameter.TargetID = item.Key;
				}
			}

			ClickSignal.Dispatch (parameter);

			// Hiding comes after Dispatch, so listeners run while the panel is still active.
			BackGround.SetActive (false);
			SelfObject.SetActive (false);
		}

		public void OnCancelButtonClick ()
		{
			if (!SelfObject.activeInHierarchy) {
				return;
			}
			BackGround.SetActive (false);
			SelfObject.SetActive (false);
		}

		/// <summary>
		/// Expects a non-null glass with both hole lists. Call it before Refresh; calling it again
		/// discards unsubmitted edits to the copies.
		/// </summary>
		public void SetGlass (Glass _glass)
		{
			this.glass = _glass;
			this.circleHoleList = glass.CircleHoleList.ToList ();
			this.rectHoleList = glass.RectHoleList.ToList ();
		}

		/// <summary>
		/// Rebuilds every row from the working lists, then reloads the strip selection and counts
		/// from the glass. This also happens after each add or delete, so a strip picked or a count
		/// typed since SetGlass is replaced by the glass's stored values.
		/// </summary>
		public void Refresh ()
		{
			// Removes the existing rows, counting down from the last child.
			for (int i = this.ItemGroup.transform.childCount - 1; i >= 0; i--) {
				Destroy (this.ItemGroup.transform.GetChild (i).gameObject);
			}
			circleHoleList.ForEach (x => {
				// The position is captured when the row is built. Every delete calls Refresh, so
				// rows are rebuilt and each captured index matches the list again.
				int index = circleHoleList.IndexOf (x);
				// Entries whose HoleType is not CircleHole stay in the list and are still
				// submitted, but get no row.
				if (x.HoleType == (int)BaseHoleType.CircleHole) {
					CircleHole item = x;
					GameObject newItem = Instantiate (circleHolePrefab) as GameObject;
					newItem.transform.SetParent (this.ItemGroup.transform);

					GameObject type = newItem.transform.Find ("Type").gameObject;
					if (type != null) {
						Text text = type.GetComponent<Text> ();
						if (text != null) {
							text.text = "类型:圆形";
						}
					}

					GameObject offsetX = newItem.transform.Find ("OffsetX").gameObject;
					if (offsetX != null) {
						Text text = offsetX.GetComponent<Text> ();
						if (text != null) {
							// Displayed values go through RoundMM rather than being shown raw.
							text.text = "水平偏移:" + VirtualCCHelper.RoundMM (x.OffsetMM.x);
						}
					}
					GameObject offsetY = newItem.transform.Find ("OffsetY").gameObject;
					if (offsetY != null) {
						Text text = offsetY.GetComponent<Text> ();
						if (text != null) {
							text.text = "垂直偏移:" + VirtualCCHelper.RoundMM (x.OffsetMM.y);
						}
					}

					GameObject radius = newItem.transform.Find ("Radius").gameObject;
					if (radius != null) {
						Text text = radius.GetComponent<Text> ();
						if (text != null) {
							text.text = "半径:" + VirtualCCHelper.RoundMM (item.RadiusMM);
						}
					}

					Button btn = newItem.GetComponentInChildren<Button> ();
					if (btn != null) {
						btn.onClick.AddListener (() => DoDeleteCircleItem (index));
					}
				}
			});
			// Builds the rectangle rows the same way as the circle rows, with width and height in
			// place of the radius.
			rectHoleList.ForEach (x => {
				int index = rectHoleList.IndexOf (x);
				if (x.HoleType == (int)BaseHoleType.RectangleHole) {
					RectangleHole item = x;
					GameObject newItem = Instantiate (rectHolePrefab) as GameObject;
					newItem.transform.SetParent (this.ItemGroup.transform);

					GameObject type = newItem.transform.Find ("Type").gameObject;
					if (type != null) {
						Text text = type.GetComponent<Text> ();
						if (text != null) {
							text.text = "类型:长方形";
						}
					}

					GameObject offsetX = newItem.transform.Find ("OffsetX").gameObject;
					if (offsetX != null) {
						Text text = offsetX.GetComponent<Text> ();
						if (text != null) {
							text.text = "水平偏移:" + VirtualCCHelper.RoundMM (x.OffsetMM.x);
						}
					}
					GameObject offsetY = newItem.transform.Find ("OffsetY").gameObject;
					if (offsetY != null) {
						Text text = offsetY.GetComponent<Text> ();
						if (text != null) {
							text.text = "垂直偏移:" + VirtualCCHelper.RoundMM (x.OffsetMM.y);
						}
					}

					GameObject width = newItem.transform.Find ("Width").gameObject;
					if (width != null) {
						Text text = width.GetComponent<Text> ();
						if (text != null) {
							text.text = "宽度:" + VirtualCCHelper.RoundMM (item.WidthMM);
						}
					}

					GameObject height = newItem.transform.Find ("Height").gameObject;
					if (height != null) {
						Text text = height.GetComponent<Text> ();
						if (text != null) {
							text.text = "高度:" + VirtualCCHelper.RoundMM (item.HeightMM);
						}
					}

					Button btn = newItem.GetComponentInChildren<Button> ();
					if (btn != null) {
						btn.onClick.AddListener (() => DoDeleteRectItem (index));
					}
				}
			});
			// The selection is taken from the glass, overriding any strip chosen in the chooser
			// since the last SetGlass.
			currentCCGTIndex = glass.CurrentCCGTIndex;

			if (currentCCGTIndex < 0) {
				CCGTRawImage.texture = null;
				CCGTRawImage.gameObject.SetActive (false);					
			} else {
				LoadCCGT();
			}

			hGTCount = glass.HGT_NormalCount;
			vGTCount = glass.VGT_NormalCount;

			// Writing these texts also raises the inputs' value-changed events, which parse the
			// same numbers back into the fields.
			HGTInputField.text = hGTCount.ToString ();
			VGTInputField.text = vGTCount.ToString ();
		}

		/// <summary>
		/// Removes by list position and then rebuilds; a null list skips the removal, but Refresh
		/// still runs.
		/// </summary>
		void DoDeleteCircleItem (int index)
		{
			if (circleHoleList != null) {
				circleHoleList.RemoveAt (index);
			}
			Refresh ();
		}

		void DoDeleteRectItem (int index)
		{
			if (rectHoleList != null) {
				rectHoleList.RemoveAt (index);
			}
			Refresh ();
		}
	}
}
