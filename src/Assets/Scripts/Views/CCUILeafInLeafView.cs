/*
 * Drives a dialog for editing one leaf-in-leaf: its opening method, opening side, opening angle
 * and frame join type. Init wires the slider, the buttons and the toggle groups once. SetLeaf,
 * called while the panel is active, stores the leaf and snapshots its four values, and Refresh
 * pushes the leaf's state back into the controls. Each toggle or slider change writes straight
 * into the shared leaf and refreshes the panel. Submit dispatches the snapshot and current values
 * with the leaf's key in VirtualCCHelper.ReleationMap, while Cancel writes the snapshot back into
 * the leaf; both then hide the panel.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using strange.extensions.signal.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Models;
using UnityEngine.Events;
using Assets.Scripts.Common;
using Assets.Scripts.Asynchronous.MainThread;

namespace Assets.Scripts.Views
{
    public class CCUILeafInLeafView : View
    {
        /// <summary>
        /// Raised by OnSubmitButtonClick with the before-and-after values of the edited leaf.
        /// </summary>
        public Signal<UILeafInLeafParameter> ClickSignal = new Signal<UILeafInLeafParameter>();

        public GameObject SelfObject;

        public GameObject AngleTextObject;
        public GameObject AngleValueObject;
        public GameObject OpenGroupObject;

        public GameObject LDDoubleOutRoot;//同侧假对开
        public GameObject DDDoubleInRoot;//内开对开
        public GameObject DDInOutRoot;//内平开

        /// <summary>
        /// Parents whose child toggles are cleared or set per method; the matching Root objects are
        /// the ones shown or hidden and whose toggles Init wires.
        /// </summary>
        public GameObject LDDoubleOutGroup;
        public GameObject DDDoubleInGroup;
        public GameObject DDInOutGroup;

        public GameObject FrameJoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BackGround;

        private Text _angleText;
        private Slider _angleValue;

        private Button _submitButton;
        private Button _cancelButtom;

        /// <summary>
        /// Command tag copied into every submitted parameter; it is never reassigned in this class.
        /// </summary>
        private CommandType type = CommandType.Update_GlassLeafInLeaf;

        /// <summary>
        /// The leaf being edited; the handlers mutate it directly, so edits are live before submit
        /// and have to be undone by cancel.
        /// </summary>
        private LeafInLeaf _leafInLeaf;

        /// <summary>
        /// Snapshot of the leaf's open method, angle, open way and frame join type taken in
        /// SetLeaf; sent as PreData on submit and written back on cancel.
        /// </summary>
        private LeafInLeafUIParameter leafInLeafParameter;

        /// <summary>
        /// 初始化
        /// </summary>
        internal void Init()
        {
            // Text and Slider are fetched once here; the slider and the two buttons are wired only
            // if their components exist.
            _angleText = AngleTextObject.GetComponent<Text>();
            _angleValue = AngleValueObject.GetComponent<Slider>();
            if (_angleValue != null)
            {
                _angleValue.onValueChanged.AddListener(delegate (float value)
                {
                    this.SliderValueChange(value);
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

            // Each loop copies the toggle's GameObject into a local declared inside the loop body,
            // so each closure captures its own object and the handler can tell toggles apart by
            // name. Only toggles on active objects at this point are found, since
            // GetComponentsInChildren skips inactive ones by default.
            Toggle[] openGroupToggles = OpenGroupObject.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < openGroupToggles.Length; i++)
            {
                Toggle item = openGroupToggles[i];
                GameObject gameObject = item.gameObject;
                item.onValueChanged.AddListener(delegate (bool isOn) { DoOpenMethodChange(isOn, gameObject); });
            }

            //同侧假对开(外开，开法group)
            Toggle[] LDDoubleOutToggles = LDDoubleOutRoot.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < LDDoubleOutToggles.Length; i++)
            {
                Toggle item = LDDoubleOutToggles[i];
                GameObject gameObject = item.gameObject;
                item.onValueChanged.AddListener(delegate (bool isOn) { DoOutOpenChange(isOn, gameObject); });
            }

            //双内开(内开，开法group)
            Toggle[] DDDoubleInToggles = DDDoubleInRoot.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < DDDoubleInToggles.Length; i++)
            {
                Toggle item = DDDoubleInToggles[i];
                GameObject gameObject = item.gameObject;
                item.onValueChanged.AddListener(delegate (bool isOn) { DoInOpenChange(isOn, gameObject); });
            }

            //内平开(内开，开法group)
            Toggle[] DDInOutToggles = DDInOutRoot.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < DDInOutToggles.Length; i++)
            {
                Toggle item = DDInOutToggles[i];
                GameObject gameObject = item.gameObject;
                item.onValueChanged.AddListener(delegate (bool isOn) { DoInOutOpenChange(isOn, gameObject); });
            }

            //框连接类型
            Toggle[] FrameTypeToggles = FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>();
            for (int i = 0; i < FrameTypeToggles.Length; i++)
            {
                Toggle item = FrameTypeToggles[i];
                GameObject gameObject = item.gameObject;
                item.onValueChanged.AddListener(delegate (bool isOn) { DoFrameTypeJoin(isOn, gameObject); });
            }
        }

        private void DoFrameTypeJoin(bool isOn, GameObject gameObject)
        {
            // A toggle change also fires for the toggle being switched off; returning on false
            // means only the newly selected toggle applies its value.
            if (!isOn)
                return;
            // Maps toggle names to join types; any other name falls back to Straight45, so a
            // toggle named "Curved" would select Straight45.
            if (gameObject.name == "Straight45")
            {
                _leafInLeaf._frameJoinType = BarJoinType.Straight45;
            }
            else if (gameObject.name == "StraightH")
            {
                _leafInLeaf._frameJoinType = BarJoinType.StraightH;
            }
            else if (gameObject.name == "StraightV")
            {
                _leafInLeaf._frameJoinType = BarJoinType.StraightV;
            }
            else
            {
                _leafInLeaf._frameJoinType = BarJoinType.Straight45;
            }
            // ReCal runs on the leaf after each join type, open way or cancel change, before the
            // controls are refreshed from it.
            _leafInLeaf.ReCal();
            Refresh();
        }

        /// <summary>
        /// 双内开 改变
        /// </summary>
        /// <param name="isOn"></param>
        /// <param name="gameObject"></param>
        private void DoInOpenChange(bool isOn, GameObject gameObject)
        {
            if (!isOn)
                return;
            // Re-enables the slider that DoOpenMethodChange disabled, so the angle can only be
            // dragged after an opening side is chosen.
            _angleValue.enabled = true;
            // A name matching neither option leaves LeafOpenWay unchanged but still recalculates
            // and refreshes.
            if (gameObject.name == "LeftDownOpen")
            {
                _leafInLeaf.LeafOpenWay = LeafOpenWay.InwardLeftDown;
            }
            else if (gameObject.name == "RightDownOpen")
            {
                _leafInLeaf.LeafOpenWay = LeafOpenWay.InwardRightDown;
            }
            _leafInLeaf.ReCal();
            Refresh();
        }

        /// <summary>
        /// 内平开 改变
        /// </summary>
        /// <param name="isOn"></param>
        /// <param name="gameObject"></param>
        private void DoInOutOpenChange(bool isOn, GameObject gameObject)
        {
            if (!isOn)
                return;
            _angleValue.enabled = true;
            if (gameObject.name == "LeftOpen")
            {
                _leafInLeaf.LeafOpenWay = LeafOpenWay.InwardLeft;
            }
            else if (gameObject.name == "RightOpen")
            {
                _leafInLeaf.LeafOpenWay = LeafOpenWay.InwardRight;
            }
            _leafInLeaf.ReCal();
            Refresh();
        }

        /// <summary>
        /// 同侧假对开 改变
        /// </summary>
        /// <param name="isOn"></param>
        /// <param name="gameObject"></param>
        private void DoOutOpenChange(bool isOn, GameObject gameObject)
        {
            if (!isOn)
                return;
            _angleValue.enabled = true;
            // The same toggle names used for DDInOut map here to outward rather than inward ways.
            if (gameObject.name == "LeftOpen")
            {
                _leafInLeaf.LeafOpenWay = LeafOpenWay.OutwardLeft;
            }
            else if (gameObject.name == "RightOpen")
            {
                _leafInLeaf.LeafOpenWay = LeafOpenWay.OutwardRight;
            }
            _leafInLeaf.ReCal();
            Refresh();
        }

        private void SliderValueChange(float value)
        {
            // The slider's float is truncated toward zero, so 37.8 becomes 37; Refresh then writes
            // 37 back into the slider, snapping the handle to the whole degree.
            _leafInLeaf.Angle = (int)value;
            // The rotation is applied directly to the attached object; unlike the toggle handlers,
            // no ReCal runs for an angle change.
            VirtualCCHelper.SetLeafRotation(_leafInLeaf.AttachObject, _leafInLeaf.LeafOpenWay, _leafInLeaf.Angle);
            Refresh();
        }

        /// <summary>
        /// 切换开法
        /// </summary>
        /// <param name="value"></param>
        private void DoOpenMethodChange(bool value, GameObject obj)
        {
            if (!value)
                return;

            // Each branch sets the method, disables the slider until a side is picked, shows only
            // the matching root, and clears that method's side toggles so no side appears
            // selected; LeafOpenWay itself is not reset here.
            if (obj.name== "DDDoubleIn")//内开对开（双边内开）
            {
                _leafInLeaf.LeafInLeafOpenMethod = LeafInLeafOpenMethod.DDDoubleIn;
                _angleValue.enabled = false;

                DDDoubleInRoot.SetActive(true);
                DDInOutRoot.SetActive(false);
                LDDoubleOutRoot.SetActive(false);
                _angleValue.interactable = true;
                //清空已选
                foreach (var m in DDDoubleInGroup.GetComponentsInChildren<Toggle>())
                {
                    // In this group only toggles that are on get cleared; the other two groups set
                    // every toggle to false, which ends in the same state.
                    if (m.isOn)
                        m.isOn = false;
                }
            }
            else if (obj.name == "LDDoubleOut")//同侧假对开（双边外开）
            {
                _leafInLeaf.LeafInLeafOpenMethod = LeafInLeafOpenMethod.LDDoubleOut;
                _angleValue.enabled = false;

                DDDoubleInRoot.SetActive(false);
                DDInOutRoot.SetActive(false);
                LDDoubleOutRoot.SetActive(true);
                _angleValue.interactable = true;
                //清空已选
                foreach (var m in LDDoubleOutGroup.GetComponentsInChildren<Toggle>())
                {
                    m.isOn = false;
                }
            }
            else if (obj.name == "DDInOut")//内平开（一边内开，一边固定）
            {
                _leafInLeaf.LeafInLeafOpenMethod = LeafInLeafOpenMethod.DDInOut;
                _angleValue.enabled = false;

                DDDoubleInRoot.SetActive(false);
                DDInOutRoot.SetActive(true);
                LDDoubleOutRoot.SetActive(false);
                _angleValue.interactable = true;
                //清空已选
                foreach (var m in DDInOutGroup.GetComponentsInChildren<Toggle>())
                {
                    m.isOn = false;
                }
            }

        }

        /// <summary>
        /// 开启方式弹框
        /// </summary>
        private void InitOpenWayPanel()
        {
            // Method first, because turning on the method toggle can run DoOpenMethodChange, which
            // clears the side toggles; InitOpenWay then re-selects the stored side.
            InitOpenMethodPanel();
            InitOpenWay();
        }

        /// <summary>
        /// 初始化开启方式面板
        /// </summary>
        private void InitOpenMethodPanel()
        {
            if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.DDDoubleIn)
            {
                DDDoubleInRoot.SetActive(true);
                DDInOutRoot.SetActive(false);
                LDDoubleOutRoot.SetActive(false);
            }
            else if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.LDDoubleOut)
            {
                DDDoubleInRoot.SetActive(false);
                DDInOutRoot.SetActive(false);
                LDDoubleOutRoot.SetActive(true);
            }
            else if(_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.DDInOut)
            {
                DDDoubleInRoot.SetActive(false);
                DDInOutRoot.SetActive(true);
                LDDoubleOutRoot.SetActive(false);
            }

            // Only the toggle named after the current method is set on; the others are not touched
            // here.
            foreach (var m in OpenGroupObject.GetComponentsInChildren<Toggle>())
            {
                bool changeToggle = false;
                if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.LDDoubleOut)
                    changeToggle = m.gameObject.name == "LDDoubleOut" ? true : false;
                else if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.DDDoubleIn)
                    changeToggle = m.gameObject.name == "DDDoubleIn" ? true : false;
                else if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.DDInOut)
                    changeToggle = m.gameObject.name == "DDInOut" ? true : false;

                if (changeToggle)
                    m.isOn = true;
            }


        }

        /// <summary>
        /// 初始化开启方式弹框
        /// </summary>
        private void InitOpenWay()
        {
            // For the current method, one side toggle in that method's group is set on and the
            // rest off; if the stored way does not belong to the method, for example InwardLeft
            // under LDDoubleOut, no toggle changes.
            if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.LDDoubleOut)
            {
                if (_leafInLeaf.LeafOpenWay == LeafOpenWay.OutwardLeft)
                {
                    foreach (var m in LDDoubleOutGroup.GetComponentsInChildren<Toggle>())
                    {
                        m.isOn = m.gameObject.name == "LeftOpen" ? true : false;
                    }
                }
                else if (_leafInLeaf.LeafOpenWay == LeafOpenWay.OutwardRight)
                {
                    foreach (var m in LDDoubleOutGroup.GetComponentsInChildren<Toggle>())
                    {
                        m.isOn = m.gameObject.name == "RightOpen" ? true : false;
                    }
                }
            }
            else if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.DDInOut)
            {
                if (_leafInLeaf.LeafOpenWay == LeafOpenWay.InwardLeft)
                {
                    foreach (var m in DDInOutGroup.GetComponentsInChildren<Toggle>())
                    {
                        m.isOn = m.gameObject.name == "LeftOpen" ? true : false;
                    }
                }
                if (_leafInLeaf.LeafOpenWay == LeafOpenWay.InwardRight)
                {
                    foreach (var m in DDInOutGroup.GetComponentsInChildren<Toggle>())
                    {
                        m.isOn = m.gameObject.name == "RightOpen" ? true : false;
                    }
                }
            }

            else if (_leafInLeaf.LeafInLeafOpenMethod == LeafInLeafOpenMethod.DDDoubleIn)
            {
                if (_leafInLeaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
                {
                    foreach (var m in DDDoubleInGroup.GetComponentsInChildren<Toggle>())
                    {
                        m.isOn = m.gameObject.name == "LeftDownOpen" ? true : false;
                    }
                }
                if (_leafInLeaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
                {
                    foreach (var m in DDDoubleInGroup.GetComponentsInChildren<Toggle>())
                    {
                        m.isOn = m.gameObject.name == "RightDownOpen" ? true : false;
                    }
                }
            }
        }

        private void InitFrameType()
        {
            // Each known toggle is on only when its name matches the leaf's join type; toggles
            // with any other name are forced off.
            foreach (var m in FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>())
            {
                if (m.gameObject.name == "Straight45")
                {
                    m.isOn = _leafInLeaf._frameJoinType == BarJoinType.Straight45 ? true : false;
                }
                else if (m.gameObject.name == "StraightH")
                {
                    m.isOn = _leafInLeaf._frameJoinType == BarJoinType.StraightH ? true : false;
                }
                else if (m.gameObject.name == "StraightV")
                {
                    m.isOn = _leafInLeaf._frameJoinType == BarJoinType.StraightV ? true : false;
                }
                else
                {
                    m.isOn = false;//默认值
                }
            }
        }

        /// <summary>
        /// Also invoked by the mediator when a return signal arrives, not only by the submit
        /// button.
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // Ignored while the panel is hidden, so a return signal at that time does nothing.
            if (!SelfObject.activeInHierarchy)
                return;

            UILeafInLeafParameter parameter = new UILeafInLeafParameter();
            parameter.type = type;
            parameter.LeafInLeaf = _leafInLeaf;
            // PreData comes from the SetLeaf snapshot, CurrentData from the leaf as edited.
            parameter.PreData._leafInLeafOpenMethod = leafInLeafParameter._leafInLeafOpenMethod;
            parameter.PreData._angle = leafInLeafParameter._angle;
            parameter.PreData._leafOpenWay = leafInLeafParameter._leafOpenWay;
            parameter.PreData._frameJoinType = leafInLeafParameter._frameJoinType;

            parameter.CurrentData._leafInLeafOpenMethod = _leafInLeaf.LeafInLeafOpenMethod;
            parameter.CurrentData._angle = _leafInLeaf.Angle;
            parameter.CurrentData._leafOpenWay = _leafInLeaf.LeafOpenWay;
            parameter.CurrentData._frameJoinType = _leafInLeaf._frameJoinType;

            // Stays -1 if the leaf is not found in ReleationMap; if several entries match, the
            // last one visited wins.
            parameter.TargetID = -1;
            foreach (var kv in VirtualCCHelper.ReleationMap)
            {
                LeafInLeaf pCC = kv.Value as LeafInLeaf;
                if (pCC != null && pCC == _leafInLeaf)
                {
                    parameter.TargetID = kv.Key;
                }
            }

            // Dispatched before hiding, so listeners run while the panel is still active.
            ClickSignal.Dispatch(parameter);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
                return;
            // Restores all four snapshot values, undoing every live edit made through the controls
            // before recalculating.
            _leafInLeaf.LeafInLeafOpenMethod = leafInLeafParameter._leafInLeafOpenMethod;
            _leafInLeaf.Angle = leafInLeafParameter._angle;
            _leafInLeaf.LeafOpenWay = leafInLeafParameter._leafOpenWay;

            _leafInLeaf._frameJoinType = leafInLeafParameter._frameJoinType;

            _leafInLeaf.ReCal();
            Refresh();
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// 设置当前扇
        /// </summary>
        public void SetLeaf(LeafInLeaf leaf)
        {
            // Does nothing while the panel is inactive, so the panel has to be shown before
            // SetLeaf; otherwise the leaf and the snapshot keep their previous values.
            if (!SelfObject.activeInHierarchy)
                return;
            _leafInLeaf = leaf;
            leafInLeafParameter._angle = _leafInLeaf.Angle;
            leafInLeafParameter._leafOpenWay = _leafInLeaf.LeafOpenWay;
            leafInLeafParameter._leafInLeafOpenMethod = _leafInLeaf.LeafInLeafOpenMethod;

            leafInLeafParameter._frameJoinType = _leafInLeaf._frameJoinType;
        }

        public void Refresh()
        {
            // Leaves the controls untouched until a leaf has been set.
            if (_leafInLeaf == null)
                return;
            _angleText.text = _leafInLeaf.Angle.ToString();
            // Assigning the slider value can raise onValueChanged and re-enter SliderValueChange
            // with the same whole-number angle.
            _angleValue.value = _leafInLeaf.Angle;
            InitOpenWayPanel();

            InitFrameType();
        }
    }
}
