/*
 * Initializes the triangle roof view and passes each click parameter it raises on to the shared
 * MS_AnyCommandCtr command signal.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleUniformBevelEdgeBarMediator : Mediator
    {
        [Inject]
        public CCOpeEleUniformBevelEdgeBarView ccOpeEleUniformBevelEdgeBarView { get; set; }

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleUniformBevelEdgeBarView.Init();
            ccOpeEleUniformBevelEdgeBarView.ClickSignal.AddListener(DoClick);
        }

        private void DoClick(Comm.AnyBaseParameter glassParameter)
        {
            ms_Create.Dispatch(glassParameter);
        }
    }
}
