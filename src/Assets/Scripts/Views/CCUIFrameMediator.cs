/*
 * Connects CCUIFrameView to the command flow. On registration it initialises the view and forwards
 * each parameter from the view's ClickSignal to MS_CommandCtr. A background click runs the view's
 * cancel handler, and a return signal runs its submit handler.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;

namespace Assets.Scripts.Views
{
    public class CCUIFrameMediator : Mediator
    {
        [Inject]
        public CCUIFrameView ccUIFrameView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked{ get; set;}

        [Inject]
        public MS_Return ms_Return{ get; set;}

        public override void OnRegister()
        {
            ccUIFrameView.Init();
            ccUIFrameView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        /// <summary>
        /// Detaches from the two shared signals so that a removed view no longer reacts to
        /// background clicks or returns.
        /// </summary>
        public override void OnRemove()
        {
            ms_BackgroundClicked.RemoveListener(DoClickBackground);
            ms_Return.RemoveListener(DoReturn);
        }

        void DoReturn()
        {
            ccUIFrameView.OnSubmitButtonClick();
        }

        void DoClickBackground()
        {
            ccUIFrameView.OnCancelButtonClick();
        }

        void DoClick(UIFrameParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
