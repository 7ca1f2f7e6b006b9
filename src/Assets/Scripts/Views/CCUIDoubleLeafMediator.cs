/*
 * Connects the double-leaf view to the app's signals. It initialises the view, forwards its submit
 * parameter to MS_CommandCtr, and maps background clicks to cancel and the return signal to
 * submit.
 */
using UnityEngine;
using Assets.Scripts.Interface;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using Assets.Scripts.Model;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Services;

namespace Assets.Scripts.Views
{
    public class CCUIDoubleLeafMediator: Mediator{
		[Inject]
        public CCUIDoubleLeafView ccUIDoubleLeafView { get; set; }

        [Inject]
		public MS_CommandCtr ms_Create { get; set;}

		[Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
		{
            // The view is initialised before its ClickSignal gets a listener.
            ccUIDoubleLeafView.Init();
            ccUIDoubleLeafView.ClickSignal.AddListener(DoClick);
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
            // Return acts as a submit of the open dialog.
            ccUIDoubleLeafView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
			// A background click cancels the dialog.
			ccUIDoubleLeafView.OnCancelButtonClick();
        }

        private void DoClick(UIDoubleLeafParameter parameter)
		{
			// Sends the view's parameter on as a command without changing it.
			ms_Create.Dispatch(parameter);
		}
    }

}
