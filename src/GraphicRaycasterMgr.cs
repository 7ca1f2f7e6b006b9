/*
 * In Awake, stores this object's GraphicRaycaster in VirtualSunHouseHelper.UIGraphicRaycaster, or
 * null if the object has none.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GraphicRaycasterMgr : MonoBehaviour
{
    void Awake()
    {
        VirtualSunHouseHelper.UIGraphicRaycaster = GetComponent<GraphicRaycaster>();
    }
    void Start()
    {
    }
}
