/*
 * Mediator for the sync loading view. It forwards the view's info text to MS_Home_Info and turns
 * the view's remote-data request into MS_Home_RequestRemoteData. It also routes the boolean
 * MS_Home_ResponseRemoteData into DoRefresh, which shows or hides the sync panel.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCHomeLocalDataMediator : Mediator
    {
        [Inject]
        public CCHomeLocalDataView ccHomeLocalDataView { get; set; }

        [Inject]
        public MS_Home_RequestRemoteData ms_Home_RequestRemoteData { get; set; }

        [Inject]
        public MS_Home_ResponseRemoteData ms_Home_ResponseRemoteData { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Home_RequestSolutionData ms_Home_RequestSolutionData { get; set; }

        public override void OnRegister()
        {
            // Init may start the coroutine that raises RemoteDataLoadSignal. The listener below is
            // attached in the same frame, before that coroutine's wait ends, so the first dispatch
            // is still received.
            ccHomeLocalDataView.Init();

            ccHomeLocalDataView.InfoSignal.AddListener(value =>
            {
                ms_Main_Info.Dispatch(value);
            });

            ccHomeLocalDataView.RemoteDataLoadSignal.AddListener(() => { ms_Home_RequestRemoteData.Dispatch(); });

            ms_Home_ResponseRemoteData.AddListener(value =>
            {
                ccHomeLocalDataView.DoRefresh(value);
            });
        }
    }
}
