/*
 * Joins the top menu view to the app signals: the view's room request goes out as the enter-room
 * signal and its info text as the info signal. When the exit-room signal arrives, the menu object
 * is shown again.
 */
using Assets.Scripts.DataService;
using Assets.Scripts.Signals;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CCMenuMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject] public CCMenuView ccMenuView { get; set; }
        [Inject] public MS_Draw_Info ms_Info { get; set; }
        [Inject] public MS_Draw_DoEnterRoom ms_Draw_DoEnterRoom { get; set; }
        [Inject] public MS_Draw_DoExitRoom ms_Draw_DoExitRoom { get; set; }

        public override void OnRegister()
        {
            // Init runs before the listeners are added, so the button subscription exists once the
            // mediator is registered.
            ccMenuView.Init();
            ccMenuView.roomSignal.AddListener(() =>
            {
                ms_Draw_DoEnterRoom.Dispatch();
            });
            ccMenuView.InfoSignal.AddListener((msg) =>
            {
                ms_Info.Dispatch(msg);
            });
            ms_Draw_DoExitRoom.AddListener(() => { ccMenuView.UpdateGameObject(true); });
        }
    }
}
