/*
 * Wires the mullion bar panel to the shared signals. The panel's ClickSignal parameter is
 * forwarded to ms_Create, a backdrop click cancels the panel, and Enter submits it. OnRegister
 * initialises the view before adding listeners, so the buttons and the hidden start state exist
 * before any signal arrives.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCSHUIBarMediator : Mediator
    {
        [Inject]
        public CCSHUIBarView ccUIBarView { get; set; }
        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }
        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_AnyReturn ms_Return { get; set; }
        
        public override void OnRegister()
        {
            this.ccUIBarView.Init();
            this.ccUIBarView.ClickSignal.AddListener(DoClick);
            this.ms_BackgroundClicked.AddListener(DoClickBackground);
            this.ms_Return.AddListener(DoReturn);
        }

        /// <summary>
        /// Every panel mediator listens to the same return signal, and each view's active check
        /// decides which one acts.
        /// </summary>
        private void DoReturn()
        {
            this.ccUIBarView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            this.ccUIBarView.OnCancelButtonClick();
        }

        private void DoClick(UIAnyBarParameter parameter)
        {
            this.ms_Create.Dispatch(parameter);
        }
    }
}
