/*
 * Connects CCOpeEleDoubleScreenLeafView to the command layer. On registration it initializes the
 * view and forwards each parameter the view dispatches, unchanged, to the injected MS_CommandCtr.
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
    public class CCOpeEleDoubleScreenLeafMediator:Mediator
    {
         //Injections
        [Inject]
        public CCOpeEleDoubleScreenLeafView ccOpeEleDoubleScreenLeafView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            
            ccOpeEleDoubleScreenLeafView.Init();
            ccOpeEleDoubleScreenLeafView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// The BaseParameter argument still fits the view's DoubleLeafParameter signal, because
        /// method group conversion allows a less derived parameter type.
        /// </summary>
        private void DoClick(BaseParameter leafPara)
        {
            ms_Create.Dispatch(leafPara); 
        }



    }
}
