/*
 * Mediator for the home UI manager: after the view's Init it forwards the view's info strings to
 * MS_Home_Info and turns the view's argumentless solution request into an
 * MS_Home_RequestSolutionData dispatch with the value 0.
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
    public class CCHomeUIMgrMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCHomeUIMgrView ccHomeUIMgrView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        [Inject]
        public MS_Home_RequestSolutionData ms_Home_RequestSolutionData { get; set; }

        public override void OnRegister()
        {
            ccHomeUIMgrView.Init();
            ccHomeUIMgrView.InfoSignal.AddListener(info =>
            {
                ms_Main_Info.Dispatch(info);
            });
            ccHomeUIMgrView.RequestSolutionSignal.AddListener(() => { ms_Home_RequestSolutionData.Dispatch(0); });
        }
    }
}
