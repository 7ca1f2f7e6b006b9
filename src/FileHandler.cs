/*
 * Downloads a file from a URL into a named subfolder of the local database folder's DXF directory,
 * using a WebClient subclass that puts a timeout on each request. CreateFileName builds a name
 * from the current time and a random number, keeping the URL's extension.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using Assets.Scripts.Comm;

public static class FileHandler
{
    private static string _directory;
    /// <summary>
    /// 下载文件：返回文件名（包括文件后缀名）
    /// </summary>
    public static string DownloadFile(string url, string flodName, string fileName)
    {
        try
        {
            _directory = VirtualCCHelper.LocalDBFolderPath + "DXF/";
            if (!Directory.Exists(_directory))
            {
                Directory.CreateDirectory(_directory);
            }

            // No separator is added, so flodName must end with one for fileName to land inside it.
            _directory = VirtualCCHelper.LocalDBFolderPath + "DXF/" + flodName;
            if (!Directory.Exists(_directory))
            {
                Directory.CreateDirectory(_directory);
            }

            WebClientEx lw = new WebClientEx(10000);
            lw.DownloadFile(url, _directory + fileName);

            return fileName;
        }
        catch
        {
            // Any exception gives an empty string, so callers test for it.
            return string.Empty;
        }
    }

    /// <summary>
    /// 根据系统当前时间生成一个唯一的文件名（包含后缀名）
    /// </summary>
    public static string CreateFileName(string url)
    {
        string fileName = string.Empty;
        // Takes the URL from its last "." onward, so "a.DXF" gives ".dxf".
        string backfileName = url.Substring(url.LastIndexOf(".")).Trim().ToLower();
        System.Random r = new System.Random();
        // Next(10, 99) gives 10 to 98, always two digits.
        fileName = System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + (r).Next(10, 99) + backfileName;

        return fileName;
    }
}

public class WebClientEx : WebClient
{
    private int _timeout;

    public WebClientEx()
    {
        _timeout = 60000;
    }

    public WebClientEx(int timeout)
    {
        _timeout = timeout;
    }

    public int Timeout
    {
        get { return _timeout; }
        set { _timeout = value; }
    }

    protected override WebRequest GetWebRequest(Uri address)
    {
        var result = base.GetWebRequest(address);
        // The timeout is in milliseconds and is set on every request this client makes.
        result.Timeout = _timeout;
        return result;
    }
}
