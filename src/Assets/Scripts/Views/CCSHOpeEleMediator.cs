/*
 * Connects a generic toolbar button to the shared command signal and forwards its reset requests
 * to the shared MS_AnyResetDrawTool signal.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCSHOpeEleMediator: Mediator
    {
        [Inject]
        public CCSHOpeEleView ccOpeEleView { get; set; }

        [Inject]
        public Signals.MS_AnyCommandCtr ms_Create { get; set; }

        [Inject]
        public Signals.MS_AnyResetDrawTool ms_ResetDrawTool { get; set; }


        public override void OnRegister()
        {
            ccOpeEleView.Init();
            ccOpeEleView.ClickSignal.AddListener(DoClick);
            ccOpeEleView.ResetDrawTool.AddListener(DoResetDrawTool);
        }

        /// <summary>
        /// Receives only the command type. Undo, redo and delete arrive here right after a reset
        /// has been forwarded.
        /// </summary>
        private void DoClick(Comm.AnyBaseParameter basepara)
        {
            
            ms_Create.Dispatch(basepara);
        }

        private void DoResetDrawTool()
        {
            ms_ResetDrawTool.Dispatch();
        }

    }
}
