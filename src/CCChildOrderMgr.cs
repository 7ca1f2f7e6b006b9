/*
 * Child-order list panel: InitCC stores the main-order ID and a list of key/value items, clears
 * the rows under ContentTarget and adds one CCChildOrderItem per item, numbered from 1. Each
 * item's key is passed as the child-order ID and its value as the status. DoClose destroys the
 * whole panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using Assets.Scripts.Exceptions;
using Assets.Scripts.Unitilty;
using Newtonsoft.Json;
public class CCChildOrderMgr : MonoBehaviour
{
    List<RtnJsonItem> childGroupList;
    UnityEngine.Object childOrderItemPrefab;
    string mainID;
    public GameObject ContentTarget;

    void Awake()
    {
        childOrderItemPrefab = Resources.Load("Prefab/UI/ChildOrderItem", typeof(GameObject));
    }

    public void InitCC(string _mainID, List<RtnJsonItem> list)
    {
        mainID = _mainID;
        childGroupList = list;
        InitChildOrderItem();
    }

    void InitChildOrderItem()
    {
        // A null list leaves the current rows in place; an empty list clears them and adds none.
        if (childGroupList == null) return;

        // Iterates from the last child down; Destroy takes effect at frame end, so old rows are
        // still children while new ones are added.
        for (int i = ContentTarget.transform.childCount - 1; i >= 0; --i)
        {
            Destroy(ContentTarget.transform.GetChild(i).gameObject);
        }

        var index = 1;
        childGroupList.ForEach(x =>
        {
            var ChildOrderItem = (GameObject)GameObject.Instantiate(childOrderItemPrefab);
            ChildOrderItem.transform.SetParent(ContentTarget.transform);
            var ccChildOrderItem = ChildOrderItem.GetComponent<CCChildOrderItem>();
            if(ccChildOrderItem!=null)
                 ccChildOrderItem.Init(index++, mainID, x.key, x.value);
        });
    }

    public void DoClose()
    {
        Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
  
    }
}
