/*
 * Calls the notice view's Init when StrangeIoC registers this mediator; that Init has an empty
 * body.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCMainNoticeMediator : Mediator
    {

        [Inject]
        public CCMainNoticeView ccMainNoticeView { get; set; }

        public override void OnRegister()
        {
            ccMainNoticeView.Init();
        }
    }
}
