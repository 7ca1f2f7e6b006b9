/*
 * Initialises CCUIFrameSAAncillaryView on registration and passes each UIFrameSAParameter it
 * dispatches on to MS_CommandCtr; it does not listen for background or return signals.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;

namespace Assets.Scripts.Views
{
    public class CCUIFrameSAAncillaryMediator : Mediator
    {
        [Inject]
        public CCUIFrameSAAncillaryView ccUIFrameSAAncillaryView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccUIFrameSAAncillaryView.Init();
            ccUIFrameSAAncillaryView.ClickSignal.AddListener(DoClick);
        }

        void DoClick(UIFrameSAParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
