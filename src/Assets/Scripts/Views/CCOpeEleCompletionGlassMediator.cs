/*
 * Initializes the fill-glass view and passes each glass parameter it raises on to the shared
 * MS_AnyCommandCtr command signal.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleCompletionGlassMediator : Mediator
    {
        [Inject]
        public CCOpeEleCompletionGlassView ccOpeEleAnySingleDrawView { get; set; }

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleAnySingleDrawView.Init();
            ccOpeEleAnySingleDrawView.ClickSignal.AddListener(DoClick);
        }

        /// <summary>
        /// Runs once per unused opening, because the view dispatches one parameter for each.
        /// </summary>
        private void DoClick(Comm.AnyBaseParameter glassParameter)
        {
            ms_Create.Dispatch(glassParameter);
        }
    }
}
