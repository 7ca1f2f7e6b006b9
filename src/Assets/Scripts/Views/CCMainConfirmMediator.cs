/*
 * Calls the confirm dialog view's Init when the mediator registers; nothing else is wired here.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCMainConfirmMediator : Mediator
    {

        [Inject]
        public CCMainConfirmView ccMainConfirmView { get; set; }

        public override void OnRegister()
        {
            ccMainConfirmView.Init();
        }
    }
}
