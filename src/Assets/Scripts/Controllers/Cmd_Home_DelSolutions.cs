/*
 * Deletes the solutions in the injected id list on the server. When the server's completion
 * callback runs, the command invokes the injected caller action and then releases itself. The
 * command dispatches no reload signal of its own.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Events.HomeEvents;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SingletonManager;
using Assets.Scripts.Server;
using Assets.Scripts.Signals;
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class Cmd_Home_DelSolutions : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public List<int> solutionIdList { get; set; }
        /// <summary>
        /// The caller's continuation; it must be non-null, because it is invoked before Release in
        /// the callback.
        /// </summary>
        [Inject]
        public System.Action action { get; set; }
        [Inject]
        public ICCServer ccServer { get; set; }
        
        [Inject]
        public MS_Home_ResponseSolutionData ms_Home_LoadSolution { get; set; }


        public Cmd_Home_DelSolutions() { }

        public override void Execute()
        {
            Debug.Log("Cmd_Home_DelSolutions");
            Retain();
            // The caller's action is run from the server's completion callback, which also
            // releases this command; no signal is dispatched here.
            ccServer.DelSolutions(solutionIdList, () =>
            {
                action();
                Release();
            });
        }
    }
}
