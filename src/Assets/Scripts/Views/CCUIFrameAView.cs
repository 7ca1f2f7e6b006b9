/*
 * Edits one FrameA through a dialog: its width, its height, an arc division count of 0, 2 or 4,
 * and an optional second arc with its own width and height. Init wires the panel once: UniRx
 * subscriptions parse each field into a float, and the toggle handlers write into the shared
 * uiFrameParameter. SetFrameA must be called before Refresh, which loads the frame into the
 * controls, and before OnSubmitButtonClick, which reads the frame directly. Submitting fills
 * PreData from the frame and CurrentData from the edits, looks up the frame's key in
 * VirtualCCHelper.ReleationMap, dispatches ClickSignal and hides the panel.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using UnityEngine;
using UniRx;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Services.IService;
using Assets.Scripts.Comm;
using Assets.Scripts.Managers;
using strange.extensions.signal.impl;
using Assets.Scripts.UI;
using Assets.Scripts.Interface;
using UGuiExtention;

namespace Assets.Scripts.Views
{
    public class CCUIFrameAView : View
    {
        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject HeightInputObject;
        public GameObject ArcSWidthInputObject;
        public GameObject ArcSHeightInputObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public Toggle DivideZero;
        public Toggle DivideTwo;
        public Toggle DivideFour;

        public Toggle ArcSecondFrame;
        private InputField _widthInput = null;
        private InputField _heightInput = null;
        private Button _submitButton = null;
        private Button _cancelButtom = null;
        private FrameA _frame = null;
        public GameObject BackGround;

        private InputField _arcSWidthInput = null;
        private InputField _arcSHeightInput = null;
        /// <summary>
        /// Every submit from this view is tagged as an update of an existing FrameA; nothing here
        /// assigns another command type.
        /// </summary>
        private CommandType type = CommandType.Update_FrameA;
        /// <summary>
        /// Created once in Init and reused for every submit, so the same instance is dispatched
        /// each time. An ArcCount set by a toggle carries over until another toggle changes it.
        /// </summary>
        private UIFrameAParameter uiFrameParameter;
        public Signal<UIFrameAParameter> ClickSignal = new Signal<UIFrameAParameter>();
        /// <summary>
        /// Last parsed values of the four fields, in millimetres. They keep these defaults until
        /// the matching field raises a value change.
        /// </summary>
        private float widthMM = 2000;
        private float heightMM = 2000;
        private float secWidthMM = 1000;
        private float secHeightMM = 1000;
        /// <summary>
        /// Mirrors ArcSecondFrame. It decides whether the second-arc fields are shown and becomes
        /// CurrentData.SecondArc on submit.
        /// </summary>
        private bool arcSecFrame = false;

        /// <summary>
        /// Must run before any toggle handler, because the handlers write into uiFrameParameter,
        /// which is created here only while it is still null.
        /// </summary>
        internal void Init()
        {
            if (uiFrameParameter == null)
                uiFrameParameter = new UIFrameAParameter();

            // Clicks on the four input fields go to VirtualCCHelper.DoMouseClick. Each path must
            // exist under SelfObject, because Find returns null otherwise and the .gameObject
            // access throws.
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/SecWidth/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/SecHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            // Each field pushes every edit into its float. Text that float.TryParse rejects under
            // the current culture, such as a lone minus sign, leaves the previous value in place.
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                // An empty field parses as 0 rather than being parsed as an empty string.
                float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) heightMM = parsed;
            });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) widthMM = parsed;
            });
            SelfObject.transform.Find("Group/SecHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) secHeightMM = parsed;
            });
            SelfObject.transform.Find("Group/SecWidth/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) secWidthMM = parsed;
            });

            // Refresh writes to these cached fields. They are taken from the inspector objects,
            // not found by path like the subscribed fields above.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();

            _arcSWidthInput = ArcSWidthInputObject.GetComponentInChildren<InputField>();
            _arcSHeightInput = ArcSHeightInputObject.GetComponentInChildren<InputField>();

            ArcSecondFrame.onValueChanged.AddListener(DoArcSecond);
            _submitButton = SubmitObject.GetComponent<Button>();
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }

            _cancelButtom = CancelObject.GetComponent<Button>();
            if (_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }

            // The second-arc fields start hidden because arcSecFrame starts false.
            ArcSWidthInputObject.SetActive(arcSecFrame);
            ArcSHeightInputObject.SetActive(arcSecFrame);

            DivideZero.onValueChanged.AddListener(OnDivideZero);
            DivideTwo.onValueChanged.AddListener(OnDivideTwo);
            DivideFour.onValueChanged.AddListener(OnDivideFour);

            // The panel starts with no division: ArcCount is 0 and only DivideZero is on. A Unity
            // Toggle fires onValueChanged when isOn actually changes, so this call can re-enter
            // OnDivideZero once, with the same result.
            OnDivideZero(true);
        }

        /// <summary>
        /// Only a toggle turning on sets ArcCount; turning off is ignored, so the count stays at
        /// the last toggle selected. Unlike OnDivideZero, this handler does not switch the other
        /// toggles off.
        /// </summary>
        private void OnDivideFour(bool arg0)
        {
            if (arg0)
            {
                uiFrameParameter.CurrentData.ArcCount = 4;
            }
        }

        private void OnDivideTwo(bool arg0)
        {
            if (arg0)
            {
                uiFrameParameter.CurrentData.ArcCount = 2;
            }
        }

        /// <summary>
        /// Besides setting ArcCount to 0, this forces the three divide toggles into a single
        /// selection.
        /// </summary>
        private void OnDivideZero(bool arg0)
        {
            if (arg0)
            {
                uiFrameParameter.CurrentData.ArcCount = 0;
                DivideZero.isOn = true;
                DivideTwo.isOn = false;
                DivideFour.isOn = false;
            }
        }

        private void DoArcSecond(bool value)
        {
            arcSecFrame = value;
            ArcSWidthInputObject.SetActive(value);
            ArcSHeightInputObject.SetActive(value);
        }
        private void Update()
        {
        }

        /// <summary>
        /// Nothing happens while the panel is hidden, so a Return signal passed on by a mediator is
        /// ignored then. _frame is read without a null check, so SetFrameA must have been called
        /// first.
        /// </summary>
        public void OnSubmitButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            uiFrameParameter.type = type;
            uiFrameParameter.Frame = _frame;

            // PreData snapshots the frame as it is now, so the command's receiver gets both the
            // old and the new values.
            uiFrameParameter.PreData.P1MM = _frame.P1MM;
            uiFrameParameter.PreData.P2MM = _frame.P2MM;
            uiFrameParameter.PreData.SecondArc = _frame.SecondArc;
            uiFrameParameter.PreData.ArcCount = _frame.ArcCount ;
            uiFrameParameter.PreData.SArcWidthMM = _frame.SArcWidthMM;
            uiFrameParameter.PreData.SArcHeightMM = _frame.SArcHeightMM;

            // The frame keeps its P1MM corner, and the width and height become offsets from it.
            // For example, P1MM (100, 200) with width 2000 and height 1500 gives P2MM (2100,
            // 1700).
            uiFrameParameter.CurrentData.P1MM = _frame.P1MM;
            uiFrameParameter.CurrentData.P2MM = uiFrameParameter.CurrentData.P1MM + new Vector2(widthMM, heightMM);
            // CurrentData.ArcCount is not assigned in this block because the divide toggle
            // handlers have already written it.
            uiFrameParameter.CurrentData.SecondArc = arcSecFrame;
            uiFrameParameter.CurrentData.SArcWidthMM = secWidthMM;
            uiFrameParameter.CurrentData.SArcHeightMM = secHeightMM;

            // TargetID stays -1 when no ReleationMap value is this exact frame instance. The
            // comparison is by reference, and if several keys hold the frame, the last one visited
            // wins.
            uiFrameParameter.TargetID = -1;
            foreach (var releation in VirtualCCHelper.ReleationMap)
            {

                if (releation.Value is FrameA && (object)(releation.Value as FrameA) == (object)_frame)
                {
                    uiFrameParameter.TargetID = releation.Key;
                }
            }

            ClickSignal.Dispatch(uiFrameParameter);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Closes the panel without dispatching anything. Like submit, it does nothing while the
        /// panel is hidden.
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

        public void SetFrameA(FrameA frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// Does nothing until SetFrameA has supplied a frame. Setting text and isOn raises each
        /// control's change event, so the parse subscriptions and toggle handlers run again and
        /// CurrentData.ArcCount and arcSecFrame follow the frame.
        /// </summary>
        public void Refresh()
        {
            if (_frame == null)
            {
                return;
            }
            _widthInput.text = VirtualCCHelper.RoundMM(_frame.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = VirtualCCHelper.RoundMM(_frame.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            // An ArcCount other than 0, 2 or 4 leaves the toggles as they were.
            if (_frame.ArcCount == 0)
            {
                DivideZero.isOn = true;
                DivideTwo.isOn = false;
                DivideFour.isOn = false;
            }
            else if (_frame.ArcCount == 2)
            {
                DivideZero.isOn = false;
                DivideTwo.isOn = true;
                DivideFour.isOn = false;
            }
            else if (_frame.ArcCount == 4)
            {
                DivideZero.isOn = false;
                DivideTwo.isOn = false;
                DivideFour.isOn = true;
            }
            ArcSecondFrame.isOn = _frame.SecondArc;
            ArcSWidthInputObject.SetActive(_frame.SecondArc);
            ArcSHeightInputObject.SetActive(_frame.SecondArc);
            // When the frame has no second arc, the second-arc fields keep their old text and
            // secWidthMM and secHeightMM keep their last values.
            if (_frame.SecondArc)
            {
                _arcSWidthInput.text = VirtualCCHelper.RoundMM(_frame.SArcWidthMM).ToString(VirtualCCHelper.MMAccuracy);
                _arcSHeightInput.text = VirtualCCHelper.RoundMM(_frame.SArcHeightMM).ToString(VirtualCCHelper.MMAccuracy);
            }
        }
    }
}
