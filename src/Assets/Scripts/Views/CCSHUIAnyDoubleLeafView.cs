/*
 * Edits a double leaf (a left and a right leaf that share one angle) in a side panel. Init wires
 * the slider, the join-type toggles and the submit and cancel buttons, then moves the panel off
 * screen and hides it. SetDoubleLeaf must run before the panel is shown, because it binds the
 * model and snapshots its angle, opening method and join type. Each edit writes straight into the
 * shared _doubleLeaf and refreshes the panel, so the model changes live. Submit dispatches the
 * snapshot and the live values together through ClickSignal, and cancel writes the snapshot back;
 * both then slide the panel out and hide it along with the background.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using DG.Tweening;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Assets.Scripts.Views
{
    public class CCSHUIAnyDoubleLeafView : View
    {
        public GameObject AngleTextObject;
        public GameObject AngleValueObject;
        public GameObject FrameJoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public Image InImage;
        public Image OutImage;
        /// <summary>
        /// Shared backdrop panel taken from VirtualSunHouseHelper in Init; submit and cancel hide
        /// it together with this panel.
        /// </summary>
        GameObject backGround;

        Text _angleText;
        Slider _angleValue;

        Button _submitButton;
        Button _cancelButtom;

        /// <summary>
        /// Model being edited, set by SetDoubleLeaf; every handler writes into it directly, so
        /// changes show before any command is sent.
        /// </summary>
        AnyDoubleLeaf _doubleLeaf;

        /// <summary>
        /// Command type stamped on every parameter this panel dispatches.
        /// </summary>
        SHCommandType type = SHCommandType.Update_AnyDoubleLeaf;
        public Signal<UIAnyDoubleLeafParameter> ClickSignal = new Signal<UIAnyDoubleLeafParameter>();

        /// <summary>
        /// Values captured by SetDoubleLeaf when editing starts; submit sends them as the before
        /// state and cancel restores them.
        /// </summary>
        DoubleLeafUIParameter doubleLeafParameter;

        /// <summary>
        /// True from a submit or cancel until the slide-out completes; further clicks are ignored.
        /// </summary>
        bool _closing;

        private void Awake()
        {
            // Publishes the panel's GameObject through the helper as soon as it is created, which
            // is before Init hides it.
            VirtualSunHouseHelper.ModiDoubleLeafObject = this.gameObject;
        }

        internal void Init()
        {
            backGround = VirtualSunHouseHelper.BackgroundPanel;

            _angleText = AngleTextObject.GetComponent<Text>();
            _angleValue = AngleValueObject.GetComponent<Slider>();

            if (_angleValue != null)
            {
                // Fires on user drags and also when Refresh writes the slider value; Unity raises
                // onValueChanged only when the value actually changes, so the write-back in
                // Refresh settles after one nested pass.
                _angleValue.onValueChanged.AddListener((value) =>
                {
                    SliderValueChange(value);
                });
            }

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

            // Each toggle gets its own listener; toggle is the foreach variable, which C# captures
            // fresh per iteration, so each closure passes its own GameObject.
            Toggle[] toggleArray = FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>();

            foreach (Toggle toggle in toggleArray)
            {
                toggle.onValueChanged.AddListener((isOn) =>
                {
                    DoFrameTypeJoin(isOn, toggle.gameObject);
                });
            }

            // Off-screen X for the panel is screen width plus half the panel's sizeDelta width
            // plus a 10 px margin, e.g. 1920 + 400 * 0.5 + 10 = 2130; with a centred pivot the
            // left edge ends 10 px past the right screen edge. The 0.01 s tween places it there
            // almost at once, then deactivates it.
            float targetX = Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10;
            GetComponent<RectTransform>().DOMoveX(targetX, 0.01f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        private void DoFrameTypeJoin(bool isOn, GameObject gameObject)
        {
            // Turning one option on can switch another off, and both raise events; only the toggle
            // being turned on is acted on.
            if (!isOn)
            {
                return;
            }

            if (gameObject.name == "Straight45")
            {
                _doubleLeaf.BarJoinType = BarJoinType.Straight45;
            }
            else if (gameObject.name == "StraightH")
            {
                _doubleLeaf.BarJoinType = BarJoinType.StraightH;
            }
            else if (gameObject.name == "StraightV")
            {
                _doubleLeaf.BarJoinType = BarJoinType.StraightV;
            }
            else
            {
                // A toggle whose name matches none of the three falls back to Straight45.
                _doubleLeaf.BarJoinType = BarJoinType.Straight45;
            }

            //重新计算模型
            _doubleLeaf.ReCal();

            // ReCal rebuilds the model from the new join type before Refresh reads it back;
            // Refresh's InitFrameType then sets the toggles to match, which raises events only for
            // toggles whose state differs.
            Refresh();
        }

        void SliderValueChange(float value)
        {
            // The cast truncates, e.g. 37.8 becomes 37; Refresh then writes 37 back to the slider,
            // which raises onValueChanged once more with 37 and stops there.
            _doubleLeaf.Angle = (int)(value);

            // An angle change only rotates the two leaves; unlike join type and opening method
            // changes, no ReCal runs.
            UpdateRotation();
            Refresh();
        }
        /// <summary>
        /// 通过调整开启方向修改轴心
        /// </summary>
        /// <param name="directionValue">0--内开    1--外开</param>
        public void DoOpenMethodChange(int directionValue)
        {
            // Re-enables the slider; directionValue 0 selects inward opening and any other value,
            // such as 1, selects outward.
            _angleValue.interactable = true;
            if (directionValue == 0)
            {
                //内开                
                _doubleLeaf.OpenMethod = LeafOpenMethod.In;
            }
            else
            {
                _doubleLeaf.OpenMethod = LeafOpenMethod.Out;
            }

            //重新计算模型
            UpdateRotation();
            // Rotation is applied with the new OpenMethod first, then ReCal rebuilds the model and
            // Refresh repaints the In/Out buttons.
            _doubleLeaf.ReCal();

            Refresh();
        }

        void RefrenceOpenMethodPanel()
        {
            // Rotation is reapplied on every refresh so the leaves follow the current angle and
            // method; both buttons are then reset to white and only the active one is tinted, with
            // any method other than In highlighting Out.
            UpdateRotation();
            ResetInOutImage();
            if (_doubleLeaf.OpenMethod == LeafOpenMethod.In)
            {
                InImage.color = new Color(1, 0.5f, 0.3f, 1);
                
            }
            else
            {
                OutImage.color = new Color(1, 0.5f, 0.3f, 1);
            }
        }

        void ResetInOutImage()
        {
            InImage.color = new Color(1, 1, 1, 1);
            OutImage.color = new Color(1, 1, 1, 1);
        }

        void InitFrameType()
        {
            Toggle[] toggleArray = FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>();

            foreach (Toggle toggle in toggleArray)
            {
                if (toggle.gameObject.name == "Straight45")
                {
                    // Each named toggle is on exactly when its join type matches the model; any
                    // other toggle is turned off.
                    toggle.isOn = _doubleLeaf.BarJoinType == BarJoinType.Straight45 ? true : false;
                }
                else if (toggle.gameObject.name == "StraightH")
                {
                    toggle.isOn = _doubleLeaf.BarJoinType == BarJoinType.StraightH ? true : false;
                }
                else if (toggle.gameObject.name == "StraightV")
                {
                    toggle.isOn = _doubleLeaf.BarJoinType == BarJoinType.StraightV ? true : false;
                }
                else
                {
                    toggle.isOn = false;
                }
            }
        }

        private void UpdateRotation()
        {
            // Both leaves get the same Angle but each keeps its own LeafOpenWay, so their
            // rotations can differ.
            VirtualSunHouseHelper.SetLeafRotation(_doubleLeaf.LeftLeaf.AttachObject, _doubleLeaf.LeftLeaf.LeafOpenWay, _doubleLeaf.Angle);
            VirtualSunHouseHelper.SetLeafRotation(_doubleLeaf.RightLeaf.AttachObject, _doubleLeaf.RightLeaf.LeafOpenWay, _doubleLeaf.Angle);
        }
        //--------------------------------------------------------------------------
        //--------------------------   事件处理   -----------------------------------
        //--------------------------------------------------------------------------

        public void OnSubmitButtonClick()
        {
            // While the panel is hidden the call does nothing, so callers can invoke it without
            // checking whether this panel is open.
            if (!gameObject.activeInHierarchy || _closing)
            {
                return;
            }
            _closing = true;

            UIAnyDoubleLeafParameter parameter = new UIAnyDoubleLeafParameter();
            parameter.cmdType = type;
            // The parameter holds a reference to the live model.
            parameter.DoubleLeaf = _doubleLeaf;

            // Pre values come from the SetDoubleLeaf snapshot and Current values from the edited
            // model, so a receiver has both states of one edit.
            parameter.PreData.angle = doubleLeafParameter._angle;
            parameter.PreData.leafOpenMethod = doubleLeafParameter._leafOpenMethod;
            parameter.PreData.frameJoinType = doubleLeafParameter._frameJoinType;

            parameter.CurrentData.angle = _doubleLeaf.Angle;
            parameter.CurrentData.leafOpenMethod = _doubleLeaf.OpenMethod;
            parameter.CurrentData.frameJoinType = _doubleLeaf.BarJoinType;
            parameter.TargetID = VirtualSunHouseHelper.GetTargetID(_doubleLeaf);

            // Dispatch runs before the close tween starts, so listeners run while the panel is
            // still active.
            ClickSignal.Dispatch(parameter);

            //执行关闭
            float targetX = Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10;

            // 0.5 s slide to the off-screen X; the backdrop and the panel are deactivated only
            // when the tween completes.
            GetComponent<RectTransform>().DOMoveX(targetX, 0.5f).OnComplete(() =>
            {
                _closing = false;
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }
        public void OnCancelButtonClick()
        {
            if (!gameObject.activeInHierarchy || _closing)
            {
                return;
            }
            _closing = true;

            //恢复以前值
            _doubleLeaf.Angle = doubleLeafParameter._angle;
            // Restores the snapshot field by field.
            _doubleLeaf.OpenMethod = doubleLeafParameter._leafOpenMethod;
            _doubleLeaf.BarJoinType = doubleLeafParameter._frameJoinType;
            // ReCal rebuilds the model from the restored values; Refresh then writes the restored
            // angle to the slider, and when that differs from the shown value SliderValueChange
            // rotates the leaves back.
            _doubleLeaf.ReCal();

            Refresh();

            //执行关闭
            float targetX = Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10;

            GetComponent<RectTransform>().DOMoveX(targetX, 0.5f).OnComplete(() =>
            {
                _closing = false;
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        /// <summary>
        /// Must be called before the panel opens; a later call replaces both the model and the
        /// snapshot.
        /// </summary>
        public void SetDoubleLeaf(AnyDoubleLeaf leaf)
        {
            _doubleLeaf = leaf;
            doubleLeafParameter._angle = _doubleLeaf.Angle;
            doubleLeafParameter._leafOpenMethod = _doubleLeaf.OpenMethod;
            doubleLeafParameter._frameJoinType = _doubleLeaf.BarJoinType;
        }

        public void Refresh()
        {
            // Returns early until SetDoubleLeaf has bound a model.
            if (_doubleLeaf == null)
            {
                return;
            }

            _angleText.text = _doubleLeaf.Angle.ToString();
            // Writing the slider re-enters SliderValueChange when the value differs.
            _angleValue.value = _doubleLeaf.Angle;

            RefrenceOpenMethodPanel();
            InitFrameType();
        }
    }
}
