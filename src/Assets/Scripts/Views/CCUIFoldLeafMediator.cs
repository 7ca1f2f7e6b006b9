/*
 * Connects CCUIFoldLeafView to app-wide signals. StrangeIoC injects the four properties before
 * OnRegister runs, which initialises the view and starts forwarding each parameter from the view's
 * ClickSignal to MS_CommandCtr. A return signal submits the view's edit and a background click
 * cancels it. OnRemove detaches the two shared-signal listeners.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCUIFoldLeafMediator : Mediator
    {
        [Inject]
        public CCUIFoldLeafView ccUIFoldLeafView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }
        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }
        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            ccUIFoldLeafView.Init();
            ccUIFoldLeafView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        /// <summary>
        /// Detaches from the shared signals when the view goes away.
        /// </summary>
        public override void OnRemove()
        {
            ms_BackgroundClicked.RemoveListener(DoClickBackground);
            ms_Return.RemoveListener(DoReturn);
        }

        /// <summary>
        /// A return press acts like the submit button, and does nothing if the view is hidden.
        /// </summary>
        private void DoReturn()
        {
            ccUIFoldLeafView.OnSubmitButtonClick();
        }


        /// <summary>
        /// Clicking the background discards the view's pending edits.
        /// </summary>
        private void DoClickBackground()
        {
            ccUIFoldLeafView.OnCancelButtonClick();
        }

        /// <summary>
        /// Passes the view's parameter unchanged to the command dispatcher.
        /// </summary>
        private void DoClick(UIFoldLeafParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
