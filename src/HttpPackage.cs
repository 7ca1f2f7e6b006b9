/*
 * Pairs a download URL with the callback that the background downloaders invoke with that URL and
 * the local file path once the file is ready.
 */
using Assets.Scripts.Models;
using System;
using UnityEngine;

/// <summary>
/// 请求包
/// </summary>
public class HttpPackage
{
    /// <summary>
    /// 请求URL
    /// </summary>
    public string url;
    /// <summary>
    /// 下载完成回调
    /// </summary>
    public Action<string, string> Downloaded;

    public HttpPackage(string url, Action<string, string> callBack)
    {
        this.url = url;
        this.Downloaded = callBack;
    }
}
