/*
 * Sets the home scene type to HomeSection and requests solution data for the injected index. When
 * the reply callback runs, it dispatches MS_Home_ResponseSolutionData, the same signal the add and
 * confirm commands send.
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
    public class Cmd_Home_SolutionData : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        /// <summary>
        /// Passed as the second argument of RequestSolutionData.
        /// </summary>
        [Inject]
        public int index { get; set; }
        [Inject]
        public ICCServer ccServer { get; set; }
        
        [Inject]
        public MS_Home_ResponseSolutionData ms_Home_LoadSolution { get; set; }

        public Cmd_Home_SolutionData() { }

        public override void Execute()
        {
            Debug.Log("Cmd_Home_SolutionData");
            VirtualCCHelper.HomeSceneType = (int)CCHomeSceneType.HomeSection;

            Retain();
            // Retained above and released here, so the command lives until the reply arrives.
            ccServer.RequestSolutionData(value => {
                ms_Home_LoadSolution.Dispatch();
                Release();
            }, index);
        }
    }
}
