/*
 * Dialog for one corner bar group's angle, length and wall height. SetCornerBarGroup picks the
 * target and Refresh fills the inputs from it. Submit reads the inputs, builds new end points from
 * them, packs the group's old points and angle as PreData and the new ones as CurrentData, and
 * dispatches ClickSignal with the group's map key. The group itself is never modified here, so
 * cancel only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UGuiExtention;
using Assets.Scripts.Interface;
using System.Collections.Generic;
using DestMath;
using strange.extensions.signal.impl;
using zxing;
using Assets.Scripts;
using zxing.common;
using System;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCUICornerBarGroupView : strange.extensions.mediation.impl.View
    {
        public GameObject SelfObject;

        public GameObject AngleInputObject;

        public GameObject HeightInputObject;

        public GameObject WallHeightInputObject;

        public GameObject SubmitObject;

        public GameObject CancelObject;

        private InputField _angleInput;
        private InputField _heightInput;
        private InputField _wallHeightInput;
        private Button _submitButton;
        private Button _cancelButtom;
        public GameObject BackGround;
        private CornerBarGroup cornerBarGroup;
        private bool _inputClickListenersAttached;

		//UI-事件逻辑
        CommandType type= CommandType.Update_CornerBarGroup;
        /// <summary>
        /// Raised once per submit with the before/after values; the mediator forwards it as a
        /// command.
        /// </summary>
        public Signal<UICornerBarGroupParameter> ClickSignal=new Signal<UICornerBarGroupParameter>();

        /// <summary>
        /// Filled from the input fields during submit and used to build CurrentData.
        /// </summary>
        private float angle;
        private float lengthMM;
        private float wallHeightMM;

        /// <summary>
        /// Caches the three input fields and hooks the buttons; a missing Button component leaves
        /// that action without a click handler.
        /// </summary>
        internal void Init()
        {
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField>();
            _angleInput = AngleInputObject.GetComponentInChildren<InputField>();

            _submitButton = SubmitObject.GetComponent<Button>();
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }

            _cancelButtom = CancelObject.GetComponent<Button>();
            if(_cancelButtom!=null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }
        }
		public void OnSubmitButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }

            // Attaches the helper's mouse-click handler to each input field.
            if (!_inputClickListenersAttached)
            {
                _inputClickListenersAttached = true;
                EventTriggerListener.Get(SelfObject.transform.Find("Group/CornerAngle/InputField").gameObject)
                  .OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

                EventTriggerListener.Get(SelfObject.transform.Find("Group/Length/InputField").gameObject)
                    .OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

                EventTriggerListener.Get(SelfObject.transform.Find("Group/WallHeight/InputField").gameObject)
                    .OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            }

            // UniRx's OnValueChangedAsObservable emits the field's current text when subscribed,
            // so angle, lengthMM and wallHeightMM are set here before the result is built. Empty
            // text counts as 0; other text must parse as a float.
            SelfObject.transform.Find("Group/CornerAngle/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable()
               .Subscribe(value => { angle= float.Parse(value==string.Empty?"0":value); }).Dispose();

            SelfObject.transform.Find("Group/Length/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable()
                .Subscribe(value => { lengthMM = float.Parse(value == string.Empty ? "0" : value); }).Dispose();

            SelfObject.transform.Find("Group/WallHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable()
                .Subscribe(value => { wallHeightMM = float.Parse(value == string.Empty ? "0" : value); }).Dispose();

            UICornerBarGroupParameter result = new UICornerBarGroupParameter();
            result.type = type;
            result.TargetCornerBarGroup = cornerBarGroup;

            // PreData is taken from the group before any change, for undo.
            result.PreData.P1MM = cornerBarGroup.P1MM;
            result.PreData.P2MM = cornerBarGroup.P2MM;
            result.PreData.Angle = cornerBarGroup.CornerAngle;

            if(cornerBarGroup.IsVertical())
            {
                // A vertical group keeps its x and starts at the wall height; it spans the head
                // plus side width across and the length upward. With P1MM.x 100, wall height 900,
                // length 1200 and widths H and S, P1 is (100, 900) and P2 is (100+H+S, 2100).
                result.CurrentData.P1MM = new Vector2(cornerBarGroup.P1MM.x, wallHeightMM);
                result.CurrentData.P2MM = new Vector2(cornerBarGroup.P1MM.x
                    + VirtualCCHelper.AroundCornerHeadWidthMM
                    + VirtualCCHelper.AroundCornerSideWidthMM, wallHeightMM + lengthMM);
            }
            else if (cornerBarGroup.IsHorizontal())
            {
                // A horizontal group runs lengthwise along x and is head plus side width tall, so
                // P2 is (100+1200, 900+H+S) for the same inputs.
                result.CurrentData.P1MM = new Vector2(cornerBarGroup.P1MM.x, wallHeightMM);
                result.CurrentData.P2MM = new Vector2(cornerBarGroup.P1MM.x + lengthMM, wallHeightMM+VirtualCCHelper.AroundCornerHeadWidthMM
                    + VirtualCCHelper.AroundCornerSideWidthMM);
            }

            // When the group is neither vertical nor horizontal, this method leaves CurrentData's
            // points unset and changes only the angle.
            result.CurrentData.Angle = angle;

            // The ID stays -1 when the group is not in the map; otherwise the last matching key
            // wins.
            result.TargetID = -1;         
            foreach (KeyValuePair<int, CCBase> item in VirtualCCHelper.ReleationMap)
            {
                CornerBarGroup gourpBar = item.Value as CornerBarGroup;

                if (gourpBar == null)
                {
                    continue;
                }

                if (gourpBar == cornerBarGroup)
                {
                    result.TargetID = item.Key;
                }
            }

            ClickSignal.Dispatch(result);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Nothing needs restoring because submit only reads the group and never writes to it.
        /// </summary>
        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }       

        public void SetCornerBarGroup(CornerBarGroup _cornerBarGroup)
        {
            cornerBarGroup = _cornerBarGroup;
        }

        public void Refresh()
        { 
            if (cornerBarGroup == null)
            {
                return;
            }

            // The length goes into _heightInput, rounded and formatted with MMAccuracy; the wall
            // height field shows P1MM.y, which submit uses as the new start y.
            _heightInput.text = cornerBarGroup.LengthMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            _wallHeightInput.text = cornerBarGroup.P1MM.y.ToString();
            _angleInput.text = cornerBarGroup.CornerAngle.ToString();
        }
    }
}
