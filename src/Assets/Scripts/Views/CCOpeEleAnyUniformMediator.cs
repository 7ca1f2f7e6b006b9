/*
 * Both the view and the command signal come from StrangeIoC injection. OnRegister initializes the
 * view before adding its listener, so Init has run before DoClick is subscribed.
 */
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Forwards each GALSARENBarParameter from the uniform view's BarSignal to MS_AnyCommandCtr.
    /// </summary>
    public class CCOpeEleAnyUniformMediator : Mediator
    {
        [Inject]
        public CCOpeEleAnyUniformView ccOpeEleUniformView { get; set; }       //创建房子的界面

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            this.ccOpeEleUniformView.Init();            
            this.ccOpeEleUniformView.BarSignal.AddListener(this.DoClick);
        }

        /// <summary>
        /// This is the same signal that the frame, glass, sash and single-draw mediators use, so
        /// the command side receives these placement parameters through one channel.
        /// </summary>
        private void DoClick(GALSARENBarParameter barParameter)
        {
            this.ms_Create.Dispatch(barParameter);
        }
    }
}
