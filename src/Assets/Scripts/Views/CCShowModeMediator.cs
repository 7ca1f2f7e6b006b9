/*
 * Connects the show-mode view to the signal bus. After the view is initialised, each of its two
 * signals is relayed, with no arguments, to an injected signal: one for updating the bar and one
 * for CAD generation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Manager;
using Assets.Scripts.Signals;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using Facade;

namespace Assets.Scripts.Views
{
	public class CCShowModeMediator : Mediator
	{

		[Inject]
		public CCShowModeView ccShowModeView { get; set; }

        [Inject]
        public MS_UpdateBar ms_UpdateBar { get; set; }

        [Inject]
        public MS_Draw_GenCAD ms_GenCAD { get; set; }

        public override void OnRegister()
		{
			ccShowModeView.Init();

			ccShowModeView.UpdateBarSignal.AddListener(() =>
			{
                ms_UpdateBar.Dispatch();
            } );

            ccShowModeView.GenCadSignal.AddListener(() =>
            {
                ms_GenCAD.Dispatch();
            });
		}
	}
}
