/*
 * Mediator for the second top menu: it calls CCTopSecondMenuView.Init on registration, then
 * connects three view signals to injected signals. The color signal goes to
 * ms_Draw_ColorPanelOpen, the animation signal to ms_Draw_DoAnimation, and each info message
 * string to ms_Info, passed on unchanged.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
namespace Assets.Scripts.Views
{
    public class CCTopSecondMenuMediator : Mediator
    {
        [Inject]
        public CCTopSecondMenuView ccTopSecondMenuView { get; set; }

        [Inject]
        public MS_Draw_ColorPanelOpen ms_Draw_ColorPanelOpen { get; set; }

        [Inject]
        public MS_Draw_DoAnimation ms_Draw_DoAnimation { get; set; }

        [Inject]
        public MS_Draw_Info ms_Info { get; set; }

        public override void OnRegister()
        {
            ccTopSecondMenuView.Init();
            //设置事件
            ccTopSecondMenuView.colorSignal.AddListener(() =>
            {
                ms_Draw_ColorPanelOpen.Dispatch();
            });
            //动画事件
            ccTopSecondMenuView.animationSignal.AddListener(() =>
            {
                ms_Draw_DoAnimation.Dispatch();
            });
            //提示信息事件
            ccTopSecondMenuView.InfoSignal.AddListener((msg) =>
            {
                ms_Info.Dispatch(msg);

            });
        }

    }
}
