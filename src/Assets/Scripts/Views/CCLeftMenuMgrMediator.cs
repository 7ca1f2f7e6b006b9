/*
 * Initialises CCLeftMenuMgrView when StrangeIoC registers it and from then on calls the view's
 * ResetDrawTool whenever MS_ResetDrawTool is dispatched.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCLeftMenuMgrMediator : Mediator
    {

        [Inject]
        public CCLeftMenuMgrView ccLeftMenuMgrView { set; get; }

        [Inject]
        public MS_ResetDrawTool ms_ResetDrawTool { get; set; }
       

        public override void OnRegister()
        {
            ccLeftMenuMgrView.Init();


            ms_ResetDrawTool.AddListener(DoResetDrawTool);

        }


        void DoResetDrawTool()
        {
            ccLeftMenuMgrView.ResetDrawTool();
        }
    }
}
