using Assets.Scripts.Comm;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One design tile of the current project, the projects-tab counterpart of CCProductItemView. Its
/// files sit in the project's folder. Selection and every action button go to the CCMainView above
/// it, which works on the projects tab. The more button raises onMoreButton when it opens the
/// panel, so the list can close any other open panel.
/// </summary>
public class CCProjectItemView : MonoBehaviour
{
    public delegate void moreButtonEventHandler(GameObject operationPanel);

    public GameObject selectPanel;
    public GameObject selectedImage;
    public GameObject nameText;
    public GameObject createText;
    public GameObject moreButton;
    public GameObject operationPanel;
    public GameObject SpriteObject;

    private GALSARENMapInfo _mapInfo;

    private CCMainView mainView;

    public event moreButtonEventHandler onMoreButton;

    public void initItem(GALSARENMapInfo mapInfo)
    {
        _mapInfo = mapInfo;
        mainView = GetComponentInParent<CCMainView>();
        AsyncLoadImageSingleton.Instance.LoadImage(SpriteObject.GetComponent<Image>(), VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() + "/" + _mapInfo.MapName + "S.png");
        nameText.GetComponent<Text>().text = _mapInfo.MapName;
        if (_mapInfo.dateTime != null)
        {
            // Non-breaking spaces keep the date and time on one line.
            createText.GetComponent<Text>().text = _mapInfo.dateTime.Replace(" ", "\u00A0");
        }
        selectedImage.SetActive(_mapInfo.selected);
        selectPanel.SetActive(mainView != null && mainView.isSelect);
    }

    public void onMoreButtonClicked()
    {
        if (operationPanel.activeSelf)
        {
            operationPanel.SetActive(false);
        }
        else
        {
            operationPanel.SetActive(true);
            if (onMoreButton != null)
            {
                onMoreButton(operationPanel);
            }
        }
    }

    public void onSelectedPanelClicked()
    {
        if (mainView.isSelect)
        {
            _mapInfo.selected = !_mapInfo.selected;
            selectedImage.SetActive(_mapInfo.selected);
        }
    }

    public void onDeleteButtonClicked()
    {
        operationPanel.SetActive(false);
        mainView.deleteItem(_mapInfo);
    }

    public void onCopyButtonClicked()
    {
        operationPanel.SetActive(false);
        mainView.copyItem(_mapInfo);
    }

    public void onMoveToButtonClicked()
    {
        operationPanel.SetActive(false);
        mainView.moveToItem(_mapInfo);
    }

    public void onRenameButtonClicked()
    {
        operationPanel.SetActive(false);
        mainView.reNameItem(_mapInfo);
    }
}
