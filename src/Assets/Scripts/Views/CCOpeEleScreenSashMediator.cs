/*
 * Wires the screen-sash button view into the command flow: on registration it initialises the
 * view, then forwards each parameter the view dispatches to MS_CommandCtr.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleScreenSashMediator : Mediator
    {
        [Inject]
        public CCOpeEleScreenSashView ccOpeEleScreenSashView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleScreenSashView.Init();
            ccOpeEleScreenSashView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Takes BaseParameter so it can subscribe to the view's SashParameter signal; the argument
        /// is passed on unchanged.
        /// </summary>
        private void DoClick(BaseParameter leafPara)
        {
            ms_Create.Dispatch(leafPara);
        }
    }
}
