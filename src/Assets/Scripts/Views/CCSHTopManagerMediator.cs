/*
 * Connects the top toolbar view to saving. It initialises the view and dispatches the injected
 * MS_AnySave signal whenever the view's save signal fires, which the view does only after a save
 * is confirmed.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCSHTopManagerMediator : Mediator
    {
        [Inject] public CCSHTopManagerView ccCenterView { get; set; } 

        [Inject]
        public MS_AnySave ms_AnySave { get; set; }

        public override void OnRegister()
        {
            ccCenterView.Init();
            ccCenterView.saveSignal.AddListener(DoSave);
        }

        private void DoSave()
        {
            ms_AnySave.Dispatch();
        }
    }
}
