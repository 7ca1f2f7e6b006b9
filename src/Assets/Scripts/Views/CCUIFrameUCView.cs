/*
 * Runs a Unity dialog that edits one FrameUC: its width, height, wall height, bar join type,
 * horizontal and vertical bar info modes, and the four unfilled corners. Init wires the inputs and
 * buttons and creates the shared uIFrameUCParameter. SetFrameUC then copies the frame into
 * CurrentData, and Refresh pushes that into the inputs, labels and toggles. The value-changed
 * handlers track typed millimetre values in widthMM, heightMM and wallHeightMM, and the corner
 * sub-panel writes corner entries straight into CurrentData. OnSubmitButtonClick gathers the rest,
 * dispatches ClickSignal with the parameter and hides the dialog, so the calls must run in the
 * order Init, SetFrameUC, Refresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UGuiExtention;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// 参数化家装：结构组件 设置窗口
    /// </summary>
    public class CCUIFrameUCView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// Root of the dialog; every Find path in Init is relative to it, and the submit and cancel
        /// handlers only act while it is active in the hierarchy.
        /// </summary>
        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject HeightInputObject;
        public GameObject WallHeightInputObject;
        public GameObject JoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;

        public GameObject BackGround;

        /// <summary>
        /// Dispatched once per accepted submit, carrying the same uIFrameUCParameter instance that
        /// this view keeps reusing.
        /// </summary>
        public strange.extensions.signal.impl.Signal<UIFrameUCParameter> ClickSignal = new strange.extensions.signal.impl.Signal<UIFrameUCParameter>();

        private InputField _widthInput;
        private InputField _heightInput;
        private InputField _wallHeightInput;
        private Button _submitButton;
        private Button _cancelButtom;

        private FrameUC _frameUC;

        /// <summary>
        /// Command kind copied into the parameter on submit; OnSubmitButtonClick declares a local
        /// also named type for the join type, so this field is reached there through this.type.
        /// </summary>
        private CommandType type = CommandType.Update_FrameUC;

        /// <summary>
        /// Size in millimetres that is sent on submit; the 2000 defaults hold only until the width
        /// or height input first raises a change, which Refresh causes.
        /// </summary>
        private float widthMM = 2000;
        private float heightMM = 2000;

        /// <summary>
        /// Starts at 0 and is only set by the wall-height input handler, so a submit made before
        /// any Refresh would send a wall height of 0.
        /// </summary>
        private float wallHeightMM;

        internal void Init()
        {
            // Each Find path must exist under SelfObject, because Find returns null and the
            // .gameObject access would then throw; the last two fields belong to the corner
            // sub-panel.
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/WallHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            EventTriggerListener.Get(SelfObject.transform.Find("CornerGroup/Panel/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("CornerGroup/Panel/Height/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);


            // Empty text is mapped to 0; other text that does not parse keeps the last value. Refresh
            // sets these inputs' text, and a changed text raises onValueChanged, which keeps the
            // mm fields in step.
            SelfObject.transform.Find("Group/WallHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) wallHeightMM = parsed;
            });
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) heightMM = parsed;
            });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => {
                float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) widthMM = parsed;
            });


            // Always replaces the parameter, so corner and size data loaded by an earlier
            // SetFrameUC call is lost; SetFrameUC has to run after Init.
            uIFrameUCParameter = new UIFrameUCParameter();

            // Takes the first InputField under each object; Refresh writes its text, and that in
            // turn fires the value-changed handlers above.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField>();

            _submitButton = SubmitObject.GetComponent<Button>();
            // The main buttons are optional and get a listener only when present, whereas the
            // corner buttons below are used with no null check and must be assigned.
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }
            _cancelButtom = CancelObject.GetComponent<Button>();
            if(_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }

            //----------遗传面材设置--------------
            LeftDownSetBtn.onClick.AddListener(() => DoCornerSetClick(UnfilledCornerAttachPos.LeftDown));
            LeftUpSetBtn.onClick.AddListener(() => DoCornerSetClick(UnfilledCornerAttachPos.LeftUp));
            RightDownSetBtn.onClick.AddListener(() => DoCornerSetClick(UnfilledCornerAttachPos.RightDown));
            RightUpSetBtn.onClick.AddListener(() => DoCornerSetClick(UnfilledCornerAttachPos.RightUp));

            UCSubmitButton.onClick.AddListener(DoUCSubmitButtonClick);
            UCCancelButtom.onClick.AddListener(DoUCCancelButtonClick);

            // The corner panel starts hidden, and only DoCornerSetClick opens it.
            CornerSetPanel.SetActive(false);
        }
        /// <summary>
        /// Closes the corner panel without touching CurrentData; the typed text stays in the inputs
        /// until the next DoCornerSetClick refills them.
        /// </summary>
        private void DoUCCancelButtonClick()
        {
            CornerSetPanel.SetActive(false);
        }
        //遗传面材设置提交
        private void DoUCSubmitButtonClick()
        {
            // Nothing is stored while no corner has been chosen, yet the panel still closes and
            // Refresh still runs.
            if (currentCornerAttachPos != UnfilledCornerAttachPos.Null)
            {
                // The inputs hold millimetres and the model holds metres, so "150" becomes 0.15;
                // empty text counts as 0, and text that is not a number makes float.Parse throw
                // before the panel closes.
                float width = float.Parse(UCWidthInput.text == string.Empty ? "0" : UCWidthInput.text) * 0.001f;
                float height = float.Parse(UCHeightInput.text == string.Empty ? "0" : UCHeightInput.text) * 0.001f;
                UnfilledCornerType type = UnfilledCornerType.Null;
                // The first toggle that is on decides the type, matched by GameObject name; with
                // no active toggle or an unknown name the type stays Null.
                IEnumerable<Toggle> toggles = UCTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles();
                foreach (var t in toggles)
                {
                    if (t.isOn)
                    {
                        switch (t.name.ToString())
                        {
                            case "Null": type = UnfilledCornerType.Null; break;
                            case "Rectangle": type = UnfilledCornerType.Rectangle; break;
                            case "BevelEdge": type = UnfilledCornerType.BevelEdge; break;
                            case "OutArc": type = UnfilledCornerType.OutArc; break;
                            default: type = UnfilledCornerType.Null; break;
                        }
                        break;
                    }
                }
                // A Null corner stores zero size whatever was typed, so a cleared corner keeps no
                // stale width or height.
                if(type == UnfilledCornerType.Null)
                {
                    width = 0;
                    height = 0;
                }
                // Only width, height and type are written; arcHeightM keeps the value SetFrameUC
                // loaded. These edits stay in CurrentData and are sent only by a later main
                // submit.
                if (currentCornerAttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.widthM = width;
                    uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.heightM = height;
                    uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.unfilledCornerType = type;
                }
                else if (currentCornerAttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.widthM = width;
                    uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.heightM = height;
                    uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.unfilledCornerType = type;
                }
                else if (currentCornerAttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.widthM = width;
                    uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.heightM = height;
                    uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.unfilledCornerType = type;
                }
                else if(currentCornerAttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.widthM = width;
                    uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.heightM = height;
                    uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.unfilledCornerType = type;
                }
            }

            CornerSetPanel.SetActive(false);
            Refresh();
        }
        /// <summary>
        /// Keeps the last chosen corner after the panel closes; it is only changed by
        /// DoCornerSetClick.
        /// </summary>
        private UnfilledCornerAttachPos currentCornerAttachPos = UnfilledCornerAttachPos.Null;
        //设置遗传面材
        private void DoCornerSetClick(UnfilledCornerAttachPos _target)
        {
            // The position is stored before UpdateCurrentUCType runs, because that method reads it
            // to pick which corner's type to show.
            currentCornerAttachPos = _target;
            if (currentCornerAttachPos != UnfilledCornerAttachPos.Null)
            {
                CornerSetPanel.SetActive(true);
                //根据类型显示
                UpdateCurrentUCType();
                if (currentCornerAttachPos == UnfilledCornerAttachPos.LeftDown)
                {
                    // Metres are scaled by 1000 and passed through RoundMM and MMAccuracy, so a
                    // stored 0.15 m appears as about 150 in the input.
                    UCWidthInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.widthM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                    UCHeightInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.heightM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                }
                else if (currentCornerAttachPos == UnfilledCornerAttachPos.LeftUp)
                {
                    UCWidthInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.widthM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                    UCHeightInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.heightM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                }
                else if (currentCornerAttachPos == UnfilledCornerAttachPos.RightDown)
                {
                    UCWidthInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.widthM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                    UCHeightInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.heightM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                }
                else if (currentCornerAttachPos == UnfilledCornerAttachPos.RightUp)
                {
                    UCWidthInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.widthM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                    UCHeightInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.heightM * 1000)).ToString(VirtualCCHelper.MMAccuracy);
                }
            }
        }

        void Update()
        {

        }

        public void OnSubmitButtonClick()
        {
            // Returns early while the dialog is hidden, so a call at that time neither dispatches
            // nor changes state.
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            //输入未连接组件，点击click后，不直接变化

            BarJoinType type = BarJoinType.Straight45;
            // The toggle names must equal the BarJoinType member names, since Refresh selects
            // toggles by FrameBarJoinType.ToString(); with no match or nothing on, Straight45 is
            // used.
            IEnumerable<Toggle> toggles = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles();
            foreach (var t in toggles)
            {
                if (t.isOn)
                {
                    switch (t.name.ToString())
                    {
                        case "Straight45":type = BarJoinType.Straight45;break;
                        case "StraightH":type = BarJoinType.StraightH;break;
                        case "StraightV":type = BarJoinType.StraightV;break;
                        default:type = BarJoinType.Straight45;break;
                    }
                    break;
                }
            }

            // The frame itself is not changed here; the old wall height only serves to measure how
            // far the wall height moved.
            float oldWallHeight = _frameUC.WallHeightMM;

            uIFrameUCParameter.type = this.type;
            uIFrameUCParameter.Frame = _frameUC;
            uIFrameUCParameter.CurrentData.BarJonType = type;
            uIFrameUCParameter.CurrentData.WallHeightMM = wallHeightMM;
            // P1 is raised by the wall-height change and P2 is rebuilt from the typed size. For
            // example, with P1 at (100, 500), a wall height going from 2700 to 2800 and a 2000 ×
            // 2000 size, P1 becomes (100, 600) and P2 becomes (2100, 2600).
            uIFrameUCParameter.CurrentData.P1MM = _frameUC.P1MM + new UnityEngine.Vector2(0, wallHeightMM - oldWallHeight);
            uIFrameUCParameter.CurrentData.P2MM = uIFrameUCParameter.CurrentData.P1MM + new UnityEngine.Vector2(widthMM,heightMM);
            // The bar info modes come from the toggles, not from the frame, so a user change is
            // picked up here.
            uIFrameUCParameter.CurrentData.hBarInfoModeEnum = GetHBarInfoPos();
            uIFrameUCParameter.CurrentData.vBarInfoModeEnum = GetVBarInfoPos();
            // Stays -1 when no entry in ReleationMap holds this frame.
            uIFrameUCParameter.TargetID = -1;
            foreach(var r in VirtualCCHelper.ReleationMap)
            {
                // The object casts force a reference comparison, so only this exact FrameUC
                // instance matches, whatever == overloads exist; the loop does not break, so the
                // last matching key wins.
                if(r.Value is FrameUC && (object)(r.Value as FrameUC) == (object)_frameUC)
                {
                    uIFrameUCParameter.TargetID = r.Key;
                }
            }

            //UI-Manager发出信号，执行更改数据
            ClickSignal.Dispatch(uIFrameUCParameter);

            // Hidden only after dispatch, so listeners run while the dialog is still active.
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Hides the dialog without dispatching; corner edits already written into CurrentData
        /// remain there until SetFrameUC reloads it.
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
        //设置面材
        public void SetFrameUC(FrameUC frameUC)
        {
            // Only the model is loaded here; the UI shows the new values after Refresh is called.
            _frameUC = frameUC;

            // Lets this method work before Init, but Init later replaces the instance and drops
            // what was loaded here.
            if(uIFrameUCParameter == null)
            {
                uIFrameUCParameter = new UIFrameUCParameter();
            }
            uIFrameUCParameter.CurrentData.P1MM = _frameUC.P1MM;
            uIFrameUCParameter.CurrentData.P2MM = _frameUC.P2MM;
            uIFrameUCParameter.CurrentData.BarJonType = _frameUC.FrameBarJoinType;
            uIFrameUCParameter.CurrentData.WallHeightMM = _frameUC.WallHeightMM;
            // uCorner0 to uCorner3 map to LeftDown, LeftUp, RightDown and RightUp in that order;
            // the same mapping has to hold wherever the parameter is turned back into a frame.
            uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.unfilledCornerType = _frameUC.uCorner0.unfilledCornerType;
            uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.AttachPos = _frameUC.uCorner0.AttachPos;
            uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.widthM = _frameUC.uCorner0.WidthM;
            uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.heightM = _frameUC.uCorner0.HeightM;
            uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.arcHeightM = _frameUC.uCorner0.ArcHeightM;
            uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.unfilledCornerType = _frameUC.uCorner1.unfilledCornerType;
            uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.AttachPos = _frameUC.uCorner1.AttachPos;
            uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.widthM = _frameUC.uCorner1.WidthM;
            uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.heightM = _frameUC.uCorner1.HeightM;
            uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.arcHeightM = _frameUC.uCorner1.ArcHeightM;
            uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.unfilledCornerType = _frameUC.uCorner2.unfilledCornerType;
            uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.AttachPos = _frameUC.uCorner2.AttachPos;
            uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.widthM = _frameUC.uCorner2.WidthM;
            uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.heightM = _frameUC.uCorner2.HeightM;
            uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.arcHeightM = _frameUC.uCorner2.ArcHeightM;
            uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.unfilledCornerType = _frameUC.uCorner3.unfilledCornerType;
            uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.AttachPos = _frameUC.uCorner3.AttachPos;
            uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.widthM = _frameUC.uCorner3.WidthM;
            uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.heightM = _frameUC.uCorner3.HeightM;
            uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.arcHeightM = _frameUC.uCorner3.ArcHeightM;
            uIFrameUCParameter.CurrentData.hBarInfoModeEnum = _frameUC.HBarInfoMode;
            uIFrameUCParameter.CurrentData.vBarInfoModeEnum = _frameUC.VBarInfoMode;

            // PreData is assigned from CurrentData only here, once every field has been loaded
            // from the frame.
            uIFrameUCParameter.PreData = uIFrameUCParameter.CurrentData;
        }
        public void Refresh()
        {
            // Does nothing until SetFrameUC has supplied a frame.
            if (_frameUC == null)
            {
                return;
            }
            // Width and height are shown as P2 minus P1, so the points (100, 600) and (2100, 2600)
            // show 2000 in both inputs.
            _widthInput.text =(VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.P2MM.x - uIFrameUCParameter.CurrentData.P1MM.x)).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = (VirtualCCHelper.RoundMM(uIFrameUCParameter.CurrentData.P2MM.y - uIFrameUCParameter.CurrentData.P1MM.y)).ToString(VirtualCCHelper.MMAccuracy);
            // Unlike width and height, the wall height is written with default float formatting
            // and is not rounded by RoundMM.
            _wallHeightInput.text = uIFrameUCParameter.CurrentData.WallHeightMM.ToString();

            // The corner labels show metres times 1000 with default float formatting, not RoundMM,
            // so they can differ in digits from what the corner inputs display.
            LeftDownTypeLabel.text = "类型:" + VirtualCCHelper.GetDescriptionByName<UnfilledCornerType>(uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.unfilledCornerType);
            LeftDownWidthLabel.text = "宽度:" + uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.widthM * 1000;
            LeftDownHeightLabel.text = "高度:" + uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.heightM * 1000;
            LeftUpTypeLabel.text = "类型:" + VirtualCCHelper.GetDescriptionByName<UnfilledCornerType>(uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.unfilledCornerType);
            LeftUpWidthLabel.text = "宽度:" + uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.widthM * 1000;
            LeftUpHeightLabel.text = "高度:" + uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.heightM * 1000;
            RightDownTypeLabel.text = "类型:" + VirtualCCHelper.GetDescriptionByName<UnfilledCornerType>(uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.unfilledCornerType);
            RightDownWidthLabel.text = "宽度:" + uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.widthM * 1000;
            RightDownHeightLabel.text = "高度:" + uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.heightM * 1000;
            RightUpTypeLabel.text = "类型:" + VirtualCCHelper.GetDescriptionByName<UnfilledCornerType>(uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.unfilledCornerType);
            RightUpWidthLabel.text = "宽度:" + uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.widthM * 1000;
            RightUpHeightLabel.text = "高度:" + uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.heightM * 1000;
            // The H and V toggles are read from _frameUC, not CurrentData, so they show the
            // frame's saved modes rather than values chosen before a cancel.
            UpdateHVBarInfoPos();
            // Select the join toggle whose name matches the frame's join type.
            string joinName = _frameUC.FrameBarJoinType.ToString();
            // Inactive toggles are included, and the loop only turns the match on; if the toggles
            // share a ToggleGroup, the group switches the others off.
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
            if (_frameUC == null)
            {
                return;
            }
            // A mode outside the three listed values leaves the toggles as they were.
            if(_frameUC.HBarInfoMode  == HBarInfoModeEnum.Null)
            {
                HNull.isOn = true;
            }
            else if(_frameUC.HBarInfoMode == HBarInfoModeEnum.Left)
            {
                HLeft.isOn = true;
            }
            else if (_frameUC.HBarInfoMode == HBarInfoModeEnum.Right)
            {
                HRight.isOn = true;
            }
            if (_frameUC.VBarInfoMode == VBarInfoModeEnum.Null)
            {
                VNull.isOn = true;
            }
            else if (_frameUC.VBarInfoMode == VBarInfoModeEnum.Up)
            {
                VUp.isOn = true;
            }
            else if (_frameUC.VBarInfoMode == VBarInfoModeEnum.Down)
            {
                VDown.isOn = true;
            }
        }
        /// <summary>
        /// Checks the toggles in the order Null, Left, Right and returns the first one that is on;
        /// if none is on the result is Null.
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
        /// Mirrors GetHBarInfoPos with the order Null, Up, Down, and falls back to Null the same
        /// way.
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
        //显示当前遗传面材类型
        private void UpdateCurrentUCType()
        {
            // Stays Null when no corner is chosen, which turns on only the child named Null.
            UnfilledCornerType currentType = UnfilledCornerType.Null;

            if (currentCornerAttachPos == UnfilledCornerAttachPos.LeftDown)
            {
                currentType = uIFrameUCParameter.CurrentData.LeftDownUnfilledCorner.unfilledCornerType;
            }
            else if (currentCornerAttachPos == UnfilledCornerAttachPos.LeftUp)
            {
                currentType = uIFrameUCParameter.CurrentData.LeftUpUnfilledCorner.unfilledCornerType;
            }
            else if (currentCornerAttachPos == UnfilledCornerAttachPos.RightDown)
            {
                currentType = uIFrameUCParameter.CurrentData.RightDownUnfilledCorner.unfilledCornerType;
            }
            else if (currentCornerAttachPos == UnfilledCornerAttachPos.RightUp)
            {
                currentType = uIFrameUCParameter.CurrentData.RightUpUnfilledCorner.unfilledCornerType;
            }
            // Children are matched by GameObject name, the same names DoUCSubmitButtonClick
            // switches on, so renaming a toggle breaks both directions; children with other names
            // keep their state.
            for (int i = 0; i < UCTypeGroupObject.transform.childCount; i++)
            {
                string name = UCTypeGroupObject.transform.GetChild(i).gameObject.name;
                Toggle ToggleComponent = UCTypeGroupObject.transform.GetChild(i).gameObject.GetComponent<Toggle>();
                if (name == "Null")
                {
                    if (currentType == UnfilledCornerType.Null)
                    {
                        ToggleComponent.isOn = true;
                    }
                    else
                    {
                        ToggleComponent.isOn = false;
                    }
                }
                else if (name == "Rectangle")
                {
                    if (currentType == UnfilledCornerType.Rectangle)
                    {
                        ToggleComponent.isOn = true;
                    }
                    else
                    {
                        ToggleComponent.isOn = false;
                    }
                }
                else if (name == "BevelEdge")
                {
                    if (currentType == UnfilledCornerType.BevelEdge)
                    {
                        ToggleComponent.isOn = true;
                    }
                    else
                    {
                        ToggleComponent.isOn = false;
                    }
                }
                else if (name == "OutArc")
                {
                    if (currentType == UnfilledCornerType.OutArc)
                    {
                        ToggleComponent.isOn = true;
                    }
                    else
                    {
                        ToggleComponent.isOn = false;
                    }
                }
            }
        }
        #region 遗传面材
        //遗传面材的UI,改变数值时关联变化
        public Text LeftDownTypeLabel;
        public Text LeftDownWidthLabel;
        public Text LeftDownHeightLabel;
        public Button LeftDownSetBtn;
        public Text LeftUpTypeLabel;
        public Text LeftUpWidthLabel;
        public Text LeftUpHeightLabel;
        public Button LeftUpSetBtn;
        public Text RightDownTypeLabel;
        public Text RightDownWidthLabel;
        public Text RightDownHeightLabel;
        public Button RightDownSetBtn;
        public Text RightUpTypeLabel;
        public Text RightUpWidthLabel;
        public Text RightUpHeightLabel;
        public Button RightUpSetBtn;
        /// <summary>
        /// Sub-panel used to edit one corner at a time; it is opened by the four Set buttons and
        /// closed by UCSubmitButton or UCCancelButtom.
        /// </summary>
        public GameObject CornerSetPanel;
        public GameObject UCTypeGroupObject;
        public Button UCSubmitButton;
        public Button UCCancelButtom;
        public InputField UCWidthInput;
        public InputField UCHeightInput;

        /// <summary>
        /// Read by GetHBarInfoPos and GetVBarInfoPos on submit and set by UpdateHVBarInfoPos on
        /// refresh.
        /// </summary>
        public Toggle HNull;
        public Toggle HLeft;
        public Toggle HRight;
        public Toggle VNull;
        public Toggle VUp;
        public Toggle VDown;

        /// <summary>
        /// Shared by every method above; corner edits, loaded frame data and the submitted values
        /// all go through this one instance, which is recreated only by Init and, when null, by
        /// SetFrameUC.
        /// </summary>
        UIFrameUCParameter uIFrameUCParameter;
        #endregion
    }
}
