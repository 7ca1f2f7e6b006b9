/*
 * Mediator for the home settings view: it calls the view's Init on registration and forwards each
 * info string from the view to the MS_Home_Info signal, held in a property named ms_Main_Info.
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
    public class CCHomeSettingMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCHomeSettingView ccHomeSettingView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        public override void OnRegister()
        {
            ccHomeSettingView.Init();
            ccHomeSettingView.InfoSignal.AddListener(info => {
                ms_Main_Info.Dispatch(info);
            });
        }
    }
}
