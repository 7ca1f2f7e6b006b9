/*
 * Shows the locally stored orders as a list and lets the user resend one to the agent server.
 * Enabling the panel rebuilds the list from VirtualCCHelper.OrderDB. Each row's resend handler
 * reads that order's file and posts it. It then records success or failure on the order, saves the
 * whole order database back to the config file and rebuilds the list again. The back button only
 * hides the panel, so reopening it always triggers a fresh rebuild.
 */
using System;
using System.IO;
using System.Text;
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;
using Zentanex.Unity.Communication.Client;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCOrderListView : View
    {
        public UnityEngine.GameObject orderListViewGameObject;
        public UnityEngine.GameObject TargetGroup;
        private UnityEngine.Object _itemPrefab;
        /// <summary>
        /// Dispatched after every resend reply, once the order status has been updated.
        /// </summary>
        public Signal ProjectDataChangedSignal = new Signal();

        private HttpClient httpClient;

        public CCOrderListView()
        {

        }

        internal void Init()
        {

        }

        void Awake()
        {
            _itemPrefab = Resources.Load("Prefab/UI/OrderListItem", typeof(GameObject));
            httpClient = UnityCommunicationManager.CreateInstance().GetHttpClient();
        }
            
        /// <summary>
        /// Returns the whole file text, or the literal "error" when the file does not exist; it
        /// never returns null.
        /// </summary>
        string LoadFile(string fullPath)
        {
            FileInfo t = new FileInfo(fullPath);
            if (!t.Exists)
            {
                return "error";
            }
            StreamReader sr = null;
            sr = File.OpenText(fullPath);
            string str = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            return str;
        }

        void InitProduce()
        {
            // Without an order database nothing is built, and the existing rows stay as they are.
            if (VirtualCCHelper.OrderDB == null)
            {
                return;
            }
            Debug.Log("CCOrderListView InitProduce");
            StopAllCoroutines();
            for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(TargetGroup.transform.GetChild(i).gameObject);
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            int a = 0;
            // Walks the list from the end, so the last stored order appears at the top of the
            // group.
            for (int i = VirtualCCHelper.OrderDB.LocalOrderList.Count - 1; i >= 0; i--)
            {
                GALSARENOrderInfo orderItemInfo = VirtualCCHelper.OrderDB.LocalOrderList[i];
                var item = Instantiate(_itemPrefab) as GameObject;
                item.name = "Item-" + orderItemInfo.OrderName;
                item.transform.SetParent(TargetGroup.transform);
                item.transform.localScale = Vector3.one;

                CCOrderListItemView _projectItemViewController = item.GetComponent<CCOrderListItemView>();
                _projectItemViewController.initItem(orderItemInfo);
                // The closure captures orderItemInfo, which is declared inside the loop, so each
                // row updates its own order even though the handler also receives orderInfo.
                _projectItemViewController.onResendButton += delegate(GALSARENOrderInfo orderInfo)
                {
                    string orderFilePath = VirtualCCHelper.OrderFolderPath + orderInfo.OrderName;
                    if (!File.Exists(orderFilePath))
                    {
                        return;
                    }
                    string str = LoadFile(orderFilePath);
                    byte[] appsPostByte= System.Text.Encoding.UTF8.GetBytes(str);

                    // 调用创单服务器
                    httpClient.BeginPostHttpContent(VirtualCCHelper.CCOrderToAgentServerURL, appsPostByte, delegate(string result)
                    {
                        // The reply counts as success when rtnInfo contains "success" anywhere;
                        // any other text marks the order as failed.
                        RtnJson rtnJsonData = JsonUtility.FromJson<RtnJson>(result);
                        if (rtnJsonData.rtnInfo.Contains("success"))
                        {
                            orderItemInfo.OrderStatus = CCOrderStatus.SendSuccess;
                        }
                        else
                        {
                            orderItemInfo.OrderStatus = CCOrderStatus.SendFail;
                        }

                        // The order is signal, save, then rebuild. The rebuild recreates rows from
                        // OrderDB, so the status must already be set for the new row to show it.
                        ProjectDataChangedSignal.Dispatch();
                        SyncOrder();
                        InitProduce();

                    });
                };
            }
        }

        private void SyncOrder()
        {
            if (VirtualCCHelper.OrderDB != null)
            {
                var orderDBJson = JsonUtility.ToJson(VirtualCCHelper.OrderDB);
                string derictory = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalOrderInfoFileName;
                // FileMode.Create replaces any existing file, so the file always holds exactly the
                // current database as JSON.
                FileStream fs = new FileStream(derictory, FileMode.Create);
                byte[] data = System.Text.Encoding.UTF8.GetBytes(orderDBJson);
                fs.Write(data, 0, data.Length);
                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        public void onBackButtonClicked()
        {
            orderListViewGameObject.SetActive(false);
        }

        void OnEnable()
        {
            InitProduce();
        }
    }
}
