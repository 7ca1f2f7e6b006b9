/*
 * Drives one order line. Three linked dropdowns are filled from VirtualCCHelper.CurrentProductData
 * by following ParentId links, where top entries have ParentId 0. Picking a product copies it,
 * reports it through onProductInfoKSChanged and rebuilds a grid with one CCOrderFormatItemView per
 * order format. initItem reads a saved map's frame data to preselect its product level by level,
 * loads the map's preview picture and resets the count to 1. OnEnable must already have filled
 * TopDropDownDic before initItem looks up keys in it.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CCOrderDetailItemView : MonoBehaviour
{
    public delegate void onProductInfoKSChangedEventHandler(ProductInfoKS productInfoKS);
    public delegate void onCountChangedEventHandler(int count);
    public delegate void onOtherInfoChangedEventHandler(string otherInfo);

    /// <summary>
    /// Raised on each product pick with the copy held in _productInfoKS, not the entry from the
    /// product list.
    /// </summary>
    public event onProductInfoKSChangedEventHandler onProductInfoKSChanged;
    /// <summary>
    /// Raised by the add and subtract buttons with the new count, which is always at least 1.
    /// </summary>
    public event onCountChangedEventHandler onCountChanged;
    /// <summary>
    /// Raised on every edit of the notes field, carrying the whole current text.
    /// </summary>
    public event onOtherInfoChangedEventHandler onOtherInfoChanged;

    public GameObject DropDownObjectTop;
    public GameObject DropDownObjectSecond;
    public GameObject DropDownObjectThird;
    private Dropdown dropdownTop;
    private Dropdown dropdownSecond;
    private Dropdown dropdownThird;
    /// <summary>
    /// Loaded once in Awake and cloned by RefreshOrderFormatsPanel for each order field shown.
    /// </summary>
    private UnityEngine.Object orderFormatPrefab = null;
    /// <summary>
    /// Each dictionary maps an option index to the product shown at that index. It is cleared
    /// together with its list's options, so its keys always run 0..n-1 in option order.
    /// </summary>
    private Dictionary<int, ProductInfoKS> TopDropDownDic = new Dictionary<int, ProductInfoKS>();
    private Dictionary<int, ProductInfoKS> SecondDropDownDic = new Dictionary<int, ProductInfoKS>();
    private Dictionary<int, ProductInfoKS> ThirdDropDownDic = new Dictionary<int, ProductInfoKS>();

    public GameObject subButtonGameObject;
    public GameObject addButtonGameObject;
    public GameObject CountInputFieldGameObject;

    public GameObject SpriteObject;

    private Image spriteImage;

    /// <summary>
    /// Separate instance made by a JSON round trip, so values the format rows write into its
    /// OrderFormats don't reach the entries in CurrentProductData.
    /// </summary>
    private ProductInfoKS _productInfoKS;
    private GALSARENMapInfo _mapInfo;

    public GameObject orderFormatsPanelGameObject;
    public GameObject TargetGroup;

    public GameObject otherInfoInputFieldGameObject;

    /// <summary>
    /// Set when the product has the order format labelled 樘数. That format gets no row, and
    /// SetGridHeight leaves it out of the row count.
    /// </summary>
    private bool hasTangShu;

    // Use this for initialization
    void Awake()
    {
        // Awake only wires listeners, and does so once. OnEnable can run many times afterwards and
        // only refills data.
        orderFormatPrefab = Resources.Load("Prefab/UI/OrderFormatItem", typeof(GameObject));
        dropdownTop = DropDownObjectTop.GetComponent<Dropdown>();
        dropdownSecond = DropDownObjectSecond.GetComponent<Dropdown>();
        dropdownThird = DropDownObjectThird.GetComponent<Dropdown>();
        dropdownTop.onValueChanged.AddListener(DoDropDownTop);
        dropdownSecond.onValueChanged.AddListener(DoDropDownSecond);
        dropdownThird.onValueChanged.AddListener(DoDropDownThird);

        subButtonGameObject.GetComponent<Button>().onClick.AddListener(onSubButtonClicked);
        addButtonGameObject.GetComponent<Button>().onClick.AddListener(onAddButtonClicked);

        otherInfoInputFieldGameObject.GetComponent<InputField>().onValueChanged.AddListener(otherInfoInputFieldChanged);
    }

    private void otherInfoInputFieldChanged(string value)
    {
        if (onOtherInfoChanged != null)
        {
            onOtherInfoChanged(value);
        }
    }

    /// <summary>
    /// The event fires before the panel changes. RefreshOrderFormatsPanel yields once before doing
    /// any work, so the rebuild happens on the next frame.
    /// </summary>
    private void setProductInfoKS(ProductInfoKS productInfoKS)
    {
        string jsonValue = JsonUtility.ToJson(productInfoKS);
        _productInfoKS = JsonUtility.FromJson<ProductInfoKS>(jsonValue);
        StartCoroutine(RefreshOrderFormatsPanel());
        if (onProductInfoKSChanged != null)
        {
            onProductInfoKSChanged(_productInfoKS);
        }
    }

    /// <summary>
    /// Only an entry with a positive Id counts as a product pick. The caption is written from the
    /// option at arg0 because code fills and selects lists without moving the dropdown's value.
    /// </summary>
    private void DoDropDownThird(int arg0)
    {
        if (ThirdDropDownDic.ContainsKey(arg0))
        {
            ProductInfoKS productInfoKS = ThirdDropDownDic[arg0];
            if (productInfoKS.Id > 0)
            {
                setProductInfoKS(productInfoKS);
            }
            if (dropdownThird.options.Count > 0)
            {
                dropdownThird.captionText.text = dropdownThird.options[arg0].text;
            }
        }
    }

    /// <summary>
    /// A second-level entry with a positive Id is picked directly as the product, and the third
    /// list is left empty but visible. Otherwise its children fill the third list and the first
    /// child is selected.
    /// </summary>
    private void DoDropDownSecond(int arg0)
    {
        if (SecondDropDownDic.ContainsKey(arg0))
        {
            DropDownObjectThird.SetActive(true);
            ThirdDropDownDic.Clear();
            dropdownThird.options.Clear();
            ProductInfoKS productInfoKS = SecondDropDownDic[arg0];
            if (productInfoKS.Id > 0)
            {
                setProductInfoKS(productInfoKS);
            } else
            {
                // Keys restart at 0 so they match option indices in the third list.
                int key = 0;
                if (VirtualCCHelper.CurrentProductData != null)
                {
                    foreach (var item in VirtualCCHelper.CurrentProductData.ProductInfoList)
                    {
                        if (item.ParentId == productInfoKS.Id)
                        {
                            Dropdown.OptionData optionData = new Dropdown.OptionData();
                            optionData.text = item.Name;
                            dropdownThird.options.Add(optionData);
                            ThirdDropDownDic.Add(key++, item);
                        }
                    }
                }
                // Selecting the first child here means a category with children ends with that
                // child picked, provided its Id is positive.
                if (dropdownThird.options.Count > 0)
                {
                    dropdownThird.captionText.text = dropdownThird.options[0].text;
                    DoDropDownThird(0);
                }
                dropdownThird.RefreshShownValue();
                if (dropdownSecond.options.Count > 0)
                {
                    dropdownSecond.captionText.text = dropdownSecond.options[arg0].text;
                }
            }
        }
    }

    /// <summary>
    /// Clears both lower levels and hides the third list; DoDropDownSecond shows it again. The
    /// second list is filled with children of the chosen top entry, then its first entry is
    /// selected, which cascades to the third list and a product pick.
    /// </summary>
    private void DoDropDownTop(int arg0)
    {
        if (TopDropDownDic.ContainsKey(arg0))
        {
            DropDownObjectSecond.SetActive(true);
            DropDownObjectThird.SetActive(false);
            SecondDropDownDic.Clear();
            ThirdDropDownDic.Clear();
            dropdownSecond.options.Clear();
            dropdownThird.options.Clear();
            var productInfoKS = TopDropDownDic[arg0];
            int Id = productInfoKS.Id;
            int key = 0;
            if (VirtualCCHelper.CurrentProductData != null)
            {
                foreach (var item in VirtualCCHelper.CurrentProductData.ProductInfoList)
                {
                    if (item.ParentId == Id)
                    {
                        Dropdown.OptionData optionData = new Dropdown.OptionData();
                        optionData.text = item.Name;
                        dropdownSecond.options.Add(optionData);
                        SecondDropDownDic.Add(key++, item);
                    }
                }
                // Runs only when product data exists. The refresh at the end of this method also
                // covers the case with no data.
                dropdownSecond.RefreshShownValue();
            }
            if (dropdownSecond.options.Count > 0)
            {
                dropdownSecond.captionText.text = dropdownSecond.options[0].text;
                DoDropDownSecond(0);
            }
            dropdownSecond.RefreshShownValue();
            // The top caption is set last because it is not touched by the cascade above.
            if (dropdownTop.options.Count > 0)
            {
                dropdownTop.captionText.text = dropdownTop.options[arg0].text;
            }
        }
    }

    /// <summary>
    /// Runs on each enable. Only the top list is refilled, from entries with ParentId 0; the lower
    /// lists' options are emptied. No entry is selected, so no product event fires. Example: A(Id
    /// 1, ParentId 0), B(Id 2, ParentId 1) and C(Id 3, ParentId 0) give top options A and C with
    /// keys 0 and 1. Without product data the top list is made non-interactive.
    /// </summary>
    private void OnEnable()
    {
        dropdownTop.options.Clear();
        dropdownSecond.options.Clear();
        dropdownThird.options.Clear();
        TopDropDownDic.Clear();
        int key = 0;
        if (VirtualCCHelper.CurrentProductData != null)
        {
            this.dropdownTop.interactable = true;
            foreach (var item in VirtualCCHelper.CurrentProductData.ProductInfoList)
            {
                if (item.ParentId == 0)
                {
                    Dropdown.OptionData optionData = new Dropdown.OptionData();
                    optionData.text = item.Name;
                    dropdownTop.options.Add(optionData);
                    TopDropDownDic.Add(key++, item);
                }
            }
            if (dropdownTop.options.Count > 0)
            {
                dropdownTop.captionText.text = dropdownTop.options[0].text;
            }
        } else
        {
            this.dropdownTop.interactable = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The text field is the only store of the count, so each click parses it, changes it and
    /// writes it back. Any count reached by adding is at least 2, so subtract is re-enabled.
    /// </summary>
    public void onAddButtonClicked()
    {
        InputField countField = CountInputFieldGameObject.GetComponent<InputField>();
        int count;
        if (!int.TryParse(countField.text, out count))
        {
            count = 1;
        }
        count++;
        countField.text = count.ToString();
        subButtonGameObject.GetComponent<Button>().interactable = true;
        if (onCountChanged != null)
        {
            onCountChanged(count);
        }
    }

    /// <summary>
    /// Keeps the count at 1 or more. From 3 it becomes 2, reports 2 and subtract stays enabled.
    /// From 2 it becomes 1, reports 1 and subtract is disabled. From 1 the field keeps 1 and no
    /// event fires.
    /// </summary>
    public void onSubButtonClicked()
    {
        InputField countField = CountInputFieldGameObject.GetComponent<InputField>();
        int count;
        if (!int.TryParse(countField.text, out count))
        {
            count = 1;
        }
        count--;
        if (count >= 1)
        {
            countField.text = count.ToString();
            if (onCountChanged != null)
            {
                onCountChanged(count);
            }
        }
        if (count == 1)
        {
            subButtonGameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            subButtonGameObject.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Prepares the line for a saved map. It takes the ProductID from the map's first frame, then
    /// selects the product's grandparent in the top list, its parent in the second and the product
    /// in the third. The order matters: each Do call fills the dictionary the next lookup searches.
    /// </summary>
    public void initItem(GALSARENMapInfo mapInfo)
    {
        _mapInfo = mapInfo;
        if (spriteImage == null)
        {
            spriteImage = SpriteObject.GetComponent<Image>();
        }

        // The CCData file is MapName plus that suffix, in the category's subfolder. When it is
        // missing, LoadFile returns its "error" marker and preselection is skipped.
        string filePath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() + "//" + _mapInfo.MapName + "CCData";
        string jsonData = LoadFile(filePath);
        if (jsonData != "error")
        {
            JsonMobileCCData jsonMobileCCData = JsonUtility.FromJson<JsonMobileCCData>(jsonData);
            if (jsonMobileCCData != null)
            {
                // The frame's jsonData is decoded as the frame class named by typeName; each class
                // exposes its own ProductID.
                JsonFrameStruct first = jsonMobileCCData.FrameList.FirstOrDefault();
                // Stays -1 for an unrecognised typeName, which skips preselection.
                int productID = -1;
                if (first.typeName == "Normal")
                {
                    Assets.Scripts.Comm.Frame frame = JsonUtility.FromJson<Frame>(first.jsonData);
                    productID = frame.ProductID;
                }
                else if (first.typeName == "BevelEdgeWindow")
                {
                    Assets.Scripts.Comm.FrameBEW frameBEW = JsonUtility.FromJson<FrameBEW>(first.jsonData);
                    productID = frameBEW.ProductID;
                }
                else if (first.typeName == "TriangleRoof")
                {
                    Assets.Scripts.Comm.FrameTR frameTR = JsonUtility.FromJson<FrameTR>(first.jsonData);
                    productID = frameTR.ProductID;
                }
                else if (first.typeName == "SeparationArc")
                {
                    Assets.Scripts.Comm.FrameSA frameSA = JsonUtility.FromJson<FrameSA>(first.jsonData);
                    productID = frameSA.ProductID;
                }
                else if (first.typeName == "ConjoinedArc")
                {
                    Assets.Scripts.Comm.FrameCA frameCA = JsonUtility.FromJson<FrameCA>(first.jsonData);
                    productID = frameCA.ProductID;
                }
                else if (first.typeName == "ConjoinedArcSecond")
                {
                    Assets.Scripts.Comm.FrameCAS frameCAS = JsonUtility.FromJson<FrameCAS>(first.jsonData);
                    productID = frameCAS.ProductID;
                }
                else if (first.typeName == "UnfilledCorner")
                {
                    Assets.Scripts.Comm.FrameUC frameUC = JsonUtility.FromJson<FrameUC>(first.jsonData);
                    productID = frameUC.ProductID;
                }
                if (productID >= 0 && VirtualCCHelper.CurrentProductData != null)
                {
                    // Finds the product, then its parent's ParentId, giving the three ids that
                    // match the three dropdown levels.
                    ProductInfoKS productInfoKS = VirtualCCHelper.CurrentProductData.ProductInfoList.Find(delegate (ProductInfoKS x) { return x.Id == productID; });
                    if (productInfoKS != null)
                    {
                        int productID_Parent = productInfoKS.ParentId;
                        int productID_Parent_Parent = VirtualCCHelper.CurrentProductData.ProductInfoList.Find(delegate (ProductInfoKS x) { return x.Id == productID_Parent; }).ParentId;
                        if (productID_Parent_Parent == 0)
                        {
                            int Key_Top = this.TopDropDownDic.First(x => x.Value.Id == productID_Parent).Key;
                            DoDropDownTop(Key_Top);
                            int Key_Second = this.SecondDropDownDic.First(x => x.Value.Id == productID).Key;
                            DoDropDownSecond(Key_Second);
                        }
                        else
                        {
                            int Key_Top = this.TopDropDownDic.First(x => x.Value.Id == productID_Parent_Parent).Key;
                            DoDropDownTop(Key_Top);
                            int Key_Second = this.SecondDropDownDic.First(x => x.Value.Id == productID_Parent).Key;
                            DoDropDownSecond(Key_Second);
                            int Key_Third = this.ThirdDropDownDic.First(x => x.Value.Id == productID).Key;
                            DoDropDownThird(Key_Third);
                        }
                    }
                }
            }
        }
        // Runs whether or not a product was preselected. The picture is the map name with the
        // S.png suffix. The count is reset without raising onCountChanged.
        StartCoroutine(LoadSprite(spriteImage, string.Format("{0}/{1}", VirtualCCHelper.currentProjectCategory.getSubDirName(), _mapInfo.MapName)));
        CountInputFieldGameObject.GetComponent<InputField>().text = "1";
        // Matches the lower bound kept by onSubButtonClicked: at 1, subtract stays off until add
        // is pressed.
        subButtonGameObject.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Waits a frame, then reads the S.png preview from disk in one read. The texture starts at
    /// screen size, and LoadImage resizes it to the picture. Any exception is only logged.
    /// </summary>
    private IEnumerator LoadByIO(Image spriteImage, string path)
    {
        yield return null;
        try
        {
            path = VirtualCCHelper.LocalDBFolderPath + path + "S.png";

            System.IO.FileStream files = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            files.Seek(0, System.IO.SeekOrigin.Begin);
            byte[] bytes = new byte[files.Length];
            files.Read(bytes, 0, (int)files.Length);

            files.Close();
            files.Dispose();
            files = null;

            int width = Screen.width;
            int height = Screen.height;
            Texture2D pic = new Texture2D(width, height);
            // LoadImage loads png, jpg formats
            pic.LoadImage(bytes);

            Sprite sp = Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), new Vector2(0.5f, 0.5f));
            spriteImage.sprite = sp;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Loads the preview through a file URL under LocalDBFolderPath. On a load error the image
    /// keeps whatever sprite it had.
    /// </summary>
    IEnumerator LoadSprite(Image spriteImage, string path)
    {
        path = "file://" + VirtualCCHelper.LocalDBFolderPath + path + "S.png";

        WWW www = new WWW(path);
        yield return www;
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            Texture2D pic = www.texture;
            Sprite sp = Sprite.Create(pic, new Rect(0, 0, pic.width, pic.height), new Vector2(0.5f, 0.5f));
            if (sp != null)
            {
                spriteImage.sprite = sp;
            }
        }
    }

    /// <summary>
    /// Waits a frame, removes the old rows and builds one row per order format of _productInfoKS.
    /// The rows labelled 总高 and 总宽 are filled from the map's WHData file and locked. The grid is
    /// then sized for three columns.
    /// </summary>
    internal IEnumerator RefreshOrderFormatsPanel()
    {
        yield return null;
        int childIndex;
        if (VirtualCCHelper.LocalDBFolderPath == null)
        {
            yield break;
        }
        // Children are destroyed from the last index down so the remaining indices stay valid
        // while looping.
        childIndex = TargetGroup.transform.childCount;
        while (true)
        {
            int nextIndex = childIndex - 1;
            childIndex = nextIndex;
            if (nextIndex < 0)
            {
                break;
            }
            UnityEngine.Object.Destroy(TargetGroup.transform.GetChild(childIndex).gameObject);
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();

        if (VirtualCCHelper.currentProjectCategory == null)
        {
            yield break;
        }
        int id = 0;

        // Used when WHData is missing, so the locked size rows then show a new
        // DrawPictureParameter's default sizes.
        DrawPictureParameter drawPictureParameter = new DrawPictureParameter();

        string fullPath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() + "//" + _mapInfo.MapName + "WHData";
        string whDataJson = LoadFile(fullPath);
        if (whDataJson != "error")
        {
            drawPictureParameter = Newtonsoft.Json.JsonConvert.DeserializeObject<DrawPictureParameter>(whDataJson);
        }

        hasTangShu = false;
        foreach (var item in _productInfoKS.OrderFormats)
        {
            // That label is only recorded in hasTangShu and gets no row; id is not advanced, so
            // row names stay consecutive.
            if (item.label.CompareTo("樘数") == 0)
            {
                hasTangShu = true;
                continue;
            }
            GameObject temp = Instantiate(orderFormatPrefab) as GameObject;
            temp.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            temp.name = "Item-" + id.ToString();
            // The grid layout on TargetGroup places each row. Scale is reset after SetParent so
            // the row keeps unit scale under the grid.
            temp.transform.SetParent(TargetGroup.transform);
            temp.transform.localScale = Vector3.one;

            CCOrderFormatItemView formatItem = temp.GetComponent<CCOrderFormatItemView>();
            // The row keeps a reference to this order_format inside _productInfoKS and writes the
            // user's input into its value.
            formatItem.initItem(item);
            if (item.label.CompareTo("总高") == 0)
            {
                InputField inputField = formatItem.gameObject.GetComponentInChildren<InputField>();
                if (inputField != null)
                {
                    // The map's stored size is copied in as text and the field is made read-only,
                    // so the order uses the drawn dimensions.
                    inputField.text = drawPictureParameter.totalHeightMM.ToString();
                }
                inputField.interactable = false;
            }
            else if (item.label.CompareTo("总宽") == 0)
            {
                InputField inputField = formatItem.gameObject.GetComponentInChildren<InputField>();
                if (inputField != null)
                {
                    inputField.text = drawPictureParameter.totalWidthMM.ToString();
                }
                inputField.interactable = false;
            }
            id++;
        }
        // 3 is the column count used to work out how many rows are needed.
        SetGridHeight(3);
    }

    /// <summary>
    /// Returns the whole file text, or the literal "error" when the file doesn't exist; callers
    /// test for that marker.
    /// </summary>
    private string LoadFile(string fullPath)
    {
        System.IO.FileInfo theSourceFile = new System.IO.FileInfo(fullPath);
        if (theSourceFile.Exists == false)
        {
            return "error";
        }
        System.IO.StreamReader reader = null;
        reader = System.IO.File.OpenText(fullPath);
        string data = reader.ReadToEnd();
        reader.Close();
        reader.Dispose();
        return data;
    }

    /// <summary>
    /// Sizes the panel to the rows needed. (itemCount + columnCount - 1) / columnCount is
    /// truncated, which gives the ceiling of itemCount / columnCount. Example: 7 formats including
    /// the 樘数 one give 6 items, so (6+2)/3 = 2.67 truncates to 2 rows. With a cell height of 80
    /// the panel is 2*80+32 = 192, and the whole item is 192+200 = 392.
    /// </summary>
    public void SetGridHeight(int columnCount)
    {
        UnityEngine.UI.GridLayoutGroup gridLayoutGroup = TargetGroup.GetComponent<UnityEngine.UI.GridLayoutGroup>();
        float itemCount = _productInfoKS.OrderFormats.Count;
        if (hasTangShu)
        {
            itemCount -= 1;
        }
        int rowCount = (int)((itemCount + columnCount - 1) / columnCount);
        float targetHeight = rowCount * gridLayoutGroup.cellSize.y;
        targetHeight += 32;
        this.orderFormatsPanelGameObject.GetComponent<RectTransform>().SetInsetAndSizeFromParentEdge(RectTransform.Edge.Bottom, 0, targetHeight);//设置高度
        // The item's own height follows the panel so the list containing it can lay lines out at
        // their real sizes.
        this.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, targetHeight + 200);
    }
}
