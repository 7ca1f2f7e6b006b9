/*
 * Connects the projects tab to the main signals. MS_Main_ProjectDataLoad reloads the project list
 * and then dispatches MS_Main_ProjectDataFilter, on which CCProjectDBView redraws the current
 * project's designs. The view's own filter requests go out the same way.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCProjectsMgrMediator : Mediator
    {
        [Inject]
        public CCProjectsMgrView ccProjectsMgrView { get; set; }

        [Inject]
        public MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad { get; set; }

        [Inject]
        public MS_Main_ProjectDataFilter ms_Main_ProjectDataFilter { get; set; }

        public override void OnRegister()
        {
            ccProjectsMgrView.Init();
            ccProjectsMgrView.FilterSignal.AddListener(ms_Main_ProjectDataFilter.Dispatch);
            ms_Main_ProjectDataLoad.AddListener(() =>
            {
                ccProjectsMgrView.DoDataLoad();
                ms_Main_ProjectDataFilter.Dispatch();
            });
        }
    }
}
