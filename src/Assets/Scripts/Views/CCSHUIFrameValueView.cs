/*
 * Runs a slide-in panel for editing one numeric dimension of a frame. SetInfo picks the frame and
 * the property name, Refresh fills the input with the current value in millimetres, and submit
 * turns the typed millimetres back into metres and dispatches ClickSignal with before and after
 * copies of the parameter object. Init must run before Refresh, because Init fetches the input
 * field and wires the buttons. Closing either way slides the panel past the right screen edge,
 * then hides it and the shared background.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCSHUIFrameValueView : strange.extensions.mediation.impl.View
    {
        public UnityEngine.GameObject SubmitObject;

        public UnityEngine.GameObject CancelObject;

        public UnityEngine.GameObject ValueObject;

        private Button _submitButton;

        private Button _cancelButtom;
        /// <summary>
        /// Set by SetInfo and read by Refresh and submit, so SetInfo must be called before either
        /// of them.
        /// </summary>
        AnyInfoLabel anyInfoLabel;
        FrameBase frame;
        /// <summary>
        /// 字段名
        /// </summary>
        string paraName;

        private InputField _ValueInput;

        public Text InfoText;

        UnityEngine.GameObject backGround;
        // True from a submit or cancel until the slide-out completes; further clicks are ignored.
        bool _closing;
        SHCommandType type = SHCommandType.Update_AnyFrameValue;
        public strange.extensions.signal.impl.Signal<UIAnyFrameParameter> ClickSignal = new strange.extensions.signal.impl.Signal<UIAnyFrameParameter>();
        public CCSHUIFrameValueView()
        {

        }
        void Awake()
        {
            // Publishes this panel through a static helper so that other code can find it.
            VirtualSunHouseHelper.ModiFrameValueObject = gameObject;
        }
        internal void Init()
        {
            backGround = VirtualSunHouseHelper.BackgroundPanel;
            _ValueInput = ValueObject.GetComponent<InputField>();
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
            // Moves the panel in 0.01 s to an x past the right screen edge (screen width plus half
            // the panel width plus 10), then deactivates it, so the panel starts hidden and
            // off-screen.
            var rect = GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.01f).OnComplete(() =>
            {
                this.gameObject.SetActive(false);
            });
        }

        public void OnSubmitButtonClick()
        {
            // Ignores the click while the panel or one of its parents is inactive, or while it
            // slides out.
            if (!this.gameObject.activeInHierarchy || _closing)
            {
                return;
            }
            _closing = true;
            AnyFrameParameter preData = anyInfoLabel.OwnFrame.AnyFrameParameter;
            // Both copies are built by a constructor that takes an instance of the same runtime
            // type. paraTemp keeps the values from before the edit and currentData receives the
            // new value, and this method never writes to the frame's own object.
            AnyFrameParameter paraTemp = (AnyFrameParameter)Activator.CreateInstance(preData.GetType(), preData);
            AnyFrameParameter currentData = (AnyFrameParameter)Activator.CreateInstance(preData.GetType(), preData);
            // Looks up the edited public property by its exact name; paraName must match one,
            // because SetValue below needs a non-null result.
            PropertyInfo ls_Property = anyInfoLabel.OwnFrame.AnyFrameParameter.GetType().GetProperties().Where(item => item.Name == paraName).ToList().FirstOrDefault();
            //尺寸的默认单位是是毫米
            float ls_ValueTemp;
            // The typed text is read as millimetres and stored as metres, so 1200 becomes 1.2. Text
            // that is not a number (an emptied field too) leaves the copied value as it was.
            if (float.TryParse(_ValueInput.text, out ls_ValueTemp))
            {
                ls_Property.SetValue(currentData, ls_ValueTemp * 0.001f);
            }
            UIAnyFrameParameter uiPara = new UIAnyFrameParameter();
            uiPara.cmdType = type;
            uiPara.TargetID = VirtualSunHouseHelper.GetTargetID(frame);
            uiPara.Frame = frame;
            uiPara.PreData = paraTemp;
            uiPara.CurrentData = currentData;
            ClickSignal.Dispatch(uiPara);
            // Uses the same off-screen target as Init but animates over 0.5 s; the background and
            // the panel are hidden only once the slide ends.
            var rect = GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.5f).OnComplete(() =>
            {
                _closing = false;
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }

        public void OnCancelButtonClick()
        {
            if (!this.gameObject.activeInHierarchy || _closing)
            {
                return;
            }
            _closing = true;
            // Cancel dispatches nothing; it only slides the panel out the same way.
            var rect = GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.5f).OnComplete(() =>
            {
                _closing = false;
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }
        public void SetInfo(AnyInfoLabel _anyInfoLabel)
        {
            anyInfoLabel = _anyInfoLabel;

            frame = _anyInfoLabel.OwnFrame;

            paraName = _anyInfoLabel.ValueName;
            Debug.Log("paraName:" + paraName);
        }
        public void Refresh()
        {
            // Reads the current value in metres through the same name lookup. The cast expects the
            // property to hold a double, so a value of 1.2 is shown as 1200.
            PropertyInfo ls_Property = anyInfoLabel.OwnFrame.AnyFrameParameter.GetType().GetProperties().Where(item => item.Name == paraName).ToList().FirstOrDefault();
            object ls_Value = ls_Property.GetValue(anyInfoLabel.OwnFrame.AnyFrameParameter, null);
            //尺寸的默认单位是m
            double ls_ValueTemp = (double)ls_Value * 1000;
            string ls_paraText = "尺寸";
            // The label starts as a fixed default text and is replaced by the property's
            // Description attribute when one is declared.
            System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])ls_Property.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
            {
                ls_paraText = attributes[0].Description;
            }
            InfoText.text = ls_paraText + "(mm):";
            // Formats the value with the shared millimetre format string, then focuses the input
            // so the user can type at once.
            _ValueInput.text = ls_ValueTemp.ToString(VirtualSunHouseHelper.MMAccuracy);
            _ValueInput.ActivateInputField();
        }

    }
}
