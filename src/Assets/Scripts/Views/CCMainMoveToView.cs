/*
 * Moves the chosen maps, with their image and data companion files, into another project or
 * product category. VirtualCCHelper.type picks the mode: 1 lists projects, and 2 lists product
 * categories except FactoryMaps ones. Init must run first to load the prefabs. showDialog stores
 * the maps and builds the target list, and clicking a target only remembers it. OK closes the
 * dialog and calls moveToItem, which copies and deletes the files under unique names, moves each
 * map object to the target's list, saves the category data and dispatches the matching reload
 * signal.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCMainMoveToView : strange.extensions.mediation.impl.View
    {

        [Inject]
        public MS_Main_DataLoad ms_Main_DataLoad { get; set; }

        [Inject]
        public MS_Main_ProjectDataLoad ms_Main_ProjectDataLoad { get; set; }

        public GameObject dialogBgGameObject;
        public GameObject moveToDialogGameObject;
        public GameObject TargetGroup;
        private UnityEngine.Object _itemPrefabProject;
        private UnityEngine.Object _itemPrefabProduct;


        /// <summary>
        /// Buttons currently highlighted, one per mode, so the next click can restore their colors.
        /// </summary>
        private GameObject preGameObjectProject;
        private GameObject preGameObjectProduct;


        /// <summary>
        /// Target chosen in each mode. moveToItem does nothing while the field for the current mode
        /// is null.
        /// </summary>
        private GALSARENProjectCategoryInfo preProjectCategoryInfo;
        private GALSARENProductCategoryInfo preProductCategoryInfo;

        /// <summary>
        /// Maps to move, as handed to showDialog. moveToItem iterates this list.
        /// </summary>
        public List<GALSARENMapInfo> mapInfos;

        internal void Init()
        {
            _itemPrefabProject = Resources.Load("Prefab/UI/ProjectLeftMgrItem", typeof(GameObject));
            _itemPrefabProduct = Resources.Load("Prefab/UI/ProductLeftMgrItem", typeof(GameObject));
        }

        public void showDialog(List<GALSARENMapInfo> theMapInfos)
        {
            this.mapInfos = theMapInfos;
            preProjectCategoryInfo = null;
            preProductCategoryInfo = null;
            dialogBgGameObject.SetActive(true);
            moveToDialogGameObject.SetActive(true);

            InitProduce();
        }

        /// <summary>
        /// The dialog closes even when no target was chosen; in that case moveToItem returns
        /// without moving anything.
        /// </summary>
        public void onOkButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            moveToDialogGameObject.SetActive(false);
            moveToItem();
        }

        public void onCancelButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            moveToDialogGameObject.SetActive(false);
        }

        private void InitProduce()
        {
            // This check applies in both modes, so project mode also needs product category data
            // to be loaded.
            if (Comm.VirtualCCHelper.ProductCategoryInfoData == null) return;
            Debug.Log("CCProductsMgrView InitProduce");
            for (var i = TargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(TargetGroup.transform.GetChild(i).gameObject);
            }

            // Frees unreferenced assets and forces a garbage collection each time the list is
            // rebuilt.
            Resources.UnloadUnusedAssets();
            GC.Collect();

            if (VirtualCCHelper.type == 1)
            {
                foreach (GALSARENProjectCategoryInfo item in Comm.VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList)
                {
                    GameObject leftButtonGameObject = GameObject.Instantiate(_itemPrefabProject) as GameObject;
                    leftButtonGameObject.name = "Item-" + item.Id;
                    leftButtonGameObject.transform.SetParent(TargetGroup.transform);
                    leftButtonGameObject.transform.localScale = Vector3.one;

                    var leftMgrItem = leftButtonGameObject.GetComponent<CCProjectLeftMgrItemView>();
                    leftMgrItem.initItem(item);
                    // Resets the old highlight to a white background, black Text and gray InfoText
                    // children. Then it colors this button and all its texts, and stores the
                    // argument as the target project.
                    leftMgrItem.onItemButton += delegate (GALSARENProjectCategoryInfo projectCategoryInfo)
                    {
                        if (preGameObjectProject != null)
                        {
                            preGameObjectProject.GetComponent<Image>().color = Color.white;
                            preGameObjectProject.transform.Find("Text").GetComponent<Text>().color = Color.black;
                            preGameObjectProject.transform.Find("InfoText").GetComponent<Text>().color = Color.gray;
                        }
                        preGameObjectProject = leftMgrItem.itemButtonGameObject;
                        preGameObjectProject.GetComponent<Image>().color = new Color(0xfe / 255f, 0x7b / 255f, 0x4f / 255f);
                        var tts = preGameObjectProject.GetComponentsInChildren<Text>();
                        foreach (Text tt in tts)
                        {
                            tt.color = Color.white;
                        }
                        
                        preProjectCategoryInfo = projectCategoryInfo;
                    };

                    // Convert.ToDateTime parses with the current culture and throws
                    // FormatException on text it cannot read. The label is the month and day, two
                    // digits each and joined by a dot, followed by the project name.
                    var dt = Convert.ToDateTime(item.dateTime);
                    var text = leftButtonGameObject.GetComponentInChildren<Text>().text = string.Format("{0} {1}", dt.ToString("MM.dd"), item.Name);

                    leftMgrItem.orderInfoGameObject.SetActive(false);

                }

            }
            else if (VirtualCCHelper.type == 2)
            {
                foreach (GALSARENProductCategoryInfo item in Comm.VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList)
                {
                    // Categories whose names contain FactoryMaps, ignoring case, are never offered
                    // as targets.
                    if (!item.Name.ToLower().Contains("FactoryMaps".ToLower()))
                    {
                        GameObject leftButtonGameObject = GameObject.Instantiate(_itemPrefabProduct) as GameObject;
                        leftButtonGameObject.name = "Item-" + item.Id;
                        leftButtonGameObject.transform.SetParent(TargetGroup.transform);
                        leftButtonGameObject.transform.localScale = Vector3.one;

                        var leftMgrItem = leftButtonGameObject.GetComponent<CCLeftMgrItemView>();
                        leftMgrItem.initItem(item);
                        leftMgrItem.onItemButton += delegate (GALSARENProductCategoryInfo productCategoryInfo)
                        {
                            if (preGameObjectProduct != null)
                            {
                                preGameObjectProduct.GetComponent<Image>().color = Color.white;
                                preGameObjectProduct.GetComponentInChildren<Text>().color = Color.black;
                            }
                            preGameObjectProduct = leftMgrItem.itemButtonGameObject;
                            preGameObjectProduct.GetComponent<Image>().color = new Color(0xfe / 255f, 0x7b / 255f, 0x4f / 255f);
                            preGameObjectProduct.GetComponentInChildren<Text>().color = Color.white;
                            // Stores the captured item as the target, not the handler's argument.
                            preProductCategoryInfo = item;
                        };

                        leftButtonGameObject.GetComponentInChildren<Text>().text = item.Name;

                        leftMgrItem.operationButtonGameObject.SetActive(false);
                    }
                }
            }
        }

        public void moveToItem()
        {
            if (VirtualCCHelper.type == 1)
            {
                if (preProjectCategoryInfo != null)
                {
                    foreach (GALSARENMapInfo unmvMapInfo in mapInfos)
                    {
                        var fileName = unmvMapInfo.MapName;
                        // The source sits in the current project's subfolder. Its companion files
                        // use the same path with a suffix appended directly, so plan-2 has
                        // plan-2S.png, plan-2L.png, plan-2CCData and plan-2WHData.
                        var sourceMapInfoPath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() + "/" + fileName;

                        var newDebugProjectName = preProjectCategoryInfo.getSubDirName();
                        // The new name is unique only against main files already in the target
                        // folder.
                        var newFileName = getAvailableName(Comm.VirtualCCHelper.LocalDBFolderPath + newDebugProjectName + "/", fileName);
                        var newMapInfoPath = Comm.VirtualCCHelper.LocalDBFolderPath + newDebugProjectName + "/" + newFileName;
                        var newPath = VirtualCCHelper.LocalDBFolderPath + newDebugProjectName + "/";
                        // Creating the target folder first keeps File.Copy from failing on a
                        // missing directory.
                        if (!System.IO.Directory.Exists(newPath))
                        {
                            System.IO.Directory.CreateDirectory(newPath);
                        }
                        // All five copies finish before any deletion. If a copy throws, for a
                        // missing source or an existing destination, every source file of that map
                        // is still there. The exception ends the loop, so earlier maps stay moved,
                        // later ones are untouched, and the sync and reload below are skipped.
                        System.IO.File.Copy(sourceMapInfoPath, newMapInfoPath);
                        System.IO.File.Copy(sourceMapInfoPath + "S.png", newMapInfoPath + "S.png");
                        System.IO.File.Copy(sourceMapInfoPath + "L.png", newMapInfoPath + "L.png");
                        System.IO.File.Copy(sourceMapInfoPath + "CCData", newMapInfoPath + "CCData");
                        System.IO.File.Copy(sourceMapInfoPath + "WHData", newMapInfoPath + "WHData");
                        #region
                        //delete file
                        string pd0 = sourceMapInfoPath; // Path
                        string pd1 = sourceMapInfoPath + "S.png"; // Path
                        string pd2 = sourceMapInfoPath + "L.png"; // Path
                        string pd3 = sourceMapInfoPath + "CCData"; // Path
                        string pd4 = sourceMapInfoPath + "WHData"; // Path
                        FileInfo di0 = new FileInfo(pd0);
                        di0.Delete();
                        FileInfo di1 = new FileInfo(pd1);
                        di1.Delete();
                        FileInfo di2 = new FileInfo(pd2);
                        di2.Delete();
                        FileInfo di3 = new FileInfo(pd3);
                        di3.Delete();
                        FileInfo di4 = new FileInfo(pd4);
                        di4.Delete();
                        #endregion
                        // The in-memory entry is renamed and moved between lists to match the
                        // files on disk.
                        unmvMapInfo.MapName = newFileName;
                        VirtualCCHelper.currentProjectCategory.productList.Remove(unmvMapInfo);
                        preProjectCategoryInfo.productList.Add(unmvMapInfo);
                    }
                    // Saves the changed project lists, then dispatches the project reload signal.
                    VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                    ms_Main_ProjectDataLoad.Dispatch();

                }
            } 
            else if (VirtualCCHelper.type == 2)
            {
                if (preProductCategoryInfo != null)
                {
                    foreach (GALSARENMapInfo unmvMapInfo in mapInfos)
                    {
                        var fileName = unmvMapInfo.MapName;
                        // In product mode every map sits directly in MapsFolderPath. The files
                        // only get a new name in the same folder, and the map's category changes
                        // only through the list moves below.
                        var sourceMapInfoPath = VirtualCCHelper.MapsFolderPath + fileName;

                        // For a map named room-3, the copy becomes room-4, or the next free number
                        // after it.
                        var newFileName = getAvailableName(Comm.VirtualCCHelper.MapsFolderPath, fileName);
                        var newMapInfoPath = Comm.VirtualCCHelper.MapsFolderPath +  newFileName;
                        
                        // The copy-before-delete order and the failure behavior are the same as in
                        // project mode.
                        System.IO.File.Copy(sourceMapInfoPath, newMapInfoPath);
                        System.IO.File.Copy(sourceMapInfoPath + "S.png", newMapInfoPath + "S.png");
                        System.IO.File.Copy(sourceMapInfoPath + "L.png", newMapInfoPath + "L.png");
                        System.IO.File.Copy(sourceMapInfoPath + "CCData", newMapInfoPath + "CCData");
                        System.IO.File.Copy(sourceMapInfoPath + "WHData", newMapInfoPath + "WHData");
                        #region
                        //delete file
                        string pd0 = sourceMapInfoPath; // Path
                        string pd1 = sourceMapInfoPath + "S.png"; // Path
                        string pd2 = sourceMapInfoPath + "L.png"; // Path
                        string pd3 = sourceMapInfoPath + "CCData"; // Path
                        string pd4 = sourceMapInfoPath + "WHData"; // Path
                        FileInfo di0 = new FileInfo(pd0);
                        di0.Delete();
                        FileInfo di1 = new FileInfo(pd1);
                        di1.Delete();
                        FileInfo di2 = new FileInfo(pd2);
                        di2.Delete();
                        FileInfo di3 = new FileInfo(pd3);
                        di3.Delete();
                        FileInfo di4 = new FileInfo(pd4);
                        di4.Delete();
                        #endregion
                        unmvMapInfo.MapName = newFileName;
                        VirtualCCHelper.currentProductCategory.productList.Remove(unmvMapInfo);
                        preProductCategoryInfo.productList.Add(unmvMapInfo);
                    }
                    // Saves the category lists, then dispatches the product reload signal.
                    VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                    ms_Main_DataLoad.Dispatch();

                }
            }
        }


        /// <summary>
        /// Builds a new name by raising a trailing -number, always by at least one, until dir plus
        /// name matches no existing file. room-3 splits into room and 3, keeps room- and tries
        /// room-4, room-5 and so on. room and a-b have no numeric tail, so they become room-1 and
        /// a-b-1. Only the main file is tested, not its companions. dir is joined without a
        /// separator, so it must already end with one.
        /// </summary>
        private String getAvailableName(String dir, String refName)
        {
            string newFile;
            int newFileIndex = 0;
            String modifiedName;
            string[] nameParts  = refName.Split('-');
            if (nameParts.Count() > 1 && int.TryParse(nameParts.Last(), out newFileIndex))
            {
                // Keeps everything up to and including the last dash, so the number is replaced
                // rather than appended.
                modifiedName = refName.Substring(0, refName.LastIndexOf('-')+1);
            }else
            {
                newFileIndex = 0;
                modifiedName = refName+"-";
            }
            do
            {
                newFileIndex += 1;
                newFile = modifiedName + newFileIndex; 
            }while (File.Exists(dir + newFile));
            return newFile;
        }
    }

}
