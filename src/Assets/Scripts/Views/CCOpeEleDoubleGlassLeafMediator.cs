/*
 * Connects CCOpeEleDoubleGlassLeafView to the command layer. On registration it initializes the
 * view and forwards each DoubleLeafParameter the view dispatches, unchanged, to the injected
 * MS_CommandCtr.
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
    public class CCOpeEleDoubleGlassLeafMediator:Mediator
    {
         //Injections
        [Inject]
        public CCOpeEleDoubleGlassLeafView ccOpeEleDoubleGlassLeafView { get; set; }


        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            
            ccOpeEleDoubleGlassLeafView.Init();
            ccOpeEleDoubleGlassLeafView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Declared with BaseParameter; the method group still converts to the signal's
        /// DoubleLeafParameter callback by parameter contravariance.
        /// </summary>
        private void DoClick(BaseParameter leafPara)
        {
            ms_Create.Dispatch(leafPara); 
        }



    }
}
