/*
 * A panel that shows a QR code for a URL. SetURL stores the URL, turns on the Open and Copy
 * buttons, and loads the QR image into rawImage. Awake wires the buttons through UniRx: Open
 * launches the URL, Copy puts it on the clipboard, Save exports the QR image, and Close fades the
 * panel out and destroys it. Saving goes through the gallery on Android and iOS, and through a
 * native save dialog that writes a PNG on other platforms. Copy and Save show a notice for two
 * seconds.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class QRPanel : MonoBehaviour
{
    public Button btn_Close;
    public Button btn_Open;
    public Button btn_Copy;
    public Button btn_Save;
    public GameObject copyInfo;
    public GameObject saveInfo;
    string url;
    public RawImage rawImage;
    private AsyncQrCodeSingleton asyncQrCodeSingleton;

    /// <summary>
    /// An AndroidBoard is created on first use, whatever the platform.
    /// </summary>
    static IBoard _board;
    static IBoard board
    {
        get
        {
            if (_board == null)
            {
                _board = new AndroidBoard();
            }
            return _board;
        }
    }

    public static void SetText(string str)
    {
        Debug.Log("SetText");
        board.SetText(str);
    }
    public static string GetText()
    {
        var str = board.GetText();
        return str;
    }

    void Awake()
    {
        asyncQrCodeSingleton = AsyncQrCodeSingleton.GetInstance();
        // These subscriptions last as long as the buttons do, and each click runs its handler.
        btn_Open.OnClickAsObservable().Subscribe(_ =>
        {
            Application.OpenURL(url);
        });
        btn_Copy.OnClickAsObservable().Subscribe(_ =>
        {
            board.SetText(url);
            copyInfo.SetActive(true);
            // The notice hides itself after 2 seconds.
            Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(__ =>
            {
                copyInfo.SetActive(false);
            });
        });
        btn_Save.OnClickAsObservable().Subscribe(_ =>
        {
            // SetPixels32 needs width × height colors, so Encode must return 256 × 256 = 65,536
            // pixels.
            var tex = new Texture2D(256, 256);
            var encoded = asyncQrCodeSingleton.Encode(url, tex.width, tex.height);
            tex.SetPixels32(encoded);
            tex.Apply();
            var bytes = tex.EncodeToPNG();
            // The texture is no longer needed once the PNG bytes have been taken.
            Destroy(tex);
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // This branch saves the texture shown in rawImage, so the PNG bytes above go
                // unused.
                StartCoroutine(TakeScreenshotAndSave());
                saveInfo.SetActive(true);
                Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(__ =>
                {
                    saveInfo.SetActive(false);
                });
            }
            else
            {
                SaveFileDlg sfd = new SaveFileDlg();//新建一个点击保存功能
                sfd.structSize = Marshal.SizeOf(sfd);
                sfd.filter = "All files (*.*)|*.*";
                // These are fixed-size character buffers; maxFile and maxFileTitle pass their
                // capacities to the dialog.
                sfd.file = new string(new char[256]);
                sfd.maxFile = sfd.file.Length;
                sfd.fileTitle = new string(new char[64]);
                sfd.maxFileTitle = sfd.fileTitle.Length;
                sfd.initialDir = Application.dataPath;
                sfd.title = "保存图片";
                sfd.defExt = "png";
                sfd.flags = 0x00080000 | 0x00000800 | 0x00000008;
                // The file is written only when the dialog returns true, so cancelling saves
                // nothing.
                if (SaveFileDialog.GetSaveFileName(sfd))
                {
                    string filePath = sfd.file;
                    Debug.Log(filePath);
                    System.IO.File.WriteAllBytes(filePath, bytes);
                    saveInfo.SetActive(true);
                    Observable.Timer(TimeSpan.FromSeconds(2)).Subscribe(__ =>
                    {
                        saveInfo.SetActive(false);
                    });
                }
            }
        });
        btn_Close.OnClickAsObservable().Subscribe(_ =>
        {
            // A CanvasGroup gives a 0.2 s fade before the panel is destroyed. Without one, the
            // panel closes at once.
            var canvasGroup = gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.DOFade(0, 0.2f).OnComplete(() =>
                {
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                });
            }
            else
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        });
        copyInfo.SetActive(false);
        saveInfo.SetActive(false);
        // Open and Copy stay disabled until SetURL supplies a URL.
        btn_Open.interactable = false;
        btn_Copy.interactable = false;
    }
    private IEnumerator TakeScreenshotAndSave()
    {
        // This waits for the frame to finish rendering before reading the texture.
        yield return new WaitForEndOfFrame();

      

        // The as cast yields null if the displayed texture is not a Texture2D.
        Texture2D ss = rawImage.texture as Texture2D;
        ss.Apply();

        // Save the screenshot to Gallery/Photos
        Debug.Log("Permission result: " + NativeGallery.SaveImageToGallery(ss, "GalleryTest", "My img {0}.png"));
    }
    public void SetURL(string _url)
    {
        url = _url;
        btn_Open.interactable = true;
        btn_Copy.interactable = true;
        Debug.Log("FX web:" + url);
        asyncQrCodeSingleton.LoadRawImageQR(rawImage, url);
    }
}
