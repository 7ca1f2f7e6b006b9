/*
 * Loads the locally cached stores into the shared VirtualCCHelper state, fetches the product
 * catalog and, once per run, syncs the factory map list from the server, downloading each map
 * behind a progress overlay. Init is the entry point: it reads the local files, starts the catalog
 * coroutine, then either sends the map request or, if a sync already completed, dispatches the
 * refresh straight away. The request callback rebuilds the factory entries in two local stores and
 * queues the downloads. Download callbacks raise a shared percentage, which the SetLoadingValue
 * coroutine animates toward; when it finishes it marks the sync complete, dispatches the refresh
 * and hides the overlay. Errors reach listeners as text on InfoSignal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using DG.Tweening;
using BestHTTP;
using Newtonsoft.Json;
using System;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using Assets.Scripts.Manager;
using System.Linq;
using UnityEngine.UI;
using Assets.Scripts.Helper;

namespace Assets.Scripts.Views
{
    public class CCLocalDataView : View
    {
        /// <summary>
        /// Text object that reports catalog progress. It is hidden when the catalog arrives, and
        /// left visible with the error text when the request fails.
        /// </summary>
        public GameObject produceLoadGameObject;

        public Signal DataLoadSignal = new Signal();
        public Signal RemoteDataLoadSignal = new Signal();
        public Signal ProjectDataLoadSignal = new Signal();
        public Signal<string> InfoSignal = new Signal<string>();
        public Signal RefrenceSignal = new Signal();
        /// <summary>
        /// Root of the sync overlay. Init looks up the fill image and the percent text under it,
        /// and it is shown only while factory maps are being synced.
        /// </summary>
        public Transform targetSyncServer;
        private Image loading_Center_Image;
        private Text loading_num_Text;
        //  当前同步到的进度
        private int nowProcess;

        /// <summary>
        /// Raw JSON read from the cached product file, or the string "error" when there is none.
        /// InitProduct uses it to decide whether the server catalog is new.
        /// </summary>
        private string localProduceData;

        /// <summary>
        /// Download URLs built from the factory entries of the latest response. The list is rebuilt
        /// on each DownFactoryData call, and its size is the total that progress is measured
        /// against.
        /// </summary>
        private List<string> downMapsURLList = new List<string>();
        /// <summary>
        /// Number of finished download callbacks. It is compared with totalMapsCount to compute the
        /// percentage.
        /// </summary>
        private int currentMapsCount;
        private int totalMapsCount;


        internal void Init()
        {
            // These paths are relative to targetSyncServer. If one is missing, Find returns null
            // and GetComponent throws, which stops Init before any data is loaded.
            loading_Center_Image = targetSyncServer.Find("LoadingPanel/Loading/Center").GetComponent<Image>();
            loading_num_Text = targetSyncServer.Find("LoadingPanel/PercentNum").GetComponent<Text>();

            // Both progress values restart at zero so the bar animates from empty.
            // SyncServerLoadingMapsValue is the target that the downloads set, and nowProcess is
            // the value shown.
            nowProcess = 0;
            VirtualCCHelper.SyncServerLoadingMapsValue = 0;

            // InitProduct compares the server catalog with localProduceData after its request, so
            // the local data has to be read before the coroutine starts.
            LoadLocalData();
            StartCoroutine(InitProduct());

            // 只更新一次后台数据
            if (!VirtualCCHelper.IsCompleteSyncServerData)
            {
                SyncMaps();
            }
            else
            {
                // With a completed sync there is no request, overlay or download; listeners
                // refresh from the data already in memory.
                RefrenceSignal.Dispatch();
            }
        }

        /// <summary>
        /// Reads the local stores from the files their Sync methods write in the config folder, the
        /// first time they are needed; a store with no file yet starts empty. The cached product
        /// list is taken at once; InitProduct then replaces it if the server's differs.
        /// </summary>
        private void LoadLocalData()
        {
            // LoadFile reports a missing file with the string "error", and each check here tests
            // for that value rather than for null.
            localProduceData = VirtualCCHelper.LoadFile(VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProduceFileName);
            if (localProduceData != "error")
            {
                // Unlike the stores below, the product data is re-read from the file on every
                // Init.
                VirtualCCHelper.CurrentProductData = JsonUtility.FromJson<ProductInfoData>(localProduceData);
            }
            // Each ?? keeps a store that is already in memory, so a file is read only while its
            // store is null. Later Init calls keep any in-memory changes.
            VirtualCCHelper.UserDB = VirtualCCHelper.UserDB ?? LoadLocalFile<UserDB>(VirtualCCHelper.LocalUserFileName);
            VirtualCCHelper.OrderDB = VirtualCCHelper.OrderDB ?? LoadLocalFile<GALSARENOrderDB>(VirtualCCHelper.LocalOrderInfoFileName);
            VirtualCCHelper.MainOrderDB = VirtualCCHelper.MainOrderDB ?? LoadLocalFile<GALSARENMainOrderDB>(VirtualCCHelper.LocalMainOrderInfoFileName);
            VirtualCCHelper.MapDB = VirtualCCHelper.MapDB ?? LoadLocalFile<GALSARENMapDB>(VirtualCCHelper.LocalMapFileName);
            VirtualCCHelper.CurrentERPColorData = VirtualCCHelper.CurrentERPColorData ?? LoadLocalFile<JsonERPColor>(VirtualCCHelper.LocalERPColorFileName);
            // fillDict runs only when the settings are freshly loaded, so the dictionary is built
            // once, whether the settings came from the file or started empty.
            if (VirtualCCHelper.SettingDB == null)
            {
                VirtualCCHelper.SettingDB = LoadLocalFile<GALSARENSettingDB>(VirtualCCHelper.LocalSettingFileName);
                VirtualCCHelper.SettingDB.fillDict();
            }
        }

        /// <summary>
        /// For the "error" result it returns a new empty T, so a missing file gives an empty store
        /// instead of null.
        /// </summary>
        private T LoadLocalFile<T>(string fileName) where T : new()
        {
            string json = VirtualCCHelper.LoadFile(VirtualCCHelper.ConfigFolderPath + fileName);
            return json == "error" ? new T() : JsonUtility.FromJson<T>(json);
        }

        private void SyncMaps()
        {
            // 请求服务端数据
            VirtualCCHelper.Request_GetCCDesignMobile((HTTPRequest req, HTTPResponse res) => {

                if (res != null && res.IsSuccess)
                {
                    // The whole server list replaces CurrentMapData, but only entries with
                    // factory_user true are used in everything below.
                    VirtualCCHelper.CurrentMapData = JsonConvert.DeserializeObject<List<cc_design_mobile>>(res.DataAsText);


                    // A body that deserializes to null, such as the literal null, is reported as a
                    // data error, and the overlay is left as it was.
                    if (VirtualCCHelper.CurrentMapData == null)
                    { 
                        InfoSignal.Dispatch("服务端(cc) 获取厂家数据异常");
                        return;
                    }

                    // With no factory entries there is nothing to sync or download, so the overlay
                    // is hidden and no progress coroutine starts.
                    if (VirtualCCHelper.CurrentMapData.Where(item => item.factory_user == true).ToList().Count <= 0)
                    {
                        targetSyncServer.gameObject.SetActive(false);
                        return;
                    }

                    // 打开UI遮罩
                    targetSyncServer.gameObject.SetActive(true);

                    // 展示界面进度条
                    StartCoroutine(SetLoadingValue());

                    // 同步本地数据
                    if (VirtualCCHelper.FactoryMaps != null)
                    {
                        // The list is cleared and rebuilt from the server response. The Exists
                        // test keeps one entry per design name, compared against the GUID string
                        // of the entries already added.
                        VirtualCCHelper.FactoryMaps.productList.Clear();
                        VirtualCCHelper.CurrentMapData.Where(item => item.factory_user == true).ToList().ForEach(item => {
                            if (!VirtualCCHelper.FactoryMaps.productList.Exists(mapInfo => VirtualCCHelper.GetGuidString(mapInfo.Guid) == item.design_name))
                            {
                                var temp = new MapData(item.design_name);
                                VirtualCCHelper.FactoryMaps.productList.Add(temp);
                            }
                        });
                        // Saves the rebuilt list. When FactoryMaps is null this store is skipped,
                        // but the category sync and the downloads still run.
                        VirtualCCHelper.FactoryMaps.SyncFactoryMaps();
                    }
                    // Both local stores are updated from the response before any map has finished
                    // downloading.
                    SyncLocalFactoryData();
                    // 同步下载数据
                    DownFactoryData();
                }
                else
                {
                    // On failure the message goes to listeners and the overlay is hidden. The
                    // complete flag stays false, so the next Init sends the request again.
                    InfoSignal.Dispatch("服务端(cc) 请求同步厂家图库无响应");
                    targetSyncServer.gameObject.SetActive(false);
                }
            }).Send();
        }

        private void SyncLocalFactoryData()
        {
            // Uses the first category whose name contains DefaultProjectNameFactory, compared
            // case-insensitively, and makes it on the first sync.
            var categories = VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList;
            var targetFactoryList = categories.Find(item=>item.Name.ToLower().Contains(VirtualCCHelper.DefaultProjectNameFactory.ToLower()));
            if (targetFactoryList == null)
            {
                // A new category gets one more than the highest Id: Ids 1, 2 and 5 give 6, and an
                // empty list gives 1.
                targetFactoryList = new GALSARENProductCategoryInfo { Id = categories.Count == 0 ? 1 : categories.Max(item => item.Id) + 1, Name = VirtualCCHelper.DefaultProjectNameFactory };
                categories.Add(targetFactoryList);
            }

            if (targetFactoryList != null)
            {
                // As with FactoryMaps, the list is rebuilt from the server and duplicate design
                // names are skipped. Each entry gets the current local time and MapID 100.
                targetFactoryList.productList.Clear();

                VirtualCCHelper.CurrentMapData.Where(item => item.factory_user == true).ToList().ForEach(item => {
                    if (!targetFactoryList.productList.Exists(mapInfo => mapInfo.MapName == item.design_name))
                    {
                        var temp = new GALSARENMapInfo();
                        temp.MapName = item.design_name;
                        temp.MapID = 100;
                        temp.dateTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        temp.isProject = false;
                        targetFactoryList.productList.Add(temp);
                    }
                });
                // Saves the categories, including a newly created factory category.
                VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();

            }
        }

        // 下载厂家数据
        private void DownFactoryData()
        {
            // The request callback sets CurrentMapData before calling this; a null list leaves
            // nothing to queue.
            if (VirtualCCHelper.CurrentMapData == null)
                return;
            UnityEngine.Debug.Log("远端图库: 开始下载");
            // Clearing first keeps URLs from an earlier call out of this run's total.
            downMapsURLList.Clear();
            // 组织新的下载列表
            VirtualCCHelper.CurrentMapData.Where(item => item.factory_user == true).ToList().ForEach(item => {
                // The design name is URL-escaped before being combined with the factory folder
                // path. The total below is the list's size after every entry has been added.
                VirtualCCHelper.AddDownFile(ref downMapsURLList, VirtualCCHelper.OssFactorFolderPath, WWW.EscapeURL(item.design_name));
            });
            
            // Each completion callback increments currentMapsCount, and the percentage is measured
            // against this total.
            totalMapsCount = downMapsURLList.Count;
            currentMapsCount = 0;
            // 下载对应地图
            downMapsURLList.ForEach(item =>
            {
                //  异步文件下载
                AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(item, "MapsFolder/",
                (string _url, string _path) => {
                    // A downloaded zip is extracted into the folder that holds it, taking the path
                    // up to the last '/'; for example, x/y/m.zip extracts into x/y.
                    if (_path.ToLower().Contains(".zip"))
                    {
                        Debug.Log("开始解压缩Zip文件,路径：" + _path);
                        string _inPath = _path.Substring(0, (_path.LastIndexOf('/')));
                        ZipUtility.UnzipFile(_path, _inPath);
                    }
                    currentMapsCount++;
                    // The count rises once per finished item, so 3 of 8 gives 100 * 0.375 = 37.5,
                    // truncated to 37.
                    VirtualCCHelper.SyncServerLoadingMapsValue = (int)(100f * ((float)currentMapsCount / (float)totalMapsCount));
                    // The final item sets the target to 100, which lets SetLoadingValue's loop
                    // end.
                    if (currentMapsCount >= totalMapsCount)
                    {
                        UnityEngine.Debug.Log("远端图库: 下载完全");
                        // 进度条百分比为100
                        VirtualCCHelper.SyncServerLoadingMapsValue = 100;
                    }
                }));
            });
        }

        /// <summary>
        /// Fetches the product catalog from CCGetProductURL with WWW; the coroutine resumes once
        /// the request completes.
        /// </summary>
        private IEnumerator InitProduct()
        {
            produceLoadGameObject.SetActive(true);
            produceLoadGameObject.GetComponent<Text>().text = "正在获取产品目录";
            string url = VirtualCCHelper.CCGetProductURL;
            Debug.Log("InitProduct url:" + url);
            WWW getData = new WWW(url);
            yield return getData;

            // On error the text object stays visible with the error message, and the catalog
            // loaded by LoadLocalData stays in use.
            if (getData.error != null)
            {
                Debug.Log("InitProduct error:" + getData.error);
                produceLoadGameObject.GetComponent<Text>().text = getData.error;
            }
            else
            {
                try
                {
                    produceLoadGameObject.SetActive(false);
                    // With no local cache, the server catalog is used as is, saved and announced.
                    if (localProduceData == "error")
                    {
                        //  目前客户端没有产品目录缓存
                        VirtualCCHelper.CurrentProductData = JsonUtility.FromJson<ProductInfoData>(System.Text.Encoding.UTF8.GetString(getData.bytes));
                        SyncProduce();
                        RemoteDataLoadSignal.Dispatch();
                    }
                    else
                    {
                        //  同步产品目录缓存
                        ProductInfoData _tempProductData1New = JsonUtility.FromJson<ProductInfoData>(System.Text.Encoding.UTF8.GetString(getData.bytes));
                        ProductInfoData _tempProductDataInLocal = JsonUtility.FromJson<ProductInfoData>(localProduceData);
                        // Both versions are parsed and serialized again with JsonUtility, so
                        // whitespace in the raw text does not count and only the serialized fields
                        // are compared.
                        string strA = JsonUtility.ToJson(_tempProductData1New);
                        string strB = JsonUtility.ToJson(_tempProductDataInLocal);
                        if (strA != strB)
                        {
                            Debug.Log("Produce is new");
                            //  数据更新
                            VirtualCCHelper.CurrentProductData = _tempProductData1New;
                            // Listeners are notified only when the catalog changed. An identical
                            // catalog keeps the one read from the file and dispatches nothing.
                            RemoteDataLoadSignal.Dispatch();
                            SyncProduce();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any exception while parsing or saving is only logged, and the text object
                    // has already been hidden by then.
                    Debug.Log(e);
                }
            }
        }

        private void SyncProduce()
        {
            // Saves through the data object's own sync method, and the next LoadLocalData reads
            // that file back.
            VirtualCCHelper.CurrentProductData.SyncProductInfoData();
        }

        private IEnumerator SetLoadingValue()
        {
            // The shown percent climbs by one per wait toward the download target and never passes
            // it. The loop ends only when both values reach 99 or more.
            while (VirtualCCHelper.SyncServerLoadingMapsValue < 99 || nowProcess < 99)
            {
                if (nowProcess < VirtualCCHelper.SyncServerLoadingMapsValue)
                {
                    nowProcess++;
                }
                // fillAmount runs from 0 to 1, so the percent is scaled by 0.01; for example, 37
                // shows as 0.37.
                loading_Center_Image.fillAmount = nowProcess * 0.01f;
                loading_num_Text.text = nowProcess + "%";
                yield return new WaitForSeconds(0.005f);
            }

            loading_Center_Image.fillAmount = 1f;
            loading_num_Text.text = 100 + "%";

            VirtualCCHelper.SyncServerLoadingMapsValue = 100;
            // Setting the complete flag here, after the bar finishes, is what makes later Init
            // calls skip the sync and dispatch the refresh directly.
            VirtualCCHelper.IsCompleteSyncServerData = true;
            RefrenceSignal.Dispatch();
            targetSyncServer.gameObject.SetActive(false);
            Debug.Log("进度条加载完毕.");
        }
    }
}
