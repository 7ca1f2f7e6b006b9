/*
 * Saves the current drawing. The command finds the CCCenterView on VirtualCCHelper.RootGroupObject
 * and calls its SaveCC with true. The object is looked up on each execution rather than injected.
 */
using Assets.Comm.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Events;
using Assets.Scripts.Models;
using Assets.Scripts.Models.APIs;
using Assets.Scripts.Models.SingletonManager;
using Assets.Scripts.Views;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;
using Assets.Scripts.Events.HelpPanelEvents;
using Aliyun.OSS;


namespace Assets.Scripts.Controllers
{
    public class Cmd_Draw_Save : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        private OssApi ossApi;
        private MtaManager mtaManager;
        private CCCenterView ccCenterView;

        public Cmd_Draw_Save() { }

        public override void Execute()
        {
            mtaManager = MtaManager.GetInstance();
            ossApi = OssApi.GetInstance();
            // The root group object must carry a CCCenterView, because the save call below goes
            // through it.
            ccCenterView = VirtualCCHelper.RootGroupObject.GetComponent<CCCenterView>();
            Debug.Log("Cmd Save");
            ccCenterView.SaveCC(true);
        }
    }
}
