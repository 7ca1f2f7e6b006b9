/*
 * Calls the price view's Init once StrangeIoC registers this mediator for the view, with no other
 * wiring.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOrderPriceMediator : Mediator
    {
        [Inject]
        public CCOrderPriceView ccOrderPriceView { get; set; }

        [Inject]
        public Signals.MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad { get; set; }

        public override void OnRegister()
        {
            ccOrderPriceView.Init();
        }
    }
}
