/*
 * Mediator for the info-center popup: it calls the view's Init and then shows each string
 * dispatched on MS_Main_Info through the view's DoInfo.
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
    public class CCInfoCenterMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCInfoCenterView ccInfoCenterView { get; set; }

        [Inject]
        public MS_Main_Info ms_Main_Info { get; set; }

        public override void OnRegister()
        {
            ccInfoCenterView.Init();
            ms_Main_Info.AddListener(DoInfo);
        }

        /// <summary>
        /// Runs once per dispatch; a newer message replaces the text already shown.
        /// </summary>
        private void DoInfo(string obj)
        {
            ccInfoCenterView.DoInfo(obj);
        }
    }
}
