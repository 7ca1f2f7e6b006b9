/*
 * Wires the security-frame button view into the command flow: on registration it initialises the
 * view, then forwards each parameter the view dispatches to MS_CommandCtr.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleSecurityFrameMediator : Mediator
    {
        [Inject]
        public CCOpeEleSecurityFrameView ccOpeEleSecurityFrameView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleSecurityFrameView.Init();
            ccOpeEleSecurityFrameView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Takes BaseParameter so it can listen to the view's click signal; the parameter is
        /// dispatched without change.
        /// </summary>
        private void DoClick(BaseParameter leafPara)
        {
            ms_Create.Dispatch(leafPara);
        }
    }
}
