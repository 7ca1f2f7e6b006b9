/*
 * On Awake, switches I2 Localization to the language in VirtualCCHelper.LocalLanguage, but only
 * when the localization manager reports that language as available.
 */
using Assets.Scripts.Comm;
using UnityEngine;

public class DefaultLanguage : MonoBehaviour {
    void Awake() {
        if (I2.Loc.LocalizationManager.HasLanguage(VirtualCCHelper.LocalLanguage, true, true))
        {
            I2.Loc.LocalizationManager.CurrentLanguage = VirtualCCHelper.LocalLanguage;
        }
    }

	// Update is called once per frame
	void Update () {
		
	}
}
