/*
 * Connects CCHomeFunctionsView to shared signals. After initialising the view, it forwards info
 * text to MS_Home_Info and converts the view's solution request into an
 * MS_Home_RequestSolutionData dispatch.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCHomeFunctionsMediator : Mediator
    {
        [Inject]
        public CCHomeFunctionsView ccHomeFunctionsView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Home_RequestSolutionData ms_Home_RequestSolutionData { get; set; }

        [Inject]
        public MS_Home_RequestFastSolutionData ms_Home_RequestFastSolutionData { get; set; }

        public override void OnRegister()
        {
            ccHomeFunctionsView.Init();

            ccHomeFunctionsView.InfoSignal.AddListener(info =>
            {
                ms_Main_Info.Dispatch(info);
            });

            // The request argument from this button is always 0.
            ccHomeFunctionsView.RequestSolutionSignal.AddListener(() => { ms_Home_RequestSolutionData.Dispatch(0); });
        }
    }
}
