/*
 * Drives a version-update dialog. showDialog fills in the title and text and keeps the version
 * record. The OK handler then acts per platform, and on Android it switches to a download panel
 * and asks the CCVersionUpdater on the same GameObject to fetch the package. Progress reports from
 * that updater, subscribed in Start, move the slider and labels; once the state is FINISHED they
 * close the dialog and pass the saved folder and file name to a Java-side installer. Outside
 * listeners hear OK and Cancel through two events, which removeAllDelegate can clear.
 */
using System;



using strange.extensions.mediation.impl;



using UnityEngine;

using UnityEngine.UI;



namespace Assets.Scripts.Views
{
    public class CCVersionUpdateView : View

    {

        public GameObject dialogBgGameObject;

        public GameObject updateDialogGameObject;

        public GameObject titleTextGameObject;

        public GameObject contentTextGameObject;



        public GameObject confirmPanelGameObject;

        public GameObject downLoadPanelGameObject;

        public GameObject sliderGameObject;

        public GameObject rateGameObject;

        public GameObject infoGameObject;

        public GameObject perCentGameObject;

        /// <summary>
        /// Taken from the same GameObject in Start; the Android branch of onOkButtonClicked calls
        /// it, so Start has to have run before the OK click.
        /// </summary>
        private CCVersionUpdater _versionUpdater;



        /// <summary>
        /// Set only in the Android branch of onOkButtonClicked and read later by InstallApk, so
        /// installing relies on that branch having started the download.
        /// </summary>
        string installPath = string.Empty;

        string apkName = string.Empty;



        /// <summary>
        /// Kept by showDialog; its download_url is read on Android and iOS, so showDialog has to
        /// come before the OK click.
        /// </summary>
        private VersionObject _versionObject;



        public delegate void okButtonEventHandler();



        public event okButtonEventHandler onOkButton;



        public delegate void cancelButtonEventHandler();



        public event cancelButtonEventHandler onCancelButton;



        internal void Init()

        {

        }

        private void Start()

        {
            _versionUpdater = this.GetComponent<CCVersionUpdater>();
            // Runs for each progress report. Sizes use long integer division, so 5,500,000 bytes
            // shows as 5M. The 1.0f factor keeps the slider ratio out of integer division, so 250
            // of 1000 gives 0.25.
            _versionUpdater.progressCallback += new CCVersionUpdater.ProgressCallback(delegate (long curr, long length, float rate, DownloadState state)
            {
                sliderGameObject.GetComponent<UnityEngine.UI.Slider>().value = 1.0f * curr / length;
                rateGameObject.GetComponent<Text>().text = "下载速度：" + (rate / 1024) + "k/s ";
                infoGameObject.GetComponent<Text>().text = string.Format("已下载：{0}M 总：{1}M", curr / 1024 / 1024, length / 1024 / 1024);
                perCentGameObject.GetComponent<Text>().text = (string.Format("{0:N0}%", (100f * curr) / length));
                if (state == DownloadState.FINISHED)
                {
                    dialogBgGameObject.SetActive(false);
                    updateDialogGameObject.SetActive(false);
                    InstallApk();
                }
            });
        }



        /// <summary>
        /// Walks each event's invocation list and unsubscribes the handlers one by one, which
        /// leaves both events null.
        /// </summary>
        public void removeAllDelegate()

        {

            if (onOkButton != null)

            {

                Delegate[] delegateArray = onOkButton.GetInvocationList();

                for (int i = 0; i < delegateArray.Length; i++)

                {

                    onOkButton -= delegateArray[i] as okButtonEventHandler;

                }

            }



            if (onCancelButton != null)

            {

                Delegate[] delegateArray = onCancelButton.GetInvocationList();

                for (int i = 0; i < delegateArray.Length; i++)

                {

                    onCancelButton -= delegateArray[i] as cancelButtonEventHandler;

                }

            }

        }



        public void showDialog(string title, string content, VersionObject versionObject)

        {

            this._versionObject = versionObject;

            dialogBgGameObject.SetActive(true);

            updateDialogGameObject.SetActive(true);



            titleTextGameObject.GetComponent<Text>().text = title;

            contentTextGameObject.GetComponent<Text>().text = content;

        }



        /// <summary>
        /// Raises onOkButton before the platform branch, so listeners run on every platform,
        /// including ones no branch lists, where the dialog then stays open.
        /// </summary>
        public void onOkButtonClicked()

        {

            if (onOkButton != null)

            {

                onOkButton();

            }



            if (Application.platform == RuntimePlatform.WindowsEditor ||

                  Application.platform == RuntimePlatform.WindowsPlayer)
            {
                dialogBgGameObject.SetActive(false);
                updateDialogGameObject.SetActive(false);
            }
            else if (Application.platform == RuntimePlatform.OSXEditor ||
                     Application.platform == RuntimePlatform.OSXPlayer)
            {
                dialogBgGameObject.SetActive(false);
                updateDialogGameObject.SetActive(false);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // Swaps the confirm panel for the download panel and keeps the dialog visible; the
                // progress callback closes it when the download finishes.
                confirmPanelGameObject.SetActive(false);
                downLoadPanelGameObject.SetActive(true);
                installPath = Assets.Scripts.Comm.VirtualCCHelper.RootFolderPath;
                apkName = "update.apk";
                _versionUpdater.DownloadApkAsync(_versionObject.download_url, string.Empty, installPath, apkName);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                dialogBgGameObject.SetActive(false);
                updateDialogGameObject.SetActive(false);
                // On iOS the download URL is handed to the system to open instead of being
                // downloaded in the app.
                Application.OpenURL(_versionObject.download_url);
            }
            else if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                dialogBgGameObject.SetActive(false);
                updateDialogGameObject.SetActive(false);
            }
        }



        /// <summary>
        /// Hides the dialog before raising onCancelButton, the reverse of the order used for OK.
        /// </summary>
        public void onCancelButtonClicked()

        {

            dialogBgGameObject.SetActive(false);

            updateDialogGameObject.SetActive(false);



            if (onCancelButton != null)

            {

                onCancelButton();

            }

        }

        /// <summary>
        /// Does nothing off Android. It gets the current activity from the Unity player class and
        /// calls the helper's static InstallApk with that activity and the folder and file name
        /// saved by onOkButtonClicked. The using blocks release the Java references afterwards.
        /// </summary>
        public void InstallApk()
        {
            Debug.Log("InstallApk");
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("In Android");
                using (AndroidJavaObject androidHelper = new AndroidJavaObject("com.pelveza.androidhelper.AndroidHelper"))
                {
                    Debug.Log("In com.pelveza.androidhelper.AndroidHelper");

                    if (androidHelper == null)
                        return;

                    using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        Debug.Log("In com.unity3d.player.UnityPlayer");

                        if (jc == null)
                            return;
                        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
                        Debug.Log("In currentActivity");

                        if (currentActivity == null)
                            return;
                        Debug.Log("Start InstallApk   path:" + installPath + "  apkName:" + apkName);
                        androidHelper.CallStatic("InstallApk", currentActivity, installPath, apkName);
                    }
                }
            }
        }
    }

}
