/*
 * Builds one order price entry. initItem stores the map, design and product data, loads the map's
 * preview image from the local database folder and shows the price formula before evaluation. A
 * coroutine then clears the target group's children and writes the computed price. getPrice finds
 * that price by evaluating one NCalc expression per end-user money entry and adding the results.
 */
using System;

using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;



public class OrderPriceDetailItem : MonoBehaviour
{

    private UnityEngine.Object orderPricePrefab;

    public GameObject SpriteObject;

    private Image spriteImage;

    private GALSARENMapInfo _mapInfo;

    private CustomerDesignData _design;

    private string _formula;

    private ProductInfoKS _productInfoKS;

    public GameObject orderFormatsPanelGameObject;

    public GameObject TargetGroup;

    public GameObject formulaTextGameObject;

    public GameObject priceInfoTextGameObject;

    private bool hasTangShu;

    void Awake()

    {

        orderPricePrefab = Resources.Load("Prefab/UI/OrderPriceItem", typeof(GameObject));

    }



    void OnEnable()

    {

    }



    void Update()

    {

    }



    public void initItem(GALSARENMapInfo mapInfo, CustomerDesignData design, string formula, ProductInfoKS productInfoKS)

    {

        _mapInfo = mapInfo;

        _design = design;

        _formula = formula;

        _productInfoKS = productInfoKS;



        if (spriteImage == null)

        {

            spriteImage = SpriteObject.GetComponent<Image>();

        }



        // The image path is the current category's sub-folder plus the map name; LoadSprite adds
        // the folder prefix and the S.png suffix.
        StartCoroutine(LoadSprite(spriteImage, string.Format("{0}/{1}", Assets.Scripts.Comm.VirtualCCHelper.currentProjectCategory.getSubDirName(), _mapInfo.MapName)));

        StartCoroutine(RefreshOrderFormatsPanel());



        string formulaText = string.Empty;

        // Each entry becomes (price)*(quantity)*(discount)*(0.1), and entries are joined with +.
        // An empty discount counts as 10, which makes the factor 1. Tokens are left as typed here,
        // unlike in getPrice.
        foreach (script_money_enduser money in _productInfoKS.ScriptMoneyEndusers)

        {

            formulaText += (formulaText == string.Empty ? string.Empty : "+") + String.Format("({0})*({1})*({2})*(0.1)", money.price, money.quantity, money.discount == string.Empty ? "10" : money.discount);

        }

        formulaTextGameObject.GetComponent<Text>().text = formulaText;

    }



    /// <summary>
    /// Reads the whole file into memory and decodes it. LoadImage resizes the texture to the image,
    /// so the screen-sized starting size is replaced. Errors are only logged.
    /// </summary>
    private IEnumerator LoadByIO(Image spriteImage, string path)

    {

        yield return null;

        // 利用IO加载，不通过www加载

        try {

            path = Assets.Scripts.Comm.VirtualCCHelper.LocalDBFolderPath + path + "S.png";

            //创建文件流

            System.IO.FileStream fileStream = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            fileStream.Seek(0, System.IO.SeekOrigin.Begin);

            //创建文件长度缓冲区

            byte[] bytes = new byte[fileStream.Length];

            //读取文件

            fileStream.Read(bytes, 0, (int)fileStream.Length);

            //释放文件读取流

            fileStream.Close();

            fileStream.Dispose();

            fileStream = null;

            int width = Screen.width;

            int height = Screen.height;

            Texture2D texture = new Texture2D(width, height);

            texture.LoadImage(bytes);

            Sprite customSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)); //将图片位置修改为物体之中心点（原先是左下角为中心点，记得设置贴图时将大小设置为和图片实际大小一致，否则物体与图片会重合在一起）  

            spriteImage.sprite = customSprite;

        }

        catch (System.Exception ex) {

            Debug.Log(ex);

        }

    }



    private IEnumerator LoadSprite(Image spriteImage, string path)

    {

        path = "file://" + Assets.Scripts.Comm.VirtualCCHelper.LocalDBFolderPath + path + "S.png";

        WWW www = new WWW(path);



        yield return www;

        // The sprite is set only when loading reported no error; the request is disposed either
        // way.
        if (www != null && string.IsNullOrEmpty(www.error))

        {

            // --获得图片

            Texture2D texture2D = www.texture;



            Sprite customSprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));

            if (customSprite != null)

            {

                spriteImage.sprite = customSprite;

            }

        }

        if (www != null)

        {

            www.Dispose();

        }

    }



    internal IEnumerator RefreshOrderFormatsPanel()

    {

        yield return null;

        if (Assets.Scripts.Comm.VirtualCCHelper.LocalDBFolderPath == null)

        {

            yield break;

        }

        // Removes every existing child of the target group before the price is written.
        for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)

        {

            GameObject.Destroy(TargetGroup.transform.GetChild(i).gameObject);

        }

        Resources.UnloadUnusedAssets();

        System.GC.Collect();

        if (Assets.Scripts.Comm.VirtualCCHelper.currentProjectCategory == null)

        {

            yield break;

        }



        // Shows the price with two decimals inside a colour tag for rich text.
        priceInfoTextGameObject.GetComponent<Text>().text = string.Format("价格：<color=#FA7D54FF>{0:N2}</color>元", getPrice());



        SetGridHeight(3);

    }



    /// <summary>
    /// Example: price 50, quantity 2 and an empty discount give (50)*(2)*(10)*(0.1) = 100, and a
    /// discount of 8 gives 80. product is fixed at 1, so the sum comes back unchanged.
    /// </summary>
    public float getPrice()

    {

        int product = 1;

        // Design sizes are scaled by 0.001, so 2000 by 1500 becomes 2 and 1.5, and an area of 3 is
        // put into the formula.
        float width = (float)(_design.width * 0.001);

        float length = (float)(_design.height * 0.001);



        float value = 0;

        foreach (script_money_enduser money in _productInfoKS.ScriptMoneyEndusers)

        {

            string formula = String.Format("({0})*({1})*({2})*(0.1)", money.price, money.quantity, money.discount == string.Empty ? "10" : money.discount);

            if (formula.Contains("面积"))

            {

                formula = formula.Replace("面积", (width * length).ToString());

            }

            // The unit price token is replaced only when the price field is exactly that token,
            // not when the token is part of a longer expression.
            if (money.price.Equals("单价"))

            {

                formula = formula.Replace("单价", "2000 / 1000 / 1000");

            }

            // If building or evaluating the expression throws, the result stays 0 and that entry
            // adds nothing.
            object result = 0;

            try

            {

                NCalc.Expression e = new NCalc.Expression(formula);

                result = e.Evaluate();

            }

            catch (System.Exception ex) { Debug.LogError(ex); }

            value += float.Parse(result.ToString());

        }



        return product * value;

    }



    public void SetGridHeight(int columnCount)

    {

    }

}
