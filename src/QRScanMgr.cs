/*
 * Polls the first camera every half second for a QR code and passes the decoded text to
 * OnDecodeCall, or "close" when the close button is pressed. StartScanQRCode starts the camera and
 * the polling coroutine, and StopScanQRCode ends both. ReDecode resumes polling after a hit
 * without restarting the camera. The Decoding flag both ends the loop and is what isDecoding
 * reports.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZXing;

public class QRScanMgr : MonoBehaviour
{
    public RawImage qrRawImage;

    public Button closeBtn;

    private WebCamTexture m_webCameraTexture;

    private BarcodeReader m_barcodeRender = new BarcodeReader();

    private string scanResult;

    private bool Decoding;

    private float m_delayTime = 0.5f;

    /// <summary>
    /// Invoked without a null check, so it must be assigned before a code is found or close is
    /// clicked.
    /// </summary>
    public Action<string> OnDecodeCall;

    // Use this for initialization
    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the preview is flipped 180 degrees about the X axis.
            this.qrRawImage.gameObject.transform.rotation = Quaternion.Euler(180f, 0, 0);
        }
        Init();
        this.closeBtn.onClick.AddListener(() =>
        {
            StopScanQRCode();
            this.OnDecodeCall("close");
        });
    }

    private void Init()
    {
        if (this.m_webCameraTexture == null)
        {
            var devices = WebCamTexture.devices;

            // With no camera, the devices array is empty and this indexing throws.
            var deviceName = devices[0].name;
            this.m_webCameraTexture = new WebCamTexture(deviceName, 400, 300);
            qrRawImage.texture = m_webCameraTexture;
        }
    }

    public void StartScanQRCode()
    {
        Init();
        Decoding = true;
        try
        {
            m_webCameraTexture.Play();
            // Started by name so that StopCoroutine with the same string can end it.
            StartCoroutine("DecodingQRCode");
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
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
                // Decoding is cleared before the callback runs, so the callback may call ReDecode
                // to start a fresh loop.
                Decoding = false;
                this.OnDecodeCall(scanResult);
                yield break;  //停止协程
            }
        }
    }
}
