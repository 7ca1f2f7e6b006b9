/*
 * Calls the project info view's Init when the mediator registers; Init does nothing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
	public class CCMainProjectInfoMediator : Mediator
    {
		[Inject] public CCMainProjectInfoView ccMainProjectInfoView{ get; set;}
		
        public override void OnRegister()
        {
			ccMainProjectInfoView.Init();
        }
	}
}
