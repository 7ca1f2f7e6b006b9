/*
 * Binds an on/off toggle pair to ParaConfig.LoadLock and persists it through PlayerPrefs. Both
 * toggles start from the current flag, and listeners are attached only after that sync.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;

public class ParaLock : MonoBehaviour {
    [SerializeField]
    public Toggle toggleOn;

    [SerializeField]
    public Toggle toggleClose;

    void Start()
    {
        toggleOn.isOn = VirtualCCHelper.ParaConfig.LoadLock;
        toggleClose.isOn = !VirtualCCHelper.ParaConfig.LoadLock;


        toggleOn.onValueChanged.AddListener(OnValChangedOn);
        toggleClose.onValueChanged.AddListener(OnValChangedClose);

    }

    private void OnValChangedOn(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LoadLock = true;
            SetPlayerPrefs();
        }
    }

    private void OnValChangedClose(bool check)
    {
        // Only a toggle turning on acts. The false callback from the partner being switched off is
        // ignored, so each change is written once.
        if(check)
        {
            VirtualCCHelper.ParaConfig.LoadLock = false;
            SetPlayerPrefs();
        }
    }

    private void SetPlayerPrefs()
    {
        PlayerPrefs.SetInt("ParaConfigLoadLock", VirtualCCHelper.TransBoolToInt(VirtualCCHelper.ParaConfig.LoadLock));
    }
}
