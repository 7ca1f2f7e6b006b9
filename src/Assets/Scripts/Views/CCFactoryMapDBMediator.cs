/*
 * Connects the factory-map list view to app-wide signals. After the view's Init, it forwards the
 * view's info messages to MS_Main_Info and redraws the list on remote-data-load, data-filter and
 * reference signals. Load and filter redraws happen only while the view is active and enabled,
 * while the reference signal always redraws.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

using strange.extensions.signal.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCFactoryMapDBMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCFactoryMapDBView ccMapDBView { get; set; }

        [Inject]
        public MS_Main_RemotoDataLoad ms_Main_RemotoDataLoad { get; set; }

        [Inject]
        public MS_Main_DataFilter ms_Main_DataFilter { get; set; }

        [Inject]
        public MS_Main_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Main_Refrence ms_Main_Refrence { get; set; }

        public override void OnRegister()
        {
            ccMapDBView.Init();
            ccMapDBView.InfoSignal.AddListener(value =>
            {
                ms_Main_Info.Dispatch(value);
            });

            ms_Main_RemotoDataLoad.AddListener(DoDataLoad);
            ms_Main_DataFilter.AddListener(DoDataFilter);
            ms_Main_Refrence.AddListener(()=> {
                ccMapDBView.DoRefrence();
            });

        }

        void DoDataLoad()
        {
            // The redraw is skipped while the view is inactive or disabled; the view's Init
            // already drew the list once.
            if (ccMapDBView.isActiveAndEnabled)
            {
                ccMapDBView.DoRefrence();
            }
        }

        void DoDataFilter()
        {
            if (ccMapDBView.isActiveAndEnabled)
            {
                ccMapDBView.DoRefrence();
            }
        }
    }
}
