/*
 * In Awake, stores this object's Camera in VirtualSunHouseHelper.CameraTwo so other scripts can
 * reach it.
 */
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraTwoMgr : MonoBehaviour
{
    void Awake()
    {
        VirtualSunHouseHelper.CameraTwo = GetComponent<Camera>(); 
    }
}
