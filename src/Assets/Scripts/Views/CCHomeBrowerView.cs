/*
 * Owns a UniWebView that shows server pages on the home screen. GetUniWebView builds the web view
 * on first access. OnDisable destroys it and clears the fields, so the next access after
 * re-enabling builds a fresh one. OnEnable loads the login page hidden, and LoadURL later loads a
 * path under the same web root and shows it. Page messages on the "game" path are answered by
 * calling a script in the page.
 */
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using System;
using Assets.Scripts.Models;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCHomeBrowerView : View
    {
        public GameObject SelfGameObject;
        internal Signal<string> InfoSignal = new Signal<string>();
        /// <summary>
        /// The access token fills {0}, and the result is appended to the web root.
        /// </summary>
        private string login = "/login?api_token={0}";
        /// <summary>
        /// target
        /// </summary>
        public RectTransform targetRect;

        private GameObject webViewGameObject;

        private UniWebView uniWebView;
        /// <summary>
        /// Creates the web view lazily and returns the same instance until OnDisable clears the
        /// field. The web view follows targetRect's screen area, so targetRect must be assigned
        /// before the first access.
        /// </summary>
        public UniWebView GetUniWebView
        {
            get
            {
                if (uniWebView == null)
                {
                    if (webViewGameObject == null)
                    {
                        webViewGameObject = new GameObject("UniWebView");
                    }
                    uniWebView = webViewGameObject.AddComponent<UniWebView>();
                    uniWebView.ReferenceRectTransform = targetRect;
                    uniWebView.OnMessageReceived += OnMessageReceived;
                    uniWebView.OnPageStarted += OnPageStarted;
                    uniWebView.OnPageFinished += OnPageFinished;
                    uniWebView.OnKeyCodeReceived += OnKeyCodeReceived;
                    uniWebView.OnPageErrorReceived += OnPageErrorReceived;
                    uniWebView.OnShouldClose += OnShouldClose;
                    uniWebView.SetBackButtonEnabled(true);
                }
                return uniWebView;
            }
        }

        /// <summary>
        /// Accessing the getter forces the web view into existence, after which its cache is
        /// cleared.
        /// </summary>
        internal void Init()
        {
            string url = string.Format(VirtualCCHelper.ChatApiWeb+login, VirtualCCHelper.PHPAccessToken);
            GetUniWebView.CleanCache();
        }

        /// <summary>
        /// url is a path with a leading slash: "/home" loads the web root followed by "/home". Each
        /// call loads and then shows, so a view hidden by Hide reappears.
        /// </summary>
        public void LoadURL(string url)
        {
            var chatapi = VirtualCCHelper.ChatApiWeb;

            string aurl = chatapi + url;

            Debug.Log("Load URL:" + aurl);

            GetUniWebView.Load(aurl);
            GetUniWebView.Show();
        }

        public void Hide()
        {
            GetUniWebView.Hide();
        }

        /// <summary>
        /// Loads the web root followed by "/login?api_token=" and the token, and keeps the view
        /// hidden until a LoadURL call shows it.
        /// </summary>
        void OnEnable()
        {
            string url = string.Format(VirtualCCHelper.ChatApiWeb+login, VirtualCCHelper.PHPAccessToken);
            GetUniWebView.Load(url);
            GetUniWebView.Hide();
        }

        /// <summary>
        /// The web view's own GameObject is webViewGameObject, so both Destroy calls target the
        /// same object. Clearing both fields makes the getter rebuild on next use.
        /// </summary>
        private void OnDisable()
        {
            GetUniWebView.Hide();
            Destroy(GetUniWebView.gameObject);
            if (webViewGameObject != null)
            {
                Destroy(webViewGameObject);
                webViewGameObject = null;
            }
            uniWebView = null;
        }

        void OnPageErrorReceived(UniWebView webView, int errorCode, string errorMessage)
        {
            Debug.Log("OnPageErrorReceived ：" + string.Format("errorCode:{0},errorMessage{1}", errorCode, errorMessage));
        }

        void OnKeyCodeReceived(UniWebView webView, int keyCode)
        {
            Debug.Log("OnKeyCodeReceived keycode:" + keyCode);
        }

        void OnPageFinished(UniWebView webView, int statusCode, string url)
        {
            Debug.Log("OnPageFinished statusCode:" + string.Format("statusCode:{0},url{1}", statusCode, url));
        }

        void OnPageStarted(UniWebView webView, string url)
        {
            Debug.Log("OnPageStarted " + url);
        }
        /// <summary>
        /// Handles only messages whose path is "game". Both the score and name arguments must be
        /// integer text, or int.Parse throws. Example: score 10 and name 3 give
        /// "openParamOne(23);".
        /// </summary>
        void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
        {
            Debug.Log("OnMessageReceived :" + message.RawMessage);
            if (message.Path.Equals("game"))
            {
                string score = message.Args["score"];
                string name = message.Args["name"];
                Debug.Log("Your final score is: " + score + "name :" + name);

                if (GetUniWebView.isActiveAndEnabled)
                {
                    var jsCode = string.Format("openParamOne({0});", int.Parse(score) * 2 + int.Parse(name));
                    GetUniWebView.EvaluateJavaScript(jsCode,
                        payload =>
                        {
                            // A result code of "0" counts as success; any other code logs the
                            // returned data.
                            if (payload.resultCode.Equals("0"))
                            {
                                Debug.Log("Game Started!=========>");
                            }
                            else
                            {
                                Debug.Log("Something goes wrong: " + payload.data);
                            }
                        });
                }
            }
        }


        /// <summary>
        /// Returning true lets the web view close when asked, for example by the back button
        /// enabled in the getter, after its cache is cleared.
        /// </summary>
        bool OnShouldClose(UniWebView webView)
        {
            webView.CleanCache();
            webView = null;
            return true;
        }
    }
}
