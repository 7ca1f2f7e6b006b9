/*
 * Category tree data. Each category has an id, a parent id, a name, an optional priority and a
 * list of map entries. The container writes VirtualCCHelper.ProductCategoryInfoData to the product
 * category file as UTF-8 JSON, replacing the old file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Assets.Scripts.Comm;

[Serializable]
public class GALSARENProductCategoryInfoData
{
    /// <summary>
    /// Not created by the constructor, so it is null until assigned or read from JSON.
    /// </summary>
    public List<GALSARENProductCategoryInfo> ProductCategoryInfoList;

    public GALSARENProductCategoryInfoData()
    {

    }

    /// <summary>
    /// Writes the shared static data, not this instance, and skips the write when it is null.
    /// </summary>
    public void SyncProductCategory()
    {
        if (VirtualCCHelper.ProductCategoryInfoData != null)
        {
            String jsonData = JsonUtility.ToJson(VirtualCCHelper.ProductCategoryInfoData);
            String filePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProductCategoryFileName;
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
public class GALSARENProductCategoryInfo
{
    public int Id;
    public int ParentId;
    public String Name;
    /// <summary>
    /// JsonUtility does not handle nullable fields, so priority is not part of the JSON the sync
    /// method writes.
    /// </summary>
    public double? priority;
    public List<GALSARENMapInfo> productList;

    public GALSARENProductCategoryInfo()
    {
        productList = new List<GALSARENMapInfo>();
    }


}
