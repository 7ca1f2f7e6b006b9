/*
 * Left-menu item view; clicking its operation button resizes the item's own RectTransform and
 * swaps that button's sprite for one loaded from Resources.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using Assets.Scripts.Signals;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using Object = UnityEngine.Object;

public class CCLeftMgrItemCCServerMapView : MonoBehaviour
{
    public GameObject itemButtonGameObject;
    public GameObject operationButtonGameObject;

    private GALSARENProductCategoryInfo _productCategoryInfo;

    private int current;

    public void onItemButtonClicked()
    {
    }

    public void initItem(GALSARENProductCategoryInfo productCategoryInfo)
    {
    }

    public void onOperationButtonClicked()
    {
        var rect = GetComponent<RectTransform>();
        // A zero width delta keeps the width given by the anchors, and the height becomes 185.3
        // units.
        rect.sizeDelta = new Vector2(0, 185.3f);
        Sprite sprite = (Sprite)Resources.Load("Textures/Main/上拉@3x", typeof(Sprite));
 
        operationButtonGameObject.GetComponent<Image>().sprite = sprite;
    }
}
