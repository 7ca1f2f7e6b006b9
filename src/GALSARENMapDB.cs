/*
 * Holds two serializable lists of map entries and saves the shared map database to a JSON file in
 * the config folder. The sync method serializes VirtualCCHelper.MapDB with Unity's JsonUtility,
 * encodes it as UTF-8 and replaces the file whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Assets.Scripts.Comm;


[Serializable]
public class GALSARENMapDB
{
    public List<GALSARENMapInfo> LocalMapList;

    public List<GALSARENMapInfo> LocalProjectMapList;

    public GALSARENMapDB()
    {
        LocalMapList = new List<GALSARENMapInfo>();
        LocalProjectMapList = new List<GALSARENMapInfo>();
    }

    /// <summary>
    /// Saves the static VirtualCCHelper.MapDB, not necessarily this instance, and does nothing when
    /// it is null.
    /// </summary>
    public void SyncGALSARENMapDB()
    {
        if (VirtualCCHelper.MapDB != null)
        {
            String jsonData = JsonUtility.ToJson(VirtualCCHelper.MapDB);
            // Joined by plain concatenation, so ConfigFolderPath must end with a path separator.
            String filePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMapFileName;
            // FileMode.Create truncates an existing file, so the old contents are replaced, not
            // appended to.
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
