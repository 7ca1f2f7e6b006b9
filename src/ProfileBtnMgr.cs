/*
 * When ParaConfig.LoadDXF is false, disables this object's button and shrinks it to 0.001 scale;
 * otherwise nothing changes.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ProfileBtnMgr : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // 允许使用 DxfLoading
        if (!VirtualCCHelper.ParaConfig.LoadDXF)
        {
            var btn = GetComponent<UnityEngine.UI.Button>();
            btn.interactable = false;
            this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
	}
    /// <summary>
    /// Repeating the check on enable reapplies it each time the object becomes active.
    /// </summary>
    void OnEnable()
    {
        // 允许使用 DxfLoading
        if (!VirtualCCHelper.ParaConfig.LoadDXF)
        {
            var btn = GetComponent<UnityEngine.UI.Button>();
            btn.interactable = false;
            this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
