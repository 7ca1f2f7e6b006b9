/*
 * Connects CCUIFrameCAAncillaryView to the app's shared signals. On registration it initialises
 * the view and forwards each parameter from the view's ClickSignal to MS_CommandCtr. It also maps
 * MS_Return to the view's submit and MS_BackgroundClicked to its cancel. Both view methods return
 * early when the panel is hidden, so these shared signals have no effect on it while it is closed.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UGuiExtention;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;


namespace Assets.Scripts.Views
{
    public class CCUIFrameCAAncillaryMediator : Mediator
    {
        [Inject]
        public CCUIFrameCAAncillaryView ccUIFrameCAAncillaryView { get; set; }
        [Inject]
        public MS_CommandCtr ms_Create { get; set; }
        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            ccUIFrameCAAncillaryView.Init();
            ccUIFrameCAAncillaryView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(this.DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameCAAncillaryView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameCAAncillaryView.OnCancelButtonClick();
        }
        private void DoClick(UIFrameCAParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
