/*
 * Connects a CCUIFrameUCView to the command system: on registration it initialises the view and
 * forwards each parameter the view dispatches to MS_CommandCtr. A background click cancels the
 * panel and a Return signal submits it, both through the view's own button handlers.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
public class CCUIFrameUCMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCUIFrameUCView ccUIFrameUCView { get; set; }
        [Inject]
        public MS_CommandCtr ms_Create { get; set; }
        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            // Init runs before the ClickSignal listener is added, so the view is wired before any
            // dispatch can reach DoClick.
            ccUIFrameUCView.Init();
            ccUIFrameUCView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        public override void OnRemove()
        {
            ms_BackgroundClicked.RemoveListener(DoClickBackground);
            ms_Return.RemoveListener(DoReturn);
        }

        private void DoReturn()
        {
            ccUIFrameUCView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUIFrameUCView.OnCancelButtonClick();
        }

        void DoClick(UIFrameUCParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
