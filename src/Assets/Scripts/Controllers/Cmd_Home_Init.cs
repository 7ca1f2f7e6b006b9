using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Start command of the home scene; it runs before any home view registers. The home views and
    /// the server all read VirtualCCHelper.FactoryInfoList and treat an empty list as "no dealer".
    /// Only a dealer-role login fills it, so for any other account it is created empty here. A
    /// dealer starts on a factory of its own.
    /// </summary>
    public class Cmd_Home_Init : Command
    {
        public override void Execute()
        {
            Debug.Log("Cmd_Home_Init");
            if (VirtualCCHelper.FactoryInfoList == null)
            {
                VirtualCCHelper.FactoryInfoList = new List<FactoryInfo>();
            }
            // A dealer's factory is the one chosen before, else its first (as the map library opens
            // on); the sync makes its data the current ones (UpdateFactoryData).
            if (VirtualCCHelper.FactoryInfoList.Count > 0 && !VirtualCCHelper.FactoryInfoList.Exists(item => item.RegisterAgencyData.domain_id == VirtualCCHelper.CurrentFactoryID))
            {
                VirtualCCHelper.CurrentFactoryID = VirtualCCHelper.FactoryInfoList[0].RegisterAgencyData.domain_id;
            }
        }
    }
}
