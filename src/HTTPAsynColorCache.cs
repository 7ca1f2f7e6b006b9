/*
 * Downloads images in the background and caches them as PNG files in a ColorCache folder under the
 * local DB path. Callers queue HttpPackage items. Each frame, Update takes at most one item: if a
 * file named after the URL's hash code already exists, it calls back at once; otherwise it starts
 * a download coroutine, with at most five running together. A finished download is re-encoded to
 * PNG, written and reported through the callback, and a failed one is queued again. The lazily
 * created instance survives scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Comm;
using UnityEngine;
using Utility.Utility;

/// <summary>
/// APP后台下载ColorCache.xml，存放位置需要修改，不能与DB路径一致
/// </summary>
public class HttpAsynColorCache : MonoBehaviour
{
    private static HttpAsynColorCache _instance = null;
    private Queue<HttpPackage> listPackage = new Queue<HttpPackage>();
    /// <summary>
    /// This is the cap on concurrent downloads. OnUpdate starts no new coroutine while
    /// coroutineCount has reached it.
    /// </summary>
    private int limitCoroutineCount = 5;
    private int coroutineCount = 0;

    public static HttpAsynColorCache GetInstance()
    {
        return Instance;
    }

    public static HttpAsynColorCache Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("HttpAsynColorCacheGameObject");
                _instance = obj.AddComponent<HttpAsynColorCache>();
                // Kept across scene loads, so the queue and any running downloads carry on after a
                // scene change.
                DontDestroyOnLoad(obj);
            }
            // Init runs on every access, not only the first, so the cache folder is recreated if
            // it has been deleted.
            _instance.Init();
            return _instance;
        }
    }

    /// <summary>
    /// 保存路径
    /// </summary>
    public string DBPath
    {
        get
        {
            return VirtualCCHelper.LocalDBFolderPath + Folder + "/";
        }
    }

    private string folder = "ColorCache";
    /// <summary>
    /// 下载文件夹名称
    /// </summary>
    public string Folder
    {
        get
        {
            return folder;
        }
        set
        {
            folder = value;
            // The new folder is created at once, so DBPath always names an existing directory.
            Init();
        }
    }

    private void Init()
    {
        if (!Directory.Exists(VirtualCCHelper.LocalDBFolderPath + Folder + "/"))
        {
            Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath + Folder + "/");
        }
    }

    /// <summary>
    /// 加入下载列表
    /// </summary>
    /// <param name="package"></param>
    public void EnterLoadingQueue(HttpPackage package)
    {
        // Contains compares references because HttpPackage does not override equality, so two
        // separate packages with the same URL are both queued.
        if (!listPackage.Contains(package))
        {
            listPackage.Enqueue(package);
        }
    }
    /// <summary>
    /// 加入下载列表
    /// </summary>
    /// <param name="package"></param>
    public void EnterLoadingQueue(HttpPackage[] package)
    {
        for (int i = 0; i < package.Length; i++)
        {
            if (listPackage.Contains(package[i]))
            {
                continue;
            }
            listPackage.Enqueue(package[i]);
        }
    }

    public void OnUpdate()
    {
        if (listPackage.Count > 0)
        {
            // Only one package is taken per frame. With 20 uncached items queued, five downloads
            // start over five frames and the rest wait until running ones finish.
            if (coroutineCount < limitCoroutineCount)
            {
                HttpPackage package = listPackage.Dequeue();
                try
                {
                    // The cache file name is the URL's hash code written as a decimal number, with
                    // no extension.
                    if (!File.Exists(DBPath + package.url.GetHashCode()))
                    {
                        StartCoroutine(AsynLoadingData(package));
                    }
                    else
                    {
                        //已经存在则直接回调
                        Debug.Log("当前文件已存在：" + package.url + " Path:" + DBPath + package.url.GetHashCode());
                        package.Downloaded(package.url, DBPath + package.url.GetHashCode());
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public System.Collections.IEnumerator AsynLoadingData(HttpPackage package)
    {
        // The counter is raised before the first yield, so OnUpdate already counts this download
        // as running.
        coroutineCount++;
        using (WWW www = new WWW(package.url))
        {
            yield return www;

            if (www.error != null)
            {
                Debug.LogError(this.name + ".AsynLoadingData（）下载失败url:" + package.url);
                // A failed download goes to the back of the queue and is retried without any limit
                // on attempts.
                EnterLoadingQueue(package);
            }
            else if (package.Downloaded != null)
            {
                // An empty response is only logged; no file is written and no callback is made.
                if (string.IsNullOrEmpty(www.text))
                {
                    Debug.LogError(this.name + ".AsynLoadingData() 获取的 www.text 为空 ");
                }
                else
                {
                    // The response is decoded as a texture and saved as PNG, so the cache holds
                    // PNG bytes whatever format the server sent.
                    try
                    {
                        var myTexture2D = www.texture;
                        byte[] bytes = myTexture2D.EncodeToPNG();
                        File.WriteAllBytes(DBPath + package.url.GetHashCode(), bytes);
                        package.Downloaded(package.url, DBPath + package.url.GetHashCode());
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }

            // Freeing the slot lets OnUpdate start another download. A coroutine stopped early
            // never reaches this line.
            coroutineCount--;
        }

    }
    /// <summary>
    /// 当其他页面需要使用GetInstance()时，先停止此组件的运转
    /// </summary>
    public void OnRemovePackage()
    {
        if (Instance != null)
        {
            StopAllCoroutines();
            listPackage.Clear();
            // The counter is reset by hand because stopped coroutines never run their own
            // decrement.
            coroutineCount = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Update drives the queue, so downloads advance only while this object is active.
        OnUpdate();
    }
}
