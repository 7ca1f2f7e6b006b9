/*
 * Uploads one fixed local file to an Alibaba Cloud OSS bucket under a fixed object key each time
 * the Q key is pressed. A single static client built from the static key fields and endpoint does
 * the upload. A failure is logged instead of thrown.
 */
using UnityEngine;
using Aliyun.OSS.Util;
using Aliyun.OSS.Common;
using Aliyun.OSS;
using System.Threading;
using Aliyun.OSS.Transform;


public class Test : MonoBehaviour {

    private static string accessKeyId = "YOUR_ACCESS_KEY_ID";
    private static string accessKeySecret = "YOUR_ACCESS_KEY_SECRET";
    private static string endpoint = "oss-cn-qingdao.aliyuncs.com";

    private static string Bucket
    {
        get
        {
            return "mobileccsolratro";
        }
    }

    /// <summary>
    /// Created once, when the class is first used, and shared by every instance.
    /// </summary>
    private static OssClient client = new OssClient(endpoint, accessKeyId, accessKeySecret);
    static string fileToUpload = "G:/Work/ZALVOVAN/Code/MobileCC/VirtualCC/LocalDB/FactoryMaps-2019-0104-130203";
    static AutoResetEvent _event = new AutoResetEvent(false);

    void Start () {
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // PutObject runs synchronously on the main thread, so the frame waits until the upload
            // finishes or fails.
            try
            {
                // 上传文件。
                client.PutObject(Bucket, "MobileCC/PutObjectFromFile", fileToUpload);
                Debug.Log("Put object:{0} succeededMobileCC/PutObjectFromFile");
            }
            catch (OssException ex)
            {
                // OSS service errors are logged with their code, message, request ID and host ID;
                // any other exception is logged with its message only.
                Debug.Log(string.Format("Failed with error code: {0}; Error info: {1}. \nRequestID:{2}\tHostID:{3}", ex.ErrorCode, ex.Message, ex.RequestId, ex.HostId));
            }
            catch(System.Exception ex)
            {
                Debug.Log(string.Format("Failed with error info: {0}", ex.Message));
            }
        }
    }
}
