/*
 * The order form on CCMainView's orderUIGameObject. showDialog builds one CCOrderDetailItemView row
 * per map the form is opened for and keeps each row's product, count and note. The quote button
 * hands the rows with a product to CCOrderPriceView. OK makes one main order for the current
 * project's customer with one order per map: the order's CustomerOrderMapper is written to
 * OrderDB/{map name} and posted to the order server as CCOrderListView's resend posts it, the order
 * joins OrderDB and the main order MainOrderDB, and the reply sets the order's status.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Newtonsoft.Json;
using UnityEngine;
using Zentanex.Unity.Communication.Client;

namespace Assets.Scripts.Views
{
    public class CCOrderDetailView : strange.extensions.mediation.impl.View
    {
        public GameObject TargetGroup;
        public CCOrderPriceView orderPriceView;

        private UnityEngine.Object _itemPrefab;
        private HttpClient httpClient;

        private List<GALSARENMapInfo> mapInfos = new List<GALSARENMapInfo>();
        private Dictionary<GALSARENMapInfo, ProductInfoKS> productDic = new Dictionary<GALSARENMapInfo, ProductInfoKS>();
        private Dictionary<GALSARENMapInfo, int> countDic = new Dictionary<GALSARENMapInfo, int>();
        private Dictionary<GALSARENMapInfo, string> otherInfoDic = new Dictionary<GALSARENMapInfo, string>();

        void Awake()
        {
            _itemPrefab = Resources.Load("Prefab/UI/OrderDetailItem", typeof(GameObject));
            httpClient = UnityCommunicationManager.CreateInstance().GetHttpClient();
        }

        /// <summary>
        /// Replaces the rows with one per map. A row's handlers are added before initItem, which
        /// picks the product the map was drawn with.
        /// </summary>
        public void showDialog(List<GALSARENMapInfo> maps)
        {
            for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(TargetGroup.transform.GetChild(i).gameObject);
            }
            mapInfos = maps;
            productDic.Clear();
            countDic.Clear();
            otherInfoDic.Clear();
            foreach (var mapInfo in maps)
            {
                var item = Instantiate(_itemPrefab) as GameObject;
                item.name = "Item-" + mapInfo.MapName;
                item.transform.SetParent(TargetGroup.transform);
                item.transform.localScale = Vector3.one;

                CCOrderDetailItemView detailItem = item.GetComponent<CCOrderDetailItemView>();
                detailItem.onProductInfoKSChanged += productInfoKS => productDic[mapInfo] = productInfoKS;
                detailItem.onCountChanged += count => countDic[mapInfo] = count;
                detailItem.onOtherInfoChanged += otherInfo => otherInfoDic[mapInfo] = otherInfo;
                detailItem.initItem(mapInfo);
            }
        }

        public void onPriceButtonClicked()
        {
            List<GALSARENMapInfo> priced = mapInfos.Where(productDic.ContainsKey).ToList();
            orderPriceView.selectedMapInfos = priced;
            orderPriceView.customerDesignList = priced.Select(Design).ToList();
            orderPriceView.productInfoKSList = priced.Select(mapInfo => productDic[mapInfo]).ToList();
            orderPriceView.Background.SetActive(true);
            orderPriceView.gameObject.SetActive(true);
            orderPriceView.FillUserInfo();
        }

        public void onCancelButtonClicked()
        {
            gameObject.SetActive(false);
        }

        public void onOkButtonClicked()
        {
            GALSARENProjectCategoryInfo project = VirtualCCHelper.currentProjectCategory;
            CustomerOrderData orderGroup = new CustomerOrderData
            {
                guid = Guid.NewGuid().ToString(),
                customer_name = project.Name,
                customer_phone = project.Telephone,
                customer_addr = project.Address,
                create_time = DateTime.Now,
                user_id = VirtualCCHelper.CurrentAgencyId,
            };
            GALSARENMainOrderItem mainOrder = new GALSARENMainOrderItem(new CustomerOrderMapper { OrderGroupData = orderGroup });
            // The server knows the main order by the group guid each of its orders carries.
            mainOrder.orderID = orderGroup.guid;
            VirtualCCHelper.MainOrderDB.LocalMainOrderList.Add(mainOrder);

            foreach (var mapInfo in mapInfos)
            {
                CustomerDesignData design = Design(mapInfo);
                CustomerOrderMapper mapper = new CustomerOrderMapper { OrderGroupData = orderGroup, CcOrderDataList = new List<CustomerDesignData> { design } };
                string content = JsonUtility.ToJson(mapper);
                File.WriteAllText(VirtualCCHelper.OrderFolderPath + mapInfo.MapName, content);

                GALSARENOrderInfo orderInfo = new GALSARENOrderInfo
                {
                    mapId = mapInfo.MapID,
                    OrderName = mapInfo.MapName,
                    OrderTime = orderGroup.create_time.ToString("yyyy-MM-dd HH:mm:ss"),
                    customerOrderData = orderGroup,
                    OrderStatus = CCOrderStatus.Sending,
                    guid = design.guid,
                };
                // The map's earlier order that was not sent gives way to this one.
                VirtualCCHelper.OrderDB.LocalOrderList.RemoveAll(order => order.OrderName == mapInfo.MapName);
                VirtualCCHelper.OrderDB.LocalOrderList.Add(orderInfo);

                // 调用创单服务器
                httpClient.BeginPostHttpContent(VirtualCCHelper.CCOrderToAgentServerURL, System.Text.Encoding.UTF8.GetBytes(content), delegate (string result)
                {
                    RtnJson rtnJsonData = JsonUtility.FromJson<RtnJson>(result);
                    orderInfo.OrderStatus = rtnJsonData.rtnInfo.Contains("success") ? CCOrderStatus.SendSuccess : CCOrderStatus.SendFail;
                    // The reply's child orders, keyed by the design guid they were sent with.
                    if (rtnJsonData.custorderGuid != null)
                    {
                        mainOrder.CustomerDesignGuidList.AddRange(rtnJsonData.custorderGuid);
                    }
                    SyncOrder();
                });
            }
            SyncOrder();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// The design as the order server takes it: the map's CCData, its size from WHData and the
        /// row's choices.
        /// </summary>
        private CustomerDesignData Design(GALSARENMapInfo mapInfo)
        {
            string filePath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() + "/" + mapInfo.MapName;
            DrawPictureParameter parameter = JsonConvert.DeserializeObject<DrawPictureParameter>(VirtualCCHelper.LoadFile(filePath + "WHData"));
            ProductInfoKS productInfoKS;
            int count;
            string otherInfo;
            return new CustomerDesignData
            {
                guid = Guid.NewGuid().ToString(),
                name = mapInfo.MapName,
                jsonContent = VirtualCCHelper.LoadFile(filePath + "CCData"),
                width = parameter.totalWidthMM,
                height = parameter.totalHeightMM,
                area = 0.001f * parameter.totalWidthMM * 0.001f * parameter.totalHeightMM,
                buyer_address = VirtualCCHelper.currentProjectCategory.Address,
                productName = productDic.TryGetValue(mapInfo, out productInfoKS) ? productInfoKS.Name : null,
                count = countDic.TryGetValue(mapInfo, out count) ? count : 1,
                note = otherInfoDic.TryGetValue(mapInfo, out otherInfo) ? otherInfo : null,
            };
        }

        private void SyncOrder()
        {
            VirtualCCHelper.OrderDB.SyncGALSARENOrderDB();
            File.WriteAllText(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMainOrderInfoFileName, JsonUtility.ToJson(VirtualCCHelper.MainOrderDB));
        }
    }
}
