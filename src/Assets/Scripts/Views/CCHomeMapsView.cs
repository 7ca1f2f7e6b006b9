/*
 * Lists the drawings in the shared VirtualCCHelper.CurrentMapData as map tiles, grouped into
 * directories by catelog_name, for the factory chosen from VirtualCCHelper.FactoryInfoList. Init
 * must run first: it loads the prefabs, caches the singletons and wires every button, and it
 * leaves the screen hidden. Refrence then picks a factory, rebuilds the directory toggles, selects
 * "全部" and rebuilds the tiles. CurrentMapsType, the toggle callbacks and mapLoadLock work together
 * so that the toggle events fired by a rebuild do not start another refresh. Deleting maps or a
 * whole directory sends one remote delete per drawing; each success removes the record locally and
 * redraws the lists.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using BestHTTP;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// The Inspector fields below must be assigned before Init runs, because Init and the refresh
    /// methods use them directly.
    /// </summary>
    public class CCHomeMapsView : View
    {
        #region Unity Inspector
        /// <summary>
        /// Root of the screen, shown and hidden with SetActive; the "Center/More" and
        /// "Center/FactoryLabel" paths are looked up under it.
        /// </summary>
        public GameObject selfGameObject;

        public Button returnBtn;
        /// <summary>
        /// Parent of the map tiles; it is emptied through DestroyObject before each rebuild and
        /// when the screen is closed.
        /// </summary>
        public GameObject mapItemGroup;

        public Button delMapsBtn;
        public Button addMapsBtn;

        /// <summary>
        /// Holds one toggle per directory; Init caches its ToggleGroup so that all of them share
        /// one group.
        /// </summary>
        public GameObject mapsTypeGroup;
        public GameObject mapsContentGroup;

        public Button modifyBtn;

        public Button addDirectoryBtn;

        public GameObject addDirectoryPanel;
        public InputField addDirectoryPanel_nameInput;
        public Button addDirectoryPanel_submitBtn;
        public Button addDirectoryPanel_cancelBtn;

        public GameObject directoryMgrPanel;
        public GameObject directoryMgrPanelGroup;
        public Button directoryMgr_EixtBtn;
        public Button directoryMgr_ReturnBtn;

        public GameObject factoryPanel;
        public GameObject factoryGroup;
        #endregion

        #region 私有变量

        /// <summary>
        /// Shared by every directory toggle, so switching one on switches the others off.
        /// </summary>
        private ToggleGroup toggleGroup;

        /// <summary>
        /// Guids of the tiles whose IsSelect toggle is on; RefrenceMaps clears it, and the delete
        /// button reads it.
        /// </summary>
        private List<Guid> selectGuid;

        private UnityEngine.Object identifyPrefab;       

        private UnityEngine.Object mapTypeItemPrefab;

        private UnityEngine.Object mapItemPrefab;

        private UnityEngine.Object directoryMgrItemPrefab;

        private UnityEngine.Object factoryItemPrefab;

        private AsyncGameObjectSingleton gameObjectSingletonMgr;
        private AsyncSceneSingleton asyncSceneMgr;

        /// <summary>
        /// True while the directory toggles are being rebuilt or re-synced; toggle callbacks ignore
        /// changes until RefrenceMaps sets it back to false.
        /// </summary>
        private bool mapLoadLock;

        /// <summary>
        /// Follows the name input on every keystroke; submit does nothing while it is still empty.
        /// </summary>
        private string addDirectoryName = string.Empty;

        /// <summary>
        /// Built-in directories that are always listed first; while either one is current, the add
        /// and delete buttons are disabled.
        /// </summary>
        private List<string> inDirectoryList = new List<string> { "全部", "厂家图库" };

        /// <summary>
        /// Directories added during this session that may not have any drawings yet; they are
        /// merged into both directory lists by Union until Init replaces the list.
        /// </summary>
        private List<string> tempDirectoryNameList;

        /// <summary>
        /// Carries the user-facing error and info messages out of the view.
        /// </summary>
        internal Signal<string> InfoSignal = new Signal<string>();
        #endregion

        #region 属性
        /// <summary>
        /// Backed by the shared VirtualCCHelper.CurrentMapsDBTypeName, so other code that reads or
        /// writes that field sees the same selection.
        /// </summary>
        public string CurrentMapsType
        {
            get
            {
                return VirtualCCHelper.CurrentMapsDBTypeName;
            }
            set
            {
                // Reselecting the current directory returns here, so the tiles are not rebuilt.
                if (value == VirtualCCHelper.CurrentMapsDBTypeName)
                {
                    return;
                }

                // The lock has to be raised before UpdateMapsTypeStatus, because setting a
                // toggle's isOn fires its callback, which would call this setter again;
                // RefrenceMaps releases the lock at the end.
                mapLoadLock = true;
                VirtualCCHelper.CurrentMapsDBTypeName = value;
                UpdateMapsTypeStatus();
                RefrenceMaps();
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// Runs once to set things up; every handler below reads the shared VirtualCCHelper state
        /// at the moment of the click, not at the moment it was subscribed.
        /// </summary>
        internal void Init()
        {
            #region 参数加载
            mapLoadLock = true;
            gameObjectSingletonMgr = AsyncGameObjectSingleton.GetInstance();
            asyncSceneMgr = AsyncSceneSingleton.GetInstance();

            identifyPrefab = Resources.Load("Prefab/Comm/IdentifyConfirm", typeof(GameObject));
            mapTypeItemPrefab = Resources.Load("Prefab/Home/Home_CC_Functions_Maps_Type_Item", typeof(GameObject));
            mapItemPrefab = Resources.Load("Prefab/Home/Home_Import_MapItem", typeof(GameObject));
            directoryMgrItemPrefab = Resources.Load("Prefab/Home/Home_CC_Functions_Maps_DirectoryItem", typeof(GameObject));
            factoryItemPrefab = Resources.Load("Prefab/Home/Home_CC_Functions_Maps_FactoryItem", typeof(GameObject));

            toggleGroup = mapsTypeGroup.GetComponent<ToggleGroup>();
            tempDirectoryNameList = new List<string>();
            selectGuid = new List<Guid>();

            #endregion
            //进入经销商选择界面
            selfGameObject.transform.Find("Center/More").GetComponent<Button>().OnClickAsObservable().Subscribe((_) =>
            {
                // When no factory is bound, the picker panel never opens.
                if (VirtualCCHelper.FactoryInfoList.Count <= 0)
                {
                    return;
                }
                factoryPanel.SetActive(true);
                // Clears the old entries so that opening the panel again does not list factories
                // twice.
                gameObjectSingletonMgr.DestroyObject(factoryGroup);
                VirtualCCHelper.FactoryInfoList.ForEach((item) =>
                {
                    // Entries without agency data or an agencyId get no button.
                    if (item.RegisterAgencyData == null || String.IsNullOrEmpty(item.RegisterAgencyData.agencyId))
                    {
                        return;
                    }
                    GameObject factoryItem = Instantiate(factoryItemPrefab) as GameObject;

                    factoryItem.transform.SetParent(factoryGroup.transform);
                    factoryItem.name = item.RegisterAgencyData.domain_id;
                    factoryItem.GetComponentInChildren<Text>().text = item.RegisterAgencyData.company;


                    factoryItem.GetComponent<Button>().OnClickAsObservable().Subscribe((___) =>
                    {
                        // The label is filled after UpdateFactoryData so that it shows whatever
                        // RegisterAgencyData that call leaves behind.
                        VirtualCCHelper.CurrentFactoryID = item.RegisterAgencyData.domain_id;
                        VirtualCCHelper.UpdateFactoryData();
                        selfGameObject.transform.Find("Center/FactoryLabel").GetComponent<Text>().text = VirtualCCHelper.RegisterAgencyData.company;

                        // The directory name is written to the helper directly instead of through
                        // CurrentMapsType, so the equality guard cannot skip the tile rebuild when
                        // "全部" was already selected.
                        RefrenceMapsType();
                        VirtualCCHelper.CurrentMapsDBTypeName = "全部";
                        UpdateMapsTypeStatus();
                        RefrenceMaps();
                        factoryPanel.SetActive(false);
                    });
                });

            });

            //退出查看
            returnBtn.OnClickAsObservable().Subscribe((_) =>
            {
                // Tiles are destroyed on exit; the directory toggles stay in place.
                gameObjectSingletonMgr.DestroyObject(mapItemGroup);
                //不检查未保存
                selfGameObject.SetActive(false);
            });

            //删除地图
            delMapsBtn.OnClickAsObservable().Subscribe((_) =>
            {
                // Each selected Guid is matched against the first record whose design_name
                // converts to that Guid through GetGuid; Guids with no record are skipped.
                selectGuid.ForEach((item) =>
                {
                    cc_design_mobile targetMapData = VirtualCCHelper.CurrentMapData.Find((mapData) =>
                    {
                        return VirtualCCHelper.GetGuid(mapData.design_name) == item;
                    });

                    if (targetMapData == null)
                    {
                        return;
                    }
                    // One request per selected map; each successful response removes the record
                    // from CurrentMapData, deletes the local map and rebuilds the tiles, while a
                    // failure only dispatches a message.
                    VirtualCCHelper.Request_DelCCDesignMobile(targetMapData.id, (req, res) =>
                    {
                        if (res != null && res.IsSuccess)
                        {
                            VirtualCCHelper.CurrentMapData.Remove(targetMapData);
                            //删除本地
                            MapOp.Map_Delete(targetMapData.design_name);

                            Debug.Log("删除成功");
                            RefrenceMaps();
                        }
                        else
                        {
                            InfoSignal.Dispatch("删除远端错误！");
                        }
                    }).Send();
                });

            });
            //添加地图，进行套色
            addMapsBtn.OnClickAsObservable().Subscribe((_) =>
            {
                if (VirtualCCHelper.FactoryInfoList.Count <= 0)
                {
                    return;
                }
                // Prepares the shared draw-scene state for creating a new map, then loads
                // Scene_Draw; OnMapCreate is stored so that a finished map returns the user to
                // Scene_Home.
                VirtualCCHelper.DrawType = 1;
                VirtualCCHelper.JsonFileName = null;
                VirtualCCHelper.HomeSceneType = 32;
                VirtualCCHelper.SceneDraw_LoadType = DrawLoadType.CreateMap;
                VirtualCCHelper.OnMapCreate = () => asyncSceneMgr.LoaderScene("Scene_Home");
                asyncSceneMgr.LoaderScene("Scene_Draw");
            });

            //修改目录列表
            modifyBtn.OnClickAsObservable().Subscribe((_) =>
            {
                if (VirtualCCHelper.FactoryInfoList.Count <= 0)
                {
                    return;
                }
                // Opens the directory manager, which is rebuilt on every open.
                RefrenceMapsTypeDirectory();
            });

            // This button and the return button below both just hide the manager panel.
            directoryMgr_EixtBtn.OnClickAsObservable().Subscribe((_) =>
            {
                directoryMgrPanel.SetActive(false);
            });

            directoryMgr_ReturnBtn.OnClickAsObservable().Subscribe((_) =>
            {
                directoryMgrPanel.SetActive(false);
            });

            addDirectoryBtn.OnClickAsObservable().Subscribe((_) =>
            {
                if (VirtualCCHelper.FactoryInfoList.Count <= 0)
                {
                    return;
                }
                addDirectoryPanel.SetActive(true);
            });

            addDirectoryPanel_submitBtn.OnClickAsObservable().Subscribe((_) =>
            {
                // Only an exactly empty name is rejected; a name made only of spaces is still
                // accepted.
                if (addDirectoryName == string.Empty)//防止出现空目录
                {
                    return;
                }

                // The Contains check is case-sensitive, so names that differ only in case are
                // stored as separate directories.
                if (!tempDirectoryNameList.Contains(addDirectoryName))
                {
                    tempDirectoryNameList.Add(addDirectoryName);
                }
                // The toggles are rebuilt first so that a toggle for the new directory exists when
                // CurrentMapsType turns it on; if the name equals the current directory, the
                // setter returns without refreshing.
                RefrenceMapsType();
                CurrentMapsType = addDirectoryName;
                addDirectoryPanel.SetActive(false);
            });

            addDirectoryPanel_cancelBtn.OnClickAsObservable().Subscribe((_) =>
            {
                addDirectoryPanel.SetActive(false);
            });

            addDirectoryPanel_nameInput.OnValueChangedAsObservable().Subscribe((value) =>
            {
                addDirectoryName = value;
            });

            #region 界面初始化
            // Both popup panels start hidden, and the screen itself stays hidden until a refresh
            // shows it.
            addDirectoryPanel.SetActive(false);
            factoryPanel.SetActive(false);
            ////地图集界面不显示,由加载器控制
            selfGameObject.SetActive(false);
            #endregion
        }

        /// <summary>
        /// Selects the first factory whose RegisterAgencyData has a domain_id, e.g. with [A without
        /// data, B with domain_id "x"] CurrentFactoryID becomes "x"; if none qualifies, the factory
        /// is left as it was but the lists are still rebuilt.
        /// </summary>
        public void Refrence()
        {
            if (VirtualCCHelper.FactoryInfoList.Count <= 0)
            {
                InfoSignal.Dispatch("当前用户未绑定经销商信息");
                return;
            }

            var temp = VirtualCCHelper.FactoryInfoList.Find((item) =>
            {
                return item.RegisterAgencyData != null && !String.IsNullOrEmpty(item.RegisterAgencyData.domain_id);
            });

            if (temp != null)
            {
                VirtualCCHelper.CurrentFactoryID = temp.RegisterAgencyData.domain_id;
                VirtualCCHelper.UpdateFactoryData();
                selfGameObject.transform.Find("Center/FactoryLabel").GetComponent<Text>().text = VirtualCCHelper.RegisterAgencyData.company;
            }


            RefrenceMapsType();
            // The lock is raised before the toggles are turned on, for the same reason as in the
            // CurrentMapsType setter.
            mapLoadLock = true;
            VirtualCCHelper.CurrentMapsDBTypeName = "全部";
            UpdateMapsTypeStatus();
            RefrenceMaps();
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// Rebuilds one toggle per directory and activates the screen, since it is hidden after
        /// Init.
        /// </summary>
        private void RefrenceMapsType()
        {
            selfGameObject.SetActive(true);

            // Returns before Init has run, because the singleton manager is assigned there.
            if (mapsTypeGroup == null || gameObjectSingletonMgr == null)
            {
                return;
            }

            gameObjectSingletonMgr.DestroyObject(mapsTypeGroup);

            //本地数据库与远端地图数据获取到的所有Type
            List<string> typeNameList = VirtualCCHelper.CurrentMapData.Where((item) => item.user_id == VirtualCCHelper.CurrentAgencyId).Select((item) => item.catelog_name).Distinct().ToList();
            //添加默认的两个目录
            List<string> tempList = inDirectoryList.Union(typeNameList).ToList();
            //添加当前临时添加的目录
            tempList = tempList.Union(tempDirectoryNameList).ToList();

            // Union keeps the order of first appearance and drops duplicates, e.g. agency catalogs
            // ["A","全部"] plus session list ["B","A"] give "全部", "厂家图库", "A", "B".
            tempList.ForEach((typeNameItem) =>
            {
                GameObject instantiateItem = Instantiate(mapTypeItemPrefab) as GameObject;

                instantiateItem.transform.SetParent(mapsTypeGroup.transform);
                instantiateItem.name = typeNameItem;
                //防止因为替换的文本长度不同而引起的UI放缩
                instantiateItem.transform.localScale = Vector3.one;
                instantiateItem.transform.Find("Select").GetComponent<Text>().text = typeNameItem;
                instantiateItem.transform.Find("UnSelect").GetComponent<Text>().text = typeNameItem;

                // The subscription below sits outside the lock, so toggles created here only
                // change the directory after RefrenceMaps has released mapLoadLock.
                instantiateItem.GetComponent<Toggle>().group = toggleGroup;

                instantiateItem.GetComponent<Toggle>().OnValueChangedAsObservable().Subscribe((value) =>
                {
                    // Rebuilds and re-syncs fire these callbacks, and the lock makes them do
                    // nothing.
                    if (mapLoadLock)
                    {
                        return;
                    }

                    // Only the toggle being switched on changes the directory; the one being
                    // switched off by the group is ignored.
                    if (value)
                    {
                        CurrentMapsType = typeNameItem;
                    }
                });
            });
        }

        /// <summary>
        /// Matches toggles by their Select label text and only switches a match on, leaving the
        /// ToggleGroup to switch the others off; when nothing matches, the toggles stay as they
        /// are.
        /// </summary>
        private void UpdateMapsTypeStatus()
        {
            List<Transform> childTrans = mapsTypeGroup.transform.GetChildCollection();

            childTrans.ForEach((item) =>
            {
                if (item.Find("Select").GetComponent<Text>().text == CurrentMapsType)
                {
                    item.GetComponent<Toggle>().isOn = true;
                }
            });

            // Adding and deleting are only allowed inside a directory the user created.
            delMapsBtn.interactable = !inDirectoryList.Contains(CurrentMapsType);
            addMapsBtn.interactable = !inDirectoryList.Contains(CurrentMapsType);
        }

        /// <summary>
        /// Builds the tile list from two sets: records with factory_user set, and records owned by
        /// the current agency, both converted to Guids by design_name.
        /// </summary>
        private void RefrenceMaps()
        {
            AsyncGameObjectSingleton.GetInstance().DestroyObject(mapItemGroup);

            // Returns when Init has not created the list yet.
            if (selectGuid == null)
            {
                return;
            }
            selectGuid.Clear();

            //销毁所有子物体，本地与远端都有的地图由远端数据决定
            //取出本地数据的地图名列表,对远端数据进行判断,取出与厂家有关的内容
            var localMapName = VirtualCCHelper.CurrentMapData.Where((item) => item.factory_user == true).Select((item) => item.design_name).Distinct().ToList().ConvertAll(VirtualCCHelper.GetGuid);

            // Records owned by the current agency, in any directory.
            var remoteMapName = VirtualCCHelper.CurrentMapData.Where((item) => item.user_id == VirtualCCHelper.CurrentAgencyId).Select((item) => item.design_name).Distinct().ToList().ConvertAll(VirtualCCHelper.GetGuid);

            List<Guid> resultList = localMapName;
            // "全部" shows both sets joined, "厂家图库" shows only the factory records, and any other
            // name shows the agency's records whose catelog_name equals it; e.g. factory {g1} and
            // agency {g1,g2} give g1, g2 under "全部".
            if (CurrentMapsType == "全部")
            {
                resultList = localMapName.Union(remoteMapName).ToList();
            }
            else if (CurrentMapsType == "厂家图库")
            {
                resultList = localMapName;
            }
            else
            {
                resultList = VirtualCCHelper.CurrentMapData.Where((item) =>
               {
                   return item.user_id == VirtualCCHelper.CurrentAgencyId && item.catelog_name == CurrentMapsType;
               }).Select((item) => item.design_name).Distinct().ToList().ConvertAll(VirtualCCHelper.GetGuid);
            }
            resultList.ForEach((item) =>
            {
                GameObject mapItem = Instantiate(mapItemPrefab) as GameObject;

                mapItem.transform.SetParent(mapItemGroup.transform);
                //防止因为替换的文本长度不同而引起的UI放缩
                mapItem.transform.localScale = Vector3.one;

                // The thumbnail path is MapsFolderPath + the Guid's string + "L.png", loaded at
                // 340 by 250.
                AsyncLoadImageSingleton.Instance.LoadRawImage(mapItem.transform.Find("MapPicture").GetComponent<RawImage>(), VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(item) + "L.png", 340, 250);

                // The creation time comes from MapsDataDB; a tile without a matching entry keeps
                // the prefab's text.
                MapData mapData = VirtualCCHelper.MapsDataDB.MapDataList.Find((dataItem) =>
                {
                    return dataItem.Guid == item;
                });

                if (mapData != null)
                {
                    //设置时间
                    mapItem.transform.Find("Info").gameObject.GetComponent<Text>().text = mapData.CreateTime;
                }

                // The Contains checks keep selectGuid free of duplicates however often a toggle
                // flips.
                mapItem.transform.Find("IsSelect").GetComponent<Toggle>().OnValueChangedAsObservable().Subscribe((value) =>
                {
                    if (value)
                    {
                        if (!selectGuid.Contains(item))
                        {
                            selectGuid.Add(item);
                        }
                    }
                    else
                    {
                        if (selectGuid.Contains(item))
                        {
                            selectGuid.Remove(item);
                        }
                    }
                });
            });
            // Released only after every tile exists, so the directory toggles start responding
            // from here on.
            mapLoadLock = false;
        }

        //刷新地图集目录状态
        private void RefrenceMapsTypeDirectory()
        {
            // Opens the directory manager listing "厂家图库", the agency's catalogs and the session
            // directories; "全部" is left out.
            selfGameObject.SetActive(true);

            directoryMgrPanel.SetActive(true);

            //重新生成目录列表
            gameObjectSingletonMgr.DestroyObject(directoryMgrPanelGroup);
            // Starting from "厂家图库" puts it first, and Union drops any catalog with the same name.
            List<string> typeNameList = new List<string> { "厂家图库" };
            List<string> tempList = VirtualCCHelper.CurrentMapData.Where((item) => item.user_id == VirtualCCHelper.CurrentAgencyId).Select((item) => item.catelog_name).Distinct().ToList();
            typeNameList = typeNameList.Union(tempList).ToList();

            typeNameList = typeNameList.Union(tempDirectoryNameList).ToList();


            typeNameList.ForEach((typeNameItem) =>
            {
                GameObject instantiateItem = Instantiate(directoryMgrItemPrefab) as GameObject;

                instantiateItem.transform.SetParent(directoryMgrPanelGroup.transform);

                instantiateItem.transform.Find("Info").GetComponent<Text>().text = typeNameItem;
                // Each row's Del button is made non-interactable here, so clicking it does
                // nothing.
                instantiateItem.transform.Find("Del").GetComponent<Button>().interactable = false;

                //目录不再显示删除
                instantiateItem.GetComponentInChildren<Button>().OnClickAsObservable().Subscribe((_) =>
                {
                    //实例化出深度确认窗体
                    GameObject identifyConfirmmInstantiate = Instantiate(identifyPrefab) as GameObject;

                    //显示确认界面
                    identifyConfirmmInstantiate.SetActive(true);

                    // A new confirmation window is created on every click; without the manager
                    // component, no prompt or delete follows.
                    IdentifyConfirmManager identifyConfirmManager = identifyConfirmmInstantiate.GetComponent<IdentifyConfirmManager>();

                    if (identifyConfirmManager != null)
                    {
                        //更改提示信息
                        identifyConfirmManager.UpdateLabel("是否删除 " + typeNameItem + " 目录？");

                        // The handler runs only for a positive answer; a negative answer leaves
                        // everything unchanged.
                        identifyConfirmManager.OnIdentifyConfirm += (value) =>
                           {
                               if (!value)
                               {
                                   return;
                               }
                               Debug.Log("Del Directory " + typeNameItem);

                               /**
                               * 删除目录操作是通过判断Type进行删除
                               * 所以切换目录到全部
                               */
                               CurrentMapsType = "全部";

                               // Matches the current agency's drawings whose catelog_name equals the directory.
                               List<string> tempMapList = VirtualCCHelper.CurrentMapData.Where((mapData) => mapData.user_id == VirtualCCHelper.CurrentAgencyId && mapData.catelog_name == typeNameItem).Select((mapItem) => mapItem.design_name).ToList();
                               // ToList never returns null, so an empty directory simply deletes
                               // nothing.
                               if (tempMapList == null)
                               {
                                   return;
                               }

                               //本地数据库的地图数据也会全部删除
                               tempMapList.ForEach((item) =>
                               {
                                   cc_design_mobile targetMapData = VirtualCCHelper.CurrentMapData.Find((mapData) =>
                                   {
                                       // Returns the first record with this design_name inside the
                                       // current agency's directory being deleted.
                                       return mapData.design_name == item && mapData.catelog_name == typeNameItem && mapData.user_id == VirtualCCHelper.CurrentAgencyId;
                                   });
                                   // Records already removed by an earlier response are no longer
                                   // found and are skipped.
                                   if (targetMapData == null)
                                   {
                                       return;
                                   }

                                   // Each drawing of the directory is deleted remotely on its own;
                                   // the directory drops out of the lists once no agency record
                                   // names it, unless it is still in the session list.
                                   VirtualCCHelper.Request_DelCCDesignMobile(targetMapData.id, (req, res) =>
                                   {
                                       if (res != null && res.IsSuccess)
                                       {
                                           VirtualCCHelper.CurrentMapData.Remove(targetMapData);

                                           //删除本地
                                           MapOp.Map_Delete(targetMapData.design_name);
                                           Debug.Log("删除成功");
                                           // All three lists are rebuilt after every single
                                           // successful delete, so the manager panel is recreated
                                           // once per drawing removed.
                                           RefrenceMapsType();
                                           RefrenceMaps();
                                           RefrenceMapsTypeDirectory();

                                       }
                                       else
                                       {
                                           InfoSignal.Dispatch("删除远端错误！");
                                       }
                                   }).Send();
                               });
                           };
                    }
                });
            });
        }
        #endregion
    }
}
