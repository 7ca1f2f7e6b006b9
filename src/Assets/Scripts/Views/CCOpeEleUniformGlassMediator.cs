/*
 * Connects CCOpeEleUniformGlassView to the command pipeline. On registration it initialises the
 * view, then passes every BarParameter and GlassParameter the view raises, unchanged, to the
 * injected MS_CommandCtr signal. Both kinds go through the same dispatcher in the order the view
 * emits them, so all bars arrive before any glass.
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
    public class CCOpeEleUniformGlassMediator : Mediator
    {
        [Inject]
        public CCOpeEleUniformGlassView ccOpeEleUniformView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleUniformView.Init();
            ccOpeEleUniformView.BarSignal.AddListener(DoClick);
            ccOpeEleUniformView.GlassSignal.AddListener(DoGlass);
        }

        private void DoGlass(GlassParameter glassParameter)
        {
            ms_Create.Dispatch(glassParameter);
        }

        private void DoClick(BarParameter barParameter)
        {
            ms_Create.Dispatch(barParameter);
        }

    }
}
