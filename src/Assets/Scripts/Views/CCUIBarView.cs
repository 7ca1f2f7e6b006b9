/*
 * Drives a dialog for editing one bar of a frame: its alignment (Top, Bottom, Left, Right, Center)
 * and its distance from a neighbouring bar. Init wires the input field, buttons and toggles once.
 * SetBar finds the frame that owns the bar and sorts that frame's bars into neighbour lists.
 * Refresh sets the toggles for the bar's orientation and calls DoValueChange, which measures the
 * distance to the neighbour on the chosen side and shows it in the input field. On submit, the old
 * and new align, the reference side and the typed change in distance go out through ClickSignal,
 * and the panel hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.signal.impl;
using Assets.Scripts.Interface;
using UnityEngine.EventSystems;
using UGuiExtention;
using UniRx;
using System.Linq;
using System;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// State passes between methods through fields. SetBar fills _bar, _frm, barInType and the
    /// neighbour lists. Refresh and the DoValueChange methods fill refBarPos, oriRefBarPos and
    /// barValuePre. The input subscription fills barValue, and OnSubmitButtonClick reads all of
    /// them. Calls must come in that order, with Init first, because DoValueChange writes to the
    /// input field that Init caches.
    /// </summary>
    public class CCUIBarView:strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// Every parameter this view sends carries Update_Bar; nothing in the class changes it.
        /// </summary>
        private CommandType type = CommandType.Update_Bar;
        /// <summary>
        /// The panel itself. Submit and cancel do nothing while it is inactive in the hierarchy,
        /// and both hide it.
        /// </summary>
        public GameObject SelfObject;
        /// <summary>
        /// Holds a ToggleGroup whose child toggles are named Top, Bottom, Left, Right and Center;
        /// the name of the active toggle selects the align.
        /// </summary>
        public GameObject JoinTypeGroupObject;
        /// <summary>
        /// Child toggles named BarUp, BarDown, BarLeft and BarRight choose which neighbour the
        /// distance is measured from.
        /// </summary>
        public GameObject PosGroupObject;
        public GameObject SubmitObject;
        public GameObject CancelObject;
        /// <summary>
        /// Must carry an InputField; Init reads it with GetComponent and everything that shows or
        /// reads the distance goes through it.
        /// </summary>
        public GameObject BarValueObject;
        private Button _submitButton;
        private Button _cancelButtom;
        /// <summary>
        /// The bar being edited, set only by SetBar; Refresh returns early while it is null.
        /// </summary>
        private Bar _bar;
        /// <summary>
        /// The last number typed in the input, in the displayed units (the distance scaled by
        /// 1000). Empty or unparseable text counts as 0.
        /// </summary>
        private float barValue;

        /// <summary>
        /// Horizontal neighbour list for bars that start at the frame's left inner edge but stop
        /// short of the right one. SetBar brackets it with bottomBar and topBar and sorts it by
        /// P1M.y, so a bar's neighbours below and above are the entries next to it.
        /// </summary>
        private List<Bar> HLeftList = new List<Bar>();
        /// <summary>
        /// Vertical neighbour list for bars that reach the top inner edge but not the bottom one.
        /// It is bracketed by the side bars and sorted by P1M.x.
        /// </summary>
        private List<Bar> VUpList = new List<Bar>();
        /// <summary>
        /// Holds every horizontal bar not put in HLeftList, including bars that span the full
        /// width, with the same bracketing and sort.
        /// </summary>
        private List<Bar> HRightList = new List<Bar>();
        /// <summary>
        /// Holds every vertical bar not put in VUpList, with the same bracketing and sort.
        /// </summary>
        private List<Bar> VDownList = new List<Bar>();

        // 添加圆弧内部竖直柱判断
        private List<Bar> VArcList = new List<Bar>();
        /// <summary>
        /// Shows the measured distance; editing it updates barValue through the subscription in
        /// Init.
        /// </summary>
        private InputField _barValueInput;
        /// <summary>
        /// Carries the before and after state of the bar to whatever listens; it is dispatched only
        /// from OnSubmitButtonClick.
        /// </summary>
        public Signal<UIBarParameter> ClickSignal = new Signal<UIBarParameter>();
        // 创建数字为0
        private float barValuePre = 0;
        // Frame C_A_S位置 1 2 3
        private int frameCASPosition = 0;
        /// <summary>
        /// Hidden together with the panel on both submit and cancel.
        /// </summary>
        public  GameObject BackGround;
        // 回归原本的参考点
        RefBarPos oriRefBarPos;
        // 现有的参考点
        private RefBarPos refBarPos = RefBarPos.Null;
        /// <summary>
        /// The frame that owns _bar. DoValueChangeNormal uses it for the same edge tests SetBar
        /// used, and FrameSA and FrameCAS instances are stored here too. SetBar assigns it only
        /// when it finds an owning frame.
        /// </summary>
        private Frame _frm;

        /// <summary>
        /// Must run once before SetBar and Refresh. It caches the input field and buttons and
        /// registers the listeners; calling it again would add each listener a second time.
        /// </summary>
        internal void Init()
        {
            _barValueInput = BarValueObject.GetComponent<InputField>();
            // Clicks on the input field are passed on to VirtualCCHelper.DoMouseClick.
            EventTriggerListener.Get(BarValueObject).OnMouseClick.AddListener(eventData =>
            {
                VirtualCCHelper.DoMouseClick(eventData);
            });
            // Keeps barValue in step with the text, including text written by the DoValueChange
            // methods. An empty string is read as 0 and text that fails to parse also gives 0:
            // "12.5" gives 12.5, while "" and "-" both give 0.
            _barValueInput.OnValueChangedAsObservable().Subscribe(value =>
            {
                float parsed;
                barValue = float.TryParse(value == string.Empty ? "0" : value, out parsed) ? parsed : 0;
            });
            _submitButton = SubmitObject.GetComponent<Button>();
            // A listener is added only when the button component is present; a missing one is
            // skipped without error.
            if (_submitButton != null)
            {
                _submitButton.onClick.AddListener(OnSubmitButtonClick);
            }
            _cancelButtom = CancelObject.GetComponent<Button>();
            if (_cancelButtom != null)
            {
                _cancelButtom.onClick.AddListener(OnCancelButtonClick);
            }
            // Every child Toggle in both groups recomputes the distance when it is switched on.
            // GetComponentsInChildren with no arguments skips inactive children, so toggles that
            // are inactive at this moment get no listener.
            Toggle[] toggles = GetComponentsInChildren<Toggle>();
            foreach (Toggle itempart in toggles)
            {
                itempart.onValueChanged.AddListener(DoValueChange);
            }
        }
        /// <summary>
        /// Chosen by SetBar. It is InArcBar only for a bar in a FrameSA's ArcVBarList and InNormal
        /// otherwise, and it selects which Refresh and DoValueChange variant runs.
        /// </summary>
        private BarInType barInType;
        /// <summary>
        /// Packages the bar's before and after state and dispatches it. This method does not move
        /// the bar itself.
        /// </summary>
        public void OnSubmitButtonClick()
        {
            // Returns when the panel is hidden, so a click reaching a hidden dialog sends no
            // signal.
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            BarAlign barAlign = BarAlign.Center;
            // Reads the align from the first active toggle that is on, by its name. Any name other
            // than the four sides, Center included, gives Center; with no toggle on, the default
            // Center stays.
            IEnumerable<Toggle> activeToggles = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles();
            foreach (Toggle itempart in activeToggles)
            {
                if (itempart.isOn)
                {
                    switch (itempart.name)
                    {
                        case "Top":
                            barAlign = BarAlign.Top;
                            break;
                        case "Bottom":
                            barAlign = BarAlign.Bottom;
                            break;
                        case "Left":
                            barAlign = BarAlign.Left;
                            break;
                        case "Right":
                            barAlign = BarAlign.Right;
                            break;
                        default:
                            barAlign = BarAlign.Center;
                            break;
                    }
                    break;
                }
            }

            UIBarParameter parameter = new UIBarParameter();
            parameter.type = type;
            parameter.Bar = _bar;
            // 原始数据
            parameter.PreData.Align = _bar._barAlign;
            // The before state always has offset 0. It is described by the bar's stored align and
            // by oriRefBarPos, the reference side that Refresh picked.
            parameter.PreData.Offset = 0;
            parameter.PreData.RefBar = oriRefBarPos;
            // 修改数据
            parameter.CurrentData.Align = barAlign;
            // The offset is the change the user typed, in displayed units. If 350 was shown and
            // 400 entered, it is 50; if the field was left alone, barValue equals barValuePre and
            // it is 0. RefBar is whichever side the last DoValueChange read from the toggles.
            parameter.CurrentData.Offset = barValue - barValuePre;
            parameter.CurrentData.RefBar = refBarPos;

            // TargetID is the key of the ReleationMap entry whose value is this bar, and it stays
            // -1 when none matches. The loop does not break, so if several entries match, the last
            // one in iteration order wins.
            parameter.TargetID = -1;
            foreach (var ipart in VirtualCCHelper.ReleationMap)
            {
                Bar itempart = ipart.Value as Bar;
                if (itempart != null && itempart == _bar)
                {
                    parameter.TargetID = ipart.Key;
                }
            }
            // Listeners receive the parameter before the panel and background are hidden.
            ClickSignal.Dispatch(parameter);
        
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Moves _bar sideways by the typed change. The difference is scaled by 0.001 and rounded
        /// by formatting with MAccuracy and parsing back. Its sign is flipped when measuring from
        /// the upper or right neighbour, since a larger distance from that side means moving down
        /// or left. For example, shown 350, typed 400 and reference Up give 0.05 and then -0.05, so
        /// a horizontal bar moves down by 0.05.
        /// </summary>
        private void UpdateHVList()
        {
            float offsetXOrY = barValue - barValuePre;
            offsetXOrY = float.Parse((offsetXOrY * 0.001f).ToString(VirtualCCHelper.MAccuracy));
            // 这里还要考虑Ref
            if (refBarPos == RefBarPos.Up || refBarPos == RefBarPos.Right)
            {
                offsetXOrY = -offsetXOrY;
            }
            // Both endpoints shift by the same amount, in y for a horizontal bar and in x for a
            // vertical one. A bar that is neither is left unchanged.
            if (_bar.IsHorizontal())
            {
                _bar.UpdateBar(_bar.P1M + new Vector2(0, offsetXOrY), _bar.P2M + new Vector2(0, offsetXOrY));

            }
            else if (_bar.IsVertical())
            {
                _bar.UpdateBar(_bar.P1M + new Vector2(offsetXOrY, 0), _bar.P2M + new Vector2(offsetXOrY, 0));


            }
        }
        /// <summary>
        /// Hides the panel without sending anything. The lists and fields keep their values until
        /// the next SetBar or Refresh.
        /// </summary>
        public void OnCancelButtonClick()
        {
            if (!SelfObject.activeInHierarchy)
            {
                return;
            }
            BackGround.SetActive(false);
            SelfObject.SetActive(false);
        }

        /// <summary>
        /// Stores the bar and rebuilds its neighbour lists from the frame that owns it. The owner
        /// is the ObjectScript entry whose key is the parent GameObject of the bar's AttachObject.
        /// Its TypeName picks the branch: the five plain frame names share one layout, FrameSA adds
        /// the arc bars, and FrameCAS is split into three sections. An unrecognised TypeName, or no
        /// matching entry, leaves every list empty.
        /// </summary>
        public void SetBar(Bar bar)
        {
            _bar = bar;
            HLeftList.Clear();
            HRightList.Clear();

            VUpList.Clear();
            VDownList.Clear();
            VArcList.Clear();
            // Reset to InNormal before the search, so that only the FrameSA arc case turns it into
            // InArcBar.
            barInType = BarInType.InNormal;
            foreach (var ipart in VirtualCCHelper.ObjectScript)
            {
                if (ipart.Key == _bar.AttachObject.transform.parent.gameObject)
                {

                    if (ipart.Value.TypeName == "Frame" || ipart.Value.TypeName == "FrameBEW" || ipart.Value.TypeName == "FrameTR" || ipart.Value.TypeName == "FrameCA" || ipart.Value.TypeName == "FrameUC")
                    {

                        // If the cast to Frame fails, nothing is added and the lists stay empty.
                        Frame frm = ipart.Value as Frame;
                        if (frm != null)
                        {
                            _frm = frm;
                            // The frame's side bars go into both vertical lists so they bracket
                            // them; a bar next to a side then still has an entry on each side of
                            // it.
                            VUpList.Add(frm.leftBar);
                            VDownList.Add(frm.leftBar);
                            foreach (var item in frm.VBarList)
                            {
                                // A vertical bar goes to VUpList when its P2M.y is FrameWidthM
                                // below the frame's P2M.y but its P1M.y is not FrameWidthM above
                                // the frame's P1M.y. Take a frame from y 0 to 2.0 with FrameWidthM
                                // 0.06: a bar from 1.0 to 1.94 passes the first test (difference
                                // 0) and fails the second match (0.94), so it goes to VUpList. A
                                // bar from 0.06 to 1.94 goes to VDownList.
                                if (Math.Abs(frm.P2M.y - item.P2M.y - frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    if (Math.Abs(frm.P1M.y - item.P1M.y + frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                                    {
                                        VUpList.Add(item);
                                        continue;
                                    }
                                }
                                VDownList.Add(item);
                            }
                            VUpList.Add(frm.rightBar);
                            VDownList.Add(frm.rightBar);
                            // OrderBy(...).ToList() builds new lists, so the fields are
                            // reassigned. Sorting by P1M.x places each bar between its left and
                            // right neighbours, with the side bars normally first and last.
                            VUpList = VUpList.OrderBy(x => x.P1M.x).ToList();
                            VDownList = VDownList.OrderBy(x => x.P1M.x).ToList();

                            // Horizontal bars are split the same way along x. HLeftList takes bars
                            // whose P1M.x is FrameWidthM right of the frame's P1M.x and whose
                            // P2M.x is not FrameWidthM left of its P2M.x. bottomBar and topBar
                            // bracket both lists, which are then sorted by P1M.y.
                            HLeftList.Add(frm.bottomBar);
                            HRightList.Add(frm.bottomBar);
                            foreach (var item in frm.HBarList)
                            {
                                if (Math.Abs(frm.P1M.x - item.P1M.x + frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    if (Math.Abs(frm.P2M.x - item.P2M.x - frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                                    {
                                        HLeftList.Add(item);
                                        continue;
                                    }
                                }
                                HRightList.Add(item);
                            }
                            HLeftList.Add(frm.topBar);
                            HRightList.Add(frm.topBar);
                            HLeftList = HLeftList.OrderBy(x => x.P1M.y).ToList();
                            HRightList = HRightList.OrderBy(x => x.P1M.y).ToList();
                        }
                    }
                    else if (ipart.Value.TypeName == "FrameSA")
                    {
                        // Builds the same lists as the plain frames, then checks the bar against
                        // the arc verticals.
                        FrameSA frm = ipart.Value as FrameSA;
                        if (frm != null)
                        {
                            _frm = frm;
                            VUpList.Add(frm.leftBar);
                            VDownList.Add(frm.leftBar);
                            foreach (var item in frm.VBarList)
                            {
                                if (Math.Abs(frm.P2M.y - item.P2M.y - frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    if (Math.Abs(frm.P1M.y - item.P1M.y + frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                                    {
                                        VUpList.Add(item);
                                        continue;
                                    }
                                }
                                VDownList.Add(item);
                            }
                            VUpList.Add(frm.rightBar);
                            VDownList.Add(frm.rightBar);
                            VUpList = VUpList.OrderBy(x => x.P1M.x).ToList();
                            VDownList = VDownList.OrderBy(x => x.P1M.x).ToList();

                            HLeftList.Add(frm.bottomBar);
                            HRightList.Add(frm.bottomBar);
                            foreach (var item in frm.HBarList)
                            {
                                if (Math.Abs(frm.P1M.x - item.P1M.x + frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                                {
                                    if (Math.Abs(frm.P2M.x - item.P2M.x - frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                                    {
                                        HLeftList.Add(item);
                                        continue;
                                    }
                                }
                                HRightList.Add(item);
                            }
                            HLeftList.Add(frm.topBar);
                            HRightList.Add(frm.topBar);
                            HLeftList = HLeftList.OrderBy(x => x.P1M.y).ToList();
                            HRightList = HRightList.OrderBy(x => x.P1M.y).ToList();
                            // 看看是不是在圆弧里
                            if (frm.ArcVBarList.Contains(_bar))
                            {
                                Debug.Log("Is ArcVBar");
                                barInType = BarInType.InArcBar;
                                VUpList.Clear();
                                VDownList.Clear();
                                HLeftList.Clear();
                                HRightList.Clear();
                                VArcList.Add(frm.leftBar);
                                frm.ArcVBarList.ForEach(x =>
                                {
                                    VArcList.Add(x);
                                });
                                VArcList.Add(frm.rightBar);
                                VArcList = VArcList.OrderBy(x => x.P1M.x).ToList();
                            }
                            else
                            {
                                barInType = BarInType.InNormal;
                                Debug.Log("Is Not ArcVBar");
                            }
                        }
                    }
                    else if (ipart.Value.TypeName == "FrameCAS")
                    {
                        // GetCASPostion decides which of three sections holds the bar, and only
                        // that section's bars are listed. With position 0 no lists are built, and
                        // barInType stays InNormal.
                        FrameCAS frm = ipart.Value as FrameCAS;
                        if (frm != null)
                        {
                            GetCASPostion(frm);
                            _frm = frm;
                            if (frameCASPosition == 1)
                            {
                                SetFrameCASLeftList(frm);

                            }
                            else if (frameCASPosition == 2)
                            {
                                SetFrameCASCenterList(frm);
                            }
                            else if (frameCASPosition == 3)
                            {
                                SetFrameCASRightList(frm);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Left section. The vertical lists run from leftBar to InLeftBar over VBarListCASLeft, and
        /// the horizontal lists from bottomBar to InLeftTopBar over HBarListCASLeft. The split
        /// tests are those of SetBar and still use the whole frame's P1M, P2M and FrameWidthM.
        /// </summary>
        void SetFrameCASLeftList(FrameCAS frm)
        {
            VUpList.Add(frm.leftBar);
            VDownList.Add(frm.leftBar);
            // 外部CAS
            foreach (var item in frm.VBarListCASLeft)
            {
                if (Math.Abs(frm.P2M.y - item.P2M.y - frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                {
                    if (Math.Abs(frm.P1M.y - item.P1M.y + frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                    {
                        VUpList.Add(item);
                        continue;
                    }
                }
                VDownList.Add(item);
            }
            VUpList.Add(frm.InLeftBar);
            VDownList.Add(frm.InLeftBar);
            VUpList = VUpList.OrderBy(x => x.P1M.x).ToList();
            VDownList = VDownList.OrderBy(x => x.P1M.x).ToList();

            HLeftList.Add(frm.bottomBar);
            HRightList.Add(frm.bottomBar);
            // 外部CAS
            foreach (var item in frm.HBarListCASLeft)
            {
                if (Math.Abs(frm.P1M.x - item.P1M.x + frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                {
                    if (Math.Abs(frm.P2M.x - item.P2M.x - frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                    {
                        HLeftList.Add(item);
                        continue;
                    }
                }
                HRightList.Add(item);
            }
            HLeftList.Add(frm.InLeftTopBar);
            HRightList.Add(frm.InLeftTopBar);
            HLeftList = HLeftList.OrderBy(x => x.P1M.y).ToList();
            HRightList = HRightList.OrderBy(x => x.P1M.y).ToList();
        }
        /// <summary>
        /// Middle section. The vertical lists run from InLeftBar to InRightBar over VBarList, and
        /// the horizontal lists from bottomBar to ArcInBar over HBarList, with the same tests
        /// against the whole frame's bounds.
        /// </summary>
        void SetFrameCASCenterList(FrameCAS frm)
        {
            VUpList.Add(frm.InLeftBar);
            VDownList.Add(frm.InLeftBar);
            foreach (var item in frm.VBarList)
            {
                if (Math.Abs(frm.P2M.y - item.P2M.y - frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                {
                    if (Math.Abs(frm.P1M.y - item.P1M.y + frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                    {
                        VUpList.Add(item);
                        continue;
                    }
                }
                VDownList.Add(item);
            }
            VUpList.Add(frm.InRightBar);
            VDownList.Add(frm.InRightBar);
            VUpList = VUpList.OrderBy(x => x.P1M.x).ToList();
            VDownList = VDownList.OrderBy(x => x.P1M.x).ToList();

            HLeftList.Add(frm.bottomBar);
            HRightList.Add(frm.bottomBar);
            foreach (var item in frm.HBarList)
            {
                if (Math.Abs(frm.P1M.x - item.P1M.x + frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                {
                    if (Math.Abs(frm.P2M.x - item.P2M.x - frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                    {
                        HLeftList.Add(item);
                        continue;
                    }
                }
                HRightList.Add(item);
            }
            HLeftList.Add(frm.ArcInBar);
            HRightList.Add(frm.ArcInBar);
            HLeftList = HLeftList.OrderBy(x => x.P1M.y).ToList();
            HRightList = HRightList.OrderBy(x => x.P1M.y).ToList();
        }
        /// <summary>
        /// Right section. The vertical lists run from InRightBar to rightBar over VBarListCASRight,
        /// and the horizontal lists from bottomBar to InRightTopBar over HBarListCASRight, with the
        /// same tests.
        /// </summary>
        void SetFrameCASRightList(FrameCAS frm)
        {
            VUpList.Add(frm.InRightBar);
            VDownList.Add(frm.InRightBar);
            foreach (var item in frm.VBarListCASRight)
            {
                if (Math.Abs(frm.P2M.y - item.P2M.y - frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                {
                    if (Math.Abs(frm.P1M.y - item.P1M.y + frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                    {
                        VUpList.Add(item);
                        continue;
                    }
                }
                VDownList.Add(item);
            }
            VUpList.Add(frm.rightBar);
            VDownList.Add(frm.rightBar);
            VUpList = VUpList.OrderBy(x => x.P1M.x).ToList();
            VDownList = VDownList.OrderBy(x => x.P1M.x).ToList();

            HLeftList.Add(frm.bottomBar);
            HRightList.Add(frm.bottomBar);
            // 外部CAS
            foreach (var item in frm.HBarListCASRight)
            {
                if (Math.Abs(frm.P1M.x - item.P1M.x + frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon)
                {
                    if (Math.Abs(frm.P2M.x - item.P2M.x - frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                    {
                        HLeftList.Add(item);
                        continue;
                    }
                }
                HRightList.Add(item);
            }
            HLeftList.Add(frm.InRightTopBar);
            HRightList.Add(frm.InRightTopBar);
            HLeftList = HLeftList.OrderBy(x => x.P1M.y).ToList();
            HRightList = HRightList.OrderBy(x => x.P1M.y).ToList();
        }
        /// <summary>
        /// Finds the section by comparing AttachObject with the bars of each list: 2 for the middle
        /// lists, 1 for the left CAS lists, 3 for the right CAS lists. Lists are checked in that
        /// order and every match overwrites the value, so for a bar in several lists the later list
        /// decides.
        /// </summary>
        void GetCASPostion(FrameCAS frm)
        {
            // Reset first, so a bar from an earlier SetBar call cannot leave its section behind.
            frameCASPosition = 0;
            frm.HBarList.ForEach(x =>
            {
                if (x.AttachObject == _bar.AttachObject)
                {
                    frameCASPosition = 2;
                }
            });
            frm.VBarList.ForEach(x =>
            {
                if (x.AttachObject == _bar.AttachObject)
                {
                    frameCASPosition = 2;
                }
            });
            frm.HBarListCASLeft.ForEach(x =>
            {
                if (x.AttachObject == _bar.AttachObject)
                {
                    frameCASPosition = 1;
                }
            });
            frm.VBarListCASLeft.ForEach(x =>
            {
                if (x.AttachObject == _bar.AttachObject)
                {
                    frameCASPosition = 1;
                }
            });
            frm.HBarListCASRight.ForEach(x =>
            {
                if (x.AttachObject == _bar.AttachObject)
                {
                    frameCASPosition = 3;
                }
            });
            frm.VBarListCASRight.ForEach(x =>
            {
                if (x.AttachObject == _bar.AttachObject)
                {
                    frameCASPosition = 3;
                }
            });
        }
        /// <summary>
        /// Needs SetBar first and returns unchanged while no bar is set. Any barInType other than
        /// InArcBar takes the normal path.
        /// </summary>
        public void Refresh()
        {
            if (_bar == null)
            {
                return;
            }
            if (barInType == BarInType.InNormal)
            {
                RefreshNormal();
            }
            else if (barInType == BarInType.InArcBar)
            {
                RefreshInArc();
            }
            else
            {
                RefreshNormal();
            }
        }
        /// <summary>
        /// Sets the toggles for the bar's orientation, picks the default reference side and
        /// recomputes the shown distance. Setting isOn here can fire the DoValueChange listeners
        /// added in Init while the groups are only partly set. The explicit DoValueChange(true) at
        /// the end recomputes from the final state.
        /// </summary>
        public void RefreshNormal()
        {
            foreach (Transform item in JoinTypeGroupObject.transform)
            {
                Toggle tog = item.GetComponent<Toggle>();
                if (tog == null)
                {
                    continue;
                }
                switch (item.name)
                {
                    case "Top":
                        // Top and Bottom apply only to a horizontal bar, Left and Right only to a
                        // vertical one, and Center is always enabled. Only the toggle matching the
                        // bar's stored _barAlign is switched on; no toggle is switched off here.
                        if (_bar.IsVertical())
                        {
                            tog.interactable = false;
                        }
                        else
                        {
                            tog.interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Top)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Bottom":
                        if (_bar.IsVertical())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Bottom)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Left":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Left)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Right":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Right)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Center":
                        item.GetComponent<Toggle>().interactable = true;
                        if (_bar._barAlign == BarAlign.Center)
                        {
                            tog.isOn = true;
                        }
                        break;
                    default:
                        item.GetComponent<Toggle>().interactable = true;
                        break;
                }
            }
            // The reference side defaults to BarDown for a horizontal bar and BarLeft for a
            // vertical one, and refBarPos is set to match. BarUp and BarRight are enabled or
            // disabled but never selected here. For a bar that is neither horizontal nor vertical,
            // refBarPos keeps its earlier value.
            foreach (Transform item in PosGroupObject.transform)
            {
                Toggle tog = item.GetComponent<Toggle>();
                if (tog == null)
                {
                    continue;
                }
                switch (item.name)
                {
                    case "BarUp":
                        if (_bar.IsVertical())
                        {
                            tog.interactable = false;
                        }
                        else
                        {
                            tog.interactable = true;
                        }
                        break;
                    case "BarDown":
                        if (_bar.IsVertical())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar.IsHorizontal())
                        {
                            refBarPos = RefBarPos.Down;
                            tog.isOn = true;
                        }
                        break;
                    case "BarLeft":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar.IsVertical())
                        {
                            refBarPos = RefBarPos.Left;
                            tog.isOn = true;
                        }
                        break;
                    case "BarRight":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        break;
                    default:
                        item.GetComponent<Toggle>().interactable = true;
                        break;
                }
            }
            // The default side is kept as the before state that OnSubmitButtonClick sends in
            // PreData.RefBar.
            oriRefBarPos = refBarPos;
            DoValueChange(true);
        }
        /// <summary>
        /// Applies the same toggle rules and default reference side as RefreshNormal. The
        /// DoValueChange it ends with takes the arc path because barInType is InArcBar.
        /// </summary>
        public void RefreshInArc()
        {
            foreach (Transform item in JoinTypeGroupObject.transform)
            {
                Toggle tog = item.GetComponent<Toggle>();
                if (tog == null)
                {
                    continue;
                }
                switch (item.name)
                {
                    case "Top":
                        if (_bar.IsVertical())
                        {
                            tog.interactable = false;
                        }
                        else
                        {
                            tog.interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Top)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Bottom":
                        if (_bar.IsVertical())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Bottom)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Left":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Left)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Right":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar._barAlign == BarAlign.Right)
                        {
                            tog.isOn = true;
                        }
                        break;
                    case "Center":
                        item.GetComponent<Toggle>().interactable = true;
                        if (_bar._barAlign == BarAlign.Center)
                        {
                            tog.isOn = true;
                        }
                        break;
                    default:
                        item.GetComponent<Toggle>().interactable = true;
                        break;
                }
            }
            foreach (Transform item in PosGroupObject.transform)
            {
                Toggle tog = item.GetComponent<Toggle>();
                if (tog == null)
                {
                    continue;
                }
                switch (item.name)
                {
                    case "BarUp":
                        if (_bar.IsVertical())
                        {
                            tog.interactable = false;
                        }
                        else
                        {
                            tog.interactable = true;
                        }
                        break;
                    case "BarDown":
                        if (_bar.IsVertical())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar.IsHorizontal())
                        {
                            refBarPos = RefBarPos.Down;
                            tog.isOn = true;
                        }
                        break;
                    case "BarLeft":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        if (_bar.IsVertical())
                        {
                            refBarPos = RefBarPos.Left;
                            tog.isOn = true;
                        }
                        break;
                    case "BarRight":
                        if (_bar.IsHorizontal())
                        {
                            item.GetComponent<Toggle>().interactable = false;
                        }
                        else
                        {
                            item.GetComponent<Toggle>().interactable = true;
                        }
                        break;
                    default:
                        item.GetComponent<Toggle>().interactable = true;
                        break;
                }
            }
            oriRefBarPos = refBarPos;
            DoValueChange(true);
        }
        /// <summary>
        /// Serves as the listener for every toggle wired in Init and as the last step of each
        /// Refresh. Calls with false, which arrive when a toggle switches off, are ignored, so a
        /// change within a group recomputes for the toggle that came on.
        /// </summary>
        public void DoValueChange(bool check)
        {
            if (!check)
            {
                return;
            }
            if (barInType == BarInType.InNormal)
            {
                DoValueChangeNormal(check);
            }
            else if (barInType == BarInType.InArcBar)
            {
                DoValueChangeInArc(check);
            }
            else
            {
                DoValueChangeNormal(check);
            }
        }
        /// <summary>
        /// Measures the distance between _bar and its neighbour on the reference side and shows it,
        /// scaled by 1000, in the input field. The shown number becomes barValuePre, the baseline
        /// for the submitted offset. A bar that is first or last in its list, or not found in it,
        /// shows 0.
        /// </summary>
        public void DoValueChangeNormal(bool check)
        {
            if (!check)
            {
                return;
            }
            // Stays 0 unless a branch below finds the bar with neighbours on both sides.
            float barInOutDis = 0;
            BarAlign barAlign = BarAlign.Center;
            // Reads the align by toggle name exactly as OnSubmitButtonClick does, so the measured
            // edge and the submitted align agree.
            List<Toggle> toggles = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles().ToList();
            foreach (Toggle itempart in toggles)
            {
                if (itempart.isOn)
                {
                    switch (itempart.name)
                    {
                        case "Top":
                            barAlign = BarAlign.Top;
                            break;
                        case "Bottom":
                            barAlign = BarAlign.Bottom;
                            break;
                        case "Left":
                            barAlign = BarAlign.Left;
                            break;
                        case "Right":
                            barAlign = BarAlign.Right;
                            break;
                        default:
                            barAlign = BarAlign.Center;
                            break;
                    }
                    break;
                }
            }
            // Reads the reference side from the position toggles that are on. If more than one is
            // on, the last in child order wins; if none is on, refBarPos keeps its previous value.
            foreach (Transform item in PosGroupObject.transform)
            {
                Toggle tog = item.GetComponent<Toggle>();
                if (tog == null)
                {
                    continue;
                }
                if (tog.isOn)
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
                            refBarPos = RefBarPos.Null;
                            break;
                    }
                }
            }
            // 在框的边界处，处理原始列表和当前bar的关系
            if (_bar.IsVertical())
            {
                // Chooses the list with the same test SetBar used for VUpList, so the bar is
                // looked up in the list it was placed in.
                if (_frm != null && Math.Abs(_frm.P2M.y - _bar.P2M.y - _frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon
                    && Math.Abs(_frm.P1M.y - _bar.P1M.y + _frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                {
                    for (int i = 0; i < VUpList.Count; i++)
                    {
                        // The bar is found by its start point. Unity's Vector2 == compares within
                        // a small tolerance.
                        if (VUpList[i].P1M == _bar.P1M)
                        {
                            // The first and last entries are normally the frame side bars, which
                            // lack a neighbour on one side. They are skipped and the distance
                            // stays 0.
                            if (i <= 0)
                            {
                                continue;
                            }
                            if (i >= VUpList.Count - 1)
                            {
                                continue;
                            }
                            // Stays 0 when the reference side is neither Left nor Right, and the
                            // distance then becomes the bar's own coordinate.
                            float currentValue = 0;
                            if (refBarPos == RefBarPos.Left)
                            {
                                currentValue = VUpList[i - 1].AlignPM.x;
                            }
                            else if (refBarPos == RefBarPos.Right)
                            {
                                currentValue = VUpList[i + 1].AlignPM.x;
                            }
                            // The bar's own edge follows the align: Left uses P1M.x, Right P2M.x
                            // and Center the midpoint, while Top, Bottom and others fall back to
                            // AlignPM.x. The neighbour is always read at AlignPM.x. A bar from x
                            // 1.20 to 1.26 with Center gives 1.23; a left neighbour at 0.80 gives
                            // 0.43, shown as 430.
                            float oriValue = _bar.AlignPM.x;
                            if (barAlign == BarAlign.Left)
                            {
                                oriValue = _bar.P1M.x;
                            }
                            else if (barAlign == BarAlign.Right)
                            {
                                oriValue = _bar.P2M.x;
                            }
                            else if (barAlign == BarAlign.Center)
                            {
                                oriValue = 0.5f * (_bar.P1M.x + _bar.P2M.x);
                            }
                            barInOutDis = Math.Abs(oriValue - currentValue);
                        }
                    }
                }
                else
                {
                    // Every other vertical bar is looked up in VDownList under the same rules.
                    for (int i = 0; i < VDownList.Count; i++)
                    {
                        if (VDownList[i].P1M == _bar.P1M)
                        {
                            if (i <= 0)
                            {
                                continue;
                            }
                            if (i >= VDownList.Count - 1)
                            {
                                continue;
                            }
                            float currentValue = 0;
                            if (refBarPos == RefBarPos.Left)
                            {
                                currentValue = VDownList[i - 1].AlignPM.x;
                            }
                            else if (refBarPos == RefBarPos.Right)
                            {
                                currentValue = VDownList[i + 1].AlignPM.x;
                            }
                            float oriValue = _bar.AlignPM.x;
                            if (barAlign == BarAlign.Left)
                            {
                                oriValue = _bar.P1M.x;
                            }
                            else if (barAlign == BarAlign.Right)
                            {
                                oriValue = _bar.P2M.x;
                            }
                            else if (barAlign == BarAlign.Center)
                            {
                                oriValue = 0.5f * (_bar.P1M.x + _bar.P2M.x);
                            }
                            barInOutDis = Math.Abs(oriValue - currentValue);

                        }
                    }
                }
            }
            else if (_bar.IsHorizontal())
            {
                // Uses the test SetBar used for HLeftList, so the bar is found in the list it was
                // placed in.
                if (_frm != null && Math.Abs(_frm.P1M.x - _bar.P1M.x + _frm.FrameWidthM) <= VirtualCCHelper.FloatEpsilon
                    && Math.Abs(_frm.P2M.x - _bar.P2M.x - _frm.FrameWidthM) > VirtualCCHelper.FloatEpsilon)
                {
                    for (int i = 0; i < HLeftList.Count; i++)
                    {
                        if (HLeftList[i].P1M == _bar.P1M)
                        {
                            if (i <= 0)
                            {
                                continue;
                            }
                            if (i >= HLeftList.Count - 1)
                            {
                                continue;
                            }
                            float currentValue = 0;
                            // Horizontal P1 在左下 P2在右上
                            if (refBarPos == RefBarPos.Down)
                            {
                                // Down takes the neighbour at i - 1 in the list sorted by y, which
                                // is the one below, and Up the one above. Any other side leaves
                                // currentValue at 0.
                                currentValue = HLeftList[i - 1].AlignPM.y;
                            }
                            else if (refBarPos == RefBarPos.Up)
                            {
                                currentValue = HLeftList[i + 1].AlignPM.y;
                            }
                            // Bottom uses P1M.y, Top P2M.y and Center the midpoint; Left, Right
                            // and others fall back to AlignPM.y.
                            float oriValue = _bar.AlignPM.y;
                            if (barAlign == BarAlign.Bottom)
                            {
                                oriValue = _bar.P1M.y;
                            }
                            else if (barAlign == BarAlign.Top)
                            {
                                oriValue = _bar.P2M.y;
                            }
                            else if (barAlign == BarAlign.Center)
                            {
                                oriValue = 0.5f * (_bar.P1M.y + _bar.P2M.y);
                            }
                            barInOutDis = Math.Abs(oriValue - currentValue);
                        }
                    }
                }
                else
                {
                    // Every other horizontal bar is measured in HRightList the same way.
                    for (int i = 0; i < HRightList.Count; i++)
                    {
                        if (HRightList[i].P1M == _bar.P1M)
                        {
                            if (i <= 0)
                            {
                                continue;
                            }
                            if (i >= HRightList.Count - 1)
                            {
                                continue;
                            }
                            float currentValue = 0;
                            if (refBarPos == RefBarPos.Down)
                            {
                                currentValue = HRightList[i - 1].AlignPM.y;
                            }
                            else if (refBarPos == RefBarPos.Up)
                            {
                                currentValue = HRightList[i + 1].AlignPM.y;
                            }
                            float oriValue = _bar.AlignPM.y;
                            if (barAlign == BarAlign.Bottom)
                            {
                                oriValue = _bar.P1M.y;
                            }
                            else if (barAlign == BarAlign.Top)
                            {
                                oriValue = _bar.P2M.y;
                            }
                            else if (barAlign == BarAlign.Center)
                            {
                                oriValue = 0.5f * (_bar.P1M.y + _bar.P2M.y);
                            }
                            barInOutDis = Math.Abs(oriValue - currentValue);
                        }
                    }
                }
            }
            // The distance is scaled by 1000, rounded by RoundMM and formatted with MMAccuracy.
            // Setting the text also goes through the change subscription from Init, so barValue
            // follows it.
            _barValueInput.text = VirtualCCHelper.RoundMM(barInOutDis * 1000f).ToString(VirtualCCHelper.MMAccuracy);
            // Parsed back from the text rather than taken from barInOutDis, so it holds exactly
            // the rounded number on screen. An untouched field therefore submits an offset of 0.
            barValuePre = float.Parse(_barValueInput.text);
        }
        /// <summary>
        /// Reads the toggles and measures the same way as DoValueChangeNormal, but only for
        /// vertical bars and only against VArcList. A horizontal bar, or one that is first or last
        /// in VArcList, shows 0.
        /// </summary>
        public void DoValueChangeInArc(bool check)
        {
            if (!check)
            {
                return;
            }
            float barInOutDis = 0;
            BarAlign barAlign = BarAlign.Center;
            List<Toggle> toggles = JoinTypeGroupObject.GetComponent<ToggleGroup>().ActiveToggles().ToList();
            foreach (Toggle itempart in toggles)
            {
                if (itempart.isOn)
                {
                    switch (itempart.name)
                    {
                        case "Top":
                            barAlign = BarAlign.Top;
                            break;
                        case "Bottom":
                            barAlign = BarAlign.Bottom;
                            break;
                        case "Left":
                            barAlign = BarAlign.Left;
                            break;
                        case "Right":
                            barAlign = BarAlign.Right;
                            break;
                        default:
                            barAlign = BarAlign.Center;
                            break;
                    }
                    break;
                }
            }
            foreach (Transform item in PosGroupObject.transform)
            {
                Toggle tog = item.GetComponent<Toggle>();
                if (tog == null)
                {
                    continue;
                }
                if (tog.isOn)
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
                            refBarPos = RefBarPos.Null;
                            break;
                    }
                }
            }
            // No edge test is needed here, because SetBar put the frame sides and all arc bars
            // into the single VArcList.
            if (_bar.IsVertical())
            {
                for (int i = 0; i < VArcList.Count; i++)
                {
                    if (VArcList[i].P1M == _bar.P1M)
                    {
                        if (i <= 0)
                        {
                            continue;
                        }
                        if (i >= VArcList.Count - 1)
                        {
                            continue;
                        }
                        float currentValue = 0;
                        if (refBarPos == RefBarPos.Left)
                        {
                            currentValue = VArcList[i - 1].AlignPM.x;
                        }
                        else if (refBarPos == RefBarPos.Right)
                        {
                            currentValue = VArcList[i + 1].AlignPM.x;
                        }
                        float oriValue = _bar.AlignPM.x;
                        if (barAlign == BarAlign.Left)
                        {
                            oriValue = _bar.P1M.x;
                        }
                        else if (barAlign == BarAlign.Right)
                        {
                            oriValue = _bar.P2M.x;
                        }
                        else if (barAlign == BarAlign.Center)
                        {
                            oriValue = 0.5f * (_bar.P1M.x + _bar.P2M.x);
                        }
                        barInOutDis = Math.Abs(oriValue - currentValue);
                    }
                }
            }
            // Ends like DoValueChangeNormal, so the submitted offset is measured from this shown
            // number.
            _barValueInput.text = VirtualCCHelper.RoundMM(barInOutDis * 1000f).ToString(VirtualCCHelper.MMAccuracy);
            barValuePre = float.Parse(_barValueInput.text);
        }

    }
}
