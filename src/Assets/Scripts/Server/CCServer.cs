/*
 * Syncs factory data from the remote service and manages orders (solutions). For each factory it
 * fetches products, design maps, strips and colour profiles, then downloads the files those lists
 * point to. It also creates, loads, confirms and deletes orders. Shared data lives in the static
 * VirtualCCHelper: FactoryInfoList drives the factory syncs, Solutions.OrderItems mirrors the
 * remote orders, and the SyncServerLoading...Value fields carry 0–100 progress for each sync.
 * Remote calls finish in BestHTTP callbacks, and each factory sync sends one request per factory
 * at once and counts answers in instance fields. Only after the last factory answers does a sync
 * merge the lists and queue file downloads on AsyncDownMgrSingleton.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.api;
using System.Linq;
using Newtonsoft.Json;
using System.Text;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using BestHTTP;
using ICSharpCode.SharpZipLib.Zip;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Server
{
    /// <summary>
    /// Keeps no order or factory data itself, since those live in VirtualCCHelper. Its own fields
    /// are answer counters and retry budgets for the factory syncs, and each one is shared by all
    /// factories within one sync run.
    /// </summary>
    public class CCServer : ICCServer
    {
        /// <summary>
        /// Injected root view. LoadColor takes a MonoBehaviour from it to run the LoadColorCache
        /// coroutines, because StartCoroutine has to be called on a MonoBehaviour.
        /// </summary>
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        /// <summary>
        /// Dispatched with true by RequestFactoryData once the factory syncs have sent their
        /// requests.
        /// </summary>
        [Inject]
        public MS_Home_ResponseRemoteData ms_Home_ResponseRemoteData { get; set; }

        /// <summary>
        /// Receives user-facing error text: server messages and the fixed strings thrown or
        /// dispatched in the callbacks below.
        /// </summary>
        [Inject]
        public MS_Home_Info ms_Home_Info { get; set; }

        /*同步褶皱型材色卡方法不可调用2次*/
        public void RequestFactoryData()
        {
            // These four calls only send requests; each sync finishes later in its own callbacks,
            // in any order, and reports through its own progress field in VirtualCCHelper. The
            // signal below does not wait for any of them, so readiness has to be judged from the
            // progress values.
            SyncProducts();
            SyncMaps();
            SyncGTDatas();
            SyncColorProfileDatas();
            ms_Home_ResponseRemoteData.Dispatch(true);
        }

        /// <summary>
        /// Passes index straight to LoadRemoteSolutions. There it decides whether a reload happens
        /// (below 1 with orders already loaded, it returns false) and which page of six orders gets
        /// its maps downloaded.
        /// </summary>
        public void RequestSolutionData(Action<bool> result, int index)
        {
            LoadRemoteSolutions(value =>
            {
                result(value);
            }, index);
        }

        /// <summary>
        /// Takes two round trips: the order is first added to get a server id, then updated so the
        /// stored detail carries that id as SolutionId. Only after both succeed is it put in the
        /// local list. If Solutions has not been loaded, this logs and returns without calling
        /// result.
        /// </summary>
        public void AddSolution(AddSolutionData solutionData, Action<bool> result)
        {
            if (VirtualCCHelper.Solutions == null)
            {
                UnityEngine.Debug.LogError("新增解决方案失败，当前Solutions 为空");
                return;
            }
            // SolutionId starts as the local count, for example 4 when four orders are loaded, and
            // is replaced by the server id before the item enters the list. The new order gets
            // empty rather than null collections.
            OrderItem localOrder = new OrderItem
            {
                SolutionId = VirtualCCHelper.Solutions.OrderItems.Count,
                SolutionName = solutionData.solutionName,
                SolutionStaus = SolutionStaus.UnConfirm,
                CreateSolutionTime = VirtualCCHelper.GetTimeNow(),
                CustomerInfo = solutionData.customerInfo,
                DesignDataList = new List<DesignData>(),
                Note = solutionData.otherInfo,
                domainID = solutionData.domianID,
                Enable = true,
                MapsList = new List<Guid>(),
                ConfirmMapsList = new List<Guid>(),
                SendMapsList = new List<Guid>(),
                MapsRoomList = new List<RoomMapInfo>(),
                OrderStatusList = new List<OrderStatusInfo>(),
            };
            Debug.Log("start orderItem.SolutionId =" + localOrder.SolutionId);

            // Each catch below, and the final insert, is paired with a HideLoading for this
            // ShowLoading.
            AsyncLoadingSingleton.GetInstance().ShowLoading("加载中...");
            // Errors are raised as exceptions so they end in a catch that hides the loading
            // overlay, reports the message and returns false.
            VirtualCCHelper.Request_Order_Add(localOrder.SeriousObject(), new OnRequestFinishedDelegate((req, res) => 
            {
                try
                {
                    if (!res.IsSuccess)
                    {
                        throw new Exception("添加订单 失败");
                    }
                    // The response bytes are decoded as UTF-8 before parsing. A null result, as
                    // from an empty body, and a non-zero code are both turned into exceptions.
                    Order_Add order_Add = JsonConvert.DeserializeObject<Order_Add>(Encoding.UTF8.GetString(res.Data));
                    if (order_Add == null)
                    {
                        throw new Exception("添加订单 失败（数据为空）");
                    }
                    if (order_Add.code != 0)
                    {
                        throw new Exception(order_Add.message);
                    }
                    // The server id replaces the placeholder before the object is serialised
                    // again, so the detail sent by the update matches the record it is saved
                    // under.
                    localOrder.SolutionId = order_Add.data.id;
                    Debug.Log("orderItem.SolutionId =" + localOrder.SolutionId);
                    // The update is sent from inside the add callback, so it only runs after the
                    // add has succeeded with code 0.
                    VirtualCCHelper.Request_Order_Update(order_Add.data.id, localOrder.SeriousObject(), new OnRequestFinishedDelegate((upreq, upres) =>
                    {
                        try
                        {
                            if (!upres.IsSuccess)
                            {
                                throw new Exception("更新订单 失败");
                            }
                            Order_Add order_Add2 = JsonConvert.DeserializeObject<Order_Add>(Encoding.UTF8.GetString(upres.Data));
                            if (order_Add2 == null)
                            {
                                throw new Exception("更新订单 失败（数据为空）");
                            }
                            if (order_Add2.code != 0)
                            {
                                throw new Exception(order_Add2.message);
                            }
                        
                            // Inserted at the front, and only here, so a failed add or update
                            // leaves the local list unchanged.
                            VirtualCCHelper.Solutions.OrderItems.Insert(0, localOrder);
                            AsyncLoadingSingleton.GetInstance().HideLoading();
                            result(true);
                        }
                        catch (System.Exception ex)
                        {
                            UnityEngine.Debug.LogError("Exception:" + ex);
                            AsyncLoadingSingleton.GetInstance().HideLoading();
                            ms_Home_Info.Dispatch(ex.Message);
                            result(false);
                        }
                    })).Send();
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogError("Exception:" + e);
                    AsyncLoadingSingleton.GetInstance().HideLoading();
                    ms_Home_Info.Dispatch(e.Message);
                    result(false);
                }
            })).Send();
        }

        /// <summary>
        /// An id that is not in the list is ignored without logging. Only SolutionStaus on the
        /// local item is changed here, and then SyncSolution is called.
        /// </summary>
        public void ConfirmSolution(int solutionID)
        {
            Debug.Log("Server ConfirmSolution  id:" + solutionID);
            OrderItem orderItem = VirtualCCHelper.Solutions.OrderItems.Find(item => item.SolutionId == solutionID);
            if (orderItem == null)
            {
                return;
            }
            orderItem.SolutionStaus = SolutionStaus.Confirm;
            SyncSolution();
        }

        /// <summary>
        /// Every id is logged, but a delete is sent for the first id only: for [7, 9], only order 7
        /// is removed. An empty list gives FirstOrDefault's 0, so id 0 is sent.
        /// </summary>
        public void DelSolutions(List<int> solutionList, Action action)
        {
            solutionList.ForEach(item =>
            {
                Debug.Log("solution id=" + item);
            });
            int solutionID = solutionList.FirstOrDefault();
            VirtualCCHelper.Request_Order_Del(solutionID, new OnRequestFinishedDelegate((req, res) =>
            {
                try
                {
                    if (!res.IsSuccess)
                    {
                        throw new Exception("删除订单 失败");
                    }
                    Order_Del order_Del = JsonConvert.DeserializeObject<Order_Del>(Encoding.UTF8.GetString(res.Data));
                    if (order_Del == null)
                    {
                        throw new Exception("删除订单 失败（数据为空）");
                    }
                    if (order_Del.code != 0)
                    {
                        throw new Exception(order_Del.message);
                    }
                    // The index is looked up after the reply, not before, so it reflects any
                    // change to the list while the request was pending. A missing id just skips
                    // the removal.
                    int index = VirtualCCHelper.Solutions.OrderItems.FindIndex(item => item.SolutionId == solutionID);
                    if (index >= 0)
                    {
                        VirtualCCHelper.Solutions.OrderItems.RemoveAt(index);
                    }
                    // action runs only on success. On failure the message goes to ms_Home_Info and
                    // action is not called.
                    action();
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogError("Exception:" + e);
                    AsyncLoadingSingleton.GetInstance().HideLoading();
                    ms_Home_Info.Dispatch(e.Message);
                }
            })).Send();
        }

        /// <summary>
        /// Removes every guid in maps from the order's MapsList and leaves ConfirmMapsList and
        /// SendMapsList as they are. Unknown order ids are ignored.
        /// </summary>
        public void DelSolutionMaps(int solutionID, List<Guid> maps)
        {
            OrderItem orderItem = VirtualCCHelper.Solutions.OrderItems.Find(item => item.SolutionId == solutionID);
            if (orderItem == null)
            {
                return;
            }
            orderItem.MapsList.RemoveAll(item => maps.Contains(item));
            SyncSolution();
        }

        //同步主数据库产品
        #region similar:SyncProducts
        private int maxrequestProductsTime = 5;
        /// <summary>
        /// Answer counter and total for one products sync. requestProductsTime is a single retry
        /// budget for all factories together: five failed attempts in total, not five per factory,
        /// end the retries.
        /// </summary>
        private int currentProductsCount = 0;
        private int totalProductsCount = 0;
        private int requestProductsTime = 0;
        /// <summary>
        /// Resets the counters, then sends one request per factory without waiting, so answers can
        /// arrive in any order. With no factories, progress is set to 100 at once and
        /// UpdateFactoryData is not called.
        /// </summary>
        void SyncProducts()
        {
            Debug.Log("产品数据：请求同步");
            this.currentProductsCount = 0;
            this.totalProductsCount = VirtualCCHelper.FactoryInfoList.Count;
            VirtualCCHelper.SyncServerLoadingProductsValue = 0;
            this.requestProductsTime = 0;
            if (this.totalProductsCount == 0)
            {
                VirtualCCHelper.SyncServerLoadingProductsValue = 100;
                Debug.Log("产品数据：请求同步结束,无经销商信息");
            }
            else
            {
                VirtualCCHelper.FactoryInfoList.ForEach(item =>
                {
                    Call_Products(item);
                });
            }
        }

        /// <summary>
        /// Each success stores the factory's ProductInfoData and counts one answer. The answer that
        /// brings the count up to the total sets progress to 100 and calls UpdateFactoryData.
        /// Failures resend the same factory's request until the shared budget is used up.
        /// </summary>
        private void Call_Products(FactoryInfo item)
        {
            VirtualCCHelper.Request_GetProducts(item.RegisterAgencyData, new BestHTTP.OnRequestFinishedDelegate((reqFromCCDB, resFromCCDB) =>
            {
                try
                {
                    if (resFromCCDB.IsSuccess)
                    {
                        // A plain "error" body is reported to ms_Home_Info but is neither counted
                        // nor retried, so this run's count does not reach the total.
                        if (resFromCCDB.DataAsText == "error")
                        {
                            ms_Home_Info.Dispatch("服务端(cc) 请求同步厂家产品 返回 error");
                            return;
                        }
                        // Products are parsed with Unity's JsonUtility, unlike the other lists
                        // here, which use Newtonsoft. JsonUtility only fills serialisable fields,
                        // not properties.
                        ProductInfoData productData = JsonUtility.FromJson<ProductInfoData>(resFromCCDB.DataAsText);
                        if (productData == null)
                        {
                            ms_Home_Info.Dispatch("服务端(cc) 获取厂家产品数据异常");
                            return;
                        }
                        Debug.Log("产品数据：同步成功  空间=" + item.RegisterAgencyData.company);
                        item.ProductInfoData = productData;
                        this.currentProductsCount++;
                        // For example, with 3 factories the second answer gives (int)(100f * 2 /
                        // 3) = 66.
                        VirtualCCHelper.SyncServerLoadingProductsValue = (int)(100f * currentProductsCount / totalProductsCount);
                        if (this.currentProductsCount >= this.totalProductsCount)
                        {
                            VirtualCCHelper.SyncServerLoadingProductsValue = 100;
                            Debug.Log("产品数据：请求同步结束");
                            VirtualCCHelper.UpdateFactoryData();
                        }
                    }
                    else
                    {
                        /*远端数据请求错误*/
                        string log = "服务端(cc) 请求同步厂家产品系列无响应 空间=" + item.RegisterAgencyData.company + "  Request=" + reqFromCCDB.Uri;
                        // Responses that are not successful and exceptions below both use up the
                        // retry budget.
                        this.requestProductsTime++;
                        // Once the budget is spent, the failure is only logged and this factory is
                        // not counted, so this sync's progress stays below 100.
                        if (this.requestProductsTime >= this.maxrequestProductsTime)
                        {
                            Debug.LogError(log);
                        }
                        else
                        {
                            Call_Products(item);
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Parse errors and other exceptions in the success branch land here and retry
                    // quietly from the same shared budget.
                    Debug.Log("Exception:" + exp);
                    this.requestProductsTime++;
                    if (this.requestProductsTime < this.maxrequestProductsTime)
                    {
                        Call_Products(item);
                    }
                }
            })).Send();
        }
        #endregion

        //同步主数据库图库
        #region similar:SyncMaps
        private int maxrequestMapsTime = 5;
        /// <summary>
        /// currentIndex counts answered factories for the design sync, whether their list was null,
        /// empty or filled. Retries share requestMapsTime as one budget of five across all
        /// factories.
        /// </summary>
        private int currentIndex;
        private int requestMapsTime = 0;
        /*同步图库*/
        void SyncMaps()
        {
            // Follows the same pattern as SyncProducts: reset, then one request per factory sent
            // without waiting. The download step is started by whichever answer comes last.
            Debug.Log("图库数据：请求同步");
            VirtualCCHelper.SyncServerLoadingMapsValue = 0;
            this.currentIndex = 0;
            this.requestMapsTime = 0;
            if (VirtualCCHelper.FactoryInfoList.Count == 0)
            {
                VirtualCCHelper.SyncServerLoadingMapsValue = 100;
                Debug.Log("图库数据：请求同步 无经销商信息");
            }
            else
            {
                VirtualCCHelper.FactoryInfoList.ForEach(item =>
                {
                    Call_Maps(item);
                });
            }
        }

        /// <summary>
        /// A null list is reported but still counted, and it leaves the factory's previous
        /// RemoteMapsListData in place. An empty list replaces it, so that factory adds no
        /// downloads.
        /// </summary>
        void Call_Maps(FactoryInfo item)
        {
            VirtualCCHelper.Request_GetCCDesignMobile(item.RegisterAgencyData, new BestHTTP.OnRequestFinishedDelegate((reqFromCCDB, resFromCCDB) =>
            {
                try
                {
                    if (resFromCCDB.IsSuccess)
                    {
                        List<cc_design_mobile> ccDesignLst = JsonConvert.DeserializeObject<List<cc_design_mobile>>(resFromCCDB.DataAsText);
                        if (ccDesignLst == null)
                        {
                            ms_Home_Info.Dispatch("服务端(cc) 获取厂家数据异常");
                        }
                        else if (ccDesignLst.Count <= 0)
                        {
                            Debug.Log("服务端(cc) 厂家数据为空");
                            item.RemoteMapsListData = ccDesignLst;
                        }
                        else
                        {
                            item.RemoteMapsListData = ccDesignLst;
                        }
                        this.currentIndex++;
                        // The comparison is against the live FactoryInfoList count, not a total
                        // saved when the sync started.
                        if (this.currentIndex >= VirtualCCHelper.FactoryInfoList.Count)
                        {
                            Debug.Log("图库数据:请求同步结束");
                            // The current factory's data are made current at the end of each of its
                            // lists (products, designs, strips), whichever answers last.
                            VirtualCCHelper.UpdateFactoryData();
                            // Merges the design lists of all factories into one download batch.
                            // This includes lists kept from an earlier sync for factories whose
                            // reply this time was null.
                            List<cc_design_mobile> downMapsList = new List<cc_design_mobile>();
                            VirtualCCHelper.FactoryInfoList.ForEach(element =>
                            {
                                if (element.RemoteMapsListData != null)
                                {
                                    element.RemoteMapsListData.ForEach(mapItem => downMapsList.Add(mapItem));
                                }
                            });
                            DownFactoryMapsData(downMapsList);
                        }
                    }
                    else
                    {
                        /*远端数据请求错误*/
                        string log = "服务端(cc) 请求同步厂家图库无响应 空间=" + item.RegisterAgencyData.company + "  Request=" + reqFromCCDB.Uri;
                        this.requestMapsTime++;
                        if (this.requestMapsTime >= this.maxrequestMapsTime)
                        {
                            Debug.LogError(log);
                        }
                        else
                        {
                            Call_Maps(item);
                        }
                    }
                }
                catch (Exception exp)
                {
                    UnityEngine.Debug.LogError("Exception:" + exp);
                    this.requestMapsTime++;
                    if (this.requestMapsTime < this.maxrequestMapsTime)
                    {
                        Call_Maps(item);
                    }
                }
            })).Send();
        }

        /*同步本地图库*/
        void SyncLocalFactoryData()
        {
            // Returns quietly when no map data is loaded. Otherwise it takes the design_name of
            // entries marked factory_user, converts each with VirtualCCHelper.GetGuid and passes
            // the list to MapOp.Map_Create.
            if (VirtualCCHelper.CurrentMapData == null)
            {
                return;
            }
            List<Guid> localMapsList = VirtualCCHelper.CurrentMapData.Where(item => item.factory_user == true).Select(item => item.design_name).ToList().ConvertAll<Guid>(VirtualCCHelper.GetGuid);
            MapOp.Map_Create(localMapsList);
        }
        /*同步云端图库*/
        void DownFactoryMapsData(List<cc_design_mobile> _remoteData)
        {
            // Null and empty lists both set the maps progress to 100 without downloading anything.
            if (_remoteData == null)
            {
                VirtualCCHelper.SyncServerLoadingMapsValue = 100;
                return;
            }
            if (_remoteData.Count == 0)
            {
                VirtualCCHelper.SyncServerLoadingMapsValue = 100;
                return;
            }
            Debug.Log("远端图库: 开始下载");
            List<string> downMapsURLList = new List<string>();
            // AddDownFile builds the URL list from the factory folder path and the escaped
            // design_name. The total below is taken from that list, not from _remoteData, so it
            // counts the URLs actually queued.
            _remoteData.ForEach(item => VirtualCCHelper.AddDownFile(ref downMapsURLList, VirtualCCHelper.OssFactorFolderPath, WWW.EscapeURL(item.design_name)));
            int totalMapsCount = downMapsURLList.Count;
            int currentMapsCount = 0;
            // Each URL goes to the shared download queue with the "MapsFolder/" target. The
            // counters are locals captured by the callbacks, so each call of this method keeps its
            // own count.
            downMapsURLList.ForEach(item =>
            {
                AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(item, "MapsFolder/",
                (_url, _path) =>
                {
                    if (_path.ToLower().Contains(".zip"))
                    {
                        // A zip archive is unpacked beside itself: for a path ending
                        // "/MapsFolder/abc.zip", the output folder is everything before the last
                        // '/', which is ".../MapsFolder". The test looks for ".zip" anywhere in
                        // the lower-cased path.
                        ZipUtility.UnzipFile(path:_path, outFolder:_path.Substring(0,_path.LastIndexOf('/')));
                    }
                    currentMapsCount++;
                    // For example, with 8 files the third completion sets (int)(100f * 3 / 8) =
                    // 37.
                    VirtualCCHelper.SyncServerLoadingMapsValue = (int)(100f * currentMapsCount / totalMapsCount);
                    if (currentMapsCount >= totalMapsCount)
                    {
                        Debug.Log("远端图库: 下载完全");
                        VirtualCCHelper.SyncServerLoadingMapsValue = 100;
                    }
                }));
            });
        }
        #endregion

        //同步主数据库色卡
        #region similar:SyncColors
        int currentColorsCount;
        /// <summary>
        /// State for the ERP colour download: the completion counter and total used by
        /// DownColorsData, and the URL list it rebuilds on each run.
        /// </summary>
        int totalColorsCount;
        List<string> downColorsURLList = new List<string>();
        void SyncColors()
        {
            // With no stored token, it first logs in by POST with the stored user name and
            // password, keeps the returned access_token, and then calls RequestColors. Any login
            // failure is reported and stops the colour sync. If a token is already held, it goes
            // straight to RequestColors.
            if (VirtualCCHelper.Access_token == string.Empty)
            {
                VirtualCCHelper.Request_AccessToken(VirtualCCHelper.UserName, VirtualCCHelper.UserPassword,
                delegate (HTTPRequest reqAccessToken, HTTPResponse resAccessToken)
                {
                    if (!resAccessToken.IsSuccess)
                    {
                        ms_Home_Info.Dispatch("服务端(用户中心) 账户验证错误");
                        return;
                    }
                    else
                    {
                        UcenterUser ssoRspData = JsonConvert.DeserializeObject<UcenterUser>(Encoding.UTF8.GetString(resAccessToken.Data));
                        if (ssoRspData == null)
                        {
                            ms_Home_Info.Dispatch("服务端(用户中心) 返回为null");
                            return;
                        }
                        if (ssoRspData.code != 0)
                        {
                            ms_Home_Info.Dispatch("服务端(用户中心) " + ssoRspData.message);
                            return;
                        }
                        VirtualCCHelper.Access_token = ssoRspData.data.access_token;
                        RequestColors();
                    }
                }, HTTPMethods.Post).Send();
            }
            else
            {
                RequestColors();
            }
        }

        void RequestColors()
        {
        }

        void DownColorsData()
        {
            // Nothing happens when the ERP colour data is missing or empty. Otherwise each entry's
            // url is queued on HttpAsynColorCache, and when the completion count reaches the entry
            // count, LoadColor reads the cached files.
            if (VirtualCCHelper.CurrentERPColorData == null)
            {
                return;
            }
            if (VirtualCCHelper.CurrentERPColorData.dataList.Count == 0)
            {
                return;
            }
            Debug.Log("远端色卡: 开始下载");
            // Cleared first because the list is a field and would otherwise still hold URLs from
            // an earlier run.
            downColorsURLList.Clear();
            totalColorsCount = VirtualCCHelper.CurrentERPColorData.dataList.Count;
            currentColorsCount = 0;
            VirtualCCHelper.CurrentERPColorData.dataList.ForEach(item =>
            {
                downColorsURLList.Add(item.url);
                HttpPackage pkg = new HttpPackage(item.url,
                (_url, _path) =>
                {
                    Debug.Log("色卡下载完成    _url:" + _url + "     _path:" + _path);
                    currentColorsCount++;
                    if (currentColorsCount >= totalColorsCount)
                    {
                        Debug.Log("远端色卡:下载完成");
                        LoadColor();
                    }
                });
                HttpAsynColorCache.GetInstance().EnterLoadingQueue(pkg);
            });
        }
        void LoadColor()
        {
            // The texture table is cleared before loading, then one coroutine is started per
            // entry. Textures arrive later and in any order, keyed by the entry's position in
            // dataList.
            VirtualCCHelper.TextureDicDB.Clear();
            try
            {
                if (VirtualCCHelper.CurrentERPColorData != null)
                {
                    for (int i = 0; i < VirtualCCHelper.CurrentERPColorData.dataList.Count; i++)
                    {
                        // The cache file name is the URL's GetHashCode value under ColorCache/, so
                        // this only finds files saved under that same name. The catch covers
                        // errors while starting the coroutines, not failures inside them.
                        string objPath = VirtualCCHelper.LocalDBFolderPath + "ColorCache/" + VirtualCCHelper.CurrentERPColorData.dataList[i].url.GetHashCode();
                        contextView.GetComponent<MonoBehaviour>().StartCoroutine(LoadColorCache(objPath, i));
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
        IEnumerator LoadColorCache(string _path, int i)
        {
            string path = "file://" + _path;
            WWW www = new WWW(path);
            yield return www;
            if (www != null &&
                string.IsNullOrEmpty(www.error) &&
                www.texture != null &&
                !VirtualCCHelper.TextureDicDB.ContainsKey(i))
            {
                VirtualCCHelper.TextureDicDB.Add(i, www.texture);
            }
            www.Dispose();
        }
        #endregion

        //同步主数据库隔条
        #region similar:SyncGTDatas
        private int maxrequestGTsTime = 5;
        /// <summary>
        /// Answer counter and shared retry budget for the strip sync, reset at the start of each
        /// SyncGTDatas run.
        /// </summary>
        private int currentGTIndex;
        private int requestGTsTime = 0;
        /// <summary>
        /// Strip sync: the same reset-and-fan-out pattern as products and designs, with its own
        /// counter, budget and progress field.
        /// </summary>
        void SyncGTDatas()
        {
            Debug.Log("隔条数据：请求同步");
            VirtualCCHelper.SyncServerLoadingGTsValue = 0;
            this.currentGTIndex = 0;
            this.requestGTsTime = 0;
            if (VirtualCCHelper.FactoryInfoList.Count == 0)
            {
                VirtualCCHelper.SyncServerLoadingGTsValue = 100;
                Debug.Log("隔条数据：请求同步 无经销商信息");
            }
            else
            {
                VirtualCCHelper.FactoryInfoList.ForEach(item =>
                {
                    Call_GT(item);
                });
            }
        }
        void Call_GT(FactoryInfo item)
        {
            VirtualCCHelper.Request_GetGTDatas(item.RegisterAgencyData, new BestHTTP.OnRequestFinishedDelegate((reqFromCCDB, resFromCCDB) =>
            {
                try
                {
                    if (resFromCCDB.IsSuccess)
                    {
                        List<cc_strip> gtDatas = JsonConvert.DeserializeObject<List<cc_strip>>(resFromCCDB.DataAsText);
                        if (gtDatas == null)
                        {
                            ms_Home_Info.Dispatch("服务端(cc) 获取厂家隔条数据异常");
                        }
                        else
                        {
                            // Only entries whose thumb_url contains "http" are kept. If none
                            // remain, the factory's earlier RemoteGTListData stays as it was,
                            // unlike the designs sync, where an empty list replaces it.
                            gtDatas = gtDatas.Where(element => !string.IsNullOrEmpty(element.thumb_url) && element.thumb_url.Contains("http")).ToList();
                            if (gtDatas.Count <= 0)
                            {
                                Debug.Log("服务端(cc) 厂家隔条数据为空");
                            }
                            else
                            {
                                item.RemoteGTListData = gtDatas;
                            }
                        }
                        this.currentGTIndex++;
                        if (this.currentGTIndex >= VirtualCCHelper.FactoryInfoList.Count)
                        {
                            Debug.Log("隔条数据:请求同步结束");
                            VirtualCCHelper.UpdateFactoryData();
                            List<cc_strip> downGtsList = new List<cc_strip>();
                            VirtualCCHelper.FactoryInfoList.ForEach(element =>
                            {
                                if (element.RemoteGTListData != null)
                                {
                                    element.RemoteGTListData.ForEach(mapItem => downGtsList.Add(mapItem));
                                }
                            });
                            DownFactoryGTData(downGtsList);
                        }
                    }
                    else
                    {
                        /*远端数据请求错误*/
                        string log = "服务端(cc) 请求同步厂家隔条无响应 空间=" + item.RegisterAgencyData.company + "  Request=" + reqFromCCDB.Uri;
                        this.requestGTsTime++;
                        if (this.requestGTsTime >= this.maxrequestGTsTime)
                        {
                            Debug.LogError(log);
                        }
                        else
                        {
                            Call_GT(item);
                        }
                    }
                }
                catch (Exception exp)
                {
                    Debug.Log("Exception:" + exp);
                    this.requestGTsTime++;
                    if (this.requestGTsTime < this.maxrequestGTsTime)
                    {
                        Call_GT(item);
                    }
                }
            })).Send();
        }

        /// <summary>
        /// A null list returns without touching progress, while an empty list sets it to 100. Strip
        /// thumbnails are downloaded into "GTFolder/" and, unlike maps, are not unzipped.
        /// </summary>
        void DownFactoryGTData(List<cc_strip> _gtData)
        {
            if (_gtData == null)
            {
                return;
            }
            if (_gtData.Count == 0)
            {
                Debug.Log("远端隔条数据: 下载完全,总数为0");
                VirtualCCHelper.SyncServerLoadingGTsValue = 100;
                return;
            }
            Debug.Log("远端隔条数据: 开始下载");
            List<string> downGTURLList = new List<string>();
            int currentGTCount = 0;
            int totalGTCount = 0;
            _gtData.ForEach(item =>
            {
                // Entries without an http thumb_url are skipped, and the total below is the number
                // of URLs kept.
                if (item.thumb_url != null && item.thumb_url.Contains("http"))
                {
                    downGTURLList.Add(item.thumb_url);
                }
            });
            totalGTCount = downGTURLList.Count;
            currentGTCount = 0;
            downGTURLList.ForEach(item =>
            {
                AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(item, "GTFolder/",
                (_url, _path) =>
                {
                    currentGTCount++;
                    // For example, with 4 thumbnails the first completion gives (int)(100f * 1 /
                    // 4) = 25.
                    VirtualCCHelper.SyncServerLoadingGTsValue = (int)(100f * currentGTCount / totalGTCount);
                    if (currentGTCount >= totalGTCount)
                    {
                        Debug.Log("远端隔条数据: 下载完全");
                        VirtualCCHelper.SyncServerLoadingGTsValue = 100;
                    }
                }));
            });
        }
        #endregion

        //同步主数据库褶皱型材色卡
        #region similar:SyncColorProfileDatas
        int maxrequestColorProfilesTime = 5;
        /// <summary>
        /// currentColorProfileIndex gets 0 only at its declaration and is not reset by
        /// SyncColorProfileDatas, so a second sync on the same instance starts counting where the
        /// first one ended.
        /// </summary>
        int currentColorProfileIndex = 0;
        int requestColorProfilesTime = 0;
        /*同步褶皱型材色卡*/
        void SyncColorProfileDatas()
        {
            // Colour profile sync: it fans out like the others, but after the last answer it goes
            // straight to downloads without calling UpdateFactoryData.
            Debug.Log("色卡数据：请求同步");
            VirtualCCHelper.SyncServerLoadingColorProfilesValue = 0;
            this.requestColorProfilesTime = 0;
            if (VirtualCCHelper.FactoryInfoList.Count == 0)
            {
                VirtualCCHelper.SyncServerLoadingColorProfilesValue = 100;
                Debug.Log("色卡数据：请求同步 无经销商信息");
            }
            else
            {
                VirtualCCHelper.FactoryInfoList.ForEach(item =>
                {
                    Call_ColorProfile(item);
                });
            }
        }
        void Call_ColorProfile(FactoryInfo item)
        {
            VirtualCCHelper.Request_GetColors(item.RegisterAgencyData, new BestHTTP.OnRequestFinishedDelegate((reqFromCCDB, resFromCCDB) =>
            {
                try
                {
                    if (resFromCCDB.IsSuccess)
                    {
                        // A null list is reported and an empty list only logged. In both cases the
                        // factory's earlier RemoteColorsListData is kept, and the answer is still
                        // counted.
                        List<CCColorProfileItem> dataLst = JsonConvert.DeserializeObject<List<CCColorProfileItem>>(resFromCCDB.DataAsText);
                        if (dataLst == null)
                        {
                            ms_Home_Info.Dispatch("服务端(cc) 获取厂家型材色卡数据异常");
                        }
                        else if (dataLst.Count <= 0)
                        {
                            Debug.Log("服务端(cc) 厂家型材色卡数据为空");
                        }
                        else
                        {
                            item.RemoteColorsListData = dataLst;
                        }
                        this.currentColorProfileIndex++;
                        if (this.currentColorProfileIndex >= VirtualCCHelper.FactoryInfoList.Count)
                        {
                            Debug.Log("色卡数据:请求同步结束");
                            List<CCColorProfileItem> downColorsList = new List<CCColorProfileItem>();
                            VirtualCCHelper.FactoryInfoList.ForEach(element =>
                            {
                                if (element.RemoteColorsListData != null)
                                {
                                    element.RemoteColorsListData.ForEach(mapItem => downColorsList.Add(mapItem));
                                }
                            });
                            DownFactoryColorProfileData(downColorsList);
                        }
                    }
                    else
                    {
                        /*远端数据请求错误*/
                        string log = "服务端(cc) 请求同步厂家型材色卡无响应 空间=" + item.RegisterAgencyData.company + "  Request=" + reqFromCCDB.Uri;
                        this.requestColorProfilesTime++;
                        if (this.requestColorProfilesTime >= this.maxrequestColorProfilesTime)
                        {
                            Debug.LogError(log);
                        }
                        else
                        {
                            Call_ColorProfile(item);
                        }
                    }
                }
                catch (Exception exp)
                {
                    Debug.Log("Exception:" + exp);
                    this.requestColorProfilesTime++;
                    if (this.requestColorProfilesTime < this.maxrequestColorProfilesTime)
                    {
                        Call_ColorProfile(item);
                    }
                }
            })).Send();
        }
        void DownFactoryColorProfileData(List<CCColorProfileItem> _colorsData)
        {
            if (_colorsData == null)
            {
                return;
            }
            if (_colorsData.Count == 0)
            {
                Debug.Log("远端色卡数据: 下载完全,总数为0");
                VirtualCCHelper.SyncServerLoadingColorProfilesValue = 100;
                return;
            }
            Debug.Log("远端色卡数据: 开始下载");
            List<string> downColorURLList = new List<string>();
            int currentColorCount = 0;
            int totalColorCount = 0;
            _colorsData.ForEach(item =>
            {
                // Only entries with a non-null image are downloaded. If none have one, progress is
                // set to 100 below, because no download callback would do it.
                if (item.image != null)
                {
                    downColorURLList.Add(item.image);
                }
            });

            totalColorCount = downColorURLList.Count;
            currentColorCount = 0;
            if (totalColorCount <= 0)
            {
                Debug.Log("远端色卡数据: !!!!! 厂家色卡总数为" + _colorsData.Count + "  下载数为0");
                VirtualCCHelper.SyncServerLoadingColorProfilesValue = 100;
                return;
            }
            downColorURLList.ForEach(item =>
            {
                AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(item, "ColorProfileFolder/",
                (_url, _path) =>
                {
                    currentColorCount++;
                    // For example, with 5 images the second completion gives (int)(100f * 2 / 5) =
                    // 40.
                    VirtualCCHelper.SyncServerLoadingColorProfilesValue = (int)(100f * currentColorCount / totalColorCount);
                    if (currentColorCount >= totalColorCount)
                    {
                        Debug.Log("远端型材色卡数据: 下载完全");
                        VirtualCCHelper.SyncServerLoadingColorProfilesValue = 100;
                    }
                }));
            });
        }
        #endregion

        //同步历史订单
        #region similar:LoadRemoteSolutions
        private void LoadRemoteSolutions(Action<bool> result, int index)
        {
            // With orders already loaded, an index below 1 returns false without sending a
            // request, while index 1 or above forces a reload. When Solutions is null, any index
            // loads.
            if (VirtualCCHelper.Solutions != null && index < 1)
            {
                result(false);
                return;
            }
            AsyncLoadingSingleton.GetInstance().ShowLoading("加载中...");
            // Solutions is replaced before the request is sent, so the list is empty until the
            // reply is handled. If the reply fails, it stays empty or only partly filled.
            VirtualCCHelper.Solutions = new Solutions();
            VirtualCCHelper.Request_Order_Get(new OnRequestFinishedDelegate((req, res) =>
            {
                try
                {
                    if (!res.IsSuccess)
                    {
                        throw new Exception("订单-获取失败");
                    }
                    VirtualCCHelper.RemoteOrderData = JsonConvert.DeserializeObject<Order_GetAll>(Encoding.UTF8.GetString(res.Data));
                    if (VirtualCCHelper.RemoteOrderData == null)
                    {
                        throw new Exception("订单-获取失败（数据为空）");
                    }
                    if (VirtualCCHelper.RemoteOrderData.code != 0)
                    {
                        throw new Exception(VirtualCCHelper.RemoteOrderData.message);
                    }
                    VirtualCCHelper.RemoteOrderData.data.ForEach(item =>
                    {
                        // Each record's detail is a JSON OrderItem. A missing OrderStatusList is
                        // filled in, and the record id replaces any SolutionId stored in the
                        // detail: id 42 with a detail SolutionId of 3 becomes 42.
                        OrderItem info = JsonConvert.DeserializeObject<OrderItem>(item.detail);
                        if (info.OrderStatusList == null)
                        {
                            info.OrderStatusList = new List<OrderStatusInfo>();
                        }
                        if(item.id != info.SolutionId)
                        {
                            info.SolutionId = item.id;
                        }
                        Debug.Log("item id="+item.id+"   detail id="+info.SolutionId);
                        VirtualCCHelper.Solutions.OrderItems.Add(info);
                    });
                    // Map downloads are only queued here. result(true) follows at once without
                    // waiting for them, and the empty callback means nothing is notified when they
                    // finish.
                    DownOrderMapsData(VirtualCCHelper.Solutions, () => { }, index);
                    AsyncLoadingSingleton.GetInstance().HideLoading();
                    result(true);
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogError("Exception:" + e);
                    AsyncLoadingSingleton.GetInstance().HideLoading();
                    result(false);
                }
            })).Send();
        }

        /*同步订单图库*/
        void DownOrderMapsData(Solutions solutions, Action result, int index)
        {
            // Reverses OrderItems, then takes one page of six orders chosen by index: index 1
            // covers positions 0–5 and index 2 covers 6–11, with the end capped at the list size.
            // So 10 orders with index 2 give positions 6–9, and index 0 gives an empty range.
            Debug.Log("订单数据: 开始下载");
            List<string> downMapsURLList = new List<string>();
            // The reversal changes the shared list itself, not a copy. Each load builds a fresh
            // Solutions, so one load reverses the server order once.
            solutions.OrderItems.Reverse();
            for (int queueIndex = Math.Max(0, (index - 1) * 6); queueIndex < ((index - 1) * 6 + 6 > solutions.OrderItems.Count ? solutions.OrderItems.Count : (index - 1) * 6 + 6); queueIndex++)
            {
                int i = queueIndex;
                solutions.OrderItems[i].MapsList.ForEach(mapItem =>
                {
                    string localMap = VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(mapItem) + ".zip";
                    string downMapUrl = VirtualCCHelper.OssFactorFolderPath + WWW.EscapeURL(VirtualCCHelper.GetGuidString(mapItem)) + ".zip";
                    // A map already present as a local zip is skipped. Otherwise the remote file
                    // is checked first, and maps missing there are logged and left out of the
                    // batch.
                    if (!VirtualCCHelper.JudgeFileExist_Local(localMap))
                    {
                        bool remoteExists = VirtualCCHelper.JudgeFileExist(downMapUrl);
                        if (remoteExists)
                        {
                            downMapsURLList.Add(downMapUrl);
                        }
                        else
                        {
                            Debug.LogError("远端数据不存在，需要删除脏数据 url=" + downMapUrl);
                        }
                    }
                });
            }

            // With nothing to download, the callback runs at once. result is therefore reached
            // both when nothing is queued and when the last download completes.
            if (downMapsURLList.Count <= 0)
            {
                Debug.Log("订单数据: 下载完全 下载数=0");
                result();
                return;
            }

            int totalMapsCount = downMapsURLList.Count;
            int currentMapsCount = 0;
            downMapsURLList.ForEach(item =>
            {
                AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(item, "MapsFolder/",
                (_url, _path) =>
                {
                    // The same unzip-beside-the-archive step as in DownFactoryMapsData: the
                    // contents go into the folder that holds the zip.
                    if (_path.ToLower().Contains(".zip"))
                    {
                        ZipUtility.UnzipFile(path: _path, outFolder: _path.Substring(0, _path.LastIndexOf('/')));
                    }
                    currentMapsCount++;
                    if (currentMapsCount >= totalMapsCount)
                    {
                        Debug.Log("订单数据: 下载完全");
                        result();
                    }
                }));
            });
        }
        #endregion

        void SyncSolution()
        {
        }
    }
}
