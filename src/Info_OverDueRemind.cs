/*
 * Shows an expiry notice panel. Start downloads the notice image into Myimage. The OK button
 * raises OnClick and then removes the panel, and the second button opens a web page in the
 * browser.
 */
using System;
using System.Collections;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class Info_OverDueRemind : MonoBehaviour
{
    public Button btn_ok;
    public Button btn_openGW;
    public Image Myimage;

    private string url = "https://images.example/image/expired.jpg";

    private void Awake()
    {
        btn_ok.OnClickAsObservable().Subscribe(_ =>
        {
            if (OnClick != null)
            {
                OnClick();
            }
            // With a CanvasGroup the panel fades out over 0.2 s before it is destroyed; without
            // one it is removed at once. OnClick subscribers run first in both cases.
            var canvasGroup = gameObject.GetComponent<CanvasGroup>();
            if (canvasGroup != null)
            {
                canvasGroup.DOFade(0, 0.2f).OnComplete((() =>
                {
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                }));
            }else
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        });
        btn_openGW.OnClickAsObservable().Subscribe(_ => { Application.OpenURL("http://www.vendor.example"); });
    }

    private IEnumerator Start()
    {
        WWW www = new WWW(url);
        yield return www;
        // On a download error the sprite already on Myimage stays; a new sprite covers the whole
        // texture with a centered pivot.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            var t = www.texture;
            Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            Myimage.sprite = s;
        }
    }

    public event Action OnClick;
}
