/*
 * Connects the leaf panel view to application signals: on register it initialises the view and
 * forwards its click signal to the command signal, and it maps a background click to cancel and a
 * return signal to submit.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using Assets.Scripts.Models;

namespace Assets.Scripts.Views
{
    public class CCUILeafMediator : Mediator
    {
        public CCUILeafMediator() { }

        [Inject]
        public CCUILeafView ccUILeafView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        [Inject]
        public MS_BackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject]
        public MS_Return ms_Return { get; set; }

        public override void OnRegister()
        {
            ccUILeafView.Init();
            ccUILeafView.ClickSignal.AddListener(DoClick);
            
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        /// <summary>
        /// Only the two external listeners are removed; the view's own ClickSignal listener stays
        /// attached.
        /// </summary>
        public override void OnRemove()
        {
            ms_BackgroundClicked.RemoveListener(DoClickBackground);
            ms_Return.RemoveListener(DoReturn);
        }

        private void DoReturn()
        {
            ccUILeafView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            ccUILeafView.OnCancelButtonClick();
        }

        private void DoClick(UIGlassLeafParameter parameter)
        {
            ms_Create.Dispatch(parameter);
        }
    }
}
