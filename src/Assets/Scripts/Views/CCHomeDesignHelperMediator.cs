/*
 * Initializes the design-helper view and forwards each info string it signals onto the shared info
 * signal, the same one the home mediators dispatch on.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCHomeDesignHelperMediator : Mediator
    {
        [Inject]
        public CCHomeDesignHelperView ccHomeDesignHelperView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        public override void OnRegister()
        {
            ccHomeDesignHelperView.Init();
            ccHomeDesignHelperView.InfoSignal.AddListener(DoInfo);
        }

        private void DoInfo(string obj)
        {
            ms_Main_Info.Dispatch(obj);
        }
    }
}
