/*
 * Connects the project list view to two StrangeIoC signals, remote data loaded and filter changed,
 * and both trigger the same refresh.
 */
using UnityEngine;
using Assets.MyUtils;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using BestHTTP;

namespace Assets.Scripts.Views
{
    public class CCProjectDBMediator : Mediator
    {
        [Inject]
        public CCProjectDBView ccProjectDBView { get; set; }

        [Inject]
        public Signals.MS_Main_RemotoDataLoad ms_Main_RemotoDataLoad { get; set; }

        [Inject]
        public Signals.MS_Main_ProjectDataFilter ms_Main_ProjectDataFilter { get; set; }

        public override void OnRegister()
        {
            ccProjectDBView.Init();
            ms_Main_RemotoDataLoad.AddListener(DoDataLoad);
            ms_Main_ProjectDataFilter.AddListener(DoDataFilter);
        }

        private void DoDataLoad()
        {
            // Refreshes only while the view is active and enabled; a disabled view is left as it
            // is. The coroutine runs on this mediator's GameObject.
            if (ccProjectDBView.isActiveAndEnabled)
            {
                StartCoroutine(ccProjectDBView.RefreshPanel());
            }
        }

        private void DoDataFilter()
        {
            if (ccProjectDBView.isActiveAndEnabled)
            {
                StartCoroutine(ccProjectDBView.RefreshPanel());
            }
        }
    }
}
