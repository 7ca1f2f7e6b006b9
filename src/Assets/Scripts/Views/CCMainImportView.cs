/*
 * Lets the user pick maps from one product category and hand them on for import. Awake loads the
 * two item prefabs and builds one button per category on the left. Clicking a button highlights
 * it, makes its category current and rebuilds the right panel with that category's maps, filtered
 * by VirtualCCHelper.filterStr. OnEnable rebuilds the right panel each time the object becomes
 * active. On OK the selected maps get new Guids and go to onOkButton subscribers; cancel only
 * closes the dialog and notifies onCancelButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Views
{
    public class CCMainImportView : strange.extensions.mediation.impl.View
    {
        public GameObject dialogBgGameObject;
        public GameObject importDialogGameObject;
        public GameObject titleTextGameObject;
        public GameObject leftTargetGroup;
        private UnityEngine.Object _leftItemPrefab;
        private GameObject preLeftGameObject;
        private CCLeftMgrItemView preLeftMgrItemView;
        /// <summary>
        /// Category whose maps fill the right panel. It stays null until a left button fires, and
        /// while it is null RefreshRightPanel shows nothing.
        /// </summary>
        private GALSARENProductCategoryInfo currentProductCategory;

        public GameObject rightTargetGroup;
        private UnityEngine.Object _rightItemPrefab;

        /// <summary>
        /// Receives the selected maps after they have been given new Guids. It is raised only when
        /// at least one map was selected.
        /// </summary>
        public event okButtonEventHandler onOkButton;

        public delegate void okButtonEventHandler(List<GALSARENMapInfo> mapInfos);

        public event cancelButtonEventHandler onCancelButton;

        public delegate void cancelButtonEventHandler();

        internal void Init()
        {

        }

        /// <summary>
        /// Unity runs Awake before the first OnEnable, so the prefabs are loaded before
        /// RefreshRightPanel instantiates from them. Building the left list here auto-clicks the
        /// first category, which sets currentProductCategory and fills the right panel.
        /// </summary>
        void Awake()
        {
            _leftItemPrefab = Resources.Load("Prefab/UI/ProductLeftMgrItem", typeof(GameObject)); ;
            _rightItemPrefab = Resources.Load("Prefab/UI/MapItem", typeof(GameObject)); ;

            InitLeftProduce();
        }

        void OnEnable()
        {
            RefreshRightPanel();
        }

        /// <summary>
        /// Unsubscribes each handler in both invocation lists, leaving both events empty, so the
        /// next user of the dialog can subscribe without earlier handlers also firing.
        /// </summary>
        public void removeAllDelegate()
        {
            if (onOkButton != null)
            {
                Delegate[] onOkButtonDelegates = onOkButton.GetInvocationList();
                for (int i = 0; i < onOkButtonDelegates.Length; i++)
                {
                    onOkButton -= onOkButtonDelegates[i] as CCMainImportView.okButtonEventHandler;
                }
            }
            if (onCancelButton != null)
            {
                Delegate[] onCancelButtonDelegates = onCancelButton.GetInvocationList();
                for (int i = 0; i < onCancelButtonDelegates.Length; i++)
                {
                    onCancelButton -= onCancelButtonDelegates[i] as CCMainImportView.cancelButtonEventHandler;
                }
            }
        }

        public void showDialog(String title)
        {
            dialogBgGameObject.SetActive(true);
            importDialogGameObject.SetActive(true);
            titleTextGameObject.GetComponent<Text>().text = title;

        }

        public void onOkButtonClicked()
        {
            // Only maps of the current category are scanned, but a map hidden by the filter still
            // counts if its selected flag is set.
            List<GALSARENMapInfo> mapInfos = new List<GALSARENMapInfo>();
            if (currentProductCategory == null) return;
            foreach (GALSARENMapInfo mapInfo in currentProductCategory.productList)
            {
                if (mapInfo.selected)
                {
                    mapInfos.Add(mapInfo);
                    // Clearing the flag means the next opening starts with these maps unselected.
                    mapInfo.selected = false;
                }
            }
            // These are the same objects that stay in currentProductCategory.productList, so those
            // entries carry the new ids too.
            mapInfos.ForEach(item=> item.Guid = Guid.NewGuid());

            // With nothing selected, the dialog stays open and no event is raised.
            if (mapInfos.Count > 0)
            {
                dialogBgGameObject.SetActive(false);
                importDialogGameObject.SetActive(false);
                if (onOkButton != null)
                {
                    onOkButton(mapInfos);
                }
            }

        }

        public void onCancelButtonClicked()
        {
            dialogBgGameObject.SetActive(false);
            importDialogGameObject.SetActive(false);
            if (onCancelButton != null)
            {
                onCancelButton();
            }
        }

        private void InitLeftProduce()
        {
            if (Comm.VirtualCCHelper.ProductCategoryInfoData == null) return;
            Debug.Log("CCMainImportView InitLeftProduce");
            // Destroy takes effect at the end of the frame, so the old buttons disappear after the
            // new ones have been added.
            for (var i = leftTargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(leftTargetGroup.transform.GetChild(i).gameObject);
            }

            int i2 = 0;
            foreach (GALSARENProductCategoryInfo item in Comm.VirtualCCHelper.ProductCategoryInfoData.ProductCategoryInfoList)
            {
                {
                    GameObject leftButtonGameObject = GameObject.Instantiate(_leftItemPrefab) as GameObject;
                    leftButtonGameObject.name = "Item-" + item.Id;
                    leftButtonGameObject.transform.SetParent(leftTargetGroup.transform);
                    leftButtonGameObject.transform.localScale = Vector3.one;

                    CCLeftMgrItemView leftMgrItem = leftButtonGameObject.GetComponent<CCLeftMgrItemView>();
                    leftMgrItem.initItem(item);
                    // Restores the previously highlighted button to white with black text, then
                    // highlights this one with a fixed color and white text. It makes the captured
                    // item, not the argument, the current category and rebuilds the right panel.
                    leftMgrItem.onItemButton += delegate (GALSARENProductCategoryInfo productCategoryInfo)
                    {
                        if (preLeftGameObject != null)
                        {
                            preLeftGameObject.GetComponent<Image>().color = Color.white;
                            preLeftGameObject.GetComponentInChildren<Text>().color = Color.black;
                        }
                        preLeftMgrItemView = leftMgrItem;
                        preLeftGameObject = leftMgrItem.itemButtonGameObject;
                        preLeftGameObject.GetComponent<Image>().color = new Color(0xfe / 255f, 0x7b / 255f, 0x4f / 255f);
                        preLeftGameObject.GetComponentInChildren<Text>().color = Color.white;
                        currentProductCategory = item;
                        RefreshRightPanel();
                    };

                    leftMgrItem.operationButtonGameObject.SetActive(false);
                    // A category whose name contains FactoryMaps, in any letter case, shows a
                    // fixed label instead of its own name.
                    leftButtonGameObject.GetComponentInChildren<Text>().text = item.Name.ToLower().Contains("FactoryMaps".ToLower()) ? "厂家图库" : item.Name;

                    // Only the first category is auto-selected, and only when no category is
                    // current yet.
                    if (currentProductCategory == null && i2 == 0)
                    {
                        leftMgrItem.onItemButtonClicked();
                    }
                }
                i2++;
            }
        }

        internal void RefreshRightPanel()
        {
            // Without a database folder, the old map items are left in place.
            if (Comm.VirtualCCHelper.LocalDBFolderPath == null) return;

            for (var i = rightTargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(rightTargetGroup.transform.GetChild(i).gameObject);
            }
            if (currentProductCategory == null) return;
            var i2 = 0;
            foreach (GALSARENMapInfo item in currentProductCategory.productList)
            {
                // String.Contains is case-sensitive, and an empty filter shows every map.
                if (Comm.VirtualCCHelper.filterStr.Length == 0 || item.MapName.Contains(Comm.VirtualCCHelper.filterStr))
                {
                    GameObject rightItemGameObject = GameObject.Instantiate(_rightItemPrefab) as GameObject;
                    // The counter counts only shown maps. With maps A, B and C where the filter
                    // hides A, B becomes Item-0 and C becomes Item-1.
                    rightItemGameObject.name = "Item-" + i2;
                    rightItemGameObject.transform.SetParent(rightTargetGroup.transform);
                    rightItemGameObject.transform.localScale = Vector3.one;

                    CCMapItemView mapItem = rightItemGameObject.GetComponent<CCMapItemView>();
                    mapItem.initItem(item);

                    mapItem.moreButton.SetActive(false);
                    i2++;
                }
            }
        }

    }
}
