using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows images by URL through a local cache: the file for a URL is CacheFile(url).
/// A cached image is read from disk, any other is downloaded, cached and then shown. The
/// signature pad saves its picture into the same folder under the order's name.
/// </summary>
public class AsyncImageDownload : MonoBehaviour
{
    private static AsyncImageDownload _instance;

    public static AsyncImageDownload GetInstance()
    {
        if (_instance == null)
        {
            GameObject singleton = new GameObject("AsyncImageDownload");
            _instance = singleton.AddComponent<AsyncImageDownload>();
            DontDestroyOnLoad(singleton);
        }
        // The settings page may delete the folder at any time.
        if (!Directory.Exists(_instance.path))
        {
            Directory.CreateDirectory(_instance.path);
        }
        return _instance;
    }

    /// <summary>
    /// Cache folder, emptied by the settings page together with the orders.
    /// </summary>
    public string path
    {
        get { return VirtualCCHelper.LocalDBFolderPath + "ImageCache/"; }
    }

    /// <summary>
    /// The cache file for a URL or name: path + its MD5 in hex, the same in every run.
    /// </summary>
    public string CacheFile(string url)
    {
        return path + BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(url))).Replace("-", "");
    }

    public bool CheckImage(string url)
    {
        return File.Exists(CacheFile(url));
    }

    public void SetAsyncImage(string url, Image image)
    {
        if (CheckImage(url))
        {
            Texture2D texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(CacheFile(url)));
            SetSprite(texture, image);
        }
        else
        {
            StartCoroutine(DownloadImage(url, image));
        }
    }

    private IEnumerator DownloadImage(string url, Image image)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (www.error != null)
            {
                Debug.LogError("图片下载失败 url:" + url);
                yield break;
            }
            Texture2D texture = www.texture;
            File.WriteAllBytes(CacheFile(url), texture.EncodeToPNG());
            SetSprite(texture, image);
        }
    }

    private void SetSprite(Texture2D texture, Image image)
    {
        image.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
    }
}
