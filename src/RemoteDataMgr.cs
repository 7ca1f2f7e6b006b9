/*
 * Fetches a remote data file through a small panel. The scan button opens a QR scanner that fills
 * the input field, and the load button queues a download of the field's text. A finished download
 * records the local path in VirtualCCHelper and raises OnLoadRemoteDataEvent.
 */
using System;
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;

public class RemoteDataMgr : MonoBehaviour {

    public event Action<string> OnLoadRemoteDataEvent;

    public Button loadBtn;
    public Button closeBtn;
    public Button scanBtn;
    public InputField inputField;
    // Use this for initialization
    void Start () {
        closeBtn.onClick.AddListener(DoClose);
        loadBtn.onClick.AddListener(DoLoadRemoteData);
        scanBtn.onClick.AddListener(DoScan);
    }

    void DoScan()  {
        UnityEngine.Object chooseArrow = Resources.Load("Prefab/Comm/QRScan", typeof(GameObject));
        GameObject _item = (GameObject)GameObject.Instantiate(chooseArrow);
        var qrMgr = _item.GetComponent<QRScanMgr>();
        // The handler is attached before scanning starts. Every decode stops the scanner and
        // destroys it, and only a value other than "close" is copied into the field.
        qrMgr.OnDecodeCall += (value) => {
            
            qrMgr.StopScanQRCode();
            if (value != "close") {
                inputField.text = value;
            }

            Destroy(_item);
        };
        qrMgr.StartScanQRCode();
    }

    void DoLoadRemoteData() {
        var remotePath = inputField.text;
        // Nothing is queued when JudgeFileExist returns false.
        var remoteExists = VirtualCCHelper.JudgeFileExist(remotePath);
        if (remoteExists)
        {
            Debug.Log("Remote file exist, remotePath:" + remotePath);
            AsyncDownMgrSingleton.GetInstance().EnterLoadingQueue(new AsyncDownHttpPackage(remotePath, "KJLRemoteData/", OnDownLoad));
        }
    }

    void OnDownLoad(string _url, string _path)
    {
        Debug.Log("KJL DownLoad Success   RemoteUrl:" + _url + "     localPath:" + _path);
        VirtualCCHelper.KJLData = true;
        VirtualCCHelper.KJLDataPath = _path;
        // Invoked without a null check, so a subscriber must be attached before a download
        // completes, or this throws NullReferenceException.
        OnLoadRemoteDataEvent(_path);
    }

    void DoClose() {
        this.gameObject.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
