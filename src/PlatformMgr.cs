/*
 * Shows either the phone or the tablet UI root at startup, based on the platform PlatformSingleton
 * picks on first access, and deletes all saved PlayerPrefs whenever C is pressed.
 */
using UnityEngine;

public class PlatformMgr : MonoBehaviour
{
    public GameObject uiPhone;

    public GameObject uiPad;

    private PlatformSingleton platformSingleton;

    private void Awake()
    {
        // The first access runs the screen-size check, so the phone or pad choice is fixed for the
        // rest of the session.
        this.platformSingleton = PlatformSingleton.GetInstance();
        if (this.platformSingleton.AppPlatform == Assets.Scripts.Comm.AppRunPlatform.phone)
        {
            this.uiPhone.SetActive(true);
            this.uiPad.SetActive(false);
        }
        else
        {
            this.uiPhone.SetActive(false);
            this.uiPad.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C)) //C -Clear Player Pref
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
