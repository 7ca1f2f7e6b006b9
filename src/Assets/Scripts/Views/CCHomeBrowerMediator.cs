/*
 * Connects the embedded browser view to app-wide signals in both directions. After Init, info
 * strings from the view go out on the info signal. Incoming LoadURL paths and hide requests,
 * raised by the bottom tab bar, reach the view's LoadURL and Hide.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCHomeBrowerMediator : Mediator
    {
        [Inject]
        public CCHomeBrowerView ccHomeBrowerView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Home_LoadURL ms_Home_LoadURL { get; set; }

        [Inject]
        public MS_Home_BrowerHide ms_Home_BrowerHide { get; set; }

        public override void OnRegister()
        {
            ccHomeBrowerView.Init();
            ccHomeBrowerView.InfoSignal.AddListener((url) =>
            {
                ms_Main_Info.Dispatch(url);
            });

            ms_Home_LoadURL.AddListener((url) =>
            {
                ccHomeBrowerView.LoadURL(url);
            });

            ms_Home_BrowerHide.AddListener(() =>
            {
                ccHomeBrowerView.Hide();
            });
        }
    }
}
