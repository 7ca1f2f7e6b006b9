/*
 * In 3D show mode, a double left click raycasts from the 3D camera through the cursor and tweens
 * this object to the hit point over half a second. A double click here means two presses less than
 * 0.2 s apart in real time.
 */
using Adic;
using DG.Tweening;
using UnityEngine;
using Assets.Scripts.Comm;
using UnityEngine.EventSystems;

public class ThreeModeMgr : MonoBehaviour
{
    private Camera cameraTarget;
    private float t1;

    private float t2;

    // Start is called before the first frame update
    void Start()
    {
        cameraTarget = VirtualCCHelper.Camera3DObject.GetComponent<Camera>();

    }

    // Update is called once per frame
    void Update()
    {

        if (VirtualCCHelper.GALSARENShowMode == ShowMode.ThreeDMode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                t2 = Time.realtimeSinceStartup;
                // t1 starts at 0, so a press within 0.2 s of startup also counts; since t1 updates
                // on every press, three quick presses trigger twice.
                if(t2-t1<0.2f)
                {
                    Ray ray = cameraTarget.ScreenPointToRay(Input.mousePosition);
                    if(Physics.Raycast(ray,out var hit))
                    {
                        Debug.Log(hit.transform.name);
                        transform.DOMove(hit.point,0.5f);
                    }
                }
                t1 = t2;
                
                
            }
        }
    }
}
