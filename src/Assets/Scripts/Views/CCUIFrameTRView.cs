/*
 * Edits the dimensions, bar join type and horizontal/vertical bar info positions of one FrameTR
 * through a panel of input fields and toggles. A caller hands in the frame with SetFrame and fills
 * the panel with Refresh, while Init subscribes each input field so that edits update the
 * millimetre fields as the user types. On submit, the view pairs the frame's existing values
 * (PreData) with the values read from the panel (CurrentData) and looks up the frame's key in
 * VirtualCCHelper.ReleationMap. It then dispatches the result on ClickSignal and hides the panel;
 * cancel only hides it.
 */
using System;
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCUIFrameTRView : strange.extensions.mediation.impl.View
    {
        public GameObject SelfObject;
        public GameObject JoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public InputField _widthInput;
        public InputField _heightInput;
        public InputField _trHeightInput;
        public InputField _wallHeightInput;
        private Button _submitButton;
        private Button _cancelButtom;
        private FrameTR _frameTR;
        public GameObject BackGround;
        public Toggle HNull;
        public Toggle HLeft;
        public Toggle HRight;
        public Toggle VNull;
        public Toggle VUp;
        public Toggle VDown;
        
        /// <summary>
        /// Every parameter this view sends carries this command type; nothing in the view changes
        /// it.
        /// </summary>
        private CommandType type = CommandType.Update_FrameTR;

        //向控制器发出的点击消息
        public strange.extensions.signal.impl.Signal<UIFrameTRParameter> ClickSignal = new strange.extensions.signal.impl.Signal<UIFrameTRParameter>();

        //响应的宽高，单位毫米
        private float widthMM = 2 * 1000;
        private float heightMM = 2 * 1000;
        private float trHeightMM = 400;
        /// <summary>
        /// Starts at 0, while width, height and TR height start at 2000, 2000 and 400; each keeps
        /// its default until its input field reports a change.
        /// </summary>
        private float wallHeightMM;

        /// <summary>
        /// Must run before the panel is used: it finds the four input fields by their path under
        /// SelfObject and binds them, and the buttons respond only after their listeners are added
        /// here. A missing Button component leaves that button unbound rather than failing.
        /// </summary>
        internal void Init()
        {
            //响应键盘输入
            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/TRHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            UGuiExtention.EventTriggerListener.Get(SelfObject.transform.Find("Group/WallHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            // Empty text counts as 0, so clearing a box submits 0. Any other text that is not a
            // number keeps the last value that was read.
            SelfObject.transform.Find("Group/WallHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float v; if (float.TryParse(value == string.Empty ? "0" : value, out v)) wallHeightMM = v; });
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float v; if (float.TryParse(value == string.Empty ? "0" : value, out v)) heightMM = v; });
            SelfObject.transform.Find("Group/TRHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float v; if (float.TryParse(value == string.Empty ? "0" : value, out v)) trHeightMM = v; });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float v; if (float.TryParse(value == string.Empty ? "0" : value, out v)) widthMM = v; });

            //注册确定按钮
            _submitButton = SubmitObject.GetComponent<Button>();
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }
            //注册取消按钮
            _cancelButtom = CancelObject.GetComponent<Button>();
            if (_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 响应确定按钮
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // Ignores the call while the panel is hidden, so a trigger arriving after it closed
            // sends nothing.
            if (!SelfObject.activeInHierarchy)
                return;
            //处理关节方式
            BarJoinType barJonType = BarJoinType.Straight45;
            var toggles = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles();
            foreach (Toggle toggle in toggles)
            {
                if (toggle.isOn)
                {
                    switch (toggle.name)
                    {
                        case "Straight45":
                            barJonType = BarJoinType.Straight45;
                            break;
                        case "StraightH":
                            barJonType = BarJoinType.StraightH;
                            break;
                        case "StraightV":
                            barJonType = BarJoinType.StraightV;
                            break;
                        default:
                            barJonType = BarJoinType.Straight45;
                            break;
                    }
                    break;
                }
            }
            //编辑时无单位传参，与输入时有单位长度区分
            UIFrameTRParameter p = new UIFrameTRParameter();
            p.type = type;
            p.FrameTR = _frameTR;
            p.PreData.BarJonType = _frameTR.FrameBarJoinType;
            p.PreData.WallHeightMM = _frameTR.WallHeightMM;
            p.PreData.P1MM = _frameTR.P1MM;
            p.PreData.P2MM = _frameTR.P2MM;
            p.PreData.TRHeightMM = _frameTR.TriagnelHeightMM;
            p.PreData.hBarInfoModeEnum = _frameTR.HBarInfoMode;
            p.PreData.vBarInfoModeEnum = _frameTR.VBarInfoMode;
            p.CurrentData.BarJonType = barJonType;
            p.CurrentData.WallHeightMM = wallHeightMM;
            // The new lower corner keeps the old x and moves y by the change in wall height. For
            // example, P1MM (100, 500) with old wall height 500 and new wall height 800 gives
            // (100, 800), and a width and height of 2000 then put P2MM at (2100, 2800).
            p.CurrentData.P1MM = _frameTR.P1MM + new Vector2(0, wallHeightMM - _frameTR.WallHeightMM);
            p.CurrentData.P2MM = p.CurrentData.P1MM + new Vector2(widthMM, heightMM);
            p.CurrentData.TRHeightMM = trHeightMM;
            p.CurrentData.hBarInfoModeEnum = GetHBarInfoPos();
            p.CurrentData.vBarInfoModeEnum = GetVBarInfoPos();
            //获取target_id
            p.TargetID = -1;
            foreach (var kv in VirtualCCHelper.ReleationMap)
            {
                if(kv.Value.TypeName == "FrameTR")
                {
                    FrameTR fr = kv.Value as FrameTR;
                    if (fr != null)
                    {
                        if (fr == _frameTR)
                        {
                            p.TargetID = kv.Key;
                        }
                    }                            
                }
            }
           
            // Dispatch happens before the panel is hidden, so listeners run while SelfObject is
            // still active.
            ClickSignal.Dispatch(p);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// 响应取消按钮
        /// </summary>
        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
                return;
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        public void SetFrame(FrameTR frame)
        {
            _frameTR = frame;
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void Refresh()
        {
            if (_frameTR == null)
                return;

            // Each value is rounded by VirtualCCHelper.RoundMM and formatted with MMAccuracy
            // before it is shown.
            _widthInput.text = VirtualCCHelper.RoundMM(_frameTR.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = VirtualCCHelper.RoundMM(_frameTR.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            _trHeightInput.text = VirtualCCHelper.RoundMM(_frameTR.TriagnelHeightMM).ToString(VirtualCCHelper.MMAccuracy);
            _wallHeightInput.text = VirtualCCHelper.RoundMM(_frameTR.WallHeightMM).ToString(VirtualCCHelper.MMAccuracy);
            //更新水平平和垂直钢条信息位置
            UpdateHVBarInfoPos();
            // Select the join toggle whose name matches the frame's join type.
            string joinName = _frameTR.FrameBarJoinType.ToString();
            foreach (var t in JoinTypeGroupObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t.name == joinName)
                {
                    t.isOn = true;
                }
            }
        }


        /// <summary>
        /// Switches on the toggle matching each stored mode; for a mode outside the three listed
        /// per axis, no toggle is changed.
        /// </summary>
        private void UpdateHVBarInfoPos()
        {
            if (_frameTR == null)
                return;

            if (_frameTR.HBarInfoMode == HBarInfoModeEnum.Null)
            {
                HNull.isOn = true;
            }
            else if (_frameTR.HBarInfoMode == HBarInfoModeEnum.Left)
            {
                HLeft.isOn = true;

            }
            else if (_frameTR.HBarInfoMode == HBarInfoModeEnum.Right)
            {
                HRight.isOn = true;
            }
            if (_frameTR.VBarInfoMode == VBarInfoModeEnum.Null)
            {
                VNull.isOn = true;

            }
            else if (_frameTR.VBarInfoMode == VBarInfoModeEnum.Up)
            {
                VUp.isOn = true;
            }
            else if (_frameTR.VBarInfoMode == VBarInfoModeEnum.Down)
            {
                VDown.isOn = true;
            }
        }

        /// <summary>
        /// Reads the toggles in the order Null, Left, Right and returns the first that is on, so
        /// Null wins if several are on; with none on it also returns Null.
        /// </summary>
        private HBarInfoModeEnum GetHBarInfoPos()
        {
            if (HNull.isOn == true)
            {
                return HBarInfoModeEnum.Null;
            }
            else if (HLeft.isOn == true)
            {
                return HBarInfoModeEnum.Left;
            }
            else if (HRight.isOn == true)
            {
                return HBarInfoModeEnum.Right;
            }
            else
                return HBarInfoModeEnum.Null;
        }

        /// <summary>
        /// Same priority as GetHBarInfoPos for the vertical toggles: Null, then Up, then Down, and
        /// Null when none is on.
        /// </summary>
        private VBarInfoModeEnum GetVBarInfoPos()
        {
            if (VNull.isOn == true)
            {
                return VBarInfoModeEnum.Null;
            }
            else if (VUp.isOn == true)
            {
                return VBarInfoModeEnum.Up;
            }
            else if (VDown.isOn == true)
            {
                return VBarInfoModeEnum.Down;
            }
            else
                return VBarInfoModeEnum.Null;
        }

    }
}
