/*
 * Connects the single-leaf panel to application signals. OnRegister initialises the view, forwards
 * its submit parameter to ms_Create, and routes the shared return signal to submit and the
 * background-click signal to cancel. The view ignores both calls while hidden, so only an open
 * panel reacts.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCSHUIAnyLeafMediator : Mediator
    {
        [Inject]
        public CCSHUIAnyLeafView ccUILeafView { get; set; }

        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }

        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_AnyReturn ms_Return { get; set; }

        public override void OnRegister()
        {
            // Init runs before the listeners are attached, and it also moves the panel off screen
            // and hides it.
            ccUILeafView.Init();
            ccUILeafView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        void DoReturn()
        {
            ccUILeafView.OnSubmitButtonClick();
        }

        void DoClickBackground()
        {
            ccUILeafView.OnCancelButtonClick();
        }

        void DoClick(UIAnyLeafParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
