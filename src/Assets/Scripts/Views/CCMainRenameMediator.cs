/*
 * Calls the rename view's Init when the mediator registers; Init does nothing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
	public class CCMainRenameMediator : Mediator
    {
		[Inject] public CCMainRenameView ccMainRenameView{ get; set;}
		
        public override void OnRegister()
        {
			ccMainRenameView.Init();
        }
	}
}
