/*
 * Forwards a pointer click on this object to the CCMapItemView on the same object by calling its
 * onSelectedPanelClicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MapImportMgr : MonoBehaviour, IPointerClickHandler
{
    void Start()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SingleClick();
    }

    public void SingleClick()
    {

        GameObject bj = gameObject;
        CCMapItemView ccmap = bj.GetComponent<CCMapItemView>();
        ccmap.onSelectedPanelClicked();



    }
}
