/*
 * A one-shot confirmation dialog that reports the user's choice and then removes itself. Awake
 * wires the OK and Cancel buttons, and UpdateLabel sets the message shown. The first button
 * pressed raises OnIdentifyConfirm with true for OK or false for Cancel and clears the label. If
 * the object has a CanvasGroup it fades out over 0.2 seconds before being deactivated and
 * destroyed. Otherwise it is removed at once.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class IdentifyConfirmManager : MonoBehaviour
{
    public Button button_Ok;

    public Button button_Cancel;

    public Text infoLabel;

    public event Action<bool> OnIdentifyConfirm;

    /// <summary>
    /// Set by the first button press so that later clicks do nothing, including clicks during the
    /// fade. Subscribers therefore get one answer per dialog.
    /// </summary>
    private bool answered;

    private void Awake()
    {
        // An unassigned button is skipped, so a dialog with only one button still gets its
        // listener.
        try
        {
            if (this.button_Ok != null)
            {
                this.button_Ok.onClick.AddListener(delegate
                {
                    this.OnButtonOk();
                });
            }
            if (this.button_Cancel != null)
            {
                this.button_Cancel.onClick.AddListener(delegate
                {
                    this.OnButtonCancel();
                });
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Awake Error:" + ex.ToString());
        }
    }

    public void UpdateLabel(string _info)
    {
        this.infoLabel.text = _info;
    }

    private void OnButtonCancel()
    {
        if (this.answered)
        {
            return;
        }
        this.answered = true;
        // Subscribers run before the fade starts; with no subscribers the dialog still closes.
        if (this.OnIdentifyConfirm != null)
        {
            this.OnIdentifyConfirm(false);
        }
        this.infoLabel.text = string.Empty;
        CanvasGroup component = base.gameObject.GetComponent<CanvasGroup>();
        if (component != null)
        {
            // Destruction waits for the fade to complete, so the dialog stays visible while it
            // fades out.
            component.DOFade(0f, 0.2f).OnComplete(delegate
            {
                base.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(base.gameObject);
            });
        }
        else
        {
            base.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }

    private void OnButtonOk()
    {
        if (this.answered)
        {
            return;
        }
        this.answered = true;
        if (this.OnIdentifyConfirm != null)
        {
            // OK passes true; Cancel passes false through the same event.
            this.OnIdentifyConfirm(true);
        }
        this.infoLabel.text = string.Empty;
        CanvasGroup component = base.gameObject.GetComponent<CanvasGroup>();
        if (component != null)
        {
            component.DOFade(0f, 0.2f).OnComplete(delegate
            {
                base.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(base.gameObject);
            });
        }
        else
        {
            base.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
