/*
 * Shows a loading canvas that follows the shared VirtualCCHelper.SyncServerLoadingMapsValue. If
 * sync was already marked complete, Start hides the object at once. Otherwise it resets the
 * progress and starts a coroutine that moves the bar toward the shared value. Once that value
 * reaches 99, it shows 100%, sets IsCompleteSyncServerData and hides itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Controllers;
using Assets.Scripts.Comm;

public class SyncServerData : MonoBehaviour
{
    //加载框
    public Transform LoadingPanelTransform;
    //遮罩图片
    private Image loading_Center_Image;
    //加载百分比
    private Text loading_num_Text;

    private Canvas canvas;

    /// <summary>
    /// Displayed percent, which trails the shared value in steps of 2 per tick.
    /// </summary>
    int nowProcess;

    private void Start()
    {
        canvas = GetComponent<Canvas>();
        
        if (VirtualCCHelper.IsCompleteSyncServerData)
        {
            gameObject.SetActive(false);
            return;
        }
        
        canvas.enabled = true;
        nowProcess = 0;
        VirtualCCHelper.SyncServerLoadingMapsValue = 0;
        loading_Center_Image = LoadingPanelTransform.Find("Loading/Center").GetComponent<Image>();
        loading_num_Text = LoadingPanelTransform.Find("PercentNum").GetComponent<Text>();
        StartCoroutine("SetLoadingValue");
    }

    IEnumerator SetLoadingValue()
    {
        // Because of the step of 2 the display can overshoot, e.g. a target of 5 gives 0, 2, 4, 6
        // and then holds at 6; the loop ends on the shared value, not on nowProcess, so the bar
        // then jumps to 100.
        while (VirtualCCHelper.SyncServerLoadingMapsValue < 99)
        {
            if(nowProcess < VirtualCCHelper.SyncServerLoadingMapsValue)
            {
                nowProcess += 2;
            }
            loading_Center_Image.fillAmount = (nowProcess / 100.0f);
            loading_num_Text.text = nowProcess + "%";
            yield return new WaitForSeconds(0.005f);
        }


        loading_Center_Image.fillAmount = 1;
        loading_num_Text.text = "100%";

        // After completion the shared value is set back to 1.
        VirtualCCHelper.SyncServerLoadingMapsValue = 1;
        VirtualCCHelper.IsCompleteSyncServerData = true;

        canvas.enabled = false;
        gameObject.SetActive(false);
        Debug.Log("进度条加载完毕.");
    }
    
    
}
