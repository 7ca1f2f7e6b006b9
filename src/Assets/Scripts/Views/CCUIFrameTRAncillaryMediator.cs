/*
 * Connects the FrameTR ancillary dialog to shared signals. Parameters the view submits are
 * forwarded on MS_CommandCtr, a background click cancels the dialog, and MS_Return submits it.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCUIFrameTRAncillaryMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCUIFrameTRAncillaryView ccUIFrameTRAncillaryView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            // Init runs before any listener is attached, so the view's fields and buttons are
            // wired before a signal can reach it.
            ccUIFrameTRAncillaryView.Init();
            ccUIFrameTRAncillaryView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameTRAncillaryView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameTRAncillaryView.OnCancelButtonClick();
        }

        private void DoClick(UIFrameTRParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
