/*
 * Connects CCUIFrameCASView to application signals. On registration it initialises the view,
 * forwards the view's ClickSignal parameters to MS_CommandCtr, treats a background click as cancel
 * and treats MS_Return as submit.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCUIFrameCASMediator : Mediator
    {
        [Inject]
        public CCUIFrameCASView ccUIFrameCASView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            // Init runs before any listener is added, so the view's references exist before a
            // signal can reach it.
            ccUIFrameCASView.Init();

            ccUIFrameCASView.ClickSignal.AddListener(DoClick);

            ms_BackgroundClicked.AddListener(DoClickBackground);


            ms_Return.AddListener(DoReturn);
        }

        private void DoReturn()
        {
            // Submit returns early when the dialog is hidden, so a return signal does nothing
            // then.
            ccUIFrameCASView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameCASView.OnCancelButtonClick();
        }

        private void DoClick(Models.UIFrameCASParameter parameter)
        {
            this.ms_Create.Dispatch(parameter);
        }
    }
}
