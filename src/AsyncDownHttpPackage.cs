/*
 * Holds one download request: the source URL, a subfolder appended to the download root, and a
 * callback that receives the URL and the local file path.
 */
using System;
using UnityEngine;

public class AsyncDownHttpPackage
{
    private string url;
    private string localFolder;
    /// <summary>
    /// Called with (URL, local file path) both after a fresh download and when the file is already
    /// on disk.
    /// </summary>
    public Action<string, string> Downloaded;

    public AsyncDownHttpPackage(string url, string localFolder, Action<string, string> callBack)
    {
        this.url = url;
        this.localFolder = localFolder;
        this.Downloaded = callBack;
    }
    public string URL
    {
        get
        {
            return url;
        }
        set
        {
            url = value;
        }
    }
    public string LocalFolder
    {
        get
        {
            return localFolder;
        }
        set
        {
            localFolder = value;
        }
    }
}
