/*
 * Reduced edit panel for a FrameSA that changes only width, height and arc height. Refresh fills
 * the three inputs from the frame set by SetFrame. Submit reads them back and builds a
 * UIFrameSAParameter with the frame's present values in PreData and the new ones in CurrentData.
 * It then dispatches the parameter on ClickSignal and slides the panel off to the right,
 * deactivating it and its background. Cancel runs the same slide-out without dispatching.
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
    public class CCUIFrameSAAncillaryView : View
    {
        protected CommandType type = CommandType.Update_FrameSA;

        public GameObject WidthInputObject;
        public GameObject HeightInputObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;

        public GameObject BackGround;

        private InputField _widthInput;
        private InputField _heightInput;
        /// <summary>
        /// Assigned on the component rather than in Init; Refresh and submit both depend on it.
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
            // PreData is read from the frame as it stands, so the receiver can compare it with the
            // edited values.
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

            // Join type, wall height and P1 are carried over unchanged, so only the frame's size
            // and arc can change from this panel.
            parameter.CurrentData.BarJonType = _frame.FrameBarJoinType;
            parameter.CurrentData.WallHeightMM = _orgwallHeight;
            // float.Parse throws on empty or non-numeric text, so nothing is dispatched unless the
            // width, height and arc inputs all hold numbers. The arc is capped at half the width:
            // width 1000 and arc 700 give 500.
            parameter.CurrentData.ArcHeightMM = float.Parse(_arcHeightInput.text) > float.Parse(_widthInput.text) * 0.5f ? float.Parse(_widthInput.text) * 0.5f : float.Parse(_arcHeightInput.text);
            parameter.CurrentData.P1MM = _frame.P1MM;
            // The corner P1 stays fixed and P2 is P1 plus the entered width and height.
            parameter.CurrentData.P2MM = parameter.CurrentData.P1MM + new Vector2(float.Parse(_widthInput.text), float.Parse(_heightInput.text));
            // Stays -1 when no ReleationMap entry holds this frame; otherwise the last matching
            // key wins.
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
            // background are deactivated only when the tween completes.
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

            // Width and height go through RoundMM and MMAccuracy; the arc height uses the default
            // float format.
            _widthInput.text = VirtualCCHelper.RoundMM(_frame.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            _heightInput.text = VirtualCCHelper.RoundMM(_frame.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            _arcHeightInput.text = _frame.ArcHeightMM.ToString();
        }
    }
}
