/*
 * Slide-in panel that lets the user type a new span, in millimetres, between two mullion bars and
 * then moves one of the bars to match. SetBar must be called before Refresh or a submit, because
 * it supplies the bars, the frame and the label that holds the current span. Refresh then enables
 * the position toggles that fit the bars' orientation and picks the bar to move; DoValueChange
 * updates that choice as the toggles change. A submit builds before and after positions for every
 * bar the frame returns for the chosen bar and raises ClickSignal, which the mediator forwards.
 * Both submit and cancel slide the panel off the right edge, then hide it together with the shared
 * background.
 */
using DG.Tweening;
using MathNet.Numerics.LinearAlgebra.Double;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.CustomControls.UICodeControl;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System.Net.NetworkInformation;

namespace Assets.Scripts.Views
{
    public class CCSHUIBarAncillaryView : View
    {
        /// <summary>
        /// Raised once per accepted submit with the full list of moved bars; the mediator relays it
        /// as a command.
        /// </summary>
        public Signal<UIAnyBarListParameter> ClickSignal = new Signal<UIAnyBarListParameter>();

        public GameObject PosGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BarValueObject;

        private Button _submitButton;
        private Button _cancelButtom;

        /// <summary>
        /// Bar on the lower or left side of the span; the Down and Left toggles select it for
        /// moving.
        /// </summary>
        private MullionBar minBar;
        /// <summary>
        /// Bar on the upper or right side of the span; the Up and Right toggles select it for
        /// moving.
        /// </summary>
        private MullionBar maxBar;
        /// <summary>
        /// The bar a submit moves, set by Refresh and by toggle changes; it stays null until one of
        /// those assigns it.
        /// </summary>
        private MullionBar attachBar;
        /// <summary>
        /// Holds the current span, in metres for the submit maths and in millimetres for the text
        /// field.
        /// </summary>
        private AnyInfoLabel anyInfoLabel;
        /// <summary>
        /// Frame both bars belong to; on submit it is asked for the bars that move together with
        /// the chosen one.
        /// </summary>
        private FrameBase frame;
        private InputField _barValueInput;
        private float barValuePre;
        /// <summary>
        /// True from a submit until its slide-out ends, which blocks a second submit during the 0.5
        /// s tween.
        /// </summary>
        private bool _submitClosing;
        private GameObject backGround;

        private RefBarPos oriRefBarPos;
        private RefBarPos refBarPos;

        /// <summary>
        /// Every submit dispatches this command type.
        /// </summary>
        private SHCommandType type = SHCommandType.Update_AnyBarList;

        /// <summary>
        /// Stores this panel's GameObject in the shared helper so other code can reach it without
        /// holding a reference.
        /// </summary>
        private void Awake()
        {
            VirtualSunHouseHelper.ModiBarAncillaryObject = this.gameObject;
        }

        /// <summary>
        /// Must run once before the panel is used, since submit and cancel rely on the background
        /// and the input field fetched here. Every Toggle among the children is wired to
        /// DoValueChange, not only the ones under PosGroupObject.
        /// </summary>
        internal void Init()
        {
            backGround = VirtualSunHouseHelper.BackgroundPanel;
            _barValueInput = BarValueObject.GetComponent<InputField>();

            //提交
            _submitButton = SubmitObject.GetComponent<Button>();
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }
            //取消
            _cancelButtom = CancelObject.GetComponent<Button>();

            if (_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }

            var toggleGroup = GetComponentsInChildren<Toggle>();

            foreach (var toggle in toggleGroup)
            {
                toggle.onValueChanged.AddListener(DoValueChange);
            }

