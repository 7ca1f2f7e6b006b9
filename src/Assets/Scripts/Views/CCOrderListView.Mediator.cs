/*
 * Connects the order list view to project data loading: on registration it initializes the
 * injected view, then forwards each ProjectDataChangedSignal as a dispatch of the injected
 * MS_Main_ProjectDataLoad.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOrderListMediator : Mediator
    {
        [Inject]
        public CCOrderListView ccOrderListView { get; set; }

        [Inject]
        public MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad { get; set; }

        /// <summary>
        /// Init runs before the listener is added, so a signal raised during Init is not forwarded.
        /// </summary>
        public override void OnRegister()
        {
            ccOrderListView.Init();
            ccOrderListView.ProjectDataChangedSignal.AddListener(DoProjectDataChanged);
        }

        private void DoProjectDataChanged()
        {
            ms_Main_ProjectDataLoad.Dispatch();
        }
    }
}
