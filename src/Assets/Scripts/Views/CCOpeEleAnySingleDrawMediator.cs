using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Forwards each single-draw request from the view to MS_AnyCommandCtr.
    /// </summary>
    public class CCOpeEleAnySingleDrawMediator : Mediator
    {
        [Inject]
        public CCOpeEleAnySingleDrawView ccOpeEleAnySingleDrawView { get; set; }       //创建房子的界面

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            this.ccOpeEleAnySingleDrawView.Init();
            this.ccOpeEleAnySingleDrawView.ClickSignal.AddListener(this.DoClick);
        }

        /// <summary>
        /// Takes the base type. It binds to the view's GALSARENSingleDrawParameter signal only because
        /// that type converts to AnyBaseParameter.
        /// </summary>
        private void DoClick(AnyBaseParameter glassParameter)
        {
            this.ms_Create.Dispatch(glassParameter);
        }
    }
}
