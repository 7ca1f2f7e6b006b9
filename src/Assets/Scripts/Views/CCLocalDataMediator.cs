/*
 * Connects the local-data view to the application's signals. Each view signal is forwarded to an
 * injected signal with the same purpose, so other code can react to loading, info messages and the
 * refresh without holding the view. The listeners are attached before the view's Init runs,
 * because Init can dispatch the refresh before it returns.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Views;
using Assets.Scripts.Signals;
using Assets.Scripts.Manager;

namespace Assets.Scripts.Views
{
    public class CCLocalDataMediator : Mediator
    {

        [Inject]
        public CCLocalDataView ccLocalDataView { get; set; }

        [Inject]
        public MS_Main_DataLoad ms_Main_DataLoad { get; set; }

        [Inject]
        public MS_Main_RemotoDataLoad ms_Main_RemotoDataLoad { get; set; }

        [Inject]
        public MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad { get; set; }

        [Inject]
        public MS_Main_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Main_Refrence ms_Main_Refrence { get; set; }

        public override void OnRegister()
        {
            // Each handler below only re-dispatches. Signals without a payload pass nothing, and
            // the info signal passes its message string through unchanged.
            ccLocalDataView.DataLoadSignal.AddListener(DoDataLoad);
            ccLocalDataView.RemoteDataLoadSignal.AddListener(DoRemoteDataLoad);
            ccLocalDataView.ProjectDataLoadSignal.AddListener(DoProjectDataLoad);
            ccLocalDataView.InfoSignal.AddListener(DoInfo);
            // The refresh listener is an inline delegate, so it cannot be removed by name later.
            // It forwards to the injected refresh signal.
            ccLocalDataView.RefrenceSignal.AddListener(delegate {
                ms_Main_Refrence.Dispatch();
            });
            // Init starts the server sync. Its request callback and loading coroutine dispatch the
            // signals that are wired above; after a completed sync it dispatches the refresh at once.
            ccLocalDataView.Init();

        }

        private void DoRemoteDataLoad()
        {
            ms_Main_RemotoDataLoad.Dispatch();
        }

        private void DoDataLoad()
        {
            ms_Main_DataLoad.Dispatch();
        }

        private void DoProjectDataLoad()
        {
            ms_Main_ProjectDataLoad.Dispatch();
        }

        /// <summary>
        /// The string is the message text the view produces, such as a server sync error.
        /// </summary>
        private void DoInfo(string obj)
        {
            ms_Main_Info.Dispatch(obj);
        }
    }
}
