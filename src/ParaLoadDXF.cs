/*
 * Binds an on/off toggle pair to the DXF loading flag in VirtualCCHelper.ParaConfig. Start copies
 * the flag into both toggles before adding listeners, so the sync itself writes nothing.
 * Afterwards, the toggle that becomes checked sets the flag and saves it under the key
 * InitParaConfig reads.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;

public class ParaLoadDXF : MonoBehaviour {
    [SerializeField]
    public Toggle toggleOn;

    [SerializeField]
    public Toggle toggleClose;

    void Start()
    {
        toggleOn.isOn = VirtualCCHelper.ParaConfig.LoadDXF;
        toggleClose.isOn = !VirtualCCHelper.ParaConfig.LoadDXF;


        toggleOn.onValueChanged.AddListener(OnValChangedOn);
        toggleClose.onValueChanged.AddListener(OnValChangedClose);

    }

    private void OnValChangedOn(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LoadDXF = true;
            SetPlayerPrefs();
        }
    }

    private void OnValChangedClose(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LoadDXF = false;
            SetPlayerPrefs();
        }
    }

    private void SetPlayerPrefs()
    {
        PlayerPrefs.SetInt("ParaConfigLoadDXF", VirtualCCHelper.TransBoolToInt(VirtualCCHelper.ParaConfig.LoadDXF));
    }
}
