/*
 * As a StrangeIoC mediator, on registration it calls the view's Init first so the view's button is
 * wired, then subscribes DoClick to ClickSignal. Each parameter passes to the command signal
 * without change.
 */
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Forwards each GALSARENDrawBaseParameter from the draw-base view to MS_AnyCommandCtr.
    /// </summary>
    public class CCOpeEleAnyGalsarenDrawBaseMediator : Mediator
    {
        [Inject]
        public CCOpeEleAnyGalsarenDrawBaseView ccOpeEleAnyGalsarenDrawBaseView { get; set; }       //创建房子的界面

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            this.ccOpeEleAnyGalsarenDrawBaseView.Init();
            this.ccOpeEleAnyGalsarenDrawBaseView.ClickSignal.AddListener(this.DoClick);
        }

        private void DoClick(GALSARENDrawBaseParameter glassParameter)
        {
            this.ms_Create.Dispatch(glassParameter);
        }
    }
}
