/*
 * Defines two types. The order database writes VirtualCCHelper.OrderDB as UTF-8 JSON to the order
 * info file in the config folder. Each order record links a map id, a name that doubles as a file
 * name, a time, the customer order header, a status and two ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Assets.Scripts.Comm;

[Serializable]
public class GALSARENOrderDB
{
    public List<GALSARENOrderInfo> LocalOrderList;

    public GALSARENOrderDB()
    {
        LocalOrderList = new List<GALSARENOrderInfo>();
    }


    /// <summary>
    /// Serializes the shared static database rather than this instance; a null OrderDB skips the
    /// write.
    /// </summary>
    public void SyncGALSARENOrderDB()
    {
        if (VirtualCCHelper.OrderDB != null)
        {
            String jsonData = JsonUtility.ToJson(VirtualCCHelper.OrderDB);
            String filePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalOrderInfoFileName;
            // Create mode overwrites the whole file on every sync.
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


[Serializable]
public class GALSARENOrderInfo
{
    public int mapId;
    public String OrderName;
    public String OrderTime;
    public CustomerOrderData customerOrderData;
    public CCOrderStatus OrderStatus;
    public String guid;
    public String CCOrderID;

    public GALSARENOrderInfo()
    {

    }

    /// <summary>
    /// Deletes the single file named OrderName inside OrderFolderPath; FileInfo.Delete does nothing
    /// when that file does not exist.
    /// </summary>
    public void DeleteFiles()
    {
        String dirName = VirtualCCHelper.OrderFolderPath;
        String fileName = dirName + OrderName;
        FileInfo file = new FileInfo(fileName);
        file.Delete();
    }
}
