/*
 * Wires the glass-creation button view into the command flow: on registration it initialises the
 * view, then passes each parameter the view dispatches on to MS_CommandCtr unchanged.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleGlassMediator : Mediator
    {
        [Inject]
        public CCOpeEleGlassView ccOpeEleGlassView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleGlassView.Init();

            ccOpeEleGlassView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Accepts BaseParameter so it can listen to the view's GlassParameter signal; the argument
        /// is forwarded as is.
        /// </summary>
        private void DoClick(BaseParameter glassParameter)
        {
            ms_Create.Dispatch(glassParameter);
        }
    }
}
