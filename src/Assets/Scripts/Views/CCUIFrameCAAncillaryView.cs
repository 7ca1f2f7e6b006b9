/*
 * Edit panel for a FrameCA that shows one value at a time. Refresh fills the width, height and
 * arc-height inputs from the bound frame, then shows and focuses only the field matching the label
 * held in VirtualCCHelper.CurrentGameObject. Init's subscriptions keep cached millimetre values in
 * step with the typed text. Submit turns those values into a before/after UIFrameCAParameter,
 * looks up the frame's key in VirtualCCHelper.ReleationMap, dispatches it on ClickSignal and hides
 * the panel. Init must run first, and SetFrame must bind a frame before Refresh or submit.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UGuiExtention;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCUIFrameCAAncillaryView : View
    {
        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject HeightInputObject;
        public GameObject ArcHeightInputObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        private InputField _widthInput;
        private InputField _heightInput;
        private Button _submitButton;
        private Button _cancelButtom;
        private FrameCA _frame = null;
        public GameObject BackGround;
        /// <summary>
        /// Stamped on every parameter sent from this view.
        /// </summary>
        protected CommandType type = CommandType.Update_FrameCA;
        public Signal<UIFrameCAParameter> ClickSignal = new Signal<UIFrameCAParameter>();
        /// <summary>
        /// Cached inputs in millimetres that start at 2000, 2000 and 400 and change only through
        /// the subscriptions in Init.
        /// </summary>
        private float widthMM = 2000;
        private float heightMM = 2000;
        private float arcHeightMM = 400;
        private InputField _arcHeightInput;

        internal void Init()
        {
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/ArcHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            // The cached value is replaced only when the text parses, so clearing the field or
            // typing a partial number keeps the last good value; the two handlers below follow the
            // same rule.
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                float parsed;
                if (float.TryParse(value, out parsed)) heightMM = parsed;
            });

            SelfObject.transform.Find("Group/ArcHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                float parsed;
                if (float.TryParse(value, out parsed)) arcHeightMM = parsed;
            });

            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                float parsed;
                if (float.TryParse(value, out parsed)) widthMM = parsed;
            });

            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _arcHeightInput = ArcHeightInputObject.GetComponentInChildren<InputField>();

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
        }

        void Update()
        {
        }

        /// <summary>
        /// Only geometry changes here: join type, wall height and bar-info modes are copied
        /// unchanged from the frame into CurrentData.
        /// </summary>
        public void OnSubmitButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            var oldWallHeightMM = _frame.WallHeightMM;
            var oldArcHeightMM = _frame.ArcHeightMM;
            var parameter = new UIFrameCAParameter();
            parameter.type = type;
            parameter.FrameCA = _frame;
            parameter.PreData.BarJonType = _frame.FrameBarJoinType;
            parameter.PreData.WallHeightMM = _frame.WallHeightMM;
            parameter.PreData.ArcHeightMM = _frame.ArcHeightMM;
            parameter.PreData.P1MM = _frame.P1MM;
            parameter.PreData.P2MM = _frame.P2MM;
            parameter.PreData.hBarInfoModeEnum = _frame.HBarInfoMode;
            parameter.PreData.vBarInfoModeEnum = _frame.VBarInfoMode;

            parameter.CurrentData.BarJonType = _frame.FrameBarJoinType;
            parameter.CurrentData.WallHeightMM = oldWallHeightMM;
            // Arc height is capped at 45% of the width. Example: width 2000 and arc height 1200
            // give 900, while an arc height of 400 stays 400.
            parameter.CurrentData.ArcHeightMM = arcHeightMM > widthMM * 0.45f ? widthMM * 0.45f : arcHeightMM;
            parameter.CurrentData.P1MM = _frame.P1MM;
            // The opposite corner follows from the fixed P1 plus the typed size. Example: P1MM
            // (100, 0), width 2000 and height 1500 give P2MM (2100, 1500).
            parameter.CurrentData.P2MM = parameter.CurrentData.P1MM + new Vector2(widthMM, heightMM);
            parameter.CurrentData.hBarInfoModeEnum = _frame.HBarInfoMode;
            parameter.CurrentData.vBarInfoModeEnum = _frame.VBarInfoMode;

            parameter.TargetID = -1;
            // Any map value that casts to FrameCA is compared with the bound frame; -1 stays if
            // none matches, and the last matching key wins.
            foreach (var d in VirtualCCHelper.ReleationMap)
            {
                var frame = d.Value as FrameCA;
                if (frame != null && frame == _frame)
                {
                    parameter.TargetID = d.Key;
                }
            }

            ClickSignal.Dispatch(parameter);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Closes the panel and background without sending a command.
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



        public void SetFrame(FrameCA frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// Does nothing until SetFrame has bound a frame.
        /// </summary>
        public void Refresh()
        {
            if (_frame == null)
            {
                return;
            }
            _widthInput.text = _frame.WidthMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = _frame.HeightMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            // Arc height is written unrounded with default formatting, unlike width and height.
            _arcHeightInput.text = _frame.ArcHeightMM.ToString();

            // Only the field for the clicked label is shown, then cleared and focused so typing
            // replaces it. An empty field does not parse, so submitting right away keeps the
            // frame's value written above. If no name matches, the fields keep their previous
            // visibility.
            if (VirtualCCHelper.CurrentGameObject.name == "FrameHDownValue")
            {
                ArcHeightInputObject.SetActive(false);
                HeightInputObject.SetActive(false);
                WidthInputObject.SetActive(true);
                _widthInput.text = string.Empty;
                _widthInput.ActivateInputField();
            }
            else if (VirtualCCHelper.CurrentGameObject.name == "FrameVRightValue")
            {
                ArcHeightInputObject.SetActive(false);
                HeightInputObject.SetActive(true);
                WidthInputObject.SetActive(false);
                _heightInput.text = string.Empty;
                _heightInput.ActivateInputField();
            }
            else if (VirtualCCHelper.CurrentGameObject.name == "FrameTopHeightValue")
            {
                ArcHeightInputObject.SetActive(true);
                HeightInputObject.SetActive(false);
                WidthInputObject.SetActive(false);
                _arcHeightInput.text = string.Empty;
                _arcHeightInput.ActivateInputField();
            }
        }
    }
}
