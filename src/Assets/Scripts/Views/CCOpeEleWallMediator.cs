/*
 * Connects CCOpeEleWallView to the command pipeline. On registration it initialises the view and
 * passes each WallParameter raised by the view's ClickSignal, unchanged, to the injected
 * MS_CommandCtr signal as a BaseParameter. It passes on one message per qualifying mouse release.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Interface;
using Assets.Scripts.Utils;
using Assets.Scripts.Signals;

namespace Assets.Scripts.Views
{
    public class CCOpeEleWallMediator : Mediator
    {
        [Inject]
        public CCOpeEleWallView ccOpeEleWallView { get; set; }

        [Inject]
        public MS_CommandCtr ms_Create { get; set; }

        public override void OnRegister()
        {
            ccOpeEleWallView.Init();
            ccOpeEleWallView.ClickSignal.AddListener(DoClick);
        }

        private void DoClick(BaseParameter flyscreenParameter)
        {
            ms_Create.Dispatch(flyscreenParameter);
        }

    }
}
