/*
 * Binds one Leaf to an editing panel and keeps the two in step. Init finds the child controls and
 * adds listeners to the angle slider, the submit and cancel buttons, the open-method toggles, the
 * inward and outward direction toggles, the join-type toggles and the door-type toggles and input.
 * SetLeaf stores the leaf and takes a snapshot of its values in leafParameter, and Refresh then
 * copies the leaf's state into the controls. Control callbacks write straight into the shared
 * _leaf. Submit sends ClickSignal with the snapshot as PreData and the live values as CurrentData;
 * cancel writes the snapshot back. Both hide the panel.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCUILeafView : strange.extensions.mediation.impl.View
    {
        #region 监听血源
        /// <summary>
        /// Dispatched once per submit with the command type, the leaf, its values before and after
        /// editing, and its key in the relation map.
        /// </summary>
        public strange.extensions.signal.impl.Signal<UIGlassLeafParameter> ClickSignal = new strange.extensions.signal.impl.Signal<UIGlassLeafParameter>();
        #endregion

        #region 视图组件
        public GameObject SelfObject;
        public GameObject AngleTextObject;
        public GameObject AngleValueObject ; 
        public GameObject OpenGroupObject; 
        public GameObject InOpenObject; 
        public GameObject OutOpenObject;
        public GameObject InOpenGroupObject;
        public GameObject OutOpenGroupObject;
        public GameObject FrameJoinTypeGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BackGround;
        #endregion

        #region 私有字段
        private Text _angleText;
        private Slider _angleValue;

        private Button _submitButton;
        private Button _cancelButtom;

        /// <summary>
        /// The leaf being edited, set by SetLeaf. Most callbacks read and write it without a null
        /// check, so a leaf must be bound before the user touches the controls.
        /// </summary>
        private Leaf _leaf;

        /// <summary>
        /// Open method (In, Out or Fixed) decides which direction panel is shown.
        /// InitOpenMethodValue derives it from the leaf's LeafOpenWay, and the open-method toggles
        /// also set it.
        /// </summary>
        private LeafOpenMethod _leafOpenMethod;

        /// <summary>
        /// Command type copied into every submitted parameter; nothing here changes it.
        /// </summary>
        private CommandType type = CommandType.Update_GlassLeaf;

        /// <summary>
        /// Snapshot of angle, open way, join type, door type and door value, taken at the last
        /// SetLeaf call. Submit sends it as PreData and cancel restores the leaf from it.
        /// </summary>
        private LeafUIParameter leafParameter;

        //门
        private Transform transformDoorTORMENEX;
        /// <summary>
        /// Door value section, found by path in Init; it is shown only while the door type is Zym.
        /// </summary>
        private Transform transformDoorTORMENEX_DZY;
        private InputField inputFieldDoorTORMENEX_DZY;
        #endregion

        #region 公共方法
        /// <summary>
        /// 初始化
        /// </summary>
        internal void Init()
        {
            // The three lookups by path assume this child layout under SelfObject. If a path is
            // missing, Find returns null and the GetComponent call on the third line throws.
            transformDoorTORMENEX = SelfObject.transform.Find("Group/DoorTORMENEX");
            transformDoorTORMENEX_DZY = SelfObject.transform.Find("Group/DoorTORMENEX_DZY");
            inputFieldDoorTORMENEX_DZY = SelfObject.transform.Find("Group/DoorTORMENEX_DZY/InputField").GetComponent<InputField>();

            _angleText = AngleTextObject.GetComponent<Text>();
            _angleValue = AngleValueObject.GetComponent<Slider>();
            if(_angleValue!=null)
            {
                // Each slider move goes to SliderValueChange, which writes the angle, rotates the
                // model and refreshes the panel.
                _angleValue.onValueChanged.AddListener(value =>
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

            Toggle[] openGroup = OpenGroupObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
            foreach (Toggle item in openGroup)
            {
                // The lambda captures the loop's own item, so each toggle reports its own
                // GameObject; the handlers choose a value by that object's name.
                item.onValueChanged.AddListener(isOn =>
                    {
                        DoOpenMethodChange(isOn, item.gameObject);
                    });
            }


            Toggle[] inOpenGroup = InOpenObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
            foreach (Toggle item in inOpenGroup)
            {
                item.onValueChanged.AddListener(isOn =>
                {
                    DoInOpenChange(isOn, item.gameObject);
                });
            }

            Toggle[] outOpenGroup = OutOpenObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
            foreach (Toggle item in outOpenGroup)
            {
                item.onValueChanged.AddListener(isOn =>
                {
                    DoOutOpenChange(isOn, item.gameObject);
                });
            }

            Toggle[] frameTypeGroup = FrameJoinTypeGroupObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
            foreach (Toggle item in frameTypeGroup)
            {
                item.onValueChanged.AddListener(isOn =>
                {
                    DoFrameTypeJoin(isOn, item.gameObject);
                });
            }

            //门类型设置
            SelfObject.transform.Find("Group/DoorTORMENEX/Group").GetComponentsInChildren<UnityEngine.UI.Toggle>().ToList().ForEach((item) =>
            {
                Toggle targetItem = item;
                targetItem.OnValueChangedAsObservable().Subscribe((isOn) =>
                {
                    if (!isOn || _leaf == null)
                    {
                        return;
                    }
                    
                    string ObjectName = targetItem.gameObject.name;
                    Debug.Log("ObjectName=" + ObjectName);

                    // Choosing Door_Zym shows the value input and fills it with the leaf's current
                    // value. Any other door hides the input.
                    if (ObjectName == "Door_Zym")
                    {
                        transformDoorTORMENEX_DZY.gameObject.SetActive(true);
                        inputFieldDoorTORMENEX_DZY.text = _leaf.DoorTORMENEX_ZymValueMM.ToString();
                    }
                    else
                    {
                        transformDoorTORMENEX_DZY.gameObject.SetActive(false);
                    }

                    if (ObjectName == "Door_Swm")
                    {
                        _leaf.DoorTORMENEX = DoorTORMENEXEnum.Swm;
                    }
                    else if (ObjectName == "Door_Zym")
                    {
                        _leaf.DoorTORMENEX = DoorTORMENEXEnum.Zym;
                    }
                    else if (ObjectName == "Door_Hlm")
                    {
                        // The toggle named Door_Hlm maps to the Hls enum member, and any unknown
                        // name clears the door type to None.
                        _leaf.DoorTORMENEX = DoorTORMENEXEnum.Hls;
                    }
                    else
                    {
                        _leaf.DoorTORMENEX = DoorTORMENEXEnum.None;
                    }
                });
            });

            //主樘看线深度
            SelfObject.transform.Find("Group/DoorTORMENEX_DZY/InputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe((value) =>
            {
                try
                {
                    if (_leaf != null)
                    {
                        _leaf.DoorTORMENEX_ZymValueMM = float.Parse(value);
                    }
                }
                catch(Exception exp)
                {
                    Debug.LogError("门类型 赋值异常=" + exp.Message);
                }
            });

            // The value section starts hidden; the Door_Zym toggle or Refresh shows it again.
            transformDoorTORMENEX_DZY.gameObject.SetActive(false);
        }

        /// <summary>
        /// Join-type toggle handler. Only the toggle that turns on writes, so switching from one
        /// toggle to another sets BarJoinType once. Unknown names fall back to Straight45.
        /// </summary>
        private void DoFrameTypeJoin(bool isOn, GameObject gameObject)
        {
           

            if (!isOn)
            {
                return;
            }

            #region 拼接方式
            if (gameObject.name == "Straight45")
            {
                _leaf.BarJoinType = Comm.BarJoinType.Straight45;
            }
            else if (gameObject.name == "StraightH")
            {
                _leaf.BarJoinType = Comm.BarJoinType.StraightH;
            }
            else if (gameObject.name == "StraightV")
            {
                _leaf.BarJoinType = Comm.BarJoinType.StraightV;
            }
            else
            {
                _leaf.BarJoinType = Comm.BarJoinType.Straight45;
            }
            #endregion

  
        }

        /// <summary>
        /// Inward direction handler: maps the toggle name to an Inward LeafOpenWay, and unknown
        /// names fall back to InwardLeft.
        /// </summary>
        private void DoInOpenChange(bool isOn, GameObject gameObject)
        {
           

            if (!isOn)
            {
                return;
            }

            // Re-enables the slider component, which DoOpenMethodChange turned off when In or Out
            // was chosen, so the angle can be changed once a direction is picked.
            _angleValue.enabled = true;

            #region 开启方式

            if (gameObject.name == "LeftOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.InwardLeft;
            }
            else if (gameObject.name == "RightOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.InwardRight;
            }
            else if (gameObject.name == "DownOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.InwardDown;
            }
            else if(gameObject.name == "LeftDownOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.InwardLeftDown;
            }
            else if(gameObject.name == "RightDownOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.InwardRightDown;
            }
            else
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.InwardLeft;
            }
            #endregion

        }

        /// <summary>
        /// Outward direction handler. The toggle names LeftOpen and RightOpen are shared with the
        /// inward group, and the group they sit in decides inward or outward. Unknown names fall
        /// back to OutwardLeft.
        /// </summary>
        private void DoOutOpenChange(bool isOn, GameObject gameObject)
        {
          

            if (!isOn)
            {
                return;
            }

            _angleValue.enabled = true;

            #region  开启方式
            if (gameObject.name == "LeftOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.OutwardLeft;
            }
            else if (gameObject.name == "RightOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.OutwardRight;
            }
            else if (gameObject.name == "UpOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.OutwardUp;
            }
            else if(gameObject.name == "LeftUpOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.OutwardLeftUp;
            }
            else if (gameObject.name == "RightUpOpen")
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.OutwardRightUp;
            }
            else
            {
                _leaf.LeafOpenWay = Comm.LeafOpenWay.OutwardLeft;
            }
            #endregion

        }

        /// <summary>
        /// 角度改变回调
        /// </summary>
        /// <param name="value"></param>
        private void SliderValueChange(float value)
        {
            // The cast truncates the slider value: 37.8 becomes 37. Refresh then sets the slider
            // back to 37, which raises this callback once more; the nested Refresh finds the value
            // unchanged and stops.
            _leaf.Angle = (int)value;
            VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
            Refresh();
        }
        /// <summary>
        /// 开启方式改变回调
        /// </summary>
        /// <param name="value"></param>
        private void DoOpenMethodChange(bool value,GameObject obj)
        {
            if (!value)
            {
                return;
            }

            if (obj.name == "In")
            {
                _leafOpenMethod = LeafOpenMethod.In;

                // The slider component stays off until a direction toggle re-enables it.
                _angleValue.enabled = false;

                InOpenObject.SetActive(true);
                OutOpenObject.SetActive(false);

                _angleValue.interactable = true;


                //取消绘制时，开启方式需重置
                foreach (Toggle item in InOpenGroupObject.GetComponentsInChildren<Toggle>())
                {
                    if (item.isOn)
                    {
                        item.isOn = false;
                    }
                }
            }
            else if (obj.name == "Out")
            {
                _leafOpenMethod =  LeafOpenMethod.Out;

                _angleValue.enabled = false;

                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(true);


                _angleValue.interactable = true;

                //取消绘制时，开启方式需重置
                foreach (Toggle item in OutOpenGroupObject.GetComponentsInChildren<Toggle>())
                {
                    item.isOn = false;
                }

                //默认值
                OutOpenObject.GetComponentInChildren<Toggle>().isOn =true;

            }
            else if (obj.name == "Fixed")
            {
                _leafOpenMethod = LeafOpenMethod.Fixed;

                // A fixed leaf has no open way. The model is rotated to 0 and the angle text shows
                // 0, but _leaf.Angle itself is left as it was.
                _leaf.LeafOpenWay = LeafOpenWay.None;

                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(false);

                _angleText.text = "0";
                _angleValue.interactable = false;

                VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, 0);
            }
            else
            {
                // Any other toggle name counts as Fixed for the method only; the leaf and the
                // slider are not touched.
                _leafOpenMethod = LeafOpenMethod.Fixed;

                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(false);
            }
        }

        /// <summary>
        /// 初始化开启方式面板
        /// </summary>
        private void InitOpenWayPanel()
        {
            #region 初始化 开启方式
            InitOpenMethodValue();
            #endregion

            #region 初始化开启方式 面板
            InitOpenMethodPanel();
            #endregion

            #region 设置开启方式
            InitOpenWay();
            #endregion
        }

        /// <summary>
        /// 初始化开启方式
        /// </summary>
        private void InitOpenMethodValue()
        {
            // Maps the leaf's open way to a method. For example, OutwardLeftUp gives Out, while
            // None or any value not listed gives Fixed.
            if (_leaf.LeafOpenWay == LeafOpenWay.InwardDown
                || _leaf.LeafOpenWay == LeafOpenWay.InwardLeft
                || _leaf.LeafOpenWay == LeafOpenWay.InwardRight
                || _leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown
                || _leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
            {
                _leafOpenMethod = LeafOpenMethod.In;
            }
            else if (_leaf.LeafOpenWay == LeafOpenWay.OutwardLeft
                || _leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp
                || _leaf.LeafOpenWay == LeafOpenWay.OutwardRight
                || _leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp
                || _leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
            {
                _leafOpenMethod = LeafOpenMethod.Out;
            }
            else if (_leaf.LeafOpenWay == LeafOpenWay.None)
            {
                _leafOpenMethod = LeafOpenMethod.Fixed;
            }
            else
            {
                _leafOpenMethod = LeafOpenMethod.Fixed;
            }
        }

        /// <summary>
        /// 初始化开启方式面板
        /// </summary>
        private void InitOpenMethodPanel()
        {
            if (_leafOpenMethod == LeafOpenMethod.In)
            {
                InOpenObject.SetActive(true);
                OutOpenObject.SetActive(false);
            }
            else if (_leafOpenMethod == LeafOpenMethod.Out)
            {
                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(true);
            }
            else if (_leafOpenMethod == LeafOpenMethod.Fixed)
            {
                // Setting the slider to 0 raises SliderValueChange when the slider held another
                // value, and that writes 0 into _leaf.Angle.
                _angleText.text = "0";
                _angleValue.value = 0;
                _angleValue.interactable = false;

                VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, 0);
                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(false);
            }
            else
            {
                _angleText.text = "0";
                _angleValue.interactable = false;
                VirtualCCHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, 0);
                InOpenObject.SetActive(false);
                OutOpenObject.SetActive(false);
            }


            // Only the toggle that matches the method is set on; the others are left as they are.
            // Setting isOn from code raises onValueChanged when the value changes, so
            // DoOpenMethodChange runs and may reset the direction toggles.
            foreach (Toggle item in OpenGroupObject.GetComponentsInChildren<Toggle>())
            {
                bool isOn = false;
                if (_leafOpenMethod == LeafOpenMethod.In)
                {
                    isOn = item.gameObject.name == "In" ? true : false;
                }
                else if (_leafOpenMethod == LeafOpenMethod.Out)
                {
                    isOn = item.gameObject.name == "Out" ? true : false;
                }
                else if (_leafOpenMethod == LeafOpenMethod.Fixed)
                {
                    isOn = item.gameObject.name == "Fixed" ? true : false;
                }
                else
                {
                    isOn = item.gameObject.name == "Fixed" ? true : false;
                }

                if (isOn)
                {
                    item.isOn = true;
                }
            }
        }

        /// <summary>
        /// 初始化开启方式
        /// </summary>
        private void InitOpenWay()
        {
            // Turns on the direction toggle that matches LeafOpenWay and turns off the rest of its
            // group. For example, InwardRight turns on RightOpen in the inward group. For Fixed,
            // both groups are cleared.
            if (_leafOpenMethod == LeafOpenMethod.In)
            {

                if (_leaf.LeafOpenWay == LeafOpenWay.InwardLeft)
                {
                    foreach (Toggle item in InOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "LeftOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardRight)
                {
                    foreach (Toggle item in InOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "RightOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
                {
                    foreach (Toggle item in InOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "LeftDownOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
                {
                    foreach (Toggle item in InOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "RightDownOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardDown)
                {
                    foreach (Toggle item in InOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "DownOpen" ? true : false;
                    }
                }
            }
            else if (_leafOpenMethod == LeafOpenMethod.Out)
            {

                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardLeft)
                {
                    foreach (Toggle item in OutOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "LeftOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardRight)
                {
                    foreach (Toggle item in OutOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "RightOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp)
                {
                    foreach (Toggle item in OutOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "LeftUpOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp)
                {
                    foreach (Toggle item in OutOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "RightUpOpen" ? true : false;
                    }
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
                {
                    foreach (Toggle item in OutOpenGroupObject.GetComponentsInChildren<Toggle>())
                    {
                        item.isOn = item.gameObject.name == "UpOpen" ? true : false;
                    }
                }
            }
            else
            {
                foreach (Toggle item in InOpenGroupObject.GetComponentsInChildren<Toggle>())
                {
                    item.isOn = false;
                }

                foreach (Toggle item in OutOpenGroupObject.GetComponentsInChildren<Toggle>())
                {
                    item.isOn = false;
                }
            }
        }

        /// <summary>
        ///  初始化 类型
        /// </summary>
        private void InitFrameType()
        {
            

            // Each join-type toggle is set to whether its name matches the leaf's BarJoinType:
            // StraightH turns on StraightH and turns off Straight45 and StraightV. Unknown names
            // are turned off. A toggle that turns on runs DoFrameTypeJoin, which writes the same
            // value back.
            foreach (Toggle item in FrameJoinTypeGroupObject.GetComponentsInChildren<Toggle>())
            {
                if (item.gameObject.name == "Straight45")
                {
                    item.isOn = _leaf.BarJoinType == Comm.BarJoinType.Straight45 ? true : false;
                }
                else if (item.gameObject.name == "StraightH")
                {
                    item.isOn = _leaf.BarJoinType == Comm.BarJoinType.StraightH? true : false;
                }
                else if (item.gameObject.name == "StraightV")
                {
                    item.isOn = _leaf.BarJoinType == Comm.BarJoinType.StraightV ? true : false;
                }
                else
                {
                    item.isOn = false;
                }
            }
        }

        /// <summary>
        /// 鼠标点击确认
        /// </summary>
        public void OnSubmitButtonClick()
        {
            //可视状态
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }

            // Clears the helper's current command type before the result is sent.
            VirtualCCHelper.CmdType = CommandType.None;

            //定义默认值
            UIGlassLeafParameter returnData = new UIGlassLeafParameter();
            //设置命令类型
            returnData.type = type;
            //设置联动对象
            returnData.GlassLeaf = this._leaf;
            //设置操作前参数
            returnData.PreData._angle = leafParameter._angle;
            returnData.PreData._leafOpenWay = leafParameter._leafOpenWay;
            returnData.PreData._frameJoinType = leafParameter._frameJoinType;
            returnData.PreData._doorTORMENEX = leafParameter._doorTORMENEX;
            returnData.PreData._doorTORMENEX_ZymValue = leafParameter._doorTORMENEX_ZymValue;
            //设置操作后参数
            returnData.CurrentData._angle = _leaf.Angle;
            returnData.CurrentData._leafOpenWay = _leaf.LeafOpenWay;
            returnData.CurrentData._frameJoinType = _leaf.BarJoinType;
            returnData.CurrentData._doorTORMENEX = _leaf.DoorTORMENEX;
            returnData.CurrentData._doorTORMENEX_ZymValue = _leaf.DoorTORMENEX_ZymValueMM;

            //更新ID号
            returnData.TargetID = -1;
            // Searches the relation map for this leaf. The last matching key wins, and TargetID
            // stays -1 when the leaf is not found.
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                Leaf leaf = item.Value as Leaf;
                if (leaf != null && leaf == this._leaf)
                {
                    returnData.TargetID = item.Key;
                }
            }
            //回调方法处理绘制状态
            ClickSignal.Dispatch(returnData);
            //隐藏自己
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// 鼠标点击取消
        /// </summary>
        public void OnCancelButtonClick()
        {
           

            //可视状态
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }

            //还原操作之前的参数
            _leaf.Angle = leafParameter._angle;
            _leaf.LeafOpenWay = leafParameter._leafOpenWay;
            _leaf.BarJoinType = leafParameter._frameJoinType;
            _leaf.DoorTORMENEX = leafParameter._doorTORMENEX;
            _leaf.DoorTORMENEX_ZymValueMM = leafParameter._doorTORMENEX_ZymValue;
            //重绘
            _leaf.ReCal();
            //刷新同步UI
            Refresh();
            //隐藏自己
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// 设置面板绑定的扇数据
        /// </summary>
        /// <param name="leaf"></param>
        public void SetLeaf(Leaf leaf)
        {

            // A null leaf throws on the next line. The snapshot is taken only here, so both cancel
            // and PreData refer to the leaf's state at this call.
            this._leaf = leaf;

            leafParameter._angle = _leaf.Angle;
            leafParameter._leafOpenWay = _leaf.LeafOpenWay;
            leafParameter._frameJoinType = _leaf.BarJoinType;
            leafParameter._doorTORMENEX = _leaf.DoorTORMENEX;
            leafParameter._doorTORMENEX_ZymValue = _leaf.DoorTORMENEX_ZymValueMM;
        }

        /// <summary>
        /// Copies the bound leaf into every control; it does nothing while no leaf is bound.
        /// Setting controls from code can run their listeners, which write the same or derived
        /// values back into _leaf.
        /// </summary>
        public void Refresh()
        {
            if(this._leaf == null)
            {
                return;
            }

            Debug.Log("Type:" + this._leaf.TypeName);
            #region 面板编辑
            // The type name is compared without case, so "ScreenLeaf" matches. Screen leaves hide
            // both door sections; other leaves show the door types and show the value input only
            // for Zym.
            if(this._leaf.TypeName.ToLower()=="screenleaf".ToLower())
            {
                transformDoorTORMENEX.gameObject.SetActive(false);
                transformDoorTORMENEX_DZY.gameObject.SetActive(false);
            }
            else
            {
                transformDoorTORMENEX.gameObject.SetActive(true);

                if(_leaf.DoorTORMENEX == DoorTORMENEXEnum.Zym)
                {
                    transformDoorTORMENEX_DZY.gameObject.SetActive(true);
                }
                else
                {
                    transformDoorTORMENEX_DZY.gameObject.SetActive(false);
                }
            }

            #endregion

            #region Attribute面板数据
            _angleText.text = _leaf.Angle.ToString();
            // Setting the slider value can run SliderValueChange, which rotates the model and runs
            // one nested Refresh.
            _angleValue.value = _leaf.Angle;
            #endregion

            #region Optional面板数据

            #region 门类型
            SetTORMENEXType();
            #endregion

            #region 开启方式
            InitOpenWayPanel();
            #endregion

            #region 拼接方式
            InitFrameType();
            #endregion


            #endregion
        }

        /// <summary>
        /// 设置门类型
        /// </summary>
        private void SetTORMENEXType()
        {
            // For None every door toggle is switched off. Otherwise only the matching toggle is
            // switched on.
            if (_leaf.DoorTORMENEX == DoorTORMENEXEnum.None)
            {
                foreach (Toggle item in SelfObject.transform.Find("Group/DoorTORMENEX/Group").GetComponentsInChildren<Toggle>())
                {
                    item.isOn = false;
                }
            }
            // Zym also shows the value input and fills it with the stored value. Writing the text
            // runs the input's parse listener, which stores the same number again.
            if (_leaf.DoorTORMENEX == DoorTORMENEXEnum.Zym)
            {
                SelfObject.transform.Find("Group/DoorTORMENEX/Group/Door_Zym").GetComponent<Toggle>().isOn = true;

                transformDoorTORMENEX_DZY.gameObject.SetActive(true);
                inputFieldDoorTORMENEX_DZY.text = _leaf.DoorTORMENEX_ZymValueMM.ToString();
            }
            if (_leaf.DoorTORMENEX == DoorTORMENEXEnum.Swm)
            {
                SelfObject.transform.Find("Group/DoorTORMENEX/Group/Door_Swm").GetComponent<Toggle>().isOn = true;
            }
            if (_leaf.DoorTORMENEX == DoorTORMENEXEnum.Hls)
            {
                SelfObject.transform.Find("Group/DoorTORMENEX/Group/Door_Hlm").GetComponent<Toggle>().isOn = true;
            }
        }
        #endregion
    }
}
