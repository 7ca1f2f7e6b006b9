/*
 * Connects CCOpeEleAnyFrameView to the command layer: on registration it initializes the view,
 * then forwards each AnyFrameParameter from AnyFrameSignal unchanged to the injected
 * MS_AnyCommandCtr signal.
 */
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Views
{
    public class CCOpeEleAnyFrameMediator : Mediator
    {
        [Inject]
        public CCOpeEleAnyFrameView ccOpeEleAnyFrameView { get; set; }       //创建房子的界面

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            this.ccOpeEleAnyFrameView.Init();
            this.ccOpeEleAnyFrameView.AnyFrameSignal.AddListener(this.DoClick);
        }

        private void DoClick(AnyFrameParameter barParameter)
        {
            this.ms_Create.Dispatch(barParameter);
        }
    }
}
