/*
 * A command that hands off to CCCenterView.DoFX. It finds the view on
 * VirtualCCHelper.RootGroupObject when Execute runs, and also fetches the MtaManager and OssApi
 * instances into its fields.
 */
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.context.impl;
using Assets.Scripts.Comm;
using Assets.Scripts.Views;
using Assets.Scripts.Signals;
using ZXing.QrCode.Internal;
using Assets.Scripts.Models;

namespace Assets.Scripts.Controllers
{
    public class Cmd_Draw_FX : Command
    {
        //值被注入
        [Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        OssApi ossApi;
        MtaManager mtaManager;
       

        CCCenterView ccCenterView;

        //继承了Command这个类，覆盖，设置Command执行内容
        public override void Execute()
        {
            mtaManager = MtaManager.GetInstance();
            ossApi = OssApi.GetInstance();
            // The component is looked up on each Execute, so the root group object must already
            // carry a CCCenterView, or the DoFX call fails.
            ccCenterView = VirtualCCHelper.RootGroupObject.GetComponent<CCCenterView>();
            Debug.Log("Cmd Save");
            ccCenterView.DoFX();
        }

        
    }
}
