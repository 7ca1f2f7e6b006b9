/*
 * Slide-in panel for editing a mullion bar's offset, in millimetres, from its frame's first point.
 * SetBar followed by Refresh fills the input with the current offset. Submitting converts the
 * typed value to metres, rebuilds both end points in the bar's frame, looks up the bar's key in
 * the shared relation map, and dispatches a parameter carrying the old and new positions. Submit
 * and cancel both slide the panel off the right edge of the screen, then hide it and the shared
 * backdrop.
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
    public class CCSHUIBarView : View
    {
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BarValueObject;

        public Signal<UIAnyBarParameter> ClickSignal = new Signal<UIAnyBarParameter>();

        private Button _submitButton;
        private Button _cancelButtom;

        private MullionBar _bar = null;
        private InputField _barValueInput;
        private SHCommandType type = SHCommandType.Update_AnyBar;

        private GameObject backGround;
        
        private void Awake()
        {
            VirtualSunHouseHelper.ModiBarObject = this.gameObject;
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

            // A 0.01 s tween parks the panel's centre half its width plus 10 beyond Screen.width,
            // so a 400-wide panel on a 1920-wide screen moves to 1920 + 200 + 10 = 2130 and is
            // then deactivated.
            this.GetComponent<RectTransform>()
                .DOMoveX(UnityEngine.Screen.width + this.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.01f)
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        public void OnSubmitButtonClick()
        {

            // Enter and backdrop clicks reach every panel, so an inactive panel ignores them.
            if (!this.gameObject.activeInHierarchy)
            {
                return;
            }
            Vector2d VectorP1 = Vector2d.zero;
            Vector2d VectorP2 = Vector2d.zero;

            // The input is in millimetres and times 0.001 gives metres, so 1250 becomes 1.25.
            // Text that is not a number (an emptied field too) keeps the bar where it is.
            float parsed;
            double tempValueMM = float.TryParse(this._barValueInput.text, out parsed) ? parsed * 0.001f
                : this._bar.BarType == AnyBarType.Horizental ? _bar.P1M.y : _bar.P1M.x;
            // A horizontal bar keeps its end x values and takes the typed value as y. A vertical
            // bar keeps its y values and takes it as x. Any other bar type leaves both points at
            // zero.
            if (this._bar.BarType == AnyBarType.Horizental)
            {
                VectorP1 = this._bar.OwnFrame.TransAbsoluteToVector(new Vector2d(_bar.P1M.x, tempValueMM));
                VectorP2 = this._bar.OwnFrame.TransAbsoluteToVector(new Vector2d(_bar.P2M.x, tempValueMM));
            }
            else if (this._bar.BarType == AnyBarType.Vertical)
            {
                VectorP1 = this._bar.OwnFrame.TransAbsoluteToVector(new Vector2d(tempValueMM, _bar.P1M.y));
                VectorP2 = this._bar.OwnFrame.TransAbsoluteToVector(new Vector2d(tempValueMM, _bar.P2M.y));
            }

            UIAnyBarParameter uiAnyBarParameter = new UIAnyBarParameter();
            uiAnyBarParameter.cmdType = this.type;
            uiAnyBarParameter.Bar = this._bar;
            // PreData keeps the bar's positions from before the edit, so the command can undo it.
            uiAnyBarParameter.PreData.P1Vector = this._bar.P1MVector;
            uiAnyBarParameter.PreData.P2Vector = this._bar.P2MVector;
            uiAnyBarParameter.CurrentData.P1Vector = VectorP1;
            uiAnyBarParameter.CurrentData.P2Vector = VectorP2;

            // The value stays -1 if the bar is not in GALSARENReleationMap. If the bar appears more
            // than once, the last matching key wins.
            uiAnyBarParameter.TargetID = -1;

            foreach (KeyValuePair<int, GALSARENBase> kp in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                MullionBar mullionBar = kp.Value as MullionBar;
                if (mullionBar != null && mullionBar == this._bar)
                {
                    uiAnyBarParameter.TargetID = kp.Key;
                }
            }
            
            this.ClickSignal.Dispatch(uiAnyBarParameter);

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
            if(!this.gameObject.activeInHierarchy)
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

        public void SetBar(MullionBar bar)
        {
            this._bar = bar;
        }

        public void Refresh()
        {
            if (this._bar == null)
            {
                return;
            }

            // The offset runs along the axis the bar moves on, from the frame's P1M to the bar's
            // centre, in metres. Times 1000 gives millimetres, so 0.8 m shows as 800 after
            // rounding.
            double _currentValue = 0;
            if (_bar.BarType == AnyBarType.Horizental)
            {
                _currentValue = _bar.CenterPt3.y - _bar.OwnFrame.P1M.y;
            }
            else if (_bar.BarType == AnyBarType.Vertical)
            {
                _currentValue = _bar.CenterPt3.x - _bar.OwnFrame.P1M.x;
            }

            this._barValueInput.text = VirtualSunHouseHelper.RoundMM((float)_currentValue * 1000).ToString(VirtualSunHouseHelper.MMAccuracy);
            // Focuses the field so typing and Enter act on it at once.
            this._barValueInput.ActivateInputField();

        }
    }
}
