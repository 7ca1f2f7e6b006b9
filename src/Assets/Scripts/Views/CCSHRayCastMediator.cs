/*
 * Forwards selection events from the ray-cast view to two injected signals. After the view is
 * initialised, its auto-modify signal passes the clicked object's name unchanged to
 * MS_AnyAutoModi, and its double-click signal triggers MS_AnyDoubleClicked with no arguments.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Doors;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCSHRayCastMediator : Mediator
    {
        [Inject] public CCSHRayCastView ccRayCastView { get; set; }

        [Inject]
        public MS_AnyAutoModi ms_autoModi { get; set; }

        [Inject]
        public MS_AnyDoubleClicked ms_DoubleClicked { get; set; }

        public override void OnRegister()
        {
            ccRayCastView.Init();

            ccRayCastView.AudoModiSignal.AddListener(DoAutoModi);
            ccRayCastView.DoubleSignal.AddListener(DoDoubleClicked);
        }

        private void DoDoubleClicked()
        {
            ms_DoubleClicked.Dispatch();
        }

        private void DoAutoModi(string _name)
        {
            ms_autoModi.Dispatch(_name);
        }
    }
}
