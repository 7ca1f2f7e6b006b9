/*
 * Downloads map files in the background into the local DB folder, storing each under the last
 * segment of its unescaped URL. The flow matches the colour cache: items are queued, at most one
 * starts per frame, at most five run at a time, existing files are reported at once and failures
 * are queued again. Unlike the colour cache, it saves the raw bytes and creates no folder of its
 * own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Assets.Scripts.Comm;
using UnityEngine;
using Utility.Utility;

/// <summary>
/// APP后台下载Map
/// </summary>
public class HttpAsynMap : MonoBehaviour
{
    private static HttpAsynMap _instance = null;
    private Queue<HttpPackage> listPackage = new Queue<HttpPackage>();
    private int limitCoroutineCount = 5;
    private int coroutineCount = 0;

    public static HttpAsynMap GetInstance()
    {
        return Instance;
    }

    public static HttpAsynMap Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject("HttpAsynGameObject");
                _instance = obj.AddComponent<HttpAsynMap>();
                DontDestroyOnLoad(obj);
            }
            // No Init runs here, so writes go straight into LocalDBFolderPath as it stands.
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
            return VirtualCCHelper.LocalDBFolderPath;
        }
    }

    /// <summary>
    /// 加入下载列表
    /// </summary>
    /// <param name="package"></param>
    public void EnterLoadingQueue(HttpPackage package)
    {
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
            // At most one package starts per frame, and none start while five downloads are
            // running.
            if (coroutineCount < limitCoroutineCount)
            {
                HttpPackage package = listPackage.Dequeue();
                try
                {
                    // The file name is the cache key, so two URLs ending in the same segment share
                    // one file, and the second is treated as already downloaded.
                    string fileName = GetFileName(package.url);
                    if (!File.Exists(DBPath + fileName))
                    {
                        Debug.Log("文件不存在  准备下载：" + package.url + " Path:" + DBPath + fileName);
                        StartCoroutine(AsynLoadingData(package));
                    }
                    else
                    {
                        //已经存在则直接回调
                        package.Downloaded(package.url, DBPath + GetFileName(package.url));
                    }
                }
                catch
                {

                }
            }
        }
    }

    private string GetFileName(string _url)
    {
        // The URL is unescaped before splitting, so a URL ending in maps/My%20Map.xml gives My
        // Map.xml; a URL ending in a slash gives an empty name.
        string[] splitArray = WWW.UnEscapeURL(_url).Split('/');
        string fileName = splitArray[splitArray.Length - 1];
        return fileName;
    }

    public System.Collections.IEnumerator AsynLoadingData(HttpPackage package)
    {
        coroutineCount++;
        using (WWW www = new WWW(package.url))
        {
            yield return www;

            if (www.error != null)
            {
                Debug.LogError(this.name + ".AsynLoadingData（）下载失败url:" + package.url);
                EnterLoadingQueue(package);
            }
            else if (package.Downloaded != null)
            {
                // An empty body is only logged; nothing is saved and no callback is made.
                if (string.IsNullOrEmpty(www.text))
                {
                    Debug.LogError(this.name + ".AsynLoadingData() 获取的 www.text 为空 ");
                }
                else
                {
                    // The bytes are saved exactly as received, with no image re-encoding.
                    byte[] bte = www.bytes;

                    // File.Create overwrites any existing file. The callback runs only after the
                    // stream is closed, so the file is complete when it is reported.
                    try
                    {
                        using (FileStream fs = File.Create(DBPath + GetFileName(package.url)))
                        {
                            fs.Write(bte, 0, bte.Length);
                            fs.Close();
                            package.Downloaded(package.url, DBPath + GetFileName(package.url));
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(this.name + ".AsynLoadingData() 保存失败url:" + package.url + " " + e.Message);
                    }
                }
            }

            // Frees a download slot for OnUpdate; reset by OnRemovePackage when coroutines are
            // stopped.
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
            coroutineCount = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        OnUpdate();
    }
}
