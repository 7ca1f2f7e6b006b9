/*
 * Initialises CCHomeMapsView and forwards its info text to MS_Home_Info, the signal that
 * CCHomeInfoCenterMediator displays.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCHomeMapsMediator : Mediator
    {
        [Inject]
        public CCHomeMapsView ccHomeMapsView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        public override void OnRegister()
        {
            ccHomeMapsView.Init();

            ccHomeMapsView.InfoSignal.AddListener(info =>
            {
                this.ms_Main_Info.Dispatch(info);
            });
        }
    }
}
