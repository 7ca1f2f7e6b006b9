/*
 * Connects a CCUILeafInLeafView to the shared signals the same way as the other panel mediators.
 * The view's ClickSignal parameter goes to MS_CommandCtr, a background click cancels the view and
 * MS_Return submits it. Removal detaches only the two shared-signal listeners.
 */
using UnityEngine;
using Assets.Scripts.Signals;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
	public class CCUILeafInLeafMediator : Mediator 
	{

		[Inject]
		public CCUILeafInLeafView ccUILeafView{get;set;}

		[Inject]
		public MS_CommandCtr ms_Create{get;set;}

		[Inject]
		public MS_BackgroundClicked ms_BackgroundClicked{ get; set;}

		[Inject]
		public MS_Return ms_Return{ get;set;}

		public override void OnRegister ()
		{
			// Init is called before the view's ClickSignal gets its listener.
			ccUILeafView.Init ();
			ccUILeafView.ClickSignal.AddListener (DoClick);

			ms_BackgroundClicked.AddListener (DoClickBackground);
			ms_Return.AddListener (DoReturn);

		}

		public override void OnRemove ()
		{
			ms_BackgroundClicked.RemoveListener (DoClickBackground);
			ms_Return.RemoveListener (DoReturn);
		}

		void DoReturn ()
		{
			// Return submits the view in the same way a submit click would.
			ccUILeafView.OnSubmitButtonClick ();
		}

		void DoClickBackground ()
		{
			ccUILeafView.OnCancelButtonClick ();
		}

		void DoClick (UILeafInLeafParameter parameter)
		{
			ms_Create.Dispatch (parameter);
		}
	}
}
