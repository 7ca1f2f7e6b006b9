/*
 * Edits a join bar's length and wall height in a panel and sends the result as a
 * UIJoinBarParameter. Init subscribes to two input fields, found by path, that keep heightMM and
 * wallHeightMM current, and wires the submit and cancel buttons. SetJoinBar and then Refresh load
 * a bar and show its values. Submit rebuilds the bar's two corner points from the typed values and
 * the bar's orientation, dispatches ClickSignal and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Assets.Scripts.Items;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Interface;
using System;
using Assets.Scripts.Comm;
using UniRx;
using UnityEngine.Assertions;
using UGuiExtention;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
	public class CCUIJoinBarView: View
	{
		public GameObject SelfObject;
		public GameObject HeightInputObject;
		public GameObject WallHeightInputObject;

		public GameObject SubmitObject;
		public GameObject CancelObject;

		private InputField _heightInput;
		private InputField _wallHeightInput;
		private Button _submitButton;
		private Button _cancelButtom;

		public GameObject BackGround;

		/// <summary>
		/// Fixed command kind carried by every parameter this view dispatches.
		/// </summary>
		CommandType type = CommandType.Update_JoinBar;
		public Signal<UIJoinBarParameter> ClickSignal = new Signal<UIJoinBarParameter>();

		JoinBar joinBar;

		/// <summary>
		/// Only the value-changed subscriptions in Init write these; submit reads them without
		/// looking at the input texts.
		/// </summary>
		private float heightMM;
		private float wallHeightMM;

		internal void Init ()
		{
			// Looks up the inputs by path under SelfObject, so the child hierarchy names must stay
			// as written here.
			EventTriggerListener.Get (SelfObject.transform.Find ("Group/Height/InputField").gameObject).OnMouseClick.AddListener (VirtualCCHelper.DoMouseClick);
			EventTriggerListener.Get (SelfObject.transform.Find ("Group/WallHeight/InputField").gameObject).OnMouseClick.AddListener (VirtualCCHelper.DoMouseClick);

			SelfObject.transform.Find ("Group/Height/InputField").gameObject.GetComponent<InputField>()
				.OnValueChangedAsObservable ()
				.Subscribe (value => {
					float parsed;
					// Empty text counts as 0; text that float.TryParse rejects keeps the previous
					// value.
					if (float.TryParse (value == string.Empty ? "0" : value, out parsed)) {
						heightMM = parsed;
					}
				});
			SelfObject.transform.Find ("Group/WallHeight/InputField").gameObject.GetComponent<InputField>()
				.OnValueChangedAsObservable ()
				.Subscribe (value => {
					float parsed;
					if (float.TryParse (value == string.Empty ? "0" : value, out parsed)) {
						wallHeightMM = parsed;
					}
				});
			// These references are used only by Refresh to display values; the typed values reach
			// submit through the path-based subscriptions.
			_heightInput = HeightInputObject.GetComponentInChildren<InputField> ();
			_wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField> ();

			_submitButton = SubmitObject.GetComponent<Button> ();
			// A missing Button component leaves that action unwired instead of throwing.
			if (_submitButton != null) {
				_submitButton.onClick.AddListener (OnSubmitButtonClick);
			}

			_cancelButtom = CancelObject.GetComponent<Button> ();
			if (_cancelButtom != null) {
				_cancelButtom.onClick.AddListener (OnCancelButtonClick);
			}
		}

		public void OnSubmitButtonClick ()
		{
			if (!SelfObject.activeInHierarchy) {
				return;
			}
			UIJoinBarParameter parameter = new UIJoinBarParameter ();
			parameter.type = type;
			parameter.TargetJoinBar = joinBar;
			// PreData keeps the bar's current endpoints, so the command can see both the old and
			// the new geometry.
			parameter.PreData.P1MM = joinBar.P1MM;
			parameter.PreData.P2MM = joinBar.P2MM;

			// Both cases keep P1.x and place P1 at the wall height; only the axis that receives
			// the typed height changes. With P1.x = 100, wall height 200 and height 50, a vertical
			// bar gets P2 = (100 + JoinBarWidthMM, 250). A horizontal bar gets P2 = (150, 200 +
			// JoinBarWidthMM). A bar that is neither leaves CurrentData as constructed.
			if (joinBar.IsVertical ()) {
				parameter.CurrentData.P1MM = new Vector2 (
					joinBar.P1MM.x,
					wallHeightMM
				);
				parameter.CurrentData.P2MM = new Vector2 (
					joinBar.P1MM.x + VirtualCCHelper.JoinBarWidthMM,
					wallHeightMM + heightMM
				);
			} else if (joinBar.IsHorizontal ()) {
				parameter.CurrentData.P1MM = new Vector2 (
					joinBar.P1MM.x,
					wallHeightMM
				);
				parameter.CurrentData.P2MM = new Vector2 (
					joinBar.P1MM.x + heightMM,
					wallHeightMM + VirtualCCHelper.JoinBarWidthMM
				);
			}
			// Stays -1 when no ReleationMap value equals this bar under ==; if several keys match,
			// the last one enumerated wins.
			parameter.TargetID = -1;
			foreach (var item in VirtualCCHelper.ReleationMap) {
				var temp = item.Value as JoinBar;
				if(temp != null && temp == this.joinBar){
					parameter.TargetID = item.Key;
				}
			}
			ClickSignal.Dispatch (parameter);


			BackGround.SetActive (false);
			SelfObject.SetActive (false);
		}

		/// <summary>
		/// Hides the panel without dispatching; returns when the panel is already inactive in the
		/// hierarchy.
		/// </summary>
		public void OnCancelButtonClick ()
		{
			if (!SelfObject.activeInHierarchy) {
				return;
			}
			BackGround.SetActive (false);
			SelfObject.SetActive (false);
		}

		public void SetJoinBar (JoinBar _joinBar)
		{
			this.joinBar = _joinBar;
		}

		/// <summary>
		/// Does nothing until SetJoinBar has supplied a bar. Otherwise it shows the rounded length
		/// in MMAccuracy format and the raw y of P1 as the wall height.
		/// </summary>
		public void Refresh ()
		{
			if (joinBar == null) {
				return;
			}
			_heightInput.text = VirtualCCHelper.RoundMM(joinBar.LengthMM).ToString(VirtualCCHelper.MMAccuracy);
			this._wallHeightInput.text = this.joinBar.P1MM.y.ToString ();
		}
	}
}
