/*
 * Dialog that edits one double-leaf opening: the slider sets the opening angle, two toggle groups
 * choose the open method and the frame join type, and a third toggle group chooses the
 * DoorTORMENEX kind, with a millimetre field shown only for Zym. Init wires every listener once.
 * SetDoubleLeaf stores the target leaf and snapshots its settings, and Refresh then pushes the
 * leaf's state into the widgets. The widget handlers write straight into the leaf, so edits take
 * effect at once. Submit sends the snapshot and the current values through ClickSignal, Cancel
 * writes the snapshot back into the leaf, and both hide the panel and its background.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCUIDoubleLeafView : View
    {
        public GameObject SelfObject;

        public GameObject AngleTextObject;

        public GameObject AngleValueObject;

        public GameObject OpenGroupObject;

        public GameObject FrameJoinTypeGroupObject;

        public GameObject SubmitObject;

        public GameObject CancelObject;

        public GameObject BackGround;

        /// <summary>
        /// Copied into every submitted parameter so the receiver knows which command to run.
        /// </summary>
        public CommandType type = CommandType.Update_DoubleLeaf;

        /// <summary>
        /// Dispatched once per accepted submit, carrying the before and after values plus the
        /// leaf's map key.
        /// </summary>
        public Signal<UIDoubleLeafParameter> ClickSignal = new Signal<UIDoubleLeafParameter>();

        private Text _angleText;

        private Slider _angleValue;

        private Button _submitButton;

        private Button _cancelButtom;

        /// <summary>
        /// Set only by SetDoubleLeaf; the slider, open-method and frame-type handlers dereference
        /// it without a null check, so SetDoubleLeaf must run before the user can touch the panel.
        /// </summary>
        private DoubleLeaf _doubleLeaf;

        /// <summary>
        /// Snapshot of the leaf taken in SetDoubleLeaf: it becomes PreData on submit and is
        /// restored into the leaf on cancel.
        /// </summary>
        private DoubleLeafUIParameter doubleLeafParameter;

        // 肯德基门
        private Transform transformDoorTORMENEX;
        /// <summary>
        /// Shown only while the DoorTORMENEX kind is Zym; it holds the input field for the Zym
        /// millimetre value.
        /// </summary>
        private Transform transformDoorTORMENEX_DZY;
        private InputField inputFieldDoorTORMENEX_DZY;

        internal void Init()
        {
            // These lookups depend on child names under SelfObject, so renaming objects in the
            // hierarchy breaks them.
            transformDoorTORMENEX = SelfObject.transform.Find("Group/DoorTORMENEX");
            transformDoorTORMENEX_DZY = SelfObject.transform.Find("Group/DoorTORMENEX_DZY");
            inputFieldDoorTORMENEX_DZY = SelfObject.transform.Find("Group/DoorTORMENEX_DZY/InputField").GetComponent<InputField>();

            _angleText = AngleTextObject.GetComponent<Text>();
            _angleValue = AngleValueObject.GetComponent<Slider>();
            if (_angleValue != null)
            {
                // Only the model's angle changes here; the leaf rotation is recomputed later by
                // UpdateRotation, not on every slider move.
                _angleValue.onValueChanged.AddListener((float value) =>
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
            // Each lambda captures its own toggle t, because a C# foreach variable is fresh on
            // each iteration, so the handler receives the toggle that fired.
            foreach (Toggle t in OpenGroupObject.GetComponentsInChildren<Toggle>())
            {
                t.onValueChanged.AddListener((bool isOn) =>
                {
                    DoOpenMethodChange(isOn, t.gameObject);
                });
            }
            foreach (Toggle t in FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>())
            {
                t.onValueChanged.AddListener((bool isOn) =>
                {
                    DoFrameTypeJoin(isOn, t.gameObject);
                });
            }
            // UniRx subscriptions on the door-kind toggles: off events are ignored, and so are
            // events that arrive before a leaf is set.
            SelfObject.transform.Find("Group/DoorTORMENEX/Group").GetComponentsInChildren<Toggle>().ToList().ForEach(item =>
            {
                var targetItem = item;
                targetItem.OnValueChangedAsObservable().Subscribe(isOn =>
                {
                    if (!isOn) return;
                    if (_doubleLeaf == null) return;

                    var name = targetItem.gameObject.name;
                    // Selecting Zym shows the value field and fills it from the leaf; every other
                    // kind hides it.
                    if (name == "Door_Zym")
                    {
                        transformDoorTORMENEX_DZY.gameObject.SetActive(true);
                        inputFieldDoorTORMENEX_DZY.text = _doubleLeaf.DoorTORMENEX_ZymValueMM.ToString();
                    }
                    else
                        transformDoorTORMENEX_DZY.gameObject.SetActive(false);

                    // The toggle named Door_Hlm maps to Hls; any unrecognised toggle name sets
                    // None.
                    if (name == "Door_Swm") _doubleLeaf.DoorTORMENEX = DoorTORMENEXEnum.Swm;
                    else if (name == "Door_Zym") _doubleLeaf.DoorTORMENEX = DoorTORMENEXEnum.Zym;
                    else if (name == "Door_Hlm") _doubleLeaf.DoorTORMENEX = DoorTORMENEXEnum.Hls;
                    else
                    {
                        _doubleLeaf.DoorTORMENEX = DoorTORMENEXEnum.None;
                    }

                });
            });

            // Re-parses the field on every change. Text that is not a float, for example an empty
            // field or "12a", makes float.Parse throw; the error is logged and the previous value
            // is kept.
            SelfObject.transform.Find("Group/DoorTORMENEX_DZY/InputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {
                try
                {
                    if (_doubleLeaf != null)
                    {
                        _doubleLeaf.DoorTORMENEX_ZymValueMM = float.Parse(inputFieldDoorTORMENEX_DZY.text);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("肯德基门 赋值异常=" + e.Message);
                }

            });
            // Hidden until a Zym selection or Refresh shows it.
            transformDoorTORMENEX_DZY.gameObject.SetActive(false);

        }
        /// <summary>
        /// 执行类型切换
        /// </summary>
        /// <param name="isOn"></param>
        /// <param name="gameObject"></param>
        private void DoFrameTypeJoin(bool isOn, GameObject gameObject)
        {
            // When one toggle in the group switches on, the one switching off also fires; only the
            // on event is acted on.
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
                // Any unrecognised toggle name falls back to Straight45.
                _doubleLeaf.BarJoinType = BarJoinType.Straight45;
            }
        }

        private void SliderValueChange(float value)
        {
            // The cast truncates toward zero, so a slider value of 44.9 stores 44.
            _doubleLeaf._angle = (int)value;
        }

        /// <summary>
        /// Both leaves get the same angle, but each uses its own open way from the model.
        /// </summary>
        private void UpdateRotation()
        {
            VirtualCCHelper.SetLeafRotation(_doubleLeaf._leftLeaf.AttachObject, _doubleLeaf.GetLeftLeafOpenWay(), _doubleLeaf._angle);
            VirtualCCHelper.SetLeafRotation(_doubleLeaf._rightLeaf.AttachObject, _doubleLeaf.GetRightLeafOpenWay(), _doubleLeaf._angle);
        }

        private void DoOpenMethodChange(bool value, GameObject obj)
        {
            if (value == false)
            {
                return;
            }
            // Re-reads the toggle itself in addition to the value passed in, so the change is
            // applied only while the toggle is still on.
            Toggle toggle = obj.GetComponent<Toggle>();
            if (!toggle.isOn)
            {
                return;
            }

            if (obj.name == "In")
            {
                _doubleLeaf._OpenMethod = LeafOpenMethod.In;
                this._angleValue.interactable = true;
            }
            else if (obj.name == "Out")
            {
                _doubleLeaf._OpenMethod = LeafOpenMethod.Out;
                this._angleValue.interactable = true;
            }
            else if (obj.name == "Fixed")
            {
                // Fixed forces the angle to 0 in the label, the model and the slider, then locks
                // the slider. In and Out unlock it but leave the angle as it is.
                _doubleLeaf._OpenMethod = LeafOpenMethod.Fixed;
                this._angleText.text = "0";
                _doubleLeaf._angle = 0;
                this._angleValue.value = 0;
                this._angleValue.interactable = false;
            }
        }

        private void InitOpenWayPanel()
        {
            InitOpenMethodPanel();
        }

        private void InitOpenMethodPanel()
        {
            //1、先执行动画
            UpdateRotation();
            // The rotation is applied first from the model's current values, because turning a
            // toggle on below fires DoOpenMethodChange, which for Fixed zeroes the angle. An
            // unrecognised open method selects the Fixed toggle.
            foreach (Toggle t in OpenGroupObject.GetComponentsInChildren<Toggle>())
            {
                var setOn = false;
                if (_doubleLeaf._OpenMethod == LeafOpenMethod.In)
                {
                    if (t.gameObject.name == "In")
                    {
                        setOn = true;
                    }
                }
                else if (_doubleLeaf._OpenMethod == LeafOpenMethod.Out)
                {
                    if (t.gameObject.name == "Out")
                    {
                        setOn = true;
                    }
                }
                else if (_doubleLeaf._OpenMethod == LeafOpenMethod.Fixed)
                {
                    if (t.gameObject.name == "Fixed")
                    {
                        setOn = true;
                    }
                }
                else
                {
                    if (t.gameObject.name == "Fixed")
                    {
                        setOn = true;
                    }
                }

                // Toggles are only switched on here, never off.
                if (setOn)
                {
                    t.isOn = true;
                }
            }
        }

        private void InitFrameType()
        {
            // Each toggle is set to exactly whether it matches the model, and toggles with
            // unrecognised names are switched off; the one switched on fires DoFrameTypeJoin,
            // which writes the same join type back.
            foreach (Toggle t in FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>())
            {
                if (t.gameObject.name == "Straight45")
                {
                    t.isOn = _doubleLeaf.BarJoinType == BarJoinType.Straight45 ? true : false;
                }
                else if (t.gameObject.name == "StraightH")
                {
                    t.isOn = _doubleLeaf.BarJoinType == BarJoinType.StraightH ? true : false;
                }
                else if (t.gameObject.name == "StraightV")
                {
                    t.isOn = _doubleLeaf.BarJoinType == BarJoinType.StraightV ? true : false;
                }
                else
                {
                    t.isOn = false;
                }
            }
        }

        public void OnSubmitButtonClick()
        {
            // A call while the panel is hidden does nothing, so a trigger from outside cannot
            // dispatch a second time.
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            UIDoubleLeafParameter param = new UIDoubleLeafParameter();
            param.type = type;
            param.DoubleLeaf = _doubleLeaf;

            // PreData comes from the snapshot taken at selection, and CurrentData from the live
            // model, which the handlers have already changed.
            param.PreData._angle = doubleLeafParameter._angle;
            param.PreData._leafOpenMethod = doubleLeafParameter._leafOpenMethod;
            param.PreData._frameJoinType = doubleLeafParameter._frameJoinType;
            param.PreData._doorTORMENEX = doubleLeafParameter._doorTORMENEX;
            param.PreData._doorTORMENEX_ZymValue = doubleLeafParameter._doorTORMENEX_ZymValue;

            param.CurrentData._angle = _doubleLeaf._angle;
            param.CurrentData._leafOpenMethod = _doubleLeaf._OpenMethod;
            param.CurrentData._frameJoinType = _doubleLeaf.BarJoinType;
            param.CurrentData._doorTORMENEX = _doubleLeaf.DoorTORMENEX;
            param.CurrentData._doorTORMENEX_ZymValue = _doubleLeaf.DoorTORMENEX_ZymValueMM;

            // Found by reference equality against the map values; it stays -1 if the leaf is
            // absent, and if several keys hold the same leaf, the last one enumerated wins.
            param.TargetID = -1;
            foreach (KeyValuePair<int, CCBase> c in VirtualCCHelper.ReleationMap)
            {
                DoubleLeaf leaf = c.Value as DoubleLeaf;
                if (leaf != null && leaf == this._doubleLeaf)
                {
                    param.TargetID = c.Key;
                }
            }
            // The signal is dispatched before the panel hides, so listeners run while it is still
            // active.
            ClickSignal.Dispatch(param);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            // All five edited fields go back to the snapshot values, undoing every live edit made
            // since SetDoubleLeaf.
            this._doubleLeaf._angle = doubleLeafParameter._angle;
            this._doubleLeaf._OpenMethod = doubleLeafParameter._leafOpenMethod;
            this._doubleLeaf.BarJoinType = doubleLeafParameter._frameJoinType;
            this._doubleLeaf.DoorTORMENEX = doubleLeafParameter._doorTORMENEX;
            this._doubleLeaf.DoorTORMENEX_ZymValueMM = doubleLeafParameter._doorTORMENEX_ZymValue;
            BackGround.SetActive(false);
            SelfObject.SetActive(false);

        }

        public void SetDoubleLeaf(DoubleLeaf leaf)
        {
            // The snapshot is taken here, so Cancel reverts to the state at the moment of
            // selection, not at the last Refresh.
            this._doubleLeaf = leaf;

            doubleLeafParameter._angle = this._doubleLeaf._angle;
            doubleLeafParameter._leafOpenMethod = this._doubleLeaf._OpenMethod;
            doubleLeafParameter._frameJoinType = this._doubleLeaf.BarJoinType;
            doubleLeafParameter._doorTORMENEX = this._doubleLeaf.DoorTORMENEX;
            doubleLeafParameter._doorTORMENEX_ZymValue = this._doubleLeaf.DoorTORMENEX_ZymValueMM;
        }
        public void Refresh()
        {
            if (_doubleLeaf == null)
            {
                return;
            }
            // The type name is compared without regard to case; the DoubleScreenLeaf type hides
            // the whole door-kind section.
            if (_doubleLeaf.TypeName.ToLower() == "DoubleScreenLeaf".ToLower())
            {
                this.transformDoorTORMENEX.gameObject.SetActive(false);
                this.transformDoorTORMENEX_DZY.gameObject.SetActive(false);
            }
            else
            {
                this.transformDoorTORMENEX.gameObject.SetActive(true);
                if (_doubleLeaf.DoorTORMENEX == DoorTORMENEXEnum.Zym)
                {
                    this.transformDoorTORMENEX_DZY.gameObject.SetActive(true);
                }
                else
                {
                    this.transformDoorTORMENEX_DZY.gameObject.SetActive(false);
                }
            }
            // Setting the slider fires SliderValueChange, which writes the same whole-number angle
            // back into the model.
            this._angleText.text = this._doubleLeaf._angle.ToString();
            this._angleValue.value = this._doubleLeaf._angle;
            // Door toggles come first, then the open method, which may zero the angle for Fixed,
            // then the frame type.
            SetTORMENEXType();
            this.InitOpenWayPanel();
            this.InitFrameType();
        }

        /// <summary>
        /// None switches every door toggle off; otherwise only the matching toggle is switched on.
        /// </summary>
        private void SetTORMENEXType()
        {
            if (_doubleLeaf.DoorTORMENEX == DoorTORMENEXEnum.None)
            {
                // This turns every door toggle off without calling the Zym branch, so the value
                // field keeps whatever visibility it had before.
                foreach (Toggle item in SelfObject.transform.Find("Group/DoorTORMENEX/Group").GetComponentsInChildren<Toggle>())
                {
                    item.isOn = false;
                }
            }
            if (_doubleLeaf.DoorTORMENEX == DoorTORMENEXEnum.Zym)
            {
                // Turning the toggle on also fires the subscription in Init, which sets the model
                // kind and refills the field. Setting the text then fires the parse subscription,
                // which writes the value back into the model.
                SelfObject.transform.Find("Group/DoorTORMENEX/Group/Door_Zym").GetComponent<Toggle>().isOn = true;
                transformDoorTORMENEX_DZY.gameObject.SetActive(true);
                inputFieldDoorTORMENEX_DZY.text = _doubleLeaf.DoorTORMENEX_ZymValueMM.ToString();
            }

            if (_doubleLeaf.DoorTORMENEX == DoorTORMENEXEnum.Swm)
            {
                SelfObject.transform.Find("Group/DoorTORMENEX/Group/Door_Swm").GetComponent<Toggle>().isOn = true;
            }

            if (_doubleLeaf.DoorTORMENEX == DoorTORMENEXEnum.Hls)
            {
                SelfObject.transform.Find("Group/DoorTORMENEX/Group/Door_Hlm").GetComponent<Toggle>().isOn = true;
            }

        }

    }
}
