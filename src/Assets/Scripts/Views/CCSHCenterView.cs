/*
 * Routes design commands through DoCommandCtr into Create, UpdateCC, Delete, Undo and Redo, and
 * appends each executed command to undoList while current counts those applied. After Init,
 * undoList and redoList are the same ArrayList objects that VirtualSunHouseHelper holds, so Init
 * must run first, and clearing them through the helper clears them here too. OnDel and OnDelUndo
 * undo and replay the commands tied to a deleted branch, using object ids as undoList indexes.
 * SaveSunHouse writes the history as 'Type---payload' lines, plus quotation and animation JSON
 * built from the frames in GALSARENReleationMap, then exports the scene; the load methods replay such
 * lines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine.SceneManagement;
using ICSharpCode.SharpZipLib;
using Assets.Comm.Scripts;
using Newtonsoft.Json;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using DestMath;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// A StrangeIoC View that owns the command history. Awake registers the instance as
    /// VirtualSunHouseHelper.CCCenterView, and other code reaches it through that field;
    /// ReLoadProductSerious uses it, for example, to reset Current.
    /// </summary>
    public class CCSHCenterView: View {

        public CCSHCenterView()
            : base()
        {
        }
        
        /// <summary>
        /// Executed commands in the order they were applied; the last element is the one Undo
        /// reverses. After Init it is the same object as VirtualSunHouseHelper.undoList, because
        /// ArrayList is a reference type and only the reference is assigned.
        /// </summary>
        private ArrayList undoList;
        /// <summary>
        /// Undone commands, with the most recently undone at the end, so Redo takes from the end.
        /// Any new create, update or delete clears it, because a new action leaves the undone
        /// branch unreachable.
        /// </summary>
        private ArrayList redoList;
        /// <summary>
        /// Count of applied commands, and the index handed to each new command's constructor.
        /// Create, update, delete, load and Redo add one. Undo subtracts one and reads
        /// undoList[current - 1], so it relies on current matching undoList.Count.
        /// </summary>
        private int current;
        /// <summary>
        /// Label prefabs filled from Resources in Init. They stay null until Init runs, and
        /// Resources.Load also returns null for a path it cannot find.
        /// </summary>
        private UnityEngine.Object _hInfoLabelPrefab;
        private UnityEngine.Object _vInfoLabelPrefab;
        //单门扇高度模型的prefab
        private UnityEngine.Object _hUpInfoLabelPrefab;
        private UnityEngine.Object _hDownInfoLabelPrefab;

        //单门扇宽度模型的prefab
        private UnityEngine.Object _vRightInfoLabelPrefab;
        private UnityEngine.Object _vLeftInfoLabelPrefab;
        private UnityEngine.Object _archUpInfoLabelPrefab;
        //结勤为拱门上部扇时的画图框
        private UnityEngine.Object _lqwPrefab;
        private GameObject _lqwObj;
        /// <summary>
        /// The 'LoadMain' object found in Init. Jump searches for it again if it is still null, and
        /// falls back to a plain scene load when it is absent.
        /// </summary>
        private GameObject loadAsync;

        /// <summary>
        /// Public so ReLoadProductSerious can reset the counter through
        /// VirtualSunHouseHelper.CCCenterView when it rebuilds the history.
        /// </summary>
        public int Current
        {
            get { return current; }
            set { current = value; }
        }
        public ArrayList RedoList
        {
            get { return redoList; }
            set { redoList = value; }
        }

        public ArrayList UndoList
        {
            get { return undoList; }
            set { undoList = value; }
        }

        /// <summary>
        /// Awake runs before Init, so the helper statics point at this view and its game object,
        /// and the object maps are emptied, before any command is built. The RootGroup set here is
        /// the parent GenerateLQW attaches its mesh to, and the object UpdateLabelInfo reads
        /// SHDesignCanvas from.
        /// </summary>
        private void Awake()
        {
            Debug.Log("Center Awake Time:" + Time.realtimeSinceStartup);
            VirtualSunHouseHelper.RootGroup = this.gameObject;
            VirtualSunHouseHelper.AutoAdsorptive = true;
            VirtualSunHouseHelper.GALSARENObjectScript.Clear();
            VirtualSunHouseHelper.GALSARENReleationMap.Clear();
            VirtualSunHouseHelper.CCCenterView = this;
        }
        private void OnEnable()
        {
            Debug.Log("Center Enable Time:" + Time.realtimeSinceStartup);
        }
        /// <summary>
        /// 初始化
        /// </summary>
        internal void Init()
        {
            Debug.Log("Center Init Time:" + Time.realtimeSinceStartup);
            // 创建对象
            loadAsync = GameObject.Find("LoadMain");
            // Binds the history to the helper's shared lists and restarts the counter. The
            // dispatch methods dereference undoList and redoList, so calling them before Init
            // throws a NullReferenceException.
            undoList = VirtualSunHouseHelper.undoList;
            redoList = VirtualSunHouseHelper.redoList;
            current = 0;

            // Prefabs are loaded once here. GenerateLQW instantiates _lqwPrefab and expects it to
            // carry a MeshFilter.
            _hInfoLabelPrefab = Resources.Load("Prefab/HInfo", typeof(GameObject));
            _vInfoLabelPrefab = Resources.Load("Prefab/VInfo", typeof(GameObject));
            _hUpInfoLabelPrefab = Resources.Load("Prefab/HUpInfo", typeof(GameObject));
            _hDownInfoLabelPrefab = Resources.Load("Prefab/HDownInfo", typeof(GameObject));
            _vRightInfoLabelPrefab = Resources.Load("Prefab/VRightInfo", typeof(GameObject));
            _vLeftInfoLabelPrefab = Resources.Load("Prefab/VLeftInfo", typeof(GameObject));
            _archUpInfoLabelPrefab = Resources.Load("Prefab/ArcHUpInfo", typeof(GameObject));
            _lqwPrefab = Resources.Load("Prefab/AnyFrame/AnyLQW", typeof(GameObject));
        }
        /// <summary>
        /// 此处真正操作按钮的方法
        /// </summary>
        /// <param name="_paramterObj"></param>
        internal void DoCommandCtr(AnyBaseParameter _paramterObj)
        {
            // A null parameter is ignored: nothing is recorded and the redo list is kept.
            if (_paramterObj == null)
            {
                return;
            }
            // Checked in this order. Redo, Undo and Delete ignore the parameter's payload and act
            // on the history or on the current selection; the seven update types go to UpdateCC.
            if (_paramterObj.cmdType == SHCommandType.Redo)
            {
                Redo();
            }
            else if (_paramterObj.cmdType == SHCommandType.Undo)
            {
                Undo();
            }
            else if (_paramterObj.cmdType == SHCommandType.Delete)
            {
                Delete();
            }
            //修改命令
            else if (_paramterObj.cmdType == SHCommandType.Update_AnyBar
                || _paramterObj.cmdType == SHCommandType.Update_AnyBarList
                || _paramterObj.cmdType == SHCommandType.Update_AnyFrameBar
                || _paramterObj.cmdType == SHCommandType.Update_AnyLeaf
                || _paramterObj.cmdType == SHCommandType.Update_AnyPosPoint
                || _paramterObj.cmdType == SHCommandType.Update_AnyFrameValue
                || _paramterObj.cmdType == SHCommandType.Update_AnyDoubleLeaf)
            {
                UpdateCC(_paramterObj);
            }
            else if (_paramterObj.cmdType != SHCommandType.None)
            {
                // Every remaining type except None is treated as a create, so a new update type
                // must be added to the list above or it will be recorded as a CreateCmd.
                Create(_paramterObj);
            }
        }
        /// <summary>
        /// 修改Command控制
        /// </summary>
        /// <param name="paramterObj"></param>
        private void UpdateCC(AnyBaseParameter paramterObj)
        {
            // The command is built with current as its index, which equals its position in
            // undoList for as long as current matches undoList.Count.
            UpdateCmd updateCC = new UpdateCmd(current, paramterObj);
            if (updateCC == null)
            {
                return;
            }
            // Execute runs before the command is stored. Then the counter advances, the labels are
            // redrawn from the new state, and the redo list is dropped because the new edit
            // branches off any undone ones.
            updateCC.Execute();
            undoList.Add(updateCC);
            Debug.Log("总命令数为：" + undoList.Count);
            current++;
            UpdateLabelInfo();
            redoList.Clear();
        }
        /// <summary>
        /// Redraws every label through the SHDesignCanvas on the root group. It assumes Awake has
        /// set RootGroup and that the component is attached to it.
        /// </summary>
        internal void UpdateLabelInfo()
        {
            VirtualSunHouseHelper.RootGroup.GetComponent<SHDesignCanvas>().UpdateAllAnyInfo();
        }
        /// <summary>
        /// 删除命令
        /// </summary>
        /// <returns></returns>
        public void Delete()
        {
            // Resolves the selected object's id through the helper. A negative id means there is
            // no deletable target, so nothing is executed or recorded.
            int iid = VirtualSunHouseHelper.GetIDByCCGameObject(VirtualSunHouseHelper.CurrentGameObject);
            if (iid < 0)
            {
                return;
            }
            // The DeleteCmd receives this view's game object. LoadSunHouse and
            // ReLoadProductSerious assign the same object after deserializing a DeleteCmd.
            DeleteCmd deleteCC = new DeleteCmd(current, iid, this.gameObject);
            deleteCC.Execute();
            undoList.Add(deleteCC);
            Debug.Log("总命令数为：" + undoList.Count);
            current++;
            redoList.Clear();
            UpdateLabelInfo();
        }
        /// <summary>
        /// 当Frame删除时，影响其他Command的撤销回退
        /// </summary>
        /// <param name="_boTreeList"></param>
        /// <param name="_boTree"></param>
        public void OnDel(List<int> _boTreeList, List<int> _boTree)
        {
            // Collects the commands of the deleted branch: the ids themselves, used as undoList
            // indexes, plus every later command that targets them, newest first. Commands related
            // to _boTree are collected across the whole history.
            List<int> _effRelIDList = GetCmdList(_boTreeList, true);
            List<int> _effCreateCommIDlist = GetCurrentReleationCmdList(_boTree, true);

            // The union is undone newest first, so each command is reversed against the state it
            // left behind; delete commands in it are skipped. Example: with _boTreeList [3],
            // _boTree [1], command 4 targeting 3 and command 2 targeting 1, the list is [4, 3, 2].
            // Every index must lie inside undoList, or the indexer throws.
            var _allEffectCmdList = _effRelIDList.Union(_effCreateCommIDlist).ToList().OrderByDescending(x => x).ToList();
            _allEffectCmdList.ForEach(x => {
                var tempCommInterface = undoList[x] as IAnyCmd;
                var _commName = tempCommInterface.GetCmdType();
                if (_commName.Equals("CreateCmd"))
                {
                    tempCommInterface.Undo();
                }
                else if (_commName.Equals("UpdateCmd"))
                {
                    tempCommInterface.Undo();
                }
            });
            // The update commands on the related objects are then re-executed oldest first. Those
            // objects get their edits back while the branch's creates stay undone; in the example
            // above only command 2 runs again.
            var _updateCmdIDList = _effCreateCommIDlist.OrderBy(x => x).ToList();
            _updateCmdIDList.ForEach(x => {
                var tempCommInterface = undoList[x] as IAnyCmd;
                var _commName = tempCommInterface.GetCmdType();
                if (_commName.Equals("UpdateCmd"))
                {
                    tempCommInterface.Execute();
                }
            });
        }
        /// <summary>
        /// 撤销删除时重新执行受影响的命令
        /// </summary>
        /// <param name="_boTreeList"></param>
        /// <param name="_contionRelIDList"></param>
        public void OnDelUndo(List<int> _boTreeList, List<int> _contionRelIDList)
        {
            // Same sets as in OnDel, but the branch commands come back oldest first so they can be
            // replayed.
            List<int> _effRelIDList = GetCmdList(_boTreeList, false);
            List<int> _effCreateCommIDlist = GetCurrentReleationCmdList(_contionRelIDList, true);
            // All affected commands, oldest first. Replaying in this order lets a parent be
            // re-created before the children that depend on it are checked.
            var _alleffList = _effRelIDList.Union(_effCreateCommIDlist).ToList().OrderBy(x => x).ToList();
            // Related updates are first undone newest first, so the full replay below applies them
            // again on top of the restored branch rather than on top of their earlier effect.
            var _applyList = _effCreateCommIDlist.OrderByDescending(x => x).ToList();
            _applyList.ForEach(x =>
            {
                var tempCommInterface = undoList[x] as IAnyCmd;
                var _commName = tempCommInterface.GetCmdType();
                if (_commName.Equals("UpdateCmd"))
                {
                    tempCommInterface.Undo();
                }
            });
            _alleffList.ForEach(x =>
            {
                var tempCommInterface = undoList[x] as IAnyCmd;
                var _commName = tempCommInterface.GetCmdType();
                if (_commName.Equals("CreateCmd"))
                {
                    // A create is replayed only if its object id x is not already in
                    // GALSARENReleationMap, and either it has no condition relations or all of them
                    // exist. Example: condition ids [2, 3] with map keys {0, 2, 3} execute; keys
                    // {0, 2} skip it. The key list is rebuilt for each command, so objects created
                    // earlier in this loop count.
                    List<int> _contionIDList = VirtualSunHouseHelper.GetContionReleationID(VirtualSunHouseHelper.GetBoTree(x), false);
                    List<int> _existIDList = VirtualSunHouseHelper.GALSARENReleationMap.Select(item => item.Key).ToList();
                    if (_contionIDList == null && !_existIDList.Contains(x))
                    {
                        tempCommInterface.Execute();
                    }
                    if (_contionIDList != null && _contionIDList.All(_existIDList.Contains) && !_existIDList.Contains(x))
                    {
                        tempCommInterface.Execute();
                    }
                }
                else if (_commName.Equals("UpdateCmd"))
                {
                    // Updates are replayed unconditionally.
                    tempCommInterface.Execute();
                }
            });
        }
        /// <summary>
        /// 获取该命令列表的依赖命令
        /// </summary>
        /// <param name="idList"></param>
        /// <param name="descending"></param>
        /// <returns></returns>
        private List<int> GetCmdList(List<int> idList, bool descending = false)
        {
            // Seeds the result with the ids themselves, without duplicates, so each id also serves
            // as the index of a command in undoList.
            List<int> cmdList = new List<int>();
            idList.ForEach(x =>
            {
                if (!cmdList.Contains(x))
                {
                    cmdList.Add(x);
                }
            });
            // Scanning starts at the smallest id, because a command that targets an object is
            // expected to come after the command whose index equals that id. Min throws
            // InvalidOperationException on an empty list, so idList must hold at least one id.
            var _startIndex = idList.Min();
            for (int i = _startIndex; i < undoList.Count; i++)
            {
                IAnyCmd tempCommInterface = undoList[i] as IAnyCmd;
                var _targetID = tempCommInterface.GetTargetID();
                // A negative target id marks a command with no target; such a command is never
                // added.
                if (_targetID >= 0)
                {
                    if (idList.Contains(_targetID)
                        && !cmdList.Contains(i))
                    {
                        cmdList.Add(i);
                    }
                }
            }
            // Both orders are used by callers: descending for undoing, ascending for replaying.
            if (descending)
            {
                cmdList = cmdList.OrderByDescending(x => x).ToList();
            }
            else
            {
                cmdList = cmdList.OrderBy(x => x).ToList();
            }
            return cmdList;
        }
        /// <summary>
        /// 获取当前命令的关联依赖命令列表
        /// </summary>
        /// <param name="_conRelList"></param>
        /// <param name="descending"></param>
        /// <returns></returns>
        private List<int> GetCurrentReleationCmdList(List<int> _conRelList, bool descending = false)
        {
            // Unlike GetCmdList, this does not add the ids themselves and scans the whole history
            // from index 0; an empty list yields an empty result. Example: ids [1] with commands 2
            // and 5 targeting 1 give [2, 5], or [5, 2] when descending.
            List<int> cmdList = new List<int>();
            List<int> idList = _conRelList;
            for (int i = 0; i < undoList.Count; i++)
            {
                IAnyCmd tempCommInterface = undoList[i] as IAnyCmd;
                var _targetID = tempCommInterface.GetTargetID();
                if (_targetID >= 0)
                {
                    if (idList.Contains(_targetID)
                        && !cmdList.Contains(i))
                    {
                        cmdList.Add(i);
                    }
                }
            }
            if (descending)
            {
                cmdList = cmdList.OrderByDescending(x => x).ToList();
            }
            else
            {
                cmdList = cmdList.OrderBy(x => x).ToList();
            }
            return cmdList;
        }
        /// <summary>
        /// 创建命令
        /// </summary>
        /// <returns></returns>
        public void Create(AnyBaseParameter _paramterObj)
        {
            // Same sequence as UpdateCC, except that the labels are not redrawn here.
            CreateCmd createCC = new CreateCmd(current, _paramterObj);
            if (createCC == null)
            {
                return;
            }
            createCC.Execute();
            undoList.Add(createCC);
            current++;
            redoList.Clear();
        }
        /// <summary>
        /// 重做
        /// </summary>
        /// <returns></returns>
        public void Redo()
        {
            IAnyCmd cmd = null;
            // With nothing undone this only logs. Otherwise the newest undone command is
            // re-executed and moved back to undoList. Example: three commands applied and one
            // undone gives current 2; Redo restores current to 3 and undoList.Count to 3.
            if (redoList.Count > 0)
            {
                var _preCurrent = current;
                current++;
                cmd = (IAnyCmd)redoList[redoList.Count - 1];
                Debug.Log("上一步的下标:" + _preCurrent + ",当前下标：" + current);
                cmd.Execute();
                redoList.Remove(cmd);
                undoList.Add(cmd);
                UpdateLabelInfo();
            }
            else
            {
                Debug.Log("Redo 当前没有前置行为");
            }
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <returns></returns>
        public void Undo()
        {
            IAnyCmd cmd = null;
            if (undoList.Count > 0)
            {
                var _preCurrent = current;
                // The pre-decrement reads undoList[current - 1], which is the newest applied
                // command when current equals undoList.Count.
                cmd = (IAnyCmd)undoList[--current];
                Debug.Log("上一步的下标:" + _preCurrent + ",当前下标：" + current);
                // The command is queued for redo before its Undo runs. ArrayList.Remove then takes
                // out its first occurrence, which is the instance just read.
                redoList.Add(cmd);
                cmd.Undo();
                undoList.Remove(cmd);
                UpdateLabelInfo();
            }
            else
            {
                Debug.Log("Undo 当前没有前置行为");
            }
        }
        //显示3DScene
        IEnumerator Jump(int currentLevel)
        {
            // Waits 0.2 seconds before switching scenes.
            yield return new WaitForSeconds(0.2f);
            if (loadAsync == null)
            {
                loadAsync = GameObject.Find("LoadMain");
            }
            // Without a LoadMain object the scene is loaded directly. Otherwise its canvas is
            // shown and LoadingScene handles the load with the same build index.
            if (loadAsync == null)
            {
                Debug.LogError("Not Find LoadMain");
                SceneManager.LoadScene(currentLevel);
            }
            else
            {
                Canvas loadingCanvas = loadAsync.GetComponent<Canvas>();
                loadingCanvas.enabled = true;
                LoadingScene scene = loadAsync.GetComponent<LoadingScene>();
                scene.LoaderScene(currentLevel);
            }
        }
        /// <summary>
        /// 加载文件
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        private string LoadFile(string fullPath)
        {
            // Returns the literal 'error' for a missing file instead of throwing. LoadSunHouse
            // then sees one line with no separator and stops at its format check.
            FileInfo t = new FileInfo(fullPath);
            if (!t.Exists)
            {
                return "error";
            }
            StreamReader sr = null;
            // Reads the whole file as text; the reader is closed before the content is returned.
            sr = File.OpenText(fullPath);
            string _dataStr = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            return _dataStr;
        }
        private string LoadFile(string path, string name)  //将文本文件的信息读到字符串中
        {
            // Joins the two parts with '//' and returns only the first line, because the loop
            // breaks on its first pass. An empty file gives null and a missing one gives 'error'.
            FileInfo t = new FileInfo(path + "//" + name);
            if (!t.Exists)
            {
                return "error";
            }
            StreamReader sr = null;
            sr = File.OpenText(path + "//" + name);
            string line;

            while ((line = sr.ReadLine()) != null)
            {
                break;
            }
            sr.Close();
            sr.Dispose();
            return line;
        }

        /// <summary>
        /// 保存3D与CC的UI界面3D场景
        /// </summary>
        public void SaveSunHouse()
        {
            //强制转换模式
            CCSHShowModeView showModeView = VirtualSunHouseHelper.CCShowModeView;
            //强制截图
            CCSHCaptureView ccCaptureView = VirtualSunHouseHelper.CCCaptureView;

            // Every output path is built from ExportName, so a missing name is replaced by a new
            // GUID before any file is written.
            if (SunHouseHelper.ExportName == string.Empty)
            {
                SunHouseHelper.ExportName = Guid.NewGuid().ToString();
            }
            //截图
            ccCaptureView.SaveCapture();
            GenerateLQW();
            SaveCmdData();
            SaveSunHouseQuatationData();
            SaveSunHouseData();
            //成功保存
            StartCoroutine(Save());
        }
        IEnumerator Save()
        {
            CCSHShowModeView showModeView = VirtualSunHouseHelper.CCShowModeView;
            CCSHCaptureView ccCaptureView = VirtualSunHouseHelper.CCCaptureView;
            ComExport comExport = VirtualSunHouseHelper.RootGroup.GetComponent<ComExport>();
            // The exporter reads VirtualCCHelper's export fields; the model goes with the other
            // files of this save, under SunHouseHelper's path, name and mode.
            VirtualCCHelper.ExportPath = SunHouseHelper.ExportPath;
            VirtualCCHelper.ExportName = SunHouseHelper.ExportName;
            VirtualCCHelper.ExportMode = SunHouseHelper.ExportMode;
            // Each step is separated by 0.1 seconds, so the mode switch and the object refresh can
            // take effect in later frames before DoExport runs.
            yield return new WaitForSeconds(.1f);
            showModeView.DoThreeMode();
            yield return new WaitForSeconds(.1f);
            comExport.RefrenceGameObject();
            yield return new WaitForSeconds(.1f);
            string _path = comExport.DoExport(true);
            Debug.Log("Export Success");
            // The result flag is set, and the OnCCSave callback is invoked if anything subscribes
            // to it, only after the export has returned.
            SunHouseHelper.DesignCCResult = "success";
            if (SunHouseHelper.OnCCSave != null)
            {
                SunHouseHelper.OnCCSave();
            }
        }
        /// <summary>
        /// 打包成为zip包
        /// </summary>
        private void ZipCCData()
        {
            // The four files share ExportPath and ExportName and differ only by their extension
            // fields.
            string objPath = SunHouseHelper.ExportPath + SunHouseHelper.ExportName + "." + SunHouseHelper.ExportMode;
            string fbxPath = SunHouseHelper.ExportPath + SunHouseHelper.ExportName + "." + SunHouseHelper.ExportDataName;
            string quatationPath = SunHouseHelper.ExportPath + SunHouseHelper.ExportName + "." + SunHouseHelper.ExportQuatationDataName;
            string capturePath = SunHouseHelper.ExportPath + SunHouseHelper.ExportName + "." + SunHouseHelper.ExportPic;
            List<string> packFile = new List<string>();
            packFile.Add(objPath);
            packFile.Add(fbxPath);
            packFile.Add(quatationPath);
            packFile.Add(capturePath);
            // The files are zipped into ExportName.zip and deleted, then the archive is extracted
            // back into ExportPath, so both the zip and the extracted files remain.
            ZipUtility.Zip(packFile.ToArray(), SunHouseHelper.ExportPath + SunHouseHelper.ExportName + ".zip");
            packFile.ForEach(item => {
                File.Delete(item);
            });
            ZipUtility.UnzipFile(SunHouseHelper.ExportPath + SunHouseHelper.ExportName + ".zip", SunHouseHelper.ExportPath);
        }
        /// <summary>
        /// 保存Command For Json
        /// </summary>
        private void SaveCmdData()
        {
            // No extension is added; LoadSunHouse reads from this exact path.
            string _savePath = SunHouseHelper.ExportCCCmdPath + SunHouseHelper.ExportName;
            Debug.Log("SunHouse Save Cmd Path:" + _savePath);
            string _dataStr = string.Empty;
            // Each command becomes 'Type---payload', and lines are joined with a newline with none
            // at the end. The loaders split on newline and then on '---' and require exactly two
            // parts, so a payload must contain neither sequence.
            for (int i = 0; i < undoList.Count; i++)
            {
                _dataStr += (undoList[i] as IAnyCmd).GetCmdType() + "---" + (undoList[i] as IAnyCmd).SaveToString();
                if (i < undoList.Count - 1)
                {
                    _dataStr += "\n";
                }
            }
            byte[] bt = System.Text.Encoding.UTF8.GetBytes(_dataStr);

            // FileMode.Create overwrites any existing file with the same name.
            FileStream fs = new FileStream(_savePath, FileMode.Create);
            fs.Write(bt, 0, bt.Length);
            if (fs != null) fs.Close();
        }
        /// <summary>
        ///  保存ndm用于后台报价
        /// </summary>
        private void SaveSunHouseQuatationData()
        {
            // Entries are flat records of Guid, quotation type, pricing mode (area or length) and
            // the amount as a string.
            string _savePath = SunHouseHelper.ExportPath + SunHouseHelper.ExportName + "." + SunHouseHelper.ExportQuatationDataName;
            Debug.Log("SunHouseQuatationData  Save:" + _savePath);
            QuotationSystemBaseData quatationData = new QuotationSystemBaseData();
            // Only frames contribute. The items priced are those in each frame's GALSARENDrawList,
            // picked by their TypeName string; the 'as' checks skip any item whose class does not
            // match that name.
            foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                if (item.Value.TypeName == SHDrawableType.AnyFrame.ToString())
                {
                    AnyFrame anyFrame = item.Value as AnyFrame;
                    if (anyFrame != null)
                    {
                        //框架玻璃
                        var _glassList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyGlass.ToString()).ToList();
                        _glassList.ForEach(item1 => {
                            AnyGlass glass = item1 as AnyGlass;
                            // Glass whose quotation type is plain Glass gets no entry; every other
                            // glass is priced by area under its own type.
                            if (glass != null && glass.DrawQuationType != QuationType.Glass)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = glass.Guid.ToString(),
                                    Type = glass.DrawQuationType.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = glass.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });

                        //所有横框竖框
                        anyFrame.HVBarList.ForEach(item1 => {
                            Quatation_Base _quatationBase = new Quatation_Base
                            {
                                Guid = item1.Guid.ToString(),
                                Type = QuationType.MullionBar.ToString(),
                                PriceType = PriceType.Length.ToString(),
                                PriceCount = item1.MaxLengthM.ToString()
                            };
                            quatationData.Datas.Add(_quatationBase);
                        });
                        //横披块
                        var _hqbList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyHQB.ToString()).ToList();
                        // HQB blocks and walls use fixed quotation types, while the leaf and sash
                        // kinds below take each item's own DrawQuationType.
                        _hqbList.ForEach(item1 => {
                            AnyHQB hqb = item1 as AnyHQB;
                            if (hqb != null)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = hqb.Guid.ToString(),
                                    Type = QuationType.HQB.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = hqb.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });
                        //墙形状
                        var _wallShape = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyWall.ToString()).ToList();
                        _wallShape.ForEach(item1 => {
                            AnyWall wall = item1 as AnyWall;
                            if (wall != null)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = wall.Guid.ToString(),
                                    Type = QuationType.Wall.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = wall.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });
                        //带玻璃门扇
                        var _glassLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyGlassLeaf.ToString()).ToList();
                        _glassLeafList.ForEach(item1 => {
                            AnyGlassLeaf leaf = item1 as AnyGlassLeaf;
                            if (leaf != null)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = leaf.Guid.ToString(),
                                    Type = leaf.DrawQuationType.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = leaf.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });
                        //纱扇门扇
                        var _screenLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyScreenLeaf.ToString()).ToList();
                        _screenLeafList.ForEach(item1 => {
                            AnyScreenLeaf leaf = item1 as AnyScreenLeaf;
                            if (leaf != null)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = leaf.Guid.ToString(),
                                    Type = leaf.DrawQuationType.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = leaf.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });
                        //推拉门
                        var _glassSashsList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyGlassSashs.ToString()).ToList();
                        _glassSashsList.ForEach(item1 => {
                            AnyGlassSashs leaf = item1 as AnyGlassSashs;
                            if (leaf != null)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = leaf.Guid.ToString(),
                                    Type = leaf.DrawQuationType.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = leaf.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });
                        //对开玻璃门
                        var _archGlassLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyDoubleGlassLeaf.ToString()).ToList();
                        _archGlassLeafList.ForEach(item1 => {
                            AnyDoubleGlassLeaf leaf = item1 as AnyDoubleGlassLeaf;
                            if (leaf != null)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = leaf.Guid.ToString(),
                                    Type = leaf.DrawQuationType.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = leaf.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });
                        //对开纱门
                        var _archScreenLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyDoubleScreenLeaf.ToString()).ToList();
                        // Double screen leaves are always written with the fixed DoubleScreenLeaf
                        // type, unlike the double glass leaves above.
                        _archScreenLeafList.ForEach(item1 => {
                            AnyDoubleScreenLeaf leaf = item1 as AnyDoubleScreenLeaf;
                            if (leaf != null)
                            {
                                Quatation_Base _quatationBase = new Quatation_Base
                                {
                                    Guid = leaf.Guid.ToString(),
                                    Type = QuationType.DoubleScreenLeaf.ToString(),
                                    PriceType = PriceType.Area.ToString(),
                                    PriceCount = leaf.Area.ToString()
                                };
                                quatationData.Datas.Add(_quatationBase);
                            }
                        });
                    }
                }
            }
            // Null properties are left out of the JSON.
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            string _jsonStr = JsonConvert.SerializeObject(quatationData, settings);
            byte[] bt = System.Text.Encoding.UTF8.GetBytes(_jsonStr);
            FileStream fs = new FileStream(_savePath, FileMode.Create);
            fs.Write(bt, 0, bt.Length);
            if (fs != null) fs.Close();
        }

        /// <summary>
        ///  保存ndm用于动画
        /// </summary>
        private void SaveSunHouseData()
        {
            // Rotations are end angles in degrees about one axis, and moves are X offsets. Each
            // entry is keyed by the name of the item's attached game object.
            string path = SunHouseHelper.ExportPath + SunHouseHelper.ExportName + "." + SunHouseHelper.ExportDataName;
            Debug.Log("SunHouseData  Save:" + path);
            FBXData sunHouseData = new FBXData();
            foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                if (item.Value.TypeName == SHDrawableType.AnyFrame.ToString())
                {
                    AnyFrame anyFrame = item.Value as AnyFrame;
                    if (anyFrame != null)
                    {
                        //玻璃门扇旋达
                        var _glassLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyGlassLeaf.ToString()).ToList();
                        _glassLeafList.ForEach(item1 => {
                            Vector3 rotation = Vector3.zero;
                            AnyGlassLeaf leaf = item1 as AnyGlassLeaf;
                            if (leaf != null)
                            {
                                // Side-hinged ways turn about Y, and top or bottom ways about X.
                                // Inward and outward on the same side turn in opposite directions:
                                // InwardLeft gives (0, 90, 0) and OutwardLeft gives (0, -90, 0).
                                // Any way not listed keeps Vector3.zero.
                                switch (leaf.LeafOpenWay)
                                {
                                    case LeafOpenWay.InwardLeft:
                                    case LeafOpenWay.InwardLeftDown:
                                        rotation = new Vector3(0, 90, 0);
                                        break;
                                    case LeafOpenWay.InwardRight:
                                    case LeafOpenWay.InwardRightDown:
                                        rotation = new Vector3(0, -90, 0);
                                        break;
                                    case LeafOpenWay.InwardDown:
                                        rotation = new Vector3(90, 0, 0);
                                        break;
                                    case LeafOpenWay.InwardUp:
                                        rotation = new Vector3(-90, 0, 0);
                                        break;
                                    case LeafOpenWay.OutwardLeft:
                                    case LeafOpenWay.OutwardLeftUp:
                                        rotation = new Vector3(0, -90, 0);
                                        break;
                                    case LeafOpenWay.OutwardRight:
                                    case LeafOpenWay.OutwardRightUp:
                                        rotation = new Vector3(0, 90, 0);
                                        break;
                                    case LeafOpenWay.OutwardUp:
                                        rotation = new Vector3(90, 0, 0);
                                        break;
                                    case LeafOpenWay.OutwardDown:
                                        rotation = new Vector3(-90, 0, 0);
                                        break;
                                }
                            }
                            // The entry is added even when the cast failed, with zero rotation,
                            // and it reads AttachObject from the base item.
                            sunHouseData.RotationList.Add(new RotationItem() { ItemName = item1.AttachObject.name, EndRotation = rotation });
                        });
                        //纱扇门扇旋达
                        var _screenLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyScreenLeaf.ToString()).ToList();
                        _screenLeafList.ForEach(item1 => {
                            Vector3 rotation = Vector3.zero;
                            AnyScreenLeaf leaf = item1 as AnyScreenLeaf;
                            if (leaf != null)
                            {
                                // Uses the same mapping as for glass leaves.
                                switch (leaf.LeafOpenWay)
                                {
                                    case LeafOpenWay.InwardLeft:
                                    case LeafOpenWay.InwardLeftDown:
                                        rotation = new Vector3(0, 90, 0);
                                        break;
                                    case LeafOpenWay.InwardRight:
                                    case LeafOpenWay.InwardRightDown:
                                        rotation = new Vector3(0, -90, 0);
                                        break;
                                    case LeafOpenWay.InwardDown:
                                        rotation = new Vector3(90, 0, 0);
                                        break;
                                    case LeafOpenWay.InwardUp:
                                        rotation = new Vector3(-90, 0, 0);
                                        break;
                                    case LeafOpenWay.OutwardLeft:
                                    case LeafOpenWay.OutwardLeftUp:
                                        rotation = new Vector3(0, -90, 0);
                                        break;
                                    case LeafOpenWay.OutwardRight:
                                    case LeafOpenWay.OutwardRightUp:
                                        rotation = new Vector3(0, 90, 0);
                                        break;
                                    case LeafOpenWay.OutwardUp:
                                        rotation = new Vector3(90, 0, 0);
                                        break;
                                    case LeafOpenWay.OutwardDown:
                                        rotation = new Vector3(-90, 0, 0);
                                        break;
                                }
                            }
                            sunHouseData.RotationList.Add(new RotationItem() { ItemName = item1.AttachObject.name, EndRotation = rotation });
                        });
                        //推拉门移动
                        var _glassSashsList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyGlassSashs.ToString()).ToList();
                        _glassSashsList.ForEach(item1 => {
                            Vector3 rotation = Vector3.zero;
                            AnyGlassSashs leaf = item1 as AnyGlassSashs;
                            if (leaf != null)
                            {
                                // The number of glass panels decides which panels move: two moves
                                // the first, four moves the first and the last, and any other
                                // count moves the first. Example: panels [glass, non-glass, glass,
                                // glass, glass] count four, so panels 0 and 4 get MoveItems.
                                int _glassCount = leaf.SashLeafList.Count(sashItem => sashItem.IsGlass);
                                if (_glassCount == 2)//弹簧柱内部
                                {
                                    var _firstSashLeaf = leaf.SashLeafList.Where(sashItem => sashItem.IsGlass).FirstOrDefault();
                                    if (_firstSashLeaf != null)
                                    {
                                        // XOffset is narrowed to float for the JSON item.
                                        sunHouseData.MoveList.Add(new MoveItem() { ItemName = _firstSashLeaf.AttachObject.name, XOffset = (float)_firstSashLeaf.XOffset });
                                    }
                                }
                                else if (_glassCount == 4)//插板式
                                {
                                    var _firstSashLeaf = leaf.SashLeafList.Where(sashItem => sashItem.IsGlass).FirstOrDefault();
                                    if (_firstSashLeaf != null)
                                    {
                                        sunHouseData.MoveList.Add(new MoveItem() { ItemName = _firstSashLeaf.AttachObject.name, XOffset = (float)_firstSashLeaf.XOffset });
                                    }
                                    var _lastSashLeaf = leaf.SashLeafList.Where(sashItem => sashItem.IsGlass).LastOrDefault();
                                    if (_lastSashLeaf != null)
                                    {
                                        sunHouseData.MoveList.Add(new MoveItem() { ItemName = _lastSashLeaf.AttachObject.name, XOffset = (float)_lastSashLeaf.XOffset });
                                    }
                                }
                                else//滑轮式
                                {
                                    var _firstSashLeaf = leaf.SashLeafList.Where(sashItem => sashItem.IsGlass).FirstOrDefault();
                                    if (_firstSashLeaf != null)
                                    {
                                        sunHouseData.MoveList.Add(new MoveItem() { ItemName = _firstSashLeaf.AttachObject.name, XOffset = (float)_firstSashLeaf.XOffset });
                                    }
                                }
                            }
                        });
                        //对开玻璃门旋达
                        var _archGlassLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyDoubleGlassLeaf.ToString()).ToList();
                        _archGlassLeafList.ForEach(item1 => {
                            AnyDoubleGlassLeaf leaf = item1 as AnyDoubleGlassLeaf;
                            if (leaf != null)
                            {
                                // Both halves go through SaveFixedLeaf, which skips a missing
                                // half.
                                SaveFixedLeaf(sunHouseData, leaf.LeftLeaf);
                                SaveFixedLeaf(sunHouseData, leaf.RightLeaf);
                            }
                        });
                        //对开纱扇旋达
                        var _archScreenLeafList = anyFrame.GALSARENDrawList.Where(item1 => item1.TypeName == SHDrawableType.AnyDoubleScreenLeaf.ToString()).ToList();
                        _archScreenLeafList.ForEach(item1 => {
                            AnyDoubleScreenLeaf leaf = item1 as AnyDoubleScreenLeaf;
                            if (leaf != null)
                            {
                                SaveFixedLeaf(sunHouseData, leaf.LeftLeaf);
                                SaveFixedLeaf(sunHouseData, leaf.RightLeaf);
                            }
                        });

                    }
                }
            }
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.NullValueHandling = NullValueHandling.Ignore;
            string _jsonStr = JsonConvert.SerializeObject(sunHouseData, settings);
            byte[] bt = System.Text.Encoding.UTF8.GetBytes(_jsonStr);
            FileStream fs = new FileStream(path, FileMode.Create);
            fs.Write(bt, 0, bt.Length);
            if (fs != null) fs.Close();
        }

        /// <summary>
        /// A null leaf, or one without an attached object, adds nothing. Only the four side ways
        /// have angles here; other open ways are written with zero rotation.
        /// </summary>
        private void SaveFixedLeaf(FBXData sunHouseData, AnyFixedLeaf _fixedLeaf)
        {
            if (_fixedLeaf == null)
            {
                return;
            }
            if (_fixedLeaf.AttachObject == null)
            {
                return;
            }
            Vector3 rotation = Vector3.zero;
            switch (_fixedLeaf.LeafOpenWay)
            {
                case LeafOpenWay.InwardLeft:
                    rotation = new Vector3(0, 90, 0);
                    break;
                case LeafOpenWay.InwardRight:
                    rotation = new Vector3(0, -90, 0);
                    break;
                case LeafOpenWay.OutwardLeft:
                    rotation = new Vector3(0, -90, 0);
                    break;
                case LeafOpenWay.OutwardRight:
                    rotation = new Vector3(0, 90, 0);
                    break;
            }
            sunHouseData.RotationList.Add(new RotationItem() { ItemName = _fixedLeaf.AttachObject.name, EndRotation = rotation });
        }

        /// <summary>
        /// Json 读取进来加载到场景中
        /// </summary>
        public void LoadSunHouse()
        {
            // The skybox is removed when the configuration turns it off.
            if (VirtualSunHouseHelper.ParaConfig.LoadSkyBox == false)
            {
                RenderSettings.skybox = null;
            }
            // Clearing these also clears VirtualSunHouseHelper's lists, since they are the same
            // objects.
            undoList.Clear();
            redoList.Clear();
            current = 0;
            // Destroy takes effect at the end of the frame, so the old children still exist while
            // the commands below are replayed.
            for (int i = this.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(this.transform.GetChild(i).gameObject);
            }
            string _loadPath = SunHouseHelper.ExportCCCmdPath + SunHouseHelper.ExportName;
            string jsonStr = LoadFile(_loadPath);
            string[] commArray = jsonStr.Split('\n');
            try
            {
                foreach (var item in commArray)
                {
                    // Splits on '---' and drops empty pieces, so a valid line such as
                    // 'CreateCmd---{...}' gives two parts. Anything else, including an empty line,
                    // logs an error and returns; the commands already replayed stay, and the label
                    // refresh is skipped.
                    var commOjb = item.Split(new string[] { "---" }, StringSplitOptions.RemoveEmptyEntries);
                    if (commOjb.Length != 2)
                    {
                        Debug.LogError("From Load Json, Data Error");
                        return;
                    }
                    if (commOjb[0] == "CreateCmd")
                    {
                        CreateCmd createCC = new CreateCmd();
                        // FromJson fills createCC through its out parameter, replacing the
                        // instance made just above.
                        CCJsonHelper.FromJson<CreateCmd>(commOjb[1], out createCC);
                        createCC.Execute();
                        undoList.Add(createCC);
                        current++;
                        redoList.Clear();
                    }
                    else if (commOjb[0] == "UpdateCmd")
                    {
                        UpdateCmd updateCC = new UpdateCmd();
                        CCJsonHelper.FromJson<UpdateCmd>(commOjb[1], out updateCC);
                        updateCC.Execute();
                        undoList.Add(updateCC);
                        current++;
                        redoList.Clear();
                    }
                    else if (commOjb[0] == "DeleteCmd")
                    {
                        // Type names other than the three handled here fall through all branches
                        // and are skipped.
                        DeleteCmd deleteCC = new DeleteCmd();
                        CCJsonHelper.FromJson<DeleteCmd>(commOjb[1], out deleteCC);
                        // The scene root is set after deserializing, in the same way Delete passes
                        // it.
                        deleteCC.gameObject = this.gameObject;
                        deleteCC.Execute();
                        undoList.Add(deleteCC);
                        Debug.Log("总命令数为：" + undoList.Count);
                        current++;
                        redoList.Clear();

                    }
                }
                // Labels are redrawn once, after every line has been replayed.
                UpdateLabelInfo();
            }
            catch (Exception ex)
            {
                // An exception stops the replay and is only logged, leaving the commands executed
                // so far in both the scene and the history.
                Debug.Log(ex.ToString());
            }
        }
        /// <summary>
        /// Rebuilds the scene from the in-memory history. It serializes undoList into the
        /// saved-file format, resets the shared helper state and replays the lines as LoadSunHouse
        /// does; the redo list is not kept.
        /// </summary>
        public void ReLoadProductSerious()
        {
            VirtualSunHouseHelper.CmdType = SHCommandType.None;
            if (VirtualSunHouseHelper.RootGroup == null)
            {
                // Falls back to the object named '3D' when Awake has not set the root.
                VirtualSunHouseHelper.RootGroup = GameObject.Find("3D");
            }
            for (int i = VirtualSunHouseHelper.RootGroup.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(VirtualSunHouseHelper.RootGroup.transform.GetChild(i).gameObject);
            }
            // With no history, the scene is emptied and nothing else is reset.
            if (undoList.Count <= 0)
            {
                return;
            }
            // The text must be built before the clear below, because undoList is the same object
            // as VirtualSunHouseHelper.undoList.
            string cmdList = null;
            for (int i = 0; i < undoList.Count; i++)
            {
                cmdList += (undoList[i] as IAnyCmd).GetCmdType() + "---" + (undoList[i] as IAnyCmd).SaveToString();
                if (i < undoList.Count - 1)
                {
                    cmdList += "\n";
                }
            }
            VirtualSunHouseHelper.undoList.Clear();
            VirtualSunHouseHelper.redoList.Clear();
            VirtualSunHouseHelper.GALSARENReleationMap.Clear();
            VirtualSunHouseHelper.GALSARENObjectScript.Clear();
            // Current is reset through the registered view, which Awake made this instance, so the
            // replay counts up from 0. The draw tree restarts from a root with Data -1.
            VirtualSunHouseHelper.CCCenterView.Current = 0;
            VirtualSunHouseHelper.DrawTree = null;
            VirtualSunHouseHelper.DrawTree = new BoTree<int>() { Data = -1 };
            string[] commArray = cmdList.Split('\n');
            try
            {
                foreach (var item in commArray)
                {
                    // Same two-part check as in LoadSunHouse; a bad line stops the replay.
                    var commOjb = item.Split(new string[] { "---" }, StringSplitOptions.RemoveEmptyEntries);
                    if (commOjb.Length != 2)
                    {
                        Debug.LogError("From Load Json, Data Error");
                        return;
                    }
                    if (commOjb[0] == "CreateCmd")
                    {
                        CreateCmd createCC = new CreateCmd();
                        CCJsonHelper.FromJson<CreateCmd>(commOjb[1], out createCC);
                        createCC.Execute();
                        undoList.Add(createCC);
                        current++;
                        redoList.Clear();
                    }
                    else if (commOjb[0] == "UpdateCmd")
                    {
                        UpdateCmd updateCC = new UpdateCmd();
                        CCJsonHelper.FromJson<UpdateCmd>(commOjb[1], out updateCC);
                        updateCC.Execute();
                        undoList.Add(updateCC);
                        current++;
                        redoList.Clear();
                    }
                    else if (commOjb[0] == "DeleteCmd")
                    {
                        DeleteCmd deleteCC = new DeleteCmd();
                        CCJsonHelper.FromJson<DeleteCmd>(commOjb[1], out deleteCC);
                        deleteCC.gameObject = this.gameObject;
                        deleteCC.Execute();
                        undoList.Add(deleteCC);
                        Debug.Log("总命令数为：" + undoList.Count);
                        current++;
                        redoList.Clear();

                    }
                }
                UpdateLabelInfo();
            }
            catch (Exception ex)
            {
                Debug.Log(ex.ToString());
            }
        }

        /// <summary>
        /// 生成空气层
        /// </summary>
        private void GenerateLQW()
        {
            // Each glass leaf in GALSARENReleationMap adds its PtOutList as a hole, flattened to z = 0.
            List<List<Vector3>> holes = new List<List<Vector3>>();
            foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                if (item.Value.TypeName == SHDrawableType.AnyGlassLeaf.ToString())
                {
                    AnyGlassLeaf _glassLeaf = item.Value as AnyGlassLeaf;
                    List<Vector3> holeList = new List<Vector3>();
                    _glassLeaf.PtOutList.ForEach(item1 => {
                        holeList.Add(new Vector3((float)item1.x, (float)item1.y, 0));
                    });
                    holes.Add(holeList);
                }
            }
            var tempList = new List<Vector2d>();
            // The outline comes only from the first frame found, because of the break below.
            foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                if (item.Value.TypeName == SHDrawableType.AnyFrame.ToString())
                {
                    AnyFrame _anyFrame = item.Value as AnyFrame;
                    _anyFrame.PtOutGroup.ForEach(item1 => {
                        tempList.Add((Vector2d)item1);
                    });
                    break;
                }
            }
            var newPolygon = CCMathHelper.GetPtOutList(tempList);
            var polygonList = new List<Vector3>();
            newPolygon.ForEach(item =>
            {
                polygonList.Add(new Vector3((float)item.x, (float)item.y, 0));
            });
            // The outline is split into triangles, with the glass leaves as holes.
            List<GraphTraverse<Vector3>.Triangle> triangles = GraphUtils.GetAllTriangles(new List<List<Vector3>> { polygonList }, holes);
            // Vertices are not shared: each triangle adds three, and the index array runs from 0
            // to n - 1. Example: 10 triangles give 30 vertices and indices 0 to 29.
            int verticeCount = triangles.Count * 3;
            Vector3d[] normals = new Vector3d[verticeCount];
            for (int i = 0; i < normals.Length; i++)
            {
                // Every normal points along -Z, matching the flat z = 0 outline.
                normals[i] = new Vector3d(0, 0, -1);
            }
            List<Vector3d> verticesList = new List<Vector3d>();
            triangles.ForEach(tri =>
            {
                verticesList.Add((Vector3d)tri.Q0.data);
                verticesList.Add((Vector3d)tri.Q1.data);
                verticesList.Add((Vector3d)tri.Q2.data);
            });
            Vector3d[] vertices = verticesList.ToArray();
            Vector2d[] uvs = new Vector2d[verticeCount];
            int[] indices = new int[verticeCount];
            for (int i = 0; i < verticeCount; i++)
            {
                indices[i] = i;
                // Each vertex's UV is its own x and y, so texture coordinates use the same units
                // as the outline.
                uvs[i] = (Vector2d)verticesList[i];
            }

            Mesh mesh = new Mesh();
            // Vertices are set before triangles, because Unity rejects triangle indices that point
            // past the current vertex count.
            mesh.vertices = vertices.TransVectorDToVectorArray();
            mesh.triangles = indices;
            mesh.uv = uvs.TransVectorDToVectorArray();
            mesh.normals = normals.TransVectorDToVectorArray();
            if (_lqwObj != null)
            {
                Destroy(_lqwObj);
            }
            GameObject lqwObj = UnityEngine.Object.Instantiate(_lqwPrefab) as GameObject;
            _lqwObj = lqwObj;
            // The name is 'LQW' followed by the hash of a new GUID, which can be negative.
            lqwObj.name = "LQW" + Guid.NewGuid().GetHashCode().ToString();
            // Parented under this view, which Awake registered as RootGroup.
            lqwObj.transform.SetParent(this.transform);
            MeshFilter lqwMeshFilter = lqwObj.GetComponent<MeshFilter>();
            lqwMeshFilter.mesh = mesh;
        }
        public int GetCurrentFrameCount()
        {
            // Returns -1 when GALSARENReleationMap has no frame. The loop has no break, so with several
            // frames the count comes from the last one enumerated.
            int _framePoxCount = -1;
            foreach (var item in VirtualSunHouseHelper.GALSARENReleationMap)
            {
                if (item.Value.TypeName == SHDrawableType.AnyFrame.ToString())
                {
                    AnyFrame _anyFrame = item.Value as AnyFrame;
                    if (_anyFrame != null)
                    {
                        _framePoxCount = _anyFrame.PtOutGroup.Count;
                    }
                }
            }
            return _framePoxCount;
        }
    }
}
