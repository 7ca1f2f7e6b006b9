/*
 * Connects CCHomeFastToolView to application-wide signals. On registration it initialises the
 * view, forwards the view's info text to MS_Home_Info, and turns the view's fast-solution request
 * into a dispatch of MS_Home_RequestFastSolutionData.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCHomeFastToolMediator : Mediator
    {
        [Inject]
        public CCHomeFastToolView ccHomeFastToolView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Home_RequestFastSolutionData ms_Home_RequestFastSolutionData { get; set; }

        public override void OnRegister()
        {
            // Init runs before the listeners are added; the view dispatches only on button clicks,
            // so nothing is lost in between.
            ccHomeFastToolView.Init();

            ccHomeFastToolView.InfoSignal.AddListener(DoInfo);
            ccHomeFastToolView.RequestFastSolutionSignal.AddListener(() => { ms_Home_RequestFastSolutionData.Dispatch(); });
        }

        private void DoInfo(string obj)
        {
            ms_Main_Info.Dispatch(obj);
        }
    }
}
