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
    /// <summary>
    /// Asks the server for factory data.
    /// </summary>
    public class Cmd_Home_RemoteData : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public MS_Home_ResponseRemoteData ms_Home_ResponseRemoteData { get; set; }
        [Inject]
        public ICCServer ccServer { get; set; }

        public Cmd_Home_RemoteData() { }

        public override void Execute()
        {
            Debug.Log("Cmd_Home_RemoteData");
            Retain();
            // Requested without a callback, and no signal is dispatched here; nothing waits on
            // the reply, so the command is released once the request is sent.
            ccServer.RequestFactoryData();
            Release();
        }
    }
}
