/*
 * Wires the leaf-in-leaf button view into the command flow: on registration it initialises the
 * view, then forwards each parameter the view dispatches to MS_CommandCtr.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleLeafInLeafMediator : Mediator
    {
        [Inject]
        public CCOpeEleLeafInLeafView ccOpeEleLeafInLeafView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleLeafInLeafView.Init();
            ccOpeEleLeafInLeafView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Takes BaseParameter so it can subscribe to the view's LeafParameter signal; the argument
        /// passes through unchanged.
        /// </summary>
        private void DoClick(BaseParameter flyscreenParameter)
        {
            ms_Create.Dispatch(flyscreenParameter);
        }
    }
}
