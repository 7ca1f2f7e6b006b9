/*
 * Initializes the left menu view, then resets its tool whenever MS_AnyResetDrawTool fires, as the
 * toolbar does before undo, redo and delete.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCSHLeftMenuMgrMediator : Mediator
    {
        [Inject]
        public CCSHLeftMenuMgrView ccLeftMenuMgrView { get; set; }

        [Inject]
        public Signals.MS_AnyResetDrawTool ms_ResetDrawTool { get; set; }

        public override void OnRegister()
        {
            ccLeftMenuMgrView.Init();
            ms_ResetDrawTool.AddListener(DoResetTool);
        }

        private void DoResetTool()
        {
            ccLeftMenuMgrView.DoResetTool();
        }
    }
}
