/*
 * Mediator that connects the operation bar view to the injected ms_Create signal: on registration
 * it initializes CCOpeEleBarView, then forwards each BarParameter from the view's ClickSignal to
 * ms_Create unchanged.
 */
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCOpeEleBarMediator : Mediator
    {
        [Inject]
        public CCOpeEleBarView ccOpeEleBarView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            // The view is initialized before the click listener is attached.
            ccOpeEleBarView.Init();

            //订阅点击
            ccOpeEleBarView.ClickSignal.AddListener(DoClick);
        }

        void DoClick(BarParameter paramterObj)
        {
            ms_Create.Dispatch(paramterObj);

        }
    }
}
