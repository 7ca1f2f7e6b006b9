/*
 * A frame-picker dialog that turns a chosen frame shape and typed dimensions into an
 * AnyFrameParameter. Awake loads the frame config and item prefabs, wires every button, caches
 * each group tab's text and underline, and lists the first group. A group tab fills the panel with
 * that group's frames, sorted by id. Picking one, or using a shortcut button, sets targetFrame,
 * shows its icon and builds one input row per property carrying a Description attribute on the
 * matching parameter type. OK creates that type by reflection and copies each row's millimetre
 * value, converted to metres, into the property whose Description equals the row's name. It then
 * raises OnAnyFrameDetermined and hides the dialog the same way Cancel does.
 */
using Assets.Scripts.Comm;
using Assets.Scripts;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class UISHAnyFrameMgr : MonoBehaviour
{
    private GameObject backGround;

    public event Action<AnyFrameParameter> OnAnyFrameDetermined;
    /// <summary>
    /// Highlights the active group tab; ResetFrameType paints all tabs black before a new one is
    /// highlighted.
    /// </summary>
    private Color loadColor = Color.red;
    public Button button_Ok;
    public Button button_Cancel;

    private FramesConfig framesConfig;
    private UnityEngine.Object frameItemPrefab;
    private UnityEngine.Object frameParaItemPrefab;
    /// <summary>
    /// Items of the active group. Each item's gameObject points at its instantiated list entry,
    /// which is how DoLoadFrame maps a click back to an item.
    /// </summary>
    private List<FrameItem> currentFrameList;

    #region UI ELEMENT

    /// <summary>
    /// Null until a frame is picked; OK does nothing while it is null.
    /// </summary>
    private FrameItem targetFrame;

    public GameObject FrameParaContainers;

    public Button EnterAllFrameBtn, FrameRectBtn, FrameTrapOnRightUpBtn, FramePentagonCCBtn, FrameRectTopArcBtn;
    public RawImage FrameIcon;

    public GameObject AllFramePanel;
    public GameObject FrameContainers;
    public Button EnterMainBtn;

    public Button LoadThreeBtn, LoadFourBtn, LoadFiveBtn, LoadSixBtn, LoadArcBtn, LoadOtherBtn;
    private Text LoadThreeText, LoadFourText, LoadFiveText, LoadSixText, LoadArcText, LoadOtherText;
    private Image LoadThreeLine, LoadFourLine, LoadFiveLine, LoadSixLine, LoadArcLine, LoadOtherLine;

    #endregion UI ELEMENT

    #region ANYRAMEITEM

    private FrameGroupEnum currentFrameGroupEnum = FrameGroupEnum.FrameThree;

    #endregion ANYRAMEITEM

    public void Awake()
    {
        framesConfig = FramesConfig.GetInstance();
        frameItemPrefab = Resources.Load("Prefab/AnyFrame/UI/UIFrameItem", typeof(GameObject));
        frameParaItemPrefab = Resources.Load("Prefab/AnyFrame/UI/UIParaItem", typeof(GameObject));

        button_Ok.onClick.AddListener(OnButtonOk);
        button_Cancel.onClick.AddListener(OnButtonCancel);

        EnterAllFrameBtn.onClick.AddListener(DoLoadAllFramePanel);
        FrameRectBtn.onClick.AddListener(() => DoFastLoadFrame(FrameRectBtn));
        FrameTrapOnRightUpBtn.onClick.AddListener(() => DoFastLoadFrame(FrameTrapOnRightUpBtn));
        FramePentagonCCBtn.onClick.AddListener(() => DoFastLoadFrame(FramePentagonCCBtn));
        FrameRectTopArcBtn.onClick.AddListener(() => DoFastLoadFrame(FrameRectTopArcBtn));
        EnterMainBtn.onClick.AddListener(DoUnLoadAllFramePanel);

        LoadThreeBtn.onClick.AddListener(() => DoLoadFrameGroup(LoadThreeBtn));
        LoadFourBtn.onClick.AddListener(() => DoLoadFrameGroup(LoadFourBtn));
        LoadFiveBtn.onClick.AddListener(() => DoLoadFrameGroup(LoadFiveBtn));
        LoadSixBtn.onClick.AddListener(() => DoLoadFrameGroup(LoadSixBtn));
        LoadArcBtn.onClick.AddListener(() => DoLoadFrameGroup(LoadArcBtn));
        LoadOtherBtn.onClick.AddListener(() => DoLoadFrameGroup(LoadOtherBtn));

        // Takes the first Text under each tab; ResetFrameType and DoLoadFrameGroup recolour these.
        LoadThreeText = LoadThreeBtn.transform.GetComponentInChildren<Text>();
        LoadFourText = LoadFourBtn.transform.GetComponentInChildren<Text>();
        LoadFiveText = LoadFiveBtn.transform.GetComponentInChildren<Text>();
        LoadSixText = LoadSixBtn.transform.GetComponentInChildren<Text>();
        LoadArcText = LoadArcBtn.transform.GetComponentInChildren<Text>();
        LoadOtherText = LoadOtherBtn.transform.GetComponentInChildren<Text>();

        // Every group tab must have a "Text/Line" child holding an Image, or this lookup throws.
        LoadThreeLine = LoadThreeBtn.transform.Find("Text/Line").GetComponent<Image>();
        LoadFourLine = LoadFourBtn.transform.Find("Text/Line").GetComponent<Image>();
        LoadFiveLine = LoadFiveBtn.transform.Find("Text/Line").GetComponent<Image>();
        LoadSixLine = LoadSixBtn.transform.Find("Text/Line").GetComponent<Image>();
        LoadArcLine = LoadArcBtn.transform.Find("Text/Line").GetComponent<Image>();
        LoadOtherLine = LoadOtherBtn.transform.Find("Text/Line").GetComponent<Image>();

        // This must follow the caching above, because ResetData and the highlight switch use the
        // cached Text and Image references.
        DoLoadFrameGroup(LoadThreeBtn);

        AllFramePanel.SetActive(false);
    }

    /// <summary>
    /// Chooses the group by the button's GameObject name, not by which field was passed. For
    /// example, a button named "FrameFive" selects FrameFive. An unknown name keeps the previous
    /// group but still rebuilds its list.
    /// </summary>
    private void DoLoadFrameGroup(Button loadThreeBtn)
    {
        // Clears highlights, destroys the previous group's items and removes parameter rows before
        // the new group is built.
        ResetData();
        switch (loadThreeBtn.name)
        {
            case "FrameThree":
                currentFrameGroupEnum = FrameGroupEnum.FrameThree;

                LoadThreeText.color = loadColor;
                LoadThreeLine.color = loadColor;
                break;

            case "FrameFour":
                currentFrameGroupEnum = FrameGroupEnum.FrameFour;

                LoadFourText.color = loadColor;
                LoadFourLine.color = loadColor;
                break;

            case "FrameFive":
                currentFrameGroupEnum = FrameGroupEnum.FrameFive;

                LoadFiveText.color = loadColor;
                LoadFiveLine.color = loadColor;
                break;

            case "FrameSix":
                currentFrameGroupEnum = FrameGroupEnum.FrameSix;

                LoadSixText.color = loadColor;
                LoadSixLine.color = loadColor;
                break;

            case "FrameArc":
                currentFrameGroupEnum = FrameGroupEnum.FrameArc;

                LoadArcText.color = loadColor;
                LoadArcLine.color = loadColor;
                break;

            case "FrameOther":
                currentFrameGroupEnum = FrameGroupEnum.FrameOther;

                LoadOtherText.color = loadColor;
                LoadOtherLine.color = loadColor;
                break;

            default:
                break;
        }
        // Only frames whose groupEnum matches are listed, ordered by id.
        currentFrameList =
            framesConfig.FramesList.Where(item => item.groupEnum == currentFrameGroupEnum)
                .OrderBy(item => item.id)
                .ToList();
        currentFrameList.ForEach(item =>
        {
            var frameItem = Instantiate(frameItemPrefab) as
            GameObject;
            // The list holds the config's own FrameItem objects, so this link is stored on the
            // shared config entry and replaced on each rebuild.
            item.gameObject = frameItem;
            frameItem.transform.SetParent(FrameContainers.transform);
            frameItem.GetComponentInChildren<Text>().text = item.description;
            // Each icon loads in its own coroutine started on this component.
            StartCoroutine(LoadFrameIcon(item, frameItem.GetComponentInChildren<RawImage>()));
            var button = frameItem.GetComponent<Button>();
            // The closure captures this item's GameObject, so the click resolves to this exact
            // item.
            button.onClick.AddListener(() => DoLoadFrame(frameItem));
        });
    }

    private void DoLoadFrame(GameObject targetObject)
    {
        // Rows from the previous frame are removed first so OK reads only this frame's inputs.
        CleanFrameParas();
        targetFrame = currentFrameList.Find(item => item.gameObject == targetObject);

        StartCoroutine(LoadFrameIcon(targetFrame, FrameIcon));
        LoadFramePara(targetFrame);
        DoUnLoadAllFramePanel();
    }

    /// <summary>
    /// Maps the four shortcut button names to frame type names. ResetData has already run, so an
    /// unknown name, or a name missing from FramesList, leaves an empty dialog. After a shortcut,
    /// the group list stays empty until a group tab is chosen again.
    /// </summary>
    private void DoFastLoadFrame(Button _button)
    {
        ResetData();
        string targetFrameName = string.Empty;
        switch (_button.name)
        {
            case "Rect":
                targetFrameName = "AnyFrameParameter_Rectangle";
                break;

            case "TrapOnTopRight":
                targetFrameName = "AnyFrameParameter_RightTrapeziumOnTopRight";
                break;

            case "PentagonCC":
                targetFrameName = "AnyFrameParameter_PentagonCC";
                break;

            case "RectTopArc":
                targetFrameName = "AnyFrameParameter_RectangleTopArc";
                break;

            default:
                break;
        }
        if (targetFrameName == string.Empty)
        {
            return;
        }

        var itemIndex = framesConfig.FramesList.FindIndex(item => item.frameName == targetFrameName);
        if (itemIndex >= 0)
        {
            targetFrame = framesConfig.FramesList[itemIndex];

            StartCoroutine(LoadFrameIcon(targetFrame, FrameIcon));
            LoadFramePara(targetFrame);
        }
    }

    private void LoadFramePara(FrameItem item)
    {
        // frameName must name a class in Assets.Scripts.Comm in the executing assembly;
        // Type.GetType returns null otherwise, and GetProperties then throws.
        var paraList =
            Type.GetType("Assets.Scripts.Comm." + item.frameName + "," + Assembly.GetExecutingAssembly()).GetProperties
                ().ToList();

        // Rows are created in the reverse of the order GetProperties returns.
        paraList.Reverse();
        paraList.ForEach(para =>
        {
            DescriptionAttribute[] attrs =
                (DescriptionAttribute[])
                 para.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Only properties with a Description become rows. The row's name is set to that text,
            // and OnButtonOk uses it to find the property to fill.
            if (attrs != null && attrs.Length > 0)
            {
                var objParaItem = Instantiate(frameParaItemPrefab, FrameParaContainers.transform) as GameObject;

                objParaItem.name = attrs[0].Description;
                // The label tells the user to enter millimetres; OnButtonOk divides by 1000.
                objParaItem.GetComponentInChildren<Text>().text = attrs[0].Description + "(mm):";
            }
        });
    }

    private void DoUnLoadAllFramePanel()
    {
        AllFramePanel.SetActive(false);
    }

    private void DoLoadAllFramePanel()
    {
        AllFramePanel.SetActive(true);
    }

    private void ResetData()
    {
        ResetFrameType();

        CleanFrames();

        CleanFrameParas();
    }

    private void OnButtonCancel()
    {
        var _canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (_canvasGroup != null)
        {
            _canvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }
        else
        {
            this.backGround.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    private void OnButtonOk()
    {
        if (targetFrame == null)
        {
            return;
        }

        // Resolves the same type name as LoadFramePara, so the rows built there line up with this
        // instance's properties.
        var _frameType =
            Type.GetType("Assets.Scripts.Comm." + targetFrame.frameName + "," +
                         Assembly.GetExecutingAssembly());

        var _frame =
            (AnyFrameParameter)Activator.CreateInstance(_frameType);
        _frame.FrameTypeName = "AnyFrame";

        // frameTypeName must exactly match an AnyFrameType member name, or Enum.Parse throws.
        _frame.FrameType = (AnyFrameType)Enum.Parse(typeof(AnyFrameType), targetFrame.frameTypeName);

        // Walks the rows built by LoadFramePara; children without an InputField are skipped.
        for (int i = 0; i < FrameParaContainers.transform.childCount; i++)
        {
            var _targetGameObject = FrameParaContainers.transform.GetChild(i).gameObject;
            var _inputField = _targetGameObject.GetComponentInChildren<InputField>();

            if (_inputField != null)
            {
                // double.Parse throws on empty or non-numeric text, so every row needs a number
                // before OK. For example, "1200" becomes 1.2.
                var _targetValue = double.Parse(_inputField.text) * 0.001f;

                var propertyInfoList = _frame.GetType().GetProperties().ToList();
                propertyInfoList.ForEach(para =>
                {
                    DescriptionAttribute[] attrs =
                        (DescriptionAttribute[])
                         para.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    // Every property whose Description equals the row's name receives the value.
                    if (attrs != null && attrs.Length > 0 && attrs[0].Description == _targetGameObject.name)
                    {
                        para.SetValue(_frame, double.Parse(_inputField.text) * 0.001f, null);
                    }
                });
            }
        }

        // Listeners receive the finished frame before the dialog starts to hide.
        OnAnyFrameDetermined(_frame);

        var _canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (_canvasGroup != null)
        {
            _canvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                backGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }
        else
        {
            this.backGround.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The background is fetched on every enable, so it is set before OK or Cancel hides it.
    /// </summary>
    private void OnEnable(){
        backGround = VirtualSunHouseHelper.BackgroundPanel;
        backGround.SetActive(true);
    }

    #region BUILD_IN

    private void ResetFrameType()
    {
        // Puts every tab back to black so only the tab chosen next stands out.
        Color _preColor = Color.black;

        LoadThreeText.color = _preColor;
        LoadThreeLine.color = _preColor;

        LoadFourText.color = _preColor;
        LoadFourLine.color = _preColor;

        LoadFiveText.color = _preColor;
        LoadFiveLine.color = _preColor;

        LoadSixText.color = _preColor;
        LoadSixLine.color = _preColor;

        LoadArcText.color = _preColor;
        LoadArcLine.color = _preColor;

        LoadOtherText.color = _preColor;
        LoadOtherLine.color = _preColor;
    }

    private void CleanFrames()
    {
        // Before the first group loads there is nothing to clean.
        if (currentFrameList == null)
        {
            return;
        }
        // Each listed item's GameObject is destroyed and the list emptied, leaving the links on
        // config items pointing at destroyed objects until the next rebuild.
        for (int i = currentFrameList.Count - 1; i >= 0; i--)
        {
            if (currentFrameList[i].gameObject != null)
            {
                Destroy(currentFrameList[i].gameObject);
            }
        }
        currentFrameList.Clear();
    }



    private void CleanFrameParas()
    {
        // Unity's Destroy takes effect at the end of the frame, so indexing by childCount here
        // still sees every row.
        for (int i = FrameParaContainers.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(FrameParaContainers.transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Clears the texture first so a missing icon leaves it blank instead of showing the previous
    /// frame's icon. The path is Textures/AnyFrame/Types/&lt;group as int&gt;/&lt;iconName&gt;. The
    /// load is synchronous; the single yield only ends the coroutine.
    /// </summary>
    private IEnumerator LoadFrameIcon(FrameItem _item, RawImage _rawImage)
    {
        _rawImage.texture = null;
        var targetTexture2D =
             (Texture2D)Resources.Load("Textures/AnyFrame/Types/" + (int)_item.groupEnum + "/" +
                                       _item.iconName);
        if (targetTexture2D != null)
        {
            _rawImage.texture = targetTexture2D;
        }
        yield return null;
    }

    #endregion BUILD_IN
}
