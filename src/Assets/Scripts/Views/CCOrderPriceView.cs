/*
 * Builds an itemised quote for the selected designs and shows its total together with a
 * user-entered adjustment. A caller fills selectedMapInfos, customerDesignList and
 * productInfoKSList, then calls FillUserInfo. That recreates one detail row per design, hands each
 * row a pricing formula and sums the prices the rows report. Typing in the adjustment field
 * redraws both text lines from the stored totalPrice without recalculating the rows. Cancel hides
 * the panel and its background, and the order-list button opens the separate order list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets.MyUtils;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using Zentanex.Unity.Communication.Client;
using NCalc;

namespace Assets.Scripts.Views
{
    public class CCOrderPriceView : View
    {
        private Dictionary<int, ProductInfoKS> selectedMapInfosDic = new Dictionary<int, ProductInfoKS>();

        public UnityEngine.GameObject CancelObj;
        public UnityEngine.GameObject Background;

        /// <summary>
        /// Sum of the row prices from the last InitProduce; the adjustment field never changes it
        /// and only adds to it for display.
        /// </summary>
        private float totalPrice = 0;
        public UnityEngine.GameObject TotalPriceGameObject;
        public UnityEngine.GameObject PriceInfoGameObject;
        public UnityEngine.GameObject TotalPriceInputFieldGameObject;
        private int scriptId = 0;
        private int SelectID;

        private Dictionary<int, int> countDic = new Dictionary<int, int>();
        private Dictionary<int, string> otherInfoDic = new Dictionary<int, string>();

        /// <summary>
        /// Three lists read by the same index: entry i of customerDesignList and productInfoKSList
        /// belongs to selectedMapInfos[i], so both must be at least as long as selectedMapInfos.
        /// </summary>
        public List<GALSARENMapInfo> selectedMapInfos;
        public List<CustomerDesignData> customerDesignList;
        public List<ProductInfoKS> productInfoKSList;

        private HttpClient httpClient;
        private UnityEngine.Object _itemPrefab;
        public UnityEngine.GameObject TargetGroup;

        public UnityEngine.GameObject orderListViewGameObject;

        /// <summary>
        /// Row formulas, chosen by row position in InitProduce.
        /// </summary>
        private List<string> formulas = new List<string>();

        public CCOrderPriceView()
        {

        }

        private void Awake()
        {
            SelectID = -1;  
            _itemPrefab = Resources.Load("Prefab/UI/OrderPriceDetailItem", typeof(GameObject));
            Button btnCancel = CancelObj.GetComponent<Button>();
            btnCancel.onClick.AddListener(delegate { DoCancel(); });

            InputField priceInputField = TotalPriceInputFieldGameObject.GetComponent<InputField>();
            priceInputField.onValueChanged.AddListener(OnInputFieldValue);

            httpClient = UnityCommunicationManager.CreateInstance().GetHttpClient();

            // 设置计价公式
            formulas.Add("面积*单价 + 面积 + 500");
            formulas.Add("面积*单价 + 面积 * 3");
        }

        public void FillUserInfo()
        {
            InitProduce();
        }

        private void OnInputFieldValue(string value)
        {
            float discount = 0;
            try
            {
                // Text that does not parse, including an empty field, leaves discount at 0, so the
                // total falls back to totalPrice.
                discount = float.Parse(value);
            }
            catch(Exception)
            {
                
            }
            // Shows totalPrice plus the entered number with two decimals: totalPrice 1000 and
            // input "-50" give 950.00, and the second line shows 1000.00 and -50.00.
            TotalPriceGameObject.GetComponent<UnityEngine.UI.Text>().text = string.Format("总价：<color=#FA7D54FF>{0:N2}</color>元", totalPrice + discount);
            PriceInfoGameObject.GetComponent<UnityEngine.UI.Text>().text = string.Format("总额：{0:N2}元 优惠：{1:N2}元", totalPrice, discount);
        }

        private void DoSelect(UnityEngine.UI.Button button, int id)
        {
            SelectID = id;
        }

        internal void Init()
        {

        }

        private void DoCancel()
        {
            DoClose();
        }

        private void DoClose()
        {
            Background.SetActive(false);
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns the file text, or the literal "error" when the file does not exist.
        /// </summary>
        string LoadFile(string fullPath)
        {
            FileInfo t = new FileInfo(fullPath);
            if (!t.Exists)
            {
                return "error";
            }
            StreamReader sr = null;
            sr = File.OpenText(fullPath);
            string str = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            return str;
        }

        /// <summary>
        /// Returns the file's bytes, or null when the file does not exist.
        /// </summary>
        byte[] LoadImage(string fullPath)
        {
            FileInfo t = new FileInfo(fullPath);
            if (!t.Exists)
            {
                return null;
            }
            FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read);
            fs.Seek(0, SeekOrigin.Begin);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, (int)fs.Length);
            fs.Close();
            fs.Dispose();
            fs = null;

            return buffer;
        }

        void OnEnable()
        {
            
        }

        void InitProduce()
        {
            Debug.Log("CCUISaveView InitProduce");
            // Destroying all previous rows first keeps the group at exactly one row per selected
            // design.
            for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(TargetGroup.transform.GetChild(i).gameObject);
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            int i2 = 0;
            // Reset so that a repeated FillUserInfo does not add onto the previous quote.
            totalPrice = 0;
            foreach(GALSARENMapInfo info in selectedMapInfos)
            {
                var item = Instantiate(_itemPrefab) as GameObject;
                item.name = "Item-" + info.MapID;
                item.transform.SetParent(TargetGroup.transform);
                item.transform.localScale = Vector3.one;

                OrderPriceDetailItem _orderPriceDetailItemController = item.GetComponent<OrderPriceDetailItem>();
                // Formulas alternate by position: with two formulas, designs 0, 2 and 4 get the
                // first and designs 1 and 3 get the second.
                int rem = i2 % formulas.Count;
                string formula = formulas[rem];

                _orderPriceDetailItemController.initItem(info,customerDesignList[i2],formula,productInfoKSList[i2]);
                totalPrice += _orderPriceDetailItemController.getPrice();
                i2 ++;              
            }

            InputField priceInputField = TotalPriceInputFieldGameObject.GetComponent<InputField>();
            string priceStr = priceInputField.text;
            float discount = 0;
            // An empty field counts as 0; otherwise the field text is parsed.
            if (priceStr.Length > 0)
            {
                if (!float.TryParse(priceInputField.text, out discount))
                {
                    discount = 0;
                }
            }
            TotalPriceGameObject.GetComponent<UnityEngine.UI.Text>().text = string.Format("总价：<color=#FA7D54FF>{0:N2}</color>元", totalPrice + discount);
            PriceInfoGameObject.GetComponent<UnityEngine.UI.Text>().text = string.Format("总额：{0:N2}元 优惠：{1:N2}元", totalPrice, discount);
        }
            

        public void onOrderListButtonClicked()
        {
            orderListViewGameObject.SetActive(true);
        }
    }
}
