/*
 * Calls the name dialog view's Init when the mediator registers; nothing else is wired here.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCMainGetnameMediator : Mediator
    {

        [Inject]
        public CCMainGetnameView ccMainGetnameView { get; set; }

        public override void OnRegister()
        {
            ccMainGetnameView.Init();
        }
    }
}
