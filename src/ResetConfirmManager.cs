/*
 * A confirmation panel. OK raises OnResetConfirm with true and Cancel raises it with false. Either
 * button then hides the panel, first fading its CanvasGroup to transparent over half a second when
 * one is present. Either button may be left unassigned.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ResetConfirmManager : MonoBehaviour
{
    public Button button_Ok;

    public Button button_Cancel;

    public event Action<bool> OnResetConfirm;

    private void Awake()
    {
        try
        {
            if (button_Ok != null)
            {
                button_Ok.onClick.AddListener(() =>
                {
                    this.OnButtonOk();
                });
            }

            if (button_Cancel != null)
            {
                button_Cancel.onClick.AddListener(() =>
                {
                    this.OnButtonCancel();
                });
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Awake Error:" + e.ToString());
        }
    }

    private void OnButtonCancel()
    {
        // Listeners run before hiding starts, so they see the panel still active.
        if (OnResetConfirm != null)
        {
            OnResetConfirm(false);
        }

        var canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            // Alpha stays at 0 after the fade, and this code never restores it, so whoever shows
            // the panel again must reset it.
            canvasGroup.DOFade(0f, 0.5f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Mirrors OnButtonCancel except that listeners receive true.
    /// </summary>
    private void OnButtonOk()
    {
        if (OnResetConfirm != null)
        {
            OnResetConfirm(true);
        }

        var canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.DOFade(0f, 0.5f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
