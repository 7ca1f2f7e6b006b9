/*
 * Wires CCUIWallView into the application: it initialises the view on registration and forwards
 * each UIWallParameter the view submits to MS_CommandCtr unchanged.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// 设置墙体属性
    /// </summary>
    public class CCUIWallMediator : Mediator
    {
        [Inject]
        public CCUIWallView ccUIWallView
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

        public override void OnRegister()
        {
            ccUIWallView.Init();
            ccUIWallView.ClickSignal.AddListener(DoClick);
        }

        private void DoClick(UIWallParameter parameter)
        {
            // The wall is not changed here; applying the new values is left to the handlers of
            // MS_CommandCtr.
            ms_Create.Dispatch(parameter);
        }
    }
}
