/*
 * Fills one row of the saved-order list. It finds the category folder of the order's map and loads
 * the order's preview picture from it. It shows the customer name, phone, address, order time and
 * status text. The resend control is shown only for orders that failed or were never sent. A
 * resend click hands the stored order back to listeners, so initItem must have run first.
 */
using Assets.Scripts.Comm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CCOrderListItemView : MonoBehaviour
{
    public delegate void ResendButtonEventHandler(GALSARENOrderInfo orderInfo);
    public event ResendButtonEventHandler onResendButton;

    private GALSARENOrderInfo _orderInfo;

    public GameObject SpriteObject;

    private Image spriteImage;

    public GameObject NameTextGameObject;
    public GameObject TelephoneTextGameObject;
    public GameObject AddressTextGameObject;
    public GameObject DateTimeTextGameObject;
    public GameObject StatusTextGameObject;
    public GameObject ReSendTextGameObject;

    private void OnEnable()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
    }

    /// <summary>
    /// Searches every project category for a product whose MapID equals the order's mapId. break
    /// leaves only the inner loop, so if several categories match, the last one supplies the
    /// folder. With no match the picture is looked for at the LocalDBFolderPath root.
    /// </summary>
    public void initItem(GALSARENOrderInfo orderInfo)
    {
        _orderInfo = orderInfo;
        if (spriteImage == null)
        {
            spriteImage = SpriteObject.GetComponent<Image>();
        }
        string subDirName = string.Empty;
        foreach (var project in VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList)
        {
            foreach (var map in project.productList)
            {
                if (orderInfo.mapId == map.MapID)
                {
                    subDirName = project.getSubDirName();
                    break;
                }
            }
        }
        // The picture is found by OrderName, not by map name, with S.png appended.
        StartCoroutine(LoadSprite(spriteImage, string.Format("{0}/{1}", subDirName, orderInfo.OrderName)));

        NameTextGameObject.GetComponent<Text>().text = _orderInfo.customerOrderData.customer_name;
        TelephoneTextGameObject.GetComponent<Text>().text = _orderInfo.customerOrderData.customer_phone;
        AddressTextGameObject.GetComponent<Text>().text = _orderInfo.customerOrderData.customer_addr;
        DateTimeTextGameObject.GetComponent<Text>().text = _orderInfo.OrderTime;
        // Only SendFail and UnSend offer a resend; every other status hides it.
        if (orderInfo.OrderStatus == CCOrderStatus.SendFail || orderInfo.OrderStatus == CCOrderStatus.UnSend)
        {
            ReSendTextGameObject.SetActive(true);
        }
        else
        {
            ReSendTextGameObject.SetActive(false);
        }
        // Status text is whatever VirtualCCHelper.GetDescriptionByName returns for the status
        // value.
        StatusTextGameObject.GetComponent<Text>().text = VirtualCCHelper.GetDescriptionByName<CCOrderStatus>(orderInfo.OrderStatus);
    }

    /// <summary>
    /// No listener is added in this class. It raises onResendButton with the order from the latest
    /// initItem call.
    /// </summary>
    public void onResendButtonClicked()
    {
        if (onResendButton != null)
        {
            onResendButton(_orderInfo);
        }
    }

    /// <summary>
    /// Waits a frame, then reads the S.png file from disk in one read and builds a centred sprite
    /// from it. Any exception is only logged.
    /// </summary>
    private IEnumerator LoadByIO(Image spriteImage, string path)
    {
        yield return null;
        try
        {
            path = VirtualCCHelper.LocalDBFolderPath + path + "S.png";

            System.IO.FileStream files = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            files.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] bytes = new byte[files.Length];
            files.Read(bytes, 0, (int)files.Length);

            files.Close();
            files.Dispose();
            files = null;

            int width = Screen.width;
            int height = Screen.height;
            Texture2D pic = new Texture2D(width, height);
            // LoadImage loads png, jpg formats
            pic.LoadImage(bytes);

            Sprite sp = Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), new Vector2(0.5f, 0.5f));
            spriteImage.sprite = sp;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Loads the picture through a file URL. On a load error the row keeps its current sprite.
    /// </summary>
    IEnumerator LoadSprite(Image spriteImage, string path)
    {
        path = "file://" + VirtualCCHelper.LocalDBFolderPath + path + "S.png";

        WWW www = new WWW(path);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D pic = www.texture;
            Sprite sp = Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), new Vector2(0.5f, 0.5f));
            if (sp != null)
            {
                spriteImage.sprite = sp;
            }
        }
    }
}
