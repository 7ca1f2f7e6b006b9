/*
 * On registration it initializes CCOpeEleAnySashView, which wires its button, then subscribes
 * DoClick so the sash parameter, with SashType already filled, reaches the command signal as it
 * is.
 */
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Forwards each sash GALSARENDrawBaseParameter to MS_AnyCommandCtr.
    /// </summary>
    public class CCOpeEleAnySashMediator : Mediator
    {
        [Inject]
        public CCOpeEleAnySashView ccOpeEleAnySashView { get; set; }       //创建房子的界面

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            this.ccOpeEleAnySashView.Init();
            this.ccOpeEleAnySashView.ClickSignal.AddListener(this.DoClick);
        }

        private void DoClick(GALSARENDrawBaseParameter glassParameter)
        {
            this.ms_Create.Dispatch(glassParameter);
        }
    }
}
