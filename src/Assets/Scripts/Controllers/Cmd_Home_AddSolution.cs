/*
 * Sends the injected AddSolutionData to the server. When the server's callback runs, it dispatches
 * MS_Home_ResponseSolutionData so that listeners reload the solution list.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Events.HomeEvents;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SingletonManager;
using Assets.Scripts.Server;
using Assets.Scripts.Signals;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class Cmd_Home_AddSolution : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public AddSolutionData solutionData { get; set; }
        [Inject]
        public ICCServer ccServer { get; set; }
        
        [Inject]
        public MS_Home_ResponseSolutionData ms_Home_LoadSolution { get; set; }

        public Cmd_Home_AddSolution() { }

        public override void Execute()
        {
            Debug.Log("Cmd_Home_AddSolution");
            // Keeps the command alive after Execute returns, until the callback calls Release. If
            // the callback never runs, the command stays retained.
            Retain();
            // The callback's value is ignored; its arrival only triggers the reload signal.
            ccServer.AddSolution(solutionData, value => {
                ms_Home_LoadSolution.Dispatch();
                Release();
            });
        }
    }
}
