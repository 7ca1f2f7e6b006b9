/*
 * Sets up the app's local storage layout at startup. It picks a root folder by platform and
 * derives every data folder under a LocalDB folder beneath it. It stores those paths in static
 * fields of VirtualCCHelper and SunHouseHelper for the rest of the app, then creates the folders
 * on disk. Start clears the server sync flag before the paths are built.
 */
using Assets.Comm.Scripts;
using Assets.Scripts.Comm;
using UnityEngine;

public class InitPath : MonoBehaviour {

    // Use this for initialization
    void Start () {

        VirtualCCHelper.IsCompleteSyncServerData = false;
        
        InitAllPath();
	}

    /// <summary>
    /// 初始化各个目录
    /// </summary>
    void InitAllPath() {

        // On desktop players and editors the root is the folder above Application.dataPath, so
        // "/Users/a/Proj/Assets" gives "/Users/a/Proj/"; every other platform uses
        // persistentDataPath.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {

            VirtualCCHelper.RootFolderPath = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf("/")) + "/"; ;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {

            VirtualCCHelper.RootFolderPath = Application.persistentDataPath + "/";
        }
        else {
            
            VirtualCCHelper.RootFolderPath =  Application.persistentDataPath + "/";
        }

        // Each path ends in "/", so children are built by plain concatenation, giving for example
        // root + "LocalDB/MapsFolder/".
        VirtualCCHelper.LocalDBFolderPath = VirtualCCHelper.RootFolderPath + "LocalDB/";
        VirtualCCHelper.MapsFolderPath = VirtualCCHelper.LocalDBFolderPath + "MapsFolder/";
        // The sunroom editor files its saves (command log, model and data) with the window designs.
        SunHouseHelper.ExportPath = SunHouseHelper.ExportCCCmdPath = VirtualCCHelper.MapsFolderPath;
        VirtualCCHelper.OrderFolderPath = VirtualCCHelper.LocalDBFolderPath + "OrderDB/";
        VirtualCCHelper.ConfigFolderPath = VirtualCCHelper.LocalDBFolderPath + "Config/";
        VirtualCCHelper.GTFolderPath = VirtualCCHelper.LocalDBFolderPath + "GTFolder/";
        VirtualCCHelper.DXFFolderPath = VirtualCCHelper.LocalDBFolderPath + "DXF/";
        VirtualCCHelper.TempFolderName = VirtualCCHelper.LocalDBFolderPath + "Temp/";

        //色塊色卡对应的本地文件目录
        VirtualCCHelper.XingCaiColorCardFolderPath = VirtualCCHelper.LocalDBFolderPath + "XingCaiColorCard/";
        VirtualCCHelper.SuoJuColorCardFolderPath = VirtualCCHelper.LocalDBFolderPath + "SuoJuColorCard/";
        VirtualCCHelper.HeYeColorCardFolderPath = VirtualCCHelper.LocalDBFolderPath + "HeYeColorCard/";
        VirtualCCHelper.GlassColorCardFolderPath = VirtualCCHelper.LocalDBFolderPath + "GlassColorCard/";
        VirtualCCHelper.BackGroundColorCardFolderPath = VirtualCCHelper.LocalDBFolderPath + "BackGroundColorCard/";

        VirtualCCHelper.MainSceneUseSuoLuoTuPath = VirtualCCHelper.LocalDBFolderPath + "MainSceneUseSuoLuoTuPath/";

        // LocalDB is created before its subfolders. Only the paths passed to CreatePath here are
        // created; the color card paths are only assigned.
        VirtualCCHelper.CreatePath(VirtualCCHelper.LocalDBFolderPath);
        VirtualCCHelper.CreatePath(VirtualCCHelper.MapsFolderPath);
        VirtualCCHelper.CreatePath(VirtualCCHelper.OrderFolderPath);
        VirtualCCHelper.CreatePath(VirtualCCHelper.ConfigFolderPath);
        VirtualCCHelper.CreatePath(VirtualCCHelper.GTFolderPath);
        VirtualCCHelper.CreatePath(VirtualCCHelper.DXFFolderPath);
        VirtualCCHelper.CreatePath(VirtualCCHelper.TempFolderName);


        VirtualCCHelper.CreatePath(VirtualCCHelper.MainSceneUseSuoLuoTuPath);
    }
}
