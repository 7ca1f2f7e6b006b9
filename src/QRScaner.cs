/*
 * A scan screen that decodes QR codes from the first camera every half second. It then checks the
 * scanned design against the server and against the locally loaded map list before allowing it to
 * be added. After a hit, DoOpenResultDlg sends the text after the last "=" as the lookup key. It
 * then shows either the design preview or an error message with Add disabled. Add passes the
 * matched design name to OnDecodSuccessHandler and destroys this object, exit does the same with
 * "close", and rescan hides the panels and resumes polling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public class QRScaner : MonoBehaviour
{
    public RawImage qrRawImage;

    private WebCamTexture m_webCameraTexture;

    public delegate void OnDecodSuccess(string data);

    /// <summary>
    /// Called with no null check from DoAdd and DoExit, so it must be assigned first.
    /// </summary>
    public OnDecodSuccess OnDecodSuccessHandler;

    private BarcodeReader m_barcodeRender = new BarcodeReader();

    private string scanResult;

    /// <summary>
    /// Set only when a local design matches. It is not cleared by a rescan or a later failed
    /// lookup.
    /// </summary>
    private string scanResultMapGuid;

    private bool Decoding;

    private float m_delayTime = 0.5f;

    //扫描二维码信息显示区
    public Text info;

    public RawImage infoRawIamge;

    public GameObject resultObj;

    public GameObject centerObj;

    public Button addBt;

    public Button reScanBtn;

    private void Awake()
    {
        var devices = WebCamTexture.devices;
        var deviceName = devices[0].name;
        // With no camera, the devices array is empty and this indexing throws.
        this.m_webCameraTexture = new WebCamTexture(deviceName, 960, 540);
        // On iPhone and Android the preview is turned 270 degrees about Z, and iPhone is also
        // mirrored vertically. Elsewhere it stays unrotated.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            this.qrRawImage.gameObject.transform.rotation = Quaternion.Euler(0, 0, 270f);
            this.qrRawImage.gameObject.transform.localScale = new Vector3(1, -1, 1);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            this.qrRawImage.gameObject.transform.rotation = Quaternion.Euler(0, 0, 270f);
        }
        else
        {
            this.qrRawImage.gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        this.qrRawImage.texture = m_webCameraTexture;
        this.addBt.onClick.AddListener(this.DoAdd);
        this.reScanBtn.onClick.AddListener(this.DoReScan);
        // Both panels stay hidden until a code is decoded.
        resultObj.SetActive(false);
        centerObj.SetActive(false);
    }

    private void DoOpenResultDlg()
    {
        this.resultObj.SetActive(true);
        this.centerObj.SetActive(true);
        // Re-enabled on every hit because an earlier failed lookup may have disabled Add.
        this.addBt.interactable = true;
        this.reScanBtn.interactable = true;
        // Text without "=" is kept whole, and LastOrDefault then sends the entire string.
        var realText = Regex.Split(this.scanResult, @"=", RegexOptions.IgnoreCase).ToList(); //GZN0000-0143=TP001LT-FTC
        VirtualCCHelper.Request_GetGALSARENDesignMapData(realText.LastOrDefault(), (req, res) =>
        {
            if (res != null && res.IsSuccess)
            {
                // The body is decoded as UTF-8 JSON. A null result or null data means the server
                // has no such record.
                var profileInfo = JsonConvert.DeserializeObject<PHPSaveCCProfileResult>(Encoding.UTF8.GetString(res.Data));
                if (profileInfo == null)
                {
                    this.info.text = this.scanResult + "\nPHP服务端查无此画图信息，请重新扫描";
                    this.infoRawIamge.gameObject.SetActive(false);
                    this.addBt.interactable = false;
                    return;
                }
                if (profileInfo.data == null)
                {
                    this.info.text = this.scanResult + "\nPHP服务端查无此画图信息，请重新扫描";
                    this.infoRawIamge.gameObject.SetActive(false);
                    this.addBt.interactable = false;
                    return;
                }
                //思路：从本地读取数据并搜索，如果没有当前这个窗型，则不可添加；如果有可添加。
                var map_data = VirtualCCHelper.CurrentMapData.Find(item => item.design_name == profileInfo.data.map_guid);
                if (map_data == null)
                {
                    this.info.text = this.scanResult + "\n当前厂家无此窗型，请重新扫描";
                    this.infoRawIamge.gameObject.SetActive(false);
                    this.addBt.interactable = false;
                }
                else
                {
                    this.scanResultMapGuid = map_data.design_name;
                    Debug.Log("Map Name:" + scanResultMapGuid);
                    this.info.text = string.Empty;
                    this.infoRawIamge.gameObject.SetActive(true);
                    // The preview is the design's "L.png" from the maps folder, loaded at 800x800.
                    AsyncLoadImageSingleton.Instance.LoadRawImage(infoRawIamge, VirtualCCHelper.MapsFolderPath + scanResultMapGuid + "L.png", 800, 800);
                }
            }
            else
            {
                // A missing or failed response disables Add as well.
                this.info.text = "\nPHP服务端接口无反应";
                this.infoRawIamge.gameObject.SetActive(false);
                this.addBt.interactable = false;
            }
        }).Send();
    }

    private void DoAdd()
    {
        this.OnDecodSuccessHandler(this.scanResultMapGuid);
        Destroy(this.gameObject);
    }

    private void DoReScan()
    {
        this.ReDecode();
        this.resultObj.SetActive(false);
        this.centerObj.SetActive(false);
    }

    public void DoExit()
    {
        this.OnDecodSuccessHandler("close");
        Destroy(this.gameObject);
    }

    public void StartScanQRCode()
    {
        this.resultObj.SetActive(false);
        this.centerObj.SetActive(false);
        this.Decoding = true;
        try
        {
            m_webCameraTexture.Play();
        }
        catch (Exception e)
        {
            this.info.text = e.Message.ToString();
        }
        // Polling starts even if Play threw. The exception message is shown in the info text
        // instead.
        StartCoroutine("DecodingQRCode");
    }

    public void StopScanQRCode()
    {
        Decoding = false;
        StopCoroutine("DecodingQRCode");
        m_webCameraTexture.Stop();
    }

    public void ReDecode()
    {
        Decoding = true;
        StartCoroutine("DecodingQRCode");
    }

    public bool isDecoding()
    {
        return Decoding;
    }

    IEnumerator DecodingQRCode()
    {
        while (Decoding)
        {
            yield return new WaitForSeconds(m_delayTime);
            Color32[] m_colorData = m_webCameraTexture.GetPixels32();
            var data = m_barcodeRender.Decode(m_colorData, m_webCameraTexture.width, m_webCameraTexture.height);
            if (data != null)
            {
                scanResult = data.Text;
                Debug.Log(data.Text);
                // Clearing the flag ends this loop. DoReScan sets it again through ReDecode.
                Decoding = false;
                this.DoOpenResultDlg();
                yield break;  //停止协程
            }
        }
    }
}
