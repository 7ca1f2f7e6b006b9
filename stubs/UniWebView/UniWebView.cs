// Stands in for UniWebView's web view component: a web view is the host's, so this one keeps the
// loaded URL and reports the page as started and finished on the next frame; it shows nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void PageStartedDelegate(UniWebView webView, string url);
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate void PageErrorReceivedDelegate(UniWebView webView, int errorCode, string errorMessage);
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate void KeyCodeReceivedDelegate(UniWebView webView, int keyCode);
    public delegate bool ShouldCloseDelegate(UniWebView webView);

    public event PageStartedDelegate OnPageStarted;
    public event PageFinishedDelegate OnPageFinished;
    public event PageErrorReceivedDelegate OnPageErrorReceived;
    public event MessageReceivedDelegate OnMessageReceived;
    public event KeyCodeReceivedDelegate OnKeyCodeReceived;
    public event ShouldCloseDelegate OnShouldClose;

    string loading;

    public RectTransform ReferenceRectTransform { get; set; }

    /// <summary>
    /// The URL last loaded.
    /// </summary>
    public string Url { get; private set; }

    public void Load(string url)
    {
        Url = loading = url;
    }

    void Update()
    {
        if (loading == null)
            return;
        string url = loading;
        loading = null;
        OnPageStarted?.Invoke(this, url);
        OnPageFinished?.Invoke(this, 200, url);
    }

    public void Show() { }

    public void Hide() { }

    public void CleanCache() { }

    public void SetBackButtonEnabled(bool enabled) { }

    /// <summary>
    /// There is no page script to run, so the handler is not called.
    /// </summary>
    public void EvaluateJavaScript(string jsString, Action<UniWebViewNativeResultPayload> completionHandler) { }
}

/// <summary>
/// A message a page sends through a uniwebview:// URL.
/// </summary>
public struct UniWebViewMessage
{
    public string RawMessage { get; }
    public string Path { get; }
    public Dictionary<string, string> Args { get; }
}
