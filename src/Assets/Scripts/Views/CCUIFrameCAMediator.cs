/*
 * Hooks CCUIFrameCAView into the shared signals when the mediator registers. The view is
 * initialised before any listener is attached. Each UIFrameCAParameter the view raises on
 * ClickSignal is passed on to MS_CommandCtr, MS_Return calls the view's submit handler, and
 * MS_BackgroundClicked calls its cancel handler.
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
    public class CCUIFrameCAMediator : Mediator
    {
        [Inject]
        public CCUIFrameCAView ccUIFrameCAView { get; set; }
        [Inject]
        public MS_CommandCtr ms_Create { get; set; }
        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            ccUIFrameCAView.Init();
            ccUIFrameCAView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(this.DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameCAView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameCAView.OnCancelButtonClick();
        }
        private void DoClick(UIFrameCAParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
