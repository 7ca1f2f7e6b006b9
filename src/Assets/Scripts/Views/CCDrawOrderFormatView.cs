/*
 * Runs the order-format dialog for the current drawing. Opening it copies
 * VirtualCCHelper.CurrentProductInfoKS into selectProduct, collects the top-level series and shows
 * the drawing capture. The product dropdown lists the series, then every leaf product under a
 * chosen series, and a pick replaces selectProduct. The count field writes into the 樘数 row of
 * selectProduct, the other order-format items become rows, and Save stores selectProduct as
 * VirtualCCHelper.CurrentProductInfoKS while Cancel only closes. For factory users Init and each
 * helper return at once.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UGuiExtention;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;

namespace Assets.Scripts.Views
{
    public class CCDrawOrderFormatView : View
    {
        /// <summary>
        /// Only changed through OpenStatus, which also shows or hides SelfObject.
        /// </summary>
        private bool openStatus = false;//创建打开状态

        public GameObject SelfObject;

        public Button MenuOpenOrderFormatBtn;

        /// <summary>
        /// Carries user-facing messages; the mediator forwards each one to MS_Draw_Info.
        /// </summary>
        internal Signal<string> InfoSignal = new Signal<string>();

        /// <summary>
        /// Top-level entries (ParentId 0) of the shared product list, set by BuildSerious when the
        /// dialog opens; null before the first open.
        /// </summary>
        private List<ProductInfoKS> seriousDatas;

        /// <summary>
        /// Product being edited: a JSON copy of the saved product after opening, or an entry of the
        /// shared product list itself after a dropdown pick.
        /// </summary>
        private ProductInfoKS selectProduct;

        private AsyncGameObjectSingleton gameObjectSingletonMgr;

        GameObject object_Content_Products;
        GameObject object_Content_Products_SeriousGroup;
        GameObject object_Content_Products_DataGroup;
        GameObject object_Content_OrderFormat_DataGroup;
        private RawImage rawImage;

        private UnityEngine.Object orderFormatPrefab;
        private UnityEngine.Object seriesPrefab;
        private UnityEngine.Object seriesDataItemPrefab;

        /// <summary>
        /// Series row highlighted last, so the next click can return it to unSelectColor.
        /// </summary>
        private Image preSeriousItem;
        private Image currentSeriousItem;
        /// <summary>
        /// Last count parsed from the count field and written into the 樘数 row by UpdateCountInfo;
        /// opening the dialog does not reset it.
        /// </summary>
        private int count = 1;//新加默认值为1


        Color selectColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        Color unSelectColor = new Color(0.9f, 0.9f, 0.9f, 1.0f);

        public bool OpenStatus
        {
            get { return openStatus; }
            set
            {
                openStatus = value;
                SelfObject.SetActive(openStatus);
            }
        }

        /// <summary>
        /// Called once by the mediator; the fixed child paths below must exist under SelfObject.
        /// Factory users return before any of it, so the dialog's active state is left as it was.
        /// </summary>
        internal void Init()
        {

            if (VirtualCCHelper.IsFactoryUser)
                return;

            orderFormatPrefab = Resources.Load("Prefab/UI/OrderFormatItem", typeof(GameObject));
            seriesPrefab = Resources.Load("Prefab/Draw/Series_Item", typeof(GameObject));
            seriesDataItemPrefab = Resources.Load("Prefab/Draw/Series_ProductItem", typeof(GameObject));
            gameObjectSingletonMgr = AsyncGameObjectSingleton.GetInstance();

            object_Content_Products = SelfObject.transform.Find("Content_Products").gameObject;
            object_Content_Products_SeriousGroup = SelfObject.transform.Find("Content_Products/Serious/Group").gameObject;
            object_Content_Products_DataGroup = SelfObject.transform.Find("Content_Products/Data/Group").gameObject;
            object_Content_OrderFormat_DataGroup = SelfObject.transform.Find("Content_OrderFormat/OrderFormats/Group").gameObject;
            rawImage = SelfObject.transform.Find("Center/RawImage").gameObject.GetComponent<UnityEngine.UI.RawImage>();

            
            //点击键盘动作
            EventTriggerListener.Get(SelfObject.transform.Find("Center/Title_Count/InputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);


            MenuOpenOrderFormatBtn.OnClickAsObservable().Subscribe(_ =>
            {

                // DrawType 1 is handled like a factory user: a message goes out and this view's
                // GameObject is deactivated.
                if (VirtualCCHelper.IsFactoryUser || VirtualCCHelper.DrawType == 1)
                {
                    InfoSignal.Dispatch("厂家用户及图库画图无需编辑下单格式");
                    gameObject.SetActive(false);
                    return;
                }

                // Without product data the message goes out and the dialog stays closed.
                if (VirtualCCHelper.CurrentProductData == null)
                {
                    InfoSignal.Dispatch("产品信息为空(当前账户未绑定经销商信息，请联系厂家)");
                    return;

                }
                // Series are gathered before the dialog shows, so the dropdown arrow has data to
                // list.
                BuildSerious();
                OpenStatus = true;
              
                AsyncLoadImageSingleton.Instance.LoadRawImage(rawImage, VirtualCCHelper.ccCenterView.GetCapture(), 560, 400);
                // Each open starts from a copy of the saved product, so the count and rows typed
                // reach the saved product only on Save. Picks go to selectProduct until Save.
                selectProduct = JsonConvert.DeserializeObject<ProductInfoKS>(JsonConvert.SerializeObject(VirtualCCHelper.CurrentProductInfoKS));
                SetProductInfo();
             
            });

            // Does nothing for factory users or before any product is set; otherwise the edited
            // product replaces the saved one and the dialog closes.
            SelfObject.transform.transform.Find("Bottom/Save").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {

                if (VirtualCCHelper.IsFactoryUser)
                {
             
                    return;
                }

                
                if (selectProduct == null)
                {
                
                    return;
                }

                //处理保存
                VirtualCCHelper.CurrentProductInfoKS = selectProduct;
            
                 OpenStatus = false;
          
            });

            // Leaves VirtualCCHelper.CurrentProductInfoKS unassigned; the next open starts from a
            // new copy of it.
            SelfObject.transform.transform.Find("Bottom/Cancel").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                
                 OpenStatus = false;
            
            });


            //厂家下拉箭头动作
            SelfObject.transform.transform.Find("Center/Title_Products/Btn").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                
                // Every press of the arrow shows the product panel and rebuilds the series column.
                object_Content_Products.SetActive(true);

                // Called on the series group before it is refilled; the product column is treated
                // the same way when a series is clicked.
                gameObjectSingletonMgr.DestroyObject(object_Content_Products_SeriousGroup);
                // seriousDatas is filled by BuildSerious when the panel opens.
                if (seriousDatas == null)
                {
                    return;
                }

                seriousDatas.ForEach(item =>
                {
                    GameObject itemObj = Instantiate(seriesPrefab) as GameObject;
                    itemObj.name = "Item-" + item.Name;
                    itemObj.transform.SetParent(object_Content_Products_SeriousGroup.transform);
                    itemObj.GetComponentInChildren<Text>().text = item.Name;
                    itemObj.GetComponent<Image>().color = unSelectColor;
                    itemObj.GetComponentInChildren<Button>().OnClickAsObservable().Subscribe(qq =>
                    {
                        // One series row is highlighted at a time: the previous one returns to
                        // unSelectColor before the new one gets selectColor.
                        currentSeriousItem = itemObj.GetComponent<Image>();
                        if (preSeriousItem != null)
                            preSeriousItem.color = unSelectColor;
                        currentSeriousItem.color = selectColor;
                        preSeriousItem = currentSeriousItem;


                        gameObjectSingletonMgr.DestroyObject(object_Content_Products_DataGroup);
                        // Every leaf product under the series, at any depth; see addData.
                        var seriesData = GetSeriousData(item.Id);
                        seriesData.ForEach(dateItem =>
                        {
                            GameObject seriesDataitemObj = Instantiate(seriesDataItemPrefab) as GameObject;
                            seriesDataitemObj.name = "Item-" + dateItem.Name;
                            seriesDataitemObj.transform.SetParent(object_Content_Products_DataGroup.transform);
                            seriesDataitemObj.GetComponentInChildren<Text>().text = dateItem.Name;
                            seriesDataitemObj.GetComponent<Button>().OnClickAsObservable().Subscribe(tt =>
                            {
                                // The picked entry is used as it is, not copied, so later count
                                // edits change it in the shared product list even before Save.
                                selectProduct = dateItem;
                                SetProductInfo();
                                object_Content_Products.SetActive(false);

                            });
                        });

                    });
       
                });

            });


            //输入数量
            SelfObject.transform.transform.Find("Center/Title_Count/InputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value =>
            {

                int parsedCount;
                // An empty field counts as 1 and text that fails to parse leaves count unchanged:
                // "" gives 1, "4" gives 4, "4a" keeps the previous value; negative numbers are
                // stored as typed.
                if (!int.TryParse(value == string.Empty ? "1" : value, out parsedCount))
                    return;
                count = parsedCount;
                UpdateCountInfo();

            });



            //默认
            object_Content_Products.SetActive(false);
            // Starting closed hides SelfObject through the setter.
            OpenStatus = false;

        }


        //Title_Products 画图设置信息数据，每次打开时候需要刷新
        private void SetProductInfo()
        {

            if (VirtualCCHelper.IsFactoryUser)
                return;
           
            if (selectProduct == null)
            {
               
                return;
            }
     
            // Order matters: the count row is updated before the rows are rebuilt from
            // selectProduct.
            UpdateCountInfo();

            SelfObject.transform.transform.Find("Center/Title_Products/Btn/Text").GetComponent<Text>().text = selectProduct.Name;

            RefreshOrderFormatsPanel();
        }


        private void UpdateCountInfo(){


            if (VirtualCCHelper.IsFactoryUser)
                return;

            if (selectProduct == null)
            {
              
                return;
            }

            // Only the first item whose label contains 樘数 is updated; with none, nothing changes.
            order_format orderCount = selectProduct.OrderFormats.Find(item => item.label.Contains("樘数"));

            if (orderCount != null)
                orderCount.value = count.ToString();


        }


        /// <summary>
        /// Callers reach this only after SetProductInfo has checked selectProduct for null; it is
        /// not checked here.
        /// </summary>
        private void RefreshOrderFormatsPanel()
        {
            if (VirtualCCHelper.IsFactoryUser)
                return;

            gameObjectSingletonMgr.DestroyObject(object_Content_OrderFormat_DataGroup);



            // Read once per refresh; its millimetre totals fill the 总高 and 总宽 rows, which are made
            // read-only.
            DrawPictureParameter drawPictureParameter = VirtualCCHelper.ccCenterView.GetDrawWidthHeight();
            int index = 0;
            foreach (order_format item in selectProduct.OrderFormats)
            {
                if (item.label.CompareTo("樘数") == 0)
                    continue;

             


                GameObject modelObject = Instantiate(orderFormatPrefab) as GameObject;
                modelObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                // index grows only for created rows, so names run Item-0, Item-1 with no gap for
                // the skipped 樘数 item.
                modelObject.name = "Item-" + index;
                modelObject.transform.SetParent(object_Content_OrderFormat_DataGroup.transform);
                // SetParent keeps the world transform by default, so scale is reset to one after
                // parenting.
                modelObject.transform.localScale = Vector3.one;
                CCOrderFormatItemView nodeView = modelObject.GetComponent<CCOrderFormatItemView>();
                nodeView.initItem(item);
                if (item.label.CompareTo("总高") == 0)
                {
                    InputField itemCount = nodeView.gameObject.GetComponentInChildren<InputField>();
                    if (itemCount != null)
                    {
                        itemCount.text = drawPictureParameter.totalHeightMM.ToString();
                    }
                    itemCount.interactable = false;
                }
                else if (item.label.CompareTo("总宽") == 0)
                {
                    InputField totalWidthCount = nodeView.gameObject.GetComponentInChildren<InputField>();
                    if (totalWidthCount != null)
                    {
                        totalWidthCount.text = drawPictureParameter.totalWidthMM.ToString();
                    }
                    totalWidthCount.interactable = false;
                }
                      
                index++;

            }

        }


        /// <summary>
        /// Leaves seriousDatas unchanged when product data is missing.
        /// </summary>
        private void BuildSerious()
        {
            if (VirtualCCHelper.IsFactoryUser)
                return;

         
           

             if (VirtualCCHelper.CurrentProductData == null)
            {
                Debug.LogError("ProductInfoData is null");
                return;
            }

            seriousDatas = VirtualCCHelper.CurrentProductData.ProductInfoList.Where(item => item.ParentId == 0).ToList();


        }


        /// <summary>
        /// Returns the leaf products below parentID in a new list, or null when there is no product
        /// data.
        /// </summary>
        List<ProductInfoKS> GetSeriousData(int parentID)
        {


             if (VirtualCCHelper.CurrentProductData == null)
            {
                Debug.LogError("ProductInfoData is null");
                return null;
            }
            List<ProductInfoKS> ProductInfoKSList = new List<ProductInfoKS>();

            addData(ProductInfoKSList, parentID);


            return ProductInfoKSList;


        }

        /// <summary>
        /// Depth-first walk: entries with children are descended into, the rest appended. Example:
        /// series 5 with children 7 and 8, where 7 has child 9, gives [9, 8].
        /// </summary>
        void addData(List<ProductInfoKS> productList, int pid)
        {
            List<ProductInfoKS> itemlist = VirtualCCHelper.CurrentProductData.ProductInfoList.Where(item => item.ParentId == pid).ToList();


            for (int j = 0; j < itemlist.Count; j++)
            {
                ProductInfoKS productItem = itemlist[j];
                if (IsFolder(productItem))
                {

                    addData(productList, productItem.Id);

                }
                else {

                    // Keeps an entry from being listed twice if it is reached again.
                    if (!productList.Contains(productItem))
                    {
                        productList.Add(productItem);
                    }
                }

            }

        }



        /// <summary>
        /// An entry is a folder when any entry names it as parent; each call scans the whole
        /// product list.
        /// </summary>
        bool IsFolder(ProductInfoKS productItem)
        {


            return VirtualCCHelper.CurrentProductData.ProductInfoList.Where(item => item.ParentId == productItem.Id).Count() > 0 ? true : false;

        }

    }
}
