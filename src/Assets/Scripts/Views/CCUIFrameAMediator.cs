/*
 * Connects a CCUIFrameAView to the application's signals once the mediator is registered.
 * OnRegister initialises the view and forwards each UIFrameAParameter the view dispatches to
 * MS_CommandCtr. It maps a background click to the view's cancel and MS_Return to its submit. Init
 * is called before any listener is added.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCUIFrameAMediator : Mediator
    {
        [Inject]
        public CCUIFrameAView ccUIFrameAView { get; set; }
        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }


        public override void OnRegister()
        {
            ccUIFrameAView.Init();
            ccUIFrameAView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameAView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameAView.OnCancelButtonClick();
        }

        private void DoClick(UIFrameAParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
