/*
 * Calls CCDrawToolView.Init once StrangeIoC registers the view and has set its injected view
 * property.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;
namespace Assets.Scripts.Views
{
    public class CCDrawToolMediator : Mediator
    {

        [Inject]
        public CCDrawToolView ccDrawToolView { set; get; }
        

        public override void OnRegister()
        {
            ccDrawToolView.Init();

        }
    }
}
