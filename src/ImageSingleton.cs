using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class ImageSingleton : MonoBehaviour {
    private static ImageSingleton _instance;
    public ImageSingleton()
    {
    }

    public static ImageSingleton GetInstance()
    {
        return Instance;
    }

    public static ImageSingleton Instance
    {
        get
        {
            // The first access builds a GameObject carrying this component and marks it to persist
            // across scene changes. Later calls return that same component, and Init runs only on
            // this first access.
            if (_instance == null)
            {
                GameObject singleton = new GameObject("ImageSingleton");
                _instance = singleton.AddComponent<ImageSingleton>();
                DontDestroyOnLoad(singleton);    // 切场景时候不会销毁
                _instance.Init();
            }
            return _instance;
        }
    }

    public void Init()
    {
    }

    #region 使用本地图片
    public void AsyncLoadImage(Image spriteImage, string _fullPath)
    {
        if (spriteImage == null)
        {
            return;
        }
        // Only the scheme is prepended; the path itself is neither escaped nor checked.
        string url = "file://" + _fullPath;
        StartCoroutine(LoadSprite(spriteImage, url));
    }
    public void AsyncLoadRawImage(RawImage rawImage, string _fullPath)
    {
        if (rawImage == null)
        {
            return;
        }
        string url = "file://" + _fullPath;
        StartCoroutine(LoadRawSprite(rawImage, url));
    }
    public void AsyncLoadRawImage(RawImage rawImage, string _fullPath, float maxWidth, float maxheigh)
    {
        if (rawImage == null)
        {
            return;
        }
        string url = "file://" + _fullPath;
        StartCoroutine(LoadRawSprite(rawImage, url, maxWidth, maxheigh));
    }
    #endregion

    #region 使用Texture2D
    public void AsyncLoadImage(Image spriteImage, Texture2D texture2D)
    {
        if (spriteImage == null)
        {
            return;
        }
        if (texture2D == null)
        {
            return;
        }
        // The rect covers the whole texture, and the 0.5,0.5 pivot centres the sprite.
        Sprite mSprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.one * 0.5f);
        if (mSprite != null && spriteImage != null)
        {
            spriteImage.sprite = mSprite;

        }
    }


    public void AsyncLoadRawImage(RawImage spriteImage, Texture2D texture2D)
    {
        if (spriteImage == null)
        {
            return;
        }
        if (texture2D == null)
        {
            return;
        }
        spriteImage.texture = texture2D;
    }

    public void AsyncLoadRawImage(RawImage spriteImage, Texture2D texture2D, float maxWidth, float maxHeight)
    {
        if (spriteImage == null)
        {
            return;
        }
        if (texture2D == null)
        {
            return;
        }
        // Example: for a 400x300 box, layoutRate is 1.333. An 800x400 texture has a rate of 2, so
        // it is wider and becomes 400 by 400*400/800 = 200. A 300x600 texture has a rate of 0.5
        // and becomes 300*300/600 = 150 by 300.
        float layoutRate = maxWidth / maxHeight;
        float imageRate = (float)texture2D.width / (float)texture2D.height;

        // The size is set on the RawImage's own RectTransform before the texture is assigned.
        RectTransform rect = spriteImage.gameObject.GetComponent<RectTransform>();
        if (imageRate > layoutRate)
        {
            rect.sizeDelta = new Vector2(maxWidth, (texture2D.height * maxWidth) / texture2D.width);
        }
        else
        {
            rect.sizeDelta = new Vector2((texture2D.width * maxHeight) / texture2D.height, maxHeight);
        }

        spriteImage.texture = texture2D;
    }
    #endregion

    #region 使用本地Texture
    public void AsyncLoadMatTexture(Material mat, string _fullPath)
    {
        if (mat == null)
        {
            return;
        }
        string url = "file://" + _fullPath;
        StartCoroutine(LoadTexture(mat, url));
    }
    #endregion

    #region 使用本地图片


    IEnumerator LoadSprite(Image spriteImage, string path)
    {
        WWW www = new WWW(path);//创建一个WWW对象
        yield return www;//异步加载某个图片
        // On a failed request the target keeps its previous sprite, and the request is still
        // disposed below.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D img = www.texture;
            Sprite mSprite = Sprite.Create(img, new Rect(0, 0, img.width, img.height), Vector2.one * 0.5f);
            if (mSprite != null && spriteImage != null)
            {
                spriteImage.sprite = mSprite;

            }
        }
        www.Dispose();
    }
    IEnumerator LoadRawSprite(RawImage spriteImage, string path)
    {
        WWW www = new WWW(path);//创建一个WWW对象
        yield return www;//异步加载某个图片
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            if (spriteImage != null)
            {
                spriteImage.texture = www.texture;
            }
            Debug.Log("22222");


        }
        www.Dispose();

    }

    IEnumerator LoadRawSprite(RawImage spriteImage, string path, float maxWidth, float maxHeight)
    {
        WWW www = new WWW(path);//创建一个WWW对象
        yield return www;//异步加载某个图片
        // This uses the same fit-to-box sizing as the Texture2D overload, applied to the
        // downloaded texture.
        if (www != null && string.IsNullOrEmpty(www.error) && spriteImage != null)
        {
            Texture2D tex = www.texture;
            float layoutRate = maxWidth / maxHeight;
            float imageRate = (float)tex.width / (float)tex.height;

            RectTransform rect = spriteImage.gameObject.GetComponent<RectTransform>();
            if (imageRate > layoutRate)
            {
                rect.sizeDelta = new Vector2(maxWidth, (tex.height * maxWidth) / tex.width);
            }
            else
            {
                rect.sizeDelta = new Vector2((tex.width * maxHeight) / tex.height, maxHeight);
            }

            spriteImage.texture = tex;
        }
        www.Dispose();
        

    }
    #endregion
    #region 使用本地Texture
    IEnumerator LoadTexture(Material mat, string path)
    {
        WWW www = new WWW(path);//创建一个WWW对象
        yield return www;//异步加载某个图片
        // A destroyed or null material is skipped, but the request is still disposed.
        if (www != null && string.IsNullOrEmpty(www.error) && mat != null)
        {
            mat.mainTexture = www.texture;
        }
        www.Dispose();
    }
    #endregion
    #region 同步加载

    public void SyncLoadImage(Image image, string path)
    {

        // The path goes to WWW unchanged, so unlike the async methods the caller must supply the
        // scheme. The call returns only after the load has finished.
        Texture2D img = SyncLoadImage(path).texture;
        Sprite mSprite = Sprite.Create(img, new Rect(0, 0, img.width, img.height), Vector2.one * 0.5f);
        image.sprite = mSprite;
        Debug.Log("3333333333333333333333");
    }
    public void SyncLoadRawImage(RawImage rawImage, string path)
    {
        Texture2D img = SyncLoadImage(path).texture;
        Debug.Log("3333333333333333333333");
        rawImage.texture = img;
    }
    /// <summary>
    /// The returned request is not disposed here, so releasing it is left to the caller.
    /// </summary>
    public WWW SyncLoadImage(string path)
    {
        WWW www = new WWW(path);
        YieldToStop(www);
        return www;
    }

    /// <summary>
    /// Calls MoveNext until the enumerator ends, which happens only after DownloadEnumerator's
    /// inner loop has seen isDone.
    /// </summary>
    void YieldToStop(WWW www)
    {
        IEnumerator downloadEnum = DownloadEnumerator(www);
        while (downloadEnum.MoveNext())
        {

        }
    }

    IEnumerator DownloadEnumerator(WWW www)
    {
        // Polls isDone without yielding, so the whole wait happens inside the first MoveNext call
        // on the calling thread.
        do
        {

        } while (!www.isDone);
        Debug.Log("22222222222222222222");
        yield return www;
    }
    #endregion


}
