/*
 * Connects the fold-leaf view to the command layer. On registration it initialises the view and
 * passes each parameter from the view's ClickSignal to MS_CommandCtr unchanged.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;
using UnityEngine;
using NCalc;
using Newtonsoft.Json;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
	public class CCOpeEleGlassFoldLeafMediator : Mediator
	{
		[Inject]
		public CCOpeEleGlassFoldLeafView ccOpeEleGlassFoldLeafView { get; set; }

		[Inject]
		public MS_CommandCtr ms_Create{ get; set; }

			

		public override void OnRegister ()
		{
			
			ccOpeEleGlassFoldLeafView.Init ();

            ccOpeEleGlassFoldLeafView.ClickSignal.AddListener(DoClick);


        }


        /// <summary>
        /// The FoldLeafParameter arrives as its base type and is dispatched as is.
        /// </summary>
        void DoClick(BaseParameter leafPara)
		{
            ms_Create.Dispatch(leafPara);
		}
	}
}
