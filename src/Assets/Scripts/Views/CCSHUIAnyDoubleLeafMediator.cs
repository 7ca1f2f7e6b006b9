/*
 * Connects the double-leaf editing view to global signals. Parameters raised by the view's
 * ClickSignal are re-dispatched on MS_AnyCommandCtr. A background click cancels the view's edit
 * and a Return signal submits it.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Comm;
using Assets.Scripts.Comm.Signals;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCSHUIAnyDoubleLeafMediator:Mediator
    {
        [Inject]
        public CCSHUIAnyDoubleLeafView ccUIAnyDoubleLeafView { get; set; }
        //全局创建 
        [Inject]
        public MS_AnyCommandCtr ms_Create { get; set; }
        //背景板点击关闭
        [Inject]
        public MS_AnyBackgroundClicked ms_BackgroundClicked { get; set; }

        [Inject] public MS_AnyReturn ms_Return { get; set; }
        public override void OnRegister()
        {
            // Init runs before the view's ClickSignal is subscribed.
            ccUIAnyDoubleLeafView.Init();
            ccUIAnyDoubleLeafView.ClickSignal.AddListener(DoClick);
            ms_BackgroundClicked.AddListener(DoClickBackground);
            ms_Return.AddListener(DoReturn);
        }

        private void DoReturn()
        {
            this.ccUIAnyDoubleLeafView.OnSubmitButtonClick();
        }

        private void DoClickBackground()
        {
            this.ccUIAnyDoubleLeafView.OnCancelButtonClick();
        }

        private void DoClick(UIAnyDoubleLeafParameter parameter)
        {
            // The view's parameter object is passed on unchanged to the global create signal.
            ms_Create.Dispatch(parameter);
        }
    }
}
