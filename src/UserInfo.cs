/*
 * User records and their container. UserDB starts with an empty list and writes the shared
 * VirtualCCHelper.UserDB to the user file in the config folder as UTF-8 JSON, replacing the file
 * each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Assets.Scripts.Comm;

[Serializable]
public class UserDB
{
    public List<UserInfo> UserList;

    public UserDB()
    {
        UserList = new List<UserInfo>();
    }

    /// <summary>
    /// Saves the static UserDB rather than this instance and does nothing when it is null.
    /// </summary>
    public void SyncUserDB()
    {
        if (VirtualCCHelper.UserDB != null)
        {
            String jsonData = JsonUtility.ToJson(VirtualCCHelper.UserDB);
            String filePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalUserFileName;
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
public class UserInfo
{
    public int Id;
    public String Name;
    public String TelePhone;
    public String Address;

    public UserInfo()
    {

    }
}
