/*
 * Drives the free-frame drawing panel from a toggle. Turning the toggle on sets the shared CmdType
 * to Create_AnyFrame and shows GUIAnyFrame with a 0.5 s fade-in; turning it off does nothing here.
 * When the panel's UISHAnyFrameMgr reports a finished frame, the parameter goes out on
 * AnyFrameSignal and the panel is hidden. Init ends by fading the panel out over 0.05 s and then
 * deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Comm;
using UniRx;
using DG.Tweening;

namespace Assets.Scripts.Views
{
    public class CCOpeEleAnyFrameView : View
    {
        public GameObject SelfObject;
        public GameObject GUIAnyFrame;
        /// <summary>
        /// Private and never reassigned, so the Create_AnyFrame checks in Init's callbacks hold
        /// whenever they run.
        /// </summary>
        private SHCommandType type = SHCommandType.Create_AnyFrame;

        public Signal<AnyFrameParameter> AnyFrameSignal = new Signal<AnyFrameParameter>();

        #region Init
        internal void Init()
        {
            CanvasGroup initFrameCg = this.GUIAnyFrame.GetComponent<CanvasGroup>();

            this.SelfObject.GetComponent<Toggle>()
                .OnValueChangedAsObservable()
                .Subscribe(_value =>
                {
                    if (!_value)
                        return;
                    VirtualSunHouseHelper.CmdType = type;
                    if (type == SHCommandType.Create_AnyFrame)
                    {
                        GUIAnyFrame.SetActive(true);
                        // Without a CanvasGroup the panel is only activated and keeps whatever
                        // alpha it already has.
                        if(initFrameCg != null)
                        {
                            initFrameCg.DOFade(1, 0.5f);
                        }
                    }
                });

            UISHAnyFrameMgr frameMgr = GUIAnyFrame.GetComponent<UISHAnyFrameMgr>();
            if (frameMgr != null)
            {
                frameMgr.OnAnyFrameDetermined += new Action<AnyFrameParameter>(delegate (AnyFrameParameter FrameParameter)
                {
                    if (type == SHCommandType.Create_AnyFrame)
                    {
                        this.AnyFrameSignal.Dispatch(FrameParameter);
                        GUIAnyFrame.SetActive(false);
                    }
                });
            }

            if (initFrameCg != null)
            {
                initFrameCg.DOFade(0, 0.05f).OnComplete(() =>
                {
                    GUIAnyFrame.SetActive(false);
                });
            }
            else
            {
                GUIAnyFrame.SetActive(false);
            }
        }
        #endregion


    }
}
