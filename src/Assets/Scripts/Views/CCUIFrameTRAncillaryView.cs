/*
 * Runs a dialog for changing a FrameTR's width, height and TR height. Refresh shows only the one
 * input that matches the name of VirtualCCHelper.CurrentGameObject, clears it and focuses it. Init
 * subscribes to the three input fields so each edit updates a private millimetre value, and it
 * hooks up the submit and cancel buttons. SetFrame must be called before Submit. Submit builds a
 * fresh UIFrameTRParameter holding the frame's old values and the new size, dispatches it on
 * ClickSignal and hides the dialog.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Enums;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using NCalc;
using strange.extensions.signal.impl;
using UGuiExtention;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCUIFrameTRAncillaryView : strange.extensions.mediation.impl.View
    {
        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject HeightInputObject;
        public GameObject TRHeightInputObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        private InputField _widthInput;
        private InputField _heightInput;
        private InputField _trHeightInput;
        private Button _submitButton;
        private Button _cancelButtom;
        private FrameTR _frameTR;
        [NonSerialized]
        public GameObject BackGround;

        private CommandType type = CommandType.Update_FrameTR;
        /// <summary>
        /// Ts the click signal.命令Singal
        /// </summary>
        public Signal<UIFrameTRParameter> ClickSignal = new Signal<UIFrameTRParameter>();

        /// <summary>
        /// Defaults used until a watched field reports parseable text.
        /// </summary>
        private float widthMM = 2000;
        private float heightMM = 2000;
        private float trHeightMM = 300;

        internal void Init()
        {
            //关闭UI监听
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/TRHeight/InputField").gameObject).OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);
            // Text that does not parse, empty text too, keeps the last parsed value.
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
                {
                    float parsed;
                    if (float.TryParse(value, out parsed)) heightMM = parsed;
                });
            SelfObject.transform.Find("Group/TRHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
                {
                    float parsed;
                    if (float.TryParse(value, out parsed)) trHeightMM = parsed;
                });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
                {
                    float parsed;
                    if (float.TryParse(value, out parsed)) widthMM = parsed;
                });
            // These fields are taken from the assigned GameObjects. Refresh writes and focuses
            // them, while the subscriptions above were found by path under SelfObject.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _trHeightInput = TRHeightInputObject.GetComponentInChildren<InputField>();
            _submitButton = SubmitObject.GetComponent<Button>();
            //如果按钮存在将
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }
            _cancelButtom = CancelObject.GetComponent<Button>();
            if (_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }
        }

        void Update()
        {
        }

        /// <summary>
        /// Raises the submit button click event.命令按钮
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // Ignored while hidden, so an MS_Return arriving when the dialog is closed does
            // nothing.
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }

            // Unlike the FrameTF dialog, each submit sends a new parameter object, so earlier
            // dispatches are not overwritten.
            UIFrameTRParameter uIFrameTRParameter = new UIFrameTRParameter();
            uIFrameTRParameter.type = type;
            uIFrameTRParameter.FrameTR = _frameTR;

            uIFrameTRParameter.PreData.BarJonType = _frameTR.FrameBarJoinType;
            uIFrameTRParameter.PreData.WallHeightMM = _frameTR.WallHeightMM;
            uIFrameTRParameter.PreData.P1MM = _frameTR.P1MM;
            uIFrameTRParameter.PreData.P2MM = _frameTR.P2MM;
            uIFrameTRParameter.PreData.TRHeightMM = _frameTR.TriagnelHeightMM;
            uIFrameTRParameter.PreData.hBarInfoModeEnum = _frameTR.HBarInfoMode;
            uIFrameTRParameter.PreData.vBarInfoModeEnum = _frameTR.VBarInfoMode;

            // Join type, wall height and bar modes carry over unchanged; only P2 and the TR height
            // take the typed values.
            uIFrameTRParameter.CurrentData.BarJonType = _frameTR.FrameBarJoinType;
            uIFrameTRParameter.CurrentData.WallHeightMM = _frameTR.WallHeightMM;
            uIFrameTRParameter.CurrentData.P1MM = _frameTR.P1MM;
            // P1 stays fixed. For example, P1 (0, 0) with width 1800 and height 2200 gives P2
            // (1800, 2200).
            uIFrameTRParameter.CurrentData.P2MM = uIFrameTRParameter.CurrentData.P1MM + new Vector2(widthMM, heightMM) ;
            uIFrameTRParameter.CurrentData.TRHeightMM = trHeightMM;
            uIFrameTRParameter.CurrentData.hBarInfoModeEnum = _frameTR.HBarInfoMode;
            uIFrameTRParameter.CurrentData.vBarInfoModeEnum = _frameTR.VBarInfoMode;
            uIFrameTRParameter.TargetID = -1;
            foreach (KeyValuePair<int, CCBase>  kv in VirtualCCHelper.ReleationMap)
            {
                // Checks TypeName before casting, then matches by reference. TargetID stays -1 if
                // no entry holds this frame.
                if (kv.Value.TypeName == "FrameTR")
                {
                    FrameTR ft = kv.Value as FrameTR;
                    if (ft != null && ft == _frameTR)
                    {
                        uIFrameTRParameter.TargetID = kv.Key;
                    }
                }
            }
            ClickSignal.Dispatch(uIFrameTRParameter);
            this.BackGround.SetActive(false);
            this.SelfObject.SetActive(false);
        }

        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            this.BackGround.SetActive(false);
            this.SelfObject.SetActive(false);
        }

        /// <summary>
        /// No null check here or in Submit, which reads _frameTR directly.
        /// </summary>
        public void SetFrame(FrameTR frame)
        {
            _frameTR = frame;
        }

        /// <summary>
        /// CurrentGameObject is read without a null check. A name matching none of the three cases
        /// leaves every input's visibility as it was.
        /// </summary>
        public void Refresh()
        {
            if (_frameTR == null)
            {
                return;
            }
            // All three fields get the frame's rounded values first. The Init subscriptions ignore
            // empty text, so clearing one field below leaves its millimetre value at the number
            // just written, and submitting without typing resends it.
            _widthInput.text = VirtualCCHelper.RoundMM(_frameTR.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = VirtualCCHelper.RoundMM(_frameTR.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            _trHeightInput.text = VirtualCCHelper.RoundMM(_frameTR.TriagnelHeightMM).ToString(VirtualCCHelper.MMAccuracy);
            if (VirtualCCHelper.CurrentGameObject.name == "FrameHDownValue")
            {
                TRHeightInputObject.SetActive(false);
                HeightInputObject.SetActive(false);
                WidthInputObject.SetActive(true);
                _widthInput.text = string.Empty;
                // Gives the shown field focus so typing goes straight into it.
                _widthInput.ActivateInputField();
            }
            else if (VirtualCCHelper.CurrentGameObject.name == "FrameVRightValue")
            {
                TRHeightInputObject.SetActive(false);
                HeightInputObject.SetActive(true);
                WidthInputObject.SetActive(false);
                _heightInput.text = string.Empty;
                _heightInput.ActivateInputField();
            }
            else if (VirtualCCHelper.CurrentGameObject.name == "FrameTopHeightValue")
            {
                TRHeightInputObject.SetActive(true);
                HeightInputObject.SetActive(false);
                WidthInputObject.SetActive(false);
                _trHeightInput.text = string.Empty;
                _trHeightInput.ActivateInputField();
            }
        }
    }
}
