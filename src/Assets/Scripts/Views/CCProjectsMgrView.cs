/*
 * Projects tab of the main screen: the list of projects, each a folder under LocalDBFolderPath
 * named by getSubDirName. The list is read from the config folder the first time it is needed, and
 * again after the settings screen has cleared it. Choosing a project, or typing in the filter
 * field, dispatches FilterSignal, and CCProjectDBView then shows that project's designs. Projects
 * are added and edited through CCMainProjectInfoView and deleted here with their folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCProjectsMgrView : View
    {
        public GameObject TargetGroup;
        public InputField filterInputField;
        public CCMainProjectInfoView projectInfoView;
        public CCMainConfirmView confirmView;

        public Signal FilterSignal = new Signal();

        private UnityEngine.Object _itemPrefab;
        private GameObject preGameObject;

        internal void Init()
        {
            _itemPrefab = Resources.Load("Prefab/UI/ProjectLeftMgrItem", typeof(GameObject));
            filterInputField.onValueChanged.AddListener(value =>
            {
                VirtualCCHelper.filterStr = value;
                FilterSignal.Dispatch();
            });
            DoDataLoad();
        }

        /// <summary>
        /// Loads the project list if there is none and rebuilds the panel. With no current project
        /// the first one becomes current. Each row reads "MM.dd Name" from the creation time.
        /// </summary>
        internal void DoDataLoad()
        {
            if (VirtualCCHelper.LocalDBFolderPath == null) return;
            if (VirtualCCHelper.ProjectCategoryInfoData == null)
            {
                string path = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProjectCategoryFileName;
                VirtualCCHelper.ProjectCategoryInfoData = File.Exists(path)
                    ? JsonUtility.FromJson<GALSARENProjectCategoryInfoData>(File.ReadAllText(path))
                    : new GALSARENProjectCategoryInfoData { ProjectCategoryInfoList = new List<GALSARENProjectCategoryInfo>() };
            }
            List<GALSARENProjectCategoryInfo> projects = VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList;
            if (VirtualCCHelper.currentProjectCategory == null && projects.Count > 0)
            {
                VirtualCCHelper.currentProjectCategory = projects[0];
            }

            AsyncGameObjectSingleton.GetInstance().DestroyObject(TargetGroup);
            preGameObject = null;
            foreach (GALSARENProjectCategoryInfo item in projects)
            {
                GameObject itemGameObject = Instantiate(_itemPrefab) as GameObject;
                itemGameObject.name = "Item-" + item.Id;
                itemGameObject.transform.SetParent(TargetGroup.transform);
                itemGameObject.transform.localScale = Vector3.one;
                itemGameObject.GetComponentInChildren<Text>().text = string.Format("{0} {1}", Convert.ToDateTime(item.dateTime).ToString("MM.dd"), item.Name);

                CCProjectLeftMgrItemView leftMgrItem = itemGameObject.GetComponent<CCProjectLeftMgrItemView>();
                leftMgrItem.initItem(item);
                leftMgrItem.onItemButton += delegate (GALSARENProjectCategoryInfo projectCategoryInfo)
                {
                    VirtualCCHelper.currentProjectCategory = projectCategoryInfo;
                    CCMapsMgrView.Highlight(ref preGameObject, leftMgrItem.itemButtonGameObject);
                    FilterSignal.Dispatch();
                };
                leftMgrItem.onEditButton += delegate (GALSARENProjectCategoryInfo projectCategoryInfo)
                {
                    ShowProjectInfo("编辑项目", projectCategoryInfo, true);
                };
                leftMgrItem.onDeleteButton += DeleteProject;
                if (item == VirtualCCHelper.currentProjectCategory)
                {
                    CCMapsMgrView.Highlight(ref preGameObject, leftMgrItem.itemButtonGameObject);
                }
            }
        }

        public void onAddButtonClicked()
        {
            GALSARENProjectCategoryInfo project = new GALSARENProjectCategoryInfo();
            // getSubDirName and the row label parse this back with Convert.ToDateTime.
            project.dateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            ShowProjectInfo("新建项目", project, false);
        }

        /// <summary>
        /// On OK a new project gets the next Id and its folder and becomes current; an edited one
        /// is already changed in place by the dialog. Either way the list is saved and rebuilt.
        /// </summary>
        private void ShowProjectInfo(string title, GALSARENProjectCategoryInfo project, bool isEdit)
        {
            projectInfoView.removeAllDelegate();
            projectInfoView.onOkButton += (projectCategoryInfo, edit) =>
            {
                if (!edit)
                {
                    List<GALSARENProjectCategoryInfo> projects = VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList;
                    projectCategoryInfo.Id = projects.Count == 0 ? 1 : projects.Max(item => item.Id) + 1;
                    projects.Add(projectCategoryInfo);
                    Directory.CreateDirectory(VirtualCCHelper.LocalDBFolderPath + projectCategoryInfo.getSubDirName() + "/");
                    VirtualCCHelper.currentProjectCategory = projectCategoryInfo;
                }
                VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                DoDataLoad();
                FilterSignal.Dispatch();
            };
            projectInfoView.showDialog(title, project, isEdit);
        }

        /// <summary>
        /// After confirmation the project's folder is deleted with all its designs, then the
        /// project.
        /// </summary>
        private void DeleteProject(GALSARENProjectCategoryInfo project)
        {
            confirmView.showDialog("提示", string.Format("确定删除“{0}”项目吗?", project.Name));
            confirmView.removeAllDelegate();
            confirmView.onOkButton += () =>
            {
                string subDir = VirtualCCHelper.LocalDBFolderPath + project.getSubDirName() + "/";
                if (Directory.Exists(subDir))
                {
                    Directory.Delete(subDir, true);
                }
                VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList.Remove(project);
                VirtualCCHelper.ProjectCategoryInfoData.SyncProjectCategory();
                if (VirtualCCHelper.currentProjectCategory == project)
                {
                    VirtualCCHelper.currentProjectCategory = null;
                }
                DoDataLoad();
                FilterSignal.Dispatch();
            };
        }
    }
}
