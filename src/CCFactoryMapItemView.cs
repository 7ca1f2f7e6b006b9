/*
 * One row of the factory-map list, bound to a MapData by initItem, which loads its preview image,
 * name and last-modified time and shows the selection mark. Clicks on the first child Button are
 * grouped: one click toggles MapData.Selected, while two or more store the map's guid name as
 * JsonFileName and load the draw scene. The more button toggles the operation panel and reports an
 * opened panel through onMoreButton so the list can close the previous one.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

using System;
using Object = UnityEngine.Object;

public class CCFactoryMapItemView : MonoBehaviour
{
    private MapData _mapInfo;
    public GameObject selectedImage;
    public GameObject nameText;
    public GameObject createText;
    public GameObject moreButton;
    public GameObject operationPanel;
    public GameObject SpriteObject;
    RawImage spriteImage;

    public delegate void moreButtonEventHandler(GameObject operationPanel);
    public event moreButtonEventHandler onMoreButton;

    void Start()
    {
        spriteImage =  SpriteObject.GetComponent<RawImage>();

        var onClickStream = base.GetComponentInChildren<Button>().OnClickAsObservable();

        // Each buffer closes once 250 ms pass with no click; e.g. clicks at 0 and 200 ms form one
        // buffer of two, a double click, while one click followed by 300 ms of quiet is a single
        // click.
        var buffered = onClickStream.Buffer(onClickStream.Throttle(TimeSpan.FromMilliseconds(250)));
        buffered
         .Where(xs => xs.Count >= 2)
         .Subscribe(xs =>
         {
             Debug.Log("DoubleClick Detected ! Count:" + xs.Count);

             Debug.Log("VirtualCCHelper.IsFactoryUser :" + VirtualCCHelper.IsFactoryUser);

             VirtualCCHelper.JsonFileName = VirtualCCHelper.GetGuidString(_mapInfo.Guid);

             Debug.Log("VirtualCCHelper.JsonFileName :" + VirtualCCHelper.JsonFileName);

             AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Draw");
         });

        buffered
            .Where(xs => xs.Count == 1)
            .Subscribe(_ =>
            {
                Debug.Log("Once Click");
                onSelectedPanelClicked();
            });
    }

    public void onMoreButtonClicked()
    {
        if (operationPanel.activeInHierarchy)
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
        // Selected is stored on the MapData taken from productList, which is what the list's
        // DoDelete reads.
        _mapInfo.Selected = !_mapInfo.Selected;
        initSelectedImage();
    }

    public void initItem(MapData mapInfo)
    {
        _mapInfo = mapInfo;

        // The list calls initItem right after instantiating the row, before Start has run, so the
        // RawImage is fetched here when it is still unset.
        if (spriteImage == null)
        {
            spriteImage = SpriteObject.GetComponent<RawImage>();
        }
        AsyncLoadImageSingleton.Instance.LoadRawImage(spriteImage, VirtualCCHelper.MapsFolderPath + VirtualCCHelper.GetGuidString(_mapInfo.Guid) + "L.png",320,220);
        nameText.GetComponent<Text>().text = _mapInfo.Alias;

        if (_mapInfo.LastModifyTime != null)
        {
            if (_mapInfo.LastModifyTime.Contains(" "))
            {
                // Spaces become no-break spaces (U+00A0) so the date and time are not split across
                // lines in the Text.
                createText.GetComponent<Text>().text = _mapInfo.LastModifyTime.Replace(" ", "\u00A0");
            }
            else
            {
                createText.GetComponent<Text>().text = _mapInfo.LastModifyTime;
            }
        }
        initSelectedImage();
    }

    private void initSelectedImage()
    {
        selectedImage.SetActive(_mapInfo.Selected);
    }

    public void onDeleteButton1Clicked()
    {
        operationPanel.SetActive(false);

        // Removes the entry only from productList; no sync or redraw happens here.
        if (VirtualCCHelper.FactoryMaps.productList != null)
        {
            var  index =  VirtualCCHelper.FactoryMaps.productList.FindIndex(mapItem => mapItem.Guid == _mapInfo.Guid);
            if (index >= 0)
            {
                VirtualCCHelper.FactoryMaps.productList.RemoveAt(index);
            }
        }
    }

    public void onRenameButton1Clicked()
    {
        operationPanel.SetActive(false);
    }
}
