/*
 * Wires the glass-sash button view into the command flow: on registration it initialises the view,
 * then passes each parameter the view dispatches on to MS_CommandCtr.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleGlassSashMediator : Mediator
    {
        [Inject]
        public CCOpeEleGlassSashView ccOpeEleGlassSashView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleGlassSashView.Init();
            ccOpeEleGlassSashView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Takes BaseParameter so it can listen to the view's SashParameter signal; nothing is
        /// changed before dispatch.
        /// </summary>
        private void DoClick(BaseParameter leafPara)
        {
            ms_Create.Dispatch(leafPara);
        }
    }
}
