/*
 * Presents the four leaf opening directions as toggles bound to ParaConfig.LeafDefaultOpenWay, and
 * saves the choice to PlayerPrefs as an int. Start checks the toggle that matches the current
 * value, then registers one handler per toggle. Each handler acts only when its own toggle becomes
 * checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Comm;

public class ParaLeafOpen : MonoBehaviour {
    [SerializeField]
    public Toggle toggleInLeft;

    [SerializeField]
    public Toggle toggleInRight;

    [SerializeField]
    public Toggle toggleOutLeft;

    [SerializeField]
    public Toggle toggleOutRight;

    void Start()
    {
        if (VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardLeft)
        {
            toggleInLeft.isOn = true;
        }
        else if (VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.InwardRight)
        {
            toggleInRight.isOn = true;
        }
        else if (VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.OutwardLeft)
        {
            toggleOutLeft.isOn = true;
        }
        else if (VirtualCCHelper.ParaConfig.LeafDefaultOpenWay == LeafOpenWay.OutwardRight)
        {
            toggleOutRight.isOn = true;
        }
        else
        {
            // Any other value, such as the Glided default restored by InitParaConfig, shows the
            // inward-left toggle without changing ParaConfig. ParaConfig keeps Glided until a
            // toggle is picked.
            toggleInLeft.isOn = true;
        }


        // Registering after the initial isOn assignment keeps that assignment from writing to
        // ParaConfig or PlayerPrefs.
        toggleInLeft.onValueChanged.AddListener(OnValChangedInLeft);
        toggleInRight.onValueChanged.AddListener(OnValChangedInRight);
        toggleOutLeft.onValueChanged.AddListener(OnValChangedOutLeft);
        toggleOutRight.onValueChanged.AddListener(OnValChangedOutRight);

    }

    private void OnValChangedInLeft(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LeafDefaultOpenWay = LeafOpenWay.InwardLeft;
            SetPlayerPrefs();
        }
    }

    private void OnValChangedInRight(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LeafDefaultOpenWay = LeafOpenWay.InwardRight;
            SetPlayerPrefs();
        }
    }

    private void OnValChangedOutLeft(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LeafDefaultOpenWay = LeafOpenWay.OutwardLeft;
            SetPlayerPrefs();
        }
    }

    private void OnValChangedOutRight(bool check)
    {
        if (check)
        {
            VirtualCCHelper.ParaConfig.LeafDefaultOpenWay = LeafOpenWay.OutwardRight;
            SetPlayerPrefs();
        }
    }

    private void SetPlayerPrefs()
    {
        // The value is stored as the enum's integer, which InitParaConfig casts back to
        // LeafOpenWay under the same key.
        PlayerPrefs.SetInt("ParaConfigLeafDefaultOpenWay", (int)VirtualCCHelper.ParaConfig.LeafDefaultOpenWay);
    }
}
