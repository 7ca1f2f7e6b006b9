/*
 * Connects CCOpeEleFlyScreenView to the command layer. On registration it initializes the view and
 * passes each FlyScreenParameter the view dispatches straight to the injected MS_CommandCtr.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Comm;
using UnityEngine;
using Assets.Scripts.Utils;
using Assets.Scripts.Interface;
using Assets.Scripts.Utils.Custom;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;


namespace Assets.Scripts.Views
{
    public class CCOpeEleFlyScreenMediator:Mediator
    {
         //Injections
        [Inject]
        public CCOpeEleFlyScreenView ccOpeEleScreenView { get; set; }


        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            
            ccOpeEleScreenView.Init();
            ccOpeEleScreenView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Accepting BaseParameter works because the method group converts contravariantly to the
        /// view's FlyScreenParameter callback.
        /// </summary>
        private void DoClick(BaseParameter flyscreenParameter)
        {
            ms_Create.Dispatch(flyscreenParameter); 
        }



    }
}
