/*
 * Strange mediator that, once registered, calls Init on its injected CCAboutView; it adds no
 * listeners and sends no signals.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

using strange.extensions.signal.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCAboutMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public CCAboutView ccAboutView { get; set; }

        public override void OnRegister()
        {
            ccAboutView.Init();
        }
    }
}
