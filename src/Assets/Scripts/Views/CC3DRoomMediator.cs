/*
 * Connects the injected 3D room view to application-wide StrangeIoC signals. On registration it
 * initializes the view, relays each of the view's signals (info, exit, color, animation, photo,
 * FX) to a matching injected signal, and reloads the room whenever the enter-room signal fires.
 */
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Views
{
    public class CC3DRoomMediator : Mediator
    {
        public CC3DRoomMediator()
        {
        }

        [Inject]
        public CC3DRoomView cc3DRoomView { get; set; }

        [Inject]
        public MS_Draw_DoEnterRoom ms_Draw_DoEnterRoom { get; set; }

        [Inject]
        public MS_Draw_DoExitRoom ms_Draw_DoExitRoom { get; set; }

        [Inject]
        public MS_Draw_ColorPanelOpen ms_Draw_ColorPanelOpen { get; set; }

        [Inject]
        public MS_Draw_DoAnimation ms_Draw_DoAnimation { get; set; }

        [Inject]
        public MS_Draw_FX ms_Draw_FX { get; set; }

        [Inject]
        public MS_Draw_DoRequestPhoto ms_Draw_DoRequestPhoto { get; set; }

        [Inject]
        public MS_Draw_Info ms_Info { get; set; }


        public override void OnRegister()
        {
            cc3DRoomView.Init();

            // Only InfoSignal carries a payload, and its message passes through unchanged; the
            // other view signals are relayed with no arguments.
            cc3DRoomView.InfoSignal.AddListener((msg) => { ms_Info.Dispatch(msg); });
            cc3DRoomView.exitRoomSignal.AddListener(() => { ms_Draw_DoExitRoom.Dispatch(); });
            cc3DRoomView.colorSignal.AddListener(() => { ms_Draw_ColorPanelOpen.Dispatch(); });
            cc3DRoomView.animationSignal.AddListener(() => { ms_Draw_DoAnimation.Dispatch(); });
            cc3DRoomView.photoSignal.AddListener(() => { ms_Draw_DoRequestPhoto.Dispatch(); });
            cc3DRoomView.fxSignal.AddListener(() => { ms_Draw_FX.Dispatch(); });

            // This is the one inbound direction: a global signal drives the view instead of view
            // input going outward.
            ms_Draw_DoEnterRoom.AddListener(() => { cc3DRoomView.LoadRoom(); });
            
        }
    }
}
