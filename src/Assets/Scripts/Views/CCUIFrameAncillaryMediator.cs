/*
 * Binds a CCUIFrameAncillaryView to the shared signals. On registration it calls the view's Init
 * and passes every UIFrameParameter from the view's ClickSignal on to MS_CommandCtr. It treats
 * MS_BackgroundClicked as cancel and MS_Return as submit. Both view methods return at once when
 * the object they check is inactive, so these signals change nothing while the panel is closed.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCUIFrameAncillaryMediator : Mediator
    {
        [Inject]
        public CCUIFrameAncillaryView ccUIFrameAncillaryView { get; set; }
        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }
        public override void OnRegister()
        {
            ccUIFrameAncillaryView.Init();
            ccUIFrameAncillaryView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameAncillaryView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameAncillaryView.OnCancelButtonClick();
        }

        private void DoClick(UIFrameParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
