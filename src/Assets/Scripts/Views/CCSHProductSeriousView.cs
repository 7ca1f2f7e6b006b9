/*
 * Loads the product series list from the server and lets the user pick one. On Init the view
 * starts an HTTP request whose callback stores the parsed list in SunHouseHelper.ProductSerious.
 * Clicking the series button rebuilds one prefab item per series under Panel/Group and shows the
 * panel. Clicking an item sets the mullion and leaf widths from that series, reloads the centre
 * view and hides the panel.
 */
using System;
using System.Linq;
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using Assets.Comm.Scripts;
using Assets.Comm.SignalHandle;
using UniRx;
using Assets.Scripts.Comm;

namespace Assets.Scripts.Views
{
    public class CCSHProductSeriousMediator : Mediator
    {
        [Inject]
        public CCSHProductSeriousView ccSHProductSeriousView { get; set; }

        public override void OnRegister()
        {
            ccSHProductSeriousView.Init();
        }
    }

    /// <summary>
    /// Lists the product series, loaded from the server. Picking one sets the mullion and leaf
    /// widths and reloads the centre view.
    /// </summary>
    public class CCSHProductSeriousView : View
    {
        //初始化必备条件
        public GameObject selfGameObject;
        public Button productSeriousBtn;

        private GameObject group;
        private int current;
        private UnityEngine.Object ProductSeriousItemPrefab;
        private AsyncGameObjectSingleton asyncGameObjectSingleton;

        public void Init()
        {
            // The series list is the server's ProductSerious.json.
            new HTTPRequest(new Uri(VirtualSunHouseHelper.GetProductSeriousURL), (request, response) =>
            {
                // A failed or null response leaves ProductSerious as it was.
                if (response != null && response.IsSuccess)
                {
                    SunHouseHelper.ProductSerious = JsonConvert.DeserializeObject<ProductSerious>(response.DataAsText);
                }
            }).Send();
            asyncGameObjectSingleton = AsyncGameObjectSingleton.GetInstance();
            ProductSeriousItemPrefab = Resources.Load("Prefab/ProductSeriesItem", typeof(GameObject));
            group = selfGameObject.transform.Find("Panel/Group").gameObject;

            // The request runs asynchronously, so clicks before the list has arrived stop at the
            // null check below.
            productSeriousBtn.OnClickAsObservable().Subscribe(_ =>
            {
                if (SunHouseHelper.ProductSerious == null)
                {
                    return;
                }

                // An empty list keeps the panel hidden.
                if (SunHouseHelper.ProductSerious.ProductSeriousList.Count <= 0) return;

                selfGameObject.SetActive(true);

                //异步销毁
                asyncGameObjectSingleton.DestroyObject(group);
                // One item is built for each series; each click handler captures its own item.
                SunHouseHelper.ProductSerious.ProductSeriousList.ForEach(item =>
                {
                    GameObject instantiate = Instantiate(ProductSeriousItemPrefab) as GameObject;
                    // SetParent without a second argument keeps the world position, so the group's
                    // layout is left to place each item.
                    instantiate.transform.SetParent(group.transform);
                    instantiate.GetComponentInChildren<Text>().text = item.Name;
                    instantiate.GetComponent<Button>().OnClickAsObservable().Subscribe(__ =>
                    {
                        // Both widths come from strings; float.Parse throws on text that is not a
                        // number, and then nothing after it in this handler runs.
                        VirtualSunHouseHelper.MullionWidthM = float.Parse(item.MullionWidthM);
                        VirtualSunHouseHelper.LeafWidthM = float.Parse(item.LeafWidthM);
                        VirtualSunHouseHelper.CCCenterView.ReLoadProductSerious();
                        selfGameObject.SetActive(false);
                    });
                });
            });
        }
    }



}
