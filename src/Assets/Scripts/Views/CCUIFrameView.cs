/*
 * Drives an editing panel for one Frame: three input fields carry width, height and wall height in
 * millimetres, a toggle group picks the bar join type, and two toggle sets pick the H and V info
 * modes. Init wires listeners once; SetFrame then Refresh load a frame's values into the controls.
 * On submit it builds a UIFrameParameter holding the frame's previous values and the edited ones,
 * looks up the frame's key in VirtualCCHelper.ReleationMap, dispatches it through ClickSignal and
 * hides the panel, while cancel only hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UGuiExtention;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UniRx;
using UniRx.Triggers;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// UI步骤2：CC框详细参数UI
    /// </summary>
    public class CCUIFrameView : View
    {
        //接口对象
        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject HeightInputObject;
        public GameObject WallHeightInputObject;
        public GameObject JoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;


        /// <summary>
        /// 输入框
        /// </summary>
        private InputField _widthInput = null;
        private InputField _heightInput = null;
        private InputField _wallHeightInput = null;

        private Button _submitButton = null;
        private Button _cancelButtom = null;

        /// <summary>
        /// 当前选择的CC对象
        /// </summary>
        private Frame _frame;
        public GameObject BackGround;
        #region  成员
        /// <summary>
        /// Sent as the command type of every submitted parameter; nothing here assigns it another
        /// value.
        /// </summary>
        Models.CommandType type = Models.CommandType.Update_Frame;
        #endregion

        /// <summary>
        /// H, V信息方向 GameObject
        /// </summary>
        public Toggle HNull,HLeft,HRight,VNull,VUp,VDown;

        /// <summary>
        /// The 2000 defaults and the 0 default for wall height are only used until the matching
        /// input field's text changes, since the subscriptions in Init overwrite them.
        /// </summary>
        float widthMM = 2000f;
        float heightMM = 2000f;
        float wallHeightMM;

        /// 确认点击信号
        public Signal<UIFrameParameter> ClickSignal = new Signal<UIFrameParameter>();
        /// <summary>
        /// 框体参数界面的初始化
        /// </summary>
        internal void Init()
        {
            // Clicks on each of the three input fields are forwarded to
            // VirtualCCHelper.DoMouseClick.
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/WallHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            // These subscriptions keep the millimetre fields in step with the text, so text
            // written by Refresh reaches them just as typed text does, and submit reads these
            // fields rather than the input text.
            SelfObject.transform.Find("Group/WallHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { wallHeightMM = ParseMM(value); });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { widthMM = ParseMM(value); });
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { heightMM = ParseMM(value); });

            // Refresh writes through these references, so they must be set by Init before Refresh
            // is called.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField>();

            _submitButton = SubmitObject.GetComponent<Button>();
            // A missing Button component leaves submit or cancel unwired rather than throwing.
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

        /// <summary>
        /// 解析输入的毫米值，无法解析时为0
        /// </summary>
        private static float ParseMM(string value)
        {
            float result;
            // Empty or unparsable text yields 0, so for example "12a" submits as 0 mm; parsing
            // follows the current culture.
            return float.TryParse(value, out result) ? result : 0f;
        }

        /// <summary>
        /// 确认按钮回调
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // Calls that arrive while the panel is hidden do nothing, so no parameter is
            // dispatched twice.
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }

            BarJoinType _barJoinType = BarJoinType.Straight45;
            // The first toggle found on decides the join type by its name; an unknown name or no
            // active toggle leaves Straight45.
            IEnumerable<Toggle> toggles = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles();
            foreach(var t in toggles)
            {
                if(t.isOn)
                {
                    switch(t.name)
                    {
                        case "Straight45":
                            _barJoinType = BarJoinType.Straight45;
                            break;
                        case "StraightH":
                            _barJoinType = BarJoinType.StraightH;
                            break;
                        case "StraightV":
                            _barJoinType = BarJoinType.StraightV;
                            break;
                        default:
                            _barJoinType = BarJoinType.Straight45;
                            break;
                    }
                    break;
                }
            }
            // The old wall height is kept so the new start point can be shifted by the change in
            // wall height.
            float prewall = _frame.WallHeightMM;
            UIFrameParameter parameter = new UIFrameParameter();
            parameter.type = type;
            parameter.Frame = _frame;

            // PreData records the frame's values before the edit, next to CurrentData with the
            // edited ones.
            parameter.PreData.BarJonType = _frame.FrameBarJoinType;
            parameter.PreData.WallHeightMM = _frame.WallHeightMM;
            parameter.PreData.P1MM = _frame.P1MM;
            parameter.PreData.P2MM = _frame.P2MM;
            parameter.PreData.hBarInfoModeEnum = _frame.HBarInfoMode;
            parameter.PreData.vBarInfoModeEnum = _frame.VBarInfoMode;


            parameter.CurrentData.BarJonType = _barJoinType;
            parameter.CurrentData.WallHeightMM = wallHeightMM;
            // Only the vertical coordinate moves, by the wall height difference: with P1 (100,
            // 500), old wall 500 and new wall 800, P1 becomes (100, 800); with width 1200 and
            // height 1500, P2 becomes (1300, 2300).
            parameter.CurrentData.P1MM = _frame.P1MM + new Vector2(0, wallHeightMM - prewall);
            parameter.CurrentData.P2MM = parameter.CurrentData.P1MM + new Vector2(widthMM, heightMM);
            parameter.CurrentData.hBarInfoModeEnum = GetHBarInfoPos();
            parameter.CurrentData.vBarInfoModeEnum = GetVBarInfoPos();
            // Stays -1 when the frame is not found in the relation map.
            parameter.TargetID = -1;
            // The loop does not stop at a match, so if several keys hold the frame the last one
            // seen wins.
            foreach (var item in VirtualCCHelper.ReleationMap)//在关系表中查找当前框体，记录其ID
            {
                Frame frame = item.Value as Frame;
                if (frame != null && frame == _frame)
                {
                    parameter.TargetID = item.Key;
                }
            }
            ClickSignal.Dispatch(parameter);

            // The panel and its background are hidden only after the signal has been dispatched.
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// 撤销按钮回调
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

        /// <summary>
        /// 设置当前框体
        /// </summary>
        public void SetFrame(Frame frame)
        {
            _frame = frame;
        }

        /// <summary>
        /// 刷新UI显示
        /// </summary>
        public void Refresh()
        {
            // With no frame set, the controls keep whatever they showed before.
            if (_frame == null)
            {
                return;
            }

            // Width and height are rounded and formatted with MMAccuracy; wall height is written
            // with default formatting.
            _widthInput.text = VirtualCCHelper.RoundMM(_frame.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = VirtualCCHelper.RoundMM(_frame.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            _wallHeightInput.text = _frame.WallHeightMM.ToString();
            UpdateHVBarInfoPos();
            // Select the join toggle whose name matches the frame's join type.
            string joinName = _frame.FrameBarJoinType.ToString();
            // Inactive toggles are searched too; every toggle whose name equals the enum's name is
            // turned on, and none changes if no name matches.
            foreach (var t in JoinTypeGroupObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t.name == joinName)
                {
                    t.isOn = true;
                }
            }
        }

        private void UpdateHVBarInfoPos()
        {
            if (_frame == null)
            {
                return;
            }
            // A mode other than the three listed leaves these toggles as they are; the same holds
            // for the V mode below.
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

        private HBarInfoModeEnum GetHBarInfoPos()
        {
            // Checked in the order Null, Left, Right; if none is on, Null is returned.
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

        private VBarInfoModeEnum GetVBarInfoPos()
        {
            // Checked in the order Null, Up, Down; if none is on, Null is returned.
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
