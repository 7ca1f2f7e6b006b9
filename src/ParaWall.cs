/*
 * Binds an on/off toggle pair to ParaConfig.LoadWall and stores each change in PlayerPrefs. Start
 * reflects the flag first and then registers the listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;

public class ParaWall : MonoBehaviour {
    [SerializeField]
    public Toggle toggleOn;

    [SerializeField]
    public Toggle toggleClose;

    void Start()
    {
        toggleOn.isOn = VirtualCCHelper.ParaConfig.LoadWall;
        toggleClose.isOn = !VirtualCCHelper.ParaConfig.LoadWall;


        toggleOn.onValueChanged.AddListener(OnValChangedOn);
        toggleClose.onValueChanged.AddListener(OnValChangedClose);

    }

    private void OnValChangedOn(bool check)
    {
        // Ignoring the false callback means only the newly checked toggle decides the value.
        if (check)
        {
            VirtualCCHelper.ParaConfig.LoadWall = true;
            SetPlayerPrefs();
        }
    }

    private void OnValChangedClose(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LoadWall = false;
            SetPlayerPrefs();
        }
    }

    private void SetPlayerPrefs()
    {
        PlayerPrefs.SetInt("ParaConfigLoadWall", VirtualCCHelper.TransBoolToInt(VirtualCCHelper.ParaConfig.LoadWall));
    }
}
