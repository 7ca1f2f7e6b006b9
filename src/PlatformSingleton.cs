/*
 * Lazily creates one shared object that labels the device phone or pad from its physical screen
 * diagonal. The check runs once, on the first access through Instance or GetInstance. AppPlatform
 * can still be reassigned later through its public setter.
 */
using UnityEngine;

public class PlatformSingleton
{
    private static PlatformSingleton _instance;

    public static PlatformSingleton GetInstance()
    {
        return Instance;
    }

    /// <summary>  
    /// Initiate instance  
    /// </summary>  
    public static PlatformSingleton Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PlatformSingleton();
                _instance.Init();
            }
            return _instance;
        }
    }

    public Assets.Scripts.Comm.AppRunPlatform AppPlatform { get; set; }

    private void Init()
    {
        this.CheckCurrentDevice();
    }

    private void CheckCurrentDevice()
    {
        // The pixel diagonal is divided by dots per inch, so 1920x1080 at 440 dpi gives about 2203
        // / 440 ≈ 5.0 inches, which is a phone. If dpi is 0, the float division gives infinity,
        // which takes the pad branch.
        var deviceDiagonalSizeInInches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
        if (deviceDiagonalSizeInInches >= ((float)7.0))
        {
            this.AppPlatform = Assets.Scripts.Comm.AppRunPlatform.pad;
        }
        else
        {
            this.AppPlatform = Assets.Scripts.Comm.AppRunPlatform.phone;
        }

        // The Windows editor, the Windows player and the macOS editor are forced to phone whatever
        // the measured size.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            this.AppPlatform = Assets.Scripts.Comm.AppRunPlatform.phone;
        }
    }
}
