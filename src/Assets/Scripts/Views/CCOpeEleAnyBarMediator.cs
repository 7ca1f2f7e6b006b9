/*
 * Connects the bar view to the shared command signal. After the view is initialised, each bar
 * parameter from its click signal is passed at once to the injected MS_AnyCommandCtr, unlike the
 * frame mediator, which waits before dispatching.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using Assets.Scripts.Views;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
	public class CCOpeEleAnyBarMediator : Mediator
	{
		[Inject]
		public CCOpeEleAnyBarView ccOpeEleAnyBarView { get; set; }

		[Inject]
		public MS_AnyCommandCtr ms_Create {get;set;}

	    public override void OnRegister()
	    {
			ccOpeEleAnyBarView.Init();
			ccOpeEleAnyBarView.ClickSignal.AddListener(DoClick);
		}

		private void DoClick(GALSARENBarParameter paramterObj)
		{
			ms_Create.Dispatch(paramterObj);
		}
	}
}
