/*
 * Edit panel for a FrameCA. Refresh copies the frame's size, wall height, arc height, join type
 * and both bar-info choices into the controls, and the four input fields stream their text into
 * float fields as the user types. On submit the panel builds a UIFrameCAParameter that holds the
 * frame's present values in PreData and the edited ones in CurrentData. It looks up the frame's
 * key in VirtualCCHelper.ReleationMap, dispatches the parameter on ClickSignal and hides itself.
 * Init must run once before anything else so the handlers and input references exist, and SetFrame
 * must come before Refresh or submit.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.CommandCC;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using DestMath;
using DG.Tweening;
using Assets.Scripts.VirtualInput;
using Newtonsoft.Json;
using DG.Tweening;
using UGuiExtention;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using System;
using UniRx;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCUIFrameCAView : View
    {
        /// <summary>
        /// Command kind stamped on every parameter this panel dispatches.
        /// </summary>
        protected CommandType type = CommandType.Update_FrameCA;

        public GameObject SelfObject;

        public GameObject WidthInputObject;
        public GameObject HeightInputObject;
        public GameObject WallHeightInputObject;
        public GameObject JoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;

        public GameObject BackGround;

        private InputField _widthInput;
        private InputField _heightInput;
        private InputField _wallHeightInput;
        /// <summary>
        /// Public and not looked up in Init, so it has to be assigned on the component; Refresh
        /// writes the frame's arc height into it directly.
        /// </summary>
        public InputField _arcHeightInput;

        private Button _submitButton;
        private Button _cancelButtom;

        /// <summary>
        /// Horizontal and vertical bar-info choices: UpdateHVBarInfoPos sets them from the frame,
        /// and GetHBarInfoPos/GetVBarInfoPos read them back on submit.
        /// </summary>
        public Toggle HNull;
        public Toggle HLeft;
        public Toggle HRight;
        public Toggle VNull;
        public Toggle VUp;
        public Toggle VDown;
        
        private FrameCA _frame;

        public Signal<UIFrameCAParameter> ClickSignal = new Signal<UIFrameCAParameter>();


        /// <summary>
        /// Live values of the inputs, kept current by the subscriptions in Init; submit uses these,
        /// not the input text. The defaults (2000 x 2000, arc 400, wall 0) apply until an input
        /// first reports a value.
        /// </summary>
        private float wallHeightMM;
        private float heightMM = 2000f;
        private float widthMM = 2000f;
        private float arcHeightMM = 400f;
        internal void Init()
        {
            // Each input under Group passes its mouse clicks to VirtualCCHelper.DoMouseClick.
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject)
             .OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject)
             .OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/ArcHeight/InputField").gameObject)
             .OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            EventTriggerListener.Get(SelfObject.transform.Find("Group/WallHeight/InputField").gameObject)
                .OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            // Empty text counts as 0, so clearing a field gives 0 mm; text that does not parse
            // leaves the last good value in place.
            SelfObject.transform.Find("Group/WallHeight/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable().Subscribe((value) => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) wallHeightMM = parsed; });
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable().Subscribe((value) => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) heightMM = parsed; });
            SelfObject.transform.Find("Group/ArcHeight/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable().Subscribe((value) => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) arcHeightMM = parsed; });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable().Subscribe((value) => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) widthMM = parsed; });


            // These references are used by Refresh to write the frame's values into the fields.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField>();

            _submitButton = SubmitObject.GetComponent<Button>();
            // If the Button component is missing, that action simply gets no click handler.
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

        public void OnSubmitButtonClick()
        {
            // Returns early while the panel is hidden, so a call that arrives then dispatches
            // nothing.
            if (SelfObject.activeInHierarchy == false)
            {
                return;
            }

            // The first active toggle in the join group decides the join type by its GameObject
            // name. If no toggle is active or the name is unknown, the type is Straight45.
            BarJoinType joinType = BarJoinType.Straight45;
            var Toggle = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles();
            foreach (UnityEngine.UI.Toggle item in Toggle)
            {
                if (item.isOn)
                {
                    switch (item.name)
                    {
                        case "Straight45":
                            joinType = BarJoinType.Straight45;
                            break;
                        case "StraightH":
                            joinType = BarJoinType.StraightH;
                            break;
                        case "StraightV":
                            joinType = BarJoinType.StraightV;
                            break;
                        default:
                            joinType = BarJoinType.Straight45;
                            break;
                    }
                    break;
                }
            }
            // PreData is filled from the frame before anything changes, so the receiver gets both
            // the before and after state of one edit.
            var _orgwallHeight = _frame.WallHeightMM;
            var orgArcHeight = _frame.ArcHeightMM;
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
            
            parameter.CurrentData.BarJonType = joinType;
            parameter.CurrentData.WallHeightMM = wallHeightMM;
            // Arc height is capped at 45% of the width: with width 2000 an entered 1200 becomes
            // 900, while 400 stays 400.
            parameter.CurrentData.ArcHeightMM = arcHeightMM > widthMM * 0.45f ? widthMM * 0.45f : arcHeightMM;
            // A change in wall height moves the frame vertically by the difference: P1 (100, 500)
            // with old wall height 500 and new 800 becomes (100, 800).
            parameter.CurrentData.P1MM = _frame.P1MM + new Vector2(0, wallHeightMM - _orgwallHeight);
            // P2 is the opposite corner, P1 plus width and height; with the P1 above and 2000 x
            // 2000 it is (2100, 2800).
            parameter.CurrentData.P2MM = parameter.CurrentData.P1MM + new Vector2(widthMM,heightMM);

            parameter.CurrentData.hBarInfoModeEnum = GetHBarInfoPos();
            parameter.CurrentData.vBarInfoModeEnum = GetVBarInfoPos();
            // Stays -1 when no map entry holds this frame; if several entries do, the last one
            // iterated wins.
            parameter.TargetID = -1;
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                var target = item.Value as FrameCA;
                if (target != null && target == _frame)
                {
                    parameter.TargetID = item.Key;
                }
            }


            ClickSignal.Dispatch(parameter);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }



        /// <summary>
        /// Hides the panel and background without dispatching, using the same hidden-panel guard as
        /// submit.
        /// </summary>
        public void OnCancelButtonClick()
        {
            if (SelfObject.activeInHierarchy == false)
            {
                return;
            }
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Only stores the reference; call Refresh afterwards to show its values.
        /// </summary>
        public void SetFrame(FrameCA frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// Does nothing until SetFrame has supplied a frame. Assigning each input's text also
        /// raises its value-changed event, so the float fields that submit reads pick up these
        /// values.
        /// </summary>
        public void Refresh()
        {
            if (_frame == null)
            {
                return;
            }

            // Width and height are rounded by VirtualCCHelper.RoundMM and formatted with
            // MMAccuracy; wall and arc height use the default float format.
            _widthInput.text = VirtualCCHelper.RoundMM(_frame.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = VirtualCCHelper.RoundMM(_frame.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            _wallHeightInput.text = _frame.WallHeightMM.ToString();
            _arcHeightInput.text = _frame.ArcHeightMM.ToString();


            UpdateHVBarInfoPos();
            // Select the join toggle whose name matches the frame's join type.
            string joinName = _frame.FrameBarJoinType.ToString();
            // Inactive toggles are searched too, so the match is found even if its object is
            // hidden.
            foreach (var t in JoinTypeGroupObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t.name == joinName)
                {
                    t.isOn = true;
                }
            }
        }

        /// <summary>
        /// Turns on the toggle that matches each of the frame's two modes; a mode with no matching
        /// branch leaves those toggles unchanged.
        /// </summary>
        private void UpdateHVBarInfoPos()
        {
            if (_frame == null)
            {
                return;
            }

            if (_frame.HBarInfoMode == HBarInfoModeEnum.Null)
            {
                HNull.isOn = true;
            }
            else if (_frame.HBarInfoMode == HBarInfoModeEnum.Left)
            {
                HLeft.isOn = true;
            }
            else if (_frame.HBarInfoMode == HBarInfoModeEnum.Right)
            {
                HRight.isOn = true;
            }

            if (_frame.VBarInfoMode == VBarInfoModeEnum.Null)
            {
                VNull.isOn = true;
            }
            else if (_frame.VBarInfoMode == VBarInfoModeEnum.Up)
            {
                VUp.isOn = true;
            }
            else if (_frame.VBarInfoMode == VBarInfoModeEnum.Down)
            {
                VDown.isOn = true;
            }
        }

        /// <summary>
        /// Checked in the order Null, Left, Right, so if more than one is on the earliest wins; if
        /// none is on the result is Null.
        /// </summary>
        private HBarInfoModeEnum GetHBarInfoPos()
        {
            if (HNull.isOn)
            {
                return HBarInfoModeEnum.Null;
            }
            else if (HLeft.isOn)
            {
                return HBarInfoModeEnum.Left;
            }
            else if (HRight.isOn)
            {
                return HBarInfoModeEnum.Right;
            }
            return HBarInfoModeEnum.Null;
        }

        /// <summary>
        /// Same priority as the horizontal case: Null, then Up, then Down, with Null when none is
        /// on.
        /// </summary>
        private VBarInfoModeEnum GetVBarInfoPos()
        {
            if (VNull.isOn)
            {
                return VBarInfoModeEnum.Null;
            }
            else if (VUp.isOn)
            {
                return VBarInfoModeEnum.Up;
            }
            else if (VDown.isOn)
            {
                return VBarInfoModeEnum.Down;
            }
            return VBarInfoModeEnum.Null;
        }

    }
}
