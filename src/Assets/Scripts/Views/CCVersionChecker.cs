/*
 * On each enable, requests a version manifest with a three-second timeout. The JSON is parsed into
 * VersionDict, and on Android the server version is compared with Application.version. When the
 * server version is newer, an update dialog shows the note. Failed requests and other platforms
 * show nothing, and parse errors are logged.
 */
using UnityEngine;
using BestHTTP;
using System;
using System.Text;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm;


namespace Assets.Scripts.Views
{
    [Serializable]
    public class VersionObject
    {
        public string version;
        public string note;
        public string download_url;
    }

    [Serializable]
    public class VersionDict
    {
        public VersionObject Android;
        public VersionObject iOS;
    }


    public class CCVersionChecker : MonoBehaviour
    {
        public GameObject SelfObj;
        public GameObject updateViewGameObject;
        public GameObject background;
        public GameObject downLoadPanel;

        void Awake()
        {

        }

        void Start()
        {

            downLoadPanel.SetActive(false);
            background.SetActive(false);
            updateViewGameObject.SetActive(false);
        }



        /// <summary>
        /// OnEnable runs before Start on first activation, so the request is already sent when
        /// Start hides the panels.
        /// </summary>
        void OnEnable()
        {
            HTTPRequest request = new HTTPRequest(new Uri(VirtualCCHelper.GetVersionServerURL), OnRequestFinished);

            request.Timeout = TimeSpan.FromSeconds(3);
            request.Send();          
        }

        void OnRequestFinished(HTTPRequest request, HTTPResponse response)
        {
            if (response != null && response.IsSuccess)
            {
                try
                {
                    VersionDict versionDict = JsonUtility.FromJson<VersionDict>(Encoding.UTF8.GetString(response.Data));

                    VersionObject versionData = null;
                    // versionData stays null on every platform except Android, so the method
                    // returns before comparing.
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        versionData = versionDict.Android;
                    }

                    if (versionData == null)
                    {
                        return;
                    }

                    // System.Version compares numeric parts, so a server "1.2.10" is newer than a
                    // local "1.2.9". A string like "1" or "abc" throws, and the catch logs it.
                    Version serverVersion = new Version(versionData.version);
                    Version localVersion = new Version(Application.version);

                    if (serverVersion > localVersion)
                    {
  
                        CCVersionUpdateView vc = updateViewGameObject.GetComponent<CCVersionUpdateView>();
                        // An empty note falls back to a default prompt.
                        vc.showDialog("新版本", versionData.note.Length > 0 ? versionData.note : "是否更新新版本", versionData);
                        vc.removeAllDelegate();
                        vc.onOkButton += delegate
                        {
                        };



                    }
                }
                catch(Exception e)
                {
                    Debug.Log(e);
                }
            }
        }


    }
}
