/*
 * Registers CCUIFrameCASAncillaryView with the shared signals. After initialising the view, it
 * relays each UIFrameCASParameter from the view's ClickSignal to MS_CommandCtr. It runs the view's
 * submit handler on MS_Return and its cancel handler on MS_BackgroundClicked, so those signals
 * reach this view whenever they fire.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCUIFrameCASAncillaryMediator : Mediator
    {
        [Inject]
        public CCUIFrameCASAncillaryView ccUIFrameCASAncillaryView { get; set; }
        [Inject]
        public MS_CommandCtr ms_Create { get; set; }
        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            ccUIFrameCASAncillaryView.Init();
            ccUIFrameCASAncillaryView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(this.DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameCASAncillaryView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameCASAncillaryView.OnCancelButtonClick();
        }
        private void DoClick(UIFrameCASParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
