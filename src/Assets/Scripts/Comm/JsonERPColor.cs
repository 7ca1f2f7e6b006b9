using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// ERP colour cards: each entry's picture is cached under ColorCache by the hash code of its
    /// url. SyncData writes the list to ConfigFolderPath + LocalERPColorFileName.
    /// </summary>
    [Serializable]
    public class JsonERPColor
    {
        public List<JsonERPColorItem> dataList = new List<JsonERPColorItem>();

        public void SyncData()
        {
            String jsonData = JsonUtility.ToJson(this);
            File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalERPColorFileName, jsonData);
        }
    }

    [Serializable]
    public class JsonERPColorItem
    {
        public string name;
        public string url;
    }
}
