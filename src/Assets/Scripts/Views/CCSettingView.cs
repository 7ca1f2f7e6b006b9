/*
 * Drives a settings screen with four tabs: glass sash, screen sash, data clearing and parameters.
 * On the two sash tabs it builds two lists. The left list has one button per leaf-count key in
 * VirtualCCHelper.SettingDB. The right list has one toggle per opening-way sprite loaded from a
 * Resources folder chosen by sashType and the current count. Toggling a sprite adds or removes a
 * GALSARENOpenWayItem in both the per-count dictionary and the flat list, then persists through
 * SyncSettingDB. The data tab asks for confirmation before deleting project, product or order
 * data, or all of it, and then signals listeners to reload.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using m = strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Views
{
    public class CCSettingView : m.View
    {

        public GameObject settingViewGameObject;
        public GameObject TargetGroup1;
        /// <summary>
        /// Loaded in Awake; InitProduce1 and InitProduce2 instantiate these, so they rely on Awake
        /// having run first.
        /// </summary>
        private UnityEngine.Object _itemPrefab1;
        public GameObject TargetGroup2;
        private UnityEngine.Object _itemPrefab2;
        public GameObject boShanButtonGameObject;
        public GameObject shaShanButtonGameObject;
        public GameObject dataButtonGameObject;
        public GameObject paraButtonGameObject;
        public GameObject RightPanelPanelGameObject;
        public GameObject DataSettingPanelGameObject;
        public GameObject noticeViewGameObject;
        public GameObject confirmViewGameObject;
        public GameObject ParaSettingPanel;
        /// <summary>
        /// Each sash type keeps its own selected leaf count, so switching tabs restores the last
        /// count picked for that type; both start at 2.
        /// </summary>
        private int boShanCount = 2;
        private int shaShanCount = 2;
        private int currentShanShuIndex;
        /// <summary>
        /// Selects which SettingDB dictionary and flat list, which count field and which texture
        /// folder both lists use.
        /// </summary>
        private SashType sashType = SashType.GlassSash;

        /// <summary>
        /// The count button currently highlighted; its colours are reset to white and black when
        /// another count is clicked.
        /// </summary>
        private GameObject preItemPrefab1;

        /// <summary>
        /// Dispatched after projects are cleared so listeners can reload project data.
        /// </summary>
        [Inject]
        public MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad { get; set; }

        /// <summary>
        /// Dispatched after products are cleared.
        /// </summary>
        [Inject]
        public MS_Main_DataLoad ms_Main_DataLoad { get; set; }
        
        internal void Init()
        {

        }

        private void Awake()
        {
            _itemPrefab1 = Resources.Load("Prefab/UI/ShanShuItem", typeof(GameObject));
            _itemPrefab2 = Resources.Load("Prefab/UI/ShanTypeItem", typeof(GameObject));
        }

        private void InitProduce1()
        {
            Debug.Log("CCSettingView InitProduce1");
            // Destroy is deferred to the end of the frame, so the old items still count as
            // children for the rest of this call.
            for (int i = TargetGroup1.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(TargetGroup1.transform.GetChild(i).gameObject);
            }

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            // Keys are leaf counts stored as strings, and each value is the list of opening ways
            // chosen for that count.
            Dictionary<string, List<GALSARENOpenWayItem>> dictList = null;
            if (sashType == SashType.GlassSash)
            {
                dictList = VirtualCCHelper.SettingDB.boShanDict;
            }
            else if (sashType == SashType.ScreenSash)
            {
                dictList = VirtualCCHelper.SettingDB.shaShanDict;
            }

            // The image list is built from the stored count before the loop, so it is filled even
            // when no key matches that count; the loop rebuilds it again when one does.
            InitProduce2();

            foreach (KeyValuePair<string, List<GALSARENOpenWayItem>> kvp in dictList)
            {
                GameObject _item = (GameObject)Instantiate(_itemPrefab1);


                // dirName and _item are declared inside the loop body, so each click listener
                // captures its own key and its own button.
                string dirName = kvp.Key;
                _item.name = "Item-" + dirName;
                _item.transform.SetParent(TargetGroup1.transform);
                _item.transform.localScale = Vector3.one;
                Button bt = _item.GetComponentInChildren<Button>();
                // A click stores the parsed key as the current type's count, rebuilds the images
                // and moves the highlight; for example, clicking "3" on the glass tab sets
                // boShanCount to 3 and loads GlassSashLeaf/3/.
                bt.onClick.AddListener(delegate ()
                {
                    if (sashType == SashType.GlassSash)
                    {
                        // Keys must parse as integers; a non-numeric key makes int.Parse throw
                        // FormatException here and at the highlight checks below.
                        boShanCount = int.Parse(dirName);
                    }
                    else if (sashType == SashType.ScreenSash)
                    {
                        shaShanCount = int.Parse(dirName);
                    }
                    InitProduce2();

                    // Unity's overloaded null check treats a destroyed object as null, so a button
                    // left over from a previous build is skipped rather than recoloured.
                    if (preItemPrefab1 != null )
                    {
                        preItemPrefab1.GetComponent<Image>().color = Color.white;
                        preItemPrefab1.GetComponentInChildren<Text>().color = Color.black;
                    }

                    preItemPrefab1 = _item;
                    preItemPrefab1.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
                    preItemPrefab1.GetComponentInChildren<Text>().color = Color.white;

                });

                // The label is the key followed by a single suffix character.
                _item.GetComponentInChildren<UnityEngine.UI.Text>().text = dirName + "扇";


                // If no key equals the stored count, nothing is highlighted and the opening-way
                // list shows the images for the stored count of this sash type.
                if (sashType == SashType.GlassSash)
                {
                    // With boShanCount 2 and keys "2", "3" and "4", only the "2" button starts
                    // highlighted and becomes preItemPrefab1.
                    if (int.Parse(dirName) == boShanCount)
                    {
                        InitProduce2();

                        preItemPrefab1 = _item;
                        preItemPrefab1.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
                        preItemPrefab1.GetComponentInChildren<Text>().color = Color.white;
                    }
                }
                else if (sashType == SashType.ScreenSash)
                {
                    if (int.Parse(dirName) == shaShanCount)
                    {
                        InitProduce2();

                        preItemPrefab1 = _item;
                        preItemPrefab1.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
                        preItemPrefab1.GetComponentInChildren<Text>().color = Color.white;
                    }
                }
            }


        }

        private void InitProduce2()
        {
            Debug.Log("CCSettingView InitProduce2");
            // Stops any coroutines running on this component before the image list is replaced.
            StopAllCoroutines();
            for (int i = TargetGroup2.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(TargetGroup2.transform.GetChild(i).gameObject);
            }

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            string path = null;

            if (sashType == SashType.GlassSash)
            {
                // For example, boShanCount 4 gives "Textures/SashOpenWay/GlassSashLeaf/4/".
                path = "Textures/SashOpenWay/GlassSashLeaf/" + boShanCount + "/";
            }
            else if (sashType == SashType.ScreenSash)
            {
                path = "Textures/SashOpenWay/ScreenSashLeaf/" + shaShanCount + "/";
            }
            // An empty or missing folder yields an empty array, so the right list stays empty.
            UnityEngine.Object[] spriteArray = Resources.LoadAll(path, typeof(Sprite));

            for (int i = 0; i < spriteArray.Length; i++)
            {
                // Each sprite becomes one toggle item, and its name is the identity used to find
                // the matching stored node.
                GameObject _item = (GameObject)Instantiate(_itemPrefab2);

                _item.transform.SetParent(TargetGroup2.transform);
                _item.transform.localScale = Vector3.one;

                // The item prefab needs a child named "Image". Its sprite name is the key matched
                // against GALSARENOpenWayItem.Name.
                Image image = _item.transform.Find("Image").GetComponent<Image>();
                if (image != null)
                {
                    image.sprite = spriteArray[i] as Sprite;
                }
                Button bt = _item.GetComponent<Button>();
                // The handler reads boShanCount or shaShanCount when it is clicked, not when it
                // was built; InitProduce2 rebuilds the list on every count change, so the two
                // match.
                bt.onClick.AddListener(delegate ()
                {
                    if (sashType == SashType.GlassSash)
                    {
                        // Counts are turned into dictionary keys by string concatenation, so 3
                        // becomes "3".
                        if (VirtualCCHelper.SettingDB.boShanDict.ContainsKey(boShanCount + ""))
                        {
                            List<GALSARENOpenWayItem> list = VirtualCCHelper.SettingDB.boShanDict[boShanCount + ""];

                            GALSARENOpenWayItem selectNode = null;
                            foreach (var node in list)
                            {
                                // The first node whose Name compares equal to the sprite name is
                                // treated as the selected entry.
                                if( node.Name.CompareTo(image.sprite.name) == 0 )
                                {
                                    selectNode = node;
                                    break;
                                }
                            }

                            // A match means the item is selected, so the click removes it from
                            // both the flat list and the per-count list, keeping the two
                            // collections in step.
                            if ( selectNode != null)
                            {
                                // 删除
                                VirtualCCHelper.SettingDB.boShanList.Remove(selectNode);
                                list.Remove(selectNode);
                                _item.GetComponent<Image>().color = Color.white;
                            }
                            else
                            {
                                // 增加
                                GALSARENOpenWayItem node = new GALSARENOpenWayItem();
                                // No match means the item is not selected: a new node records the
                                // sprite name and the count as a string, for example Name "X" with
                                // shanShu "3".
                                node.Name = image.sprite.name;
                                node.shanShu = boShanCount + "";
                                list.Add(node);
                                _item.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);

                                VirtualCCHelper.SettingDB.boShanList.Add(node);
                            }
                        }
                        else
                        {
                            // The count has no key yet, so a new list holding this node is
                            // registered under it. The left list is not rebuilt here, so the new
                            // key only shows as a count button after InitProduce1 runs again.
                            GALSARENOpenWayItem node = new GALSARENOpenWayItem();
                            node.Name = image.sprite.name;
                            node.shanShu = boShanCount + "";
                            List<GALSARENOpenWayItem> newList = new List<GALSARENOpenWayItem>();
                            newList.Add(node);
                            _item.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
                            VirtualCCHelper.SettingDB.boShanList.Add(node);
                            VirtualCCHelper.SettingDB.boShanDict.Add(boShanCount + "", newList);
                        }
                    }
                    else if (sashType == SashType.ScreenSash)
                    {
                        // Same toggle as the glass branch, against shaShanDict and shaShanList.
                        if (VirtualCCHelper.SettingDB.shaShanDict.ContainsKey(shaShanCount + ""))
                        {

                            List<GALSARENOpenWayItem> list = VirtualCCHelper.SettingDB.shaShanDict[shaShanCount + ""];

                            GALSARENOpenWayItem selectNode = null;
                            foreach (var node in list)
                            {
                                if (node.Name.CompareTo(image.sprite.name) == 0)
                                {
                                    selectNode = node;
                                    break;
                                }
                            }

                            if (selectNode != null)
                            {
                                // 删除
                                VirtualCCHelper.SettingDB.shaShanList.Remove(selectNode);
                                list.Remove(selectNode);
                                _item.GetComponent<Image>().color = Color.white;
                            }
                            else
                            {
                                // 增加
                                GALSARENOpenWayItem node = new GALSARENOpenWayItem();
                                node.Name = image.sprite.name;
                                node.shanShu = shaShanCount + "";
                                list.Add(node);
                                _item.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);

                                VirtualCCHelper.SettingDB.shaShanList.Add(node);


                            }
                        }
                        else
                        {
                            GALSARENOpenWayItem node = new GALSARENOpenWayItem();
                            node.Name = image.sprite.name;
                            node.shanShu = shaShanCount + "";
                            List<GALSARENOpenWayItem> newList = new List<GALSARENOpenWayItem>();
                            newList.Add(node);
                            _item.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
                            VirtualCCHelper.SettingDB.shaShanList.Add(node);
                            VirtualCCHelper.SettingDB.shaShanDict.Add(shaShanCount + "", newList);
                        }
                    }

                    // 更新本地数据库
                    VirtualCCHelper.SettingDB.SyncSettingDB();
                });

                // On build, an item starts highlighted when a node with its sprite name is already
                // stored under the current count.
                if (sashType == SashType.GlassSash)
                {
                    if (VirtualCCHelper.SettingDB.boShanDict.ContainsKey(boShanCount + ""))
                    {
                        List<GALSARENOpenWayItem> list = VirtualCCHelper.SettingDB.boShanDict[boShanCount + ""];
                        foreach (var node in list)
                        {
                            if (node.Name.CompareTo(image.sprite.name) == 0)
                            {
                                _item.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
                                break;
                            }
                        }
                    }
                }
                else if (sashType == SashType.ScreenSash)
                {
                    if (VirtualCCHelper.SettingDB.shaShanDict.ContainsKey(shaShanCount + ""))
                    {

                        List<GALSARENOpenWayItem> list = VirtualCCHelper.SettingDB.shaShanDict[shaShanCount + ""];
                        foreach (var node in list)
                        {
                            if (node.Name.CompareTo(image.sprite.name) == 0)
                            {
                                _item.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only hides the view; the lists remain and are rebuilt by OnEnable the next time the view
        /// is shown, if the right panel is active then.
        /// </summary>
        public void onBackButtonClicked()
        {
            settingViewGameObject.SetActive(false);

            
        }

        /// <summary>
        /// Highlights this tab, resets the others, switches to glass sashes and rebuilds both lists
        /// before showing the list panel.
        /// </summary>
        public void onBoShanButtonClicked()
        {
            boShanButtonGameObject.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
            boShanButtonGameObject.GetComponentInChildren<Text>().color = Color.white;
            shaShanButtonGameObject.GetComponent<Image>().color = Color.white;
            shaShanButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            dataButtonGameObject.GetComponent<Image>().color = Color.white;
            dataButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            paraButtonGameObject.GetComponent<Image>().color = Color.white;
            paraButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            paraButtonGameObject.GetComponent<Image>().color = Color.white;
            paraButtonGameObject.GetComponentInChildren<Text>().color = Color.black;

            sashType = SashType.GlassSash;
            // Both lists are built from sashType, so it must be set before this call.
            InitProduce1();

            RightPanelPanelGameObject.SetActive(true);
            DataSettingPanelGameObject.SetActive(false);
            ParaSettingPanel.SetActive(false);
        }

        /// <summary>
        /// Same as the glass tab but for screen sashes, which use shaShanCount and the
        /// ScreenSashLeaf folder.
        /// </summary>
        public void onShaShanButtonClicked()
        {
            boShanButtonGameObject.GetComponent<Image>().color = Color.white;
            boShanButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            shaShanButtonGameObject.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
            shaShanButtonGameObject.GetComponentInChildren<Text>().color = Color.white;
            dataButtonGameObject.GetComponent<Image>().color = Color.white;
            dataButtonGameObject.GetComponentInChildren<Text>().color = Color.black;

            paraButtonGameObject.GetComponent<Image>().color = Color.white;
            paraButtonGameObject.GetComponentInChildren<Text>().color = Color.black;

            sashType = SashType.ScreenSash;
            InitProduce1();

            RightPanelPanelGameObject.SetActive(true);
            DataSettingPanelGameObject.SetActive(false);
            ParaSettingPanel.SetActive(false);
        }


        /// <summary>
        /// Rebuilds only when the sash list panel is showing, so reopening on the data or parameter
        /// tab does not load sprites.
        /// </summary>
        void OnEnable()
        {
            if (RightPanelPanelGameObject.activeInHierarchy)
            {
                InitProduce1();
            }
        }

        /// <summary>
        /// Shows the data-clearing panel; the sash lists are not rebuilt.
        /// </summary>
        public void onDataSettingButtonClicked()
        {
            boShanButtonGameObject.GetComponent<Image>().color = Color.white;
            boShanButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            shaShanButtonGameObject.GetComponent<Image>().color = Color.white;
            shaShanButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            dataButtonGameObject.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
            dataButtonGameObject.GetComponentInChildren<Text>().color = Color.white;

            paraButtonGameObject.GetComponent<Image>().color = Color.white;
            paraButtonGameObject.GetComponentInChildren<Text>().color = Color.black;

            RightPanelPanelGameObject.SetActive(false);
            DataSettingPanelGameObject.SetActive(true);
            ParaSettingPanel.SetActive(false);
        }

        private void showNotice(string content)
        {
            // Expects a CCMainNoticeView on noticeViewGameObject.
            CCMainNoticeView vc = noticeViewGameObject.GetComponent <CCMainNoticeView>();

            vc.showDialog("提示", content, 1.0f);
        }

        /// <summary>
        /// Nothing is deleted here; deletion runs only in the delegate added to onOkButton.
        /// </summary>
        public void onClearPrjectButtonClicked()
        {
            CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
            confirmView.showDialog("提示", "确定删除所有项目数据吗?");
            confirmView.removeAllDelegate();
            confirmView.onOkButton += delegate
            {
                clearProject();
                showNotice("清除数据成功");
            };
        }

        /// <summary>
        /// Deletes each project category's map files and its folder, empties and saves the category
        /// list, clears the ERP colour data and the current category, then signals a project
        /// reload.
        /// </summary>
        private void clearProject()
        {

            foreach (GALSARENProjectCategoryInfo node in VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList)
            {
                foreach (GALSARENMapInfo mapInfo in node.productList)
                {
                    mapInfo.DeleteFiles();
                }
                node.productList.Clear();

                // For example, a LocalDBFolderPath of "R" and a subdirectory name of "p1" give
                // "R/p1/".
                string subDir = VirtualCCHelper.LocalDBFolderPath + "/" + node.getSubDirName() + "/";

                // Directory.Delete throws when the folder is absent, so it is checked first;
                // Delete(true) removes the contents recursively.
                if (Directory.Exists(subDir))
                {

                    DirectoryInfo dirInfo = new DirectoryInfo(subDir);
                    dirInfo.Delete(true);
                }
            }

            // The outer list is cleared only after the loop, because changing a List during
            // foreach throws InvalidOperationException.
            VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList.Clear();
            VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();

            // dataList is set to null rather than emptied before the colour data is saved.
            VirtualCCHelper.CurrentERPColorData.dataList = null;
            VirtualCCHelper.CurrentERPColorData.SyncData();

            VirtualCCHelper.currentProjectCategory = null;
            
            ms_Main_ProjectDataLoad.Dispatch();
            
        }

        public void onClearPrductButtonClicked()
        {
            CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
            confirmView.showDialog("提示", "确定删除所有窗型数据吗?");
            confirmView.removeAllDelegate();
            confirmView.onOkButton += delegate
            {
                clearProduct();
                showNotice("清除数据成功");
            };
        }

        /// <summary>
        /// Deletes each product category's map files, empties and saves the category list, then
        /// drops the data object and the current category and signals a data reload.
        /// </summary>
        private void clearProduct()
        {
            foreach (GALSARENProductCategoryInfo node in VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList)
            {
                foreach (GALSARENMapInfo mapInfo in node.productList)
                {
                    mapInfo.DeleteFiles();
                }
                node.productList.Clear();
            }

            VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList.Clear();
            VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();

            // This must come after SyncProductCategory, which is called on this same object; code
            // that reads ProductCategoryInfoData afterwards has to allow for null.
            VirtualCCHelper.ProductCategoryInfoData = null;
            VirtualCCHelper.currentProductCategory = null;

            ms_Main_DataLoad.Dispatch();
        }

        public void onClearOrderButtonClicked()
        {
            CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
            confirmView.showDialog("提示", "确定删除所有订单数据吗?");
            confirmView.removeAllDelegate();
            confirmView.onOkButton += delegate
            {
                clearOrder();
                showNotice("清除数据成功");
            };

        }

        /// <summary>
        /// Deletes each order's files, saves the emptied order list, removes the ImageCache folder,
        /// then empties and saves the main order list.
        /// </summary>
        private void clearOrder()
        {
            foreach (GALSARENOrderInfo orderInfo in VirtualCCHelper.OrderDB.LocalOrderList)
            {
                orderInfo.DeleteFiles();
            }
            // Cleared after the loop for the same enumeration rule as clearProject.
            VirtualCCHelper.OrderDB.LocalOrderList.Clear();
            SyncOrder();


            // No separator is inserted, so this path relies on LocalDBFolderPath ending with one.
            string fullDirPath = VirtualCCHelper.LocalDBFolderPath + "ImageCache/";

            if (Directory.Exists(fullDirPath))
            {

                DirectoryInfo dirInfo = new DirectoryInfo(fullDirPath);
                dirInfo.Delete(true);
            }

            VirtualCCHelper.MainOrderDB.LocalMainOrderList.Clear();
            SyncMainOrder();

        }

        
        /// <summary>
        /// Writes MainOrderDB as UTF-8 JSON to ConfigFolderPath plus the file name; if MainOrderDB
        /// is null, nothing is written.
        /// </summary>
        void SyncMainOrder()
        {
            if (VirtualCCHelper.MainOrderDB != null)
            {
                //无配置文件时，新建
                string config = JsonUtility.ToJson(VirtualCCHelper.MainOrderDB);
                String fullpath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMainOrderInfoFileName;
                // FileMode.Create truncates an existing file or creates a new one, so the file
                // always holds exactly the new JSON.
                FileStream fs = new FileStream(fullpath, FileMode.Create);
                var buffer1 = System.Text.Encoding.UTF8.GetBytes(config);
                fs.Write(buffer1, 0, buffer1.Length);

                if (fs != null)
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// Same as SyncMainOrder but for OrderDB and its own file name.
        /// </summary>
        void SyncOrder()
        {
            if (VirtualCCHelper.OrderDB != null)
            {
                //无配置文件时，新建
                string config = JsonUtility.ToJson(VirtualCCHelper.OrderDB);
                String fullpath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalOrderInfoFileName;
                FileStream fs = new FileStream(fullpath, FileMode.Create);
                var buffer1 = System.Text.Encoding.UTF8.GetBytes(config);
                fs.Write(buffer1, 0, buffer1.Length);

                if (fs != null)
                {
                    fs.Close();
                }
            }

        }
 
        /// <summary>
        /// After confirmation, runs the three clears in turn, marks server data as unsynced,
        /// deletes the local data folder and reloads the first scene.
        /// </summary>
        public void onClearAllButtonClicked()
        {
            CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
            confirmView.showDialog("提示", "确定删除所有数据吗? 删除后需要重新登录软件");
            confirmView.removeAllDelegate();
            confirmView.onOkButton += delegate
            {
                clearProject();
                clearProduct();
                clearOrder();
                
                // The Substring drops the last character of LocalDBFolderPath before DelectDir
                // gets it, so "R/db/" is passed as "R/db".
                VirtualCCHelper.IsCompleteSyncServerData = false;
                // 删除数据缓存
                VirtualCCHelper.DelectDir(VirtualCCHelper.LocalDBFolderPath.Substring(0, VirtualCCHelper.LocalDBFolderPath.Length - 1));

                // Scene index 0 is the first scene in the build settings, so the app starts over
                // with its local data removed.
                SceneManager.LoadScene(0);
            };
            
        }

        /// <summary>
        /// Shows only the parameter panel and highlights its tab; no lists are rebuilt.
        /// </summary>
        public void onParaSettingButtonClicked()
        {
            boShanButtonGameObject.GetComponent<Image>().color = Color.white;
            boShanButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            shaShanButtonGameObject.GetComponent<Image>().color = Color.white;
            shaShanButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            dataButtonGameObject.GetComponent<Image>().color = Color.white;
            dataButtonGameObject.GetComponentInChildren<Text>().color = Color.black;
            paraButtonGameObject.GetComponent<Image>().color = new Color(254f / 255f, 123f / 255f, 79f / 255f);
            paraButtonGameObject.GetComponentInChildren<Text>().color = Color.white;

            RightPanelPanelGameObject.SetActive(false);
            DataSettingPanelGameObject.SetActive(false);
            ParaSettingPanel.SetActive(true);
        }
    }

}
