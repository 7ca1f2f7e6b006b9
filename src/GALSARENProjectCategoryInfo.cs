/*
 * Project category data with contact fields and a timestamp string. The container writes
 * VirtualCCHelper.ProjectCategoryInfoData to the project category file as UTF-8 JSON, and each
 * category can derive a sub-folder name from its name and time.
 */
using Assets.Scripts.Comm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using UnityEngine;


[Serializable]
public class GALSARENProjectCategoryInfoData
{
    /// <summary>
    /// Null until assigned, since the constructor leaves it unset.
    /// </summary>
    public List<GALSARENProjectCategoryInfo> ProjectCategoryInfoList;

    public GALSARENProjectCategoryInfoData()
    {

    }

    /// <summary>
    /// Same write path as the other sync methods: the shared static object, a null check, then a
    /// file replaced in full.
    /// </summary>
    public void SyncProjectCategory()
    {
        if (VirtualCCHelper.ProjectCategoryInfoData != null)
        {
            String jsonData = JsonUtility.ToJson(VirtualCCHelper.ProjectCategoryInfoData);
            String filePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProjectCategoryFileName;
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
public class GALSARENProjectCategoryInfo
{
    public int Id;
    public int ParentId;
    public String Name;
    public String subFolderName;
    public String Address;
    public String Telephone;
    public String phone;
    public String email;
    public String fax;
    public String otherInfo;
    public String dateTime;
    public double? priority;
    public List<GALSARENMapInfo> productList;

    public GALSARENProjectCategoryInfo()
    {
        productList = new List<GALSARENMapInfo>();
    }

    /// <summary>
    /// Parses dateTime with Convert.ToDateTime under the current culture and rewrites it as year,
    /// month, day, hour, minute and second joined by dashes, which keeps colons out of a folder
    /// name. The result is Name, an underscore, then that stamp. A null dateTime gives
    /// DateTime.MinValue, and an unparseable one throws FormatException.
    /// </summary>
    public String getSubDirName()
    {
        return String.Format("{0}_{1}", Name, Convert.ToDateTime(dateTime).ToString("yyyy-MM-dd-HH-mm-ss"));
    }
}
