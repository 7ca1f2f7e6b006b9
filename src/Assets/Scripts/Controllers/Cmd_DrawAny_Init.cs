using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SingletonManager;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Init command for free drawing. Execute only writes a log line and sets up no state.
    /// </summary>
    public class Cmd_DrawAny_Init : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public Cmd_DrawAny_Init() { }

        public override void Execute()
        {
            Debug.Log("CCSH InitCommand");
        }

        private void Init()
        {
        }
    }
}
