/*
 * Saves a free-drawing design through the centre view. Before the save, it may record
 * SunHouseHelper.ExportName under the current frame count in SunHouseHelper.WindowsDic. A
 * frame-count key maps to a list of distinct names. Recording happens only when
 * IsCreateFrameWindowsDB is false and IsAddToWindowsStorage is true. The add flag is then cleared,
 * so each time it is set, at most one name is recorded.
 */
using Assets.Comm;
using Assets.Comm.Scripts;
using Assets.Comm.Scripts.Models;
using Assets.Scripts.Comm;
using Assets.Scripts.Comm.Envents;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.Models.SingletonManager;
using Assets.Scripts.Views;
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class Cmd_DrawAny_Save : Command
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public IWindowService windowService { get; set; }

        public Cmd_DrawAny_Save() { }

        public override void Execute()
        {
            Debug.Log("CCSH SaveCommand");
            var ccCenterView = VirtualSunHouseHelper.CCCenterView;
            var ccModeView = VirtualSunHouseHelper.CCShowModeView;
            var ccCaptureView = VirtualSunHouseHelper.CCCaptureView;

            if (!SunHouseHelper.IsCreateFrameWindowsDB && SunHouseHelper.IsAddToWindowsStorage)
            {
                var frmIndex = ccCenterView.GetCurrentFrameCount();
                // A count of zero or less records nothing, but the flag below is still cleared.
                if (frmIndex > 0)
                {
                    if (SunHouseHelper.WindowsDic.ContainsKey(frmIndex))
                    {
                        var ls = SunHouseHelper.WindowsDic[frmIndex];
                        // Keeps names unique within one frame count.
                        if (!ls.Contains(SunHouseHelper.ExportName))
                            ls.Add(SunHouseHelper.ExportName);
                    }
                    else
                    {
                        // The first name for a frame count starts a new list.
                        var ls = new List<string>();
                        ls.Add(SunHouseHelper.ExportName);
                        SunHouseHelper.WindowsDic.Add(frmIndex, ls);
                    }
                }

                SunHouseHelper.IsAddToWindowsStorage = false;
            }

            // SaveSunHouse runs whether or not a name was recorded.
            ccCenterView.SaveSunHouse();           
        }
    }
}
