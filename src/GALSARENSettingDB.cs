/*
 * Keeps two lists of opening-way items and indexes each list by its shanShu value. fillDict
 * rebuilds both dictionaries from the lists, and SyncSettingDB calls it on the shared
 * VirtualCCHelper.SettingDB before writing that object to the setting file as UTF-8 JSON. Unity's
 * JsonUtility does not serialize Dictionary fields, so only the lists are saved. The dictionaries
 * exist in memory only and go stale until fillDict runs again after the lists change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Assets.Scripts.Comm;


[Serializable]
public class GALSARENOpenWayItem
{
    public String shanShu;
    public String Name;

    public GALSARENOpenWayItem()
    {

    }
}


[Serializable]
public class GALSARENSettingDB
{
    public List<GALSARENOpenWayItem> boShanList;
    public List<GALSARENOpenWayItem> shaShanList;

    public Dictionary<String, List<GALSARENOpenWayItem>> boShanDict;
    public Dictionary<String, List<GALSARENOpenWayItem>> shaShanDict;

    public GALSARENSettingDB()
    {
        boShanList = new List<GALSARENOpenWayItem>();
        shaShanList = new List<GALSARENOpenWayItem>();

        boShanDict = new Dictionary<string, List<GALSARENOpenWayItem>>();
        shaShanDict = new Dictionary<string, List<GALSARENOpenWayItem>>();
    }

    /// <summary>
    /// Groups items by shanShu and keeps list order inside each group: items with shanShu "2", "2",
    /// "4" give key "2" holding two items and key "4" holding one. The grouped items are the same
    /// objects as in the source lists, not copies.
    /// </summary>
    public void fillDict()
    {
        // Cleared first so a second call does not add every item again.
        boShanDict.Clear();
        foreach (GALSARENOpenWayItem item in boShanList)
        {

            // A null shanShu makes ContainsKey throw ArgumentNullException.
            String shanShu = item.shanShu;
            if (boShanDict.ContainsKey(shanShu))
            {
                List<GALSARENOpenWayItem> list = boShanDict[shanShu];
                list.Add(item);
            }
            else
            {
                List<GALSARENOpenWayItem> list = new List<GALSARENOpenWayItem>();
                list.Add(item);
                boShanDict.Add(shanShu, list);
            }
        }

        // Same grouping for the second list, into its own dictionary.
        shaShanDict.Clear();
        foreach (GALSARENOpenWayItem item in shaShanList)
        {

            String shanShu = item.shanShu;
            if (shaShanDict.ContainsKey(shanShu))
            {
                List<GALSARENOpenWayItem> list = shaShanDict[shanShu];
                list.Add(item);
            }
            else
            {
                List<GALSARENOpenWayItem> list = new List<GALSARENOpenWayItem>();
                list.Add(item);
                shaShanDict.Add(shanShu, list);
            }
        }
    }

    public void SyncSettingDB()
    {
        if (VirtualCCHelper.SettingDB != null)
        {
            // Rebuilds the dictionaries on the shared object, not on this instance, before the
            // lists are written.
            VirtualCCHelper.SettingDB.fillDict();
            String jsonData = JsonUtility.ToJson(VirtualCCHelper.SettingDB);
            String filePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalSettingFileName;
            FileStream fs = new FileStream(filePath, FileMode.Create);
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(jsonData);
            fs.Write(buffer, 0, buffer.Length);
            if (fs != null)
            {
                fs.Close();
            }

        }
    }

}
