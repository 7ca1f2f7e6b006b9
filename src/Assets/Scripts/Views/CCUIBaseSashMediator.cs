/*
 * Connects a sash view to application-wide signals: on registration it initializes the view,
 * forwards each view click's parameter to the command signal, turns background clicks into the
 * view's cancel handling and return signals into its submit handling.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCUIBaseSashMediator : Mediator
    {
      [Inject]
        public CCUIBaseSashView ccUIBaseSashView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create{ get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked{get;set;}

        [Inject]
        public MS_Return ms_Return{get;set;}
        /// <summary>
        /// Relies on every injected property being set first, since it calls into the view and each
        /// signal directly.
        /// </summary>
        public override void OnRegister()
        {
            ccUIBaseSashView.Init();
            ccUIBaseSashView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }
        void DoReturn()
        {
            ccUIBaseSashView.OnSubmitButtonClick();
        }
        void DoClickBackground()
        {
            ccUIBaseSashView.OnCancelButtonClick();
        }
        void DoClick(UIBaseSashParameter parameter)
        {
            // The view's parameter is dispatched unchanged.
            ms_Create.Dispatch(parameter);
        }
    }
}
