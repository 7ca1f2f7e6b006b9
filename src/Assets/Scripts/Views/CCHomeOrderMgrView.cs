/*
 * Drives the home order-management screen. It lists enabled orders six to a page, and a details
 * panel shows one order's window maps. From there the user can create orders, add or import maps,
 * set a price per map, send checked maps to the CC server and then the order backend, or forward
 * them to friends. Init must run before anything else: it resolves every UI element by transform
 * path, loads the prefabs, wires the handlers and registers the draw-scene return callbacks.
 * Orders live in VirtualCCHelper.Solutions and currentOrderItem; most edits change
 * currentOrderItem, push it with Request_Order_Update, then rebuild the panel with
 * updateSolutionDetails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using BestHTTP;
using Newtonsoft.Json;
using strange.extensions.signal.impl;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// A strange View whose public fields are set in the scene. Other work goes out through the
    /// internal Signal fields, whose listeners live outside this class, or through the
    /// VirtualCCHelper request helpers with BestHTTP callbacks. Init, DoLoadSolutionUI and
    /// DoFastLoadSolutionUI are the entry points other code calls.
    /// </summary>
    public class CCHomeOrderMgrView : strange.extensions.mediation.impl.View
    {
        /// <summary>
        /// One-based page number. The Next and Previous handlers keep it in the range
        /// 1..allPageCount, and updateSolutionUI uses it to pick which slice of six orders to draw.
        /// </summary>
        private int currentPageIndex = 1;
        /// <summary>
        /// Page total computed by updateSolutionUI. Next stops when currentPageIndex reaches it.
        /// </summary>
        private int allPageCount = 1;
        /// <summary>
        /// Root of every transform path searched in Init and updateSolutionDetails.
        /// updateSolutionUI shows it, and Init and UpdateTouristUI hide it.
        /// </summary>
        public GameObject SelfGameObject;
        /// <summary>
        /// Parent of the order rows. Every rebuild first empties it with DestroyObject, so rows
        /// from an earlier page never pile up.
        /// </summary>
        public GameObject solutionContentObj;
        public GameObject addSolutionPanel;
        public GameObject Panel_FindSample;
        /// <summary>
        /// Room picker inside the details panel. It opens before a map is added or imported, and
        /// its choice is written to VirtualCCHelper.FileRoomName.
        /// </summary>
        GameObject roomPanel;
        InputField roomCustomerAddress;
        Button roomAddBtn;
        Button roomCancelBtn;

        GameObject factoryPanel;
        GameObject factoryGroup;

        /// <summary>
        /// Inputs of the add-order panel. addSolution empties them, and the Save handler copies
        /// them into customer.
        /// </summary>
        InputField solutionAddress;
        InputField solutionUserName;
        InputField solutionUserPhone;
        InputField solutionMeasureTime;
        InputField solutionInstallTime;
        InputField  solutionOther;


        Text factoryLabelText;

        Scrollbar scrollbar;
        /// <summary>
        /// Details panel for currentOrderItem. solutionDetailsGroup holds one row per map, and
        /// friendGroup holds one row per friend.
        /// </summary>
        GameObject solutionDetailsPanel;
        GameObject solutionDetailsGroup;
        GameObject friendGroup;
        Text solutionDetailsPanel_CompanyText;
        Text solutionDetailsPanel_AddressText;
        Text solutionDetailsPanel_OtherText;
        Text solutionDetailsPanel_UserText;
        Text solutionDetailsPanel_PhoneText;
        Text solutionDetailsPanel_MeasureText;
        Text solutionDetailsPanel_InstallText;
        Button solutionDetailsPanel_AddMapBtn;
        Button solutionDetailsPanel_InportBtn;
        Button solutionDetailsPanel_ModifyCompanyBtn;

        GameObject solutionDetailsPanel_factoryPanel;
        GameObject solutionDetailsPanel_factoryGroup;

        /// <summary>
        /// Customer being filled by the add-order panel. addSolution replaces it with a new
        /// instance with a fresh guid each time, so two saved orders never share one object.
        /// </summary>
        CustomerInfo customer;
        /// <summary>
        /// Order shown in the details panel, set when a row's EnterDetails is clicked. The handlers
        /// built by updateSolutionDetails, addMap and the send helpers read it when they run, not
        /// when they were built.
        /// </summary>
        OrderItem currentOrderItem;

        internal Signal<string> InfoSignal = new Signal<string>();
        internal Signal<int> ConfirmSolutionSignal = new Signal<int>();
        internal Signal<List<int>, Action> DelSolutionSignal = new Signal<List<int>, Action>();
        internal Signal<int, List<Guid>> DelSolutionMapSignal = new Signal<int, List<Guid>>();
        internal Signal<AddSolutionData> AddSolutionSignal = new Signal<AddSolutionData>();
        /// <summary>
        /// Each signal only carries a request out of the view. Handling happens wherever the signal
        /// is bound; for example, RequestSolutionSignal takes the page number to fetch.
        /// </summary>
        internal Signal RequestFastSolutionSignal = new Signal();
        internal Signal<int> RequestSolutionSignal = new Signal<int>();

        public Button BtnNext;
        public Button BtnPrevious;
        public Text PageText;

        /// <summary>
        /// Guids of the maps checked in the details panel, used as the filter for
        /// SendOrderToFriends. updateSolutionDetails clears it on every rebuild.
        /// </summary>
        List<Guid> selectGuid;
        /// <summary>
        /// FriendInfo entries checked in the friend panel. CreatFriendItems adds and removes them,
        /// and updateSolutionDetails clears them.
        /// </summary>
        List<FriendInfo> allFriend;

        /// <summary>
        /// Chosen by the AddMap or ImportMap button before the room picker opens. addMap reads it
        /// to decide whether to open the draw scene or the import panel.
        /// </summary>
        SolutionMapCreateMethods solutionMapCreateMethods;
        AsyncGameObjectSingleton gameObjectSingletonMgr;
        AsyncSceneSingleton asyncSceneMgr;
        Assets.Scripts.Comm.OssApi ossApi;
        UnityEngine.Object solutionItemPrefab;
        UnityEngine.Object importPrefab;
        UnityEngine.Object mapItemPrefab;
        UnityEngine.Object qrPrefab;
        UnityEngine.Object factoryItemPrefab;
        UnityEngine.Object detailMapItemPrefab;
        UnityEngine.Object friendItemPrefab;

        /// <summary>
        /// Number of updateSolutionDetails builds that got past the empty-order return. The
        /// send-to-friends button is left out of the listener reset, so it is subscribed only while
        /// this is 0; without the guard, each rebuild would add another handler and one click would
        /// forward the order several times.
        /// </summary>
        int addEventCount = 0;
        UnityEngine.Object identifyPrefab;

        internal void Init()
        {
            //带有动画操作，延迟载入
            Observable.Timer(TimeSpan.FromSeconds(0.1f)).Subscribe(_ => {
                RequestSolutionSignal.Dispatch(1);
            });
            // The scrollbar is found by tag anywhere in the loaded scenes, not under
            // SelfGameObject, so the scene must hold an object tagged ScrollbarControl.
            scrollbar = GameObject.FindWithTag("ScrollbarControl").GetComponent<Scrollbar>();
            identifyPrefab =Resources.Load("Prefab/UI/IdentifyConfirm_onlyYes", typeof(GameObject));
            gameObjectSingletonMgr = AsyncGameObjectSingleton.GetInstance();
            asyncSceneMgr = AsyncSceneSingleton.GetInstance();
            ossApi = Assets.Scripts.Comm.OssApi.GetInstance();
            selectGuid = new List<Guid>();
            allFriend = new List<FriendInfo>();
            // Create is the default, so a room pick before either map button is used takes the
            // draw-scene path.
            solutionMapCreateMethods = SolutionMapCreateMethods.Create;

            solutionItemPrefab = Resources.Load("Prefab/Home/Home_OrderMgr_SolutionItem", typeof(GameObject));
            mapItemPrefab = Resources.Load("Prefab/Home/Home_OrderMgr_SolutionItem_MapItem", typeof(GameObject));
            importPrefab = Resources.Load("Prefab/Home/Panel_CC_Import", typeof(GameObject));
            qrPrefab = Resources.Load("Prefab/Home/Panel_CC_Functions_OrderManager_Qr", typeof(GameObject));
            factoryItemPrefab = Resources.Load("Prefab/Home/Home_CC_Functions_Maps_FactoryItem", typeof(GameObject));
            detailMapItemPrefab = Resources.Load("Prefab/Home/Home_OrderMgr_SolutionDetails_MapItem", typeof(GameObject));
            friendItemPrefab = Resources.Load("Prefab/Home/Home_Friend_Item", typeof(GameObject));


            // Next requests the new page and then rebuilds the rows straight away from whatever
            // VirtualCCHelper.Solutions holds at that moment; the request's reply is not awaited
            // here.
            BtnNext.onClick.AddListener(delegate
            {
                // On the last page the click does nothing, so currentPageIndex never goes past
                // allPageCount.
                if (currentPageIndex >= allPageCount)
                {
                    return;
                }

                currentPageIndex++;
                RequestSolutionSignal.Dispatch(currentPageIndex);

                gameObjectSingletonMgr.DestroyObject(solutionContentObj);
                updateSolutionUI();
                scrollbar.value = 1;
            });

            // Unlike Next, Previous dispatches no request. It only redraws the earlier slice from
            // the orders already held in VirtualCCHelper.Solutions.
            BtnPrevious.onClick.AddListener(delegate
            {
                if (currentPageIndex <= 1)
                {
                    return;
                }

                currentPageIndex--;

                gameObjectSingletonMgr.DestroyObject(solutionContentObj);
                updateSolutionUI();
                scrollbar.value = 1;
            });

            // Each Find path has to match the prefab hierarchy. A renamed child makes Find return
            // null, and the following .gameObject or GetComponent call then throws, which stops
            // Init partway through.
            factoryPanel = SelfGameObject.transform.Find("AddSolutionPanel/FactoryPanel").gameObject;
            factoryGroup = SelfGameObject.transform.Find("AddSolutionPanel/FactoryPanel/Panel/Content/Group").gameObject;

            solutionAddress = SelfGameObject.transform.Find("AddSolutionPanel/Address/Input").GetComponent<InputField>();
            solutionUserName = SelfGameObject.transform.Find("AddSolutionPanel/User/Input").GetComponent<InputField>();
            solutionUserPhone = SelfGameObject.transform.Find("AddSolutionPanel/Phone/Input").GetComponent<InputField>();
            solutionMeasureTime = SelfGameObject.transform.Find("AddSolutionPanel/Measure/Input").GetComponent<InputField>();
            solutionInstallTime = SelfGameObject.transform.Find("AddSolutionPanel/Install/Input").GetComponent<InputField>();
            solutionOther = SelfGameObject.transform.Find("AddSolutionPanel/Other/Input").GetComponent<InputField>();

            factoryLabelText = SelfGameObject.transform.Find("AddSolutionPanel/Company/FactoryLabel").GetComponent<Text>();

            solutionDetailsPanel = SelfGameObject.transform.Find("SolutionDetailsPanel").gameObject;
            solutionDetailsGroup = SelfGameObject.transform.Find("SolutionDetailsPanel/Content/ViewPort/Content").gameObject;
            friendGroup = SelfGameObject.transform.Find("FriendPanel/Content/ViewPort/Content").gameObject;

            solutionDetailsPanel_AddressText = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/Address/Name").GetComponent<Text>();
            solutionDetailsPanel_OtherText = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/Other/Name").GetComponent<Text>();
            solutionDetailsPanel_CompanyText = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/FactoryLabel").GetComponent<Text>();
            solutionDetailsPanel_UserText = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/User/Name").GetComponent<Text>();
            solutionDetailsPanel_PhoneText = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/Phone/Name").GetComponent<Text>();
            solutionDetailsPanel_MeasureText = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/Measure/Name").GetComponent<Text>();
            solutionDetailsPanel_InstallText = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/Install/Name").GetComponent<Text>();

            solutionDetailsPanel_AddMapBtn = SelfGameObject.transform.Find("SolutionDetailsPanel/Bottom/AddMap").GetComponent<Button>();
            solutionDetailsPanel_InportBtn = SelfGameObject.transform.Find("SolutionDetailsPanel/Bottom/ImportMap").GetComponent<Button>();
            solutionDetailsPanel_ModifyCompanyBtn = SelfGameObject.transform.Find("SolutionDetailsPanel/Info/ModifyCompany").GetComponent<Button>();

            solutionDetailsPanel_factoryPanel = SelfGameObject.transform.Find("SolutionDetailsPanel/FactoryPanel").gameObject;
            solutionDetailsPanel_factoryGroup = SelfGameObject.transform.Find("SolutionDetailsPanel/FactoryPanel/Panel/Content/Group").gameObject;

            roomPanel = SelfGameObject.transform.Find("SolutionDetailsPanel/Room").gameObject;
            roomCustomerAddress = SelfGameObject.transform.Find("SolutionDetailsPanel/Room/Panel/UnDefinedRoom").GetComponent<InputField>();
            roomAddBtn = SelfGameObject.transform.Find("SolutionDetailsPanel/Room/Panel/AddBtn").GetComponent<Button>();
            // The cancel button is the Button on the Room panel itself, so a click on the panel's
            // own area closes the picker.
            roomCancelBtn = SelfGameObject.transform.Find("SolutionDetailsPanel/Room").GetComponent<Button>();

            customer = new CustomerInfo
            {
                guid = Guid.NewGuid()
            };

            SelfGameObject.transform.Find("Top/Sunhouse").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                OpenSunhouse();
            });
            //to solutionPanel
            SelfGameObject.transform.Find("Top/SolutionAdd").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                addSolution();
            });
            //choose factory
            SelfGameObject.transform.Find("AddSolutionPanel/Company/More").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                // With no factories bound, a message is shown and the list is not opened.
                if (VirtualCCHelper.FactoryInfoList.Count <= 0)
                {
                    InfoSignal.Dispatch("当前用户未绑定经销商信息");
                    return;
                }

                factoryPanel.gameObject.SetActive(true);
                // The group is emptied before it is refilled, so reopening the list does not
                // duplicate entries. Only factories with RegisterAgencyData and a non-empty
                // agencyId get an item, and each item is named after its domain_id.
                gameObjectSingletonMgr.DestroyObject(factoryGroup);

                VirtualCCHelper.FactoryInfoList.ForEach(item =>
                {
                    if (item.RegisterAgencyData != null && !string.IsNullOrEmpty(item.RegisterAgencyData.agencyId))
                    {
                        GameObject factoryItem = UnityEngine.Object.Instantiate(factoryItemPrefab) as GameObject;
                        factoryItem.transform.SetParent(factoryGroup.transform);
                        factoryItem.name = item.RegisterAgencyData.domain_id;
                        factoryItem.GetComponentInChildren<Text>().text = item.RegisterAgencyData.company;

                        factoryItem.GetComponent<Button>().OnClickAsObservable().Subscribe(__ =>
                        {
                            // Picking a factory changes the global current factory. The label then
                            // reads VirtualCCHelper.RegisterAgencyData after UpdateFactoryData has
                            // run, not the item's own data.
                            VirtualCCHelper.CurrentFactoryID = item.RegisterAgencyData.domain_id;
                            VirtualCCHelper.UpdateFactoryData();
                            factoryLabelText.text = VirtualCCHelper.RegisterAgencyData.company;
                            factoryPanel.gameObject.SetActive(false);
                        });
                    }
                });
            });
            //save solution
            SelfGameObject.transform.Find("AddSolutionPanel/Top/Save").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                // An empty project address blocks saving. The other fields may stay empty.
                if (string.IsNullOrEmpty(solutionAddress.text))
                {
                    InfoSignal.Dispatch("项目地址不许为空");
                    return;
                }
                // The address is used both as the order name and as customer.Address, with every
                // '#' turned into '-'. For example, "Block #2" becomes "Block -2".
                string address = solutionAddress.text.Replace("#", "-");

                customer.Address = address;
                customer.Name = solutionUserName.text;
                customer.TelePhone = solutionUserPhone.text;
                customer.MeasureTime = solutionMeasureTime.text;
                customer.InstallTime = solutionInstallTime.text;
                customer.Other = solutionOther.text;
                //dispatch to another present
                AddSolutionSignal.Dispatch(
                    new AddSolutionData{
                        solutionName = address,
                        customerInfo = customer,
                        otherInfo = customer.Other,
                        domianID= VirtualCCHelper.CurrentFactoryID
                    }
                );
                addSolutionPanel.gameObject.SetActive(false);
            });
            //return
            SelfGameObject.transform.Find("AddSolutionPanel/Top/Return").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                addSolutionPanel.gameObject.SetActive(false);
            });
            //return
            SelfGameObject.transform.Find("SolutionDetailsPanel/Top/Return").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                // Leaving the details panel redraws the list, so price, map and opened-state
                // changes show in the rows.
                solutionDetailsPanel.gameObject.SetActive(false);
                // refresh order data
                gameObjectSingletonMgr.DestroyObject(solutionContentObj);
                updateSolutionUI();
            });
            //add map to server
            solutionDetailsPanel_AddMapBtn.OnClickAsObservable().Subscribe(_ => {
                solutionMapCreateMethods = SolutionMapCreateMethods.Create;
                roomPanel.gameObject.SetActive(true);
            });
            //import map to server
            solutionDetailsPanel_InportBtn.OnClickAsObservable().Subscribe(_ => {
                // Import needs at least one bound factory, whereas adding a drawn map does not.
                if (VirtualCCHelper.FactoryInfoList.Count <= 0)
                {
                    InfoSignal.Dispatch("当前用户未绑定经销商信息");
                    return;
                }
                solutionMapCreateMethods = SolutionMapCreateMethods.Import;
                roomPanel.gameObject.SetActive(true);
            });
            // A typed room name is required. It is stored in VirtualCCHelper.FileRoomName before
            // addMap runs, because the import path reads it from there.
            roomAddBtn.OnClickAsObservable().Subscribe(_ => {
                if (string.IsNullOrEmpty(roomCustomerAddress.text))
                {
                    InfoSignal.Dispatch("请输入房间名称");
                    return;
                }

                string roomName = roomCustomerAddress.text;
                VirtualCCHelper.FileRoomName = roomName;
                Debug.Log("roomName : " + roomName);
                addMap();
                roomPanel.gameObject.SetActive(false);
            });

            roomCancelBtn.OnClickAsObservable().Subscribe(_ => {
                roomPanel.gameObject.SetActive(false);
            });

            // Each child of the room group is a preset room button whose child Text is the room
            // name. tempTr is declared inside the loop, so each handler keeps its own button.
            Transform groupTr = SelfGameObject.transform.Find("SolutionDetailsPanel/Room/Panel/Panel/Group");
            for (int i=0; i<groupTr.childCount; i++)
            {
                Transform tempTr = groupTr.GetChild(i);
                tempTr.GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
                {
                    #region 读取房间名字

                    string curNameText = tempTr.GetComponentInChildren<Text>().text;

                    Debug.Log("roomName : " + curNameText);
                    VirtualCCHelper.FileRoomName = curNameText;
                    addMap();
                    roomPanel.gameObject.SetActive(false);

                    #endregion
                });
            }

            // Builds the same factory list inside the details panel. Picking one sets the current
            // factory and changes the domainID of the enabled order matching currentOrderItem's
            // SolutionId. This handler sends no request: the change is only in memory until a
            // later update sends the order.
            solutionDetailsPanel_ModifyCompanyBtn.OnClickAsObservable().Subscribe(_ =>
            {
                if (VirtualCCHelper.FactoryInfoList.Count <= 0)
                {
                    InfoSignal.Dispatch("当前用户未绑定经销商信息");
                    return;
                }
                solutionDetailsPanel_factoryPanel.gameObject.SetActive(true);
                gameObjectSingletonMgr.DestroyObject(solutionDetailsPanel_factoryGroup);

                VirtualCCHelper.FactoryInfoList.ForEach(item =>
                {
                    if (item.RegisterAgencyData != null && !string.IsNullOrEmpty(item.RegisterAgencyData.agencyId))
                    {
                        GameObject factoryItem = UnityEngine.Object.Instantiate(factoryItemPrefab) as GameObject;
                        factoryItem.transform.SetParent(solutionDetailsPanel_factoryGroup.transform);
                        factoryItem.name = item.RegisterAgencyData.domain_id;
                        factoryItem.GetComponentInChildren<Text>().text = item.RegisterAgencyData.company;

                        factoryItem.GetComponent<Button>().OnClickAsObservable().Subscribe(__ =>
                        {
                            VirtualCCHelper.CurrentFactoryID = item.RegisterAgencyData.domain_id;
                            VirtualCCHelper.UpdateFactoryData();

                            OrderItem solutionM = VirtualCCHelper.Solutions.OrderItems.Where(solutionItem => solutionItem.Enable == true).ToList().Find((solutionItem) =>
                            {
                                return solutionItem.SolutionId == currentOrderItem.SolutionId;
                            });

                            if (solutionM != null)
                            {
                                solutionM.domainID = VirtualCCHelper.CurrentFactoryID;
                            }

                            updateSolutionDetails();
                            solutionDetailsPanel_factoryPanel.gameObject.SetActive(false);
                        });
                    }
                });
            });

            // Reverses LoadAddScene: Scene_Home becomes active again, Scene_Draw is unloaded, and
            // the details panel is rebuilt so the new map shows.
            Action OnOrderCreateComplete = () => {
                Debug.Log("OnOrderCreateComplete");
                Scene intersl_scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("Scene_Home");
                intersl_scene.SetActivity(true);
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(intersl_scene);
                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("Scene_Draw");
                updateSolutionDetails();
            } ;

            Action OnOrderUpdateComplete = () => {
                Debug.Log("OnOrderUpdateComplete");
                Scene intersl_scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("Scene_Home");
                intersl_scene.SetActivity(true);
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(intersl_scene);
                UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("Scene_Draw");
                updateSolutionDetails();
            };

            // Assigning with '=' replaces any earlier callbacks, so only the most recently
            // initialised view gets these notifications.
            VirtualCCHelper.OnOrderCreate = delegate () {
                OnOrderCreateComplete();
            };

            VirtualCCHelper.OnOrderUpdate = delegate () {
                OnOrderUpdateComplete();
            };

            // Everything starts hidden. updateSolutionUI shows SelfGameObject once orders exist,
            // and UpdateTouristUI shows the sample panel instead.
            addSolutionPanel.gameObject.SetActive(false);
            roomPanel.gameObject.SetActive(false);
            solutionDetailsPanel.gameObject.SetActive(false);
            SelfGameObject.SetActive(false);
        }

        /// <summary>
        /// Used for tourist logins in place of the order list.
        /// </summary>
        void UpdateTouristUI()
        {
            SelfGameObject.SetActive(false);
            Panel_FindSample.SetActive(true);
        }

        /// <summary>
        /// Draws one page of enabled orders into solutionContentObj; the caller empties it first. A
        /// non-zero index puts each new row first instead of last. It returns early when Solutions
        /// is null, leaving the view hidden.
        /// </summary>
        void updateSolutionUI(int index=0)
        {
            DownAndLoadNewImage();

            if (VirtualCCHelper.Solutions == null)
            {
                return;
            }

            SelfGameObject.SetActive(true);

            var orderList = VirtualCCHelper.Solutions.OrderItems.Where(item => item.Enable == true).ToList();

            if (orderList == null)
            {
                return;
            }

            int orderCount = 0;
            int unReadOrderCount = 0;
            // The page total is the ceiling of all OrderItems divided by six, disabled ones
            // included. For 13 items, 13 % 6 = 1, so 13 / 6 + 1 = 3 pages.
            allPageCount = ((VirtualCCHelper.Solutions.OrderItems.Count % 6) == 0) ? (VirtualCCHelper.Solutions.OrderItems.Count / 6) : (VirtualCCHelper.Solutions.OrderItems.Count / 6 + 1);
            PageText.text =string.Format("{0}/{1}", currentPageIndex.ToString(), allPageCount.ToString());

            // Rows start at (page - 1) * 6 in the enabled list, so page 3 starts at index 12. The
            // loop leaves the whole method once six rows are drawn.
            for (int i = (currentPageIndex - 1) * 6; i < (orderList.Count); i++)
            {
                // The for variable i is shared by every closure of the loop. This per-iteration
                // copy makes each row's handlers act on their own order rather than on the final
                // value of i.
                int currentDataIndex = i;

                if (orderCount >= 6)
                {
                    return;
                }

                GameObject solutionItem = UnityEngine.Object.Instantiate(solutionItemPrefab) as GameObject;
                var selectGuids = new List<Guid>();
                solutionItem.transform.SetParent(solutionContentObj.transform);

                if (index != 0)
                {
                    solutionItem.transform.SetAsFirstSibling();
                }

                solutionItem.transform.localScale = Vector3.one;
                //enter details
                solutionItem.transform.Find("EnterDetails").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
                {
                    solutionDetailsPanel.gameObject.SetActive(true);
                    currentOrderItem = orderList[currentDataIndex];
                    updateSolutionDetails();
                });

                // Opens a share page for the order's SolutionId in the system browser, using the
                // test host when VirtualCCHelper.isTest is set.
                solutionItem.transform.Find("Top/Share").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
                {
                    string inviteUrl = string.Format("http://share.orders.example/mobile.html?id={0}", orderList[currentDataIndex].SolutionId);
                    if (VirtualCCHelper.isTest)
                    {
                        inviteUrl = string.Format("http://share-test.orders.example/mobile.html?id={0}", orderList[currentDataIndex].SolutionId);
                    }
                    Application.OpenURL(inviteUrl);
                });

                // A long press reveals the row's delete panel. A click on the panel's own area
                // hides it again.
                solutionItem.transform.Find("EnterDetails").GetComponent<ObservableLongPointerDownTrigger>().OnLongPointerDownAsObservable().Subscribe(_ =>
                {
                    solutionItem.transform.Find("DelPanel").gameObject.SetActive(true);
                });

                solutionItem.transform.Find("DelPanel").GetComponent<Button>().OnClickAsObservable().Subscribe(__ =>
                {
                    solutionItem.transform.Find("DelPanel").gameObject.SetActive(false);
                });

                // Deletes this single order through DelSolutionSignal. The callback asks for the
                // current page again and empties the rows; it does not redraw them itself.
                solutionItem.transform.Find("DelPanel/DelBtn").GetComponent<Button>().OnClickAsObservable().Subscribe(__ =>
                {
                    List<int> param_order_ids = new List<int>();
                    param_order_ids.Add(orderList[currentDataIndex].SolutionId);

                    DelSolutionSignal.Dispatch(param_order_ids, delegate () {
                        RequestSolutionSignal.Dispatch(currentPageIndex);
                        gameObjectSingletonMgr.DestroyObject(solutionContentObj);
                    });
                });
                // The row's running area total, shared by the Reload of each of its maps.
                double[] count = { 0d };
                // Money values are stored as strings, and only those that parse as double are
                // added. For example, "12.5", "abc" and "30" give 42.5.
                double totalMoney = 0d;
                double res = 1d ;
                orderList[currentDataIndex].OrderStatusList.ForEach(f =>
                {
                    if (double.TryParse(f.money,out res))
                    {
                        totalMoney += Double.Parse(f.money);
                    }
                });

                // The unread badge is found by name across all loaded scenes, not under this row.
                // It is made transparent (alpha 0) for every row, so it stays hidden unless a
                // received order below shows it again.
                GameObject countImage = GameObject.Find("CountImage").gameObject;
                GameObject countText = GameObject.Find("CountText").gameObject;
                countImage.GetComponent<Image>().color = new Color(255, 255, 255, 0);

                // The row's thumbnail group is emptied and refilled. SetAsFirstSibling puts the
                // last map in MapsList at the front.
                GameObject mapGroup = solutionItem.transform.Find("Content/Panel/Group").gameObject;
                gameObjectSingletonMgr.DestroyObject(mapGroup);

                for (int j = 0; j < orderList[currentDataIndex].MapsList.Count; j++)
                {
                    GameObject mapItem = UnityEngine.Object.Instantiate(mapItemPrefab) as GameObject;
                    mapItem.transform.SetParent(mapGroup.transform);
                    mapItem.transform.SetAsFirstSibling();
                    mapItem.transform.localScale = Vector3.one;

                    // Thumbnails come from the OSS folder under the URL-escaped guid, with a
                    // resize query that fits them within 300 by 1920 pixels.
                    AsyncLoadImageSingleton.Instance.StartLoadPic(VirtualCCHelper.OssFactorFolderPath + WWW.EscapeURL(VirtualCCHelper.GetGuidString(orderList[currentDataIndex].MapsList[j])) + ".png?x-oss-process=image/resize,m_lfit,h_1920,w_300", mapItem.GetComponent<RawImage>());
                    // The sent marker shows only for maps listed in SendMapsList.
                    mapItem.transform.Find("Status_Send").gameObject.SetActive(orderList[currentDataIndex].SendMapsList.Contains(orderList[currentDataIndex].MapsList[j]) ? true : false);

                    // Every map's Reload shares the row's one-element count array and TotalInfo
                    // text, so the shown area grows as each map's size file is read.
                    StartCoroutine(Reload(orderList[currentDataIndex].MapsList[j], solutionItem.transform.Find("Total/TotalInfo").GetComponent<Text>(), orderList[currentDataIndex].MapsList.Count, count, j));
                }

                solutionItem.transform.Find("Top/Title").GetComponent<Text>().text = orderList[currentDataIndex].SolutionName +" / ";
                solutionItem.transform.Find("Total/CreateTime").GetComponent<Text>().text = "录单:" + orderList[currentDataIndex].CreateSolutionTime;
                solutionItem.transform.Find("Total/OrderTime").GetComponent<Text>().text = string.Empty;

                // With no maps, no Reload runs, so the total line is written here with zero counts
                // and the initial zero area.
                if (orderList[currentDataIndex].MapsList.Count == 0)
                {
                    solutionItem.transform.Find("Total/TotalInfo").GetComponent<Text>().text = "数量:" + orderList[currentDataIndex].MapsList.Count + "个/" + orderList[currentDataIndex].MapsList.Count + "樘/" + VirtualCCHelper.RoundM(count[0]) + "平米";
                }

                solutionItem.transform.Find("Total/TotalMoney").GetComponent<Text>().text = "金额:<color=#FF0000>¥" + totalMoney + "</color>";
                solutionItem.transform.Find("Total/Note").GetComponent<Text>().text = "备注: " + orderList[currentDataIndex].CustomerInfo.Other;

                solutionItem.transform.Find("Bottom/AuditInfo").GetComponent<Text>().text = string.Empty;
                solutionItem.transform.Find("Bottom/SendInfo").GetComponent<Text>().text = "已同步(" + orderList[currentDataIndex].SendMapsList.Count + "/" + orderList[currentDataIndex].MapsList.Count + ")";
                string strSourceText = null;
                // Orders received from another account show the sender's username in red. Orders
                // with senderId 0, or with no username, get the self-created label.
                if (orderList[currentDataIndex].senderId != 0 && orderList[currentDataIndex].username != null)
                {
                    strSourceText = "<color=red>" + orderList[currentDataIndex].username + "</color>";
                }
                else
                {
                    strSourceText = "自建";
                }
                solutionItem.transform.Find("Bottom/SourceInfo").GetComponent<Text>().text = "来源：" + strSourceText;
                GameObject newOrderImage = solutionItem.transform.Find("Bottom/NewOrderImage").gameObject;
                // The new-order marker shows until isOpen is set, which updateSolutionDetails does
                // the first time the order is opened.
                if (orderList[currentDataIndex].isOpen == true)
                {
                    newOrderImage.SetActive(false);
                }
                else
                {
                    newOrderImage.SetActive(true);
                }
                
                // Only received orders touch the badge. unReadOrderCount adds up the map counts of
                // unopened received orders drawn so far on this page; two unopened orders with 3
                // and 2 maps show 5. The badge is hidden again when the sum is 0.
                if (orderList[currentDataIndex].senderId != 0)
                {
                    if(orderList[currentDataIndex].isOpen == false)
                    {
                        unReadOrderCount += orderList[currentDataIndex].MapsList.Count;
                    }
                    countText.GetComponent<Text>().text = unReadOrderCount.ToString();
                    countImage.GetComponent<Image>().color = new Color(255, 255, 255, 255);
                    if (unReadOrderCount == 0)
                    {
                        countImage.GetComponent<Image>().color = new Color(255, 255, 255, 0);
                    }
                }
                orderCount++;
            }

        }

        /// <summary>
        /// Polls once per frame (yield return 0) until the map's WHData file exists, then adds the
        /// map's area in square metres to the row's total (totalSize, one per row) and writes the
        /// running total into the row's text. It waits forever if the file never appears.
        /// </summary>
        IEnumerator Reload(Guid mapGuid, Text text, int count, double[] totalSize, int index)
        {
            while (true)
            {
                if (File.Exists(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(mapGuid) + "WHData") == true)
                {
                    string json = VirtualCCHelper.LoadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(mapGuid) + "WHData");
                    if (json == "error")
                    {
                        Debug.LogError("读取当前map数据错误  mapGuid：" + mapGuid);
                        yield break;
                    }
                    DrawPictureParameter parameter = JsonConvert.DeserializeObject<DrawPictureParameter>(json);
                    if (parameter == null)
                    {
                        Debug.LogError("反序列化 DrawPictureParameter 失败");
                        yield break;
                    };
                    // Width and height are stored in millimetres and multiplied by 0.001 to give
                    // square metres. For example, 1500 by 1200 mm adds 1.5 × 1.2 = 1.8.
                    totalSize[0] += (parameter.totalWidthMM * 0.001f * (parameter.totalHeightMM * 0.001f));
                    // Each finished Reload rewrites the whole line with the running sum, so once
                    // the row's last file has been read the text holds the full area. The count
                    // shown is the row's map count, passed in unchanged.
                    text.text = "数量:" + count + "个/"+ count + "樘/" + VirtualCCHelper.RoundM(totalSize[0]) + "平米";
                    yield break;
                }
                else
                {
                    yield return 0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the details panel for currentOrderItem: the info text, one row per map with all
        /// its handlers, and the shared send buttons. The first time an order is opened, it also
        /// marks the order as read on the server. Any exception thrown while building is only
        /// logged, which leaves the panel partly built.
        /// </summary>
        void updateSolutionDetails()
        {
            try
            {
                // Runs before every rebuild, so a thumbnail for the map last named in JsonFileName
                // is cached on disk first.
                DownAndLoadNewImage();

                if (currentOrderItem == null)
                {
                    // Thrown on purpose so the catch below logs it. A null order leaves the panel
                    // as it was.
                    throw new Exception("当前解决方案为空");
                }

                solutionDetailsPanel_AddressText.text = "项目地址:" + currentOrderItem.CustomerInfo.Address;
                solutionDetailsPanel_OtherText.text = "备注:" + currentOrderItem.CustomerInfo.Other;
                // The old map rows, selection and checked friends are dropped, so every rebuild
                // starts with nothing selected.
                gameObjectSingletonMgr.DestroyObject(solutionDetailsGroup);
                selectGuid.Clear();
                allFriend.Clear();

                GameObject sendOrderPanel = SelfGameObject.transform.Find("SolutionDetailsPanel/Top/SendOrderPanel").gameObject;
                GameObject sendOrderButton = SelfGameObject.transform.Find("SolutionDetailsPanel/Top/SendOrderButton").gameObject;
                Button sendFriendOrderButton = SelfGameObject.transform.Find("FriendPanel/Top/SendFriendOrderButton").gameObject.GetComponent<Button>();
                Button cc_button = sendOrderPanel.transform.Find("CCButton").GetComponent<Button>();
                GameObject friendPanel = SelfGameObject.transform.Find("FriendPanel").gameObject;
                Button returnFriendButton = SelfGameObject.transform.Find("FriendPanel/Top/ReturnButton").gameObject.GetComponent<Button>();
                Button friend_button = sendOrderPanel.transform.Find("FriendButton").GetComponent<Button>();
                // The send button is visible but disabled until a map toggle turns it on.
                sendOrderPanel.SetActive(false);
                friendPanel.SetActive(false);
                sendOrderButton.SetActive(true);
                sendOrderButton.GetComponent<Button>().interactable = false;
                // The shared buttons keep only this build's handlers: an earlier build's act on rows that are gone.
                foreach (Button shared in new[] { cc_button, returnFriendButton, friend_button, sendOrderButton.GetComponent<Button>() })
                    shared.onClick.RemoveAllListeners();

                // An order with no maps stops here, after the reset, so none of the send or friend
                // handlers are attached for it.
                if (currentOrderItem.MapsList.Count <= 0)
                {
                    return;
                }

                returnFriendButton.OnClickAsObservable().Subscribe(_ =>
                {
                    AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
                });

                // The friend list is fetched again on every click. An empty list shows a message,
                // an already open panel is left alone, and otherwise one toggle per friend is
                // created and the panel opens.
                friend_button.OnClickAsObservable().Subscribe(a =>
                {
                    OnRequestFriendList(delegate () {
                        if (VirtualCCHelper.FriendData.data.Count == 0)
                        {
                            InfoSignal.Dispatch("当前账户没有好友");
                            return;
                        }

                        if (friendPanel.activeSelf == true)
                        {
                            return;
                        }

                        if (VirtualCCHelper.FriendData.data.Count != 0)
                        {
                            CreatFriendItems(VirtualCCHelper.FriendData, allFriend);
                            friendPanel.SetActive(true);
                        }
                    },0);
                });

                if (addEventCount == 0)
                {
                    sendFriendOrderButton.OnClickAsObservable().Subscribe(a =>
                    {
                        SendOrderToFriends(allFriend, selectGuid);
                    });
                }
                addEventCount++;

                // The send button only reveals the panel with the destination buttons and hides
                // itself. The actual sending is done by the CC and friend buttons.
                sendOrderButton.GetComponent<Button>().OnClickAsObservable().Subscribe(c =>
                {
                    sendOrderPanel.SetActive(true);
                    sendOrderButton.SetActive(false);
                });
   
                // Shared by every map toggle of this build. currentCount is the number of checked
                // maps shown on the send button. currentIndex makes the first MapsList.Count
                // toggle events across all rows only advance a counter, with no other effect.
                int currentCount = 0;
                int currentIndex = 0;
                for (int i = 0; i < currentOrderItem.MapsList.Count; i++)
                {
                    Guid mapGuid = currentOrderItem.MapsList[i];

                    // Each map row goes first, so the last map in MapsList is shown at the top, as
                    // in the list thumbnails.
                    GameObject mapItemObj = UnityEngine.Object.Instantiate(detailMapItemPrefab) as GameObject;
                    mapItemObj.transform.SetParent(solutionDetailsGroup.transform);
                    mapItemObj.transform.SetAsFirstSibling();
                    mapItemObj.transform.localScale = Vector3.one;

                    mapItemObj.transform.Find("DelPanel").gameObject.SetActive(false);

                    GameObject setMoneyPanel = mapItemObj.transform.Find("SetMoneyPanel").gameObject;
                    setMoneyPanel.SetActive(false);

                    Button setMoneyButton = mapItemObj.transform.Find("SetMoneyButton").GetComponent<Button>();
                    setMoneyButton.OnClickAsObservable().Subscribe(_ =>
                    {
                        setMoneyPanel.SetActive(true);
                    });
                    

                    InputField moneyInput =mapItemObj.transform.Find("SetMoneyPanel").GetComponentInChildren<InputField>(true);
                    // Saving a price creates the map's OrderStatusInfo entry if it is missing and
                    // stores the raw input text as money. It then sends the whole order and
                    // rebuilds the panel at once, without waiting for the reply.
                    mapItemObj.transform.Find("SetMoneyPanel/OKButton").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
                    {
                        if (currentOrderItem.OrderStatusList.FirstOrDefault(f => f.guid == mapGuid) == null)
                        {
                            currentOrderItem.OrderStatusList.Add(new OrderStatusInfo { guid = mapGuid, mapOperations = new List<OrderStatusInfoItem>() });
                        }

                        currentOrderItem.OrderStatusList.FirstOrDefault(f => f.guid == mapGuid).money = moneyInput.text;

                        UpdateOrderItem();
                        updateSolutionDetails();

                    });
                    mapItemObj.transform.Find("SetMoneyPanel/NOButton").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
                    {
                        setMoneyPanel.SetActive(false);
                    });

                    // The room label comes from MapsRoomList. A map with no entry there shows an
                    // empty label.
                    RoomMapInfo roomMapInfo = currentOrderItem.MapsRoomList.Find(item => item.guid == mapGuid);

                    mapItemObj.transform.Find("Bottom/Room").gameObject.GetComponent<Text>().text = roomMapInfo == null ? string.Empty : "位置:" + roomMapInfo.roomName;

                    // Maps without a status entry show a price of "0".
                    string money = "0";

                    if (currentOrderItem!=null && currentOrderItem.OrderStatusList != null && currentOrderItem.OrderStatusList.Count>0 &&
                        currentOrderItem.OrderStatusList.FirstOrDefault(f => f.guid == mapGuid) != null)
                    {
                        money = currentOrderItem.OrderStatusList.FirstOrDefault(f => f.guid == mapGuid).money;
                    }

                    mapItemObj.transform.Find("Bottom/Money").gameObject.GetComponent<Text>().text = "金额:<color=#FF0000> ¥" + money + "</color>";

                    mapItemObj.transform.Find("Touch").GetComponent<ObservableLongPointerDownTrigger>().OnLongPointerDownAsObservable().Subscribe(_ =>
                    {
                        mapItemObj.transform.Find("DelPanel").gameObject.SetActive(true);
                    });
          
                    mapItemObj.transform.Find("DelPanel").GetComponent<Button>().OnClickAsObservable().Subscribe(__ =>
                    {
                        mapItemObj.transform.Find("DelPanel").gameObject.SetActive(false);
                    });

                    // The map is removed from MapsList, ConfirmMapsList and SendMapsList in memory
                    // first, then the whole order is sent. Only on a success reply is the data
                    // synced and the row destroyed. On failure the in-memory lists stay edited and
                    // a message is shown.
                    mapItemObj.transform.Find("DelPanel/DelBtn").GetComponent<Button>().OnClickAsObservable().Subscribe(__ =>
                    {
                        //localy delete map data
                        if (currentOrderItem.MapsList.Contains(mapGuid))
                        {
                            currentOrderItem.MapsList.Remove(mapGuid);
                        }
                        if (currentOrderItem.ConfirmMapsList.Contains(mapGuid))
                        {
                            currentOrderItem.ConfirmMapsList.Remove(mapGuid);
                        }
                        if (currentOrderItem.SendMapsList.Contains(mapGuid))
                        {
                            currentOrderItem.SendMapsList.Remove(mapGuid);
                        }
                        //request delete ....
                        VirtualCCHelper.Request_Order_Update(currentOrderItem.SolutionId, currentOrderItem.SeriousObject(), (HTTPRequest req, HTTPResponse res) =>
                        {
                            try
                            {
                                if (res.IsSuccess == false) {
                                    throw new Exception("更新订单 失败");
                                }

                                Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res.Data));

                                if (add_result == null)
                                {
                                    throw new Exception("更新订单 失败（数据为空）");
                                }

                                if (add_result.code != 0)
                                {
                                    throw new Exception(add_result.message);
                                }
                                Debug.Log("删除订单中某个窗户数据成功");
                                VirtualCCHelper.Solutions.SyncData();

                                mapItemObj.SetActive(false);
                                UnityEngine.Object.Destroy(mapItemObj);
                            }
                            catch (Exception err)
                            {
                                Debug.LogError("Exception:" + err.ToString());
                                InfoSignal.Dispatch("保存异常:" + err.ToString());
                            }
                        }).Send();
                    });

                    // Opens Scene_Draw on this map's file in UpdateOrder mode, with the map guid
                    // string as JsonFileName and the order's id as the current solution. The
                    // OnOrderUpdate callback set in Init unloads that scene and rebuilds this
                    // panel when it is invoked.
                    mapItemObj.transform.Find("Center/EnterModify").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
                    {
                        Debug.Log("进入修改窗型 Guid:" + mapGuid);
                        VirtualCCHelper.DrawType = 0;
                        VirtualCCHelper.HomeSceneType = 31;
                        VirtualCCHelper.JsonFileName = VirtualCCHelper.GetGuidString(mapGuid);
                        VirtualCCHelper.CurrentSolutionID =currentOrderItem.SolutionId;
                        LoadAddScene(DrawLoadType.UpdateOrder);
                    });

                    // Lists this map's operations, one line each: time, status label and operator
                    // name. statusValue is not reset between entries, so a kind matching no case
                    // repeats the previous label, or is empty when it is first.
                    mapItemObj.transform.Find("Btn_Operation").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
                    {
                        mapItemObj.transform.Find("Panel_Operations").gameObject.SetActive(true);
                        //Time  状态 操作人
                        Text infoText = mapItemObj.transform.Find("Panel_Operations/Panel/Infos").GetComponent<Text>();
                        string openValue = string.Empty;
                        string statusValue = string.Empty;
                        if (currentOrderItem != null && currentOrderItem.OrderStatusList != null)
                        {
                            var result = currentOrderItem.OrderStatusList.Find(opeItem => opeItem.guid == mapGuid);
                            if (result != null)
                            {
                                result.mapOperations.ForEach(mapOpeItem => {
                                    switch (mapOpeItem.mapOperations)
                                    {
                                        case MapOperationEnum.Create:
                                            statusValue = "订单创建";
                                            break;
                                        case MapOperationEnum.Update:
                                            statusValue = "订单更新";
                                            break;
                                        case MapOperationEnum.Send:
                                            statusValue = "订单发送";
                                            break;
                                        case MapOperationEnum.Receive:
                                            statusValue = "订单接收";
                                            break;
                                        case MapOperationEnum.Synchronization:
                                            statusValue = "订单同步";
                                            break;
                                        case MapOperationEnum.IsSend:
                                            statusValue = "订单已发送";
                                            break;
                                        default:
                                            break;
                                    }
                                    openValue += mapOpeItem.operationTime + "  " + statusValue + "  " + mapOpeItem.name +"\n";
                                });
                            }
                        }
                        infoText.text = openValue;
                    });

                    mapItemObj.transform.Find("Panel_Operations").GetComponent<Button>().OnClickAsObservable().Subscribe(___ =>
                    {
                        mapItemObj.transform.Find("Panel_Operations").gameObject.SetActive(false);
                    });

                    Toggle toggle = mapItemObj.transform.Find("Top/IsSelected").gameObject.GetComponent<Toggle>();
                    // A checked map raises currentCount, enables the send button and adds its guid
                    // to selectGuid. Unchecking removes the guid, and lowers the count only for
                    // maps not already sent. For example, checking two maps shows 2, and
                    // unchecking one shows 1; at 0 the plain label returns and the button is
                    // disabled.
                    toggle.OnValueChangedAsObservable().Subscribe(_ =>
                    {
                        if (currentIndex < currentOrderItem.MapsList.Count)
                        {
                            currentIndex++;
                        }
                        else
                        {
                            if (toggle.isOn)
                            {
                                currentCount++;
                                sendOrderButton.GetComponent<Button>().interactable = true;
                                sendOrderButton.GetComponentInChildren<Text>().text = "订单发送(" + currentCount + ")";

                                // 发送数据全部是guid
                                selectGuid.Add(mapGuid);
                            }

                            if (!toggle.isOn && selectGuid.Contains(mapGuid))
                            {
                                selectGuid.Remove(mapGuid);
                            }

                            if (!toggle.isOn && !currentOrderItem.SendMapsList.Contains(mapGuid))
                            {
                                currentCount--;
                                sendOrderButton.GetComponentInChildren<Text>().text = "订单发送(" + currentCount + ")";
                                if(currentCount == 0)
                                {
                                    sendOrderButton.GetComponentInChildren<Text>().text = "订单发送"; 
                                    sendOrderButton.GetComponent<Button>().interactable = false;
                                }
                            }
                        }
                    });

                    // Every map row adds its own handler to the one shared CC button, and each
                    // acts only if its row's toggle is on. One click therefore sends every checked
                    // map, each through its own request chain.
                    cc_button.OnClickAsObservable().Subscribe(_ =>
                    {
                        if (toggle.isOn == false)
                        {
                            return;
                        }

                        // Sending to CC needs a current agency id. Without one, the send button is
                        // disabled and nothing is sent.
                        if (VirtualCCHelper.CurrentAgencyId == 0)
                        {
                            sendOrderButton.GetComponent<Button>().interactable = false;
                            return;
                        }
                        sendOrderPanel.SetActive(false);
                        sendOrderButton.SetActive(true);

                        #region 生成最新CC数据

                        // The shared CustomerOrderData is created if missing and then refreshed
                        // for every map sent, with a new guid, the order address, the agency id
                        // and the current time.
                        if (VirtualCCHelper.CustomerOrderData == null)
                        {
                            VirtualCCHelper.CustomerOrderData = new CustomerOrderData();
                        }

                        VirtualCCHelper.CustomerOrderData.guid = Guid.NewGuid().ToString();
                        VirtualCCHelper.CustomerOrderData.customer_addr = currentOrderItem.CustomerInfo.Address;
                        VirtualCCHelper.CustomerOrderData.user_id = VirtualCCHelper.CurrentAgencyId;
                        VirtualCCHelper.CustomerOrderData.create_time = DateTime.Now;

                        // 发送到cc服务端的数据
                        CustomerOrderMapper mapper = new CustomerOrderMapper();
                        mapper.OrderGroupData = VirtualCCHelper.CustomerOrderData;
                        mapper.CcOrderDataList = new List<CustomerDesignData>();

                        // LoadFile returns "error" when a read fails. Both the CCData and WHData
                        // files must be readable, or this map is skipped.
                        string jsonContent = VirtualCCHelper.LoadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(mapGuid) + "CCData");

                        string jsonParamter = VirtualCCHelper.LoadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(mapGuid) + "WHData");
                        if (jsonContent == "error" || jsonParamter == "error")
                        {
                            Debug.LogError("读取当前map数据错误  mapGuid：" + mapGuid);
                            return;
                        }

                        DrawPictureParameter parameter = JsonConvert.DeserializeObject<DrawPictureParameter>(jsonParamter);
                        if (parameter == null)
                        {
                            InfoSignal.Dispatch("反序列化 DrawPictureParameter 失败");
                            return;
                        }
                        CustomerDesignData itemData = new CustomerDesignData();

                        itemData.guid = mapGuid.ToString();
                        itemData.buyer_address = currentOrderItem.CustomerInfo.Address;
                        itemData.jsonContent = jsonContent;
                        itemData.width = parameter.totalWidthMM;
                        itemData.height = parameter.totalHeightMM;
                        // Area in square metres, from the millimetre sizes. For example, 2000 by
                        // 1000 mm gives 2.0.
                        itemData.area = 0.001f * parameter.totalWidthMM * 0.001f * parameter.totalHeightMM;
                        itemData.note = currentOrderItem.CustomerInfo.Other;

                        // The local L.png thumbnail is uploaded under the OSS folder key.
                        // thumb_url is built from the same key and file name with the API's URL
                        // prefix.
                        string fileName = VirtualCCHelper.GetGuidString(mapGuid) + "L.png";
                        ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(mapGuid) + "L.png"
                                          , string.Format("{0}/{1}", VirtualCCHelper.OssFactorFolderKey, fileName));
                        itemData.thumb_url = string.Format("{0}{1}/{2}", ossApi.FileUrlPrefix, VirtualCCHelper.OssFactorFolderKey, fileName);

                        mapper.CcOrderDataList.Add(itemData);
                        #endregion

                        #region 发送CC服务端

                        var targetSendBtn = mapItemObj.transform.Find("Center/MapPicture/StatusButton_UnSend").gameObject;

                        // Sending resets the button's label and count before the requests finish,
                        // so the counter starts again at 0 for the next selection.
                        currentCount = InitSendOrderButton(sendOrderButton);

                        // Two stages run in order: post to the CC server, then save the order to
                        // the backend. Each stage retries up to five times, and only when both
                        // succeed is the data synced and the row marked as sent.
                        Call_SaveToCC(mapGuid, mapItemObj, mapper, targetSendBtn, (bool value) =>
                        {
                            if (value == false)
                            {
                                InfoSignal.Dispatch("网络异常:保存数据到cc出错");
                                return;
                            }
                            Debug.Log("保存成功  --- cc");

                            Call_SaveToPhp(mapItemObj, targetSendBtn , (bool returnValue) =>
                            {
                                if (returnValue == false)
                                {
                                    InfoSignal.Dispatch("保存异常:保存数据到php后台出错");
                                    return;
                                }
                                else
                                {
                                    Debug.Log("保存成功 --- php");
                                    VirtualCCHelper.Solutions.SyncData();
                                    updateItemStatus(mapItemObj, SolutionMapStatus.Send);
                                }
                            }, 0);
                        },0);
                        #endregion
                    });

                    AsyncLoadImageSingleton.Instance.StartLoadPic(VirtualCCHelper.OssFactorFolderPath + WWW.EscapeURL(VirtualCCHelper.GetGuidString(mapGuid)) + ".png?x-oss-process=image/resize,m_lfit,h_1920,w_300", mapItemObj.transform.Find("Center/MapPicture").GetComponent<RawImage>());

                    // The size file is read on the main thread during the rebuild.
                    string whDataJson = VirtualCCHelper.LoadFile(VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(mapGuid) + "WHData");
                    // A missing WHData file leaves this row without its size and status; the later
                    // maps are still drawn and the order is still marked opened below.
                    if (whDataJson == "error")
                    {
                        Debug.LogError("读取当前map数据错误  mapGuid：" + mapGuid);
                        continue;
                    }

                    DrawPictureParameter mapParameter = JsonConvert.DeserializeObject<DrawPictureParameter>(whDataJson);
                    mapItemObj.transform.Find("Center/Label_Info").gameObject.SetActive(true);
                    mapItemObj.transform.Find("Center/UnContinesOrderFormat").gameObject.SetActive(false);

                    // UnSend is applied first as the base state, and SendMapsList alone decides
                    // whether the row ends as sent. The ConfirmMapsList branch applies the same
                    // UnSend state again.
                    updateItemStatus(mapItemObj, SolutionMapStatus.UnSend);
                    if (currentOrderItem.ConfirmMapsList.Contains(mapGuid))
                    {
                        updateItemStatus(mapItemObj, SolutionMapStatus.UnSend);
                    }
                    if (currentOrderItem.SendMapsList.Contains(mapGuid))
                    {
                        updateItemStatus(mapItemObj, SolutionMapStatus.Send);
                    }

                    // The info label uses the size and count strings already formatted in the
                    // map's WHData file.
                    mapItemObj.transform.Find("Center/Label_Info").gameObject.GetComponent<Text>().text = "尺寸: " + mapParameter.Size + ";\n数量: " + mapParameter.leafAndFixedGlass + "/" + mapParameter.countAndArea;
                }
                // The first time a received order is opened, it is marked opened and a Receive
                // operation is added to every status entry. The order is then pushed to the
                // server, and only failures are reported. An order whose OrderStatusList is null
                // is never marked opened.
                if (currentOrderItem.isOpen == false)
                {
                    if (currentOrderItem.OrderStatusList == null)
                    {
                        return;
                    }
                    currentOrderItem.isOpen = true;
                    currentOrderItem.OrderStatusList.ForEach(f =>
                    {
                        f.mapOperations.Add(new OrderStatusInfoItem
                        {
                            operationTime = DateTime.Now.ToString(),
                            mapOperations = MapOperationEnum.Receive
                        });
                    });
                    VirtualCCHelper.Request_Order_Update(currentOrderItem.SolutionId, currentOrderItem.SeriousObject(), (HTTPRequest req, HTTPResponse res) =>
                    {
                        try
                        {
                            if (res.IsSuccess == false)
                            {
                                throw new Exception("更新订单 失败");
                            }
                            Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res.Data));

                            if (add_result == null)
                            {
                                throw new Exception("更新订单 失败（数据为空）");
                            }

                            if (add_result.code != 0)
                            {
                                throw new Exception(add_result.message);
                            }
                        }
                        catch (Exception err)
                        {
                            Debug.LogError("Exception:" + err.ToString());
                            InfoSignal.Dispatch("保存异常:" + err.ToString());
                        }
                    }).Send();
                }
            }
            catch (Exception err)
            {
                Debug.LogError("updateSolutionDetails ErrorInfo=" + err.Message);
            }
        }

        #region 添加解决方案
        /// <summary>
        /// Caches the map thumbnail named by VirtualCCHelper.JsonFileName: when no local copy
        /// exists and the remote resized image exists, the image is fetched, encoded as PNG and
        /// written to the main-scene thumbnail folder. Both existence checks, the download and the
        /// write all happen inside this call.
        /// </summary>
        static void DownAndLoadNewImage()
        {
            if (VirtualCCHelper.JsonFileName != null)
            {
                if (VirtualCCHelper.JudgeFileExist_Local(VirtualCCHelper.MainSceneUseSuoLuoTuPath + VirtualCCHelper.JsonFileName + ".png") == false && VirtualCCHelper.JudgeFileExist(VirtualCCHelper.OssFactorFolderPath + WWW.EscapeURL(VirtualCCHelper.JsonFileName) + ".png?x-oss-process=image/resize,m_lfit,h_1920,w_300") == true)
                {
                    byte[] b_new =VirtualCCHelper.LoadImageByPath(VirtualCCHelper.OssFactorFolderPath + WWW.EscapeURL(VirtualCCHelper.JsonFileName) + ".png?x-oss-process=image/resize,m_lfit,h_1920,w_300").texture.EncodeToPNG();
                    File.WriteAllBytes(VirtualCCHelper.MainSceneUseSuoLuoTuPath + WWW.EscapeURL(VirtualCCHelper.JsonFileName) + ".png", b_new);//写入此路径
                }
            }
        }

        /// <summary>
        /// Sends the whole serialized currentOrderItem. A failed HTTP status, an empty body or a
        /// non-zero code is reported through InfoSignal; on success nothing else happens.
        /// </summary>
        void UpdateOrderItem()
        {
            VirtualCCHelper.Request_Order_Update(currentOrderItem.SolutionId, currentOrderItem.SeriousObject(), (HTTPRequest req, HTTPResponse res) =>
            {
                try
                {
                    if (res.IsSuccess == false)
                    {
                        throw new Exception("更新订单 失败");
                    }

                    Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res.Data));

                    if (add_result == null)
                    {
                        throw new Exception("更新订单 失败（数据为空）");
                    }

                    if (add_result.code != 0)
                    {
                        throw new Exception(add_result.message);
                    }
                }
                catch (Exception err)
                {
                    Debug.LogError("Exception:" + err.ToString());
                    InfoSignal.Dispatch("保存异常:" + err.ToString());
                }
            }).Send();
        }

        /// <summary>
        /// Stores the fetched friend list in VirtualCCHelper.FriendData and runs recall only when
        /// the reply parses with code 0. On any failure the error is logged and the loading overlay
        /// is hidden, and recall does not run.
        /// </summary>
        void OnRequestFriendList(Action recall,int currentIndex = 0)
        {
            VirtualCCHelper.Request_Friends_Get((HTTPRequest req, HTTPResponse res) =>
            {
                try
                {
                    if (res.IsSuccess == false)
                    {
                        throw new Exception("获取好友失败");
                    }

                    VirtualCCHelper.FriendData = JsonConvert.DeserializeObject<FriendInfoData>(System.Text.Encoding.UTF8.GetString(res.Data));
                    if (VirtualCCHelper.FriendData == null)
                    {
                        throw new Exception("好友数据为空");
                    }

                    if (VirtualCCHelper.FriendData.code != 0)
                    {
                        throw new Exception(VirtualCCHelper.FriendData.message);
                    }
 
                    recall(); 
                }
                catch (Exception err)
                {
                    Debug.LogError("Exception:" + err.ToString());
                    AsyncLoadingSingleton.GetInstance().HideLoading();
                }
            }).Send();
        }
        #endregion

        /// <summary>
        /// Deep-copies through a Newtonsoft JSON round trip: destination is replaced by a new
        /// object built from source's serialized members. Members JSON does not serialize are left
        /// at their defaults in the copy.
        /// </summary>
        public static void Copy<T>(T source, ref T destination) where T : class
        {
            string jsonString = JsonConvert.SerializeObject(source);
            destination = JsonConvert.DeserializeObject<T>(jsonString);
        }
        // support for cascade sending
        void SendOrderToFriends(List<FriendInfo> allfriend,List<Guid> guid)
        {
            Debug.Log("In SendOrderToFriends");
            // Nothing is sent unless at least one friend and one map are checked.
            if (allfriend.Count == 0 || guid.Count == 0)
            {
                return;
            }
            // make the copy suffice the args 
            OrderItem newOrderItem = new OrderItem();
            // The forwarded order is a copy, so removing maps and resetting isOpen leave
            // currentOrderItem untouched.
            Copy<OrderItem>(currentOrderItem, ref newOrderItem);
            newOrderItem.isOpen = false;

            // Keeps only the checked maps. After a removal, i is stepped back so the item that
            // moved into the slot is checked too. For [A, B, C] with only C checked: A is removed,
            // then B, and C stays at index 0.
            for (int i = 0; i < newOrderItem.MapsList.Count; i++)
            {
                if (!guid.Contains(newOrderItem.MapsList[i]))
                {
                    newOrderItem.MapsList.Remove(newOrderItem.MapsList[i]);
                    i--;
                }
            }

            int count = newOrderItem.MapsList.Count;
            //send to all selected friend  
            for (int j = 0; j < allfriend.Count; j++)
            {
                //1. send to the base platform
                VirtualCCHelper.Request_FriendOrder_Add(newOrderItem.SeriousObject(), allfriend[j].id.ToString(), (HTTPRequest req, HTTPResponse res) =>
                {
                    try
                    {
                        if (res.IsSuccess == false)
                        {
                            throw new Exception("转发订单失败");
                        }

                        FriendOrderInfoData friendOrderItem = JsonConvert.DeserializeObject<FriendOrderInfoData>(System.Text.Encoding.UTF8.GetString(res.Data));

                        if (friendOrderItem == null)
                        {
                            throw new Exception("转发订单失败（数据为空）");
                        }

                        if (friendOrderItem.code != 0)
                        {
                            throw new Exception(friendOrderItem.message);
                        }
                        //2.   add new orderList data  to friend
                        newOrderItem.SolutionId = friendOrderItem.data.id;
                        newOrderItem.isOpen = false;
                        newOrderItem.senderId = VirtualCCHelper.CurrentAgencyId;
                        newOrderItem.username = VirtualCCHelper.UserName;
                        foreach (var mapOpe in newOrderItem.OrderStatusList) {
                            mapOpe.mapOperations.Add(new OrderStatusInfoItem
                            {
                                operationTime = DateTime.Now.ToString(),
                                mapOperations = MapOperationEnum.Send
                            });
                        }
                        VirtualCCHelper.Request_Order_Update(friendOrderItem.data.id, newOrderItem.SeriousObject(), (HTTPRequest req_1, HTTPResponse res_1) =>
                        {
                            try
                            {
                                if (res_1.IsSuccess == false)
                                {
                                    throw new Exception("更新订单 失败");
                                }

                                Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res_1.Data));

                                if (add_result == null)
                                {
                                    throw new Exception("更新订单 失败（数据为空）");
                                }

                                if (add_result.code != 0)
                                {
                                    throw new Exception(add_result.message);
                                }
                            }
                            catch (Exception err)
                            {
                                Debug.LogError("Exception:" + err.ToString());
                                InfoSignal.Dispatch("保存异常:" + err.ToString());
                            }
                        }).Send();
                        //3. update local data
                        foreach (var mapOpe in currentOrderItem.OrderStatusList)
                        {
                            mapOpe.mapOperations.Add(new OrderStatusInfoItem
                            {
                                operationTime = DateTime.Now.ToString(),
                                mapOperations = MapOperationEnum.IsSend
                            });
                        }

                        VirtualCCHelper.Request_Order_Update(currentOrderItem.SolutionId, currentOrderItem.SeriousObject(), (HTTPRequest req_1, HTTPResponse res_1) =>
                        {
                            try
                            {
                                if (res_1.IsSuccess == false)
                                {
                                    throw new Exception("更新订单 失败");
                                }

                                Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res_1.Data));

                                if (add_result == null)
                                {
                                    throw new Exception("更新订单 失败（数据为空）");
                                }

                                if (add_result.code != 0)
                                {
                                    throw new Exception(add_result.message);
                                }
                            }
                            catch (Exception err)
                            {
                                Debug.LogError("Exception:" + err.ToString());
                                InfoSignal.Dispatch("保存异常:" + err.ToString());
                            }
                        }).Send();
                        // The confirm dialog is created for each friend once the platform has taken
                        // the order. Confirming it reloads Scene_Home.
                        GameObject identifyObj = UnityEngine.Object.Instantiate(identifyPrefab) as GameObject;
                        identifyObj.SetActive(true);
                        IdentifyConfirmManager identifyConfirmComponent = identifyObj.GetComponent<IdentifyConfirmManager>();
                        if (identifyConfirmComponent != null)
                        {
                            identifyConfirmComponent.UpdateLabel("转发订单成功");
                            identifyConfirmComponent.OnIdentifyConfirm += delegate (bool value) {

                                if (value)
                                {
                                    AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
                                }

                            };
                        }
                    }
                    catch (Exception err)
                    {
                        Debug.LogError("Exception:" + err.ToString());
                        InfoSignal.Dispatch(err.Message);
                    }
                }).Send();

            }
        }

        /// <summary>
        /// Adds one toggle row per friend, each placed first so the list shows in reverse order. A
        /// toggle adds or removes that friend's FriendInfo in allFriend, looked up by id.
        /// </summary>
        void CreatFriendItems(FriendInfoData friendInfoData, List<FriendInfo> allFriend) {
            for (int i = 0, dataCount = friendInfoData.data.Count; i < dataCount; i++)
            {
                GameObject friendItem = UnityEngine.Object.Instantiate(friendItemPrefab) as GameObject;
                friendItem.transform.SetParent(friendGroup.transform);
                friendItem.transform.SetAsFirstSibling();
                friendItem.transform.localScale = Vector3.one;
                Toggle toggle = friendItem.transform.Find("IsSelected").gameObject.GetComponent<Toggle>();
                Text text = (friendItem.transform.Find("CustomerName").gameObject.GetComponent<Text>());
                int account_id = friendInfoData.data[i].id;
                string customerName = friendInfoData.data[i].name;
                text.text = customerName;
                toggle.OnValueChangedAsObservable().Subscribe(_ =>
                {
             
                    int oldCount = allFriend.Count;
                    //select,add to the list
                    if (toggle.isOn == true)
                    {
                        FriendInfo res_f = friendInfoData.data.FirstOrDefault(w => w.id == account_id);
                        if (res_f != null)
                        {
                            allFriend.Add(res_f);
                        }
                    }
                    //de-select,remove from the list
                    if (toggle.isOn == false)
                    {
                        FriendInfo res_f = friendInfoData.data.FirstOrDefault(w => w.id == account_id);
                        if (res_f != null)
                        {
                            allFriend.Remove(res_f);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Restores the send button's plain label, disables it and returns 0 for the caller to
        /// store as its new count.
        /// </summary>
        int InitSendOrderButton(GameObject sendOrderButton)
        {
            int currentCount = 0;
            sendOrderButton.GetComponentInChildren<Text>().text = "订单发送";
            sendOrderButton.GetComponent<Button>().interactable = false;
            return currentCount;
        }

        /// <summary>
        /// Posts one map's data to the CC server, retrying on any failure; count holds the attempts
        /// made so far. Each attempt first adds a Synchronization operation for the map and pushes
        /// the order, whose reply is only logged. A success reply with code 0 adds the map to
        /// SendMapsList (only once) and calls recall(true).
        /// </summary>
        void Call_SaveToCC(Guid mapGuid,GameObject mapItemObj,CustomerOrderMapper mapper, GameObject targetSendBtn ,Action<bool> recall, int count =0)
        {
            // After five failed attempts (counts 0 to 4), the row's send button is re-enabled, its
            // label restored, and recall(false) is called.
            if (count >= 5)
            {
                targetSendBtn.GetComponent<Button>().interactable = true;
                targetSendBtn.GetComponentInChildren<Text>().text = "发送窗型";
                recall(false);
                return;
            }

            currentOrderItem.OrderStatusList.ForEach(f =>
            {
                if(f.guid == mapGuid)
                {
                    f.mapOperations.Add(new OrderStatusInfoItem
                    {
                        operationTime = DateTime.Now.ToString(),
                        mapOperations = MapOperationEnum.Synchronization
                    });
                }
            });
            VirtualCCHelper.Request_Order_Update(currentOrderItem.SolutionId, currentOrderItem.SeriousObject(), (HTTPRequest req, HTTPResponse res) =>
            {
                try
                {
                    if (res.IsSuccess == false)
                    {
                        throw new Exception("更新订单 失败");
                    }

                    Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res.Data));

                    if (add_result == null)
                    {
                        throw new Exception("更新订单 失败（数据为空）");
                    }

                    if (add_result.code != 0)
                    {
                        throw new Exception(add_result.message);
                    }
                }
                catch (Exception err)
                {
                    Debug.LogError("Exception:" + err.ToString());
                    InfoSignal.Dispatch("保存异常:" + err.ToString());
                }
            }).Send();
            VirtualCCHelper.Request_PostOrderToCCDesignVersion(mapper, (HTTPRequest reqCC, HTTPResponse resCC) =>
             {
                 try
                 {
                     if (resCC.IsSuccess == false)
                     {
                         throw new Exception("网络异常：发送到CC服务端出错");
                     }

                     Json_Php_Base result = JsonConvert.DeserializeObject<Json_Php_Base>(resCC.DataAsText);
                     if (result.code != 0)
                     {
                         throw new Exception("发送失败：" + result.message);
                     }

                     if (!currentOrderItem.SendMapsList.Contains(mapGuid))
                     {
                         currentOrderItem.SendMapsList.Add(mapGuid);
                     }

                     recall(true);
                 }
                 catch (Exception)
                 {
                     // A failed HTTP status, a non-zero code or an unparsable reply all start the
                     // next attempt straight away from inside this callback, with no delay.
                     count++;
                     Call_SaveToCC(mapGuid,mapItemObj, mapper, targetSendBtn, recall, count);
                 }

             }).Send();
        }

        /// <summary>
        /// Saves the order to the backend after the CC post; by then SendMapsList already holds the
        /// map, so the saved order records it as sent. It retries in the same way as Call_SaveToCC,
        /// using index as the attempt count, and gives up with recall(false) at five.
        /// </summary>
        void Call_SaveToPhp(GameObject mapItemObj, GameObject targetSendBtn, Action<bool> recall ,int index =0)
        {
            if (index >= 5)
            {
                targetSendBtn.GetComponent<Button>().interactable = true;
                targetSendBtn.GetComponentInChildren<Text>().text = "发送窗型";
                recall(false);
                return;
            }

            VirtualCCHelper.Request_Order_Update(currentOrderItem.SolutionId, currentOrderItem.SeriousObject(), (HTTPRequest req, HTTPResponse res) =>
            {
                try
                {
                    if (res.IsSuccess == false)
                    {
                        throw new Exception("更新订单 失败");
                    }

                    Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res.Data));

                    if (add_result == null)
                    {
                        throw new Exception("更新订单 失败（数据为空）");
                    }

                    if (add_result.code != 0)
                    {
                        throw new Exception(add_result.message);
                    }
                    recall(true);
                }
                catch (Exception err)
                {
                    Debug.LogError("Exception:" + err.ToString());
                    Call_SaveToPhp(mapItemObj, targetSendBtn, recall, index + 1);
                }
            }).Send();
        }

        /// <summary>
        /// Entry point for showing the list. It does nothing while Solutions is null. Tourists get
        /// the sample panel instead of their orders.
        /// </summary>
        internal void DoLoadSolutionUI()
        {
            if (VirtualCCHelper.Solutions == null)
            {
                return;
            }

            gameObjectSingletonMgr.DestroyObject(solutionContentObj);
            if (Scene_Login.isTourist)
            {
                UpdateTouristUI();
            }
            else
            {
                updateSolutionUI();
            }
        }

        /// <summary>
        /// Opens the add-order panel with empty fields and redraws the list behind it.
        /// </summary>
        internal void DoFastLoadSolutionUI()
        {
            addSolution();
            gameObjectSingletonMgr.DestroyObject(solutionContentObj);
            updateSolutionUI();
        }

        /// <summary>
        /// Records the draw mode in VirtualCCHelper, then loads Scene_Draw additively. When it has
        /// loaded, the previously active scene is deactivated and Scene_Draw is made active; the
        /// callbacks set in Init undo this.
        /// </summary>
        void LoadAddScene(DrawLoadType drawLoadType)
        {
            VirtualCCHelper.SceneDraw_LoadType = drawLoadType;
            string renderRoomName = "Scene_Draw";
            AsyncSceneSingleton.GetInstance().LoadAddScene(renderRoomName, () =>
            {
                UnityEngine.SceneManagement.SceneManager.GetActiveScene().SetActivity(false);
                Scene scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(renderRoomName);
                UnityEngine.SceneManagement.SceneManager.SetActiveScene(scene);

            });
        }


        /// <summary>
        /// A fresh CustomerInfo with a new guid is made each time, so a saved order never shares
        /// its customer object with the next one. The factory label is not cleared.
        /// </summary>
        void addSolution()
        {
            addSolutionPanel.gameObject.SetActive(true);
            customer = new CustomerInfo
            {
                guid = Guid.NewGuid()
            };

            solutionAddress.text = string.Empty;
            solutionUserName.text = string.Empty;
            solutionUserPhone.text = string.Empty;
            solutionMeasureTime.text = string.Empty;
            solutionOther.text = string.Empty;
            solutionInstallTime.text = string.Empty;
        }

        /// <summary>
        /// Adds maps to currentOrderItem in one of two ways. Create opens Scene_Draw on a new
        /// drawing: JsonFileName is null, and the order id goes into CurrentSolutionID. Import
        /// opens the import panel, whose callback copies each chosen map into this order.
        /// </summary>
        void addMap()
        {
            if (solutionMapCreateMethods == SolutionMapCreateMethods.Create)
            {
                VirtualCCHelper.DrawType = 0;
                VirtualCCHelper.CurrentSolutionID = currentOrderItem.SolutionId;
                VirtualCCHelper.JsonFileName = null;
                LoadAddScene(DrawLoadType.CreateOrder);
            }
            else if (solutionMapCreateMethods == SolutionMapCreateMethods.Import)
            {
                GameObject importObj = UnityEngine.Object.Instantiate(importPrefab) as GameObject;
                // The import panel is placed under this view's parent and sized to the whole
                // screen.
                importObj.transform.SetParent(gameObject.transform.parent);
                importObj.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
                CCHomeImport importComponent = importObj.GetComponent<CCHomeImport>();
                importComponent.OnCallBack += delegate (List<Guid> guidList) {
                    if (guidList == null)
                    {
                        return;
                    }
                    if (guidList.Count <= 0)
                    {
                        return;
                    }
                    // Each chosen map is copied under a new guid and added to MapsList and
                    // MapsRoomList with the room picked last. Each imported map sends its own
                    // order update.
                    guidList.ForEach(item => {
                        var mapData = MapOp.CopyMap(item);
                        Debug.Log("拷贝图库数据   原始Guid:" + item + "     新Guid:" + mapData.Guid);
                        currentOrderItem.MapsList.Add(mapData.Guid);
                        currentOrderItem.MapsRoomList.Add(new RoomMapInfo { guid = mapData.Guid, roomName = VirtualCCHelper.FileRoomName });
                        string fileName = VirtualCCHelper.GetGuidString(mapData.Guid);

                        #region 图片拷贝到订单下
                        // The model, the L.png thumbnail and the zip are uploaded on background
                        // threads. The thumbnail is stored under the key <guid>.png, the same file
                        // name that the list and details thumbnails request.
                        var asyncList_0 = Observable.Start(() => {
                            return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + fileName + ".fbx",
                                                    string.Format("{0}/{1}.fbx", VirtualCCHelper.OssFactorFolderKey, fileName));
                        });

                        var asyncList_1 = Observable.Start(() => {
                            return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + fileName + "L.png",
                                                    string.Format("{0}/{1}.png", VirtualCCHelper.OssFactorFolderKey, fileName));
                        });

                        var asyncList_2 = Observable.Start(() => {

                            return ossApi.UploadFile(VirtualCCHelper.MapsFolderPath + fileName + ".zip",
                                                    string.Format("{0}/{1}.zip", VirtualCCHelper.OssFactorFolderKey, fileName));
                        });

                        // Only after all three uploads finish does the order update run, back on
                        // the main thread. On success, the data is synced and the panel rebuilt.
                        Observable.WhenAll(asyncList_0, asyncList_1, asyncList_2).ObserveOnMainThread().Subscribe((_) =>
                        {
                            VirtualCCHelper.Request_Order_Update(currentOrderItem.SolutionId, currentOrderItem.SeriousObject(), (HTTPRequest req, HTTPResponse res) =>
                            {
                                try
                                {
                                    if (res.IsSuccess == false)
                                    {
                                        throw new Exception("更新订单 失败");
                                    }

                                    Order_Add add_result = JsonConvert.DeserializeObject<Order_Add>(System.Text.Encoding.UTF8.GetString(res.Data));

                                    if (add_result == null)
                                    {
                                        throw new Exception("更新订单 失败（数据为空）");
                                    }

                                    if (add_result.code != 0)
                                    {
                                        throw new Exception(add_result.message);
                                    }

                                    Debug.Log("拷贝图库成功 Guid:" + fileName );
                                    VirtualCCHelper.Solutions.SyncData();
                                    updateSolutionDetails();

                                }
                                catch (Exception err)
                                {
                                    Debug.LogError("Exception:" + err.ToString());
                                    InfoSignal.Dispatch("保存异常:" + err.ToString());
                                }
                            }).Send();
                        });
                        #endregion
                    });
                };
                // Called after the callback is attached, so the callback is already in place when
                // it runs.
                importComponent.Refrence();
            }
        }

        /// <summary>
        /// Sets a map row's status markers and toggle. UnConfirm and UnSend give the same state;
        /// Send shows the sent marker and locks the toggle. Each case sets isOn to false, which
        /// fires the row's toggle handler whenever the toggle was on.
        /// </summary>
        void updateItemStatus(GameObject mapItemObj, SolutionMapStatus solutionMapStatus)
        {
   
            switch (solutionMapStatus)
            {
                case SolutionMapStatus.UnConfirm:
                    mapItemObj.transform.Find("Center/MapPicture/StatusButton_UnSend").gameObject.SetActive(true);
                    mapItemObj.transform.Find("Center/MapPicture/StatusButton_Send").gameObject.SetActive(false);
                    mapItemObj.transform.Find("Top/IsSelected").GetComponent<Toggle>().interactable = true;
                    mapItemObj.transform.Find("Top/IsSelected").GetComponent<Toggle>().isOn = false;
                    break;
                case SolutionMapStatus.UnSend:
                    mapItemObj.transform.Find("Center/MapPicture/StatusButton_UnSend").gameObject.SetActive(true);
                    mapItemObj.transform.Find("Center/MapPicture/StatusButton_Send").gameObject.SetActive(false);
                    mapItemObj.transform.Find("Top/IsSelected").GetComponent<Toggle>().interactable = true;
                    mapItemObj.transform.Find("Top/IsSelected").GetComponent<Toggle>().isOn = false;
                    break;
                case SolutionMapStatus.Send:
                    mapItemObj.transform.Find("Center/MapPicture/StatusButton_UnSend").gameObject.SetActive(false);
                    mapItemObj.transform.Find("Center/MapPicture/StatusButton_Send").gameObject.SetActive(true);
                    mapItemObj.transform.Find("Top/IsSelected").GetComponent<Toggle>().interactable = false;
                    mapItemObj.transform.Find("Top/IsSelected").GetComponent<Toggle>().isOn = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Collects the file list for _path + _fileName through VirtualCCHelper.LoadFileList and
        /// zips those files into _path + _fileName + ".zip".
        /// </summary>
        private void ZipCCData(string _path, string _fileName)
        {
            List<string> fileList = new List<string>();
            VirtualCCHelper.LoadFileList(ref fileList, _path + _fileName);
            ZipUtility.Zip(fileList.ToArray(), _path + _fileName + ".zip");
        }

        /// <summary>
        /// On Android, when the package is not installed, a download page opens instead. On iOS a
        /// page opens and the method returns, so OpenForChild runs here only on desktop, on Android
        /// with the package installed, and on other platforms.
        /// </summary>
        void OpenSunhouse()
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {

            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                string pkgName = "com.thinker.sunhouse";

                if (!CheckAPKInstall(pkgName))
                {
                    Application.OpenURL("https://www.pgyer.com/bBv6");
                    return;
                }

            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL("https://www.pgyer.com/X9h6");
                return;
            }

            OpenForChild();
        }

        /// <summary>
        /// Launches the companion app by platform: on Android through the package's launch intent,
        /// on iOS through a custom URL scheme. Desktop and other platforms do nothing.
        /// </summary>
        void OpenForChild()
        {
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {

            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                string pkgName = "com.thinker.sunhouse";
                OpenPackage(pkgName);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                //启动 森之子
                Application.OpenURL("sunhouse://");
            }
            else
            {

            }
        }

        /// <summary>
        /// Walks the installed-package list from the Android PackageManager through JNI. It returns
        /// true at the first packageName equal to pkgName and false when none matches.
        /// </summary>
        bool CheckAPKInstall(string pkgName)
        {
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject curActivity = up.GetStatic<AndroidJavaObject>("currentActivity");

            AndroidJavaObject pm = curActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
            int count = packages.Call<int>("size");
            for (int i = 0; i < count; i++)
            {
                AndroidJavaObject packageInfo = packages.Call<AndroidJavaObject>("get", i);
                string pName = packageInfo.Get<string>("packageName");
                if (pName.CompareTo(pkgName) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The using blocks release the JNI references on exit. getLaunchIntentForPackage returns
        /// null when the package has no launch activity; using accepts null, so in that case
        /// nothing starts.
        /// </summary>
        void OpenPackage(string pkgName)
        {
            using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject curActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject pm = curActivity.Call<AndroidJavaObject>("getPackageManager"))
            using (AndroidJavaObject intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", pkgName))
            {
                if (intent != null)
                {
                    curActivity.Call("startActivity", intent); // 开启应用
                }
            }
        }


    }
}
