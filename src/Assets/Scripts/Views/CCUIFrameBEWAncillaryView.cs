/*
 * Edits one dimension of a FrameBEW at a time: the width, the left height or the right height,
 * chosen by the name of VirtualCCHelper.CurrentGameObject when Refresh runs. Init subscribes each
 * field so its edits are parsed into floats, and wires the submit and cancel buttons. SetFrame
 * must be called before Refresh and before submit. Each submit builds a new UIFrameBEWParameter
 * whose PreData copies the frame and whose CurrentData takes the three edited sizes, with every
 * other value copied from the frame. It then looks up the frame's ReleationMap key, dispatches
 * ClickSignal and hides the panel.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Managers;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.UI;
using System;
using UGuiExtention;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCUIFrameBEWAncillaryView : strange.extensions.mediation.impl.View
    {

        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject LeftHeightInputObject;
        public GameObject RightHeightInputObject;

        public GameObject SubmitObject;
        public GameObject CancelObject;

        private InputField _widthInput = null;
        private InputField _leftHeightInput = null;
        private InputField _rightHeightInput = null;
        private InputField _wallHeightInput = null;
        private Button _submitButton = null;
        private Button _cancelButtom = null;
        /// <summary>
        /// The frame being edited; OnSubmitButtonClick reads it without a null check.
        /// </summary>
        private FrameBEW _frameBevelEdgeWindow = null;

        public GameObject BackGround;
        /// <summary>
        /// Every submit from this view is tagged as an update of an existing FrameBEW.
        /// </summary>
        private CommandType type = CommandType.Update_FrameBEW;
        public strange.extensions.signal.impl.Signal<UIFrameBEWParameter> ClickSignal = new strange.extensions.signal.impl.Signal<UIFrameBEWParameter>();

        /// <summary>
        /// Last parsed sizes in millimetres. They change only through the Init subscriptions, so a
        /// dimension whose field never raised a change is submitted as 2000.
        /// </summary>
        float widthMM = 2000;
        float leftHeightMM = 2000;
        float rightHeightMM = 2000;
        /// <summary>
        /// The field paths must exist under SelfObject; otherwise this method throws before the
        /// buttons are wired.
        /// </summary>
        internal void Init()
        {
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/LeftHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/RightHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            SelfObject.transform.Find("Group/LeftHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                // An empty field does not parse and keeps the last value.
                float parsed;
                if (float.TryParse(value, out parsed))
                {
                    leftHeightMM = parsed;
                }
            });

            SelfObject.transform.Find("Group/RightHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed;
                if (float.TryParse(value, out parsed))
                {
                    rightHeightMM = parsed;
                }
            });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed;
                if (float.TryParse(value, out parsed))
                {
                    widthMM = parsed;
                }
            });


            // Refresh fills and focuses these fields. They come from the inspector objects, not
            // from the paths used above.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _leftHeightInput = LeftHeightInputObject.GetComponentInChildren<InputField>();
            _rightHeightInput = RightHeightInputObject.GetComponentInChildren<InputField>();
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

        private void Update()
        {
        }

        /// <summary>
        /// Does nothing while the panel is hidden, which is how a Return signal from the mediator
        /// is ignored then.
        /// </summary>
        public void OnSubmitButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            float currentWallHeightMM = _frameBevelEdgeWindow.WallHeightMM;
            float currentLeftHeightMM = _frameBevelEdgeWindow.LeftHeightMM;
            float currentRightHeightMM = _frameBevelEdgeWindow.RightHeightMM;
            // A new parameter object is built for every submit, so nothing from an earlier submit
            // of this view is reused.
            UIFrameBEWParameter cMD_FrameBevelEdgeWindow = new UIFrameBEWParameter();
            cMD_FrameBevelEdgeWindow.type = type;
            cMD_FrameBevelEdgeWindow.FrameBEW = _frameBevelEdgeWindow;

            cMD_FrameBevelEdgeWindow.PreData.BarJonType = _frameBevelEdgeWindow.FrameBarJoinType;
            cMD_FrameBevelEdgeWindow.PreData.QuaDrangleBarJoinType = _frameBevelEdgeWindow.QuaDrangleBarJoinType;
            // PreData is the frame as it stands now. Together with CurrentData, it gives the
            // receiver both the old and the new sizes.
            cMD_FrameBevelEdgeWindow.PreData.WallHeightMM = _frameBevelEdgeWindow.WallHeightMM;
            cMD_FrameBevelEdgeWindow.PreData.P1MM = _frameBevelEdgeWindow.P1MM;
            cMD_FrameBevelEdgeWindow.PreData.BEWWidthMM = _frameBevelEdgeWindow.BEWWidthMM;
            cMD_FrameBevelEdgeWindow.PreData.LeftHeightMM = _frameBevelEdgeWindow.LeftHeightMM;
            cMD_FrameBevelEdgeWindow.PreData.RightHeightMM = _frameBevelEdgeWindow.RightHeightMM;
            cMD_FrameBevelEdgeWindow.PreData.hBarInfoModeEnum = _frameBevelEdgeWindow.HBarInfoMode;
            cMD_FrameBevelEdgeWindow.PreData.vBarInfoModeEnum = _frameBevelEdgeWindow.VBarInfoMode;

            cMD_FrameBevelEdgeWindow.CurrentData.BarJonType = _frameBevelEdgeWindow.FrameBarJoinType;
            cMD_FrameBevelEdgeWindow.CurrentData.QuaDrangleBarJoinType = _frameBevelEdgeWindow.QuaDrangleBarJoinType;
            // Join types, wall height, the P1MM corner and the bar info modes pass through
            // unchanged; only the width and the two heights come from the fields.
            cMD_FrameBevelEdgeWindow.CurrentData.WallHeightMM = currentWallHeightMM;
            cMD_FrameBevelEdgeWindow.CurrentData.P1MM = _frameBevelEdgeWindow.P1MM;
            cMD_FrameBevelEdgeWindow.CurrentData.BEWWidthMM = widthMM;
            cMD_FrameBevelEdgeWindow.CurrentData.LeftHeightMM = leftHeightMM;
            cMD_FrameBevelEdgeWindow.CurrentData.RightHeightMM = rightHeightMM;
            cMD_FrameBevelEdgeWindow.CurrentData.hBarInfoModeEnum = _frameBevelEdgeWindow.HBarInfoMode;
            cMD_FrameBevelEdgeWindow.CurrentData.vBarInfoModeEnum = _frameBevelEdgeWindow.VBarInfoMode;
            // Stays -1 unless some ReleationMap value is this exact instance. The check is by
            // reference, and the last match visited wins.
            cMD_FrameBevelEdgeWindow.TargetID = -1;
            foreach (var releation in VirtualCCHelper.ReleationMap)
            {

                if (releation.Value is Frame && (object)(releation.Value as Frame) == (object)_frameBevelEdgeWindow)
                {
                    cMD_FrameBevelEdgeWindow.TargetID = releation.Key;
                }
            }

            ClickSignal.Dispatch(cMD_FrameBevelEdgeWindow);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Hides the panel without dispatching anything; ignored while the panel is already hidden.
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

        public void SetFrame(FrameBEW frameBevelEdgeWindow)
        {
            _frameBevelEdgeWindow = frameBevelEdgeWindow;
        }

        /// <summary>
        /// Does nothing until SetFrame has been called. Values are rounded with RoundMM and
        /// formatted with the default ToString, and setting text raises each field's value-changed
        /// event.
        /// </summary>
        public void Refresh()
        {
            if (_frameBevelEdgeWindow == null)
            {
                return;
            }
            _widthInput.text = VirtualCCHelper.RoundMM(_frameBevelEdgeWindow.BEWWidthMM).ToString();
            _leftHeightInput.text = VirtualCCHelper.RoundMM(_frameBevelEdgeWindow.LeftHeightMM).ToString();
            _rightHeightInput.text = VirtualCCHelper.RoundMM(_frameBevelEdgeWindow.RightHeightMM).ToString();

            // The name of the clicked dimension label picks the single field to show. Either
            // horizontal label shows the width, FrameVLeftValue the left height, and
            // FrameVRightValue the right height; any other name leaves the three fields'
            // visibility unchanged.
            if (VirtualCCHelper.CurrentGameObject.name == "FrameHDownValue" || VirtualCCHelper.CurrentGameObject.name == "FrameHUpValue")
            {
                LeftHeightInputObject.SetActive(false);
                RightHeightInputObject.SetActive(false);
                WidthInputObject.SetActive(true);
                // Clearing fires the subscription with an empty string, which keeps the value
                // written above, so submitting without typing keeps this dimension.
                _widthInput.text = string.Empty;
                // Focuses the field so the user can start typing the new value at once.
                _widthInput.ActivateInputField();
            }
            else if (VirtualCCHelper.CurrentGameObject.name == "FrameVLeftValue")
            {
                LeftHeightInputObject.SetActive(true);
                RightHeightInputObject.SetActive(false);
                WidthInputObject.SetActive(false);
                _leftHeightInput.text = string.Empty;
                _leftHeightInput.ActivateInputField();
            }
            else if (VirtualCCHelper.CurrentGameObject.name == "FrameVRightValue")
            {
                LeftHeightInputObject.SetActive(false);
                RightHeightInputObject.SetActive(true);
                WidthInputObject.SetActive(false);
                _rightHeightInput.text = string.Empty;
                _rightHeightInput.ActivateInputField();
            }
        }
    }
}
