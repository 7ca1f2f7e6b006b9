/*
 * Reads the network IP, port and enable flag once from an XML file in the application data folder
 * and exposes them through a lazily created shared instance.
 */
using DG.Tweening;
using System;
using Aliyun.OSS;
using UnityEngine;
using System.Xml;

public class NetworkConfig
{
    private string ip;
    private bool socketEnable;
    private int port;
    private XmlDocument doc;
    public string networtFileName = "NetworkConfig.xml";//网络配置文件名称
    private static NetworkConfig instance;
    public NetworkConfig()
    {
        doc = new XmlDocument();
        // A null resolver stops the loader from resolving external resources that the file refers
        // to.
        doc.XmlResolver = null;
        string path = Application.dataPath + "\\"+networtFileName;
        // A missing or malformed file makes Load throw out of the constructor; the shared instance
        // then stays null, and the next GetInstance call tries again.
        doc.Load(path); 
        InitXML();
    }
    public static NetworkConfig GetInstance()
    {
        if (instance == null)
        {
            instance = new NetworkConfig();
        }
        return instance;
    }
    private void InitXML()
    {
        // Any failure here is swallowed and leaves later fields at their defaults, e.g. a missing
        // PORT attribute gives an empty string, so int.Parse throws, port stays 0 and socketEnable
        // stays false, while ip is already set.
        try
        {
            XmlNode node = doc.SelectSingleNode("/Configuration/Network");
            XmlElement element = (XmlElement)node;
            ip = element.GetAttribute("IP");
            string strport = element.GetAttribute("PORT");
            port = int.Parse(strport);
            string strenable = element.GetAttribute("ENABLE");
            socketEnable = bool.Parse(strenable);
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// 网络配置文件是否开启
    /// </summary>
    /// <returns></returns>
    public bool GetSocketEnable()
    {
        return socketEnable;
    }
    /// <summary>
    /// NetworkConfig读取ip
    /// </summary>
    /// <returns></returns>
    public string GetIp()
    {
        return ip;
    }
    /// <summary>
    /// NetworkConfig读取port
    /// </summary>
    /// <returns></returns>
    public int GetPort()
    {
        return port;
    }
}
