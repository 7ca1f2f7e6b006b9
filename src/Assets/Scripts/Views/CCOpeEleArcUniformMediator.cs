/*
 * Initializes the arc pattern view and passes each click parameter it raises on to the shared
 * MS_AnyCommandCtr command signal.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCOpeEleArcUniformMediator : Mediator
    {
        [Inject]
        public CCOpeEleArcUniformView ccOpeEleArcUniformView { get; set; }

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleArcUniformView.Init();
            ccOpeEleArcUniformView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// The view raises GALSARENSingleDrawParameter, which is passed on as its base type.
        /// </summary>
        private void DoClick(Comm.AnyBaseParameter glassParameter)
        {
            ms_Create.Dispatch(glassParameter);
        }
    }
}
