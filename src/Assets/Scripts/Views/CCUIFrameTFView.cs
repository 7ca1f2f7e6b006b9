/*
 * Runs a dialog for editing a FrameTF's width, height, a second width Width1 and a divide count of
 * 0, 2 or 4. Init wires the three input fields to private millimetre fields and the three toggles
 * to handlers that write DivideCount into one shared parameter object. SetFrameTF must come after
 * Init, because it writes into that object, and before the divide toggles or Submit fire, because
 * they read the frame. Refresh copies the frame's values into the fields. Submit packs the frame's
 * old values and the typed ones into the parameter, dispatches ClickSignal and hides the dialog
 * and its background.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.signal.impl;
using UGuiExtention;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCUIFrameTFView : strange.extensions.mediation.impl.View
    {
        public GameObject SelfObject;
        public InputField Width;
        public InputField Height;
        public InputField Width1;
        public Toggle DivideZero;
        public Toggle DivideTwo;
        public Toggle DivideFour;
        public Button SubmitObject;
        public Button CancelObject;
        /// <summary>
        /// Frame being edited. OnDivideTwo, OnDivideFour and OnSubmitButtonClick read it with no
        /// null check, so SetFrameTF has to run before any of them.
        /// </summary>
        private FrameTF _frameTF = null;
        /// <summary>
        /// NonSerialized keeps this out of the Unity inspector, so it must be assigned at runtime
        /// before Submit or Cancel hide it.
        /// </summary>
        [NonSerialized]
        public GameObject BackGround;
        /// <summary>
        /// Created once in Init and reused for every submit, so each dispatch hands listeners the
        /// same object and a later submit overwrites what an earlier one wrote.
        /// </summary>
        private UIFrameTFParameter uIFrameTFParameter;
        /// <summary>
        /// Enum CommandType,用于标示UI产生是创建还是更新
        /// </summary>
        private CommandType type = CommandType.Update_FrameTF;
        /// <summary>
        /// Ts the click signal.命令Singal
        /// </summary>
        public Signal<UIFrameTFParameter> ClickSignal = new Signal<UIFrameTFParameter>();

        /// <summary>
        /// Defaults used until an input field reports parseable text; after that each holds the
        /// last value parsed from its field.
        /// </summary>
        private float widthMM = 2000;
        private float heightMM = 2000;
        private float width1MM = 1000;

        internal void Init()
        {
            // Created only when absent, so a repeated Init keeps the parameter that SetFrameTF has
            // already filled.
            if (uIFrameTFParameter == null)
            {
                uIFrameTFParameter = new UIFrameTFParameter();
            }
            //关闭UI监听
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width/InputField").gameObject).OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Height/InputField").gameObject).OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfObject.transform.Find("Group/Width1/InputField").gameObject).OnMouseClick
                .AddListener(VirtualCCHelper.DoMouseClick);
            // Empty text maps to 0. Text that does not parse as a number keeps the previous value.
            SelfObject.transform.Find("Group/Height/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
                {
                    float parsed;
                    if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) heightMM = parsed;
                });
            SelfObject.transform.Find("Group/Width/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
                {
                    float parsed;
                    if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) widthMM = parsed;
                });
            SelfObject.transform.Find("Group/Width1/InputField").gameObject.GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
                {
                    float parsed;
                    if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) width1MM = parsed;
                });
            DivideZero.onValueChanged.AddListener(OnDivideZero);
            DivideTwo.onValueChanged.AddListener(OnDivideTwo);
            DivideFour.onValueChanged.AddListener(OnDivideFour);
            SubmitObject.onClick.AddListener(OnSubmitButtonClick);
            CancelObject.onClick.AddListener(OnCancelButtonClick);
            // Starts undivided: DivideCount 0 with only DivideZero on. Turning the other toggles
            // off runs their handlers with false, which do nothing.
            OnDivideZero(true);
        }

        void OnEnable()
        {
        }

        private void InitDivide()
        {
            DivideZero.isOn = true;
            DivideTwo.isOn = false;
            DivideFour.isOn = false;
            uIFrameTFParameter.CurrentData.DivideCount = 0;
        }

        private void OnDivideFour(bool arg0)
        {
            if (arg0)
            {
                uIFrameTFParameter.CurrentData.DivideCount = 4;
                // Presets Width1 to half the frame's stored width, not the width typed in this
                // dialog, so WidthMM 2000 gives 1000. Writing the text also updates width1MM
                // through the subscription set up in Init.
                Width1.text = VirtualCCHelper.RoundMM(_frameTF.WidthMM * 0.5f).ToString(VirtualCCHelper.MMAccuracy);
            }
        }

        private void OnDivideTwo(bool arg0)
        {
            if (arg0)
            {
                uIFrameTFParameter.CurrentData.DivideCount = 2;
                Width1.text = VirtualCCHelper.RoundMM(_frameTF.WidthMM * 0.5f).ToString(VirtualCCHelper.MMAccuracy);
            }
        }

        /// <summary>
        /// Forces the three toggles into an exclusive state whenever zero is chosen; turning a
        /// toggle off runs its handler with false, which is ignored.
        /// </summary>
        private void OnDivideZero(bool arg0)
        {
            if (arg0)
            {
                uIFrameTFParameter.CurrentData.DivideCount = 0;
                DivideZero.isOn = true;
                DivideTwo.isOn = false;
                DivideFour.isOn = false;
            }
        }

        /// <summary>
        /// Raises the submit button click event.命令按钮
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // A call while the dialog is hidden does nothing, so a submit routed from elsewhere
            // cannot dispatch stale data.
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            uIFrameTFParameter.type = type;
            uIFrameTFParameter.Frame = _frameTF;
            // PreData is a snapshot of the frame before the edit; CurrentData below holds what the
            // user entered.
            uIFrameTFParameter.PreData.P1MM = _frameTF.P1MM;
            uIFrameTFParameter.PreData.P2MM = _frameTF.P2MM;
            uIFrameTFParameter.PreData.Width1MM = _frameTF.Width1MM;
            uIFrameTFParameter.PreData.DivideCount = _frameTF.DivideCount;

            uIFrameTFParameter.CurrentData.P1MM = _frameTF.P1MM;
            // Keeps P1 fixed and resizes from it. For example, P1 (100, 0) with width 2000 and
            // height 1500 gives P2 (2100, 1500).
            uIFrameTFParameter.CurrentData.P2MM = _frameTF.P1MM + new Vector2(widthMM, heightMM);
            uIFrameTFParameter.CurrentData.Width1MM = width1MM;
            // A division is kept only if Width1 is half the width. Width 2000 with Width1 1000
            // keeps DivideCount; Width1 900 gives |1800 - 2000| = 200, above the epsilon, so
            // DivideCount falls back to 0.
            if (Math.Abs(2 * width1MM - widthMM) > VirtualCCHelper.FloatEpsilon)
            {
                uIFrameTFParameter.CurrentData.DivideCount = 0;
            }
            uIFrameTFParameter.TargetID = -1;
            // Finds the map key whose value is this same frame instance. TargetID stays -1 when
            // there is none; if several keys match, the last one enumerated wins.
            foreach (KeyValuePair<int, Interface.CCBase> kv in VirtualCCHelper.ReleationMap)
            {
                FrameTF ft = kv.Value as FrameTF;
                if (ft != null && ft == _frameTF)
                {
                    uIFrameTFParameter.TargetID = kv.Key;
                }
            }
            // Listeners get the shared parameter object before the dialog hides.
            ClickSignal.Dispatch(uIFrameTFParameter);
            this.BackGround.SetActive(false);
            this.SelfObject.SetActive(false);
        }

        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            this.BackGround.SetActive(false);
            this.SelfObject.SetActive(false);
        }

        /// <summary>
        /// Sets the frame.外部设置FrameTF实体引用
        /// </summary>
        /// <param name="frameTF">Frame t.</param>
        public void SetFrameTF(FrameTF frameTF)
        {
            // Seeds CurrentData from the frame so the toggle handlers start from its values. This
            // needs Init to have created the parameter first.
            _frameTF = frameTF;
            uIFrameTFParameter.CurrentData.P1MM = _frameTF.P1MM;
            uIFrameTFParameter.CurrentData.P2MM = _frameTF.P2MM;
            uIFrameTFParameter.CurrentData.Width1MM = _frameTF.Width1MM;
            uIFrameTFParameter.CurrentData.DivideCount = _frameTF.DivideCount;
        }

        /// <summary>
        /// Writing each text fires the Init subscriptions, so widthMM, heightMM and width1MM take
        /// the frame's rounded values.
        /// </summary>
        public void Refresh()
        {
            if (_frameTF == null)
            {
                return;
            }
            Width.text = VirtualCCHelper.RoundMM(_frameTF.WidthMM).ToString(VirtualCCHelper.MMAccuracy);
            Height.text = VirtualCCHelper.RoundMM(_frameTF.HeightMM).ToString(VirtualCCHelper.MMAccuracy);
            Width1.text = VirtualCCHelper.RoundMM(_frameTF.Width1MM).ToString(VirtualCCHelper.MMAccuracy);
            // Counts other than 0, 2 and 4 leave the toggles untouched. Switching DivideTwo or
            // DivideFour on fires its handler, which rewrites Width1 to half the frame width.
            if (_frameTF.DivideCount == 0)
            {
                DivideZero.isOn = true;
                DivideTwo.isOn = false;
                DivideFour.isOn = false;
            }
            else if (_frameTF.DivideCount == 2)
            {
                DivideZero.isOn = false;
                DivideTwo.isOn = true;
                DivideFour.isOn = false;
            }
            else if (_frameTF.DivideCount == 4)
            {
                DivideZero.isOn = false;
                DivideTwo.isOn = false;
                DivideFour.isOn = true;
            }
        }
    }
}
