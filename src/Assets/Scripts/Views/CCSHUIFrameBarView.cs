/*
 * Slide-in panel for editing the arc height of one frame bar, chosen by its index in the frame's
 * FrameBarGroup. SetBar must run before Refresh or submit, because both read the stored bar.
 * Refresh writes the bar's height into the input in millimetres. Submitting converts the typed
 * millimetres to metres, finds the frame's key in the shared relation map and dispatches the old
 * and new heights, then slides the panel off screen and hides it with the backdrop.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;
using UnityEngine;
using Assets.Scripts.Comm;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

namespace Assets.Scripts.Views
{
    public class CCSHUIFrameBarView : View
    {
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BarValueObject;
        public Signal<UIAnyFrameBarParameter> ClickSignal = new Signal<UIAnyFrameBarParameter>();
        private Button _submitButton;
        private Button _cancelButtom;
        private FrameBase frame = null;
        private int index;
        private FrameBar frameBar = null;
        private InputField _barValueInput;
        private SHCommandType type = SHCommandType.Update_AnyFrameBar;
        private GameObject backGround;

        private void Awake()
        {
            VirtualSunHouseHelper.ModiFrameBarObject = this.gameObject;
        }

        internal void Init()
        {
            this.backGround = VirtualSunHouseHelper.BackgroundPanel;

            this._barValueInput = this.BarValueObject.GetComponent<InputField>();

            this._submitButton = this.SubmitObject.GetComponent<Button>();
            if (this._submitButton != null)
            {
                this._submitButton.onClick.AddListener(this.OnSubmitButtonClick);
            }

            this._cancelButtom = this.CancelObject.GetComponent<Button>();
            if (this._cancelButtom != null)
            {
                this._cancelButtom.onClick.AddListener(this.OnCancelButtonClick);
            }

            // Parks the panel past the right screen edge within 0.01 s and then deactivates it, so
            // it starts hidden.
            this.GetComponent<RectTransform>()
                .DOMoveX(UnityEngine.Screen.width + this.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.01f)
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void OnSubmitButtonClick()
        {
            // Shared Enter and backdrop signals reach every panel, so an inactive one does
            // nothing.
            if(!this.gameObject.activeInHierarchy)
            {
                return;
            }

            // Typing 1500 gives 1.5 m. Text that is not a number (an emptied field too) keeps the
            // bar's height.
            float parsed;
            double tempValueMM = float.TryParse(this._barValueInput.text, out parsed) ? parsed * 0.001f : this.frameBar.HeightM;

            UIAnyFrameBarParameter uiAnyFrameBarParameter = new UIAnyFrameBarParameter();
            uiAnyFrameBarParameter.cmdType = this.type;
            uiAnyFrameBarParameter.Frame = this.frame;
            uiAnyFrameBarParameter.Index = this.index;
            // The previous height is read from the bar itself, not from the input, so undo
            // restores the model's value.
            uiAnyFrameBarParameter.PreData.ArcHeightM = this.frameBar.HeightM;
            uiAnyFrameBarParameter.CurrentData.ArcHeightM = tempValueMM;

            // TargetID is the frame's key, not the bar's, and it stays -1 if the frame is absent
            // from the map.
            uiAnyFrameBarParameter.TargetID = -1;

            foreach (KeyValuePair<int, GALSARENBase> kp in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                FrameBase frameBase = kp.Value as FrameBase;
                if (frameBase != null && frameBase == this.frame)
                {
                    uiAnyFrameBarParameter.TargetID = kp.Key;
                }
            }

            this.ClickSignal.Dispatch(uiAnyFrameBarParameter);

            this.GetComponent<RectTransform>()
                .DOMoveX(UnityEngine.Screen.width + this.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.5f)
            .OnComplete(() =>
            {
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        public void OnCancelButtonClick()
        {
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }
            this.GetComponent<RectTransform>()
                .DOMoveX(UnityEngine.Screen.width + this.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.5f)
            .OnComplete(() =>
            {
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        public void SetBar(FrameBase _frame, int _index)
        {
            this.frame = _frame;
            this.index = _index;
            // Indexing throws if _index is outside FrameBarGroup.
            this.frameBar = _frame.FrameBarGroup[_index];
        }

        public void Refresh()
        {
            if (this.frameBar == null)
            {
                return;
            }
            
            double value = this.frameBar.HeightM;

            // Converts metres to millimetres before rounding, so 0.35 m shows as 350.
            this._barValueInput.text = VirtualSunHouseHelper.RoundMM((float)(value * 1000)).ToString(VirtualSunHouseHelper.MMAccuracy);
            this._barValueInput.ActivateInputField();
        }
    }
}
