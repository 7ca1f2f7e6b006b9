/*
 * Shows the first webcam on the renderer of a scene object named CameraTexture and can save a
 * fixed screen region as a PNG-encoded file. Start launches the coroutine that asks for permission
 * and opens the camera, and CameraSStart launches the capture coroutine. The pause and restart
 * helpers act on the texture that the first coroutine created.
 */
using UnityEngine;

using System.Collections;


using System.IO;



//Unity摄像头功能

public class CameraController : MonoBehaviour

{
    public string deviceName;

    public WebCamTexture webTex;

    public GameObject objCameraController;



    public GameObject objAvatar;

    public GameObject ImgAtlas;

    public string strTempTime = string.Empty;

    void Start()

    {

        CameraStart();

    }

    void Update()

    {

    }



    private IEnumerator CallTheCamera()

    {

        //获取用户授权

        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);



        // Without permission, or with no camera, webTex stays unset, and CameraRestart and
        // CameraPause need it to be set.
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))

        {

            //开启Camera:

            WebCamDevice[] devices = WebCamTexture.devices;



            // Only the first listed device is used, and the texture asks for 400 by 300 at 12
            // frames per second.
            if (devices.Length > 0)

            {

                //获取摄像头设备

                deviceName = devices[0].name;

                //设置摄像头属性

                webTex = new WebCamTexture(deviceName, 400, 300, 12);

                GameObject.Find("CameraTexture").GetComponent<Renderer>().material.mainTexture = webTex;

                webTex.Play();

            }

        }

    }



    private IEnumerator GetTexture2D()

    {

        print(GameObject.Find("CameraTexture").transform.localPosition);

        // Waiting for the end of the frame lets ReadPixels copy the finished screen image; the
        // fixed rectangle lands in the texture's lower-left corner.
        yield return new WaitForEndOfFrame();

        Texture2D t = new Texture2D(GameObject.Find("CameraTexture").GetComponent<Renderer>().material.mainTexture.width, GameObject.Find("CameraTexture").GetComponent<Renderer>().material.mainTexture.height);



        t.ReadPixels(new Rect(15, 177, 406.5f, 281.6f), 0, 0, false);

        t.Apply();

        byte[] byt = t.EncodeToPNG();

        // Time.time since startup names the file, so captures taken at different times go to
        // different files under Resources in the data folder.
        strTempTime = Time.time.ToString();

        print("11111:" + strTempTime);

        System.IO.File.WriteAllBytes(Application.dataPath + "/Resources/" + strTempTime + ".jpg", byt);

        Destroy(t);

        print("22222" + strTempTime);



        print("33333" + strTempTime);

    }



    private void CameraStart()

    {

        StartCoroutine("CallTheCamera");

    }



    public void CameraSStart()

    {

        StartCoroutine("GetTexture2D");

    }



    private void CameraRestart()

    {

        webTex.Play();

    }



    private void CameraPause()

    {

        webTex.Pause();

    }



    private void ClickCameraBtn()

    {

        objCameraController.SetActive(true);

    }
}
