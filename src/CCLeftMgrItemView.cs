/*
 * One row in a list of product categories. initItem stores the category, and the item, rename and
 * delete buttons raise events that carry it to whatever subscribed. The operation button toggles
 * the row between a collapsed height with a down arrow and an expanded height with an up arrow
 * that shows rename and delete. For categories whose name contains FactoryMaps, the operation
 * button is hidden and the row cannot expand, so they cannot be renamed or deleted from the row.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using BestHTTP;
using Newtonsoft.Json;
using Assets.Scripts.Signals;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using System;
using Assets.Scripts.Manager;

public class CCLeftMgrItemView : MonoBehaviour
{

    public GameObject itemButtonGameObject;
    public GameObject operationButtonGameObject;
    public GameObject renameButtonGameObject;
    public GameObject deleteButtonGameObject;


    public delegate void ItemButtonEventHandler(GALSARENProductCategoryInfo productCategoryInfo);
    public event ItemButtonEventHandler onItemButton;

    public delegate void RenameButtonEventHandler(GALSARENProductCategoryInfo productCategoryInfo);
    public event RenameButtonEventHandler onRenameButton;

    public delegate void DeleteButtonEventHandler(GALSARENProductCategoryInfo productCategoryInfo);
    public event DeleteButtonEventHandler onDeleteButton;

    GALSARENProductCategoryInfo _productCategoryInfo;

    void OnEnable()
    {

    }

    private void UpdateOperation()
    {

        // This only hides the button, and only for names containing FactoryMaps; other rows keep
        // the button's current state.
        if(operationButtonGameObject != null && _productCategoryInfo.Name.Contains("FactoryMaps"))
        {
            operationButtonGameObject.SetActive(false);

        }
    }

    void Update () {}

    public void onItemButtonClicked()
    {
        if (onItemButton != null)
        {

            onItemButton(_productCategoryInfo);

        }
    }

    /// <summary>
    /// Every button handler reads the stored category, so this has to run before any button is
    /// used.
    /// </summary>
    public void initItem(GALSARENProductCategoryInfo productCategoryInfo)
    {


        _productCategoryInfo = productCategoryInfo;

        UpdateOperation();

    }

    public void onOperationButtonClicked()
    {
        UpdateOperation();

        // Factory rows return before the toggle, so they stay collapsed even if a click reaches
        // this handler.
        if (_productCategoryInfo.Name.Contains("FactoryMaps"))
        {
            return;
        }

        renameButtonGameObject.SetActive(!renameButtonGameObject.activeInHierarchy);
        // Delete follows rename's new state, so both appear or hide together; a collapsed row
        // opens with both visible.
        deleteButtonGameObject.SetActive(renameButtonGameObject.activeInHierarchy);

        if (renameButtonGameObject.activeInHierarchy)
        {
            // The expanded height makes room for the rename and delete buttons, and collapsing
            // restores the height to 100.
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 185.3f);
            // 更改UI推拉按钮
            Sprite up = Resources.Load("Textures/Main/上拉@3x", typeof(Sprite)) as Sprite;
            operationButtonGameObject.GetComponent<Image>().sprite = up;
        }
        else
        {
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 100);
            Sprite down = Resources.Load("Textures/Main/下拉@3x", typeof(Sprite)) as Sprite;
            operationButtonGameObject.GetComponent<Image>().sprite = down;
        }
    }

    public void onRenameButtonClicked()
    {
        if (onRenameButton != null)
        {

            onRenameButton(_productCategoryInfo);

        }
    }

    public void onDeleteButtonClicked()
    {
        if (onDeleteButton != null)
        {

            onDeleteButton(_productCategoryInfo);

        }
    }

}
