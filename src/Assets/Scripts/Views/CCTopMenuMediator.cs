/*
 * Mediator for the top menu: it initializes CCTopMenuView on registration, then relays the view's
 * save signal to the injected ms_Draw_Save command and each info string to ms_Info unchanged.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCTopMenuMediator : Mediator
    {
        [Inject]
        public CCTopMenuView ccTopMenuView { get; set; }

        [Inject]
        public MS_Draw_Save ms_Draw_Save { get; set; }

        [Inject]
        public MS_Draw_Info ms_Info { get; set; }

        public override void OnRegister()
        {
            ccTopMenuView.Init();
            //保存事件
            ccTopMenuView.saveSignal.AddListener(() =>
            {
                ms_Draw_Save.Dispatch();
            });
            //提示信息事件
            ccTopMenuView.InfoSignal.AddListener((msg) =>
            {
                ms_Info.Dispatch(msg);

            });
        }
    }
}
