/*
 * Connects a CCUIJoinBarView to the shared signals. On registration it initializes the view and
 * forwards the view's ClickSignal parameter to MS_CommandCtr. A background click cancels the view,
 * and MS_Return submits it. Removal detaches only the two shared-signal listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Signals;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
	public class CCUIJoinBarMediator: Mediator
	{
		[Inject]
		public CCUIJoinBarView ccUIJoinBarView{get;set;}

		[Inject]
		public MS_CommandCtr ms_Create{get;set;}

		[Inject]
		public MS_BackgroundClicked ms_BackgroundClicked{ get; set;}

		[Inject]
		public MS_Return ms_Return{ get;set;}

		public override void OnRegister ()
		{
			// Init must run before the view can react to clicks or typing, because it adds every
			// listener.
			ccUIJoinBarView.Init ();
			ccUIJoinBarView.ClickSignal.AddListener (DoClick);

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
			// The view's active check turns this into a no-op whenever the bar panel is hidden.
			ccUIJoinBarView.OnSubmitButtonClick ();
		}

		void DoClickBackground ()
		{
			ccUIJoinBarView.OnCancelButtonClick ();
		}

		void DoClick (UIJoinBarParameter parameter)
		{
			ms_Create.Dispatch (parameter);
		}
	}
}
