/*
 * Keeps an order-format form in step with one product entry: the chosen product, a count field
 * with minus and plus buttons, a remarks field and one generated row per order-format item. Awake
 * wires the buttons, opens the product tree on demand and registers for the DoSelectTree
 * notification. A tree pick stores VirtualCCHelper.CurrentProductID, and SetProductInfoKS then
 * looks that ID up in the shared product list, resets the 樘数 row, rebuilds the rows and raises
 * onProductInfoKSChanged. Count and remark edits go out through onCountChanged and
 * onOtherInfoChanged, and count edits are also written into the 樘数 row of targetProductInfoKS.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using Assets.Scripts.Models;
using UnityEngine;
using UnityEngine.UI;
using System;
using SpringGUI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCDrawOrderFormat : MonoBehaviour
    {

        [HideInInspector]
        public int CountDefaultValue { get { return countDefaultValue; } set { countDefaultValue = value; } }
        /// <summary>
        /// Count written to the field and the 樘数 row whenever a product is set or InitItem runs;
        /// starts at 1.
        /// </summary>
        private int countDefaultValue = 1;

        private UITree uiTree;

        private Text productLabel;

        public Button SubButton;
        public Button AddButton;

        public InputField CountInputField;
        public RawImage rawImage;
        public GameObject ProductTreeObject;
        public Button ProductTypeBtn;

        public InputField OtherInfoInputField;

        /// <summary>
        /// Raised by SetProductInfoKS with the entry just looked up, after the rows have been
        /// rebuilt.
        /// </summary>
        public Action<ProductInfoKS> onProductInfoKSChanged;

        /// <summary>
        /// This class raises it only from the two buttons: after a minus press that leaves a value
        /// of at least 1, and after every plus press.
        /// </summary>
        public Action<int> onCountChanged;

        public Action<string> onOtherInfoChanged;

        public  GameObject orderFormatsPanelGameObject;
        public GameObject TargetGroup;//产品下单格式数据集

        /// <summary>
        /// The entry of the shared product list itself, so count edits below change that list's 樘数
        /// row directly.
        /// </summary>
        private ProductInfoKS targetProductInfoKS;
        [HideInInspector]
        public ProductInfoKS TargetProductInfoKS  { get { return targetProductInfoKS; } set { targetProductInfoKS = value; } }

        /// <summary>
        /// Loaded once in Awake and cloned once per row by RefreshOrderFormatsPanel.
        /// </summary>
        private UnityEngine.Object orderFormatPrefab;
        void Awake()
        {
            orderFormatPrefab = Resources.Load("Prefab/UI/OrderFormatItem", typeof(GameObject));
            this.SubButton.OnClickAsObservable().Subscribe(_ =>
            {

                int currentCount;
                // Unparsable text counts as 1, so with "abc" the value drops to 0, nothing is
                // written and the button is disabled.
                if (!int.TryParse(CountInputField.text, out currentCount))
                {
                    currentCount = 1;
                }
                // Example: text "3" becomes 2, which is written back, reported and stored in the
                // 樘数 row; text "1" becomes 0 and the field keeps showing 1.
                currentCount--;
                if (currentCount >=1)
                {
                    CountInputField.text = currentCount.ToString();
                    //数量发生改变
                    if (onCountChanged != null)
                    {
                        onCountChanged(currentCount);
                    }

                }
                if (currentCount >= 1 && targetProductInfoKS != null && targetProductInfoKS.OrderFormats != null)
                {
                    // Exact label match here, while SetProductInfoKS and InitItem match with
                    // Contains.
                    order_format orderCount = targetProductInfoKS.OrderFormats.Find(item => (item.label == "樘数"));
                    if (orderCount != null)
                        orderCount.value = currentCount.ToString();
                }
                // Stays enabled only while the new count is above 1: 3 to 2 leaves it on, 2 to 1
                // turns it off.
                SubButton.interactable = (currentCount <= 1 ? false : true);
          
            });

            this.AddButton.OnClickAsObservable().Subscribe(_ =>
            {
                int currentCount;
                // Unparsable text counts as 1, so "abc" becomes 2; this handler has no upper
                // bound.
                if (!int.TryParse(CountInputField.text, out currentCount))
                {
                    currentCount = 1;
                }
                currentCount++;
                CountInputField.text = currentCount.ToString();
                // Re-enabled after every add; the minus handler itself refuses to write values
                // below 1.
                SubButton.interactable = true;

                if (targetProductInfoKS != null && targetProductInfoKS.OrderFormats != null)
                {
                    order_format orderCount = targetProductInfoKS.OrderFormats.Find(item => (item.label == "樘数"));
                    if (orderCount != null)
                        orderCount.value = currentCount.ToString();
                }

                //数量发生改变
                if (onCountChanged != null)
                {
                    onCountChanged(currentCount);
                }

            });

            // Every change is forwarded as it is, including the empty string.
            this.OtherInfoInputField.OnValueChangedAsObservable().Subscribe(value => {

                //备注信息发生改变
                if (onOtherInfoChanged != null)
                {
                    onOtherInfoChanged(value);
                }

            });

            // Both are fetched before any handler can use them; DoSelectTree and SetProductInfoKS
            // write the product name into productLabel.
            productLabel = ProductTypeBtn.gameObject.GetComponentInChildren<Text>();
            uiTree = ProductTreeObject.GetComponent<UITree>();
            ProductTypeBtn.OnClickAsObservable().Subscribe(_ =>
            {
                // A press while the tree is visible is ignored, so the root node is injected only
                // when the tree opens.
                if (ProductTreeObject.activeInHierarchy)
                {
                    Debug.Log("当前产品列表已打开");
                    return;
                }
                ProductTreeObject.SetActive(true);
                TreeViewModel model = TreeViewModel.GetInstance();
                uiTree.Inject(model.RootNode);
            });
            // The tree starts hidden; DoSelectTree hides it again after a pick.
            ProductTreeObject.SetActive(false);


            //产品类型被选中
            NotificationCenter.DefaultCenter().AddObserver(this, "DoSelectTree");


        }

        /// <summary>
        /// Null data is ignored; data of any other type than UITreeData makes the cast throw
        /// InvalidCastException.
        /// </summary>
        void DoSelectTree(Notification note)
        {
            if (note.data != null)
            {
                UITreeData dataItem = (UITreeData)note.data;
                Debug.Log("当前选择产品:" + dataItem.name + " id:" + dataItem.id);
                // Shown at once, then overwritten by SetProductInfoKS with the matched product's
                // Name.
                productLabel.text = dataItem.name;
                ProductTreeObject.SetActive(false);

                // Stored before the lookup, so it stays set even when SetProductInfoKS finds no
                // entry for it.
                VirtualCCHelper.CurrentProductID = dataItem.id;
                SetProductInfoKS();

            }
        }

        /// <summary>
        /// With no entry for VirtualCCHelper.CurrentProductID it logs and returns, leaving
        /// targetProductInfoKS, the form and the rows as they were.
        /// </summary>
        void SetProductInfoKS()
        {
            ProductInfoKS itemKS = VirtualCCHelper.CurrentProductData.ProductInfoList.Find(item =>  item.Id == VirtualCCHelper.CurrentProductID);
            if (itemKS == null)
            {
                Debug.LogError("当前产品ID无数据  id:" + VirtualCCHelper.CurrentProductID);
                return;
            }

            targetProductInfoKS = itemKS;
            //修改订货单数量
            order_format orderCount = TargetProductInfoKS.OrderFormats.Find(item => item.label.Contains("樘数"));
            if(orderCount!=null)
                orderCount.value = countDefaultValue.ToString();
            CountInputField.text = countDefaultValue.ToString();

            productLabel.text = targetProductInfoKS.Name;
            RefreshOrderFormatsPanel();
            if (onProductInfoKSChanged != null)
            {
                onProductInfoKSChanged(targetProductInfoKS);
            }
        }



        /// <summary>
        /// Resets the form for the current product: SetProductInfoKS first, then the drawing
        /// capture at 950 by 480, then the count back to countDefaultValue.
        /// </summary>
        public void InitItem()
        {
       
            SetProductInfoKS();

            //刷新画图界面
            AsyncLoadImageSingleton.Instance.LoadRawImage(rawImage, VirtualCCHelper.ccCenterView.GetCapture(), 950, 480);
            CountInputField.text = countDefaultValue.ToString();
            // Guarded because SetProductInfoKS may return before any product has been set.
            order_format orderCount = TargetProductInfoKS == null ? null : TargetProductInfoKS.OrderFormats.Find(item => item.label.Contains("樘数"));
            if (orderCount != null)
                orderCount.value = countDefaultValue.ToString();

            // Disabled whatever countDefaultValue is; the first plus press enables it.
            SubButton.interactable = false;
        }


        /// <summary>
        /// Needs targetProductInfoKS set; rows follow the order of its OrderFormats.
        /// </summary>
        internal void RefreshOrderFormatsPanel()
        {
       
            //清除带值内容
            for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                // Destroy takes effect at the end of the frame, so the old rows are still children
                // while the new ones are added in this call.
                Destroy(TargetGroup.transform.GetChild(i).gameObject);
            }
            Resources.UnloadUnusedAssets();
            System.GC.Collect();


            // Read once per refresh; its millimetre totals fill the 总高 and 总宽 rows, which are then
            // made read-only.
            DrawPictureParameter drawPictureParameter = VirtualCCHelper.ccCenterView.GetDrawWidthHeight();
            int index = 0;
            foreach (order_format item in targetProductInfoKS.OrderFormats)
            {
                // The 樘数 item gets no row because the count field shows it; index grows only for
                // created rows, so names run Item-0, Item-1 with no gap.
                if (item.label.CompareTo("樘数") == 0)
                    continue;

             

                GameObject modelObject = Instantiate(orderFormatPrefab) as GameObject;
                modelObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                modelObject.name = "Item-" + index;
                // SetParent keeps the world transform by default, so the scale is reset to one
                // after parenting.
                modelObject.transform.SetParent(TargetGroup.transform);
                modelObject.transform.localScale = Vector3.one;
                CCOrderFormatItemView nodeView = modelObject.GetComponent<CCOrderFormatItemView>();
                nodeView.initItem(item);
                if (item.label.CompareTo("总高") == 0)
                {
                    InputField itemCount = nodeView.gameObject.GetComponentInChildren<InputField>();
                    if (itemCount != null)
                    {
                        itemCount.text = drawPictureParameter.totalHeightMM.ToString();
                    }
                    itemCount.interactable = false;
                }
                else if (item.label.CompareTo("总宽") == 0)
                {
                    InputField totalWidthCount = nodeView.gameObject.GetComponentInChildren<InputField>();
                    if (totalWidthCount != null)
                    {
                        totalWidthCount.text = drawPictureParameter.totalWidthMM.ToString();
                    }
                    totalWidthCount.interactable = false;
                }
                      
                index++;

            }

        }





    }
}
