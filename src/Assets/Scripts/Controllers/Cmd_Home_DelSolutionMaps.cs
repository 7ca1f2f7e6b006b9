/*
 * Asks the server to delete the injected list of map Guids from the solution with the injected id.
 * The command sends no signal and does not wait for a result.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Events.HomeEvents;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SingletonManager;
using Assets.Scripts.Server;
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class Cmd_Home_DelSolutionMaps : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public int solutionId { get; set; }
        /// <summary>
        /// Both the solution id and the Guid list come from the injection binding and are passed
        /// through unchanged.
        /// </summary>
        [Inject]
        public List<Guid> mapList { get; set; }
        [Inject]
        public ICCServer ccServer { get; set; }

        public Cmd_Home_DelSolutionMaps() { }

        public override void Execute()
        {
            Debug.Log("Cmd_Home_DelSolutionMaps");
            Retain();
            // Retain keeps the command alive until the request is issued; no signal is dispatched here.
            ccServer.DelSolutionMaps(solutionId, mapList);
            Release();
        }
    }
}
