/*
 * Connects CCUIFrameTFView to the command flow. On registration it initialises the view and
 * forwards each UIFrameTFParameter from its ClickSignal to MS_CommandCtr. MS_Return runs the
 * view's submit handler, and MS_BackgroundClicked runs its cancel handler.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCUIFrameTFMediator : Mediator {

        [Inject]
        public CCUIFrameTFView ccUIFrameTFView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }

        /// <summary>
        /// Init is called before the listeners are attached, so the view is set up before any
        /// signal can reach it.
        /// </summary>
        public override void OnRegister()
        {
            ccUIFrameTFView.Init();
            ccUIFrameTFView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        void DoReturn()
        {
            ccUIFrameTFView.OnSubmitButtonClick();
        }

        void DoClickBackground()
        {
            ccUIFrameTFView.OnCancelButtonClick();
        }

        void DoClick(UIFrameTFParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
