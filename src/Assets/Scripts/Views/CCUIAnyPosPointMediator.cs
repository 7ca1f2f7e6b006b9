/*
 * Wires the position-point joint panel to the shared signals. The panel's parameter is forwarded
 * to ms_Create, a backdrop click cancels the panel, and Enter submits it. OnRegister calls Init
 * first, because Init loads the item prefab and creates the item list that the panel's later
 * SetFrame needs.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCUIAnyPosPointMediator : Mediator
    {
        [Inject]
        public CCUIAnyPosPointView ccUIAnyPosPointView { get; set; }
        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }
        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_AnyReturn ms_Return { get; set; }
        
        public override void OnRegister()
        {
            this.ccUIAnyPosPointView.Init();
            this.ccUIAnyPosPointView.ClickSignal.AddListener(DoClick);
            this.ms_BackgroundClicked.AddListener(DoClickBackground);
            this.ms_Return.AddListener(DoReturn);
        }

        private void DoReturn()
        {
            this.ccUIAnyPosPointView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            this.ccUIAnyPosPointView.OnCancelButtonClick();
        }

        private void DoClick(UIAnyPosPointParameter parameter)
        {
            this.ms_Create.Dispatch(parameter);
        }
    }
}
