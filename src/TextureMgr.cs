/*
 * When this sits on a Button, clicking it assigns texture2D as the main texture of the three
 * shared bar materials in VirtualCCHelper; without a Button nothing is hooked.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controllers;


public class TextureMgr : MonoBehaviour
{
    public Texture2D texture2D;
    // Start is called before the first frame update
    void Start()
    {

        var btn = this.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(() =>
            {
                DoClickBtn();
            });
        }

    }

    private void DoClickBtn()
    {
        VirtualCCHelper.Mat_BarProfile.mainTexture = texture2D;
        VirtualCCHelper.Mat_BarTwo.mainTexture = texture2D;
        VirtualCCHelper.Mat_BarThree.mainTexture = texture2D;
    }
}
