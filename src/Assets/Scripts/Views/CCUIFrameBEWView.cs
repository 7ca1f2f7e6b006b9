/*
 * Drives the edit panel for a FrameBEW. Refresh copies the bound frame's width, left, right and
 * wall heights, its two join types and its bar-info positions into the inputs and toggles.
 * Meanwhile, the value-change subscriptions set up in Init keep a cached millimetre copy of each
 * typed number. On submit the view pairs the frame's current values (PreData) with the typed and
 * toggled ones (CurrentData), finds the frame's key in VirtualCCHelper.ReleationMap, dispatches
 * the result on ClickSignal and hides the panel. Init must run first to cache the fields and wire
 * the buttons, and SetFrame must bind a frame before Refresh or submit.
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
    public class CCUIFrameBEWView : View
    {
        public GameObject SelfObject;
        public GameObject WidthInputObject;
        public GameObject LeftHeightInputObject;
        public GameObject RightHeightInputObject;
        public GameObject WallHeightInputObject;
        public GameObject JoinTypeGroupObject;
        public GameObject BEWJoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        private InputField _widthInput;
        private InputField _leftHeightInput;
        private InputField _rightHeightInput;
        private InputField _wallHeightInput;
        private Button _submitButton;
        private Button _cancelButtom;
        private FrameBEW _frameBevelEdgeWindow = null;
        public GameObject BackGround;
        public Toggle HNull;
        public Toggle HLeft;
        public Toggle HRight;
        public Toggle VNull;
        public Toggle VUp;
        public Toggle VDown;
        /// <summary>
        /// Every submitted parameter carries this command type; nothing in the view changes it.
        /// </summary>
        private CommandType type = CommandType.Update_FrameBEW;
        /// <summary>
        /// Listeners receive one parameter for each submit that passes the visibility check.
        /// </summary>
        public Signal<UIFrameBEWParameter> ClickSignal = new Signal<UIFrameBEWParameter>();
        /// <summary>
        /// Cached values in millimetres, changed only by the value-change subscriptions in Init;
        /// submit reads these rather than the input text. Width and both heights start at 2000 and
        /// wall height at 0 until a field changes.
        /// </summary>
        private float widthMM = 2000;
        private float leftHeightMM = 2000;
        private float rightHeightMM = 2000;
        private float wallHeightMM = 0;

        /// <summary>
        /// Must run once before the panel is used: it hooks click handlers onto the four input
        /// fields, ties each field's text changes to its cached millimetre value, caches the inputs
        /// Refresh writes to, and attaches submit and cancel if those objects carry a Button.
        /// </summary>
        internal void Init()
        {
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/LeftHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/RightHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/WallHeight/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            // float.TryParse sets its out value to 0 when the text doesn't parse, so an empty or
            // partial entry such as "-" makes the cached value 0 until valid text is typed; the
            // three handlers below behave the same way.
            SelfObject.transform.Find("Group/WallHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                float.TryParse(value, out wallHeightMM);
            });

            SelfObject.transform.Find("Group/LeftHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                float.TryParse(value, out leftHeightMM);
            });

            SelfObject.transform.Find("Group/RightHeight/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                float.TryParse(value, out rightHeightMM);
            });

            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                float.TryParse(value, out widthMM);
            });

            // Looked up among each object's children, separately from the Find paths above;
            // Refresh writes its text through these.
            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _leftHeightInput = LeftHeightInputObject.GetComponentInChildren<InputField>();
            _rightHeightInput = RightHeightInputObject.GetComponentInChildren<InputField>();
            _wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField>();


            _submitButton = SubmitObject.GetComponent<Button>();
            // Without a Button the action stays unwired, though the public handler can still be
            // called directly.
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
        /// Builds the edit command from the panel state. The visibility check lets outside triggers
        /// call this at any time, because nothing is sent while the panel is hidden.
        /// </summary>
        public void OnSubmitButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            // Straight45 is the fallback when no toggle in the group is on or the one that is on
            // has an unknown name.
            var jointype = BarJoinType.Straight45;

            var group = JoinTypeGroupObject.GetComponent<ToggleGroup>();
            var toggles = group.ActiveToggles();
            foreach (var toggle in toggles)
            {
                if (toggle.isOn)
                {
                    switch (toggle.name)
                    {
                        case "Straight45":
                            jointype = BarJoinType.Straight45;
                            break;
                        case "StraightH":
                            jointype = BarJoinType.StraightH;
                            break;
                        case "StraightV":
                            jointype = BarJoinType.StraightV;
                            break;
                        default:
                            jointype = BarJoinType.Straight45;
                            break;
                    }
                    // Only the first toggle that is on is read.
                    break;
                }
            }

            // An unmatched toggle name keeps StraightInclined, since this switch has no default
            // branch.
            var quaJointype = QuaDrangleBarJoinType.StraightInclined;
            var qGroup = BEWJoinTypeGroupObject.GetComponent<ToggleGroup>();
            var qToggles = qGroup.ActiveToggles();
            foreach (var toggle in qToggles)
            {
                if (toggle.isOn)
                {
                    switch (toggle.name)
                    {
                        case "StraightInclined":
                            quaJointype = QuaDrangleBarJoinType.StraightInclined;
                            break;
                        case "StraightH":
                            quaJointype = QuaDrangleBarJoinType.StraightH;
                            break;
                        case "StraightV":
                            quaJointype = QuaDrangleBarJoinType.StraightV;
                            break;
                        case "StraightLowCut":
                            quaJointype = QuaDrangleBarJoinType.StraightLowCut;
                            break;
                    }
                    break;
                }
            }

            var oldWallHeightMM = _frameBevelEdgeWindow.WallHeightMM;
            var oldLeftHeightMM = _frameBevelEdgeWindow.LeftHeightMM;
            var oldRightHeightMM = _frameBevelEdgeWindow.RightHeightMM;
            var oldWidthMM = _frameBevelEdgeWindow.BEWWidthMM;
            // PreData snapshots the frame as it is now and CurrentData holds the requested values,
            // so the receiver gets both sides of the change.
            var parameter = new UIFrameBEWParameter();
            parameter.type = type;
            parameter.FrameBEW = _frameBevelEdgeWindow;
            parameter.PreData.BarJonType = _frameBevelEdgeWindow.FrameBarJoinType;
            parameter.PreData.QuaDrangleBarJoinType = _frameBevelEdgeWindow.QuaDrangleBarJoinType;
            parameter.PreData.WallHeightMM = _frameBevelEdgeWindow.WallHeightMM;
            parameter.PreData.P1MM = _frameBevelEdgeWindow.P1MM;
            parameter.PreData.BEWWidthMM = _frameBevelEdgeWindow.BEWWidthMM;
            parameter.PreData.LeftHeightMM = _frameBevelEdgeWindow.LeftHeightMM;
            parameter.PreData.RightHeightMM = _frameBevelEdgeWindow.RightHeightMM;
            parameter.PreData.hBarInfoModeEnum = _frameBevelEdgeWindow.HBarInfoMode;
            parameter.PreData.vBarInfoModeEnum = _frameBevelEdgeWindow.VBarInfoMode;

            parameter.CurrentData.BarJonType = jointype;
            parameter.CurrentData.QuaDrangleBarJoinType = quaJointype;
            parameter.CurrentData.WallHeightMM = wallHeightMM;
            // The anchor point shifts vertically by the change in wall height. Example: P1MM (0,
            // 500), old wall height 500, new 800 gives (0, 800).
            parameter.CurrentData.P1MM = _frameBevelEdgeWindow.P1MM + new Vector2(0, wallHeightMM - oldWallHeightMM);
            parameter.CurrentData.BEWWidthMM = widthMM;
            parameter.CurrentData.LeftHeightMM = leftHeightMM;
            parameter.CurrentData.RightHeightMM = rightHeightMM;
            parameter.CurrentData.hBarInfoModeEnum = GetHBarInfoPos();
            parameter.CurrentData.vBarInfoModeEnum = GetVBarInfoPos();

            // Stays -1 when the frame is not in the map; if several entries match, the last key
            // seen wins.
            parameter.TargetID = -1;
            foreach (var d in VirtualCCHelper.ReleationMap)
            {
                // Entries are filtered by TypeName before the cast, and the cast value is then
                // compared with the bound frame using FrameBEW's equality.
                if (d.Value.TypeName == "FrameBEW")
                {
                    var frame = d.Value as FrameBEW;
                    if (frame != null && frame == _frameBevelEdgeWindow)
                    {
                        parameter.TargetID = d.Key;
                    }
                }
            }

            // Dispatch happens before the panel is hidden, so listeners run while it is still
            // active.
            ClickSignal.Dispatch(parameter);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Hides the panel and its background without dispatching, so the frame is left as it was.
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
        /// Binds the frame that Refresh displays and submit reads; it does not update the inputs by
        /// itself.
        /// </summary>
        public void SetFrame(FrameBEW frame)
        {
            _frameBevelEdgeWindow = frame;
        }

        /// <summary>
        /// Does nothing until SetFrame has bound a frame.
        /// </summary>
        public void Refresh()
        {
            if (_frameBevelEdgeWindow == null)
            {
                return;
            }
            // Width and both heights are rounded and formatted with the shared millimetre format,
            // while wall height is written below unrounded with default formatting.
            _widthInput.text = _frameBevelEdgeWindow.BEWWidthMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            _leftHeightInput.text = _frameBevelEdgeWindow.LeftHeightMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            _rightHeightInput.text = _frameBevelEdgeWindow.RightHeightMM.RoundMM().ToString(VirtualCCHelper.MMAccuracy);
            _wallHeightInput.text = _frameBevelEdgeWindow.WallHeightMM.ToString();
            UpdateHVBarInfoPos();
            // Select the join toggles whose names match the frame's two join types.
            string joinName = _frameBevelEdgeWindow.FrameBarJoinType.ToString();
            // Inactive toggles are included so a hidden option can still be selected; a join name
            // with no matching toggle leaves the selection as it was.
            foreach (var t in JoinTypeGroupObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t.name == joinName)
                {
                    t.isOn = true;
                }
            }
            string quaJoinName = _frameBevelEdgeWindow.QuaDrangleBarJoinType.ToString();
            foreach (var t in BEWJoinTypeGroupObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t.name == quaJoinName)
                {
                    t.isOn = true;
                }
            }
        }

        /// <summary>
        /// Turns on the toggle for each stored bar-info mode; a mode outside Null/Left/Right or
        /// Null/Up/Down changes no toggle.
        /// </summary>
        private void UpdateHVBarInfoPos()
        {
            if (_frameBevelEdgeWindow == null)
            {
                return;
            }
            if (_frameBevelEdgeWindow.HBarInfoMode == HBarInfoModeEnum.Null)
            {
                HNull.isOn = true;
            }
            else if (_frameBevelEdgeWindow.HBarInfoMode == HBarInfoModeEnum.Left)
            {
                HLeft.isOn = true;
            }
            else if (_frameBevelEdgeWindow.HBarInfoMode == HBarInfoModeEnum.Right)
            {
                HRight.isOn = true;
            }

            if (_frameBevelEdgeWindow.VBarInfoMode == VBarInfoModeEnum.Null)
            {
                VNull.isOn = true;
            }
            else if (_frameBevelEdgeWindow.VBarInfoMode == VBarInfoModeEnum.Up)
            {
                VUp.isOn = true;
            }
            else if (_frameBevelEdgeWindow.VBarInfoMode == VBarInfoModeEnum.Down)
            {
                VDown.isOn = true;
            }
        }

        /// <summary>
        /// Checks the toggles in the order Null, Left, Right and returns the first one that is on,
        /// falling back to Null when none is.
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
            else
            {
                return HBarInfoModeEnum.Null;
            }
        }

        /// <summary>
        /// Same order rule as GetHBarInfoPos, for Null, Up and Down, with Null as the fallback.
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
            else
            {
                return VBarInfoModeEnum.Null;
            }
        }
    }
}
