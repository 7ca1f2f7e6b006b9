/*
 * Calls the move-to view's Init when StrangeIoC registers this mediator, which loads its item
 * prefabs.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCMainMoveToMediator : Mediator
    {

        [Inject]
        public CCMainMoveToView ccMainMoveToView { get; set; }

        public override void OnRegister()
        {
            ccMainMoveToView.Init();
        }
    }
}
