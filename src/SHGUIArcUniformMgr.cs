/*
 * Dialog for picking an arc split pattern of three, four or six parts, each also available in a
 * Second form. Enabling it shows the shared backdrop. Clicking a pattern button highlights its
 * images, and DoSetType chooses the command from an index. OK raises OnArcUniformTypeDetermined
 * with that command, and both OK and Cancel then fade the dialog out and hide it together with the
 * backdrop.
 */
using System;
using UnityEngine;
using Assets.Scripts.Models;
using DestMath;
using Assets.Scripts.Comm;
using Assets.Scripts.Services;
using System.Diagnostics;
using UnityEngine.EventSystems;
using strange.extensions.mediation.impl;
using Assets.Scripts.Signals;
using strange.extensions.signal.impl;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// 阵列窗口状态类型
/// </summary>
public class SHGUIArcUniformMgr : MonoBehaviour
{
    /// <summary>
    /// 模版的父物体
    /// </summary>
    public GameObject targetTypeGroup;

    /// <summary>
    /// 当前选中的Image组件
    /// </summary>
    private Image preImage;

    /// <summary>
    /// 当前的状态命令
    /// </summary>
    SHCommandType cuurrentCmd = SHCommandType.Create_AnyArcUniformFour;


    /// <summary>
    /// 源颜色
    /// </summary>
    Color normalColor = new Color(0, 0, 0, 1);
    /// <summary>
    /// 选中颜色
    /// </summary>
    Color selectColor = new Color(1f, .5f, .3f, 1f);

    /// <summary>
    /// Set from VirtualSunHouseHelper in OnEnable, so it is assigned before any button can close
    /// the dialog.
    /// </summary>
    private GameObject backGround;

    /// <summary>
    /// Set once OK has been handled, cleared when the dialog is enabled again.
    /// </summary>
    private bool okHandled;

    /// <summary>
    /// 选择后执行的操作事件
    /// </summary>
    public event Action<SHCommandType> OnArcUniformTypeDetermined;

    /// <summary>
    /// Each listener captures its own button's object, so a click highlights that button's images.
    /// </summary>
    void Start()
    {
        Button[] buttons = targetTypeGroup.GetComponentsInChildren<Button>();
        foreach (Button button in buttons)
        {
            GameObject targetObj = button.gameObject;
            if (targetObj != null)
            {
                button.onClick.AddListener(() =>
                {
                    DoBtnClick(targetObj);
                });
            }

        }

        // Clears all highlights at start, while the command stays Create_AnyArcUniformFour until
        // DoSetType runs.
        ResetItemColor(targetTypeGroup);

    }

    /// <summary>
    /// Resets the previously highlighted image and colours each Image child of the clicked button.
    /// With one Image child per button, exactly one button is highlighted.
    /// </summary>
    private void DoBtnClick(GameObject gameObject)
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Transform transform = gameObject.transform.GetChild(i);
            Image image = transform.GetComponent<Image>();
            if (image != null)
            {
                if (preImage != null)
                {
                    preImage.color = normalColor;
                }
                image.color = selectColor;
                preImage = image;
            }
        }

    }

    /// <summary>
    /// Maps indexes 0, 1 and 2 to the three, four and six patterns, and 3, 4 and 5 to their Second
    /// forms. Any other value leaves the current command unchanged.
    /// </summary>
    public void DoSetType(int value)
    {
        if (value == 0)
        {
            cuurrentCmd = SHCommandType.Create_AnyArcUniformThree;
        }
        else if (value == 1)
        {
            cuurrentCmd = SHCommandType.Create_AnyArcUniformFour;
        }
        else if (value == 2)
        {
            cuurrentCmd = SHCommandType.Create_AnyArcUniformSix;
        }
        else if (value == 3)
        {
            cuurrentCmd = SHCommandType.Create_AnyArcSecondUniformThree;
        }
        else if (value == 4)
        {
            cuurrentCmd = SHCommandType.Create_AnyArcSecondUniformFour;
        }
        else if (value == 5)
        {
            cuurrentCmd = SHCommandType.Create_AnyArcSecondUniformSix;
        }
    }

    /// <summary>
    /// With a CanvasGroup, hiding waits for a 0.5 s fade to zero alpha. Without one, the dialog and
    /// backdrop hide at once.
    /// </summary>
    public void OnButtonCancel()
    {
        CanvasGroup cg = this.gameObject.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.DOFade(0, 0.5f).OnComplete(() =>
            {
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }
        else
        {
            backGround.SetActive(false);
            gameObject.SetActive(false);
        }
    }

    public void OnButtonOk()
    {
        // The event fires before the fade, while the dialog is still visible. With no listeners
        // nothing is sent, but the dialog still closes.
        if (okHandled)
        {
            return;
        }
        okHandled = true;
        if (this.OnArcUniformTypeDetermined != null)
        {
            this.OnArcUniformTypeDetermined(cuurrentCmd);
        }

        CanvasGroup cg = this.gameObject.GetComponent<CanvasGroup>();
        if (cg != null)
        {
            cg.DOFade(0, 0.5f).OnComplete(() =>
            {
                backGround.SetActive(false);
                gameObject.SetActive(false);
            });
        }
        else
        {
            backGround.SetActive(false);
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Runs on every activation, so the backdrop reappears each time the dialog opens.
    /// </summary>
    private void OnEnable()
    {
        this.backGround = VirtualSunHouseHelper.BackgroundPanel;
        this.backGround.SetActive(true);
        okHandled = false;
    }

    /// <summary>
    /// Sets every Image directly under each button to normalColor, leaving preImage as it is.
    /// </summary>
    private void ResetItemColor(GameObject target)
    {
        Button[] listButton = target.GetComponentsInChildren<Button>();
        foreach (Button button in listButton)
        {
            for (int i = 0; i < button.gameObject.transform.childCount; i++)
            {
                Transform transform = button.gameObject.transform.GetChild(i);
                Image image = transform.GetComponent<Image>();
                if (image != null)
                {
                    image.color = normalColor;
                }
            }
        }
    }
}
