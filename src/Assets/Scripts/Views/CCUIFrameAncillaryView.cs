/*
 * Edits one dimension of a frame, width or height in millimetres, and sends the result as a
 * UIFrameParameter. Init hooks the two input fields so any text that parses updates widthMM or
 * heightMM, and wires submit and cancel. SetFrame stores the frame; Refresh fills both fields from
 * it, then shows, clears and focuses only the field matching the name of
 * VirtualCCHelper.CurrentGameObject. Submit builds PreData from the frame as it is and CurrentData
 * with a new P2MM from the typed sizes, finds the frame's key in ReleationMap and hides the panel;
 * Cancel only hides it.
 */
using UnityEngine;
using System;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Comm;
using UnityEngine.Events;
using UniRx;
using UnityEngine.UI;
using UGuiExtention;
using UnityEngine.EventSystems;
using MathNet.Numerics.LinearAlgebra.Double;
using Assets.Scripts.Signals;
using Newtonsoft.Json;

namespace Assets.Scripts.Views
{
    public class CCUIFrameAncillaryView : View
    {
        /// <summary>
        /// Copied into each dispatched parameter as its command type.
        /// </summary>
        private CommandType type = CommandType.Update_Frame;
        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject HeightInputObject;

        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BackGround;

        private InputField _widthInput, _heightInput, _wallHeightInput;
        private Button _submitButton;

        private Button _cancelButtom;

        private Frame _frame;

        /// <summary>
        /// Sizes last parsed from the fields, starting at 2000 mm each; Submit uses them as they
        /// stand.
        /// </summary>
        private float widthMM=2000, heightMM=2000;//单位mm

        public Signal<UIFrameParameter> ClickSignal = new Signal<UIFrameParameter>();


        internal void Init()
        {
            EventTriggerListener.Get(this.SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(this.SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            
            this.SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(
                (p) =>
                {
                    // Text that cannot be read as a number, empty text too, keeps the last value.
                    float parsed; if (float.TryParse(p, out parsed)) this.widthMM=parsed;
                }
                );
            this.SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(
                (p) =>
                {
                    float parsed; if (float.TryParse(p, out parsed)) this.heightMM=parsed;
                }
                );

            // Cached for Refresh; these are found through WidthInputObject and HeightInputObject,
            // while the listeners above were found by path under SelfObject.
            this._widthInput=this.WidthInputObject.GetComponentInChildren<InputField>();
			this._heightInput=this.HeightInputObject.GetComponentInChildren<InputField>();
			this._submitButton=this.SubmitObject.GetComponent<Button>();
			if (this._submitButton!=null)
			{
				this._submitButton.onClick.AddListener(this.OnSubmitButtonClick);
			}
			this._cancelButtom=this.CancelObject.GetComponent<Button>();
			if (this._cancelButtom!=null)
			{
				this._cancelButtom.onClick.AddListener(this.OnCancelButtonClick);
			}
        }

        private void Update()
        {    
            
        }

        /// <summary>
        /// OnSubmitButtonClick
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // Nothing is dispatched while the panel is hidden.
            if (!this.SelfObject.activeInHierarchy)
            {
                return;
            }

            // CurrentData carries Straight45 as the join type whatever the frame's
            // FrameBarJoinType is.
            BarJoinType barJonType=BarJoinType.Straight45;
            var preWallHeightMM=this._frame.WallHeightMM;
            var parameter= new UIFrameParameter();
            parameter.type=this.type;
			parameter.Frame=_frame;

            // PreData copies the frame's values unchanged.
            parameter.PreData.BarJonType=_frame.FrameBarJoinType;
            parameter.PreData.WallHeightMM=_frame.WallHeightMM;
			parameter.PreData.P1MM=_frame.P1MM;
			parameter.PreData.P2MM=_frame.P2MM;
			parameter.PreData.hBarInfoModeEnum=_frame.HBarInfoMode;
			parameter.PreData.vBarInfoModeEnum=_frame.VBarInfoMode;

            parameter.CurrentData.BarJonType=barJonType;
            parameter.CurrentData.WallHeightMM=_frame.WallHeightMM;
			// P1MM is shifted vertically by the difference between the frame's WallHeightMM and
			// the value read at the start of this method.
			parameter.CurrentData.P1MM=_frame.P1MM+new Vector2(0,(_frame.WallHeightMM-preWallHeightMM));
			// The typed width is the outer width, so both X offsets are taken off: widthMM 2000
			// with offsets 50 and 30 places P2 at P1 plus (1920, heightMM).
			parameter.CurrentData.P2MM=parameter.CurrentData.P1MM+new Vector2(this.widthMM-(_frame.LeftXOffsetMM+_frame.RightXOffsetMM),this.heightMM);
			parameter.CurrentData.hBarInfoModeEnum=_frame.HBarInfoMode;
			parameter.CurrentData.vBarInfoModeEnum=_frame.VBarInfoMode;


			// Stays -1 if the frame is not in ReleationMap; the last matching key wins.
			parameter.TargetID=-1;
			foreach (var item in VirtualCCHelper.ReleationMap)
			{
				var tmpObejct= item.Value as Frame;
				if (tmpObejct!=null)
				{
					if (tmpObejct==_frame)
					{
						parameter.TargetID=item.Key;
					}
				}
			}

			this.ClickSignal.Dispatch(parameter);
			this.BackGround.SetActive(false);
			this.SelfObject.SetActive(false);
        }


        /// <summary>
        /// OnCancelButtonClick
        /// </summary>
        public void OnCancelButtonClick()
		{
			// Edits live only in widthMM and heightMM, so hiding the panel leaves the frame as it
			// was.
			if (!this.gameObject.activeInHierarchy)
			{
				return;
			}
			this.BackGround.SetActive(false);
			this.SelfObject.SetActive(false);
		}


        public void SetFrame(Frame frame)
        {
            // Must come before Refresh and Submit, which both read this frame.
            this._frame=frame;
        }

		/// <summary>
		/// Refresh
		/// </summary>
		public void Refresh()
		{
			if (this._frame==null)
			{
				return;
			}
			// The width field shows the outer width, WidthMM plus both X offsets. Setting the text
			// raises the field listeners, so when the text parses, widthMM and heightMM take these
			// shown values as well.
			this._widthInput.text=VirtualCCHelper.RoundMM(this._frame.WidthMM+this._frame.LeftXOffsetMM+this._frame.RightXOffsetMM).ToString();
			this._heightInput.text=VirtualCCHelper.RoundMM(this._frame.HeightMM).ToString();

            // Only these two names switch the visible field; for any other name both fields keep
            // their active state and their text.
            if (VirtualCCHelper.CurrentGameObject.name=="FrameHDownValue")
            {
                this.HeightInputObject.SetActive(false);
                this.WidthInputObject.SetActive(true);
                // Setting text fires the field's onValueChanged. Empty text keeps widthMM, so
                // submitting without typing keeps the width written above.
                this._widthInput.text=string.Empty;
                this._widthInput.ActivateInputField();
            }
            else if (VirtualCCHelper.CurrentGameObject.name=="FrameVRightValue")
            {
                this.HeightInputObject.SetActive(true);
                this.WidthInputObject.SetActive(false);
                this._heightInput.text=string.Empty;
                // Focuses the emptied field so typing can start at once; empty text leaves
                // heightMM at the height written above.
                this._heightInput.ActivateInputField();
            }
		}

        
        

        
    }
}
