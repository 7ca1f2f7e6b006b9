/*
 * Map picker dialog. It lists map categories as grouped toggles and, for the chosen category, map
 * items with thumbnails and selection toggles, collecting the chosen GUIDs. The category is kept
 * in VirtualCCHelper.CurrentMapsDBTypeName; the CurrentMapsType setter syncs the toggles and
 * rebuilds the item list. Add hands the collected GUIDs to OnCallBack, Cancel hands an empty list,
 * and both destroy the dialog. Refrence must be called after Awake to build the categories and
 * items, starting from the 全部 category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class CCHomeImport : MonoBehaviour
{
    /// <summary>
    /// GUIDs of ticked map items. The list is cleared on every item rebuild because the toggles
    /// that filled it are replaced.
    /// </summary>
    private List<Guid> selectGuid;
    public Button AddBtn;
    public Button CancelBtn;
    public Action<List<Guid>> OnCallBack;
    public GameObject mapItemGroup;
    public GameObject mapsTypeGroup;
    public ToggleGroup toggleGroup;
    private UnityEngine.Object identifyPrefab;
    private UnityEngine.Object mapTypeItemPrefab;
    private UnityEngine.Object mapItemPrefab;
    private UnityEngine.Object directoryMgrItemPrefab;
    private int selectType = -1;
    private AsyncGameObjectSingleton gameObjectSingletonMgr;

    public string CurrentMapsType
    {
        get { return VirtualCCHelper.CurrentMapsDBTypeName; }
        set
        {
            if (value == VirtualCCHelper.CurrentMapsDBTypeName)
                return;

            // The lock stays set until RefrenceMaps ends. The toggle events raised when
            // UpdateMapsTypeStatus sets isOn are therefore ignored instead of re-entering this
            // setter.
            mapLoadLock = true;

            VirtualCCHelper.CurrentMapsDBTypeName = value;
            UpdateMapsTypeStatus();
            RefrenceMaps();
        }
    }

    private bool mapLoadLock;
    /// <summary>
    /// Fixed categories, always listed first. RefrenceMaps handles both names as special cases.
    /// </summary>
    List<string> inDirectoryList = new List<string>() { "全部", "厂家图库" };

    // Use this for initialization
    void Awake()
    {
        Debug.Log("CCHomeImport Awake");
        mapLoadLock = false;
        gameObjectSingletonMgr = AsyncGameObjectSingleton.GetInstance();
        identifyPrefab = Resources.Load("Prefab/Comm/IdentifyConfirm", typeof(GameObject));
        mapTypeItemPrefab = Resources.Load("Prefab/Home/Home_CC_Functions_Maps_Type_Item", typeof(GameObject));
        mapItemPrefab = Resources.Load("Prefab/Home/Home_Import_MapItem", typeof(GameObject));
        directoryMgrItemPrefab = Resources.Load("Prefab/Home/Home_CC_Functions_Maps_DirectoryItem", typeof(GameObject));
        selectGuid = new List<Guid>();

        // The live selectGuid list is passed to the callback, not a copy, and the dialog is
        // destroyed afterwards.
        AddBtn.OnClickAsObservable().Subscribe(value =>
        {
            OnCallBack.Invoke(selectGuid);
            gameObjectSingletonMgr.DestroyObject(mapItemGroup);
            gameObject.SetActive(false);
            Destroy(gameObject);
        });

        CancelBtn.OnClickAsObservable().Subscribe(value =>
        {
            // Clearing first makes Cancel report an empty selection through the same callback.
            selectGuid.Clear();
            OnCallBack.Invoke(selectGuid);
            gameObjectSingletonMgr.DestroyObject(mapItemGroup);
            gameObject.SetActive(false);
            Destroy(gameObject);
        });
    }

    public void Refrence()
    {
        RefrenceMapsType();
        // The field is set directly, not through CurrentMapsType, so RefrenceMaps runs only once
        // here. Toggle events from UpdateMapsTypeStatus then reach the setter with the same value
        // and return early.
        VirtualCCHelper.CurrentMapsDBTypeName = "全部";
        UpdateMapsTypeStatus();
        RefrenceMaps();
    }

    public void RefrenceMapsType()
    {
        if (mapsTypeGroup == null)
            return;

        gameObjectSingletonMgr.DestroyObject(mapsTypeGroup);
        // Only catalog names of maps owned by the current agency are listed, each name once.
        var typeList = (from item in VirtualCCHelper.CurrentMapData where item.user_id == VirtualCCHelper.CurrentAgencyId select item.catelog_name).Distinct().ToList();
        // Union keeps the fixed entries first and drops a catalog name equal to one of them.
        // Example: the fixed list plus {A, 厂家图库} gives three toggles.
        var itemTypeList = inDirectoryList.Union(typeList).ToList();
        itemTypeList.ForEach(typeNameItem =>
        {
            var typeItem = Instantiate(mapTypeItemPrefab) as GameObject;
            typeItem.transform.SetParent(mapsTypeGroup.transform);
            // The toggle is named after its category, but UpdateMapsTypeStatus matches on the
            // Select label text instead.
            typeItem.name = typeNameItem;

            typeItem.transform.Find("Select").GetComponent<Text>().text = typeNameItem;
            typeItem.transform.Find("UnSelect").GetComponent<Text>().text = typeNameItem;
            typeItem.GetComponent<Toggle>().group = toggleGroup;

            typeItem.GetComponent<Toggle>().OnValueChangedAsObservable().Subscribe(value =>
            {
                // Events raised while a rebuild is in progress are ignored.
                if (mapLoadLock)
                    return;

                // Only the toggle turning on changes the category; the one turning off in the same
                // group is ignored.
                if (value)
                    CurrentMapsType = typeNameItem;
            });
        });
    }

    public void UpdateMapsTypeStatus()
    {
        Debug.Log("CCHomeMapsView  InitMapsTypeStatus");
        var typeChildList = mapsTypeGroup.transform.GetChildCollection();
        typeChildList.ForEach(item =>
        {
            // Only the matching toggle is turned on; the ToggleGroup turns the previous one off.
            if (item.Find("Select").GetComponent<Text>().text == CurrentMapsType)
                item.GetComponent<Toggle>().isOn = true;
        });
    }

    private void RefrenceMaps()
    {
        Debug.Log("更新图库数据  当前类别:" + CurrentMapsType);
        AsyncGameObjectSingleton.GetInstance().DestroyObject(mapItemGroup);

        // Guards against a call made before Awake has created the list.
        if (selectGuid == null)
            return;

        selectGuid.Clear();

        // Factory maps: every design name flagged factory_user, converted to a GUID by
        // VirtualCCHelper.GetGuid.
        var sourceData = (from item in VirtualCCHelper.CurrentMapData where item.factory_user select item.design_name).Distinct().ToList().ConvertAll(VirtualCCHelper.GetGuid);
        // Agency maps: the design names owned by the current agency.
        var localData = (from item in VirtualCCHelper.CurrentMapData where item.user_id == VirtualCCHelper.CurrentAgencyId select item.design_name).Distinct().ToList().ConvertAll(VirtualCCHelper.GetGuid);

        var itemMapsGuidList = sourceData;

        // 全部 shows factory and agency maps without duplicates, 厂家图库 shows only factory maps, and
        // any other name shows the agency's maps in that catalog. Example: factory {g1, g2} and
        // agency {g2, g3} give g1, g2, g3 under 全部.
        if (CurrentMapsType == "全部")
        {
            itemMapsGuidList = sourceData.Union(localData).ToList();
        }
        else if (CurrentMapsType == "厂家图库")
        {
            itemMapsGuidList = sourceData;
        }
        else
            itemMapsGuidList = (from item in VirtualCCHelper.CurrentMapData where item.user_id == VirtualCCHelper.CurrentAgencyId && item.catelog_name == CurrentMapsType select item.design_name).Distinct().ToList().ConvertAll(VirtualCCHelper.GetGuid);

        itemMapsGuidList.ForEach(item =>
        {
            var mapItem = Instantiate(mapItemPrefab) as GameObject;
            mapItem.transform.SetParent(mapItemGroup.transform);
            // The thumbnail path is the maps folder, then the GUID string, then an L.png suffix,
            // requested at 340 by 250.
            AsyncLoadImageSingleton.Instance.LoadRawImage(mapItem.transform.Find("MapPicture").GetComponent<RawImage>(), VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(item) + "L.png",340,250);
            var data = VirtualCCHelper.MapsDataDB.MapDataList.Find(mapData => mapData.Guid == item);
            // An item with no matching MapsDataDB entry keeps the prefab's default info text.
            if (data != null)
                mapItem.transform.Find("Info").gameObject.GetComponent<Text>().text = data.CreateTime;

            mapItem.transform.Find("IsSelect").GetComponent<Toggle>().OnValueChangedAsObservable().Subscribe(value =>
            {
                if (value)
                {
                    // The Contains checks keep the list free of duplicates if a toggle reports the
                    // same state twice.
                    if (!selectGuid.Contains(item))
                        selectGuid.Add(item);
                }
                else
                {
                    if (selectGuid.Contains(item))
                        selectGuid.Remove(item);
                }
            });
        });

      

        // The lock is released last, so category toggle events are handled again only once the new
        // items exist.
        mapLoadLock = false;
    }
}