            // Moves the panel's x position to half its width plus 10 beyond the right screen edge
            // almost instantly, then deactivates the panel. For example, with a 1920 px screen and
            // a 400 px panel the target is 1920 + 200 + 10 = 2130.
            GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.01f).OnComplete(delegate ()
            {
                gameObject.SetActive(false);
            });
        }

        public void OnSubmitButtonClick()
        {
            // The Return signal can fire while the panel is hidden or already sliding out after a
            // submit, so this guard turns that into a no-op.
            if (!gameObject.activeInHierarchy || _submitClosing)
            {
                return;
            }
            List<AnyBarItem> barList = new List<AnyBarItem>();
            // A null list means there is nothing to move, so the panel stays open and nothing is
            // dispatched.
            var targetBarList = frame.GetMullionBarList(attachBar);
            if (targetBarList == null)
            {
                return;
            }
            targetBarList.ForEach(item =>
            {
                // Each bar in the list gets the same offset applied to its own position, so the
                // bars move together.
                var uiBarItem = new AnyBarItem(item, VirtualSunHouseHelper.GetTargetID(item));
                Vector2d pt1 = Vector2d.zero;
                Vector2d pt2 = Vector2d.zero;
                // The input is in millimetres, so 300 mm becomes 0.3 m. Text that is not a number
                // (an emptied field too) keeps the span the panel opened with, so nothing moves.
                float parsed;
                double value = float.TryParse(_barValueInput.text, out parsed) ? parsed * 0.001f : anyInfoLabel.ValueM;

                if (attachBar.BarType == AnyBarType.Horizental)
                {
                    // The moved bar shifts by the change in span, toward the other bar when the
                    // span shrinks. With a current span of 0.5 m and 300 mm typed, the change is
                    // 0.2 m, so a lower bar at y = 1.0 goes to 1.2, while an upper bar at 1.0
                    // would go to 0.8.
                    if (attachBar == minBar)
                    {
                        value = item.P1M.y + (anyInfoLabel.ValueM - value);
                    }
                    else if (attachBar == maxBar)
                    {
                        value = item.P1M.y - (anyInfoLabel.ValueM - value);
                    }
                    // Both ends share the new y, so the bar stays horizontal and keeps its x
                    // extent. The absolute metre point is converted into the frame's own vector
                    // form.
                    pt1 = attachBar.OwnFrame.TransAbsoluteToVector(new Vector2d(item.P1M.x, value));
                    pt2 = attachBar.OwnFrame.TransAbsoluteToVector(new Vector2d(item.P2M.x, value));
                }
                else if (attachBar.BarType == AnyBarType.Vertical)
                {
                    // The same rule applies along x: when the span shrinks, the left bar moves
                    // right and the right bar moves left.
                    if (attachBar == minBar)
                    {
                        value = item.P1M.x + (anyInfoLabel.ValueM - value);
                    }
                    else if (attachBar == maxBar)
                    {
                        value = item.P1M.x - (anyInfoLabel.ValueM - value);
                    }
                    pt1 = attachBar.OwnFrame.TransAbsoluteToVector(new Vector2d(value, item.P1M.y));
                    pt2 = attachBar.OwnFrame.TransAbsoluteToVector(new Vector2d(value, item.P2M.y));
                }

                // The command receives both the old and the new end vectors of each bar.
                uiBarItem.PreData.P1Vector = item.P1MVector;
                uiBarItem.PreData.P2Vector = item.P2MVector;
                uiBarItem.CurrentData.P1Vector = pt1;
                uiBarItem.CurrentData.P2Vector = pt2;

                barList.Add(uiBarItem);
            });

            var param = new UIAnyBarListParameter();
            param.cmdType = type;
            param.AnyBarList = barList;
            ClickSignal.Dispatch(param);
            // Set after the dispatch and before the slide, so a Return during the 0.5 s tween
            // cannot dispatch the same change again.
            _submitClosing = true;

            // The flag clears only when the slide ends, and the shared background is hidden along
            // with the panel.
            GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.5f).OnComplete(delegate ()
            {
                _submitClosing = false;
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Closes without dispatching anything. An inactive panel is ignored, so a background click
        /// while the panel is hidden starts no tween.
        /// </summary>
        public void OnCancelButtonClick()
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            GetComponent<RectTransform>().DOMoveX(Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10, 0.5f).OnComplete(delegate ()
            {
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// At least one of the two bars must be non-null, because the frame is read from the lower
        /// bar when it exists and otherwise from the upper one. Call this before Refresh, which
        /// reads these fields.
        /// </summary>
        public void SetBar(MullionBar _minBar, MullionBar _maxBar, AnyInfoLabel _anyInfoLabel)
        {
            minBar = _minBar;
            maxBar = _maxBar;
            anyInfoLabel = _anyInfoLabel;

            frame = minBar != null ? minBar.OwnFrame : _maxBar.OwnFrame;
        }

        /// <summary>
        /// Enables only the toggles whose side matches a bar's orientation: Up and Down need a
        /// horizontal bar, Left and Right need a vertical one, and any other name is disabled. Each
        /// enabled toggle is switched on and takes attachBar, so when two qualify, the later child
        /// wins. If none qualifies, attachBar keeps its earlier value.
        /// </summary>
        public void Refresh()
        {
            foreach (Transform item in PosGroupObject.transform)
            {
                var toggle = item.GetComponent<Toggle>();
                if (toggle == null)
                {
                    continue;
                }

                switch (item.name)
                {
                    case "BarUp":
                        if (maxBar != null)
                        {
                            MullionBar bar = maxBar;
                            if (bar != null)
                            {
                                if (bar.BarType == AnyBarType.Horizental)
                                {
                                    toggle.interactable = true;
                                    // Switching a toggle on from off fires onValueChanged, which
                                    // runs DoValueChange and can reassign attachBar from whichever
                                    // toggles are on.
                                    toggle.isOn = true;
                                    attachBar = bar;
                                }
                                else
                                {
                                    toggle.interactable = false;
                                }
                            }
                        }
                        else
                        {
                            toggle.interactable = false;
                        }
                        break;

                    case "BarDown":
                        if (minBar != null)
                        {
                            MullionBar bar = minBar;
                            if (bar != null)
                            {
                                if (bar.BarType == AnyBarType.Horizental)
                                {
                                    toggle.interactable = true;
                                    toggle.isOn = true;
                                    attachBar = bar;
                                }
                                else
                                {
                                    toggle.interactable = false;
                                }
                            }
                        }
                        else
                        {
                            toggle.interactable = false;
                        }
                        break;

                    case "BarLeft":
                        if (minBar != null)
                        {
                            MullionBar bar = minBar;
                            if (bar != null)
                            {
                                if (bar.BarType == AnyBarType.Vertical)
                                {
                                    toggle.interactable = true;
                                    toggle.isOn = true;
                                    attachBar = bar;
                                }
                                else
                                {
                                    toggle.interactable = false;
                                }
                            }
                        }
                        else
                        {
                            toggle.interactable = false;
                        }
                        break;

                    case "BarRight":
                        if (maxBar != null)
                        {
                            MullionBar bar = maxBar;
                            if (bar != null)
                            {
                                if (bar.BarType == AnyBarType.Vertical)
                                {
                                    toggle.interactable = true;
                                    toggle.isOn = true;
                                    attachBar = bar;
                                }
                                else
                                {
                                    toggle.interactable = false;
                                }
                            }
                        }
                        else
                        {
                            toggle.interactable = false;
                        }
                        break;

                    default:
                        toggle.interactable = false;
                        break;
                }
            }

            // The field shows the current span in millimetres and takes focus, ready for typing.
            _barValueInput.text = anyInfoLabel.ValueMM.ToString(VirtualSunHouseHelper.MMAccuracy);
            _barValueInput.ActivateInputField();
        }

        /// <summary>
        /// Ignores the switch-off event of a toggle. On a switch-on event it rescans every toggle
        /// that is on, and the last one in child order sets refBarPos and attachBar. An
        /// unrecognised name sets refBarPos to Null but leaves attachBar unchanged.
        /// </summary>
        public void DoValueChange(bool check)
        {
            if (!check) return;

            foreach (Transform item in PosGroupObject.transform)
            {
                var toggle = item.GetComponent<Toggle>();
                if (toggle == null || !toggle.isOn) continue;

                switch (item.name)
                {
                    case "BarUp":
                        refBarPos = RefBarPos.Up;
                        attachBar = maxBar;
                        break;

                    case "BarDown":
                        refBarPos = RefBarPos.Down;
                        attachBar = minBar;
                        break;

                    case "BarLeft":
                        refBarPos = RefBarPos.Left;
                        attachBar = minBar;
                        break;

                    case "BarRight":
                        refBarPos = RefBarPos.Right;
                        attachBar = maxBar;
                        break;

                    default:
                        refBarPos = RefBarPos.Null;
                        break;
                }
            }
        }
    }
}
