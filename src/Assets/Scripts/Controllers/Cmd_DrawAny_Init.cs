using System;
using Assets.Comm.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SingletonManager;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UniRx;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Init command for free drawing. A design named by SunHouseHelper.ExportName is reopened from
    /// its command log, as Cmd_Draw_Init reopens a window design.
    /// </summary>
    public class Cmd_DrawAny_Init : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public Cmd_DrawAny_Init() { }

        public override void Execute()
        {
            Debug.Log("CCSH InitCommand");
            // The centre view registers after this command, so the replay waits for it.
            if (SunHouseHelper.ExportName != string.Empty)
            {
                Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ => VirtualSunHouseHelper.CCCenterView.LoadSunHouse());
            }
        }

        private void Init()
        {
        }
    }
}
