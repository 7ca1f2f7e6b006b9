/*
 * Connects CCUIFrameBEWAncillaryView to the command and global input signals. OnRegister
 * initialises the view, forwards each submitted UIFrameBEWParameter to MS_CommandCtr, and maps
 * MS_Return to submit and MS_BackgroundClicked to cancel. Both global signals reach the view even
 * while its panel is hidden; the view's own active check makes them do nothing then.
 */
using Assets.Scripts.Extention;
using Assets.Scripts.Models;
using Assets.Scripts.Services;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCUIFrameBEWAncillaryMediator : Mediator
    {
        [Inject]
        public CCUIFrameBEWAncillaryView ccUIFrameBEWAncillaryView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_Return ms_Return { get; set; }
        public override void OnRegister()
        {
            ccUIFrameBEWAncillaryView.Init();
            ccUIFrameBEWAncillaryView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);


        }

        private void DoReturn()
        {
            ccUIFrameBEWAncillaryView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameBEWAncillaryView.OnCancelButtonClick();
        }

        private void DoClick(UIFrameBEWParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
