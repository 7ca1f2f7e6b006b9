using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AsyncLoadImageSingleton : MonoBehaviour
{
    private static AsyncLoadImageSingleton _instance;

    public static AsyncLoadImageSingleton GetInstance()
    {
        return Instance;
    }

    public static AsyncLoadImageSingleton Instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject singleton = new GameObject("AsyncLoadImageSingleton");
                _instance = singleton.AddComponent<AsyncLoadImageSingleton>();
                DontDestroyOnLoad(singleton);
                _instance.Init();
            }

            return _instance;
        }
    }

    public void Init()
    {
    }

    /// <summary>加载Sprite图片</summary>
    /// <param name="spriteImage">图片</param>
    /// <param name="_fullPath">文件路径</param>
    public void LoadImage(Image spriteImage, string _fullPath)
    {
        if (null == spriteImage) return;

        // _fullPath is expected to be an absolute local path. The method returns before the image
        // is set, and a failed read leaves the target unchanged.
        string path = "file://" + _fullPath;
        StartCoroutine(LoadSprite(spriteImage, path));
    }

    /// <summary>加载RawImage图片</summary>
    /// <param name="rawImage">图片</param>
    /// <param name="_fullPath">文件路径</param>
    public void LoadRawImage(RawImage rawImage, string _fullPath)
    {
        if (null == rawImage) return;

        string path = "file://" + _fullPath;
        StartCoroutine(LoadRawSprite(rawImage, path));
    }

    /// <summary>
    /// Works like the overload above, but once the texture has loaded it also resizes the
    /// RectTransform to fit inside maxWidth by maxheigh.
    /// </summary>
    public void LoadRawImage(RawImage rawImage, string _fullPath,float maxWidth,float maxheigh)
    {
        if (null == rawImage) return;

        string path = "file://" + _fullPath;
        StartCoroutine(LoadRawSprite(rawImage, path, maxWidth, maxheigh));
    }

    /// <summary>加载Sprite图片</summary>
    /// <param name="spriteImage">图片</param>
    /// <param name="texture2D">Texture2D</param>
    public void LoadImage(Image spriteImage, Texture2D texture2D)
    {
        if (null == spriteImage) return;
        if (null == texture2D) return;

        // The Rect covers the full texture and the pivot (0.5, 0.5) sits at its centre.
        Sprite sprite = Sprite.Create(texture2D, new Rect(0f, 0f, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));

        if (null != sprite && null != spriteImage)
        {
            spriteImage.sprite = sprite;
        }
    }

    /// <summary>加载RawImage图片</summary>
    /// <param name="spriteImage">图片</param>
    /// <param name="texture2D">Texture2D</param>
    public void LoadRawImage(RawImage spriteImage, Texture2D texture2D)
    {
        if (null == spriteImage) return;
        if (null == texture2D) return;

        spriteImage.texture = texture2D;
    }

    public void LoadRawImage(RawImage spriteImage, Texture2D texture2D, float maxWidth, float maxHeight)
    {
        if (null == spriteImage) return;
        if (null == texture2D) return;

        // Aspect fit: a texture whose width-to-height ratio is wider than the box fills the width,
        // otherwise it fills the height. For a 200x100 box (ratio 2), a 400x100 texture (ratio 4)
        // becomes 200x50, and a 100x100 texture (ratio 1) becomes 100x100. With maxHeight 0 and a
        // positive maxWidth, maxScale is +Infinity, so the else branch runs and gives a size of
        // 0x0.
        float maxScale = maxWidth / maxHeight;
        float textureScale = texture2D.width / (float)texture2D.height;

        RectTransform rt = spriteImage.gameObject.GetComponent<RectTransform>();

        if (textureScale > maxScale)//以长款作为缩放依据
        {
            // The int height is multiplied by the float maxWidth before the division, so the
            // result is not truncated to a whole number.
            rt.sizeDelta = new Vector2(maxWidth, texture2D.height * maxWidth / texture2D.width);
        }
        else
        {
            rt.sizeDelta = new Vector2(texture2D.width * maxHeight / texture2D.height, maxHeight);
        }

        spriteImage.texture = texture2D;
    }

    /// <summary>贴图加载</summary>
    /// <param name="mat"></param>
    /// <param name="_fullPath"></param>
    public void LoadMatTexture(Material mat, string _fullPath)
    {
        if (null == mat) return;

        string path = "file://" + _fullPath;
        StartCoroutine(LoadTexture(mat, path));
    }

    /// <summary>异步加载Sprite图片</summary>
    /// <param name="spriteImage">加载图片目标</param>
    /// <param name="path">加载路径</param>
    /// <returns></returns>
    private IEnumerator LoadSprite(Image spriteImage, string path)
    {
        WWW www = new WWW(path);
        // Suspends the coroutine until WWW has finished, whether it succeeded or failed.
        yield return www;

        if (null != www && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2d = www.texture;
            Sprite sprite = Sprite.Create(texture2d, new Rect(0f, 0f, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));

            // The Image may have been destroyed during the wait; Unity's null comparison catches
            // that, so nothing is assigned to a dead component.
            if (null != sprite && null != spriteImage)
            {
                spriteImage.sprite = sprite;
            }
        }
        // Releases the WWW resources on both the success path and the error path.
        www.Dispose();
    }

    /// <summary>异步加载RawSprite图片</summary>
    /// <param name="spriteImage">加载图片目标</param>
    /// <param name="path">加载路径</param>
    /// <returns></returns>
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

    /// <summary>异步加载RawSprite图片</summary>
    /// <param name="spriteImage">加载图片目标</param>
    /// <param name="path">加载路径</param>
    /// <returns></returns>
    private IEnumerator LoadRawSprite(RawImage spriteImage, string path, float maxWidth, float maxHeight)
    {
        WWW www = new WWW(path);
        yield return www;

        if (null != www && string.IsNullOrEmpty(www.error))
        {
            if (null != spriteImage)
            {
                Texture2D tex = www.texture;
                float maxScale = maxWidth / maxHeight;
                float textureScale = tex.width / (float)tex.height;

                RectTransform rt = spriteImage.gameObject.GetComponent<RectTransform>();

                // Uses the same aspect-fit rule as the Texture2D overload, applied to the
                // downloaded texture.
                if (textureScale > maxScale)//以长款作为缩放依据
                {
                    rt.sizeDelta = new Vector2(maxWidth, tex.height * maxWidth / tex.width);
                }
                else
                {
                    rt.sizeDelta = new Vector2(tex.width * maxHeight / tex.height, maxHeight);
                }

                spriteImage.texture = tex;
            }
        }
        www.Dispose();
    }

    /// <summary>异步加载贴图</summary>
    /// <param name="mat"></param>
    /// <param name="path"></param>
    /// <returns></returns>
    private IEnumerator LoadTexture(Material mat, string path)
    {
        WWW www = new WWW(path);
        yield return www;

        if (null != www && string.IsNullOrEmpty(www.error) && null != mat)
        {
            // Replaces the material's main texture. Every renderer that shares this material shows
            // the new image.
            mat.mainTexture = www.texture;
        }
        www.Dispose();
    }

    /// <summary>异步加载图片到本地</summary>
    public void StartDownPic(string localPath, string remoteUrl)
    {
        // Both arguments must be non-null, otherwise nothing starts.
        if (null != localPath && null != remoteUrl)
        {
            StartCoroutine(DownPic(localPath, remoteUrl));
        }
    }

    public IEnumerator DownPic(string localPath, string remoteUrl)
    {
        WWW www = new WWW(remoteUrl);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Debug.Log("下载完成" + remoteUrl);
            byte[] pngData = www.bytes;
            // Writes the downloaded bytes unchanged, overwriting any existing file. If the folder
            // in localPath does not exist, File.WriteAllBytes throws.
            File.WriteAllBytes(localPath, pngData);

        }
    }

    public void StartLoadPic(string localPath, RawImage rawImage)
    {
        if (null != localPath && null != rawImage)
        {
            StartCoroutine(LoadPic(localPath, rawImage));
        }
    }

    public IEnumerator LoadPic(string localPath, RawImage rawImage)
    {
        WWW myTempTex = new WWW(localPath.Contains("://") ? localPath : "file://" + localPath);
        yield return myTempTex;

        if (null != myTempTex && string.IsNullOrEmpty(myTempTex.error))
        {
            rawImage.texture = myTempTex.texture;
        }
        myTempTex.Dispose();
    }
}
