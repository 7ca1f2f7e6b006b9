/*
 * Connects the corner bar group view to the app's signals. On registration it initialises the view
 * and forwards the view's submit result to MS_CommandCtr. A background click maps to cancel and
 * the return signal maps to submit.
 */
using UnityEngine;
using Assets.Scripts.Interface;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using@Core.Event;
using DestMath;
using Assets.Scripts;
using UGuiExtention;
using UnityEngine.EventSystems;
using UnityAES;
using zxing.common;
using System.Security.Cryptography;
using strange.extensions.mediation.impl;
using Assets.Scripts.Services;

namespace Assets.Scripts.Views
{
    public class CCUICornerBarGroupMediator: Mediator{
		[Inject]
		public CCUICornerBarGroupView ccUICornerGroupView { get; set; }

		[Inject]
		public MS_CommandCtr ms_Create { get; set;}

		[Inject]
		public MS_BackgroundClicked ms_BackgroundClicked { get; set;}

        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
		{
			// Init runs first because it looks up the inputs and wires the buttons that raise
			// ClickSignal.
			ccUICornerGroupView.Init();
			ccUICornerGroupView.ClickSignal.AddListener(DoClick);
			ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);

        }

        private void DoReturn()
        {
            // The return signal submits exactly as the submit button does; the view ignores it
            // while hidden.
            ccUICornerGroupView.OnSubmitButtonClick();
        }        

        private void DoClickBackground()
        {
			// Clicking outside the dialog discards the edits.
			ccUICornerGroupView.OnCancelButtonClick();
        }

		private void DoClick(UICornerBarGroupParameter parameter)
		{
			// Passes the before/after parameter on unchanged as a command.
			ms_Create.Dispatch(parameter);
		}
    }

}
