/*
 * When StrangeIoC registers the mediator, it calls Init on the injected CCVersionUpdateView.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

using Assets.Scripts.Views;

namespace Assets.Scripts.Views
{
    public class CCVersionUpdateMediator : Mediator
    {
        [Inject]
        public CCVersionUpdateView ccVersionUpdateView { get; set; }

        public override void OnRegister()
        {
            ccVersionUpdateView.Init();
        }
    }
}
