/*
 * Lets a scene object be dragged after a long press on it. Update starts a timer when a mouse
 * press raycasts onto this object. Once the hold passes 0.6 seconds, it clears
 * VirtualCCHelper.DragMode and tints the object and its children green; releasing restores
 * DragMode and a red tint. While DragMode is false, drag gestures move the object on a
 * camera-facing plane and raise OnPostionChanged with id and the new position. A release before
 * the long press completes raises OnPostionRefresh instead.
 */
using Assets.Scripts.Comm;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PolygonData : MonoBehaviour
{
    public int id = -1;
    public Camera RaycastCamera;
    bool dragging;
    FingerGestures.Finger draggingFinger;
    bool DragFromObjectCenter;
    private float LongTime = 0.6f;
    float countTime;
    bool longTouch;

    public event Action<int, Vector3> OnPostionChanged;
    public event Action OnPostionRefresh;

    public bool Dragging { get { return dragging; } private set { if (dragging != value) dragging = value; } }

    void Start ()
    {
        if (!RaycastCamera)
            RaycastCamera = Camera.main;
    }
	
	void Update ()
    {
        // countTime grows every frame and is reset on a press. With a 0.02 s frame time, the 0.6 s
        // threshold is passed after about 31 frames, at 0.62.
        countTime += Time.deltaTime;
        if (longTouch)
        {
            if (countTime > LongTime)
            {
                // Clearing longTouch here means the release that follows no longer raises
                // OnPostionRefresh.
                longTouch = false;
                countTime = 0;

                VirtualCCHelper.DragMode = false;

                SetGameObject(gameObject);
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (VirtualCCHelper.IsOnUGUI())
                return;

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                GameObject hitGameObject = hit.transform.gameObject;
                // Only the instance whose own object was hit starts the timer; a hit on any other
                // object is ignored.
                if (hitGameObject != this.gameObject)
                    return;

                countTime = 0;
                longTouch = true;
                
            }
        }

        // Every instance handles the release, whatever was pressed, so each one sets DragMode back
        // to true and resets its own colours.
        if (Input.GetMouseButtonUp(0))
        {
            if (longTouch)
            {
                if (OnPostionRefresh != null)
                {
                    OnPostionRefresh();
                }
            }
            longTouch = false;

            VirtualCCHelper.DragMode = true;

            ResetGameObject(gameObject);
        }
    }

    /// <summary>
    /// Intersects the ray through screenPos with a plane through refPos that faces the camera. It
    /// returns false, leaving worldPos at refPos, when the ray misses the plane, for example when
    /// it runs parallel to it.
    /// </summary>
    public bool ProjectScreenPointOnDragPlane(Vector3 refPos, Vector2 screenPos, out Vector3 worldPos)
    {
        worldPos = refPos;

        var camTransform = RaycastCamera.transform;

        var forward = camTransform.forward;

        Plane plane = new Plane(-forward, refPos);

        Ray ray = RaycastCamera.ScreenPointToRay(screenPos);

        float distance;
        if (!plane.Raycast(ray, out distance))
            return false;

        worldPos = ray.GetPoint(distance);

        return true;
    }

    void HandleDrag(DragGesture gesture)
    {
        if (!enabled)
            return;

        // A drag records its first finger when it starts. Later phases from other fingers are
        // skipped, and any phase other than Updated ends the drag.
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            Dragging = true;

            draggingFinger = gesture.Fingers[0];
        }
        else if (Dragging)
        {
            // keep track of the original finger only
            if (gesture.Fingers[0] != draggingFinger)
                return;

            if (gesture.Phase == ContinuousGesturePhase.Updated)
            {
                var t = transform;

                Vector3 pos;

                Vector3 delta = Vector3.zero;
                
                // Center mode puts the object at the projected finger point. The other mode moves
                // it by the gap between the previous and current projections, which keeps the grab
                // offset: a previous point (1,0,0) and current point (1.5,0.2,0) shift it by
                // (0.5,0.2,0).
                if (DragFromObjectCenter)
                {
                    if (ProjectScreenPointOnDragPlane(t.position, draggingFinger.Position, out pos))
                        delta = pos - t.position;
                }
                else
                {
                    Vector3 p1;
                    Vector3 p2;
                    if (ProjectScreenPointOnDragPlane(t.position, draggingFinger.PreviousPosition, out p1) && ProjectScreenPointOnDragPlane(t.position, draggingFinger.Position, out p2))
                    {
                        delta = p2 - p1;
                    }
                }

                t.position += delta;

                if (OnPostionChanged != null)
                {
                    OnPostionChanged(id, t.position);
                }
                
            }
            else
            {
                Dragging = false;
            }
        }
    }
    void OnDrag(DragGesture gesture)
    {
        // Gestures pass through only while DragMode is false, which Update sets after a long press
        // and undoes on release.
        if (VirtualCCHelper.DragMode)
            return;

        HandleDrag(gesture);
    }
    void OnDisable()
    {
        // Clearing the flag makes a re-enabled component wait for a new Started phase before it
        // moves.
        if (Dragging)
        {
            Dragging = false;
        }
    }

    /// <summary>
    /// 遍历父对象以及所有的子对象，并设置原始颜色
    /// </summary>
    /// <param name="parentGameObject">父对象</param>
    private void ResetGameObject(GameObject parentGameObject)
    {
        //取得对象的颜色组件
        MeshRenderer cr = parentGameObject.GetComponent<MeshRenderer>();
        if (cr != null)
        {
            //取得颜色组件的材质
            Material m = cr.material;
            //如果材质存在
            if (m != null)
            {
                //将材质的颜色设置为红色
                m.SetColor("_Color", Color.red);
            }
            cr.sortingOrder = 1;
        }

        //遍历对象下的子对象
        foreach (Transform child in parentGameObject.transform)
        {
            //递归每一个子对象
            ResetGameObject(child.gameObject);
        }
    }

    /// <summary>
    /// 遍历父对象以及所有的子对象，并设置为长按变色颜色
    /// </summary>
    /// <param name="parentGameObject">父对象</param>
    private void SetGameObject(GameObject parentGameObject)
    {
        //取得对象的颜色组件
        MeshRenderer cr = parentGameObject.GetComponent<MeshRenderer>();
        if (cr != null)
        {
            //取得颜色组件的材质
            Material m = cr.material;
            //如果材质存在
            if (m != null)
            {
                //将材质的颜色设置为绿色
                m.SetColor("_Color", Color.green);
            }
            cr.sortingOrder = 10;
        }

        //遍历对象下的子对象
        foreach (Transform child in parentGameObject.transform)
        {
            //递归每一个子对象
            SetGameObject(child.gameObject);
        }
    }
}
