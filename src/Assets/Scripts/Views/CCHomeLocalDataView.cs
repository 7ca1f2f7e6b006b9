/*
 * Shows a loading panel while server data syncs. Init finds the progress image and percent text
 * under targetSyncServer. Unless VirtualCCHelper reports the sync as complete, it shows the panel
 * and requests remote data after a short delay. When the response arrives, DoRefresh shows or
 * hides the panel; if the panel is shown, it animates progress until both the shared value and the
 * displayed value reach 99. It then marks the sync complete, hides the panel and raises
 * FinishLoad.
 */
using System.Collections;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCHomeLocalDataView : View
    {
        public Transform targetSyncServer;
        private Image loading_Center_Image;
        private Text loading_num_Text;

        /// <summary>
        /// Displayed percentage. Each step moves it up by at most one, toward
        /// VirtualCCHelper.SyncServerLoadingValue.
        /// </summary>
        private int nowProcess;
        public Signal RemoteDataLoadSignal = new Signal();
        public Signal<string> InfoSignal = new Signal<string>();
        public Signal FinishLoad = new Signal();

        internal void Init()
        {
            loading_Center_Image = targetSyncServer.Find("LoadingPanel/Panel/Loading/Center").GetComponent<Image>();
            loading_num_Text = targetSyncServer.Find("LoadingPanel/Panel/PercentNum").GetComponent<Text>();
            nowProcess = 0;
            if (!VirtualCCHelper.IsCompleteSyncServerData)
            {
                targetSyncServer.gameObject.SetActive(true);
                StartCoroutine(LoadData());
            }
            else
            {
                targetSyncServer.gameObject.SetActive(false);
            }
        }

        IEnumerator LoadData()
        {
            // The wait lets Init return and the mediator attach its listener before the signal
            // fires.
            yield return new WaitForSeconds(0.005f);
            RemoteDataLoadSignal.Dispatch();
        }

        internal void DoRefresh(bool value)
        {
            targetSyncServer.gameObject.SetActive(value);

            if(value)
                StartCoroutine(SetLoadingValue());
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        IEnumerator SetLoadingValue()
        {
            // The loop runs while either value is below 99. nowProcess climbs only while it trails
            // the shared value, so the loop ends only after the shared value reaches 99. Example:
            // a shared value of 50 lets nowProcess climb to 50 and hold there, redrawn every step,
            // until the shared value rises.
            while (VirtualCCHelper.SyncServerLoadingValue < 99 ||  nowProcess < 99)
            {
                if (nowProcess < VirtualCCHelper.SyncServerLoadingValue)
                {
                    nowProcess++;
                }
                // fillAmount takes 0 to 1, so a percentage of 42 becomes 0.42.
                loading_Center_Image.fillAmount = nowProcess * 0.01f;
                loading_num_Text.text = nowProcess + "%";
                yield return new WaitForSeconds(0.005f);
            }

            // The finished state is drawn as full even though the loop stops at 99.
            loading_Center_Image.fillAmount = 1;
            loading_num_Text.text = "100%";
            // With this flag set, a later Init skips both the panel and the remote request.
            VirtualCCHelper.IsCompleteSyncServerData = true;
            targetSyncServer.gameObject.SetActive(false);
            Debug.Log("进度条加载完毕.");
            FinishLoad.Dispatch();
        }
    }
}
