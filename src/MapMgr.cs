/*
 * Clears the shared JsonFileName on start; a click then stores this item's child Text as
 * JsonFileName and asks the LevelSelect on the "GUI" object to jump to level 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MapMgr : MonoBehaviour, IPointerClickHandler
{
    public int type = 0;

    LevelSelect levelSelect = null;

    void Start()
    {
        Assets.Scripts.Comm.VirtualCCHelper.JsonFileName = null;
        GameObject go = GameObject.Find("GUI");

        //得到Level Select panle
        levelSelect = go.GetComponent<LevelSelect>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SingleClick();
    }

    public void SingleClick()
    {
        // GetComponentInChildren also searches this object itself and takes the first Text found.
        Assets.Scripts.Comm.VirtualCCHelper.JsonFileName = GetComponentInChildren<Text>().text;
        levelSelect.JumpLevel(2);
    }
}
