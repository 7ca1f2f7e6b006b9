/*
 * Drives the main screen, which has two tabs chosen by VirtualCCHelper.type: 1 for project
 * categories and 2 for product templates. Every edit (import, copy, rename, delete, QR-scan
 * import) works the same way. It copies an item's five files on disk, clones its GALSARENMapInfo into
 * the current category's productList, syncs the category data where the code calls for it, and
 * then dispatches ProjectDataLoad or ProductDataLoad so subscribers redraw the list. Most state is
 * shared through the static VirtualCCHelper, so the current category must be chosen before these
 * actions. Confirm, rename and import dialogs get their handlers cleared and re-added on each
 * open.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Unity UI view bound through StrangeIoC; the public fields are scene references and must be
    /// assigned in the inspector before Init runs.
    /// </summary>
    public class CCMainView : strange.extensions.mediation.impl.View
    {
        // *** models ***
        public GameObject projectGameObject;
        public GameObject mapGameObject;
        public GameObject projectButtonGameObject;
        public GameObject mapButtonGameObject;
        /// <summary>
        /// True after Init and after either select button; set false only by onCancelButtonClicked.
        /// </summary>
        public bool isSelect;
        public GameObject topRightGameObject_product;
        public GameObject topRight1GameObject_product;
        public GameObject topRightGameObject_project;
        public GameObject moveToViewGameObject;
        public GameObject renameViewGameObject;
        public GameObject getnameViewGameObject;
        public GameObject noticeViewGameObject;
        public GameObject confirmViewGameObject;
        public GameObject mineViewGameObject;
        public GameObject orderUIGameObject;
        public GameObject SendOrderBtnObj;
        public GameObject importGameObject;
        public GameObject ShowObject;
        public Button CloseShowBtn;
        public Slider SliderBtn;
        public GridLayoutGroup GridLayoutGroup;
        public GameObject ShowObjectGroup;
        public Button sendOrderBtn;
        public GameObject CameraObject;
        public QRScaner qrSaner;
        public GameObject remoteGameObject;
        public RemoteDataMgr remoteDataMgr;
        // *** data ***
        private UnityEngine.Object _showItemPrefab = null;
        /// <summary>
        /// Both flags start true in Init so the first switch to each tab always dispatches a load;
        /// each is cleared after its own first dispatch.
        /// </summary>
        private bool needRefreshProject;
        private bool needRefreshProduct;
        internal void Init()
        {
            // Registers this GameObject globally as the main GUI and clears any stored confirm
            // GUI, so other code that reads VirtualCCHelper sees this screen.
            Assets.Scripts.Comm.VirtualCCHelper.MainGUI = this.gameObject;
            Assets.Scripts.Comm.VirtualCCHelper.ConfirmGUI = null;

            Assets.Scripts.Comm.VirtualCCHelper.MainItemSelectMode = false;
            isSelect = true;
    
            needRefreshProject = true;
            needRefreshProduct = true;
            // Prefab for one thumbnail cell in the show panel; Resources.Load returns null if the
            // asset is absent, and the per-item try block in DoOpenShowPanel then swallows the
            // failing Instantiate.
            _showItemPrefab = Resources.Load("Prefab/UI/ShowItem1", typeof(GameObject));
            CloseShowBtn.onClick.AddListener(() => {
                DoCloseShowPanel();
            });
            // The listener is attached before the saved value is assigned below, so assigning it
            // triggers the resize whenever the stored value differs from the slider's current one.
            SliderBtn.onValueChanged.AddListener((float value) => {
                SliderValueChange(value);
            });
            // Restores the thumbnail size last stored under the "ShowDraw" key; 0 means the
            // smallest cell size.
            SliderBtn.value = PlayerPrefs.GetFloat("ShowDraw", 0);
            ShowObject.SetActive(false);
            // The send-order button is disabled only when ServerPath equals this exact string.
            sendOrderBtn.interactable = Assets.Scripts.Comm.VirtualCCHelper.ServerPath != "Wincc_zhucekongjian024";
            // Decoded QR text is treated as a template MapName. Scanning only starts from
            // onOpenCameraClicked, which requires a current project category, so
            // currentProjectCategory is non-null here.
            qrSaner.OnDecodSuccessHandler += (string content) => {
                Debug.Log(content);
                // Scanning is stopped and the camera hidden before any lookup, so a result that
                // matches nothing still closes the scanner.
                qrSaner.StopScanQRCode();
                CameraObject.SetActive(false);
                // The content "close" ends the scan without importing anything.
                if(content != "close")
                {
                    var categoryList = Assets.Scripts.Comm.VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList;
                    // Picks the first product category whose name contains "factorymaps"
                    // case-insensitively; if none matches, nothing is imported.
                    GALSARENProductCategoryInfo category = categoryList.Find(item => item.Name.ToLower().Contains("factorymaps".ToLower()));
                    if (category != null)
                    {
                        GALSARENMapInfo mapInfo = category.productList.Find(item => item.MapName == content);
                        if (mapInfo != null)
                        {
                            // New base name is the project category name plus the current time to
                            // the second; getAvailableName below adds or bumps a numeric suffix if
                            // that file already exists.
                            string newName = string.Format("{0}-{1:yyyy-MMdd-HHmmss}", VirtualCCHelper.currentProjectCategory.Name, DateTime.Now);
                            var mapName = mapInfo.MapName;
                            var srcSubPath = VirtualCCHelper.MapsFolderPath + mapName;
                            var dirName = VirtualCCHelper.currentProjectCategory.getSubDirName();
                            var destFileName = getAvailableName(VirtualCCHelper.LocalDBFolderPath + dirName + "/", newName);
                            var destSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + destFileName;
                            var destDir = VirtualCCHelper.LocalDBFolderPath + dirName + "/";
                            if (!System.IO.Directory.Exists(destDir))
                            {
                                System.IO.Directory.CreateDirectory(destDir);
                            }
                            // File.Copy does not overwrite, so every destination must be free. The
                            // name was checked against the main file only; the thumbnail and data
                            // files follow it with the suffixes S.png, L.png, CCData and WHData.
                            System.IO.File.Copy(srcSubPath, destSubPath);
                            System.IO.File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                            System.IO.File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                            System.IO.File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                            System.IO.File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                            // The clone keeps the template's other properties but takes the new
                            // file name, is flagged as a project item and is stamped with the
                            // import time.
                            GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                            item.MapName = destFileName;
                            item.isProject = true;
                            item.dateTime = DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                            VirtualCCHelper.currentProjectCategory.productList.Add(item);
                            // Persists the category list before leaving the screen; JsonFileName
                            // tells the next level which file to open. The draw scene reads
                            // MapsFolderPath + JsonFileName, and the copy sits in the project's
                            // folder beside MapsFolder.
                            VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                            VirtualCCHelper.JsonFileName = "../" + dirName + "/" + item.MapName;
                            var levelSelect = GetComponent<LevelSelect>();
                            // Level 2 is also where onAddButtonClicked and the remote-data handler
                            // send the user.
                            levelSelect.JumpLevel(2);
                        }
                    }
                }
            };
            CameraObject.SetActive(false);
            // Remote data only leads to level 2 on the projects tab with a category chosen; on the
            // products tab the event does nothing.
            remoteDataMgr.OnLoadRemoteDataEvent += (path) => {
                if (VirtualCCHelper.type == 1)
                {
                    if (VirtualCCHelper.currentProjectCategory != null)
                    {
                        VirtualCCHelper.JsonFileName = null;
                        var levelSelect = GetComponent<LevelSelect>();
                        levelSelect.JumpLevel(2);
                        remoteGameObject.SetActive(false);
                    }
                    else
                    {
                        ShowNotice("请先选择操作目录");
                    }
                }
            };
            // The remote panel starts hidden and is only shown by DoLoadRemoteData.
            remoteGameObject.SetActive(false);
            // The tab switch runs in a coroutine so it happens after Init returns.
            StartCoroutine(LoadData());
        }
        void Update()
        {
            // Pressing T imports a fixed template name without scanning. It needs
            // currentProjectCategory to be set, reads the source from LocalDBFolderPath and
            // refreshes the list instead of changing level.
            if(Input.GetKeyDown(KeyCode.T))
            {
                var content = "FactoryMaps-2019-0108-143339";
                Debug.Log(content);
                CameraObject.SetActive(false);
                var categoryList = Assets.Scripts.Comm.VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList;
                // Same case-insensitive category match as the QR handler.
                GALSARENProductCategoryInfo category = categoryList.Find(item => item.Name.ToLower().Contains("FactoryMaps".ToLower()));
                if (category != null)
                {
                    GALSARENMapInfo mapInfo = category.productList.Find(item => item.MapName == content);
                    if (mapInfo != null)
                    {
                        string newName = string.Format("{0}-{1:yyyy-MMdd-HHmmss}", VirtualCCHelper.currentProjectCategory.Name, DateTime.Now);
                        var mapName = mapInfo.MapName;
                        var srcSubPath = VirtualCCHelper.LocalDBFolderPath + mapName;
                        var dirName = VirtualCCHelper.currentProjectCategory.getSubDirName();
                        // getAvailableName checks the destination folder, so a second press
                        // produces a suffixed name rather than a clash.
                        var destFileName = getAvailableName(VirtualCCHelper.LocalDBFolderPath + dirName + "/", newName);
                        var destSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + destFileName;
                        var destDir = VirtualCCHelper.LocalDBFolderPath + dirName + "/";
                        if (!System.IO.Directory.Exists(destDir))
                        {
                            System.IO.Directory.CreateDirectory(destDir);
                        }
                        System.IO.File.Copy(srcSubPath, destSubPath);
                        System.IO.File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                        System.IO.File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                        System.IO.File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                        System.IO.File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                        GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                        item.MapName = destFileName;
                        item.isProject = true;
                        item.dateTime = DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        VirtualCCHelper.currentProjectCategory.productList.Add(item);
                        VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                        // Unlike the QR path, JsonFileName is not set and the user stays on this
                        // screen; the list just reloads.
                        this.ProjectDataLoad.Dispatch();
                    }
                }
            }
        }
        /// <summary>
        /// Waits 0.2 seconds, then opens whichever tab VirtualCCHelper.type names. Any type other
        /// than 1 falls through to the products tab.
        /// </summary>
        private IEnumerator LoadData()
        {
            yield return new WaitForSeconds(0.2f);
            if (VirtualCCHelper.type == 1)
            {
                this.onType1ButtonClicked();
            }
            else
            {
                this.onType2ButtonClicked();
            }
            yield return null;
        }
        /// <summary>
        /// Linearly interpolates the grid cell size between 520x390 and 1920x1440 and remembers the
        /// value. For example 0 gives 520x390, 0.5 gives 1220x915 and 1 gives 1920x1440; the 4:3
        /// aspect is kept at every value.
        /// </summary>
        private void SliderValueChange(float value)
        {
            PlayerPrefs.SetFloat("ShowDraw", value);
            var startWidth = 520.0f;
            var startHeight = 390.0f;
            var endWidth = 1920.0f;
            var endHeight = 1440.0f;
            GridLayoutGroup.cellSize = new Vector2(startWidth + value * (endWidth - startWidth), startHeight + value * (endHeight - startHeight));
        }
        private void DoCloseShowPanel()
        {
            // Walks the children backwards so the index stays valid while each one is destroyed;
            // Destroy takes effect at the end of the frame.
            for (var i = ShowObjectGroup.transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(ShowObjectGroup.transform.GetChild(i).gameObject);
            }
            ShowObject.SetActive(false);
        }
        /// <summary>
        /// Fills the show panel with one large thumbnail per item of the current project category.
        /// It is not guarded against currentProjectCategory being null.
        /// </summary>
        public void DoOpenShowPanel()
        {
            ShowObject.SetActive(true);
            // Old cells are destroyed first, but Destroy is deferred, so they disappear at frame
            // end while the new cells are added this frame.
            for (var i = ShowObjectGroup.transform.childCount - 1; i >= 0; i--)
            {
                UnityEngine.Object.Destroy(ShowObjectGroup.transform.GetChild(i).gameObject);
            }
            Debug.Log("Start: " + Time.realtimeSinceStartup);
            // Each item is built inside its own try block, so a failing item is skipped and the
            // rest are still shown.
            VirtualCCHelper.currentProjectCategory.productList.ForEach(x => {
                try
                {
                    var newObj = UnityEngine.Object.Instantiate(_showItemPrefab) as GameObject;
                    newObj.name = "Item-" + x.MapName;
                    // Local scale is reset after parenting because SetParent keeps world scale by
                    // default, which would distort the cell under a scaled canvas.
                    newObj.transform.SetParent(ShowObjectGroup.transform);
                    newObj.transform.localScale = Vector3.one;
                    var img = newObj.transform.GetChild(0).GetComponent<RawImage>();
                    // Child 0 of the prefab must hold the RawImage. The texture loads
                    // asynchronously, so cells appear empty until their coroutine finishes.
                    StartCoroutine(this.LoadSprite(img, string.Format("{0}/{1}", VirtualCCHelper.currentProjectCategory.getSubDirName(), x.MapName)));
                    Debug.Log("End path: " + Time.realtimeSinceStartup);
                } 
                catch(Exception)
                { }
            });
        }
        /// <summary>
        /// On the projects tab with a category chosen it opens the remote panel; the remote-data
        /// handler in Init then continues to level 2. On the products tab it only warns when no
        /// category is chosen and never opens the panel.
        /// </summary>
        public void DoLoadRemoteData()
        {
            if (VirtualCCHelper.type == 1)
            {
                if (VirtualCCHelper.currentProjectCategory != null)
                {
                    remoteGameObject.SetActive(true);
                }
                else
                {
                    ShowNotice("请先选择操作目录");
                }
            }
            else if (VirtualCCHelper.type == 2)
            {
                if (VirtualCCHelper.currentProductCategory == null)
                {
                    ShowNotice("请先选择操作目录");
                }
            }
        }
        
        private IEnumerator LoadSprite(RawImage spriteImage, string path)
        {
            path = "file://" + VirtualCCHelper.LocalDBFolderPath + path + "L.png";

            WWW www = new WWW(path);
            yield return www;
            if (www != null && string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = www.texture;
                spriteImage.texture = www.texture;
            }
        }
        /// <summary>
        /// Shows a titled notice through the notice view with a duration argument of 1.0.
        /// </summary>
        void ShowNotice(string content)
        {
            CCMainNoticeView mainNoticeView = noticeViewGameObject.GetComponent<CCMainNoticeView>();
            mainNoticeView.showDialog("提示", content, 1.0f);
        }
        //*** Signals ***
        public strange.extensions.signal.impl.Signal ProductDataLoad = new strange.extensions.signal.impl.Signal();
        public strange.extensions.signal.impl.Signal ProjectDataLoad = new strange.extensions.signal.impl.Signal();

        /// <summary>
        /// Only acts on the projects tab. It considers every item in the current project, not only
        /// selected ones, and keeps those whose first order with the same name is not SendSuccess
        /// or that have no order yet.
        /// </summary>
        public void onSendOrderButtonClicked()
        {
            if (VirtualCCHelper.type == 1)
            {
                List<GALSARENMapInfo> selectedMapInfos = new List<GALSARENMapInfo>();
                VirtualCCHelper.currentProjectCategory.productList.ForEach(x =>
                {
                    // Orders are matched to items by OrderName equal to MapName; FirstOrDefault
                    // means only the first order with that name counts.
                    var item = VirtualCCHelper.OrderDB.LocalOrderList.Where(order => order.OrderName == x.MapName).FirstOrDefault();
                    if (item != null)
                    {
                        if (item.OrderStatus != CCOrderStatus.SendSuccess)
                        {
                            selectedMapInfos.Add(x);
                        }
                    }
                    else
                    {
                        selectedMapInfos.Add(x);
                    }
                });
                // An empty result means every item already has a successfully sent order, or the
                // category is empty; a notice is shown instead of the order panel.
                if(selectedMapInfos.Count > 0)
                {
                    List<GALSARENMapInfo> filterMapInfos = new List<GALSARENMapInfo>();
                    // Applies the same status test to the collected items; the order panel opens
                    // only if at least one item passes.
                    foreach (var mapInfo in selectedMapInfos)
                    {
                        var orderInfo = VirtualCCHelper.OrderDB.LocalOrderList.Where(item => item.OrderName == mapInfo.MapName).FirstOrDefault();
                        if (orderInfo != null)
                        {
                            if (orderInfo.OrderStatus != CCOrderStatus.SendSuccess)
                            {
                                filterMapInfos.Add(mapInfo);
                            }
                        }
                        else
                        {
                            filterMapInfos.Add(mapInfo);
                        }
                    }
                    if (filterMapInfos.Count > 0)
                    {
                        orderUIGameObject.SetActive(true);
                        orderUIGameObject.GetComponent<CCOrderDetailView>().showDialog(filterMapInfos);
                        // Clears the selected flag on the collected items and reloads, so the list
                        // redraws unselected while the order panel is open.
                        foreach (var item in selectedMapInfos)
                        {
                            item.selected = false;
                        }
                        this.ProjectDataLoad.Dispatch();
                    }
                    else
                    {
                        ShowNotice("请选择没有发送订单成功的产品");
                    }
                }
                else
                {
                    ShowNotice("没有选择操作窗型");
                }
                
            }
        }
        /// <summary>
        /// Reloads whichever list the active tab shows; other type values do nothing.
        /// </summary>
        public void onRefreshButtonClicked()
        {
            if (VirtualCCHelper.type == 1)
            {
                this.ProjectDataLoad.Dispatch();
            }
            else if (VirtualCCHelper.type == 2)
            {
                this.ProductDataLoad.Dispatch();
            }
        }
        /// <summary>
        /// Opens the import dialog for the current project. Each template the user confirms is
        /// copied from MapsFolderPath into the project's subdirectory under a fresh name and added
        /// as a project item.
        /// </summary>
        public void onImportButtonClicked()
        {
            if (VirtualCCHelper.currentProjectCategory != null)
            {
                CCMainImportView importView = importGameObject.GetComponent<CCMainImportView>();
                importView.showDialog("导入");
                // Handlers are cleared before one is added, so handlers from earlier openings of
                // the dialog never run again.
                importView.removeAllDelegate();
                importView.onOkButton += (mapInfos) => {
                    foreach (var mapInfo in mapInfos)
                    {
                        // Several templates confirmed in the same second share one base name. For
                        // instance, when the seconds segment is "093015" and that file already
                        // exists, getAvailableName parses 93015 and names the next copy with 93016
                        // as its last segment.
                        string newName = string.Format("{0}-{1:yyyy-MMdd-HHmmss}", VirtualCCHelper.currentProjectCategory.Name, DateTime.Now);
                        var mapName = mapInfo.MapName;
                        var srcSubPath = VirtualCCHelper.MapsFolderPath + mapName;
                        var dirName = VirtualCCHelper.currentProjectCategory.getSubDirName();
                        var destFileName = getAvailableName(VirtualCCHelper.LocalDBFolderPath + dirName + "/", newName);
                        var destSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + destFileName;
                        // The project's folder under LocalDBFolderPath, where the files below
                        // are written, is created when it is missing.
                        var destDir = VirtualCCHelper.LocalDBFolderPath + dirName + "/";
                        if (!System.IO.Directory.Exists(destDir))
                        {
                            System.IO.Directory.CreateDirectory(destDir);
                        }
                        System.IO.File.Copy(srcSubPath, destSubPath);
                        System.IO.File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                        System.IO.File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                        System.IO.File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                        System.IO.File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                        GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                        item.MapName = destFileName;
                        item.isProject = true;
                        item.dateTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        VirtualCCHelper.currentProjectCategory.productList.Add(item);
                    }
                    // The whole batch is synced and reloaded once, after the loop.
                    VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                    this.ProjectDataLoad.Dispatch();
                };
            }
            else
            {
                // Chooses between two notices, one for when no project exists at all and one for
                // when projects exist but none is selected.
                if(VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList.Count == 0)
                {
                    ShowNotice("请先新建项目");
                }
                else
                {
                    ShowNotice("请先选择操作目录");
                }
            }
        }
        /// <summary>
        /// Opens level 2 only when the active tab has a current category; otherwise a notice is
        /// shown.
        /// </summary>
        public void onAddButtonClicked()
        {
            if (VirtualCCHelper.type == 1)
            {
                if (VirtualCCHelper.currentProjectCategory != null)
                {
                    VirtualCCHelper.JsonFileName = null;
                    var levelSelect = GetComponent<LevelSelect>();
                    levelSelect.JumpLevel(2);
                }
                else
                {
                    ShowNotice("请先选择操作目录");
                }
            }
            else if (VirtualCCHelper.type == 2)
            {
                if (VirtualCCHelper.currentProductCategory != null)
                {
                    VirtualCCHelper.JsonFileName = null;
                    var levelSelect = GetComponent<LevelSelect>();
                    levelSelect.JumpLevel(2);
                }
                else
                {
                    ShowNotice("请先选择操作目录");
                }
            }
        }   

        /// <summary>
        /// The QR scanner can only be started on the projects tab with a category chosen, which the
        /// decode handler in Init relies on.
        /// </summary>
        public void onOpenCameraClicked()
        {
            if (VirtualCCHelper.type == 1)
            {
                if (VirtualCCHelper.currentProjectCategory != null)
                {
                    CameraObject.SetActive(true);
                    qrSaner.StartScanQRCode();
                }
                else
                {
                    ShowNotice("请先选择操作目录");
                }
            }
        }
        /// <summary>
        /// Hides the project top-right bar, sets the select flags and reloads so list items redraw
        /// under the new flags.
        /// </summary>
        public void onProjectSelectButtonClicked()
        {
            topRightGameObject_project.SetActive(false);
            isSelect = true;
            VirtualCCHelper.MainItemSelectMode = false;
            this.ProjectDataLoad.Dispatch();
        }
        /// <summary>
        /// Same as the project version, but also shows the second product bar, which
        /// onCancelButtonClicked hides again.
        /// </summary>
        public void onProductSelectButtonClicked()
        {
            topRightGameObject_product.SetActive(false);
            topRight1GameObject_product.SetActive(true);
            isSelect = true;
            VirtualCCHelper.MainItemSelectMode = false;
            this.ProductDataLoad.Dispatch();
        }

        /// <summary>
        /// Collects the selected items of the active tab and asks for confirmation with their
        /// count. On OK each is removed from the list, its files are deleted, and the category is
        /// synced and reloaded.
        /// </summary>
        public void onDeleteButtonClicked()
        {
            if (VirtualCCHelper.type == 1)
            {
                List<GALSARENMapInfo> selectedMapInfos = new List<GALSARENMapInfo>();
                foreach (var item in VirtualCCHelper.currentProjectCategory.productList)
                {
                    if (item.selected == true)
                    {
                        selectedMapInfos.Add(item);
                    }
                }
                if (selectedMapInfos.Count > 0)
                {
                    CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
                    confirmView.showDialog("提示", string.Format("确定删除“{0}”个窗型吗?", selectedMapInfos.Count));
                    confirmView.removeAllDelegate();
                    // The closure captures the list built at click time, so the items removed are
                    // the ones counted in the prompt even if selection changes before OK.
                    confirmView.onOkButton += () => {
                        foreach (var mapInfo in selectedMapInfos)
                        {
                            VirtualCCHelper.currentProjectCategory.productList.Remove(mapInfo);
                            mapInfo.DeleteFiles();
                        }
                        VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                        this.ProjectDataLoad.Dispatch();
                    };
                }
                else
                {
                    ShowNotice("没有选择操作窗型");
                }
            }
            else if (VirtualCCHelper.type == 2)
            {
                List<GALSARENMapInfo> selectedMapInfos = new List<GALSARENMapInfo>();
                foreach (var item in VirtualCCHelper.currentProductCategory.productList)
                {
                    if (item.selected == true)
                    {
                        selectedMapInfos.Add(item);
                    }
                }
                if (selectedMapInfos.Count > 0)
                {
                    CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
                    confirmView.showDialog("提示", string.Format("确定删除“{0}”个窗型吗?", selectedMapInfos.Count));
                    confirmView.removeAllDelegate();
                    confirmView.onOkButton += () => {
                        foreach (var mapInfo in selectedMapInfos)
                        {
                            VirtualCCHelper.currentProductCategory.productList.Remove(mapInfo);
                            mapInfo.DeleteFiles();
                        }
                        VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                        this.ProductDataLoad.Dispatch();
                    };
                }
                else
                {
                    ShowNotice("没有选择操作窗型");
                }
            }
        }

        /// <summary>
        /// Duplicates every selected item of the active tab next to its original under a unique
        /// name, clears the originals' selected flags and reloads. For example, copying "Door"
        /// while "Door" exists yields "Door-1", and copying "Door-1" yields "Door-2" if that is
        /// free.
        /// </summary>
        public void onCopyButtonClicked()
        {
            if (VirtualCCHelper.type == 1)
            {
                List<GALSARENMapInfo> selectedMapInfos = new List<GALSARENMapInfo>();
                foreach (var item in VirtualCCHelper.currentProjectCategory.productList)
                {
                    if (item.selected == true)
                    {
                        selectedMapInfos.Add(item);
                    }
                }
                if (selectedMapInfos.Count > 0)
                {
                    foreach (var mapInfo in selectedMapInfos)
                    {
                        var mapName = mapInfo.MapName;
                        // Project items live in the category's subdirectory under
                        // LocalDBFolderPath, so source and destination both include it.
                        var srcSubPath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() + "/" + mapName;
                        var dirName = VirtualCCHelper.currentProjectCategory.getSubDirName();
                        var destFileName = getAvailableName(VirtualCCHelper.LocalDBFolderPath + dirName + "/", mapName);
                        var destSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + destFileName;
                        var destDir = VirtualCCHelper.LocalDBFolderPath + dirName + "/";
                        if (!System.IO.Directory.Exists(destDir))
                        {
                            System.IO.Directory.CreateDirectory(destDir);
                        }
                        System.IO.File.Copy(srcSubPath, destSubPath);
                        System.IO.File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                        System.IO.File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                        System.IO.File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                        System.IO.File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                        GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                        item.MapName = destFileName;
                        item.isProject = true;
                        item.dateTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        VirtualCCHelper.currentProjectCategory.productList.Add(item);
                    }
                    foreach (var mapInfo in selectedMapInfos)
                    {
                        mapInfo.selected = false;
                    }
                    VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                    this.ProjectDataLoad.Dispatch();
                }
                else
                {
                    ShowNotice("没有选择操作窗型");
                }
            }
            else if (VirtualCCHelper.type == 2)
            {
                List<GALSARENMapInfo> selectedMapInfos = new List<GALSARENMapInfo>();
                foreach (var item in VirtualCCHelper.currentProductCategory.productList)
                {
                    if (item.selected == true)
                    {
                        selectedMapInfos.Add(item);
                    }
                }
                if (selectedMapInfos.Count > 0)
                {
                    foreach (var mapInfo in selectedMapInfos)
                    {
                        var mapName = mapInfo.MapName;
                        // Product items live directly under MapsFolderPath, with no category
                        // subdirectory.
                        var srcSubPath = VirtualCCHelper.MapsFolderPath + mapName;
                        var destFileName = getAvailableName(VirtualCCHelper.MapsFolderPath, mapName);
                        var destSubPath = VirtualCCHelper.MapsFolderPath + destFileName;
                        File.Copy(srcSubPath, destSubPath);
                        File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                        File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                        File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                        File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                        GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                        item.MapName = destFileName;
                        // The product copy stays a product item, unlike the project branch, which
                        // marks its copies as projects.
                        item.isProject = false;
                        item.dateTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                        VirtualCCHelper.currentProductCategory.productList.Add(item);
                    }
                    foreach (var mapInfo in selectedMapInfos)
                    {
                        mapInfo.selected = false;
                    }
                    VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                    this.ProductDataLoad.Dispatch();
                }
                else
                {
                    ShowNotice("没有选择操作窗型");
                }
            }
        }
        /// <summary>
        /// Returns refName when no file of that name exists in dir. Otherwise it keeps everything
        /// up to and including the last '-' if the part after it parses as an int, or appends "-"
        /// otherwise, and counts up until a free name is found. Examples: "Win" exists gives
        /// "Win-1"; "Win-7" exists gives "Win-8" or higher.
        /// </summary>
        private string getAvailableName(string dir, string refName)
        {
            // Only the main file is checked; the companion S.png, L.png, CCData and WHData files
            // are assumed to follow the same name.
            if (File.Exists(dir + refName))
            {
                string resultString;
                var index = 0;
                string extractString;
                string[] substring = refName.Split('-');
                // On a failed parse index is left at 0, so the loop below starts numbering at 1.
                if (substring.Count() > 1 && int.TryParse(substring.Last(), out index))
                {
                    extractString = refName.Substring(0, refName.LastIndexOf('-') + 1);
                }
                else
                {
                    extractString = refName + "-";
                }
                do
                {
                    index++;
                    resultString = extractString + index;
                } while (File.Exists(dir + resultString));
                return resultString;
            }
            return refName;
        }
        /// <summary>
        /// Gathers the selected items of the active tab and hands them to the move dialog. The list
        /// may be empty, and the dialog itself decides what to do with it.
        /// </summary>
        public void onMoveToButtonClicked()
        {
            List<GALSARENMapInfo> selectedMapInfos = new List<GALSARENMapInfo>();
            if (VirtualCCHelper.type == 1)
            {
                foreach (var item in VirtualCCHelper.currentProjectCategory.productList)
                {
                    if (item.selected == true)
                    {
                        selectedMapInfos.Add(item);
                    }
                }
            }
            else if (VirtualCCHelper.type == 2)
            {
                foreach (var item in VirtualCCHelper.currentProductCategory.productList)
                {
                    if (item.selected == true)
                    {
                        selectedMapInfos.Add(item);
                    }
                }
            }
            CCMainMoveToView moveToView = moveToViewGameObject.GetComponentInChildren<CCMainMoveToView>();
            moveToView.showDialog(selectedMapInfos);
        }

        /// <summary>
        /// Leaves selection mode: restores the default top-right bars, clears isSelect and reloads
        /// both lists, because either tab may have been in selection mode.
        /// </summary>
        public void onCancelButtonClicked()
        {
            topRightGameObject_product.SetActive(true);
            topRight1GameObject_product.SetActive(false);
            topRightGameObject_project.SetActive(true);
            isSelect = false;
            this.ProductDataLoad.Dispatch();
            this.ProjectDataLoad.Dispatch();
        }
        /// <summary>
        /// Deletes one item after a confirmation that names it; the branch follows the active tab,
        /// and other type values do nothing.
        /// </summary>
        public void deleteItem(GALSARENMapInfo mapInfo)
        {
            if (VirtualCCHelper.type == 1)
            {
                CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
                confirmView.showDialog("提示", string.Format("确定删除“{0}”窗型吗?", mapInfo.MapName));
                confirmView.removeAllDelegate();
                confirmView.onOkButton += () =>
                {
                    VirtualCCHelper.currentProjectCategory.productList.Remove(mapInfo);
                    mapInfo.DeleteFiles();
                    VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                    this.ProjectDataLoad.Dispatch();
                };
            }
            else if (VirtualCCHelper.type == 2)
            {
                CCMainConfirmView confirmView = confirmViewGameObject.GetComponent<CCMainConfirmView>();
                confirmView.showDialog("提示", string.Format("确定删除“{0}”窗型吗?", mapInfo.MapName));
                confirmView.removeAllDelegate();
                confirmView.onOkButton += () => {
                    VirtualCCHelper.currentProductCategory.productList.Remove(mapInfo);
                    mapInfo.DeleteFiles();
                    VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                    this.ProductDataLoad.Dispatch();
                };
            }
        }

        /// <summary>
        /// Single-item version of the copy button. The duplicate gets a unique name from
        /// getAvailableName and is appended, and the original's selected flag is cleared.
        /// </summary>
        public void copyItem(GALSARENMapInfo mapInfo)
        {
            if (VirtualCCHelper.type == 1)
            {
                var oldName = mapInfo.MapName;
                var dirName = VirtualCCHelper.currentProjectCategory.getSubDirName();
                var srcSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + oldName;
                var destFileName = getAvailableName(VirtualCCHelper.LocalDBFolderPath + dirName + "/", oldName);
                var destSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + destFileName;
                var destDir = VirtualCCHelper.LocalDBFolderPath + dirName + "/";

                if (!System.IO.Directory.Exists(destDir))
                {
                    System.IO.Directory.CreateDirectory(destDir);
                }
                System.IO.File.Copy(srcSubPath, destSubPath);
                System.IO.File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                System.IO.File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                System.IO.File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                System.IO.File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                item.MapName = destFileName;
                item.isProject = true;
                item.dateTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                VirtualCCHelper.currentProjectCategory.productList.Add(item);
                mapInfo.selected = false;
                VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                this.ProjectDataLoad.Dispatch();
            }
            else if (VirtualCCHelper.type == 2)
            {
                var mapName = mapInfo.MapName;
                var srcSubPath = VirtualCCHelper.MapsFolderPath + mapName;
                var destFileName = getAvailableName(VirtualCCHelper.MapsFolderPath, mapName);
                var destSubPath = VirtualCCHelper.MapsFolderPath + destFileName;
                File.Copy(srcSubPath, destSubPath);
                File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                item.MapName = destFileName;
                item.isProject = false;
                item.dateTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                VirtualCCHelper.currentProductCategory.productList.Add(item);
                mapInfo.selected = false;
                VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                this.ProductDataLoad.Dispatch();
            }
        }

        /// <summary>
        /// Opens the move dialog with a one-item list, reusing the same path as the multi-select
        /// move.
        /// </summary>
        public void moveToItem(GALSARENMapInfo mapInfo)
        {
            CCMainMoveToView moveToView = moveToViewGameObject.GetComponentInChildren<CCMainMoveToView>();
            moveToView.showDialog(new List<GALSARENMapInfo> { mapInfo });
        }

        /// <summary>
        /// Renames by copying the five files to the new name, adding the clone, then removing the
        /// original item and deleting its files. The renamed item therefore moves to the end of the
        /// list.
        /// </summary>
        public void reNameItem(GALSARENMapInfo mapInfo)
        {
            CCMainGetnameView mainGetnameView = getnameViewGameObject.GetComponent<CCMainGetnameView>();
            mainGetnameView.showDialog("输入窗型名称", mapInfo.MapName);
            mainGetnameView.removeAllDelegate();
            mainGetnameView.onOkButton += (string value) => {
                if (VirtualCCHelper.type == 1)
                {
                    var oldName = mapInfo.MapName;
                    var dirName = VirtualCCHelper.currentProjectCategory.getSubDirName();
                    var srcSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + oldName;
                    // Entering the current name again does not keep it: its file still exists, so
                    // "Door" becomes "Door-1".
                    var destFileName = getAvailableName(VirtualCCHelper.LocalDBFolderPath + dirName + "/", value);
                    var destSubPath = VirtualCCHelper.LocalDBFolderPath + dirName + "/" + destFileName;
                    var destDir = VirtualCCHelper.LocalDBFolderPath + dirName + "/";
                    if (!System.IO.Directory.Exists(destDir))
                    {
                        System.IO.Directory.CreateDirectory(destDir);
                    }
                    // The copy is made before the old files are deleted, so a failure while
                    // copying leaves the original in place.
                    System.IO.File.Copy(srcSubPath, destSubPath);
                    System.IO.File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                    System.IO.File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                    System.IO.File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                    System.IO.File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                    GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                    item.MapName = destFileName;
                    item.isProject = true;
                    item.dateTime = DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                    VirtualCCHelper.currentProjectCategory.productList.Add(item);
                    // Remove compares by reference, so it drops the original GALSARENMapInfo and not
                    // the clone added just before.
                    VirtualCCHelper.currentProjectCategory.productList.Remove(mapInfo);
                    mapInfo.DeleteFiles();
                    VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                    this.ProjectDataLoad.Dispatch();
                }
                else if (VirtualCCHelper.type == 2)
                {
                    var mapName = mapInfo.MapName;
                    var srcSubPath = VirtualCCHelper.MapsFolderPath + mapName;
                    var destFileName = getAvailableName(VirtualCCHelper.MapsFolderPath, value);
                    var destSubPath = VirtualCCHelper.MapsFolderPath + destFileName;
                    File.Copy(srcSubPath, destSubPath);
                    File.Copy(srcSubPath + "S.png", destSubPath + "S.png");
                    File.Copy(srcSubPath + "L.png", destSubPath + "L.png");
                    File.Copy(srcSubPath + "CCData", destSubPath + "CCData");
                    File.Copy(srcSubPath + "WHData", destSubPath + "WHData");
                    GALSARENMapInfo item = new GALSARENMapInfo(mapInfo);
                    item.MapName = destFileName;
                    item.isProject = false;
                    item.dateTime = System.DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss");
                    VirtualCCHelper.currentProductCategory.productList.Add(item);
                    VirtualCCHelper.currentProductCategory.productList.Remove(mapInfo);
                    mapInfo.DeleteFiles();
                    VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                    this.ProductDataLoad.Dispatch();
                }
            };
        }
        /// <summary>
        /// Serializes VirtualCCHelper.MapDB with Unity's JsonUtility as UTF-8 into the config
        /// folder. FileMode.Create truncates any existing file, and nothing is written when MapDB
        /// is null.
        /// </summary>
        private void SyncMap()
        {
            Debug.Log("SyncMap");
            if (VirtualCCHelper.MapDB != null)
            {
                var content = JsonUtility.ToJson(VirtualCCHelper.MapDB);
                var savePath = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMapFileName;
                FileStream fileStream = new FileStream(savePath, FileMode.Create);
                byte[] contentBy = Encoding.UTF8.GetBytes(content);
                fileStream.Write(contentBy, 0, contentBy.Length);
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }
        /// <summary>
        /// Switches to the projects tab and highlights its button. It dispatches a load only when
        /// no project category is current or on the first switch since Init; later switches keep
        /// the list as it is.
        /// </summary>
        public void onType1ButtonClicked()
        {
            VirtualCCHelper.type = 1;
            projectGameObject.SetActive(true);
            mapGameObject.SetActive(false);
            projectButtonGameObject.GetComponent<Image>().color = VirtualCCHelper.SelectColor;
            mapButtonGameObject.GetComponent<Image>().color = VirtualCCHelper.UnSelectColor;
            if (VirtualCCHelper.currentProjectCategory == null || needRefreshProject == true)
            {
                this.ProjectDataLoad.Dispatch();
                needRefreshProject = false;
            }
        }
        /// <summary>
        /// Products-tab counterpart of onType1ButtonClicked, with its own first-switch flag.
        /// </summary>
        public void onType2ButtonClicked()
        {
            VirtualCCHelper.type = 2;
            projectGameObject.SetActive(false);
            mapGameObject.SetActive(true);
            projectButtonGameObject.GetComponent<Image>().color = VirtualCCHelper.UnSelectColor;
            mapButtonGameObject.GetComponent<Image>().color = VirtualCCHelper.SelectColor;
            if (VirtualCCHelper.currentProductCategory == null || needRefreshProduct == true)
            {
                this.ProductDataLoad.Dispatch();
                needRefreshProduct = false;
            }
        }
        /// <summary>
        /// Opens the dialog on the CCMineView component of its GameObject.
        /// </summary>
        public void onShowMineViewButtonClicked()
        {
            mineViewGameObject.GetComponent<CCMineView>().showDialog();
        }
    }
}
