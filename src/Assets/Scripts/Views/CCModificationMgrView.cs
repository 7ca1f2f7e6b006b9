/*
 * Opens the editing panel that matches whatever scene object the user last clicked, using the
 * current object and the object-to-model map held in VirtualCCHelper. Init must run first: it
 * takes the shared background object and calls InitUI, which hides every panel and caches the
 * screen width used by the optional slide-in tweens. The parameterless OnModificationClick
 * resolves the clicked object, lifting a side bar to its parent, looks up its CCBase model and
 * hands it to the matching panel view before calling Refresh. The string overload handles clicks
 * on value labels: it climbs two parents to the label's owner, scans every registered model for
 * the frame that owns it, and opens an ancillary, frame or bar ancillary panel. Each panel it
 * opens also activates the background, and a click on this view's own Button resets the command
 * type and the three toggles.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;

using Assets.Scripts.Models;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Strange IoC view that routes a selected model object to one of many inspector-assigned
    /// panels. It keeps no model state of its own: the selection and the GameObject-to-CCBase map
    /// are read from VirtualCCHelper on every click.
    /// </summary>
    public class CCModificationMgrView : View
    {
        /// <summary>
        /// Shared backdrop taken from VirtualCCHelper.BackgroundObject in Init. Every branch that
        /// opens a panel activates it. Init is the only place in this class that deactivates it
        /// again.
        /// </summary>
        GameObject backGround;

        /// <summary>
        /// Panel roots assigned in the inspector. Each one is hidden by InitUI and activated by a
        /// click handler. Each must carry a RectTransform and the CCUI view component its handler
        /// asks for. GetComponent returns null otherwise, and the setter call that follows throws.
        /// </summary>
        public GameObject ModiFrame;
        public GameObject ModiFrameBEW;
        public GameObject ModiFrameTR;
        public GameObject ModiFrameSA;
        public GameObject ModiFrameCA;
        public GameObject ModiFrameCAS;
        public GameObject ModiFrameA;
        public GameObject ModiFrameTF;
        public GameObject ModiFrameUC;
        public GameObject ModiBar;
        public GameObject ModiLeaf;
        public GameObject ModiLeafInLeaf;
        public GameObject ModiDoubleLeaf;
        public GameObject ModiSash;
        public GameObject ModiFoldLeaf;
        /// <summary>
        /// These ancillary panels open only from the string overload of OnModificationClick.
        /// FrameTF, FrameA and FrameUC have no ancillary panel here, so label clicks on those
        /// frames reuse ModiFrameTF, ModiFrameA and ModiFrameUC.
        /// </summary>
        public GameObject ModiFrameAncillary;
        public GameObject ModiBarAncillary;
        public GameObject ModiFrameBEWAncillary;
        public GameObject ModiFrameTRAncillary;
        public GameObject ModiFrameSAAncillary;
        public GameObject ModiFrameCAAncillary;
        public GameObject ModiFrameCASAncillary;
        /// <summary>
        /// ModiJoinBar, ModiCornerBarGroup, ModiGlass, ModiSecurityFrame and ModiWall open only
        /// from the parameterless click handler, when the selected model's TypeName or runtime type
        /// matches.
        /// </summary>
        public GameObject ModiJoinBar;
        public GameObject ModiCornerBarGroup;
        public GameObject ModiGlass;
        public GameObject ModiSecurityFrame;
        public GameObject ModiWall;

        /// <summary>
        /// Toggles that ClearCmdAndPanel switches off. Each GameObject must have a Toggle
        /// component.
        /// </summary>
        public GameObject Btn_Mullion;
        public GameObject Btn_Leaf;
        public GameObject Btn_Fixed;

        /// <summary>
        /// Screen.width captured once in InitUI. The slide targets in both click handlers use this
        /// cached value rather than the current screen width, so a resize after Init does not move
        /// the targets.
        /// </summary>
        float screenWidth;

        // 0 slides the panels, any other value shows/hides them directly
        int effectType = 1;

        /// <summary>
        /// Returns the view to its idle state: no active command and none of the three tool toggles
        /// selected. It runs when this view's own Button is clicked and at the end of a bar
        /// ancillary label click.
        /// </summary>
        void ClearCmdAndPanel()
        {
            // CommandType.None is written to the static VirtualCCHelper, so any other code reading
            // CmdType sees the reset immediately.
            VirtualCCHelper.CmdType = CommandType.None;

            // Unity's Toggle.isOn setter raises onValueChanged when the value actually changes.
            // Listeners on a toggle that was on therefore run here, while a toggle already off
            // stays silent.
            Btn_Mullion.GetComponent<Toggle>().isOn = false;
            Btn_Leaf.GetComponent<Toggle>().isOn = false;
            Btn_Fixed.GetComponent<Toggle>().isOn = false;
        }

        /// <summary>
        /// Puts every panel into its hidden state and wires the reset click. It must run before
        /// either click handler, because both read screenWidth and expect the panels to start
        /// hidden.
        /// </summary>
        private void InitUI()
        {
            // Clicking this view's own GameObject, which must have a Button, clears the command
            // and toggles. The subscription lives as long as the Button's click stream, and a
            // second call to InitUI would add a second subscriber.
            this.gameObject.GetComponent<Button>().OnClickAsObservable().Subscribe(_ => ClearCmdAndPanel());

            // Tween length in seconds for the hide slide. At 0.01 the panels reach their hidden
            // position almost at once, and OnComplete then deactivates them.
            float fMoveTime = 0.01f;

            // Cached for the slide targets used in InitUI and in both click handlers.
            screenWidth = Screen.width;

            // effectType is 1 from its initializer, and nothing in this class assigns it
            // afterwards. The else branch therefore runs unless that initializer is changed to 0.
            if (effectType == 0)
            {
                // Slides each panel so its centre sits half its sizeDelta width plus 10 beyond
                // screenWidth. For example, with screenWidth 1920 and a width of 400 the target X
                // is 1920 + 200 + 10 = 2130, which puts the panel's left edge 10 pixels past the
                // right edge of the screen. Only after the tween completes is the panel
                // deactivated.
                ModiFrame.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrame.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrame.SetActive(false); });
                ModiFrameA.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameA.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameA.SetActive(false); });
                ModiFrameTF.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameTF.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameTF.SetActive(false); });
                ModiFrameUC.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameUC.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameUC.SetActive(false); });
                ModiFrameBEW.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameBEW.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameBEW.SetActive(false); });
                ModiFrameTR.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameTR.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameTR.SetActive(false); });
                ModiFrameSA.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameSA.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameSA.SetActive(false); });
                ModiFrameCA.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameCA.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameCA.SetActive(false); });
                ModiBar.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiBar.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiBar.SetActive(false); });
                ModiFrameCAS.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameCAS.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameCAS.SetActive(false); });
                ModiLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiLeaf.SetActive(false); });
                // This tween runs for 0.1 seconds instead of fMoveTime, so ModiLeafInLeaf takes
                // ten times as long as the others before its OnComplete deactivates it.
                ModiLeafInLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiLeafInLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, 0.1f).OnComplete(() => { ModiLeafInLeaf.SetActive(false); });
                ModiDoubleLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiDoubleLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiDoubleLeaf.SetActive(false); });
                ModiSash.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiSash.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiSash.SetActive(false); });
                ModiFoldLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFoldLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFoldLeaf.SetActive(false); });
                ModiFrameAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameAncillary.SetActive(false); });
                ModiFrameBEWAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameBEWAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameBEWAncillary.SetActive(false); });
                ModiFrameTRAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameTRAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameTRAncillary.SetActive(false); });
                ModiFrameSAAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameSAAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameSAAncillary.SetActive(false); });
                ModiFrameCAAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameCAAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameCAAncillary.SetActive(false); });
                ModiBarAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiBarAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiBarAncillary.SetActive(false); });
                ModiFrameCASAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiFrameCASAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiFrameCASAncillary.SetActive(false); });
                ModiJoinBar.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiJoinBar.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiJoinBar.SetActive(false); });
                ModiCornerBarGroup.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiCornerBarGroup.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiCornerBarGroup.SetActive(false); });
                ModiGlass.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiGlass.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiGlass.SetActive(false); });
                ModiSecurityFrame.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiSecurityFrame.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiSecurityFrame.SetActive(false); });
                // The hide tweens are fire-and-forget. InitUI returns before any OnComplete runs,
                // so the panels are still active for at least one tween update after Init
                // finishes.
                ModiWall.GetComponent<RectTransform>().DOMoveX(screenWidth + ModiWall.GetComponent<RectTransform>().sizeDelta.x * 0.5f + 10f, fMoveTime).OnComplete(() => { ModiWall.SetActive(false); });
            }
            else
            {
                // Without the slide effect, the panels are simply deactivated, and their positions
                // are left as laid out in the scene.
                ModiFrame.SetActive(false);
                ModiFrameA.SetActive(false);
                ModiFrameTF.SetActive(false);
                ModiFrameUC.SetActive(false);
                ModiFrameBEW.SetActive(false);
                ModiFrameTR.SetActive(false);
                ModiFrameSA.SetActive(false);
                ModiFrameCA.SetActive(false);
                ModiBar.SetActive(false);
                ModiFrameCAS.SetActive(false);
                ModiLeaf.SetActive(false);
                ModiLeafInLeaf.SetActive(false);
                ModiDoubleLeaf.SetActive(false);
                ModiSash.SetActive(false);
                ModiFoldLeaf.SetActive(false);
                ModiFrameAncillary.SetActive(false);
                ModiFrameBEWAncillary.SetActive(false);
                ModiFrameTRAncillary.SetActive(false);
                ModiFrameSAAncillary.SetActive(false);
                ModiFrameCAAncillary.SetActive(false);
                ModiBarAncillary.SetActive(false);
                ModiFrameCASAncillary.SetActive(false);
                ModiJoinBar.SetActive(false);
                ModiCornerBarGroup.SetActive(false);
                ModiGlass.SetActive(false);
                ModiSecurityFrame.SetActive(false);
                ModiWall.SetActive(false);
            }
        }

        /// <summary>
        /// Entry point for setup. It must be called before OnModificationClick, because both click
        /// handlers use backGround and screenWidth, which are only assigned here and in InitUI.
        /// </summary>
        internal void Init()
        {
            // Taken from the static helper, so VirtualCCHelper.BackgroundObject must already be
            // assigned. A null value throws on the next line.
            backGround = VirtualCCHelper.BackgroundObject;
            // The background is active while InitUI runs. It is hidden again at the end, so no
            // backdrop shows until a click handler opens a panel.
            backGround.SetActive(true);

            InitUI();

            // Leaves the backdrop hidden after setup. The click handlers are the only code in this
            // class that turns it on again.
            backGround.SetActive(false);
        }

        // 当前鼠标点击的Object
        public void OnModificationClick()
        {
            // Reads the current selection from VirtualCCHelper. With no selection there is nothing
            // to edit, so the method returns without touching any panel or the background.
            GameObject aGameObject = VirtualCCHelper.CurrentGameObject;
            if (aGameObject == null)
                return;

            // A SelfManager is optional. Objects without one are looked up in ObjectScript as they
            // are.
            SelfManager aSelfManager = aGameObject.GetComponent<SelfManager>();
            if (aSelfManager != null)
            {
                // typeName is compared with the string names of four BarPosition values. For
                // example, a piece whose typeName is "Left" matches, while any other name keeps
                // the clicked object as the lookup key.
                if (aSelfManager.typeName == BarPosition.Left.ToString()
                    || aSelfManager.typeName == BarPosition.Right.ToString()
                    || aSelfManager.typeName == BarPosition.Top.ToString()
                    || aSelfManager.typeName == BarPosition.Bottom.ToString())
                {
                    // A side bar piece is a child of the object registered in ObjectScript, so the
                    // lookup switches to the parent. This assumes the piece has a parent; a
                    // root-level match would throw here.
                    aGameObject = aGameObject.transform.parent.gameObject;
                }
            }

            // Only objects registered in ObjectScript open a panel. An unregistered click leaves
            // every panel and the background unchanged.
            if (VirtualCCHelper.ObjectScript.ContainsKey(aGameObject))
            {
                CCBase aCCBase;
                // TryGetValue repeats the lookup done by ContainsKey. A key mapped to null is
                // still skipped by the check below.
                VirtualCCHelper.ObjectScript.TryGetValue(aGameObject, out aCCBase);
                if (aCCBase != null)
                {
                    // The branches from here down are independent ifs rather than else-ifs. Every
                    // branch whose test matches opens its panel, so one model can open more than
                    // one panel when several tests hold.
                    if (aCCBase.TypeName == "Frame")
                    {
                        Frame aFrame = aCCBase as Frame;
                        if (aFrame != null)
                        {
                            // The panel is activated before the optional slide, so the tween moves
                            // a visible object.
                            ModiFrame.SetActive(true);
                            if (effectType == 0)
                            {
                                // Slides the panel's centre to screenWidth minus half its width,
                                // so its right edge lines up with the screen edge. For example,
                                // with 1920 and 400 the target X is 1720. The OnComplete callback
                                // is empty.
                                ModiFrame.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrame.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            // Model first, then Refresh: every branch in this method hands the
                            // model to the view before refreshing it, so the panel is redrawn from
                            // the clicked object.
                            CCUIFrameView aCCUIFrameView = ModiFrame.GetComponent<CCUIFrameView>();
                            aCCUIFrameView.SetFrame(aFrame);
                            aCCUIFrameView.Refresh();
                            // The backdrop is shown only once a panel has actually been bound. A
                            // TypeName match whose cast fails opens nothing.
                            backGround.SetActive(true);
                        }
                    }

                    // TypeName and the runtime type are both checked. A model whose TypeName says
                    // "FrameA" but which is not a FrameA opens no panel here.
                    if (aCCBase.TypeName == "FrameA")
                    {
                        FrameA aFrame = aCCBase as FrameA;
                        if (aFrame != null)
                        {
                            ModiFrameA.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameA.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameA.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameAView aCCUIFrameView = ModiFrameA.GetComponent<CCUIFrameAView>();
                            // This view takes its model through SetFrameA, whereas most of the
                            // frame views take theirs through SetFrame.
                            aCCUIFrameView.SetFrameA(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // ModiFrameTF is also opened by the string overload when a FrameTF label is
                    // clicked, because no separate ancillary panel exists for it.
                    if (aCCBase.TypeName == "FrameTF")
                    {
                        FrameTF aFrame = aCCBase as FrameTF;
                        if (aFrame != null)
                        {
                            ModiFrameTF.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameTF.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameTF.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameTFView aCCUIFrameView = ModiFrameTF.GetComponent<CCUIFrameTFView>();
                            aCCUIFrameView.SetFrameTF(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // ModiFrameUC is shared with the FrameUC label path in the string overload in
                    // the same way as ModiFrameTF.
                    if (aCCBase.TypeName == "FrameUC")
                    {
                        FrameUC aFrame = aCCBase as FrameUC;
                        if (aFrame != null)
                        {
                            ModiFrameUC.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameUC.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameUC.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameUCView aCCUIFrameView = ModiFrameUC.GetComponent<CCUIFrameUCView>();
                            aCCUIFrameView.SetFrameUC(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // This branch opens the regular FrameBEW panel. Label clicks on the same frame
                    // open ModiFrameBEWAncillary instead.
                    if (aCCBase.TypeName == "FrameBEW")
                    {
                        FrameBEW aFrame = aCCBase as FrameBEW;
                        if (aFrame != null)
                        {
                            ModiFrameBEW.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameBEW.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameBEW.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameBEWView aCCUIFrameView = ModiFrameBEW.GetComponent<CCUIFrameBEWView>();
                            aCCUIFrameView.SetFrame(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // This branch opens the regular FrameTR panel. Corner and top-height label
                    // clicks on a FrameTR open ModiFrameTRAncillary.
                    if (aCCBase.TypeName == "FrameTR")
                    {
                        FrameTR aFrame = aCCBase as FrameTR;
                        if (aFrame != null)
                        {
                            ModiFrameTR.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameTR.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameTR.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameTRView aCCUIFrameView = ModiFrameTR.GetComponent<CCUIFrameTRView>();
                            aCCUIFrameView.SetFrame(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // The regular panel for FrameSA models. Its ancillary panel is opened only by
                    // the string overload.
                    if (aCCBase.TypeName == "FrameSA")
                    {
                        FrameSA aFrame = aCCBase as FrameSA;
                        if (aFrame != null)
                        {
                            ModiFrameSA.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameSA.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameSA.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameSAView aCCUIFrameView = ModiFrameSA.GetComponent<CCUIFrameSAView>();
                            aCCUIFrameView.SetFrame(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // The regular panel for FrameCA models. A FrameCA can also be reached through
                    // the top-height label in the string overload.
                    if (aCCBase.TypeName == "FrameCA")
                    {
                        FrameCA aFrame = aCCBase as FrameCA;
                        if (aFrame != null)
                        {
                            ModiFrameCA.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameCA.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameCA.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameCAView aCCUIFrameView = ModiFrameCA.GetComponent<CCUIFrameCAView>();
                            aCCUIFrameView.SetFrame(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // Wall is matched by TypeName like the frames, and this is the only path in
                    // the class that opens ModiWall.
                    if (aCCBase.TypeName == "Wall")
                    {
                        Wall aWall = aCCBase as Wall;
                        if (aWall != null)
                        {
                            ModiWall.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiWall.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiWall.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIWallView aCCUIWallView = ModiWall.GetComponent<CCUIWallView>();
                            aCCUIWallView.SetWall(aWall);
                            aCCUIWallView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // The regular panel for FrameCAS models. Its ancillary panel is reached only
                    // from corner label clicks.
                    if (aCCBase.TypeName == "FrameCAS")
                    {
                        FrameCAS aFrame = aCCBase as FrameCAS;
                        if (aFrame != null)
                        {
                            ModiFrameCAS.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiFrameCAS.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameCAS.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIFrameCASView aCCUIFrameView = ModiFrameCAS.GetComponent<CCUIFrameCASView>();
                            aCCUIFrameView.SetFrame(aFrame);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // A JoinBar is matched by its TypeName string. If JoinBar also derives from
                    // Bar, the cast test below matches too and opens ModiBar as well.
                    if (aCCBase.TypeName == "JoinBar")
                    {
                        JoinBar aJoinBar = aCCBase as JoinBar;
                        if (aJoinBar != null)
                        {
                            ModiJoinBar.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiJoinBar.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiJoinBar.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUIJoinBarView aCCUIFrameView = ModiJoinBar.GetComponent<CCUIJoinBarView>();
                            aCCUIFrameView.SetJoinBar(aJoinBar);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // This branch is the only path that opens ModiCornerBarGroup.
                    if (aCCBase.TypeName == "CornerBarGroup")
                    {
                        CornerBarGroup aCornerBarGroup = aCCBase as CornerBarGroup;
                        if (aCornerBarGroup != null)
                        {
                            ModiCornerBarGroup.SetActive(true);
                            if (effectType == 0)
                            {
                                ModiCornerBarGroup.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiCornerBarGroup.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                            }
                            CCUICornerBarGroupView aCCUIFrameView = ModiCornerBarGroup.GetComponent<CCUICornerBarGroupView>();
                            aCCUIFrameView.SetCornerBarGroup(aCornerBarGroup);
                            aCCUIFrameView.Refresh();
                            backGround.SetActive(true);
                        }
                    }

                    // From here on, panels are chosen by the runtime type alone, not by TypeName.
                    // Any model whose class is Bar or derives from it opens the bar panel,
                    // whatever its TypeName.
                    Bar aBar = aCCBase as Bar;
                    if (aBar != null)
                    {
                        ModiBar.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiBar.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiBar.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIBarView aCCUIFrameView = ModiBar.GetComponent<CCUIBarView>();
                        aCCUIFrameView.SetBar(aBar);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);

                    }

                    Glass aGlass = aCCBase as Glass;
                    // A Glass opens its panel only when both hole lists exist. For example, a
                    // Glass with a null CircleHoleList opens nothing and leaves the background as
                    // it was.
                    if (aGlass != null && aGlass.CircleHoleList != null && aGlass.RectHoleList != null)
                    {
                        ModiGlass.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiGlass.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiGlass.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIGlassView aCCUIFrameView = ModiGlass.GetComponent<CCUIGlassView>();
                        aCCUIFrameView.SetGlass(aGlass);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }

                    // This test matches Leaf and every subclass of it. If LeafInLeaf, DoubleLeaf
                    // or FoldLeaf derive from Leaf, their own panels below open in addition to
                    // this one.
                    Leaf aLeaf = aCCBase as Leaf;
                    if (aLeaf != null)
                    {
                        ModiLeaf.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUILeafView aCCUIFrameView = ModiLeaf.GetComponent<CCUILeafView>();
                        aCCUIFrameView.SetLeaf(aLeaf);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }

                    // Matched by runtime type, so subclasses of SecurityFrame open this panel too.
                    SecurityFrame aSecurityFrame = aCCBase as SecurityFrame;
                    if (aSecurityFrame != null)
                    {
                        ModiSecurityFrame.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiSecurityFrame.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiSecurityFrame.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUISecurityFrameView aCCUIFrameView = ModiSecurityFrame.GetComponent<CCUISecurityFrameView>();
                        aCCUIFrameView.SetSecurityFrame(aSecurityFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }

                    // This view's setter is named SetLeaf but takes the LeafInLeaf model.
                    LeafInLeaf aLeafInLeaf = aCCBase as LeafInLeaf;
                    if (aLeafInLeaf != null)
                    {
                        ModiLeafInLeaf.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiLeafInLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiLeafInLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUILeafInLeafView aCCUIFrameView = ModiLeafInLeaf.GetComponent<CCUILeafInLeafView>();
                        aCCUIFrameView.SetLeaf(aLeafInLeaf);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }

                    // Matched by runtime type. The cast result is handed to SetDoubleLeaf.
                    DoubleLeaf aDobuleLeaf = aCCBase as DoubleLeaf;
                    if (aDobuleLeaf != null)
                    {
                        ModiDoubleLeaf.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiDoubleLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiDoubleLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIDoubleLeafView aCCUIFrameView = ModiDoubleLeaf.GetComponent<CCUIDoubleLeafView>();
                        aCCUIFrameView.SetDoubleLeaf(aDobuleLeaf);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }

                    // The test is against BaseSash, so every sash subclass opens the single
                    // ModiSash panel.
                    BaseSash aSash = aCCBase as BaseSash;
                    if (aSash != null)
                    {
                        ModiSash.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiSash.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiSash.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIBaseSashView aCCUIFrameView = ModiSash.GetComponent<CCUIBaseSashView>();
                        aCCUIFrameView.SetSash(aSash);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }

                    // The last check. If no test above matched, the method ends without showing
                    // any panel or the background.
                    FoldLeaf aFoldLeaf = aCCBase as FoldLeaf;
                    if (aFoldLeaf != null)
                    {
                        ModiFoldLeaf.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFoldLeaf.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFoldLeaf.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFoldLeafView aCCUIFrameView = ModiFoldLeaf.GetComponent<CCUIFoldLeafView>();
                        aCCUIFrameView.SetFoldLeaf(aFoldLeaf);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
            }
        }

        // 辅材界面赋值
        public void OnModificationClick(string _name)
        {
            // Same guard as the parameterless overload. The name identifies which value label was
            // clicked, and names outside the three groups below do nothing.
            GameObject aGameObject = VirtualCCHelper.CurrentGameObject;
            if (aGameObject == null)
                return;

            // Group for the corner size labels of a frame. The label object sits two levels below
            // the object that the frame's info label records as AttachObject.
            if (_name == "FrameHDownValue"
                || _name == "FrameVRightValue"
                || _name == "FrameHUpValue"
                || _name == "FrameVLeftValue")

            {
                // The grandparent of the clicked label is the key used to find the owning frame.
                // The clicked object must have at least two ancestors, or the parent access
                // throws.
                GameObject aFrameCornerBarAncillaryValue = VirtualCCHelper.CurrentGameObject.transform.parent.parent.gameObject;
                if (aFrameCornerBarAncillaryValue == null)
                    return;
                // The search result and a found flag. The flag lets the scan finish checking every
                // type branch for the current entry before leaving the loop.
                CCBase aFrameCCBase = null;
                bool bFrameCCBaseIsFind = false;
                // Scans every registered model. Dictionary enumeration order is unspecified, so if
                // two frames reference the same object, either one may be found first.
                foreach (KeyValuePair<GameObject, CCBase> aKeyValuePair in VirtualCCHelper.ObjectScript)
                {
                    // Each frame type checks only the info labels it is tested for here. For
                    // example, Frame checks hDown and vRight, while FrameBEW checks all four
                    // sides.
                    if (aKeyValuePair.Value.TypeName == "Frame")
                    {
                        Frame aFrame = aKeyValuePair.Value as Frame;
                        if (aFrame != null)
                        {
                            if (aFrame.hDownInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrame.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    if (aKeyValuePair.Value.TypeName == "FrameA")
                    {
                        FrameA aFrameA = aKeyValuePair.Value as FrameA;
                        if (aFrameA != null)
                        {
                            // FrameA is matched through its hUp label rather than hDown, together
                            // with vRight.
                            if (aFrameA.hUpInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameA.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    if (aKeyValuePair.Value.TypeName == "FrameTF")
                    {
                        FrameTF aFrameTF = aKeyValuePair.Value as FrameTF;
                        if (aFrameTF != null)
                        {
                            // FrameTF has an extra hUpW1 label, so it is matched through three
                            // labels.
                            if (aFrameTF.hUpInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameTF.hUpW1InfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameTF.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    if (aKeyValuePair.Value.TypeName == "FrameBEW")
                    {
                        FrameBEW aFrameBEW = aKeyValuePair.Value as FrameBEW;
                        if (aFrameBEW != null)
                        {
                            // FrameBEW is the only type here matched through all four side labels.
                            if (aFrameBEW.hDownInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameBEW.hUpInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameBEW.vLeftInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameBEW.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    // FrameTR, FrameSA, FrameCA, FrameCAS and FrameUC are matched through hDown
                    // and vRight only.
                    if (aKeyValuePair.Value.TypeName == "FrameTR")
                    {
                        FrameTR aFrameTR = aKeyValuePair.Value as FrameTR;
                        if (aFrameTR != null)
                        {
                            if (aFrameTR.hDownInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameTR.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    if (aKeyValuePair.Value.TypeName == "FrameSA")
                    {
                        FrameSA aFrame = aKeyValuePair.Value as FrameSA;
                        if (aFrame != null)
                        {
                            if (aFrame.hDownInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrame.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    if (aKeyValuePair.Value.TypeName == "FrameCA")
                    {
                        FrameCA aFrameCA = aKeyValuePair.Value as FrameCA;
                        if (aFrameCA != null)
                        {
                            if (aFrameCA.hDownInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameCA.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    if (aKeyValuePair.Value.TypeName == "FrameCAS")
                    {
                        FrameCAS aFrameCAS = aKeyValuePair.Value as FrameCAS;
                        if (aFrameCAS != null)
                        {
                            if (aFrameCAS.hDownInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameCAS.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    // FrameUC is matched with the same two labels as the types above it. It reuses
                    // the main FrameUC panel further down.
                    if (aKeyValuePair.Value.TypeName == "FrameUC")
                    {
                        FrameUC aFrameCA = aKeyValuePair.Value as FrameUC;
                        if (aFrameCA != null)
                        {
                            if (aFrameCA.hDownInfoLabel.AttachObject == aFrameCornerBarAncillaryValue
                                || aFrameCA.vRightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                            }
                        }
                    }

                    // The break is checked after all the type tests for the entry, so it stops the
                    // scan at the first entry that matched.
                    if (bFrameCCBaseIsFind)
                        break;
                }

                // No frame owns this label, so the click is logged and ignored, and no panel or
                // background is shown.
                if (aFrameCCBase == null)
                {
                    Debug.Log("CCModificationMgrView  GetBaseFrame Error!");
                    return;
                }

                // An else-if chain, so exactly one panel opens for the found frame. Frame, BEW,
                // TR, SA, CA and CAS get their ancillary panels, while TF, A and UC get their
                // regular panels.
                if (aFrameCCBase.TypeName == "Frame")
                {
                    Frame aFrame = aFrameCCBase as Frame;
                    if (aFrame != null)
                    {
                        // Activated before the optional slide, as in the parameterless handler.
                        ModiFrameAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameAncillaryView aCCUIFrameView = ModiFrameAncillary.GetComponent<CCUIFrameAncillaryView>();
                        // CCUIFrameAncillaryView receives the whole Frame model rather than the
                        // clicked label.
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameBEW")
                {
                    FrameBEW aFrame = aFrameCCBase as FrameBEW;
                    if (aFrame != null)
                    {
                        // Same pattern: activate, optionally slide to the right edge, bind the
                        // frame, refresh and show the backdrop.
                        ModiFrameBEWAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameBEWAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameBEWAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameBEWAncillaryView aCCUIFrameView = ModiFrameBEWAncillary.GetComponent<CCUIFrameBEWAncillaryView>();
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameTR")
                {
                    FrameTR aFrame = aFrameCCBase as FrameTR;
                    if (aFrame != null)
                    {
                        // This ancillary panel is also reached from the FrameTopHeightValue path
                        // below.
                        ModiFrameTRAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameTRAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameTRAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameTRAncillaryView aCCUIFrameView = ModiFrameTRAncillary.GetComponent<CCUIFrameTRAncillaryView>();
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameSA")
                {
                    FrameSA aFrame = aFrameCCBase as FrameSA;
                    if (aFrame != null)
                    {
                        ModiFrameSAAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameSAAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameSAAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameSAAncillaryView aCCUIFrameView = ModiFrameSAAncillary.GetComponent<CCUIFrameSAAncillaryView>();
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameCA")
                {
                    FrameCA aFrame = aFrameCCBase as FrameCA;
                    if (aFrame != null)
                    {
                        // Shared with the FrameTopHeightValue path for FrameCA models.
                        ModiFrameCAAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameCAAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameCAAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameCAAncillaryView aCCUIFrameView = ModiFrameCAAncillary.GetComponent<CCUIFrameCAAncillaryView>();
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameCAS")
                {
                    FrameCAS aFrame = aFrameCCBase as FrameCAS;
                    if (aFrame != null)
                    {
                        ModiFrameCASAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameCASAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameCASAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameCASAncillaryView aCCUIFrameView = ModiFrameCASAncillary.GetComponent<CCUIFrameCASAncillaryView>();
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameTF")
                {
                    // FrameTF has no ancillary panel here, so the regular FrameTF panel opens,
                    // bound through SetFrameTF.
                    FrameTF aFrame = aFrameCCBase as FrameTF;
                    if (aFrame != null)
                    {
                        ModiFrameTF.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameTF.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameTF.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameTFView aCCUIFrameView = ModiFrameTF.GetComponent<CCUIFrameTFView>();
                        aCCUIFrameView.SetFrameTF(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameA")
                {
                    // FrameA also falls back to its regular panel, bound through SetFrameA.
                    FrameA aFrame = aFrameCCBase as FrameA;
                    if (aFrame != null)
                    {
                        ModiFrameA.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameA.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameA.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameAView aCCUIFrameView = ModiFrameA.GetComponent<CCUIFrameAView>();
                        aCCUIFrameView.SetFrameA(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameUC")
                {
                    // FrameUC is the last fallback and opens its regular panel. A found frame of
                    // any other TypeName opens nothing.
                    FrameUC aFrame = aFrameCCBase as FrameUC;
                    if (aFrame != null)
                    {
                        ModiFrameUC.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameUC.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameUC.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameUCView aCCUIFrameView = ModiFrameUC.GetComponent<CCUIFrameUCView>();
                        aCCUIFrameView.SetFrameUC(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
            }

            // Group for bar ancillary labels, including the arc label. These labels belong to a
            // bar ancillary group object two levels up.
            if (_name == "VLeftValue"
                || _name == "VRightValue"
                || _name == "HUpValue"
                || _name == "HDownValue"
                || _name == "ArcHUpValue")
            {
                // The grandparent is the object that a frame's bar info entry records as
                // AttachObject. It must also carry a BarAncillaryData component, which is used
                // below.
                GameObject aBarAncillaryGroup = VirtualCCHelper.CurrentGameObject.transform.parent.parent.gameObject;
                if (aBarAncillaryGroup == null)
                    return;
                CCBase aFrameCCBase = null;
                bool bFrameCCBaseIsFind = false;
                // Unlike the corner search, this scan ignores TypeName and uses the runtime type.
                // Any model that is a Frame or derives from it is searched.
                foreach (KeyValuePair<GameObject, CCBase> aKeyValuePair in VirtualCCHelper.ObjectScript)
                {

                    Frame aFrame = aKeyValuePair.Value as Frame;
                    if (aFrame != null)
                    {
                        // The vertical bar entries are checked first. The break leaves only this
                        // inner loop.
                        for (int i = 0; i < aFrame.VBarInfoList.Count; i++)
                        {
                            if (aFrame.VBarInfoList[i].AttachObject == aBarAncillaryGroup)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                                break;
                            }
                        }

                        // The horizontal bar list is still scanned after a vertical match. A
                        // further match can only reassign the same frame.
                        for (int i = 0; i < aFrame.HBarInfoList.Count; i++)
                        {
                            if (aFrame.HBarInfoList[i].AttachObject == aBarAncillaryGroup)
                            {
                                aFrameCCBase = aKeyValuePair.Value;
                                bFrameCCBaseIsFind = true;
                                break;
                            }
                        }
                    }

                    // Leaves the dictionary scan as soon as the current frame owns the group.
                    if (bFrameCCBaseIsFind)
                        break;
                }

                // No owning frame was found, so the click is logged and ignored.
                if (aFrameCCBase == null)
                {
                    Debug.Log("CCModificationMgrView  GetBaseFrame Error!");
                    return;
                }

                // The component on the group object supplies the four bars. If it is missing, the
                // next line throws before any panel opens.
                BarAncillaryData aBarAncillaryData = aBarAncillaryGroup.GetComponent<BarAncillaryData>();
                // A new BarAncillaryGroup is built from the four bars in the order left, right,
                // top, down, so the panel gets a fresh wrapper on each click.
                BarAncillaryGroup aBarAncillaryGroup1 = new BarAncillaryGroup(aBarAncillaryData.LeftBar, aBarAncillaryData.RightBar, aBarAncillaryData.TopBar, aBarAncillaryData.DownBar);
                ModiBarAncillary.SetActive(true);
                if (effectType == 0)
                {
                    ModiBarAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiBarAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                }
                CCUIBarAncillaryView aCCUIFrameView = ModiBarAncillary.GetComponent<CCUIBarAncillaryView>();
                // The owning frame is passed along with the bar group, so the panel has both the
                // bars and the frame they belong to.
                aCCUIFrameView.SetBarGroup(aBarAncillaryGroup1, aFrameCCBase);
                aCCUIFrameView.Refresh();
                backGround.SetActive(true);
                // Only this path also resets the command type and the tool toggles after opening
                // its panel. The frame-label paths leave them unchanged.
                ClearCmdAndPanel();
            }

            // Group for the top-height label, which only FrameTR and FrameCA are searched for.
            if (_name == "FrameTopHeightValue")
            {
                // Same two-level climb as the other label paths.
                GameObject aFrameCornerBarAncillaryValue = VirtualCCHelper.CurrentGameObject.transform.parent.parent.gameObject;
                if (aFrameCornerBarAncillaryValue == null)
                    return;
                CCBase aFrameCCBase = null;
                // There is no found flag here. Each break leaves the foreach directly at the first
                // matching frame.
                foreach (KeyValuePair<GameObject, CCBase> aKeyValuePair in VirtualCCHelper.ObjectScript)
                {
                    if (aKeyValuePair.Value.TypeName == "FrameTR")
                    {
                        FrameTR aFrameTR = aKeyValuePair.Value as FrameTR;
                        // A FrameTR matches when its top-height label is attached to the
                        // grandparent object.
                        if (aFrameTR != null && aFrameTR.vTopHeightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                        {
                            aFrameCCBase = aKeyValuePair.Value;
                            break;
                        }
                    }

                    // A FrameCA is tested the same way, through its own top-height label.
                    if (aKeyValuePair.Value.TypeName == "FrameCA")
                    {
                        FrameCA aFrameA = aKeyValuePair.Value as FrameCA;
                        if (aFrameA != null && aFrameA.vTopHeightInfoLabel.AttachObject == aFrameCornerBarAncillaryValue)
                        {
                            aFrameCCBase = aKeyValuePair.Value;
                            break;
                        }
                    }
                }

                // No FrameTR or FrameCA owns this label, so the click is logged and ignored.
                if (aFrameCCBase == null)
                {
                    Debug.Log("CCModificationMgrView  GetBaseFrame Error!");
                    return;
                }

                // The search found either a FrameTR or a FrameCA, so this two-way chain opens the
                // matching ancillary panel.
                if (aFrameCCBase.TypeName == "FrameTR")
                {
                    FrameTR aFrame = aFrameCCBase as FrameTR;
                    if (aFrame != null)
                    {
                        ModiFrameTRAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameTRAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameTRAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameTRAncillaryView aCCUIFrameView = ModiFrameTRAncillary.GetComponent<CCUIFrameTRAncillaryView>();
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
                else if (aFrameCCBase.TypeName == "FrameCA")
                {
                    // FrameCA opens the same ancillary panel that its corner labels open.
                    FrameCA aFrame = aFrameCCBase as FrameCA;
                    if (aFrame != null)
                    {
                        ModiFrameCAAncillary.SetActive(true);
                        if (effectType == 0)
                        {
                            ModiFrameCAAncillary.GetComponent<RectTransform>().DOMoveX(screenWidth - ModiFrameCAAncillary.GetComponent<RectTransform>().sizeDelta.x * 0.5f, 0.5f).OnComplete(() => { });
                        }
                        CCUIFrameCAAncillaryView aCCUIFrameView = ModiFrameCAAncillary.GetComponent<CCUIFrameCAAncillaryView>();
                        aCCUIFrameView.SetFrame(aFrame);
                        aCCUIFrameView.Refresh();
                        backGround.SetActive(true);
                    }
                }
            }
        }
    }
}
