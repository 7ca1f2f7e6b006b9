/*
 * Connects CCOpeEleUniformView to the command pipeline. After initialising the view on
 * registration, it passes every BarParameter the view emits, unchanged, to the injected
 * MS_CommandCtr signal. That signal receives one call per dividing bar, spaced out by the view's
 * waits.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Interface;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCOpeEleUniformMediator : Mediator
    {
        [Inject]
        public CCOpeEleUniformView ccOpeEleUniformView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleUniformView.Init();
            ccOpeEleUniformView.BarSignal.AddListener(DoClick);
        }
        
        private void DoClick(BarParameter barParameter)
        {
            ms_Create.Dispatch(barParameter);
        }

    }
}
