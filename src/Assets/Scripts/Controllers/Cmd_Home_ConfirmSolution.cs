/*
 * Confirms the solution with the injected id on the server, then dispatches
 * MS_Home_ResponseSolutionData. The dispatch comes straight after the call, with no completion
 * callback to wait for.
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
    public class Cmd_Home_ConfirmSolution : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public int solutionId { get; set; }
        [Inject]
        public ICCServer ccServer { get; set; }
        
        [Inject]
        public MS_Home_ResponseSolutionData ms_Home_LoadSolution { get; set; }


        public Cmd_Home_ConfirmSolution() { }

        public override void Execute()
        {
            Debug.Log("Cmd_Home_ConfirmSolution");
            // Retain keeps the command alive until Release is called.
            Retain();
            ccServer.ConfirmSolution(solutionId);
            // Listeners are told to reload as soon as ConfirmSolution returns, in the same call as
            // Execute.
            ms_Home_LoadSolution.Dispatch();
            Release();
        }
    }
}
