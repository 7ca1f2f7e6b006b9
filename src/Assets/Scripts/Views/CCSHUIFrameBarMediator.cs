/*
 * Wires the frame arc height panel to the shared signals. The panel's parameter goes to ms_Create,
 * a backdrop click cancels the panel, and Enter submits it. OnRegister calls Init before adding
 * listeners, so the view's buttons and its hidden start state are ready before any shared signal
 * is handled.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCSHUIFrameBarMediator : Mediator
    {
        [Inject]
        public CCSHUIFrameBarView ccUIFrameBarView { get; set; }
        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }
        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_AnyReturn ms_Return { get; set; }
        
        public override void OnRegister()
        {
            ccUIFrameBarView.Init();
            ccUIFrameBarView.ClickSignal.AddListener(DoClick);
            this.ms_BackgroundClicked.AddListener(DoClickBackground);
            this.ms_Return.AddListener(DoReturn);
        }

        private void DoReturn()
        {
            this.ccUIFrameBarView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            this.ccUIFrameBarView.OnCancelButtonClick();
        }

        /// <summary>
        /// Only the parameter type differs from the other panel mediators, and all of them feed the
        /// same ms_Create command signal.
        /// </summary>
        private void DoClick(UIAnyFrameBarParameter parameter)
        {
            this.ms_Create.Dispatch(parameter);
        }
    }
}
