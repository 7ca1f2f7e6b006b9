/*
 * Edits one leaf in a side panel, using an angle slider, an inward/outward switch and a group of
 * six opening-way buttons for each direction. SetLeaf binds the model and snapshots its angle,
 * opening way and join type. Edits go straight into _leaf; submit dispatches the snapshot and the
 * live values through ClickSignal, cancel restores the snapshot, and both slide the panel out. The
 * opening method is not stored on the model: it is derived from LeafOpenWay into _leafOpenMethod
 * on every refresh, and that derived value decides which button group is visible and which images
 * are tinted.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using System;
using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCSHUIAnyLeafView : View
    {
        public GameObject AngleTextObject;
        public GameObject AngleValueObject;

        public GameObject SubmitObject;
        public GameObject CancelObject;
        [Header("开启方式按钮")]
        public Image InBtnImage;
        public Image OutBtnImage;

        [Header("向内开启开启按钮")]
        public GameObject InGroup;
        public Image InLeftImage;
        public Image InRightImage;
        public Image InLeftDownImage;
        public Image InRightDownImage;
        public Image InDownImage;
        public Image InUpImage;
        [Header("向外开启开启按钮")]
        public GameObject OutGroup;
        public Image OutLeftImage;
        public Image OutRightImage;
        public Image OutLeftUpImage;
        public Image OutRightUpImage;
        public Image OutUpImage;
        public Image OutDownImage;

        Text _angleText;
        Slider _angleValue;

        Button _submitButton;
        Button _cancelButtom;

        AnyLeaf _leaf;

        /// <summary>
        /// True from a submit or cancel until the slide-out completes; further clicks are ignored.
        /// </summary>
        bool _closing;

        /// <summary>
        /// Derived from _leaf.LeafOpenWay by InitOpenMethodValue: In for the six inward ways, Out
        /// for the six outward ways, Fixed otherwise. It is current only after RefreshOpenWay has
        /// run.
        /// </summary>
        LeafOpenMethod _leafOpenMethod;

        SHCommandType type = SHCommandType.Update_AnyLeaf;
        public Signal<UIAnyLeafParameter> ClickSignal = new Signal<UIAnyLeafParameter>();

        /// <summary>
        /// Snapshot taken by SetLeaf; submit sends it as the before state and cancel restores it.
        /// </summary>
        LeafUIParameter leafParameter;

        /// <summary>
        /// Button tints: white when not selected, orange-red when selected.
        /// </summary>
        Color normalColor = new Color(1, 1, 1, 1);
        Color selectColor = new Color(1, 0.5f, 0.3f, 1);

        GameObject backGround;
        private void Awake()
        {
            // Publishes the panel's GameObject through the helper as soon as it is created, which
            // is before Init hides it.
            VirtualSunHouseHelper.ModiLeafObject = this.gameObject;
        }

        internal void Init()
        {
            backGround = VirtualSunHouseHelper.BackgroundPanel;
            _angleText = AngleTextObject.GetComponent<Text>();
            _angleValue = AngleValueObject.GetComponent<Slider>();

            if (_angleValue != null)
            {
                // Fires on user drags and also when Refresh or InitOpenMethodPanel writes the
                // slider; Unity raises it only when the value changes.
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


            // Off-screen X: screen width plus half the sizeDelta width plus 10, e.g. 1920 + 200 +
            // 10 = 2130; the 0.01 s tween moves the panel there, then hides it.
            float targetX = Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10;
            GetComponent<RectTransform>().DOMoveX(targetX, 0.01f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        void SliderValueChange(float value)
        {
            // The cast truncates, e.g. 37.8 becomes 37. The rotation is applied directly using
            // this leaf's own LeafOpenWay, without ReCal.
            _leaf.Angle = (int)(value);

            VirtualSunHouseHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);

            Refresh();
        }
        /// <summary>
        /// 通过调整开启方向修改轴心
        /// </summary>
        /// <param name="_directionValue">In--内开    Out--外开</param>
        public void DoOpenMethodChange(string _directionValue)
        {
            // Matching is case-insensitive against the enum names, so "in", "IN" and "In" all pick
            // inward; any other string changes nothing.
            if (_directionValue.ToLower() == LeafOpenMethod.In.ToString().ToLower())
            {
                // Acts only when switching from the other direction, so picking In while already
                // In keeps the current inward way, and a Fixed leaf, being neither, is left
                // unchanged. A switch resets the way to InwardLeft or OutwardLeft.
                if (_leafOpenMethod == LeafOpenMethod.Out)
                {
                    //内开
                    _leaf.LeafOpenWay = LeafOpenWay.InwardLeft;
                    // The leaf is turned to the new way, then only RefreshOpenWay runs: it
                    // re-derives the method and swaps the visible group, but it does not rewrite
                    // the slider or the angle text.
                    VirtualSunHouseHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
                    RefreshOpenWay();
                }
            }
            else if (_directionValue.ToLower() == LeafOpenMethod.Out.ToString().ToLower())
            {
                if (_leafOpenMethod == LeafOpenMethod.In)
                {
                    //外开
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardLeft;
                    VirtualSunHouseHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
                    RefreshOpenWay();
                }
            }
        }

        public void DoInOpenChange(string _directionValue)
        {
            _angleValue.enabled = true;
            // Names are lower-cased before matching, so "InwardLeftDown" matches "inwardleftdown";
            // an unknown name falls back to InwardLeft.
            switch (_directionValue.ToLower())
            {
                case "inwardleft":
                    _leaf.LeafOpenWay = LeafOpenWay.InwardLeft;
                    break;
                case "inwardright":
                    _leaf.LeafOpenWay = LeafOpenWay.InwardRight;
                    break;
                case "inwarddown":
                    _leaf.LeafOpenWay = LeafOpenWay.InwardDown;
                    break;
                case "inwardup":
                    _leaf.LeafOpenWay = LeafOpenWay.InwardUp;
                    break;
                case "inwardleftdown":
                    _leaf.LeafOpenWay = LeafOpenWay.InwardLeftDown;
                    break;
                case "inwardrightdown":
                    _leaf.LeafOpenWay = LeafOpenWay.InwardRightDown;
                    break;
                default:
                    _leaf.LeafOpenWay = LeafOpenWay.InwardLeft;
                    break;
            }

            // Refresh rewrites the slider and re-derives the method, the visible group and the
            // highlight from the new way.
            VirtualSunHouseHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
            Refresh();
        }

        public void DoOutOpenChange(string _directionValue)
        {
            _angleValue.enabled = true;

            // Same lower-cased matching for outward names; an unknown name falls back to
            // OutwardLeft.
            switch (_directionValue.ToLower())
            {
                case "outwardleft":
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardLeft;
                    break;
                case "outwardright":
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardRight;
                    break;
                case "outwardleftup":
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardLeftUp;
                    break;
                case "outwardrightup":
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardRightUp;
                    break;
                case "outwardup":
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardUp;
                    break;
                case "outwarddown":
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardDown;
                    break;
                default:
                    _leaf.LeafOpenWay = LeafOpenWay.OutwardLeft;
                    break;
            }

            VirtualSunHouseHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, _leaf.Angle);
            Refresh();
        }

        //--------------------------------------------------------------------------
        //--------------------------   事件处理   -----------------------------------
        //--------------------------------------------------------------------------

        public void OnSubmitButtonClick()
        {
            // While the panel is hidden or sliding out, calls from the shared return signal do
            // nothing.
            if (!gameObject.activeInHierarchy || _closing)
            {
                return;
            }
            _closing = true;

            UIAnyLeafParameter parameter = new UIAnyLeafParameter();
            parameter.cmdType = type;
            parameter.GlassLeaf = _leaf;

            parameter.PreData.angle = leafParameter._angle;
            parameter.PreData.leafOpenWay = leafParameter._leafOpenWay;
            parameter.PreData.frameJoinType = leafParameter._frameJoinType;

            parameter.CurrentData.angle = _leaf.Angle;
            parameter.CurrentData.leafOpenWay = _leaf.LeafOpenWay;
            parameter.CurrentData.frameJoinType = _leaf.BarJoinType;

            // Stays -1 when no map entry holds this leaf; the loop compares every value with ==
            // and does not stop at a match, so the last matching key wins.
            parameter.TargetID = -1;

            foreach (KeyValuePair<int, GALSARENBase> pair in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                // The as cast yields null for entries that are not AnyLeaf, and the null check
                // skips them.
                AnyLeaf leaf = pair.Value as AnyLeaf;
                if (leaf != null && leaf == _leaf)
                {
                    parameter.TargetID = pair.Key;
                }
            }

            // Dispatch runs before the close tween starts.
            ClickSignal.Dispatch(parameter);

            //执行关闭

            float targetX = Screen.width + GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10;

            // 0.5 s slide off screen; the backdrop and the panel are deactivated only when the
            // tween completes.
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
            _leaf.Angle = leafParameter._angle;
            // Restores the snapshot field by field.
            _leaf.LeafOpenWay = leafParameter._leafOpenWay;
            _leaf.BarJoinType = leafParameter._frameJoinType;
            _leaf.ReCal();
            // ReCal runs before Refresh so the panel reads the restored model; when the restored
            // angle differs from the slider, SliderValueChange rotates the leaf back.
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

        public void SetLeaf(AnyLeaf leaf)
        {
            // Must be called before the panel opens; a later call replaces both the model and the
            // snapshot.
            _leaf = leaf;
            leafParameter._angle = _leaf.Angle;
            leafParameter._leafOpenWay = _leaf.LeafOpenWay;
            leafParameter._frameJoinType = _leaf.BarJoinType;
        }

        public void Refresh()
        {
            // Returns early until SetLeaf has bound a model.
            if (_leaf == null)
            {
                return;
            }

            _angleText.text = _leaf.Angle.ToString();
            // This write re-enters SliderValueChange when the value differs, which calls Refresh
            // once more with an equal value.
            _angleValue.value = _leaf.Angle;

            //开启方式面板
            RefreshOpenWay();
        }

        /// <summary>
        /// The method must be derived before the panel and the way highlight read it.
        /// </summary>
        void RefreshOpenWay()
        {
            InitOpenMethodValue();
            InitOpenMethodPanel();
            InitOpenWay();
        }

        void InitOpenMethodValue()
        {
            // The twelve directional ways map to In or Out; UnOpen and any other value give Fixed.
            if (_leaf.LeafOpenWay == LeafOpenWay.InwardDown ||
                _leaf.LeafOpenWay == LeafOpenWay.InwardUp ||
                _leaf.LeafOpenWay == LeafOpenWay.InwardLeft ||
                _leaf.LeafOpenWay == LeafOpenWay.InwardRight ||
                _leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown ||
                _leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
            {
                _leafOpenMethod = LeafOpenMethod.In;
            }
            else if (_leaf.LeafOpenWay == LeafOpenWay.OutwardLeft ||
                _leaf.LeafOpenWay == LeafOpenWay.OutwardDown ||
                _leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp ||
                _leaf.LeafOpenWay == LeafOpenWay.OutwardRight ||
                _leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp ||
                _leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
            {
                _leafOpenMethod = LeafOpenMethod.Out;
            }
            else if (_leaf.LeafOpenWay == LeafOpenWay.UnOpen)
            {
                _leafOpenMethod = LeafOpenMethod.Fixed;
            }
            else
            {
                _leafOpenMethod = LeafOpenMethod.Fixed;
            }
        }


        void InitOpenMethodPanel()
        {
            // Both buttons are reset, then only the active method is tinted; Fixed tints neither.
            ResetInOutBtnImage();
            if (_leafOpenMethod == LeafOpenMethod.In)
            {
                InGroup.SetActive(true);
                OutGroup.SetActive(false);
                _angleValue.interactable = true;

                InBtnImage.color = selectColor;
            }
            else if (_leafOpenMethod == LeafOpenMethod.Out)
            {
                InGroup.SetActive(false);
                OutGroup.SetActive(true);
                _angleValue.interactable = true;

                OutBtnImage.color = selectColor;
            }
            else if (_leafOpenMethod == LeafOpenMethod.Fixed)
            {
                // A Fixed leaf shows 0 with a locked slider and is rotated to 0. Setting the
                // slider to 0 raises onValueChanged when it held another value, and
                // SliderValueChange then writes 0 into _leaf.Angle.
                _angleText.text = "0";
                _angleValue.value = 0;
                _angleValue.interactable = false;
                VirtualSunHouseHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, 0);
                InGroup.SetActive(false);
                OutGroup.SetActive(false);
            }
            else
            {
                _angleText.text = "0";
                _angleValue.interactable = false;
                VirtualSunHouseHelper.SetLeafRotation(_leaf.AttachObject, _leaf.LeafOpenWay, 0);
                InGroup.SetActive(false);
                OutGroup.SetActive(false);
            }
        }

        void ResetInOutBtnImage()
        {
            InBtnImage.color = normalColor;
            OutBtnImage.color = normalColor;
        }

        void ResetImageText(Image image)
        {
            // Blackens the first child Text under the image; does nothing when there is none.
            Text text = image.gameObject.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.color = Color.black;
            }
        }

        void ResetInBtnGroupImage()
        {
            InLeftImage.color = normalColor;
            InRightImage.color = normalColor;
            InLeftDownImage.color = normalColor;
            InRightDownImage.color = normalColor;
            InDownImage.color = normalColor;
            InUpImage.color = normalColor;
        }

        void ResetOutBtnGroupImage()
        {
            OutLeftImage.color = normalColor;
            OutRightImage.color = normalColor;
            OutLeftUpImage.color = normalColor;
            OutRightUpImage.color = normalColor;
            OutUpImage.color = normalColor;
            OutDownImage.color = normalColor;
        }

        void InitOpenWay()
        {
            // Only the group matching the method is reset and re-tinted, and each way matches at
            // most one image, so at most one is selected; a Fixed leaf leaves both groups
            // untouched.
            if (_leafOpenMethod == LeafOpenMethod.In)
            {
                ResetInBtnGroupImage();
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardLeft)
                {
                    this.InLeftImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardRight)
                {
                    this.InRightImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardLeftDown)
                {
                    this.InLeftDownImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardRightDown)
                {
                    this.InRightDownImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardDown)
                {
                    this.InDownImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.InwardUp)
                {
                    this.InUpImage.color = selectColor;
                }
            }
            else if (_leafOpenMethod == LeafOpenMethod.Out)
            {
                ResetOutBtnGroupImage();
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardLeft)
                {
                    this.OutLeftImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardRight)
                {
                    this.OutRightImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardLeftUp)
                {
                    this.OutLeftUpImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardRightUp)
                {
                    this.OutRightUpImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardUp)
                {
                    this.OutUpImage.color = selectColor;
                }
                if (_leaf.LeafOpenWay == LeafOpenWay.OutwardDown)
                {
                    this.OutDownImage.color = selectColor;
                }
            }
            else
            {

            }
        }

    }
}
