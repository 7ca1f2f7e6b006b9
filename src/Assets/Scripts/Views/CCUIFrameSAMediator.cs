/*
 * Initialises CCUIFrameSAView on registration and forwards each UIFrameSAParameter from its
 * ClickSignal to MS_CommandCtr.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;

namespace Assets.Scripts.Views
{
    public class CCUIFrameSAMediator : Mediator
    {
        [Inject]
        public CCUIFrameSAView ccUIFrameSAView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccUIFrameSAView.Init();
            ccUIFrameSAView.ClickSignal.AddListener(DoClick);
        }

        void DoClick(UIFrameSAParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
