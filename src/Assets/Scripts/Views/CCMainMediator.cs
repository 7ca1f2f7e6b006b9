/*
 * Connects the main view's two load events to signals. OnRegister initializes the view, then
 * routes ProductDataLoad to dispatch MS_Main_DataLoad and ProjectDataLoad to dispatch
 * MS_Main_ProjectDataLoad.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCMainMediator : Mediator
    {

        [Inject]
        public CCMainView ccMainView { get; set; }

        [Inject]
        public MS_Main_DataLoad ms_Main_DataLoad { get; set; }

        [Inject]
        public MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad { get; set; }

        public override void OnRegister()
        {
            ccMainView.Init();
            ccMainView.ProductDataLoad.AddListener(DoDataLoad);
            ccMainView.ProjectDataLoad.AddListener(DoProjectDataLoad);
        }

        private void DoProjectDataLoad()
        {
            ms_Main_ProjectDataLoad.Dispatch();
        }

        void DoDataLoad()
        {
            ms_Main_DataLoad.Dispatch();
        }
    }
}
