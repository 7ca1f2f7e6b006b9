/*
 * Renames a saved design. showDialog stores the chosen GALSARENMapInfo and opens an empty name field,
 * and OK closes the dialog and runs renameItem. renameItem copies the design file and its S.png
 * preview to the new name and deletes the originals. It then updates the map info, rewrites the
 * map index file and dispatches MS_Main_DataLoad to reload.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using System.IO;

namespace Assets.Scripts.Views
{
    public class CCMainRenameView : strange.extensions.mediation.impl.View
    {
        public GameObject dialogBgGameObject;
        public GameObject renameDialogGameObject;
        public GameObject nameInputFieldGameObject;
        public GALSARENMapInfo mapInfo;

        [Inject] public MS_Main_DataLoad ms_Main_DataLoad{get;set;}

        internal void Init()
        {
        }
        
        /// <summary>
        /// 弹出用于编辑指定条目的对话框
        /// </summary>
        /// <param name="theMapInfo"></param>
        public void showDialog(GALSARENMapInfo theMapInfo)
        {
            mapInfo = theMapInfo;

            dialogBgGameObject.SetActive(true);
            renameDialogGameObject.SetActive(true);

            nameInputFieldGameObject.GetComponent<InputField>().text = string.Empty;
        }
        
        /// <summary>
        /// 用户在弹出窗口单击ok按钮
        /// </summary>
        public void onOkButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            renameDialogGameObject.SetActive(false);

            renameItem();
        }

        /// <summary>
        /// 用户在弹出窗口单击cancel按钮
        /// </summary>
        public void onCancelButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            renameDialogGameObject.SetActive(false);
        }

        /// <summary>
        /// 更名结束
        /// 保存起来
        /// </summary>
        public void renameItem()
        {
            string newMapName = nameInputFieldGameObject.GetComponent<InputField>().text;
            string oldMapName = mapInfo.MapName;

            // Paths are joined without a separator, so LocalDBFolderPath has to end with one.
            string oldFile = VirtualCCHelper.LocalDBFolderPath + oldMapName;
            string newFile = VirtualCCHelper.LocalDBFolderPath + newMapName;

            // File.Copy does not overwrite, so an existing target name throws here before anything
            // is deleted.
            File.Copy(oldFile, newFile);

            string s_oldFile = oldFile + "S.png";
            if (File.Exists(s_oldFile))
            {
                File.Copy(s_oldFile, newFile + "S.png");
            }

            // 删除原来的文件
            FileInfo info = new System.IO.FileInfo(oldFile);
            info.Delete();

            // FileInfo.Delete does nothing when the file does not exist, so a design without a
            // preview passes this step.
            FileInfo info1 = new System.IO.FileInfo(oldFile + "S.png");
            info1.Delete();

            mapInfo.MapName = newMapName;
            // SyncMap writes the whole VirtualCCHelper.MapDB, so the new name reaches the index
            // file only if mapInfo is one of its entries.
            SyncMap();

            ms_Main_DataLoad.Dispatch();
        }

        private void SyncMap()
        {
            Debug.Log("SyncMap");
            if (VirtualCCHelper.MapDB != null)
            {


                string json = JsonUtility.ToJson(VirtualCCHelper.MapDB);

                string mapDBFile = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalMapFileName;
                // FileMode.Create truncates an existing index, so the file holds exactly the new
                // JSON.
                FileStream fs = new FileStream(mapDBFile, FileMode.Create);
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
                fs.Write(bytes, 0, bytes.Length);

                if (fs != null) { fs.Close(); }
            }
        }
    }
}
