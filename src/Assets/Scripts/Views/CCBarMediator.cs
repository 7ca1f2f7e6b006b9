/*
 * Connects a CCBarView to the command pipeline: on registration it calls the view's Init and
 * passes each UIBarParameter from its ClickSignal on to MS_CommandCtr.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
using UnityEngine.UI;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;

namespace Assets.Scripts.Views
{
    public class CCBarMediator : Mediator
    {
        [Inject]
        public CCBarView ccBarView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccBarView.Init();
            ccBarView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Dispatches the parameter unchanged, so the command handles any interpretation of its
        /// fields.
        /// </summary>
        private void DoClick(UIBarParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
