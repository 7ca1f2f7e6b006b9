/*
 * Drives one tile in the saved-design grid, showing the design's thumbnail, name and creation
 * time, a selection tick, and a pop-up panel of actions. initItem binds the tile to an GALSARENMapInfo
 * and finds the CCMainView among its parents. Every action button and the selection toggle call
 * into that view, so the tile must sit under it. Selection flips the shared GALSARENMapInfo.selected
 * flag directly, and only while the main view is in selection mode. The more button raises
 * onMoreButton when it opens the panel, so the list can close any other open panel.
 */
using System.Collections;
using System.IO;
using Assets.Scripts.Comm;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class CCProductItemView : MonoBehaviour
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

    private Image spriteImage;

    private CCMainView mainView;

    public event moreButtonEventHandler onMoreButton;

    void OnEnable()
    {
        spriteImage = SpriteObject.GetComponent<Image>();
    }

    void Update()
    {

    }

    public void onMoreButtonClicked()
    {
        // Toggles the panel; the event fires only on opening, never on closing.
        if (operationPanel.active)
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
        if (mainView == null)
        {
            mainView = GetComponentInParent<CCMainView>();
        }
            
        if (mainView.isSelect)
        {
            // The flag lives on the shared map info, so the choice survives the tile being
            // rebuilt.
            _mapInfo.selected = !_mapInfo.selected;
            initSelectedImage();
        }
        
    }

    public void initItem(GALSARENMapInfo mapInfo)
    {
        _mapInfo = mapInfo;
        if(spriteImage == null)
        {
            // Fetched here as well, in case OnEnable has not yet set it.
            spriteImage = SpriteObject.GetComponent<Image>();
        }
        LoadByIO(spriteImage,_mapInfo.MapName);
        nameText.GetComponent<Text>().text = _mapInfo.MapName;

        if (_mapInfo.dateTime != null)
        {
            if (_mapInfo.dateTime.Contains(" "))
            {
                // Spaces become non-breaking spaces so the Text component will not wrap between
                // date and time.
                createText.GetComponent<Text>().text = _mapInfo.dateTime.Replace(" ", "\u00A0");
            }
            else
            {
                createText.GetComponent<Text>().text = _mapInfo.dateTime;
            }
        }

        initSelectedImage();

        if (mainView == null)
        {
            mainView = GetComponentInParent<CCMainView>();
        }

        // The select panel is shown only when a main view was found and it is in selection mode.
        if (mainView != null && mainView.isSelect)
        {
            selectPanel.SetActive(true);
        }
        else
        {
            selectPanel.SetActive(false);
        }
    }

    private void LoadByIO(Image spriteImage, string path)
    {
        try
        {
            // Thumbnails are read from MapsFolderPath + name + "S.png"; a missing or unreadable
            // file is logged and the old sprite stays.
            path = VirtualCCHelper.MapsFolderPath + path + "S.png";
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            fs.Seek(0, SeekOrigin.Begin);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, (int)fs.Length);
            fs.Close();
            fs.Dispose();
            fs = null;

            int LoadImageTxtWidth = Screen.width;
            int LoadImageTxtHeight = Screen.height;

            // The screen-size dimensions are only a starting size: LoadImage resizes the texture
            // to the image's own size, which the sprite rect then uses.
            Texture2D texture = new Texture2D(LoadImageTxtWidth, LoadImageTxtHeight);
            texture.LoadImage(buffer);

            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            spriteImage.sprite = sprite;
        }
        catch(System.Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Coroutine form of the same thumbnail load through WWW; the sprite is set only when the
    /// request reports no error.
    /// </summary>
    IEnumerator LoadSprite(Image spriteImage, string path)
    {
        path = VirtualCCHelper.LocalDBFolderPath + path + "S.png";
        WWW www = new WWW(path);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D tex2d = www.texture;
            Sprite sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));
            if (sprite != null)
            {
                spriteImage.sprite = sprite;
            }
        }
    }

    private void initSelectedImage()
    {
        if (_mapInfo.selected)
        {
            var userAvatar = Resources.Load("Textures/Main/gou_hover", typeof(Sprite)) as Sprite;
            selectedImage.GetComponent<Image>().sprite = userAvatar;
        }
        else
        {
            var userAvatar = Resources.Load("Textures/Main/gou", typeof(Sprite)) as Sprite;
            selectedImage.GetComponent<Image>().sprite = userAvatar;
        }
    }

    //delete-button
    public void onDeleteButton1Clicked()
    {
        operationPanel.SetActive(false);
        mainView.deleteItem(_mapInfo);
    }

    //copy-button
    public void onCopyButton1Clicked()
    {
        operationPanel.SetActive(false);
        mainView.copyItem(_mapInfo);
    }

    //moveTo-button
    public void onMoveToButton1Clicked()
    {
        operationPanel.SetActive(false);
        mainView.moveToItem(_mapInfo);
    }

    //rename-button
    public void onRenameButton1Clicked()
    {
        operationPanel.SetActive(false);
        mainView.reNameItem(_mapInfo);
    }
}
