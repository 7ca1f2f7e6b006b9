/*
 * Restores saved parameter settings and shared materials into static fields of VirtualCCHelper
 * when the scene starts, so the Para* toggle panels and other scene code can read them. Start runs
 * InitPara first, which copies each PlayerPrefs key into VirtualCCHelper.ParaConfig. It then runs
 * InitMaterial, which loads the materials and assigns their default textures. Pressing F8 clears
 * every stored preference at runtime.
 */
using UnityEngine;
using Assets.Scripts.Comm;

public class InitParaConfig : MonoBehaviour {

    void Awake()
    {
        
    }

    // Use this for initialization
    void Start () {
        InitAnalysis();
        InitPara();
        InitMaterial();
    }
	
	// Update is called once per frame
	void Update () {
		// DeleteAll removes only what PlayerPrefs has stored. ParaConfig values already read here
		// stay as they are, and the defaults below apply the next time InitPara runs.
		if(Input.GetKeyDown(KeyCode.F8))
        {
            PlayerPrefs.DeleteAll();
        }
	}

    private void InitAnalysis()
    {
    }

    private void InitPara()
    {
        // Without a ParaConfig instance, none of the stored values are applied.
        if (VirtualCCHelper.ParaConfig!=null)
        {
            // A key that was never saved falls back to the second argument. That is 0 for the
            // wall, lock, generated texture and DXF flags, 1 for the sky box, and Glided for the
            // leaf opening direction. These key strings must match the ones the Para* components
            // write.
            VirtualCCHelper.ParaConfig.LoadWall = VirtualCCHelper.TransIntToBool(PlayerPrefs.GetInt("ParaConfigLoadWall", 0));
            VirtualCCHelper.ParaConfig.LoadLock = VirtualCCHelper.TransIntToBool(PlayerPrefs.GetInt("ParaConfigLoadLock", 0));
            VirtualCCHelper.ParaConfig.LoadGenTex = VirtualCCHelper.TransIntToBool(PlayerPrefs.GetInt("ParaConfigLoadGenTex", 0));
            VirtualCCHelper.ParaConfig.LoadSkyBox = VirtualCCHelper.TransIntToBool(PlayerPrefs.GetInt("ParaConfigLoadSkyBox", 1));
            VirtualCCHelper.ParaConfig.LeafDefaultOpenWay = (LeafOpenWay)PlayerPrefs.GetInt("ParaConfigLeafDefaultOpenWay", (int)LeafOpenWay.Glided);
            VirtualCCHelper.ParaConfig.LoadDXF = VirtualCCHelper.TransIntToBool(PlayerPrefs.GetInt("ParaConfigLoadDXF", 0));
        }
    }

    private void InitMaterial()
    {
        VirtualCCHelper.Mat_BarProfile = Resources.Load<Material>("Materials/Mat_BarProfile");
        VirtualCCHelper.Mat_BarTwo = Resources.Load<Material>("Materials/Mat_BarTwo");
        VirtualCCHelper.Mat_BarThree = Resources.Load<Material>("Materials/Mat_BarThree");
        VirtualCCHelper.Mat_Glass = Resources.Load<Material>("Materials/Mat_Glass");
        VirtualCCHelper.Mat_FlyScreen = Resources.Load<Material>("Materials/Mat_FlyScreen");
        VirtualCCHelper.Mat_Lock = Resources.Load<Material>("Materials/Mat_Lock");
        VirtualCCHelper.Mat_Hinger = Resources.Load<Material>("Materials/Mat_Hinger");
        Texture tex = Resources.Load<Texture>("Textures/Color_Profile/0");
        // The three bar materials all receive the same loaded profile texture.
        VirtualCCHelper.Mat_BarProfile.mainTexture = tex;
        VirtualCCHelper.Mat_BarTwo.mainTexture = tex;
        VirtualCCHelper.Mat_BarThree.mainTexture = tex;
        VirtualCCHelper.Mat_FlyScreen.mainTexture = Resources.Load<Texture>("Textures/Color_FlyScreen/0");
        VirtualCCHelper.Mat_Lock.mainTexture = Resources.Load<Texture>("Textures/Color_Lock/0");
        VirtualCCHelper.Mat_Hinger.mainTexture = Resources.Load<Texture>("Textures/Color_Hinger/0");
        VirtualCCHelper.Mat_Glass.mainTexture = Resources.Load<Texture>("Textures/blueColor");
    }
}
