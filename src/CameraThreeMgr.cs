/*
 * In Awake, stores this object's Camera and the object itself in static fields of
 * VirtualSunHouseHelper, before any Start runs, so other scripts can reach them.
 */
using Assets.Scripts.Comm;
using UnityEngine;

public class CameraThreeMgr : MonoBehaviour
{
    void Awake()
    {
        VirtualSunHouseHelper.CameraThree = GetComponent<Camera>();
        VirtualSunHouseHelper.CameraThreeObject = gameObject;
    }
}
