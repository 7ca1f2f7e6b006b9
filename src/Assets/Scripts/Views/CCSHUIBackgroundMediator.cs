/*
 * Relays the background panel's events to application-wide signals. OnRegister initialises the
 * view, then turns its click into ms_BackgroundClicked and its return into ms_Return, which edit
 * panels such as the single-leaf one handle as cancel and submit.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCSHUIBackgroundMediator : Mediator
    {
        [Inject]
        public CCSHUIBackgroundView ccUIBackgroundView { get; set; }

        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_AnyReturn ms_Return { get; set; }

        public override void OnRegister()
        {
            ccUIBackgroundView.Init();
            ccUIBackgroundView.ClickSignal.AddListener(DoClick);
            ccUIBackgroundView.ReturnSignal.AddListener(DoReturn);
        }

        void DoClick()
        {
            ms_BackgroundClicked.Dispatch();
        }

        void DoReturn()
        {
            ms_Return.Dispatch();
        }
    }
}
