using UnityEngine;

/// <summary>
/// One row of the project list, the project counterpart of CCLeftMgrItemView. The item, edit and
/// delete events pass the project given to initItem. orderInfoGameObject is the row's order info
/// area, which the move dialog hides.
/// </summary>
public class CCProjectLeftMgrItemView : MonoBehaviour
{
    public GameObject itemButtonGameObject;
    public GameObject editButtonGameObject;
    public GameObject deleteButtonGameObject;
    public GameObject orderInfoGameObject;

    public delegate void ItemButtonEventHandler(GALSARENProjectCategoryInfo projectCategoryInfo);
    public event ItemButtonEventHandler onItemButton;
    public event ItemButtonEventHandler onEditButton;
    public event ItemButtonEventHandler onDeleteButton;

    GALSARENProjectCategoryInfo _projectCategoryInfo;

    public void initItem(GALSARENProjectCategoryInfo projectCategoryInfo)
    {
        _projectCategoryInfo = projectCategoryInfo;
    }

    public void onItemButtonClicked()
    {
        if (onItemButton != null)
        {
            onItemButton(_projectCategoryInfo);
        }
    }

    /// <summary>
    /// Shows or hides the edit and delete buttons together.
    /// </summary>
    public void onOperationButtonClicked()
    {
        editButtonGameObject.SetActive(!editButtonGameObject.activeSelf);
        deleteButtonGameObject.SetActive(editButtonGameObject.activeSelf);
    }

    public void onEditButtonClicked()
    {
        if (onEditButton != null)
        {
            onEditButton(_projectCategoryInfo);
        }
    }

    public void onDeleteButtonClicked()
    {
        if (onDeleteButton != null)
        {
            onDeleteButton(_projectCategoryInfo);
        }
    }
}
