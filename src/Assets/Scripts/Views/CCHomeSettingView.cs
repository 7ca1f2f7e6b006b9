/*
 * Settings panel on the home screen with a return button that hides it and a clear-cache button.
 * Clearing opens a confirmation prefab; only on a confirmed answer are local cache folders
 * deleted, the shared VirtualCCHelper state reset and the login scene loaded. Init wires both
 * buttons and then hides SelfGameObject, so the panel starts closed.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx.Triggers;
using UniRx;

using System;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCHomeSettingView : strange.extensions.mediation.impl.View
    {
        public GameObject SelfGameObject;

        public Button returnBtn;
        public Button delCacheBtn;

        internal Signal<string> InfoSignal = new Signal<string>();

        internal void Init()
        {
            returnBtn.OnClickAsObservable().Subscribe(_ =>
            {
                gameObject.SetActive(false);
            });

            delCacheBtn.OnClickAsObservable().Subscribe(_ =>
            {
                var identifyConfirmGameObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Comm/IdentifyConfirm", typeof(GameObject)));
                identifyConfirmGameObject.SetActive(true);

                var identifyConfirmManager = identifyConfirmGameObject.GetComponent<IdentifyConfirmManager>();
                // If the prefab has no IdentifyConfirmManager, the dialog still appears but its
                // answer is never handled.
                if (identifyConfirmManager != null)
                {
                    identifyConfirmManager.UpdateLabel("是否清空本地缓存数据？(清空后需要重新登录)");
                    identifyConfirmManager.OnIdentifyConfirm += (value) =>
                    {
                        // A false answer leaves every folder and cached value untouched.
                        if (!value) return;

                        //清空本地缓存数据
                        VirtualCCHelper.DelectDir(VirtualCCHelper.MapsFolderPath);
                        VirtualCCHelper.DelectDir(VirtualCCHelper.OrderFolderPath);
                        VirtualCCHelper.DelectDir(VirtualCCHelper.ConfigFolderPath);
                        VirtualCCHelper.DelectDir(VirtualCCHelper.LocalDBFolderPath + "ColorCache/");
                        VirtualCCHelper.DelectDir(VirtualCCHelper.LocalDBFolderPath + "QRImageCache/");
                        Debug.Log("清除本地数据  成功");
                        // Resets QRGenerate._instance to null together with the cached data below.
                        QRGenerate._instance = null;

                        // Sets HomeSceneType to 1 and nulls or empties the cached map, color,
                        // solution, product and factory-map data, so no state from the old session
                        // remains when the login scene loads.
                        VirtualCCHelper.HomeSceneType = 1;
                        VirtualCCHelper.CurrentMapData = null;
                        VirtualCCHelper.CurrentERPColorData = null;
                        VirtualCCHelper.Solutions = null;
                        VirtualCCHelper.CurrentProductInfoKS = null;
                        VirtualCCHelper.FactoryMaps = null;
                        VirtualCCHelper.MapsDataDB.MapDataList.Clear();
                        VirtualCCHelper.MapsInfoDB.MapsList.Clear();
                        VirtualCCHelper.DesignDatasDB.DesignDataList.Clear();
                        AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Login");
                    };
                }
            });

            SelfGameObject.SetActive(false);
        }
    }
}
