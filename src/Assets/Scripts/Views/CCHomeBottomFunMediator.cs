/*
 * Passes the bottom tab bar's signals on to app-wide signals. After the view's Init, each info
 * string, URL path and hide request that the view raises is dispatched again on the matching
 * injected signal.
 */
using UnityEngine;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCHomeBottomFunMediator : Mediator
    {
        [Inject]
        public CCHomeBottomFunView ccHomeBottomFunView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Home_LoadURL ms_Home_LoadURL { get; set; }

        [Inject]
        public MS_Home_BrowerHide ms_Home_BrowerHide { get; set; }

        public override void OnRegister()
        {
            // Init subscribes the toggles before the listeners below exist, so anything the view
            // dispatches during Init itself is not forwarded.
            ccHomeBottomFunView.Init();
            ccHomeBottomFunView.InfoSignal.AddListener((info) =>
            {
                ms_Main_Info.Dispatch(info);
            });
            ccHomeBottomFunView.LoadURLSignal.AddListener((info) =>
            {
                ms_Home_LoadURL.Dispatch(info);
            });
            ccHomeBottomFunView.HideSignal.AddListener(() =>
            {
                ms_Home_BrowerHide.Dispatch();
            });
        }

    }
}
