/*
 * Connects the centre view to two signals: on registration it initialises the view, then forwards
 * each command parameter to the view's DoCommandCtr and each bar update to its UpdateLabelInfo.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCSHCenterMediator : strange.extensions.mediation.impl.Mediator
    {
        public CCSHCenterMediator()
        {
        }

        [Inject]
        public CCSHCenterView ccCenterView { get; set; }
        [Inject]
        public MS_AnyCommandCtr ms_CommandCtr { get; set; }
        [Inject]
        public MS_AnyUpdateBar ms_UpdateBar { get; set; }
        public override void OnRegister()
        {
            ccCenterView.Init();

            // The listeners are added after Init, so the view is already set up before any signal
            // reaches it.
            ms_CommandCtr.AddListener(DoCommandCtr);
            ms_UpdateBar.AddListener(DoUpdateBar);
        }
        public override void OnRemove()
        {
            ms_CommandCtr.RemoveListener(DoCommandCtr);
            ms_UpdateBar.RemoveListener(DoUpdateBar);
        }
        void DoUpdateBar()
        {
            ccCenterView.UpdateLabelInfo();
        }
        void DoCommandCtr(AnyBaseParameter paramterObj)
        {
            ccCenterView.DoCommandCtr(paramterObj);
        }
    }
}
