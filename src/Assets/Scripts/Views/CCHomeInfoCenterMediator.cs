/*
 * Makes CCHomeInfoCenterView the display for MS_Home_Info. It initialises the view, which hides
 * it, and then subscribes, so info text dispatched by other mediators appears here.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCHomeInfoCenterMediator : Mediator
    {
        [Inject]
        public CCHomeInfoCenterView ccInfoCenterView { get; set; }

        [Inject]
        public MS_Home_Info ms_Main_Info { get; set; }

        public override void OnRegister()
        {
            ccInfoCenterView.Init();
            ms_Main_Info.AddListener(DoInfo);
        }

        private void DoInfo(string obj)
        {
            ccInfoCenterView.DoInfo(obj);
        }
    }
}
