using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One map tile of the import dialog, showing the thumbnail, name and creation time and a selection
/// mark. A click on the tile (MapImportMgr) flips the map's selected flag, which the dialog's OK
/// reads. The dialog hides moreButton.
/// </summary>
public class CCMapItemView : MonoBehaviour
{
    public GameObject selectedImage;
    public GameObject nameText;
    public GameObject createText;
    public GameObject moreButton;
    public GameObject SpriteObject;

    private GALSARENMapInfo _mapInfo;

    public void initItem(GALSARENMapInfo mapInfo)
    {
        _mapInfo = mapInfo;
        // The thumbnail sits beside the map file in MapsFolderPath, where the import copies from.
        AsyncLoadImageSingleton.Instance.LoadImage(SpriteObject.GetComponent<Image>(), VirtualCCHelper.MapsFolderPath + _mapInfo.MapName + "S.png");
        nameText.GetComponent<Text>().text = _mapInfo.MapName;
        if (_mapInfo.dateTime != null)
        {
            // Non-breaking spaces keep the date and time on one line.
            createText.GetComponent<Text>().text = _mapInfo.dateTime.Replace(" ", "\u00A0");
        }
        selectedImage.SetActive(_mapInfo.selected);
    }

    public void onSelectedPanelClicked()
    {
        _mapInfo.selected = !_mapInfo.selected;
        selectedImage.SetActive(_mapInfo.selected);
    }
}
