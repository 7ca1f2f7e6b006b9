/*
 * Connects a native measuring device to the Unity UI. On Android, Start passes this object's name
 * to the current activity, and the button handlers invoke activity methods, plus a linked native
 * function on iOS. The native side then calls back by message: ChangeBtnState swaps the button
 * icon for the connection state, and ReceiveData writes a parsed reading into the focused input
 * field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class CCBlueToothInput : MonoBehaviour
{
    public GameObject liangChiBaoButton;

    /// <summary>
    /// Native functions linked into the iOS player through __Internal, each given this object's
    /// name.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void openLiangChiBao(string gameObjectName);

    [DllImport("__Internal")]
    private static extern void startMeasure(string gameObjectName);

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("setBlueToothGameObject", gameObject.name);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void onShowBlueToothButtonClicked()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("openLiangChiBao");
                }
            }
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            openLiangChiBao(gameObject.name);
        }
    }

    public void onStartMeasureButtonClicked()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("startMeasure");
                }
            }
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            startMeasure(gameObject.name);
        }
    }

    /// <summary>
    /// The result "1" shows the connected icon; any other value shows the unconnected icon.
    /// </summary>
    public void ChangeBtnState(string result)
    {
        if (liangChiBaoButton != null)
        {
            if (string.Compare(result, "1") == 0)
            {
                Sprite value = Resources.Load("Textures/Main/connect_measure_icon", typeof(Sprite)) as Sprite;
                liangChiBaoButton.GetComponent<Image>().sprite =  value;
            }
            else
            {
                Sprite value = Resources.Load("Textures/Main/unconnect_measure_icon", typeof(Sprite)) as Sprite;
                liangChiBaoButton.GetComponent<Image>().sprite = value;
            }
        }

        Debug.Log("CCBlueToothInput::ChangeBtnState" + result);
    }

    /// <summary>
    /// Only the first focused InputField gets the value. The reading is trimmed, its last character
    /// dropped, parsed and multiplied by 1000: " 0.5X " becomes "0.5X", then "0.5", then 500.
    /// </summary>
    public void ReceiveData(string result)
    {
        InputField[] inputFields = GameObject.FindObjectsOfType<InputField>();
        foreach(InputField inputField in inputFields)
        {
            if(inputField.isFocused)
            {
                result = result.Trim();
                result = result.Substring(0, result.Length - 1);
                System.Double value = double.Parse(result, System.Globalization.CultureInfo.InvariantCulture);
                inputField.text = (value * 1000).ToString();
                break;
            }
        }

        Debug.Log("CCBlueToothInput::ReceiveData" + result);
    }
}
