/*
 * On iOS only, gets the device name at start-up from a native function linked into the player,
 * stores it in VirtualCCHelper, and sets isIphoneX when the name contains "iPhone X". On other
 * platforms both fields stay untouched.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class CCGetDeviceInfo : MonoBehaviour
{

    [DllImport("__Internal")]
    private static extern string getDeviceInfo();


    // Use this for initialization
    void Start()
    {

        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Assets.Scripts.Comm.VirtualCCHelper.deviceName = getDeviceInfo();

            if (Assets.Scripts.Comm.VirtualCCHelper.deviceName.Contains("iPhone X"))
            {
                Assets.Scripts.Comm.VirtualCCHelper.isIphoneX = true;

            }
            else
            {
                Assets.Scripts.Comm.VirtualCCHelper.isIphoneX = false;
            }

        }

	}

    // Update is called once per frame
    void Update()
    {

    }
}
