/*
 * Makes QR-code PNG files with ZXing, stores them in a LocalDB/QRImageCache folder, and can load a
 * generated code into an Image or RawImage. Instance calls Init, which works out the cache folder
 * and creates it, so Path is set before GenerateQR is used through the singleton. GenerateQR
 * encodes text into a 256x256 texture, writes it to disk as a PNG and returns the file path.
 * LoadImageQR and LoadRawImageQR then read that file back through WWW coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

public class AsyncQrCodeSingleton : MonoBehaviour
{
    private static AsyncQrCodeSingleton _instance;
    public const string FolderName = "QRImageCache";
    public static AsyncQrCodeSingleton GetInstance()
    {
        return Instance;
    }

    public static AsyncQrCodeSingleton Instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject singleton = new GameObject("AsyncQrCodeSingleton");
                _instance = singleton.AddComponent<AsyncQrCodeSingleton>();
                DontDestroyOnLoad(singleton);
                _instance.Init();
            }
            return _instance;
        }
    }

    public string Path { set; get; }

    private void InitLocalPath()
    {

        string localpathsign = string.Empty;
        // On Windows the cache sits beside the project's data folder: the last path segment is cut
        // from dataPath, so "C:/Proj/Assets" becomes "C:/Proj/LocalDB/". On other platforms it
        // uses persistentDataPath.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            string str = Application.dataPath;
            str = str.Substring(0, str.LastIndexOf("/"));
            localpathsign = str + "/LocalDB/";
        }
        else
        {
            localpathsign = Application.persistentDataPath + "/LocalDB/";
        }

        // The trailing slash lets file names be appended directly to Path.
        Path = localpathsign + FolderName + "/";

        if (!Directory.Exists(Path))
        {
            // CreateDirectory also creates the LocalDB parent folder if it is missing.
            Directory.CreateDirectory(Path);
        }
    }

    public Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        // The returned pixel array must hold width*height entries for SetPixels32; the callers
        // pass the texture's own size, so the lengths match.
        return writer.Write(textForEncoding);
    }

    public void Init()
    {
        InitLocalPath();
    }

    public string GenerateQR(string textForEncoding)
    {
        //二维码图片  
        Texture2D imageTexture = new Texture2D(256, 256);
        Color32[] color32 = Encode(textForEncoding, imageTexture.width, imageTexture.height);
        imageTexture.SetPixels32(color32);
        // Apply uploads the new pixels before EncodeToPNG reads them.
        imageTexture.Apply();
        byte[] bytes = imageTexture.EncodeToPNG();
        Destroy(imageTexture);
        // The file is named after the text's hash code, so encoding the same text again in the
        // same run overwrites the same file.
        string path = Path + textForEncoding.GetHashCode() + ".png";
        File.WriteAllBytes(path, bytes);
        Debug.Log("QR Path:" + path);
        return path;
    }

    /// <summary>
    /// Reuses one texture for every item and names each file after the raw item text. A text that
    /// contains slashes or other characters that are not allowed in file names does not produce a
    /// plain file in the cache folder.
    /// </summary>
    public void GenerateQR(List<string> encodeList)
    {
        //二维码图片  
        Texture2D encoded = new Texture2D(256, 256);

        encodeList.ForEach(item =>
        {
            Color32[] color32 = Encode(item, encoded.width, encoded.height);
            encoded.SetPixels32(color32);
            encoded.Apply();
            byte[] bytes = encoded.EncodeToPNG();
            File.WriteAllBytes(Path + item + ".png", bytes);
        });
        Destroy(encoded);
    }

    public void LoadImageQR(Image spriteImage, string textForEncoding)
    {
        if (null == spriteImage) return;

        // GenerateQR runs synchronously, so the PNG is already on disk when the coroutine reads
        // it.
        string path = "file://" + GenerateQR(textForEncoding);
        StartCoroutine(LoadSprite(spriteImage, path));
    }

    public void LoadRawImageQR(RawImage rawImage, string textForEncoding)
    {
        if (null == rawImage) return;

        string path = "file://" + GenerateQR(textForEncoding);
        StartCoroutine(LoadRawSprite(rawImage, path));
    }

    private IEnumerator LoadSprite(Image spriteImage, string path)
    {
        WWW www = new WWW(path);
        yield return www;

        if (null != www && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2d = www.texture;
            Sprite sprite = Sprite.Create(texture2d, new Rect(0f, 0f, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));

            if (null != sprite && null != spriteImage)
            {
                // A null check guards against the Image being destroyed while the file was
                // loading.
                spriteImage.sprite = sprite;
            }
        }
    }

    private IEnumerator LoadRawSprite(RawImage spriteImage, string path)
    {
        WWW www = new WWW(path);
        yield return www;

        if (null != www && string.IsNullOrEmpty(www.error))
        {
            if (null != spriteImage)
            {
                spriteImage.texture = www.texture;
            }
        }
        www.Dispose();
    }

    private IEnumerator LoadRawSprite(RawImage spriteImage, string path, float maxWidth, float maxHeight)
    {
        WWW www = new WWW(path);
        yield return www;

        if (null != www && string.IsNullOrEmpty(www.error))
        {
            if (null != spriteImage)
            {
                // Uses the same aspect-fit rule as AsyncLoadImageSingleton: a wider-than-box
                // texture fills maxWidth, otherwise it fills maxHeight.
                float maxScale = maxWidth / maxHeight;
                float textureScale = www.texture.width / (float)www.texture.height;

                RectTransform rt = spriteImage.gameObject.GetComponent<RectTransform>();

                if (textureScale > maxScale)//以长款作为缩放依据
                {
                    rt.sizeDelta = new Vector2(maxWidth, www.texture.height * maxWidth / www.texture.width);
                }
                else
                {
                    rt.sizeDelta = new Vector2(www.texture.width * maxHeight / www.texture.height, maxHeight);
                }

                spriteImage.texture = www.texture;
            }
        }
    }

    private IEnumerator LoadTexture(Material mat, string path)
    {
        WWW www = new WWW(path);
        yield return www;

        if (null != www && string.IsNullOrEmpty(www.error) && null != mat)
        {
            // Assigns the loaded texture as the main texture of the shared material.
            mat.mainTexture = www.texture;
        }
    }

}
