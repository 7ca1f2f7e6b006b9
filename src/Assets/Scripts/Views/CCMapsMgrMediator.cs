/*
 * Connects the products tab to the main signals. MS_Main_DataLoad reloads the category list and
 * then asks for a filter pass; MS_Main_DataFilter rebuilds the map tiles. The view's own filter
 * requests go out as MS_Main_DataFilter, so the factory map list refreshes with it.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCMapsMgrMediator : Mediator
    {
        [Inject]
        public CCMapsMgrView ccMapsMgrView { get; set; }

        [Inject]
        public MS_Main_DataLoad ms_Main_DataLoad { get; set; }

        [Inject]
        public MS_Main_DataFilter ms_Main_DataFilter { get; set; }

        public override void OnRegister()
        {
            ccMapsMgrView.Init();
            ccMapsMgrView.FilterSignal.AddListener(ms_Main_DataFilter.Dispatch);
            ms_Main_DataLoad.AddListener(() =>
            {
                ccMapsMgrView.DoDataLoad();
                ms_Main_DataFilter.Dispatch();
            });
            ms_Main_DataFilter.AddListener(ccMapsMgrView.RefreshRightPanel);
        }
    }
}
