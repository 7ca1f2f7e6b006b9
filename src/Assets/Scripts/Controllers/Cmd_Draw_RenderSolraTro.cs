using Assets.Scripts.Views;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Render for the external SolraTro viewer, asked for by CCCenterView.DoRender. The capture view
    /// renders the design once per profile texture and uploads the images; its send button then
    /// hands the links over through SendSolraTro.
    /// </summary>
    public class Cmd_Draw_RenderSolraTro : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public override void Execute()
        {
            Debug.Log("Cmd_Draw_RenderSolraTro");
            // Views sit under the context view, which is how StrangeIoC finds their context.
            contextView.GetComponentInChildren<CCCaptureCameraView>(true).DoubleRender();
        }
    }
}
