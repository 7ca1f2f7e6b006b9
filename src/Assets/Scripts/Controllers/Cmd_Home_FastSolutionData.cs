/*
 * Sets the home scene type to HomeSection, then requests solution data with the fixed argument 1.
 * When the reply callback runs, it dispatches MS_Home_ResponseFastSolutionData. The command stays
 * retained until then.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Events.HomeEvents;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SingletonManager;
using Assets.Scripts.Server;
using Assets.Scripts.Signals;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class Cmd_Home_FastSolutionData : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public ICCServer ccServer { get; set; }

        [Inject]
        public MS_Home_ResponseFastSolutionData ms_Home_FastLoadSolution { get; set; }

        public Cmd_Home_FastSolutionData() { }

        public override void Execute()
        {
            Debug.Log("Cmd_Home_FastSolutionData");
            // The scene type is set before the request goes out.
            VirtualCCHelper.HomeSceneType = (int)CCHomeSceneType.HomeSection;
            Retain();
            // The trailing literal 1 sits where Cmd_Home_SolutionData passes its injected index.
            ccServer.RequestSolutionData(value => {
                ms_Home_FastLoadSolution.Dispatch();
                Release();
            }, 1);
        }
    }
}
