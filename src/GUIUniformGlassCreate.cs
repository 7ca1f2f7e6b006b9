/*
 * Collects an orientation and a count for evenly divided glass. The count comes from a dropdown,
 * and DoArrow picks horizontal or vertical. OK raises OnGlassDetermined with both values before
 * fading or hiding the panel; Cancel only closes it. Enabling the panel also shows the shared
 * background.
 */
using Assets.Scripts.Comm;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GUIUniformGlassCreate : MonoBehaviour
{
    // 事件
    public event Action<LineBarType, int> OnGlassDetermined;

    public GameObject BackGround;

    public Dropdown uniformCountDropDown;

    public Image HImage;
    public Image VImage;

    private LineBarType barArrowType = LineBarType.Horizental;

    /// <summary>
    /// Equals what DoUniformCount gives for index 0, and is used until the dropdown changes.
    /// </summary>
    private int uniformCount = 2;

    private Color selected = new Color(1f, 1f, 0f, 1f);
    private Color unSelected = new Color(1f, 1f, 1f, 1f);

    private void Awake()
    {
        HImage.color = selected;
        VImage.color = unSelected;

        // The dropdown is optional; without it the count stays 2.
        if (uniformCountDropDown != null)
        {
            uniformCountDropDown.onValueChanged.AddListener(this.DoUniformCount);
        }
    }

    public void DoArrow(int value)
    {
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
        var cg = gameObject.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            // The fade takes 0.5 s, and the panel stays active until it completes.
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
        if (OnGlassDetermined != null)
        {
            // With no subscribers nothing is raised, but the panel still closes.
            OnGlassDetermined.Invoke(barArrowType, uniformCount);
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

    private void DoUniformCount(int value)
    {
        // The option index is offset by 2, so index 0 gives 2 and index 3 gives 5.
        this.uniformCount = 2 + value;
    }

    void OnEnable()
    {
        //需要把背景拉上来
        BackGround.SetActive(true);
    }
}
