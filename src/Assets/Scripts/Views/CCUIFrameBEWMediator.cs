/*
 * Wires CCUIFrameBEWView to the command and global input signals. OnRegister calls Init on the
 * injected view before adding any listener. After that, each UIFrameBEWParameter from the view's
 * ClickSignal is forwarded to MS_CommandCtr, MS_Return calls the view's submit handler, and
 * MS_BackgroundClicked calls its cancel handler.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Services;
using Assets.Scripts.Signals;
using Assets.Scripts.UI;
using Newtonsoft.Json;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCUIFrameBEWMediator : Mediator
    {
        [Inject]
        public CCUIFrameBEWView ccUIFrameBEWView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_Return ms_Return { get; set; }
        public override void OnRegister()
        {
            ccUIFrameBEWView.Init();
            ccUIFrameBEWView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);


        }

        private void DoReturn()
        {
            ccUIFrameBEWView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameBEWView.OnCancelButtonClick();
        }

        private void DoClick(UIFrameBEWParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }

    }
}
