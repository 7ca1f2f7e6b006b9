/*
 * Connects CCUISecurityFrameView to the application's signals. Values the view submits go out
 * through MS_CommandCtr, a background click cancels the dialog, and MS_Return submits it.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// 输入框
    /// </summary>
    public class CCUISecurityFrameMediator : Mediator
    {
        [Inject]
        public CCUISecurityFrameView ccUISecurityFrameView
        {
            get;
            set;
        }

        [Inject]
        public MS_CommandCtr ms_Create
        {
            get;
            set;
        }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked
        {
            get;
            set;
        }

        [Inject]
        public MS_Return ms_Return
        {
            get;
            set;
        }

        public override void OnRegister()
        {
            // The view is initialised here, once per registration, before any signal listeners are
            // attached.
            ccUISecurityFrameView.Init();
            ccUISecurityFrameView.ClickSignal.AddListener(DoClick);
            {
                // Both global signals call into the view, which ignores them while its dialog is
                // not active in the hierarchy.
                ms_BackgroundClicked.AddListener(this.DoClickBackground);
            }

            ms_Return.AddListener(this.DoReturn);
        }

        private void DoReturn()
        {
            ccUISecurityFrameView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUISecurityFrameView.OnCancelButtonClick();
        }

        private void DoClick(UISecurityFrameParameter parameter)
        {
            // Forwards the view's parameter unchanged to MS_CommandCtr.
            ms_Create.Dispatch(parameter);
        }
    }
}
