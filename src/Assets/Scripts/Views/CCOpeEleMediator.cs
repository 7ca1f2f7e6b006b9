/*
 * Connects the main operation view to the context in both directions. Clicks from the view go out
 * as MS_CommandCtr, and reset requests go out as MS_ResetDrawTool. MS_Draw_FinishUndo events come
 * back in and call the view's DoFinshUndo.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    public class CCOpeEleMediator : Mediator
    {
        [Inject]
        public CCOpeEleView ccOpeEleView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_ResetDrawTool ms_ResetDrawTool { get; set; }

        [Inject]
        public MS_Draw_FinishUndo ms_Draw_FinishUndo { get; set; }

        public override void OnRegister()
        {
            // Runs before the listeners are added, so the view is set up before it can be driven.
            ccOpeEleView.Init();

            ccOpeEleView.ClickSignal.AddListener(DoClick);

            ccOpeEleView.ResetDrawTool.AddListener(DoResetDrawTool);

            // Inbound path: the context's finish-undo signal calls back into the view.
            ms_Draw_FinishUndo.AddListener(() => { ccOpeEleView.DoFinshUndo(); });
        }

        private void DoClick(BaseParameter basepara)
        {
            ms_Create.Dispatch(basepara);
        }

        private void DoResetDrawTool()
        {
            ms_ResetDrawTool.Dispatch();
        }
    }
}
