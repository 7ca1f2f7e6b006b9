/*
 * Dialog for moving one bar of a BarAncillaryGroup by typing a new distance between the group's
 * two bars. SetBarGroup must run first: it chooses the reference side through the PosGroupObject
 * toggles and picks _bar. Refresh then shows the current distance and clears the input. While the
 * user types, the value-changed subscription keeps barValue up to date and DoValueChange follows
 * the toggles. OnSubmitButtonClick packs the before and after state into a UIBarParameter sent
 * through ClickSignal and hides the panel; OnCancelButtonClick only hides it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.impl;
using UGuiExtention;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

namespace Assets.Scripts.Views
{
    public class CCUIBarAncillaryView : strange.extensions.mediation.impl.View
    {
        public GameObject SelfObject;
        public GameObject PosGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        public GameObject BarValueObject;
        private Button _submitButton;
        private Button _cancelButtom;

        private BarAncillaryGroup _barGroup;
        private Bar _bar;
        private InputField _barValueInput;
        /// <summary>
        /// Distance shown by the last Refresh. It is parsed back from the formatted text, so it
        /// carries the same rounding the user saw, and the submitted offset is measured from it.
        /// </summary>
        private float barValuePre;
        public GameObject BackGround;
        /// <summary>
        /// The side SetBarGroup chose, kept so the submit can report it as the previous state even
        /// after the user switches toggles.
        /// </summary>
        RefBarPos oriRefBarPos;
        /// <summary>
        /// The currently selected side, which decides which group bar becomes _bar. When no branch
        /// that sets it matches, it keeps its previous value.
        /// </summary>
        RefBarPos refBarPos;
        Frame _frm;

        CommandType type = CommandType.Update_Bar;
        float barValue = 0;
        List<Bar> HLeftList = new List<Bar>();
        List<Bar> VUpList = new List<Bar>();
        List<Bar> HRightList = new List<Bar>();
        List<Bar> VDownList = new List<Bar>();

        public Signal<UIBarParameter> ClickSignal = new Signal<UIBarParameter>();
        internal void Init()
        {
            #region 主面板
            EventTriggerListener.Get(BarValueObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            BarValueObject.GetComponent<InputField>().OnValueChangedAsObservable()
                          .Subscribe(value => {
                              // Empty text, and any other text that does not parse as a number,
                              // such as a lone "-", counts as the distance the panel opened with.
                              float parsed;
                              barValue = float.TryParse(value, out parsed) ? parsed : barValuePre;
                          });

            _barValueInput = BarValueObject.GetComponent<InputField>();

            
            _submitButton = SubmitObject.GetComponent<Button>();
            if (_submitButton != null)
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            _cancelButtom = CancelObject.GetComponent<Button>();
            if (_cancelButtom != null)
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);

            // Every child Toggle reports to DoValueChange, not only those under PosGroupObject;
            // DoValueChange then rescans only PosGroupObject.
            var toggles = GetComponentsInChildren<Toggle>();
            foreach (var item in toggles)
            {
                item.onValueChanged.AddListener(DoValueChange);
            }
            #endregion
        }


        public void OnSubmitButtonClick()
        {
            // The global Return and background-click signals reach this method even while the
            // panel is hidden; this guard turns those calls into no-ops.
            if (!SelfObject.activeInHierarchy)
                return;

            UIBarParameter parameter = new UIBarParameter();
            parameter.type = type;
            parameter.Bar = _bar;
            parameter.PreData.Align = _bar._barAlign;
            parameter.PreData.Offset = 0;
            parameter.PreData.RefBar = oriRefBarPos;

            parameter.CurrentData.Align = _bar._barAlign;
            // Example: Refresh showed 600 and the user typed 650, giving an offset of 50 in the
            // input's units. With no typing, barValue equals barValuePre and the offset is 0.
            parameter.CurrentData.Offset = barValue - barValuePre;
            RefBarPos refPos = RefBarPos.Left;

            // The current state names the side opposite the selected toggle; for example, Left
            // selected sends Right. A Null selection falls through to the Left default.
            if (refBarPos == RefBarPos.Left)
                refPos = RefBarPos.Right;
            else if (refBarPos == RefBarPos.Right)
                refPos = RefBarPos.Left;
            else if (refBarPos == RefBarPos.Up)
                refPos = RefBarPos.Down;
            else if (refBarPos == RefBarPos.Down)
                refPos = RefBarPos.Up;
            
            parameter.CurrentData.RefBar = refPos;

            // Finds the bar's key in ReleationMap by reference; -1 remains when the bar is absent,
            // and if several keys map to it the last one enumerated wins.
            parameter.TargetID = -1;
            foreach (var item in VirtualCCHelper.ReleationMap)
            {
                Bar barType = (item.Value as Bar);
                if (barType != null)
                {
                    if (barType == _bar)
                        parameter.TargetID = item.Key;
                }
            }
            ClickSignal.Dispatch(parameter);
            BackGround.SetActive(false);
            SelfObject.SetActive(false);

   
            
        }
        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
                return;

            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }
        /// <summary>
        /// Caches the frame and rebuilds the four bar lists for frame types. It then sets each side
        /// toggle's availability and default selection from which group bars are the frame's border
        /// bars, and records the chosen side and its bar. The toggle cases read _frm, as set by
        /// this call or an earlier one.
        /// </summary>
        public void SetBarGroup(BarAncillaryGroup barGroup,CCBase baseFrame)
        {
            _barGroup = barGroup;
            HLeftList.Clear();
            HRightList.Clear();
            VUpList.Clear();
            VDownList.Clear();
            if (baseFrame.TypeName == "Frame" || 
                baseFrame.TypeName == "FrameBEW" ||
                baseFrame.TypeName == "FrameSA"||
                baseFrame.TypeName == "FrameCA"||
                baseFrame.TypeName == "FrameCAS" ||
                baseFrame.TypeName == "FrameTR" ||
                baseFrame.TypeName == "FrameCAS" ||
                baseFrame.TypeName == "FrameUC")
            {
                Frame frmTemp = baseFrame as Frame;
                if (frmTemp != null)
                {
                    _frm = frmTemp;
                    VUpList.Add(frmTemp.leftBar);
                    VDownList.Add(frmTemp.leftBar);
                    foreach (var item in frmTemp.VBarList)
                    {
                        // A vertical bar goes to VUpList only when its top end sits one
                        // FrameWidthM below the frame top and its bottom end is not one width
                        // above the frame bottom; every other bar goes to VDownList. Example with
                        // frame y from 0 to 2 and width 0.05: a bar from 1.0 to 1.95 joins
                        // VUpList, and one from 0.05 to 1.95 joins VDownList.
                        if (Math.Abs(frmTemp.P2M.y - item.P2M.y - frmTemp.FrameWidthM) 
                            <= VirtualCCHelper.FloatEpsilon)
                        {
                            if (Math.Abs(frmTemp.P1M.y - item.P1M.y + frmTemp.FrameWidthM) 
                                > VirtualCCHelper.FloatEpsilon)
                            {
                                VUpList.Add(item);
                                continue;
                            }
                               
                        }
                        VDownList.Add(item);
                    }
                    VUpList.Add(frmTemp.rightBar);
                    VDownList.Add(frmTemp.rightBar);

                    VUpList=VUpList.OrderBy(x => x.P1M.x).ToList();
                    VDownList=VDownList.OrderBy(x => x.P1M.x).ToList();

                    HLeftList.Add(frmTemp.bottomBar);
                    HRightList.Add(frmTemp.bottomBar);
                    foreach (var item in frmTemp.HBarList)
                    {
                        // The same rule runs across: HLeftList takes bars starting one width right
                        // of the frame's left edge but not ending one width before its right edge,
                        // and HRightList takes the rest.
                        if (Math.Abs(frmTemp.P1M.x - item.P1M.x + frmTemp.FrameWidthM)
                            <= VirtualCCHelper.FloatEpsilon)
                        {
                            if (Math.Abs(frmTemp.P2M.x - item.P2M.x - frmTemp.FrameWidthM) 
                                > VirtualCCHelper.FloatEpsilon)
                            {
                                HLeftList.Add(item);
                                continue;
                            }

                        }
                        HRightList.Add(item);
                    }
                    HLeftList.Add(frmTemp.topBar);
                    HRightList.Add(frmTemp.topBar);

                    HLeftList = HLeftList.OrderBy(x => x.P1M.y).ToList();
                    HRightList = HRightList.OrderBy(x => x.P1M.y).ToList();
                }
            }

            foreach (Transform item in PosGroupObject.transform)
            {

                Toggle toggleObj = item.GetComponent<Toggle>();
                if (toggleObj == null)
                    continue;
                switch (item.name)
                {
                    case "BarUp":
                        if (_barGroup.IsVertical())
                        {

                            // A vertical group defaults to Up when its lower bar is the frame's
                            // bottom bar, and to Down otherwise. Up is disabled when the upper bar
                            // is the frame's top bar.
                            if (_barGroup.DownBar== _frm.bottomBar)
                            {
                                refBarPos = RefBarPos.Up;
                                // Setting isOn to true raises the Toggle's onValueChanged when the
                                // value changes, so DoValueChange may run inside this loop.
                                toggleObj.isOn = true;
                            }



                            toggleObj.interactable = true;
                            if (_barGroup.UpBar == _frm.topBar)
                            {
                                toggleObj.interactable = false;
                            }
                        }
                        else
                        {
                            toggleObj.interactable = false;
                        }
                        break;
                    case "BarDown":
                        if (_barGroup.IsVertical())
                        {

                            // Down is chosen exactly when Up was not, and it is disabled when the
                            // lower bar is the frame's bottom bar.
                            if (_barGroup.DownBar != _frm.bottomBar)
                            {
                                refBarPos = RefBarPos.Down;
                                toggleObj.isOn = true;
                            }


                            toggleObj.interactable = true;

                            if (_barGroup.DownBar == _frm.bottomBar)
                            {
                                toggleObj.interactable = false;
                            }
                        }
                        else
                        {
                            toggleObj.interactable = false;
                        }
                        break;
                    case "BarLeft":
                        if (_barGroup.IsHorizontal())
                        {
                            toggleObj.interactable = true;
                            // A horizontal group defaults to Left unless its left bar is the
                            // frame's left bar; in that case Left is disabled and Right is chosen
                            // below. Right is disabled when the right bar is the frame's right
                            // bar.
                            if (_barGroup.LeftBar != _frm.leftBar)
                            {
                                refBarPos = RefBarPos.Left;

                                toggleObj.isOn = true;
                            }

                            if (_barGroup.LeftBar == _frm.leftBar)
                            {
                                toggleObj.interactable = false;
                            }
                        }
                        else
                        {
                            toggleObj.interactable = false;
                        }
                        break;
                    case "BarRight":
                        if (_barGroup.IsHorizontal())
                        {
                            if (_barGroup.LeftBar == _frm.leftBar)
                            {
                                refBarPos = RefBarPos.Right;
                                toggleObj.isOn = true;
                            }


                            toggleObj.interactable = true;
                            if (_barGroup.RightBar == _frm.rightBar)
                            {
                                toggleObj.interactable = false;
                            }
                        }
                        else
                        {
                            toggleObj.interactable = false;
                        }

                        break;
                    default:
                        toggleObj.interactable = true;
                        break;
                }
            }


            // The side chosen here is stored as the previous reference for the submit, and _bar
            // becomes the group bar on that side; on Null, _bar keeps its old value.
            oriRefBarPos = refBarPos;
            if(refBarPos==RefBarPos.Left)
                _bar = _barGroup.LeftBar;
            else if(refBarPos == RefBarPos.Right)
                _bar = _barGroup.RightBar;
            else if (refBarPos == RefBarPos.Up)
                _bar = _barGroup.UpBar;
            else if (refBarPos == RefBarPos.Down)
                _bar = _barGroup.DownBar;
        }
        /// <summary>
        /// Returns early until SetBarGroup has supplied a group.
        /// </summary>
        public void Refresh()
        {
            if(_barGroup==null)
            {
                return;
            }
            float all = 0;
            if (_barGroup.IsHorizontal())
            {
                var left = _barGroup.LeftBar.AlignPM.x;
                var right = _barGroup.RightBar.AlignPM.x;
                // The gap is the absolute difference of the two bars' AlignPM on the group's axis;
                // a group that is neither horizontal nor vertical shows 0.
                all = Math.Abs(right - left);
            }
            else if (_barGroup.IsVertical())
            {
                var up = _barGroup.UpBar.AlignPM.y;
                var down = _barGroup.DownBar.AlignPM.y;
                all = Math.Abs(up - down);
            }
  
            // Example: left AlignPM.x 0.20 and right 0.85 give all = 0.65, which is scaled to 650
            // before formatting with MMAccuracy.
            _barValueInput.text = (all * 1000).ToString(VirtualCCHelper.MMAccuracy);

            barValuePre = float.Parse(_barValueInput.text);
            // Clearing the text fires the value-changed subscription with an empty string, which
            // sets barValue back to barValuePre, so submitting without typing moves nothing.
            _barValueInput.text = string.Empty;
            _barValueInput.ActivateInputField();
        }
        public void DoValueChange(bool check)
        {
            //如果是取消变化，过滤
            if (!check)
                return;

            
            // Each toggle found on overwrites refBarPos, so the last one in child order wins.
            foreach (Transform item in PosGroupObject.transform)
            {
                Toggle toggleObj = item.GetComponent<Toggle>();
                if (toggleObj != null)
                {
                    if (toggleObj.isOn)
                    {
                        switch (item.name)
                        {
                            case "BarUp":
                                refBarPos = RefBarPos.Up;
                                break;
                            case "BarDown":
                                refBarPos = RefBarPos.Down;
                                break;
                            case "BarLeft":
                                refBarPos = RefBarPos.Left;
                                break;
                            case "BarRight":
                                refBarPos = RefBarPos.Right;
                                break;
                            default:
                                // An active toggle with any other name yields Null, which leaves
                                // _bar unchanged.
                                refBarPos = RefBarPos.Null;
                                break;
                        }
                    }
                }
            }
            if (refBarPos == RefBarPos.Left)
                _bar = _barGroup.LeftBar;
            else if (refBarPos == RefBarPos.Right)
                _bar = _barGroup.RightBar;
            else if (refBarPos == RefBarPos.Up)
                _bar = _barGroup.UpBar;
            else if (refBarPos == RefBarPos.Down)
                _bar = _barGroup.DownBar;
        }
    }
}
