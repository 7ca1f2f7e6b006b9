/*
 * One row in a child-order list: Init stores a sequence number, main-order ID, child-order ID and
 * status, writes the number and status text, then tries to load the order's preview image. The
 * image path is found by chaining three lookups in VirtualCCHelper's local order databases; if any
 * lookup fails, the row keeps its text but gets no image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;

public class CCChildOrderItem : MonoBehaviour
{
    public RawImage targetImage;
    public Text idText, statusText;

    string idFormat = "编号: {0}";
    string statusFormat = "子单号:{0}\n状态:{1}";
    int id = 1;
    string mainOrderID = string.Empty;
    string childOrderID = string.Empty;
    string childStatus = string.Empty;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Init(int _id, string _mainOrderID, string _orderId, string _status)
    {
        id = _id;
        mainOrderID = _mainOrderID;
        childOrderID = _orderId;
        childStatus = _status;

        RefrenceUI();
    }

    void RefrenceUI()
    {
        idText.text = string.Format(idFormat, id);
        statusText.text = string.Format(statusFormat, childOrderID, childStatus);

        // Chain: main order by ID, then its guid pair whose value equals the child-order ID, then
        // the local order whose guid is that pair's key.
        var currentMainOrder = VirtualCCHelper.MainOrderDB.LocalMainOrderList.Find(order => order.orderID == mainOrderID);
        if (currentMainOrder == null) return;

        var childOrderInfo = currentMainOrder.CustomerDesignGuidList.Find(order => order.value == childOrderID);
        if (childOrderInfo == null) return;

        var currentOrder = VirtualCCHelper.OrderDB.LocalOrderList.Find(order => order.guid == childOrderInfo.key);
        if (currentOrder == null) return;

        StartCoroutine(LoadSprite(targetImage, $"{VirtualCCHelper.currentProjectCategory.getSubDirName()}/{currentOrder.OrderName}"));
    }

    System.Collections.IEnumerator LoadSprite(RawImage spriteImage, string path)
    {
        path = "file://" + VirtualCCHelper.LocalDBFolderPath + path + "L.png";
        Debug.Log("Path:" + path);
        using (WWW www = new WWW(path))
        {
            yield return www; 
            // On a load error the texture is left as it was.
            if (www != null && string.IsNullOrEmpty(www.error))
            {
                spriteImage.texture = www.texture;
            }
        }
    }
}
