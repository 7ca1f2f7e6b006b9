/*
 * Slides a panel in and out with DOTween, and turns orbiting off through
 * VirtualCCHelper.TBOribitEnable while the panel is open.
 */
using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Comm;

public class ProfileColorMgr : MonoBehaviour {
    public GameObject targetObj;
    private bool bOpen;

    // Use this for initialization
    void Start () {
        ClosePanel();
        bOpen = false;
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void ClickBtn()
    {
        // Each click flips bOpen. Over 0.4 s the panel moves to x -1 when opening and to x -800
        // when closing.
        bOpen = !bOpen;
        VirtualCCHelper.TBOribitEnable = !bOpen;
        if (bOpen)
        {
            OpenPanel();
        }
        else
        {
            ClosePanel();
        }
    }

    void OpenPanel()
    {
        targetObj.GetComponent<RectTransform>().DOMoveX(-1f, 0.4f);
    }

    void ClosePanel()
    {
        targetObj.GetComponent<RectTransform>().DOMoveX(-800, 0.4f);
    }

    public void DoClosePanel()
    {
        targetObj.GetComponent<RectTransform>().DOMoveX(-800, 0.4f);
        // Resetting bOpen makes the next ClickBtn open the panel again.
        bOpen = false;
        VirtualCCHelper.TBOribitEnable = true;
    }
}
