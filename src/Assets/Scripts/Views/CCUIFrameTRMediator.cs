/*
 * Connects CCUIFrameTRView to shared signals. The view's submitted parameters are forwarded on
 * MS_CommandCtr, a background click cancels the dialog, and MS_Return submits it.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCUIFrameTRMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCUIFrameTRView ccUIFrameTRView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            ccUIFrameTRView.Init();
            ccUIFrameTRView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        /// <summary>
        /// Detaches the mediator from the shared background and return signals, so a removed view
        /// no longer receives them. ClickSignal belongs to the view and is left as is.
        /// </summary>
        public override void OnRemove()
        {
            ms_BackgroundClicked.RemoveListener(DoClickBackground);
            ms_Return.RemoveListener(DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameTRView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameTRView.OnCancelButtonClick();
        }

        private void DoClick(UIFrameTRParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
