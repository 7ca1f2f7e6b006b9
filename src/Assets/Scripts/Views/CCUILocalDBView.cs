/*
 * Prepares the local data folders and shows a picker listing the files in the LocalDB folder.
 * Awake resolves the LocalDB, OrderDB and Config folders for the running platform, stores them in
 * VirtualCCHelper's static paths, creates any that are missing, and wires the load and cancel
 * buttons. Each time the panel is enabled the list is rebuilt with one item per file. Clicking an
 * item remembers its name; the load button then copies that name to VirtualCCHelper.JsonFileName,
 * dispatches LoadSignal and slides the panel away.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// 数据加载
    /// </summary>
    public class CCUILocalDBView : View
    {
        /// <summary>
        /// Dispatched after a file name has been written to VirtualCCHelper.JsonFileName, so
        /// listeners can read the chosen name from there.
        /// </summary>
        public Signal LoadSignal = new Signal();

        // unity的对象
        private UnityEngine.Object _itemPrefab;
        /// <summary>
        /// Parent of the generated item buttons; RefreshPanel destroys every child here before
        /// adding new ones, so items do not pile up across openings.
        /// </summary>
        public GameObject TargetGroup;

        /// <summary>
        /// Name of the last clicked item, not its full path; it stays null until an item is
        /// clicked, and while it is null the load button does nothing.
        /// </summary>
        private string file;
        public GameObject LoadBtnObj;  // 加载按钮对象
        public GameObject CancelObj;   // 取消按钮对象

        public GameObject Background;  // 背景

        private void Awake()
        {
            try
            {
                // Item template loaded once from a Resources folder; RefreshPanel clones it for
                // every file.
                _itemPrefab = UnityEngine.Resources.Load("Prefab/UI/Item", typeof(GameObject));

                // Desktop builds put the folders in the parent of Application.dataPath, and mobile
                // builds use persistentDataPath. On WebGL no folder path is assigned here.
                if (Application.platform == RuntimePlatform.WindowsEditor
                    || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    string path = Application.dataPath;
                    // Cuts off the last path segment: "C:/Proj/Assets" becomes "C:/Proj", so the
                    // folders end up as "C:/Proj/LocalDB/" and so on.
                    path = path.Substring(0, path.LastIndexOf("/"));

                    VirtualCCHelper.LocalDBFolderPath = path + "/LocalDB/";
                    if (!Directory.Exists(VirtualCCHelper.LocalDBFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath);
                    }

                    VirtualCCHelper.OrderFolderPath = path + "/OrderDB/";
                    if (!Directory.Exists(VirtualCCHelper.OrderFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.OrderFolderPath);
                    }

                    VirtualCCHelper.ConfigFolderPath = path + "/Config/";
                    if (!Directory.Exists(VirtualCCHelper.ConfigFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.ConfigFolderPath);
                    }
                }
                else if (Application.platform == RuntimePlatform.OSXEditor
                    || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    string path = Application.dataPath;
                    path = path.Substring(0, path.LastIndexOf("/"));

                    VirtualCCHelper.LocalDBFolderPath = path + "/LocalDB/";
                    if (!Directory.Exists(VirtualCCHelper.LocalDBFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath);
                    }

                    VirtualCCHelper.OrderFolderPath = path + "/OrderDB/";
                    if (!Directory.Exists(VirtualCCHelper.OrderFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.OrderFolderPath);
                    }

                    VirtualCCHelper.ConfigFolderPath = path + "/Config/";
                    if (!Directory.Exists(VirtualCCHelper.ConfigFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.ConfigFolderPath);
                    }
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    // Android and iOS use persistentDataPath, the writable per-app location on
                    // those platforms.
                    VirtualCCHelper.LocalDBFolderPath = Application.persistentDataPath + "/LocalDB/";
                    if (!Directory.Exists(VirtualCCHelper.LocalDBFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath);
                    }

                    VirtualCCHelper.OrderFolderPath = Application.persistentDataPath + "/OrderDB/";
                    if (!Directory.Exists(VirtualCCHelper.OrderFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.OrderFolderPath);
                    }

                    VirtualCCHelper.ConfigFolderPath = Application.persistentDataPath + "/Config/";
                    if (!Directory.Exists(VirtualCCHelper.ConfigFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.ConfigFolderPath);
                    }
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    VirtualCCHelper.LocalDBFolderPath = Application.persistentDataPath + "/LocalDB/";
                    if (!Directory.Exists(VirtualCCHelper.LocalDBFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath);
                    }

                    VirtualCCHelper.OrderFolderPath = Application.persistentDataPath + "/OrderDB/";
                    if (!Directory.Exists(VirtualCCHelper.OrderFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.OrderFolderPath);
                    }

                    VirtualCCHelper.ConfigFolderPath = Application.persistentDataPath + "/Config/";
                    if (!Directory.Exists(VirtualCCHelper.ConfigFolderPath))
                    {
                        Directory.CreateDirectory(VirtualCCHelper.ConfigFolderPath);
                    }
                }
                else if (Application.platform == RuntimePlatform.WebGLPlayer)
                {

                }

                var _loadBtn = LoadBtnObj.GetComponent<Button>();
                _loadBtn.onClick.AddListener(() =>
                {
                    DoLoadFile(_loadBtn);
                });

                var _cancelBtn = CancelObj.GetComponent<Button>();
                _cancelBtn.onClick.AddListener(() =>
                {
                    DoCancel();
                });
            }
            catch (Exception ex)
            {
                // Exceptions are only logged. Whatever setup follows the failing statement,
                // including the button listeners, is skipped.
                Debug.Log(ex.ToString());
            }
        }

        internal void Init()
        {
            // The target local Y is just past the top edge: with Screen.height 1080 and a panel
            // 400 high it is 1080 + 200 + 10 = 1290. The 0.05 s tween hides the panel almost at
            // once before it is deactivated.
            transform.DOLocalMoveY(Screen.height + GetComponent<RectTransform>().sizeDelta.y * 0.5f + 10.0f, 0.05f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }

        private void DoCancel()
        {
            this.DoClose();
        }

        private void DoClose()
        {
            // Uses the same off-screen target as Init but animates over 0.5 s, and it hides the
            // shared Background too, once the tween completes.
            transform.DOLocalMoveY(Screen.height + GetComponent<RectTransform>().sizeDelta.y * 0.5f + 10.0f, 0.5f).OnComplete(() =>
            {
                Background.SetActive(false);
                gameObject.SetActive(false);
            });
        }

        private void DoLoadFile(Button loadBtn)
        {
            // Nothing happens until an item has been clicked, and the panel stays open.
            if (file == null)
            {
                return;
            }

            // Only the bare file name as shown on the item is stored, not LocalDBFolderPath plus
            // the name.
            VirtualCCHelper.JsonFileName = file;
            LoadSignal.Dispatch();
            this.DoCancel();
        }

        private void OnEnable()
        {
            this.RefreshPanel();
        }

        private void RefreshPanel()
        {
            for (var i = TargetGroup.transform.childCount - 1;i >=0 ;--i)
            {
                UnityEngine.Object.Destroy(TargetGroup.transform.GetChild(i).gameObject);
            }

            // Asks Unity to unload unreferenced assets and forces a garbage collection after
            // clearing the list.
            Resources.UnloadUnusedAssets();
            GC.Collect();

            DirectoryInfo directoryInfo = new DirectoryInfo(VirtualCCHelper.LocalDBFolderPath);
            // Only files directly inside LocalDB are listed; subfolders are not searched.
            FileInfo[] files = directoryInfo.GetFiles();
            int index = 0;
            foreach (var file in files)
            {
                GameObject addButton = UnityEngine.Object.Instantiate(_itemPrefab) as GameObject;
                // Items are named Item-0, Item-1 and so on, in the order GetFiles returned the
                // files.
                addButton.name = "Item-" + index;
                addButton.transform.SetParent(TargetGroup.transform);
                addButton.transform.localScale = Vector3.one;
                // The label shows the file name with its extension; DoClick later reads this same
                // text back as the selection.
                addButton.GetComponentInChildren<Text>().text = file.Name;
                var _button = addButton.GetComponent<Button>();
                // _button is declared inside the loop, so each listener captures its own item's
                // button.
                _button.onClick.AddListener(() =>
                {
                    DoClick(_button);
                });
                index++;
            }
        }

        private void DoClick(Button button)
        {
            // Reads the clicked item's label, which RefreshPanel set to the file name.
            this.file = button.gameObject.GetComponentInChildren<Text>().text;
        }

        private string LoadFile(string fullPath)
        {
            // Returns the whole text of the file at fullPath, or the literal string "error" when
            // no file exists there.
            FileInfo fileInfo = new FileInfo(fullPath);
            if (!fileInfo.Exists)
            {
                return "error";
            }

            StreamReader reader = null;

            reader = File.OpenText(fullPath);
            string json = reader.ReadToEnd();
            reader.Close();
            reader.Dispose();
            return json;
        }
    }
}
