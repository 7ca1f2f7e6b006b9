/*
 * Product data with dynamic parameters and price lines for each product. ProductInfoData holds the
 * products and writes the shared VirtualCCHelper.CurrentProductData to the product file as UTF-8
 * JSON, replacing any old file. ProductInfoKS carries an id, a parent id, a name, a priority and
 * three lists: order formats, price lines and end-user price lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using Assets.Scripts.Comm;

[Serializable]
public class ProductInfoData
{
    /// <summary>
    /// Null until assigned; the constructor creates no list.
    /// </summary>
    public List<ProductInfoKS> ProductInfoList;

    public ProductInfoData()
    {

    }

    /// <summary>
    /// Skips the write when the shared data is null; the object saved is the static one, not this
    /// instance.
    /// </summary>
    public void SyncProductInfoData()
    {
        if (VirtualCCHelper.CurrentProductData != null)
        {
            String jsonData = JsonUtility.ToJson(VirtualCCHelper.CurrentProductData);
            String filePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProduceFileName;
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
public class ProductInfoKS
{
    public int Id;
    public int ParentId;
    public String Name;
    /// <summary>
    /// JsonUtility skips nullable fields, so this priority, and rule_type, priority and editable in
    /// order_format, are left out of the written JSON.
    /// </summary>
    public double? priority;
    public List<order_format> OrderFormats;
    public List<script_money> ScriptMoney;
    public List<script_money_enduser> ScriptMoneyEndusers;


    public ProductInfoKS()
    {

    }

}



/// <summary>
/// 动态参数
/// </summary>
[Serializable]
public class order_format
{
    public int id ;
    public string script_id;
    public string label;
    public string name;
    /// <summary>
    /// Kept as plain strings; nothing here parses or checks their contents.
    /// </summary>
    public string combox_list;
    public string price_list;
    public string auto_value;
    public string role;
    public bool? rule_type;
    public double? priority;
    public int? editable;
    public int global_format_id;
    public int is_preval;
    public string value;
}

/// <summary>
/// 价格
/// </summary>
[Serializable]
public class script_money
{
    public int id ;
    public int script_id ;
    public string name;
    /// <summary>
    /// Price, quantity and discount are strings, not numbers, so any arithmetic has to parse them
    /// first.
    /// </summary>
    public string price;
    public string quantity ;
    public string discount ;
    public string unit ;
    public string print_condition  ;
    public int priority ;//优先级
    public string note ;
    public int calc_method;
}

/// <summary>
/// End-user price lines; like script_money, each reads as (price)*(quantity)*(discount)*(0.1).
/// </summary>
[Serializable]
public class script_money_enduser
{
    public string price;
    public string quantity;
    public string discount;
}
