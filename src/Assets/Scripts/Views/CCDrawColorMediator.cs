/*
 * Wires an injected color view to an injected signal: on registration the view is initialized, and
 * each later dispatch of the signal sets the view's open state to true.
 */
using UnityEngine;
using UnityEngine.UI;

using strange.extensions.mediation.impl;
using Assets.Scripts.Mediators;
using Assets.Scripts.Components;

using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCDrawColorMediator : Mediator
    {
        public CCDrawColorMediator()
        {

        }

        [Inject]
        public CCDrawColorView ccDrawColorView { get; set; }

        [Inject]
        public MS_Draw_ColorPanelOpen ms_Draw_ColorPanelOpen { get; set; }

        public override void OnRegister()
        {
            ccDrawColorView.Init();
            // The listener is added after Init, so a dispatch cannot reach DoOpenColor before the
            // view is initialized.
            ms_Draw_ColorPanelOpen.AddListener(DoOpenColor);
        }

        void DoOpenColor()
        {
            ccDrawColorView.IsOpenState = true;
        }
    }
}
