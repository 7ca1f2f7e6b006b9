/*
 * In Awake, stores this object's EventSystem in VirtualSunHouseHelper.UIEventSystem for other
 * scripts to use.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventSystemMgr : MonoBehaviour
{
    void Awake()
    {
        VirtualSunHouseHelper.UIEventSystem = GetComponent<EventSystem>();
    }
}
