/*
 * Queues file downloads and processes them from Unity's per-frame Update. Each frame, OnUpdate
 * takes at most one request off the queue. If the target file already exists, the callback fires
 * at once; if not, a WWW coroutine downloads the file, writes it to disk and then fires the
 * callback. No more than five coroutines may be running when a new one is started, and a failed
 * request goes back into the queue. The single instance is created on first access, lives on a
 * GameObject that survives scene loads, and makes the root folder.
 */
using Assets.Scripts.Comm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AsyncDownMgrSingleton : MonoBehaviour
{
    private static AsyncDownMgrSingleton _instance;
    /// <summary>
    /// Contains compares object references here, so two separate packages with the same URL can
    /// both be queued.
    /// </summary>
    private Queue<AsyncDownHttpPackage> listPackage = new Queue<AsyncDownHttpPackage>();
    private int coroutineCount = 0;
    /// <summary>
    /// A new download starts only while coroutineCount is below this cap.
    /// </summary>
    private int limitCoroutineCount = 5;
    public AsyncDownMgrSingleton()
    {
    }
    public static AsyncDownMgrSingleton GetInstance()
    {
        return Instance;
    }
    public static AsyncDownMgrSingleton Instance
    {
        get
        {
            if (_instance == null)
            {
                // Unity components can't be created with new, so the instance is added to a fresh
                // GameObject and kept across scene loads.
                GameObject parent = new GameObject("AsyncDownMgrSingleton");
                _instance = parent.AddComponent<AsyncDownMgrSingleton>();
                DontDestroyOnLoad(parent);
                _instance.InitPath();
            }
            return _instance;
        }
    }
    public string RootPath
    {
        get
        {
            return VirtualCCHelper.LocalDBFolderPath;
        }
    }
    private void InitPath()
    {
        if (!Directory.Exists(RootPath))
        {
            Directory.CreateDirectory(RootPath);
        }
    }
    public void InitPath(string _fullPath)
    {
        if (!Directory.Exists(_fullPath))
        {
            Directory.CreateDirectory(_fullPath);
        }
    }
    public void EnterLoadingQueue(AsyncDownHttpPackage package)
    {
        if (!listPackage.Contains(package))
        {
            listPackage.Enqueue(package);
        }
    }
    public void EnterLoadingQueue(AsyncDownHttpPackage[] package)
    {
        for (int i = 0; i < package.Length; i++)
        {
            if (listPackage.Contains(package[i])) continue;
            listPackage.Enqueue(package[i]);
        }
    }
    public void OnUpdate()
    {
        // Only one package is taken per frame, even when more slots are free.
        if (listPackage.Count > 0 && coroutineCount < limitCoroutineCount)
        {
            AsyncDownHttpPackage mAsyncDownHttpPackage = listPackage.Dequeue();
            try
            {
                string fileName = this.GetFileName(mAsyncDownHttpPackage.URL);
                string localFolder = mAsyncDownHttpPackage.LocalFolder;
                // The parts are joined by plain concatenation, so RootPath and LocalFolder must
                // already end with a separator.
                string path = this.RootPath + localFolder;
                string filePath = path + fileName;
                this.InitPath(path);
                if (!File.Exists(filePath))
                {
                    StartCoroutine(AsynLoadingData(mAsyncDownHttpPackage));
                }
                else
                {
                    // If the file is already cached, the network is skipped and the callback runs
                    // in the same frame.
                    mAsyncDownHttpPackage.Downloaded(mAsyncDownHttpPackage.URL, filePath);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
    private string GetFileName(string _url)
    {
        string[] array = WWW.UnEscapeURL(_url).Split(new char[]
        {
            '/'
        });
        string result = array[array.Length - 1];
        return result;
    }
    public IEnumerator AsynLoadingData(AsyncDownHttpPackage package)
    {
        // StartCoroutine runs this part at once, before the first yield, so the slot is counted
        // before OnUpdate returns.
        this.coroutineCount++;
        using (WWW www = new WWW(package.URL))
        {
            yield return www;
            if (www.error != null)
            {
                Debug.LogError(base.name + ".AsynLoadingData（）下载失败url:" + package.URL);
                // The failed package goes to the back of the queue. There is no retry limit, so a
                // URL that keeps failing keeps coming back.
                this.EnterLoadingQueue(package);
            }
            else if (package.Downloaded != null)
            {
                // Empty text is logged but not written to disk, and the callback is not called.
                if (string.IsNullOrEmpty(www.text))
                {
                    Debug.LogError(base.name + ".AsynLoadingData() 获取的 www.text 为空 ");
                }
                else
                {
                    string fileName = this.GetFileName(package.URL);
                    string localFolder = package.LocalFolder;
                    string path = this.RootPath + localFolder + fileName;
                    byte[] bytes = www.bytes;
                    try
                    {
                        using (FileStream fileStream = File.Create(path))
                        {
                            fileStream.Write(bytes, 0, bytes.Length);
                            fileStream.Close();
                            package.Downloaded(package.URL, path);
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            // Every branch after the yield reaches this point, which frees the slot for the next
            // queued download.
            this.coroutineCount--;
        }
        yield break;
    }
    public void OnRemovePackage()
    {
        // Stopped coroutines never reach their decrement, so the counter is reset by hand along
        // with the queue.
        if (HttpAsynMap.Instance != null)
        {
            StopAllCoroutines();
            this.listPackage.Clear();
            this.coroutineCount = 0;
        }
    }
    /// <summary>
    /// Unity calls this every frame, and each call drives one step of the queue.
    /// </summary>
    private void Update()
    {
        this.OnUpdate();
    }
}
