/*
 * Runs the signature panel: on Awake it registers itself as VirtualCCHelper.SignatureGUI and
 * hides, and on each enable it clears drawn lines under TargetGroup and lets DrawLine draw. DoSave
 * renders CaptureCamera into an 800x600 texture, encodes it as PNG and writes it to the
 * downloader's cache file for the ConfirmationsMgr's `name`, the same name that panel passes to
 * CheckImage and SetAsyncImage. It then clears the lines, stops drawing and switches back to the
 * main and confirm panels.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class WriteGUIMgr : MonoBehaviour
{
    //线段根节点
    public GameObject TargetGroup;

    //截图摄像机
    public Camera CaptureCamera;

    private DrawLine drawLine = null;

    //图片下载
    private AsyncImageDownload asyncImageDownload = null;


    void Awake()
    {
        if (asyncImageDownload == null)
        {
            asyncImageDownload = AsyncImageDownload.GetInstance();
        }

        //初始化
        drawLine = TargetGroup.GetComponent<DrawLine>();
        // Drawing stays off until OnEnable turns it on.
        drawLine.enableDraw = false;

        //保存签名界面
        Assets.Scripts.Comm.VirtualCCHelper.SignatureGUI = gameObject;

        //关闭该界面
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        //清空
        for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(TargetGroup.transform.GetChild(i).gameObject);
        }

        //激活画线
        drawLine.enableDraw = true;
    }

    /// <summary>
    /// 清除按钮
    /// </summary>
    public void DoClean()
    {
        //清空
        for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(TargetGroup.transform.GetChild(i).gameObject);
        }
    }

    public void DoSave()
    {
        StartCoroutine(CaptureTexture());
    }

    IEnumerator CaptureTexture()
    {
        // Waits until the frame has finished rendering before capturing.
        yield return new WaitForEndOfFrame();
        //截图摄像机
        Camera mCamera = CaptureCamera;

        //指定大小
        Rect mRect = new Rect(0f, 0f, 800, 600);

        //设定一个RenderTexture
        RenderTexture mRender = new RenderTexture((int)mRect.width, (int)mRect.height, 32);
        mCamera.targetTexture = mRender;
        mCamera.Render();
        RenderTexture.active = mRender;

        //创建一个2d纹理
        Texture2D mTexture = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGBA32, false);
        // Copies from the active RenderTexture starting at (0, 0); Apply uploads the copied pixels
        // to the texture.
        mTexture.ReadPixels(mRect, 0, 0);
        mTexture.Apply();

        //释放缓存
        mCamera.targetTexture = null;
        RenderTexture.active = null;
        // The RenderTexture is destroyed only after the camera and RenderTexture.active stop
        // referring to it.
        Destroy(mRender);


        // Yielding a non-instruction object just resumes the coroutine on the next frame.
        yield return mTexture;

        //得到保存的签名名字
        ConfirmationsMgr ConfirmationsMgr = Assets.Scripts.Comm.VirtualCCHelper.ConfirmGUI.GetComponent<ConfirmationsMgr>();

        //保存图片
        byte[] pngData = mTexture.EncodeToPNG();
        // The file is the download cache's file for the signature name.
        File.WriteAllBytes(asyncImageDownload.CacheFile(ConfirmationsMgr.name), pngData);

        //销毁
        mTexture = null;
        // Frees unreferenced assets, including the texture once mTexture is cleared.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        //清空
        for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(TargetGroup.transform.GetChild(i).gameObject);
        }

        // Drawing is turned off before the panel is hidden and the main and confirm panels return.
        drawLine.enableDraw = false;
        Assets.Scripts.Comm.VirtualCCHelper.SignatureGUI.SetActive(false);
        Assets.Scripts.Comm.VirtualCCHelper.MainGUI.SetActive(true);
        Assets.Scripts.Comm.VirtualCCHelper.ConfirmGUI.SetActive(true);

        yield return null;
    }
}
