/*
 * A command that logs and dispatches the MS_Draw_DoResponsePhoto signal. The photo response is
 * handled by whatever is bound to that signal.
 */
using strange.extensions.command.impl;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;
using UnityEngine;
using Assets.Scripts.Signals;


namespace Assets.Scripts.Controllers
{
    public class Cmd_Draw_DoTakePhoto : Command
    {
        //值被注入
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public MS_Draw_DoResponsePhoto ms_Draw_DoResponsePhoto { get; set; }


        //继承了Command这个类，覆盖，设置Command执行内容
        public override void Execute()
        {
            Debug.Log("Cmd DoTakePhoto");
            // The signal is dispatched without arguments.
            ms_Draw_DoResponsePhoto.Dispatch();

        }

    }
} 
