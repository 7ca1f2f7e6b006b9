/*
 * Keyboard tests on this object's transform: R resets the pose, F1 moves it, F2–F4 and F10 stack
 * rotations onto the current one, and F5–F9 place it at (1,1,1) with a fixed rotation.
 */
using UnityEngine;

public class Test02 : MonoBehaviour
{
    public Transform targetTransform;
    
    void Start()
    {
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // 还原
            transform.SetPositionAndRotation(Vector3.zero, Quaternion.identity);
        }
        if (Input.GetKeyDown(KeyCode.F1)) 
        {
            // 移动
            transform.Translate(new Vector3(1f, 1f, 1f));
        }
        if (Input.GetKeyDown(KeyCode.F2)) 
        {
            // 旋转
            Quaternion rot = Quaternion.FromToRotation(Vector3.right, new Vector3(0, 0, -1));
            transform.rotation = rot * transform.rotation;
        }
        if (Input.GetKeyDown(KeyCode.F3)) 
        {
            // 旋转
            Quaternion rot = Quaternion.FromToRotation(Vector3.up, -Vector3.up);
            transform.rotation = rot * transform.rotation;
        }
        if (Input.GetKeyDown(KeyCode.F4)) 
        {
            Quaternion rot = Quaternion.FromToRotation(new Vector3(0, 0, 1), new Vector3(-1, 0, 0));
            transform.rotation = rot * transform.rotation;
        }
        if (Input.GetKeyDown(KeyCode.F5)) 
        {
            Quaternion rot = Quaternion.FromToRotation(new Vector3(1, 0, 0), new Vector3(0, 0, 1));
            Quaternion rot2 = Quaternion.FromToRotation(Vector3.up, Vector3.up);
            Quaternion rot3 = Quaternion.FromToRotation(new Vector3(0, 0, 1), new Vector3(-1, 0, 0));
            // rot2 maps a vector onto itself, so it is identity and rot4 equals rot, a -90° turn
            // about Y that replaces any earlier rotation.
            Quaternion rot4 = rot * rot2;
            transform.SetPositionAndRotation(new Vector3(1, 1, 1), rot4);
        }
        if (Input.GetKeyDown(KeyCode.F6)) 
        {
            Quaternion rot = Quaternion.FromToRotation(new Vector3(-1, 0, 0), new Vector3(0, 0, -1));
            Quaternion rot2 = Quaternion.FromToRotation(Vector3.up, Vector3.up);
            Quaternion rot3 = Quaternion.FromToRotation(new Vector3(0, 0, 1), new Vector3(-1, 0, 0));
            // LookRotation points the object's forward along (-1,-1,0), keeping its up toward
            // world up by default.
            Quaternion rot5 = Quaternion.LookRotation(new Vector3(-1, -1, 0));
            transform.SetPositionAndRotation(new Vector3(1, 1, 1), rot5);
        }
        if (Input.GetKeyDown(KeyCode.F7)) 
        {
            Quaternion rot = Quaternion.FromToRotation(new Vector3(-1, 0, 0), new Vector3(0, 0, -1));
            Quaternion rot2 = Quaternion.FromToRotation(Vector3.up, Vector3.up);
            Quaternion rot3 = Quaternion.FromToRotation(new Vector3(0, 0, 1), new Vector3(-1, 0, 0));
            Quaternion rot4 = Quaternion.FromToRotation(new Vector3(0, 0, 1), new Vector3(-1, 0, 0));
            // Both turns are -90° about Y, so the product is a 180° turn about Y.
            transform.SetPositionAndRotation(new Vector3(1, 1, 1), rot4 * rot);
        }
        if (Input.GetKeyDown(KeyCode.F8)) 
        {
            Quaternion rot = Quaternion.FromToRotation(new Vector3(1, 0, 0), new Vector3(0, 0, -1));
            Quaternion rot2 = Quaternion.FromToRotation(new Vector3(0, 0, 1), new Vector3(-1, 0, 0));
            // +90° then -90° about the same Y axis cancel, so rot3 is identity and only the
            // position changes.
            Quaternion rot3 = rot2 * rot;
            transform.SetPositionAndRotation(new Vector3(1, 1, 1), rot3);
        }
        if (Input.GetKeyDown(KeyCode.F9)) 
        {
            Quaternion rot = Quaternion.FromToRotation(new Vector3(1, 0, 0), new Vector3(0, 0, -1));
            transform.SetPositionAndRotation(new Vector3(1, 1, 1), rot);
        }
        if (Input.GetKeyDown(KeyCode.F10)) 
        {
            Quaternion rot = Quaternion.FromToRotation(new Vector3(0, 0, 1), new Vector3(-1, 0, 0));
            transform.rotation = rot * transform.rotation;
            
            Quaternion rot2 = Quaternion.FromToRotation(new Vector3(1, 0, 0), new Vector3(0, 0, -1));
            // The -90° and +90° turns about Y applied one after the other leave the rotation where
            // it was before the press.
            transform.rotation = rot2 * transform.rotation;
        }
    }
    
}
