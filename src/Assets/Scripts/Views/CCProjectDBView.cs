/*
 * Lists the designs of the current project category and shows their total area and price in one
 * summary line. RefreshPanel builds one ProjectItem tile per design whose name matches
 * VirtualCCHelper.filterStr, then starts UpdateSimpleMoney. After a short delay, that runs
 * CalMoney over every design in the category, filtered or not. CalMoney reads each design's stored
 * size parameters and fills the product's height and width order fields. It then builds a design
 * record from the stored design data and prices it through GetPrice, which evaluates each
 * price-table script as an NCalc expression.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Assets.MyUtils;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using BestHTTP;
using System.Collections.Generic;
using System;
using System.IO;
using NCalc;

namespace Assets.Scripts.Views
{
    public class CCProjectDBView : View
    {
        private UnityEngine.Object _itemPrefab;

        public GameObject TargetGroup;
        /// <summary>
        /// The operation panel that is currently open; only one tile's panel stays open at a time.
        /// </summary>
        private GameObject curOperationPanel;

        public Text TotalInfo;

        public Signal LoadSignal = new Signal();

        public CCProjectDBView()
        {

        }

        void Awake()
        {
            _itemPrefab = Resources.Load("Prefab/UI/ProjectItem", typeof(GameObject));
        }

        internal void Init()
        {
            TotalInfo.text = string.Empty;
        }

        internal IEnumerator RefreshPanel()
        {
            yield return null;
            // Without a database folder nothing is cleared or rebuilt.
            if(VirtualCCHelper.LocalDBFolderPath == null)
            {
                yield break;
            }

            for (int i = TargetGroup.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(TargetGroup.transform.GetChild(i).gameObject);
            }

            Resources.UnloadUnusedAssets();
            System.GC.Collect();

            // With no category the group is left empty and no totals are computed, so TotalInfo
            // keeps its previous text.
            if (VirtualCCHelper.currentProjectCategory == null)
            {
                yield break;
            }
            if(VirtualCCHelper.currentProjectCategory != null && VirtualCCHelper.currentProjectCategory.productList != null)
            {
                // Walks backwards so the last design in the list becomes the first tile; tiles are
                // named by list index, not by design.
                for (int i = VirtualCCHelper.currentProjectCategory.productList.Count - 1; i >= 0; i--)
                {
                    GALSARENMapInfo mapInfo = VirtualCCHelper.currentProjectCategory.productList[i];
                    // An empty filter shows every design; otherwise the name must contain
                    // filterStr as a case-sensitive substring.
                    if (VirtualCCHelper.filterStr.Length == 0 || mapInfo.MapName.Contains(VirtualCCHelper.filterStr))
                    {
                        var item = Instantiate(_itemPrefab) as GameObject;
                        item.name = "Item-" + i;
                        item.transform.SetParent(TargetGroup.transform);
                        item.transform.localScale = Vector3.one;

                        CCProjectItemView _projectItemViewController = item.GetComponent<CCProjectItemView>();
                        _projectItemViewController.initItem(mapInfo);
                        _projectItemViewController.onMoreButton += delegate (GameObject operationPanel)
                        {
                            // Opening a different tile's panel closes the one that was open
                            // before; reopening the same panel changes nothing.
                            if (curOperationPanel != operationPanel)
                            {
                                if (curOperationPanel != null)
                                {
                                    curOperationPanel.SetActive(false);
                                }
                                curOperationPanel = operationPanel;
                            }
                        };
                    }
                }

                StartCoroutine(UpdateSimpleMoney());
            }
        }

        internal IEnumerator UpdateSimpleMoney()
        {
            // The 0.4 s wait runs before the totals; if the category is cleared in the meantime,
            // no totals are computed.
            yield return new WaitForSeconds(0.4f);
            if (VirtualCCHelper.currentProjectCategory != null)
            {
                CalMoney();
            }
        }

        private void CalMoney()
        {
            float totalMoney = 0;
            float totalArea = 0;

            VirtualCCHelper.currentProjectCategory.productList.ForEach(delegate(GALSARENMapInfo x)
                {
                    try
                    {
                        // Size parameters are read from <LocalDBFolderPath><subdir>//<name>WHData;
                        // a missing file returns "error" and the design is skipped silently.
                        string fullPath = VirtualCCHelper.LocalDBFolderPath + VirtualCCHelper.currentProjectCategory.getSubDirName() + "//" + x.MapName + "WHData";
                        string str = LoadFile(fullPath);    
                        if(str != "error")
                        {
                            DrawPictureParameter t = Newtonsoft.Json.JsonConvert.DeserializeObject<DrawPictureParameter>(str);

                            // Designs with produceID 0 or 666666 add neither price nor area.
                            if (t.produceID != 0 && t.produceID != 666666)
                            {
                                ProductInfoKS curProdictInfoKS = VirtualCCHelper.GetProductInfo(t.produceID);
                                this.InitProduct(ref curProdictInfoKS, t);

                                CustomerDesignData design = GetDesignData(x, curProdictInfoKS);

                                float price = this.GetPrice(curProdictInfoKS, design);

                                totalMoney += price;
                                // Millimetres become square metres: 2000 mm by 1500 mm adds 2.0 *
                                // 1.5 = 3.0.
                                totalArea += t.totalWidthMM * 0.001f * t.totalHeightMM * 0.001f;
                            }
                        }

                    }
                    catch (System.Exception)
                    {
                        // Any exception, such as a missing product or an unreadable file, skips
                        // just this design and logs its name.
                        Debug.LogError("Name:" + x.MapName + "     未包含产品信息，自动跳过");
                    }
                });

            totalArea = VirtualCCHelper.RoundMM(totalArea);
            totalMoney = VirtualCCHelper.RoundMM(totalMoney);
            int truncatedMoney = (int) totalMoney;
            string summaryText = string.Format("总面积：{0}平米    总价：{1}元",
                totalArea, truncatedMoney);

            // The summary appears only when the total area exceeds FloatEpsilon; the price is
            // shown truncated to whole units.
            if (totalArea > VirtualCCHelper.FloatEpsilon)
            {
                TotalInfo.text = summaryText;
            }
            else
            {
                TotalInfo.text = string.Empty;
            }
        }

        /// <summary>
        /// Sets the value of the order-format entries labelled as total height and total width to
        /// the drawing's millimetre sizes; all other entries are left unchanged.
        /// </summary>
        private void InitProduct(ref ProductInfoKS _productInfoKS,DrawPictureParameter _drawPictureParameter)
        {
            foreach (order_format format in _productInfoKS.OrderFormats)
            {
                if (format.label.CompareTo("总高") == 0)
                {
                    format.value = _drawPictureParameter.totalHeightMM.ToString();
                }
                else if (format.label.CompareTo("总宽") == 0)
                {
                    format.value = _drawPictureParameter.totalWidthMM.ToString();
                }
            }
        }

        private CustomerDesignData GetDesignData(GALSARENMapInfo x, ProductInfoKS productInfoKS)
        {
            // Every design record gets id 10, count 1 and a fixed note; jsonContent holds the
            // design's CCData file text, or "error" when that file is missing.
            CustomerDesignData d = new CustomerDesignData();
            d.id = 10;
            GALSARENMapInfo info = x;
            string fullPath = VirtualCCHelper.LocalDBFolderPath + '/' + VirtualCCHelper.currentProjectCategory.getSubDirName() + "/" + info.MapName + "CCData";
            string str = LoadFile(fullPath);
            d.count = 1;
            d.note = "no note";
            d.jsonContent = str;
            return d;
        }

        /// <summary>
        /// 脚本价格表，公式计算总价
        /// </summary>
        /// <returns>总价</returns>
        public float GetPrice(ProductInfoKS _productInfoKS,CustomerDesignData _design)
        {
            int d_count = 1;
            float total_w_M = 0;
            float total_h_M = 0;
            foreach (order_format format in _productInfoKS.OrderFormats)
            {
                float sizeMM;
                if (format.label.CompareTo("总高") == 0 && float.TryParse(format.value, out sizeMM))
                {
                    total_h_M = sizeMM * 0.001f;
                }
                else if (format.label.CompareTo("总宽") == 0 && float.TryParse(format.value, out sizeMM))
                {
                    total_w_M = sizeMM * 0.001f;
                }
            }
            int showtranct = 0;
            float totalPrice = 0;
            foreach (script_money_enduser script in _productInfoKS.ScriptMoneyEndusers)
            {
                // Each script line becomes (price)*(quantity)*(discount)*(0.1), with an empty
                // discount taken as 10, so the discount counts in tenths: price 200, quantity 2
                // and discount 8 give 200*2*8*0.1 = 320.
                string formula = string.Format("({0})*({1})*({2})*(0.1)", script.price, script.quantity, (script.discount == string.Empty ? "10" : script.discount));
                // An area token anywhere in the expression is replaced by total_w_M * total_h_M as
                // text.
                if (formula.Contains("面积"))
                {
                    formula = formula.Replace("面积", (total_w_M * total_h_M).ToString());
                }
                // The unit-price token is replaced only when the whole price field is that token.
                if (script.price.Equals("单价"))
                {
                    formula = formula.Replace("单价", "2000 / 1000 / 1000");
                }
                object r = 0;
                try
                {
                    // An expression that NCalc cannot evaluate leaves r at 0, so that line adds
                    // nothing.
                    r = new Expression(formula).Evaluate();
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Formula:" + formula + "     " + e);
                }

                totalPrice += float.Parse(r.ToString());
            }           
            // Scaled by d_count, which is fixed at 1.
            return d_count * totalPrice;
        }
             
        private string LoadFile(string fullPath)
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
        /// 通过Best库和服务器交互
        /// </summary>
        /// <param name="_produceID"></param>
        private void RequestAgentPrice(int _produceID)
        {
            // Asks the agent price service for one product's price, with the URL built from the
            // product and agency ids and a 3-second timeout; the reply goes to
            // OnRequestAgentPriceFinished.
            string str = string.Format(VirtualCCHelper.GetAgentPriceURL, _produceID, VirtualCCHelper.CurrentAgencyId);
            HTTPRequest request = new HTTPRequest(new Uri(str), OnRequestAgentPriceFinished);
            request.Timeout = TimeSpan.FromSeconds(3);
            request.Send();
        }

        private void OnRequestAgentPriceFinished(HTTPRequest request, HTTPResponse response)
        {
            if (response.IsSuccess)
            {
                try
                {
                    // Only successful responses are parsed, and a parse failure is logged.
                    string json = System.Text.Encoding.UTF8.GetString(response.Data);
                    CCAgentPriceResponse _agentPriceResponse = JsonUtility.FromJson<CCAgentPriceResponse>(json);
                    if (_agentPriceResponse.code == "0")
                    {
                    }
                }
                catch (System.Exception e)
                {
                    Debug.Log(e);
                }
            }
        }
    }
}
