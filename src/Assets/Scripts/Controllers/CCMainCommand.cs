/*
 * A strange command whose Execute and private Init are both empty, so running it does nothing
 * beyond receiving the injected context view object.
 */
using Adic;
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;

using strange.extensions.context.api;
using strange.extensions.command.impl;
using strange.extensions.context.impl;

namespace Assets.Scripts.Controllers
{
    public class CCMainCommand : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        public override void Execute()
        {
        }

        private void Init()
        {
        }


    }
}
