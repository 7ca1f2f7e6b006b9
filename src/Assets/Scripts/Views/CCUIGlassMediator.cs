/*
 * Connects CCUIGlassView to application signals: on registration it initializes the view, passes
 * the view's click parameter on to MS_CommandCtr, treats a background click as cancel and treats a
 * return signal as submit.
 */
using Assets.Scripts.CCCamera;
using Assets.Scripts.Comm;
using Assets.Scripts.Common;
using Assets.Scripts.Models;
using Assets.Scripts.Services;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UGuiExtention;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// CC框具体尺寸绘制界面Mediator
    /// </summary>
    public class CCUIGlassMediator : Mediator
    {
        public CCUIGlassMediator()
        {
        }
        [Inject]
        public CCUIGlassView ccUIGlassView
        {
            get;
            set;
        }
        [Inject]
        public MS_CommandCtr ms_Create
        {
            get;
            set;
        }
        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked
        {
            get;
            set;
        }
        [Inject]
        public MS_Return ms_Return
        {
            get;
            set;
        }
        public override void OnRegister()
        {
            // Init runs before any listener is added, so the view is set up before signals can
            // reach it.
            ccUIGlassView.Init();
            ccUIGlassView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }
        private void DoReturn()
        {
            ccUIGlassView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIGlassView.OnCancelButtonClick();
        }

        private void DoClick(UIGlassParameter parameter)
        {
            // The parameter is forwarded as received, with no change.
            ms_Create.Dispatch(parameter);
        }
    }
}
