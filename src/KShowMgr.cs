using UnityEngine;
using UnityEngine.UI;

public class KShowMgr : MonoBehaviour {
    // Use this for initialization
    void Start () {
	    var button = GetComponent<Button>();
	    // The button is interactable only on Android, iOS and the Windows editor. The macOS editor
	    // and desktop players get a disabled button.
	    if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor)
	    {
		    button.interactable = true;
	    }else
	    {
		    button.interactable = false;
	    }
	   
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
