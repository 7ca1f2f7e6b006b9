/*
 * Edit panel for a FrameSA covering width, height, wall height, arc height and join type. Refresh
 * copies the frame chosen by SetFrame into the inputs and join toggles. On submit the inputs are
 * parsed and a UIFrameSAParameter is built with the frame's present values in PreData and the
 * edited ones in CurrentData; it is then dispatched on ClickSignal. Submit and cancel both slide
 * the panel off to the right and deactivate it with its background when the tween ends. Init must
 * run first so the input and button references exist.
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
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCUIFrameSAView : View
    {
        protected CommandType type = CommandType.Update_FrameSA;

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
        /// Public and not looked up in Init, so it has to be assigned on the component before
        /// Refresh or submit use it.
        /// </summary>
        public InputField _arcHeightInput;

        private Button _submitButton;
        private Button _cancelButtom;

        private FrameSA _frame;

        public Signal<UIFrameSAParameter> ClickSignal = new Signal<UIFrameSAParameter>();
        internal void Init()
        {

            _widthInput = WidthInputObject.GetComponentInChildren<InputField>();
            _heightInput = HeightInputObject.GetComponentInChildren<InputField>();
            _wallHeightInput = WallHeightInputObject.GetComponentInChildren<InputField>();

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

        private void OnSubmitButtonClick()
        {
            // The first active toggle in the join group picks the join type by its GameObject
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
            // The old wall height is kept so the frame can be shifted by the difference below.
            var _orgwallHeight = _frame.WallHeightMM;
            var orgArcHeight = _frame.ArcHeightMM;
            var parameter = new UIFrameSAParameter();
            parameter.type = type;
            parameter.FrameSA = _frame;
            parameter.PreData.BarJonType = _frame.FrameBarJoinType;
            parameter.PreData.WallHeightMM = _frame.WallHeightMM;
            parameter.PreData.ArcHeightMM = _frame.ArcHeightMM;
            parameter.PreData.P1MM = _frame.P1MM;
            parameter.PreData.P2MM = _frame.P2MM;

            parameter.CurrentData.BarJonType = joinType;
            // Inputs are read at submit time with float.Parse, which throws on empty or
            // non-numeric text, so the parameter is dispatched only when every field holds a
            // number.
            parameter.CurrentData.WallHeightMM = float.Parse(_wallHeightInput.text);
            // Arc height is capped at half the width: width 1800 with arc 1000 gives 900, while
            // arc 400 stays 400.
            parameter.CurrentData.ArcHeightMM = float.Parse(_arcHeightInput.text) > float.Parse(_widthInput.text)*0.5f ? float.Parse(_widthInput.text) * 0.5f : float.Parse(_arcHeightInput.text);
            // The frame moves vertically by the change in wall height: old 600, new 900 turns P1
            // (0, 600) into (0, 900).
            parameter.CurrentData.P1MM = _frame.P1MM + new Vector2(0,float.Parse(_wallHeightInput.text) - _orgwallHeight);
            // P2 is P1 plus the entered width and height; with P1 (0, 900) and 1500 x 2000 it is
            // (1500, 2900).
            parameter.CurrentData.P2MM = parameter.CurrentData.P1MM + new Vector2(float.Parse(_widthInput.text),float.Parse(_heightInput.text));
            // Stays -1 when no ReleationMap entry holds this frame; if several do, the last one
            // iterated wins.
            parameter.TargetID = -1;
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                var target = item.Value as FrameSA;
                if (target != null && target == _frame)
                {
                    parameter.TargetID = item.Key;
                }
            }


            ClickSignal.Dispatch(parameter);
            // The panel moves over 0.5 s to x = Screen.width + half its width + 10, and it and its
            // background are deactivated only once the tween completes.
            GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }



        private void OnCancelButtonClick()
        {
            GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }

        public void SetFrame(FrameSA frame)
        {
            _frame = frame;
        }

        public void Refresh()
        {
            if (_frame == null)
            {
                return;
            }

            // Width and height are rounded by RoundMM and formatted with MMAccuracy; wall and arc
            // height use the default float format.
            _widthInput.text = VirtualCCHelper.RoundMM(_frame.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = VirtualCCHelper.RoundMM(_frame.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            _wallHeightInput.text = _frame.WallHeightMM.ToString();
            _arcHeightInput.text = _frame.ArcHeightMM.ToString();
            // Select the join toggle whose name matches the frame's join type.
            string joinName = _frame.FrameBarJoinType.ToString();
            // Inactive toggles are included so that the matching one is found even when its object
            // is hidden.
            foreach (var t in JoinTypeGroupObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t.name == joinName)
                {
                    t.isOn = true;
                }
            }
        }
    }
}
