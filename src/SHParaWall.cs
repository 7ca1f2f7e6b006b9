/*
 * Keeps a pair of FBX and OBJ toggles in step with the shared SunHouseHelper.ExportMode. Start
 * shows the current mode on the toggles, then hooks listeners that write the chosen mode back and
 * save it to PlayerPrefs under the key ParaExportMode.
 */
using DG.Tweening;
using DigitalOpus.MB.Core;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Assets.Scripts.Comm;
using Assets.Scripts.Controllers;
using Assets.Comm.Scripts;


public class SHParaWall : MonoBehaviour
{
    [SerializeField] public Toggle toggleFBX;
    [SerializeField] public Toggle toggleOBJ;
    private void Start()
    {
        // Any mode other than "fbx", including null, shows OBJ as selected.
        if (SunHouseHelper.ExportMode == "fbx")
        {
            toggleFBX.isOn = true;
            toggleOBJ.isOn = false;
        }
        else
        {
            toggleFBX.isOn = false;
            toggleOBJ.isOn = true;
        }
        // Listeners are attached only after isOn is set, so the initial setup does not fire them
        // or rewrite PlayerPrefs.
        toggleFBX.onValueChanged.AddListener(OnValChangedFBX);
        toggleOBJ.onValueChanged.AddListener(OnValChangedOBJ);
        
    }
    

   

    private void OnValChangedFBX(bool check)
    {
        // Unchecking is ignored, so turning a toggle off never changes the mode by itself.
        if (check)
        {
            SunHouseHelper.ExportMode = "fbx";
            SetPlayerPrefs();
        }
    }

    private void OnValChangedOBJ(bool check)
    {
        if (check)
        {
            SunHouseHelper.ExportMode = "obj";
            SetPlayerPrefs();
        }
    }
    private void SetPlayerPrefs()
    {
        PlayerPrefs.SetString("ParaExportMode", SunHouseHelper.ExportMode);
        
    }
}
