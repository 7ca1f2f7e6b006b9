/*
 * Edits a CAS frame in a dialog: its size, wall height, bar join type, H and V label positions,
 * arc height and CAS wall count and spacings. Init wires each input box so that every edit is
 * parsed into a private millimetre field. SetFrame stores the frame, and Refresh writes the
 * frame's values into the boxes and switches on the matching join and label toggles. On submit,
 * the frame's stored values become PreData. The parsed fields and toggle states become
 * CurrentData, with P1 shifted by the change in wall height. The parameter goes out through
 * ClickSignal, which the mediator forwards as a command, and the dialog hides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using UGuiExtention;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// The private millimetre fields hold the values submit sends. They begin at the defaults below
    /// and change only through the subscriptions made in Init.
    /// </summary>
    public class CCUIFrameCASView : View
    {
        /// <summary>
        /// Copied into every parameter this view dispatches.
        /// </summary>
        protected CommandType type = CommandType.Update_FrameCAS;

        /// <summary>
        /// Init finds every Group/&lt;name&gt;/InputField under this root, and submit and cancel
        /// return at once while it is inactive in the hierarchy.
        /// </summary>
        public GameObject SelfObject;

        /// <summary>
        /// 宽度输入Object，用于获取输入框，获取和设置数据
        /// </summary>
        public GameObject WidthInputObject;

        /// <summary>
        /// 高度输入Object，同上
        /// </summary>
        public GameObject HeightInputObject;

        /// <summary>
        /// 墙高输入Object，同上
        /// </summary>
        public GameObject WallHeightInputObject;

        /// <summary>
        /// Must carry a ToggleGroup. Submit maps the active toggle's name to a BarJoinType, and
        /// Refresh turns on the child whose name equals the frame's join type, so toggle names have
        /// to match the enum names.
        /// </summary>
        public GameObject JoinTypeGroupObject;

        /// <summary>
        /// A Button is needed on each of these for Init to attach the submit and cancel handlers.
        /// </summary>
        public GameObject SubmitObject;
        public GameObject CancelObject;

        private InputField _widthInput;
        private InputField _heightInput;
        /// <summary>
        /// Refresh writes the frame's wall height into this box with plain ToString.
        /// </summary>
        private InputField _wallHeightInput;

        private Button _submitButton;
        private Button _cancelButtom;

        /// <summary>
        /// Set only by SetFrame. Refresh and UpdateHVBarInfoPos return while it is null, but submit
        /// reads it directly, so a frame must be set first.
        /// </summary>
        private FrameCAS _frame = null;

        /// <summary>
        /// 点击保存的信号，发送创建命令
        /// </summary>
        public Signal<UIFrameCASParameter> ClickSignal = new Signal<UIFrameCASParameter>();

        /// <summary>
        /// Hidden together with SelfObject on submit and cancel.
        /// </summary>
        public GameObject BackGround;

        #region 穿心墙

        /// <summary>
        /// Assigned directly rather than found by Init, unlike the other CAS boxes.
        /// </summary>
        public InputField _arcHeightInput; //CAS墙弧高

        public GameObject CASCountInputObject; //CAS穿心墙数量

        public GameObject CASInOutDisInputObject; //CAS穿心墙内侧间距

        public GameObject CASFrameDisInputObject; //CAS穿心墙外侧距边框距离

        private InputField _casCountInput; //CAS穿心墙数量

        private InputField _casInOutDisInput; //CAS穿心墙内侧间距

        private InputField _casFrameDisInput; //CAS穿心墙外侧距边框距离


        #endregion

        #region H V 锚点条信息显示位置

        /// <summary>
        /// GetHBarInfoPos checks these in the order Null, Left, Right, and UpdateHVBarInfoPos turns
        /// on the one that matches the frame.
        /// </summary>
        public Toggle HNull;

        public Toggle HLeft;

        public Toggle HRight;

        /// <summary>
        /// GetVBarInfoPos checks these in the order Null, Up, Down, and UpdateHVBarInfoPos turns on
        /// the one that matches the frame.
        /// </summary>
        public Toggle VNull;

        public Toggle VUp;

        public Toggle VDown;

        #endregion

        /// <summary>
        /// The typed width also caps the arc height, and width and height together set P2 on
        /// submit.
        /// </summary>
        private float widthMM = 2000;
        private float heightMM = 2000;

        /// <summary>
        /// Starts at 0, unlike the size defaults. The submitted value feeds both
        /// CurrentData.WallHeightMM and the vertical shift of P1.
        /// </summary>
        private float wallHeightMM = 0;

        private float arcHeightMM = 400;
        private float arcSDisMM = 300;

        private float arcSFrameDisMM = 300;

        /// <summary>
        /// Parsed as an int, so decimal text leaves the previous count in place.
        /// </summary>
        private int arcSCount = 4;


        /// <summary>
        /// 初始化
        /// </summary>
        internal void Init()
        {
            // Every editable box, including wall height, gets the same
            // VirtualCCHelper.DoMouseClick handler.
            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject)
                .OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);

            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject)
                .OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);

            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/ArcHeight/InputField").gameObject)
                .OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);



            UGuiExtention.EventTriggerListener
                .Get(SelfObject.transform.Find("Group/WallHeight/InputField").gameObject)
                .OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);

            UGuiExtention.EventTriggerListener
                .Get(SelfObject.transform.Find("Group/ArcSCount/InputField").gameObject)
                .OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);

            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/ArcSDis/InputField").gameObject)
                .OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);

            UGuiExtention.EventTriggerListener
                .Get(SelfObject.transform.Find("Group/ArcSFrameDis/InputField").gameObject)
                .OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);


            // Each call to Init adds another subscription and another button listener, so it is
            // run once, from CCUIFrameCASMediator.OnRegister.
            SelfObject.transform.Find("Group/ArcSFrameDis/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable()
                .Subscribe(value =>
                {
                    // Only the empty string is mapped to 0, so clearing a box gives 0. Other text
                    // that does not parse keeps the last value.
                    float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) arcSFrameDisMM = parsed;
                });


            SelfObject.transform.Find("Group/ArcSDis/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable()
                .Subscribe(value =>
                {
                    float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) arcSDisMM = parsed;
                });

            SelfObject.transform.Find("Group/ArcSCount/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable()
                .Subscribe(value =>
                {
                    int parsed; if (int.TryParse(value == string.Empty ? "0" : value, out parsed)) arcSCount = parsed;
                });

            // Same empty-means-zero parsing as the other boxes; a cleared wall-height box submits
            // 0.
            SelfObject.transform.Find("Group/WallHeight/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable()
                .Subscribe(value =>
                {
                    float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) wallHeightMM = parsed;
                });

            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable()
                .Subscribe(value =>
                {
                    float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) heightMM = parsed;
                });

            SelfObject.transform.Find("Group/ArcHeight/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable()
                .Subscribe(value =>
                {
                    float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) arcHeightMM = parsed;
                });


            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>()
                .OnValueChangedAsObservable()
                .Subscribe(value =>
                {
                    float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) widthMM = parsed;
                });

            // These references are only written to, by Refresh; values come back through the
            // subscriptions above.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField>();


            _casCountInput = CASCountInputObject.GetComponentInChildren<InputField>();
            _casInOutDisInput = CASInOutDisInputObject.GetComponentInChildren<InputField>();
            _casFrameDisInput = CASFrameDisInputObject.GetComponentInChildren<InputField>();


            // The null checks let the dialog load even when an object carries no Button.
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
        /// 饰框点击事件
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // Returns while hidden, which matters because the mediator also calls this method on
            // the return signal.
            if (SelfObject.activeInHierarchy == false)
                return;

            //查找最先选择的按钮form元素
            BarJoinType barJoinTypeEnum = BarJoinType.Straight45;
            // Straight45 is kept when no toggle is active or the active toggle's name matches none
            // of the cases. The loop breaks at the first toggle that is on.
            IEnumerable<Toggle> tog = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles();
            foreach (Toggle toggle in tog)
            {
                if (toggle.isOn)
                {
                    switch (toggle.name)
                    {
                        case "Straight45":
                            barJoinTypeEnum = BarJoinType.Straight45;
                            break;
                        case "StraightH":
                            barJoinTypeEnum = BarJoinType.StraightH;
                            break;
                        case "StraightV":
                            barJoinTypeEnum = BarJoinType.StraightV;
                            break;
                        default:
                            barJoinTypeEnum = BarJoinType.Straight45;
                            break;
                    }

                    break;
                }
            }

            // The old wall height is read before the parameter is built, because P1 is shifted by
            // the difference below.
            var preWallHeightMM = _frame.WallHeightMM;
            var preArcHeightMM = _frame.ArcHeightMM;
            var preArcCount = _frame.UniformCount;
            var preArcInOutDisMM = _frame.ArcInSDisMM;
            var preArcFrameMM = _frame.ArcInSFrameDisMM;


            UIFrameCASParameter parameter = new UIFrameCASParameter();
            parameter.type = this.type;
            parameter.FrameCAS = _frame;

            // PreData records the frame as it stands, so the receiver has the old state next to
            // the new one.
            parameter.PreData.BarJonType = _frame.FrameBarJoinType;
            parameter.PreData.WallHeightMM = _frame.WallHeightMM;

            parameter.PreData.ArcHeightMM = _frame.ArcHeightMM;
            parameter.PreData.P1MM = _frame.P1MM;
            parameter.PreData.P2MM = _frame.P2MM;

            parameter.PreData.ArcCount = _frame.UniformCount;
            parameter.PreData.ArcInOutDisMM = _frame.ArcInSDisMM;
            parameter.PreData.ArcFrameMM = _frame.ArcInSFrameDisMM;


            parameter.PreData.hBarInfoModeEnum = _frame.HBarInfoMode;
            parameter.PreData.vBarInfoModeEnum = _frame.VBarInfoMode;

            // Unlike size and arc values, the join type comes from the toggles rather than a
            // parsed field.
            parameter.CurrentData.BarJonType = barJoinTypeEnum;
            parameter.CurrentData.WallHeightMM = wallHeightMM;


            // The arc height is capped at 45 percent of the typed width. With width 2000 the cap
            // is 900: a typed 1000 is sent as 900, while 400 is sent as 400.
            parameter.CurrentData.ArcHeightMM = arcHeightMM > widthMM * 0.45f? widthMM * 0.45f:arcHeightMM;
            parameter.CurrentData.ArcCount = arcSCount;
            parameter.CurrentData.ArcInOutDisMM = arcSDisMM;
            parameter.CurrentData.ArcFrameMM = arcSFrameDisMM;


            // The label positions are read from the toggles at submit time, not taken from the
            // frame.
            parameter.CurrentData.hBarInfoModeEnum = GetHBarInfoPos();
            parameter.CurrentData.vBarInfoModeEnum = GetVBarInfoPos();

            // P1 moves up by the change in wall height. With an old wall height of 0, a new one of
            // 300 and P1 (100, 50), P1 becomes (100, 350); a 2000 by 1500 size then puts P2 at
            // (2100, 1850).
            parameter.CurrentData.P1MM = _frame.P1MM + new Vector2(0, wallHeightMM - preWallHeightMM);
            parameter.CurrentData.P2MM = parameter.CurrentData.P1MM + new Vector2(widthMM, heightMM);

            // -1 is kept when no value in ReleationMap equals the frame. If several keys hold it,
            // the last key visited wins.
            parameter.TargetID = -1;
            //遍历查找，匹配FrameCASArea
            foreach (KeyValuePair<int, CCBase> keyValuePair in VirtualCCHelper.ReleationMap)
            {
                FrameCAS frameSingleCAS = keyValuePair.Value as FrameCAS;
                if (frameSingleCAS != null && frameSingleCAS == _frame)
                {
                    parameter.TargetID = keyValuePair.Key;
                }
            }

            // Dispatched before hiding, so listeners run while the dialog is still active.
            ClickSignal.Dispatch(parameter);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Closes without dispatching, and is also reached through the mediator on a background
        /// click; the parsed fields keep their values.
        /// </summary>
        public void OnCancelButtonClick()
        {
            if (SelfObject.activeInHierarchy == false)
                return;
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Only stores the frame. Call Refresh afterwards to load its values, join type and label
        /// toggles.
        /// </summary>
        public void SetFrame(FrameCAS frame)
        {
            this._frame = frame;
        }

        /// <summary>
        /// 根据所选择的图形，刷新界面内容
        /// </summary>
        public void Refresh()
        {
            // Width and height are rounded and formatted with MMAccuracy, while the wall height,
            // arc height and CAS values use plain ToString.
            if (_frame == null)
                return;
            _widthInput.text = _frame.WidthMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = _frame.HeightMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            _wallHeightInput.text = _frame.WallHeightMM.ToString();
            _arcHeightInput.text = _frame.ArcHeightMM.ToString();


            _casCountInput.text = _frame.UniformCount.ToString();
            _casInOutDisInput.text = _frame.ArcInSDisMM.ToString();
            _casFrameDisInput.text = _frame.ArcInSFrameDisMM.ToString();

            // The label toggles are set from the frame before the join toggle.
            UpdateHVBarInfoPos();
            // Select the join toggle whose name matches the frame's join type.
            string joinName = _frame.FrameBarJoinType.ToString();
            // Passing true includes inactive children. Every toggle with the matching name is
            // turned on, and nothing changes when none matches.
            foreach (var t in JoinTypeGroupObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t.name == joinName)
                {
                    t.isOn = true;
                }
            }
        }

        /// <summary>
        /// 更新显示H和V条形锚点信息
        /// </summary>
        private void UpdateHVBarInfoPos()
        {
            // With no frame, the toggles keep their current state.
            if (_frame == null)
                return;

            // A mode that is none of these three values changes no toggle, so the previous choice
            // stays.
            if (_frame.HBarInfoMode == HBarInfoModeEnum.Null)
                HNull.isOn = true;
            else if (_frame.HBarInfoMode == HBarInfoModeEnum.Left)
                HLeft.isOn = true;
            else if (_frame.HBarInfoMode == HBarInfoModeEnum.Right)
                HRight.isOn = true;


            if (_frame.VBarInfoMode == VBarInfoModeEnum.Null)
                VNull.isOn = true;
            else if (_frame.VBarInfoMode == VBarInfoModeEnum.Up)
                VUp.isOn = true;
            else if (_frame.VBarInfoMode == VBarInfoModeEnum.Down)
                VDown.isOn = true;
        }

        /// <summary>
        /// 获取H条形锚点信息显示位置状态
        /// </summary>
        private HBarInfoModeEnum GetHBarInfoPos()
        {
            // When more than one toggle is on, the first in the order Null, Left, Right wins, and
            // Null is returned when none is on.
            if (HNull.isOn)
                return HBarInfoModeEnum.Null;
            if (HLeft.isOn)
                return HBarInfoModeEnum.Left;
            if (HRight.isOn)
                return HBarInfoModeEnum.Right;
            return HBarInfoModeEnum.Null;
        }

        /// <summary>
        /// 获取V条形锚点信息显示位置状态
        /// </summary>
        private VBarInfoModeEnum GetVBarInfoPos()
        {
            // When more than one toggle is on, the first in the order Null, Up, Down wins, and
            // Null is returned when none is on.
            if (VNull.isOn)
                return VBarInfoModeEnum.Null;
            if (VUp.isOn)
                return VBarInfoModeEnum.Up;
            if (VDown.isOn)
                return VBarInfoModeEnum.Down;
            return VBarInfoModeEnum.Null;
        }
    }
}
