/*
 * Builds the factory-map list from VirtualCCHelper.FactoryMaps.productList, one instantiated
 * prefab row per map, and lets the user delete selected maps, open the draw scene or fetch QR
 * images. Init must run first: it loads the prefab and singletons that the other methods use,
 * wires the QR button only on Android or in the Windows editor, and draws the list once. DoDelete
 * removes selected entries locally at once, sends one remote delete per match in CurrentMapData,
 * then syncs and redraws. User messages leave through InfoSignal.
 */
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.IO;
using System.Linq;
using strange.extensions.signal.impl;
using BestHTTP;
using ICSharpCode.SharpZipLib.Zip;
using Assets.Scripts.Exceptions;
using Assets.Scripts.Unitilty;
using Newtonsoft.Json;

namespace Assets.Scripts.Views
{
    public class CCFactoryMapDBView : strange.extensions.mediation.impl.View
    {
        private UnityEngine.Object _itemPrefab;
        public GameObject TargetGroup;
        /// <summary>
        /// Operation panel last opened on any row; when another row opens its panel this one is
        /// hidden, so at most one stays open through this handler.
        /// </summary>
        GameObject curOperationPanel;
        string file;
        public Button generalBtn;

        AsyncGameObjectSingleton gameObjectSingletonMgr;
        AsyncSceneSingleton asyncSceneMgr;

        public Signal LoadSignal = new Signal();
        public Signal<string> InfoSignal = new Signal<string>();


        internal void Init()
        {
            _itemPrefab = Resources.Load("Prefab/UI/FactoryMapItem", typeof(GameObject));

            gameObjectSingletonMgr = AsyncGameObjectSingleton.GetInstance();
            asyncSceneMgr = AsyncSceneSingleton.GetInstance();

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
            {
                generalBtn.OnClickAsObservable().Subscribe(_ =>
                {
                    GeneralQRCode();
                });
            }
            else
            {
                generalBtn.interactable = false;
            }

            DoRefrence();
        }

        void GeneralQRCode()
        {
            Debug.Log("开始下载远端二维码");
            // QR images are kept under QRImageCache/ in the local DB folder, which is created
            // before any copy if it is missing.
            string localQRFoldPath = VirtualCCHelper.LocalDBFolderPath + "QRImageCache/";
            if (!Directory.Exists(localQRFoldPath))
            {
                Directory.CreateDirectory(localQRFoldPath);
            }

            #region  复制本地二维码
            // For each map flagged factory_user, copies its local large preview (escaped name plus
            // L.png) into the cache as escaped name plus .png, overwriting a file already there.
            VirtualCCHelper.CurrentMapData.Where(item => item.factory_user == true).ToList().ForEach(item =>
            {
                File.Copy(VirtualCCHelper.MapsFolderPath + WWW.EscapeURL(item.design_name) + "L.png", localQRFoldPath + WWW.EscapeURL(item.design_name) + ".png", true);
            });
            #endregion

            #region  复制远端二维码地址
            List<string> downURLList = new List<string>();
            VirtualCCHelper.CurrentMapData.Where(item => item.factory_user == true).ToList().ForEach(item =>
            {
                downURLList.Add(VirtualCCHelper.OssFactorFolderPath + WWW.EscapeURL(item.design_name) + "QR.png");
            });
            #endregion

            #region  下载远端二维码
            Debug.Log("二维码总数:" + downURLList.Count);
            int index = 0;
            int totalCount = downURLList.Count;
            // Each URL is queued on the shared download manager with QRImageCache/ as target; the
            // callback logs each completion with a running count kept in index.
            downURLList.ForEach(item =>
            {
                AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(item, "QRImageCache/",(_url,_path)=> {
                    Debug.Log("二维码下载完成 id：" + index+ "     url"+_url + "     path:"+ _path);
                    index++;
                }));
            });
            #endregion
        }

        public void DoDraw()
        {
            // Clearing the JSON file name means no map file name is carried into the draw scene.
            VirtualCCHelper.JsonFileName = null;
            asyncSceneMgr.LoaderScene("Scene_Draw");
        }

        public void DoDelete()
        {
            var items = VirtualCCHelper.FactoryMaps.productList;

            // Walks backwards so RemoveAt(i) does not shift indexes still to be visited; e.g. with
            // 3 items where 0 and 2 are selected, index 2 is removed first and item 0 stays at
            // index 0.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].Selected)
                {
                    string designName = VirtualCCHelper.GetGuidString(items[i].Guid);
                    // Finds the remote entry by the design name built from the local Guid; with no
                    // match only the local entry is removed.
                    var index= VirtualCCHelper.CurrentMapData.FindIndex(item => item.design_name == designName);
                    if (index >= 0)
                    {
                        var mapData = VirtualCCHelper.CurrentMapData[index];
                        // The remote delete completes asynchronously: on success the entry leaves
                        // CurrentMapData, on failure a message goes out through InfoSignal, and in
                        // both cases the local entry has already been removed.
                        VirtualCCHelper.Request_DelCCDesignMobile(mapData.id, (req, res) => {

                            if (res != null && res.IsSuccess)
                            {
                                VirtualCCHelper.CurrentMapData.Remove(mapData);
                                Debug.Log("删除成功");
                            }
                            else
                            {
                                InfoSignal.Dispatch("删除远端错误！");
                            }
                        }).Send();
                    }
                    items.RemoveAt(i);
                }
                
            }
            // Syncs and redraws right away, before any remote response arrives.
            VirtualCCHelper.FactoryMaps.SyncFactoryMaps();
            DoRefrence();
        }

        public void DoRefrence()
        {
            Debug.Log("RefreshPanel count:" + VirtualCCHelper.FactoryMaps.productList.Count);
            // Without a local DB folder path nothing is drawn and the current rows stay.
            if (VirtualCCHelper.LocalDBFolderPath == null) return;

            gameObjectSingletonMgr.DestroyObject(TargetGroup);
            var items =   VirtualCCHelper.FactoryMaps.productList;

            items.ForEach(item =>
            {
                var _item = (GameObject)GameObject.Instantiate(_itemPrefab);
                _item.name = "Item";
                _item.transform.SetParent(TargetGroup.transform);
                // SetParent keeps world scale by default, so the local scale is reset to one for
                // rows placed under a scaled UI group.
                _item.transform.localScale = Vector3.one;

                var ccMapItemView = _item.GetComponent<CCFactoryMapItemView>();
                ccMapItemView.initItem(item);

                ccMapItemView.onMoreButton += (operationPanel) =>
                {
                    if (curOperationPanel != operationPanel)
                    {
                        if (curOperationPanel != null)
                        {
                            curOperationPanel.SetActive(false);
                        }
                        curOperationPanel = operationPanel;
                    }
                };

                _item.GetComponent<Button>().OnClickAsObservable().Subscribe(_ => {
                    file = _item.GetComponentInChildren<Text>().text;

                });
            });
        }


    }
}
