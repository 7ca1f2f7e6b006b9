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
    /// Only a dealer-role login fills it, so for any other account it is created empty here.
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
        }
    }
}
