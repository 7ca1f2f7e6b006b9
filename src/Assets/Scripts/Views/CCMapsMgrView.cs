/*
 * Products tab of the main screen: the product categories on the left and the maps of the current
 * category on the right. The category list is read from the config folder the first time it is
 * needed, and again after the settings screen has cleared it. Choosing a category, or typing in
 * the filter field, dispatches FilterSignal, and the right panel is rebuilt from
 * VirtualCCHelper.currentProductCategory and filterStr. Categories are added, renamed and deleted
 * here; the maps themselves are edited by CCMainView through the CCProductItemView tiles.
 */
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
    public class CCMapsMgrView : View
    {
        public GameObject leftTargetGroup;
        public GameObject rightTargetGroup;
        public InputField filterInputField;
        public CCMainGetnameView getnameView;
        public CCMainConfirmView confirmView;

        public Signal FilterSignal = new Signal();

        private UnityEngine.Object _leftItemPrefab;
        private UnityEngine.Object _rightItemPrefab;
        private GameObject preLeftGameObject;
        /// <summary>
        /// The operation panel that is currently open; only one tile's panel stays open at a time.
        /// </summary>
        private GameObject curOperationPanel;

        internal void Init()
        {
            _leftItemPrefab = Resources.Load("Prefab/UI/ProductLeftMgrItem", typeof(GameObject));
            _rightItemPrefab = Resources.Load("Prefab/UI/ProductItem", typeof(GameObject));
            filterInputField.onValueChanged.AddListener(value =>
            {
                VirtualCCHelper.filterStr = value;
                FilterSignal.Dispatch();
            });
            DoDataLoad();
        }

        /// <summary>
        /// Loads the category list if there is none and rebuilds the left panel. With no current
        /// category the first one becomes current.
        /// </summary>
        internal void DoDataLoad()
        {
            if (VirtualCCHelper.LocalDBFolderPath == null) return;
            if (VirtualCCHelper.ProductCategoryInfoData == null)
            {
                string path = VirtualCCHelper.ConfigFolderPath + VirtualCCHelper.LocalProductCategoryFileName;
                VirtualCCHelper.ProductCategoryInfoData = File.Exists(path)
                    ? JsonUtility.FromJson<GALSARENProductCategoryInfoData>(File.ReadAllText(path))
                    : new GALSARENProductCategoryInfoData { ProductCategoryInfoList = new List<GALSARENProductCategoryInfo>() };
            }
            List<GALSARENProductCategoryInfo> categories = VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList;
            if (VirtualCCHelper.currentProductCategory == null && categories.Count > 0)
            {
                VirtualCCHelper.currentProductCategory = categories[0];
            }

            AsyncGameObjectSingleton.GetInstance().DestroyObject(leftTargetGroup);
            preLeftGameObject = null;
            foreach (GALSARENProductCategoryInfo item in categories)
            {
                GameObject leftButtonGameObject = Instantiate(_leftItemPrefab) as GameObject;
                leftButtonGameObject.name = "Item-" + item.Id;
                leftButtonGameObject.transform.SetParent(leftTargetGroup.transform);
                leftButtonGameObject.transform.localScale = Vector3.one;
                leftButtonGameObject.GetComponentInChildren<Text>().text = item.Name;

                CCLeftMgrItemView leftMgrItem = leftButtonGameObject.GetComponent<CCLeftMgrItemView>();
                leftMgrItem.initItem(item);
                leftMgrItem.onItemButton += delegate (GALSARENProductCategoryInfo productCategoryInfo)
                {
                    VirtualCCHelper.currentProductCategory = productCategoryInfo;
                    Highlight(ref preLeftGameObject, leftMgrItem.itemButtonGameObject);
                    FilterSignal.Dispatch();
                };
                leftMgrItem.onRenameButton += RenameCategory;
                leftMgrItem.onDeleteButton += DeleteCategory;
                if (item == VirtualCCHelper.currentProductCategory)
                {
                    Highlight(ref preLeftGameObject, leftMgrItem.itemButtonGameObject);
                }
            }
        }

        /// <summary>
        /// One tile per map of the current category whose name contains filterStr
        /// (case-sensitive); an empty filter shows every map.
        /// </summary>
        internal void RefreshRightPanel()
        {
            if (VirtualCCHelper.LocalDBFolderPath == null) return;
            AsyncGameObjectSingleton.GetInstance().DestroyObject(rightTargetGroup);
            if (VirtualCCHelper.currentProductCategory == null) return;

            for (int i = 0; i < VirtualCCHelper.currentProductCategory.productList.Count; i++)
            {
                GALSARENMapInfo mapInfo = VirtualCCHelper.currentProductCategory.productList[i];
                if (VirtualCCHelper.filterStr.Length == 0 || mapInfo.MapName.Contains(VirtualCCHelper.filterStr))
                {
                    GameObject item = Instantiate(_rightItemPrefab) as GameObject;
                    item.name = "Item-" + i;
                    item.transform.SetParent(rightTargetGroup.transform);
                    item.transform.localScale = Vector3.one;

                    CCProductItemView productItemView = item.GetComponent<CCProductItemView>();
                    productItemView.initItem(mapInfo);
                    productItemView.onMoreButton += delegate (GameObject operationPanel)
                    {
                        if (curOperationPanel != operationPanel)
                        {
                            if (curOperationPanel != null)
                            {
                                curOperationPanel.SetActive(false);
                            }
                            curOperationPanel = operationPanel;
                        }
                    };
                }
            }
        }

        public void onAddButtonClicked()
        {
            getnameView.showDialog("新建目录", string.Empty);
            getnameView.removeAllDelegate();
            getnameView.onOkButton += (string value) =>
            {
                List<GALSARENProductCategoryInfo> categories = VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList;
                GALSARENProductCategoryInfo category = new GALSARENProductCategoryInfo();
                category.Id = categories.Count == 0 ? 1 : categories.Max(item => item.Id) + 1;
                category.Name = value;
                categories.Add(category);
                VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                DoDataLoad();
            };
        }

        private void RenameCategory(GALSARENProductCategoryInfo category)
        {
            getnameView.showDialog("修改目录名称", category.Name);
            getnameView.removeAllDelegate();
            getnameView.onOkButton += (string value) =>
            {
                category.Name = value;
                VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                DoDataLoad();
            };
        }

        /// <summary>
        /// After confirmation the category's maps are deleted with their files, then the category.
        /// </summary>
        private void DeleteCategory(GALSARENProductCategoryInfo category)
        {
            confirmView.showDialog("提示", string.Format("确定删除“{0}”目录吗?", category.Name));
            confirmView.removeAllDelegate();
            confirmView.onOkButton += () =>
            {
                category.productList.ForEach(mapInfo => mapInfo.DeleteFiles());
                VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList.Remove(category);
                VirtualCCHelper.ProductCategoryInfoData.SyncProductCategory();
                if (VirtualCCHelper.currentProductCategory == category)
                {
                    VirtualCCHelper.currentProductCategory = null;
                }
                DoDataLoad();
                FilterSignal.Dispatch();
            };
        }

        /// <summary>
        /// Colours the chosen row of a list (this one or the project list) and returns the row
        /// chosen before to plain.
        /// </summary>
        internal static void Highlight(ref GameObject preGameObject, GameObject itemButtonGameObject)
        {
            if (preGameObject != null)
            {
                preGameObject.GetComponent<Image>().color = Color.white;
                preGameObject.GetComponentInChildren<Text>().color = Color.black;
            }
            preGameObject = itemButtonGameObject;
            preGameObject.GetComponent<Image>().color = new Color(0xfe / 255f, 0x7b / 255f, 0x4f / 255f);
            preGameObject.GetComponentInChildren<Text>().color = Color.white;
        }
    }
}
