/*
 * Sends every string arriving on the message signal to the view's DoMessage. The view is
 * initialised first, so its list and text references exist before any message is handled.
 */
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// 消息中心mediator
    /// </summary>
    public class CCMessageCenterMediator : strange.extensions.mediation.impl.Mediator
    {

        [Inject] public CCMessageCenterView ccMessageCenterView { get; set; }
        /// <summary>
        /// 命令
        /// </summary>
        [Inject] public MS_CommandCtr ms_Create { get; set; }
        /// <summary>
        /// MS_Message
        /// </summary>
        [Inject] public MS_Message ms_Message { get; set; }

        public override void OnRegister()
        {
            ccMessageCenterView.Init();
            // Listeners are added after Init because DoMessage relies on fields that Init sets.
            ms_Message.AddListener(DoSendMessage);
        }

        private void DoSendMessage(string obj)
        {
            ccMessageCenterView.DoMessage(obj);
        }
    }
}
