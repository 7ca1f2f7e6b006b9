/*
 * Collects an orientation and a count for a new security frame. DoArrow chooses horizontal or
 * vertical and highlights the matching image, and the input field keeps count up to date. OK
 * raises OnSecurityFrameDetermined with both values and closes the dialog; Cancel closes it
 * without raising the event.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;

public class GUISecurityFrameCreate : MonoBehaviour
{
    public Transform SelfGameObject;

    public GameObject BackGround;

    public Image HImage;
    public Image VImage;

    // 事件
    public event Action<LineBarType, int> OnSecurityFrameDetermined;

    private LineBarType barArrowType = LineBarType.Horizental;
    private Color selected = new Color(1f, 1f, 0f, 1f);
    private Color unSelected = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// Used when the field is never edited.
    /// </summary>
    private int count = 6;

    private void Awake()
    {
        HImage.color = selected;
        VImage.color = unSelected;

        UGuiExtention.EventTriggerListener.Get(SelfGameObject.Find("Center/CountInputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
        // Any text that is not an integer, including empty text, sets count to 0.
        SelfGameObject.Find("Center/CountInputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { int parsed; count = int.TryParse(value, out parsed) ? parsed : 0; });
    }

    public void DoArrow(int value)
    {
        // 0 selects horizontal; any other value selects vertical.
        if (value == 0)
        {
            barArrowType = LineBarType.Horizental;
            HImage.color = selected;
            VImage.color = unSelected;
        }
        else
        {
            barArrowType = LineBarType.Vertical;
            HImage.color = unSelected;
            VImage.color = selected;
        }
    }

    public void OnButtonCancel()
    {
        // With a CanvasGroup the panel fades out over 0.5 s before the background and panel are
        // deactivated; without one, both are hidden at once.
        var cg = gameObject.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.DOFade(0.0f, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }
        else
        {
            this.BackGround.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    public void OnButtonOk()
    {
        if (OnSecurityFrameDetermined != null)
        {
            // Raised before the close starts, so handlers run while the dialog is still visible.
            OnSecurityFrameDetermined.Invoke(barArrowType, count);
        }
        var cg = gameObject.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.DOFade(0.0f, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }
        else
        {
            this.BackGround.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Showing the dialog also shows the shared background that it hides on close.
        BackGround.SetActive(true);
    }
}
