/*
 * Shows one main order as a row and talks to the server about it. initItem fills the text fields,
 * then asks the group-image endpoint whether preview images exist, so ConfirmText can show what
 * the confirm button will do. The confirm button repeats that request and opens a confirmation
 * window that lists the image paths. The status button fetches sub-order status and opens a
 * child-order window. All three requests go through BestHTTP with a 3 second timeout, and their
 * callbacks share the order stored by initItem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Assets.Scripts.Comm;

public class CCMainOrderListItem : MonoBehaviour
{
    private GALSARENMainOrderItem mainOrderItem;
    private UnityEngine.Object confirmationPrefab;
    private UnityEngine.Object childOrderStatusPrefab;
    public Text IDText;
    public Text NameText;
    public Text TelephoneText;
    public Text AddressText;
    public Text DateTimeText;

    public Button StatusBtn, ConfirmBtn;
    public Text ConfirmText, OtherText;

    private AsyncImageDownload asyncImageDownload;

    // Use this for initialization
    void Awake()
    {
        // Both prefabs are loaded once per row in Awake, before initItem can run, and are
        // instantiated later only when a server reply reports success.
        confirmationPrefab = Resources.Load("Prefab/UI/Confirmations", typeof(GameObject));
        childOrderStatusPrefab = Resources.Load("Prefab/UI/ChildOrderGUI", typeof(GameObject));

        asyncImageDownload = AsyncImageDownload.GetInstance();
    }

    public void OnDestroy()
    {
        ConfirmBtn.onClick.RemoveAllListeners();
        StatusBtn.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// index is a display number, not a position in the order list. Each call adds listeners
    /// without removing earlier ones, so after two calls one click sends two requests; OnDestroy
    /// clears them.
    /// </summary>
    public void initItem(int index, GALSARENMainOrderItem orderInfo)
    {

        mainOrderItem = orderInfo;

        IDText.text = index.ToString();
        NameText.text = mainOrderItem.customer_name;
        TelephoneText.text = mainOrderItem.customer_phone;
        AddressText.text = mainOrderItem.customer_addr;
        // Concatenating with an empty string turns create_time into text and shows a null value as
        // empty.
        DateTimeText.text = mainOrderItem.create_time + "";

        RefrenceConfirm();

        ConfirmBtn.onClick.AddListener(RequestConfirm);
        StatusBtn.onClick.AddListener(RequestStatus);
    }

    /// <summary>
    /// 查询是否已经生成效果图
    /// </summary>
    private void RefrenceConfirm()
    {
        // Same endpoint as RequestConfirm; only the callback differs, so this call updates the
        // caption and opens nothing.
        string url = string.Format(VirtualCCHelper.GetOrderGroupImageURL, mainOrderItem.orderID);
        var req = new BestHTTP.HTTPRequest(new Uri(url), OnCheckResult);
        req.Timeout = TimeSpan.FromSeconds(3);
        req.Send();
    }

    /// <summary>
    /// 预览订单效果图
    /// </summary>
    private void RequestConfirm()
    {
        string url = string.Format(VirtualCCHelper.GetOrderGroupImageURL, mainOrderItem.orderID);
        var req = new BestHTTP.HTTPRequest(new Uri(url), OnRequestConfirFinished);
        req.Timeout = TimeSpan.FromSeconds(3);
        req.Send();
    }

    /// <summary>
    /// 查询子订单状态
    /// </summary>
    private void RequestStatus()
    {
        string url = string.Format(VirtualCCHelper.GetOrderStatusURL, mainOrderItem.orderID);
        var req = new BestHTTP.HTTPRequest(new Uri(url), OnRequestStatusFinished);
        req.Timeout = TimeSpan.FromSeconds(3);
        req.Send();
    }

    private void OnCheckResult(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            try
            {
                var json = System.Text.Encoding.UTF8.GetString(response.Data);
                RtnJson rtn = JsonUtility.FromJson<RtnJson>(json);
                // Any rtnInfo containing the substring counts as success. Only the first returned
                // path is checked against the local image cache. An empty list leaves the caption
                // unchanged, and so does a failed response.
                if (rtn.rtnInfo.Contains("success"))
                {
                    RtnJsonItem rji = rtn.custorderGuid.FirstOrDefault();
                    if (rji != null)
                    {
                        if (asyncImageDownload.CheckImage(rji.value))
                        {
                            ConfirmText.text = "加载";
                        }
                        else { ConfirmText.text = "获取"; }
                    }
                }

            }
            catch (Exception e) { Debug.Log(e); }
        }
    }

    private void OnRequestConfirFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            try
            {
                var json = System.Text.Encoding.UTF8.GetString(response.Data);
                RtnJson rtn = JsonUtility.FromJson<RtnJson>(json);
                if (rtn.rtnInfo.Contains("success"))
                {
                    var confirmObj = UnityEngine.Object.Instantiate(confirmationPrefab) as GameObject;
                    ConfirmationsMgr csMgr = confirmObj.GetComponent<ConfirmationsMgr>();
                    rtn.custorderGuid.ForEach(item =>
                        {
                            csMgr.pathList.Add(item.value);
                        });
                    // Distinct drops repeated paths, including any the list already held from the
                    // prefab, so each image is listed once.
                    csMgr.pathList = csMgr.pathList.Distinct().ToList();
                    // Setting a component's name renames its GameObject, so the window is named
                    // after the order ID.
                    csMgr.name = mainOrderItem.orderID;
                    // ConfirmGUI is set before InitConfirm, so it already points at the new window
                    // while InitConfirm runs.
                    VirtualCCHelper.ConfirmGUI = confirmObj;
                    csMgr.InitConfirm();
                    ConfirmText.text = "加载";
                }
                else
                {
                    // Stopping by name first restarts the 2 second timer, so an earlier run cannot
                    // clear the message early.
                    StopCoroutine("ShowMessage");
                    StartCoroutine("ShowMessage");
                }
            }
            catch (Exception e) { Debug.Log(e); }
        }
    }

    private void OnRequestStatusFinished(BestHTTP.HTTPRequest request, BestHTTP.HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            try
            {
                var json = System.Text.Encoding.UTF8.GetString(response.Data);
                RtnJson rtn = JsonUtility.FromJson<RtnJson>(json);
                if (rtn.rtnInfo.Contains("success"))
                {
                    var childOrderObj = UnityEngine.Object.Instantiate(childOrderStatusPrefab) as GameObject;
                    var childOrderMgr = childOrderObj.GetComponent<CCChildOrderMgr>();
                    // Hands the returned list as it is to the child-order window, together with
                    // the order ID.
                    childOrderMgr.InitCC(mainOrderItem.orderID, rtn.custorderGuid);
                }
                else
                {
                    StopCoroutine("ShowMessage");
                    StartCoroutine("ShowMessage");
                }
            }
            catch (Exception e) { Debug.Log(e); }
        }
    }

    IEnumerator ShowMessage()
    {
        OtherText.text = "远端未处理";
        yield return new WaitForSeconds(2);
        OtherText.text = string.Empty;
    }
}
