/*
 * Lets the user move a bar along one axis after a long press, then reports the move as an
 * Update_Bar command. Update raycasts each mouse press; if the press lands on this object and it
 * maps to a Bar, a 0.6 s timer starts. When the timer finishes, VirtualCCHelper.DragMode is
 * cleared, the start position is stored and the lines turn green. While DragMode is false, OnDrag
 * moves this transform using finger deltas projected onto a camera-facing plane, with one axis
 * zeroed. On release, UpdateBar turns the moved distance into a UIBarParameter for ClickSignal,
 * the look is reset, DragMode is set back to true and the guide lines are moved away.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Signals;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using Assets.Scripts.Models;
using System.Linq;
using Assets.Scripts.Interface;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Views
{
    public class CCArcBarView : View
    {
        public Camera RaycastCamera;
        /// <summary>
        /// Picks the movement axis: Horizental bars have x zeroed and move vertically, while
        /// Vertical bars have y zeroed and move horizontally.
        /// </summary>
        public LineBarType _barType;//水平/竖直

        private List<Bar> VUpList = new List<Bar>();
        private List<Bar> VDownList = new List<Bar>();
        private List<Bar> HLeftList = new List<Bar>();
        private List<Bar> HRightList = new List<Bar>();

        /// <summary>
        /// False means each frame moves by the finger's own delta, not by the jump from the
        /// object's centre to the finger.
        /// </summary>
        private bool DragFromObjectCenter = false; // whether to preserve the drag anchor from the center of the object

        bool dragging;
        Frame _ownFrame;
        FingerGestures.Finger draggingFinger;
        Bar _bar;

        private float countTime = 0;
        private bool longTouch = false;

        Vector3 oriPos;
        Vector3 nowPos;
        float offset;
        RefBarPos refBarPos;

        /// <summary>
        /// Length of the hold, in seconds, before a press turns into a drag.
        /// </summary>
        private float LongTime = 0.6f;

        public Signal<UIBarParameter> ClickSignal = new Signal<UIBarParameter>();

        public bool Dragging
        {
            get { return dragging; }
            private set
            {
                if (dragging != value)
                {
                    dragging = value;
                }
            }
        }

        internal void Init()
        {
            // Falls back to the main camera when none was assigned; Start repeats the same
            // fallback.
            if (!RaycastCamera)
            {
                RaycastCamera = Camera.main;
            }
        }

        void Start()
        {
            if (!RaycastCamera)
            {
                RaycastCamera = Camera.main;
            }
        }

        /// <summary>
        /// Intersects the finger's ray with a plane through refPos whose normal faces the camera.
        /// It returns false, leaving worldPos equal to refPos, when the ray misses the plane, for
        /// example when it runs parallel to the plane.
        /// </summary>
        public bool ProjectScreenPointOnDragPlane(Vector3 refPos, Vector2 screenPos, out Vector3 worldPos)
        {
            worldPos = refPos;

            // compute current depth plane
            Transform camTransform = RaycastCamera.transform;
            Plane dragPlane = new Plane(-camTransform.forward, refPos);

            Ray ray = RaycastCamera.ScreenPointToRay(screenPos);

            float t = 0;
            if (!dragPlane.Raycast(ray, out t))
                return false;

            worldPos = ray.GetPoint(t);
            return true;
        }

        void HandleDrag(DragGesture gesture)
        {
            if (!enabled)
                return;

            // The first finger of a new drag is remembered, and later updates from any other
            // finger are ignored.
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                Dragging = true;
                draggingFinger = gesture.Fingers[0];
            }
            else if (Dragging)
            {
                if (gesture.Fingers[0] != draggingFinger)
                    return; // another finger, ignored while we're still dragging                

                if (gesture.Phase == ContinuousGesturePhase.Updated)
                {
                    // Despite its name, this is the bar's own transform, and it is the one that
                    // gets moved.
                    Transform camTransform = this.transform;
                    Vector3 newWorldPos = Vector3.zero;

                    if (DragFromObjectCenter) // mouse position based
                    {
                        Vector3 worldPos;
                        if (ProjectScreenPointOnDragPlane(camTransform.position, draggingFinger.Position, out worldPos))
                        {
                            newWorldPos = worldPos - camTransform.position;
                        }
                    }
                    else if (ProjectScreenPointOnDragPlane(camTransform.position, draggingFinger.PreviousPosition, out Vector3 worldPosOld) &&
                             ProjectScreenPointOnDragPlane(camTransform.position, draggingFinger.Position, out Vector3 worldPosNew))
                    {
                        // delta based on finger movement
                        newWorldPos = worldPosNew - worldPosOld;
                    }

                    // Example: a delta of (0.3, 0.2, 0) on a Horizental bar becomes (0, 0.2, 0),
                    // so only the vertical part is applied.
                    if (_barType == LineBarType.Horizental)
                    {
                        newWorldPos.x = 0f;
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        newWorldPos.y = 0f;
                    }

                    camTransform.position += newWorldPos;

                    UpdateAncillaryLine();
                }
                else
                {
                    // Any phase other than Updated after the start, such as the gesture ending,
                    // stops the drag.
                    Dragging = false;
                }
            }
        }

        private void UpdateAncillaryLine()
        {
            // Only vertical bars have a guide line that follows them; its x is set to the bar's
            // screen-space x.
            if (_barType == LineBarType.Vertical)
            {
                Transform camTransform = this.transform;
                Vector3 newWorldPos = Vector3.zero;

                Vector3 v3 = RaycastCamera.WorldToScreenPoint(base.transform.position);
                Vector3 old = VirtualCCHelper.VAncillaryLineObject.transform.position;
                // The guide line is positioned with screen-space values, as CCBarView places it.
                old = new Vector3(v3.x, old.y, old.z);
                VirtualCCHelper.VAncillaryLineObject.transform.position = old;
            }
        }

        void OnDrag(DragGesture gesture)
        {
            // Drags are ignored while DragMode is true, which is the state outside a finished long
            // press, so only a bar that was held long enough can move.
            if (VirtualCCHelper.DragMode == true)
                return;

            HandleDrag(gesture);
        }

        void OnDisable()
        {
            if (Dragging)
            {
                Dragging = false;
            }
        }

        void Update()
        {
            // The timer keeps counting every frame and is reset to zero when a press lands on this
            // bar, so only time since that press counts.
            countTime += Time.deltaTime;
            if (longTouch
                && countTime > LongTime)
            {
                // Runs once per long press: longTouch is cleared and the bar's position is stored
                // as oriPos, the starting point that UpdateBar measures from.
                longTouch = false;
                countTime = 0;

                VirtualCCHelper.DragMode = false;
                oriPos = base.transform.position;
                SetGameObject(this.gameObject);
            }

            if (Input.GetMouseButtonDown(0))
            {
                // Presses over UI elements are ignored, so buttons do not start a bar drag.
                if (VirtualCCHelper.IsOnUGUI())
                {
                    return;
                }

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Every bar view runs this check, but only the one whose own object was hit
                    // starts a long press.
                    if (hit.transform.gameObject != this.gameObject)
                    {
                        return;
                    }

                    GameObject go = hit.transform.gameObject;
                    // The hit object must be registered in ObjectScript as a Bar; other object
                    // types never start a long press.
                    if (VirtualCCHelper.ObjectScript.ContainsKey(go))
                    {
                        CCBase temp;
                        VirtualCCHelper.ObjectScript.TryGetValue(go, out temp);
                        if (temp != null)
                        {
                            Bar bar = temp as Bar;
                            if (bar != null)
                            {
                                countTime = 0;
                                longTouch = true;
                                _bar = bar;
                            }
                        }
                    }
                }
            }

            // Runs only after a press that started on this bar. A release before LongTime has
            // passed just cancels the press and sends no update, because DragMode is still true.
            if (Input.GetMouseButtonUp(0)
                && _bar != null)
            {
                longTouch = false;

                if (!VirtualCCHelper.DragMode)
                {
                    nowPos = base.transform.position;
                    UpdateBar();
                    ResetGameObject(this.gameObject);
                }
                _bar = null;
                // Locks dragging again for all bars until the next long press.
                VirtualCCHelper.DragMode = true;

                if (VirtualCCHelper.VAncillaryLineObject != null)
                {
                    // Both guide lines are moved to -10 in screen-space coordinates, which takes
                    // them off the visible area until the next drag.
                    VirtualCCHelper.VAncillaryLineObject.transform.position = new Vector3(-10f,
                                                                                      VirtualCCHelper.VAncillaryLineObject.transform.position.y,
                                                                                      VirtualCCHelper.VAncillaryLineObject.transform.position.z);
                }
                if (VirtualCCHelper.HAncillaryLineObject != null)
                {
                    VirtualCCHelper.HAncillaryLineObject.transform.position = new Vector3(VirtualCCHelper.HAncillaryLineObject.transform.position.x,
                                                                                      -10f,
                                                                                      VirtualCCHelper.HAncillaryLineObject.transform.position.z);
                }
            }
        }

        // 更新紧固件位置信息
        private void UpdateBar()
        {
            // A Horizental bar measures its y change from the Down reference, and a Vertical bar
            // measures its x change from the Left reference. With any other type, offset and
            // refBarPos keep the values from the previous call.
            if (_barType == LineBarType.Horizental)
            {
                refBarPos = RefBarPos.Down;
                offset = nowPos.y - oriPos.y;
            }
            else if (_barType == LineBarType.Vertical)
            {
                refBarPos = RefBarPos.Left;
                offset = nowPos.x - oriPos.x;
            }

            UIBarParameter parameter = new UIBarParameter();
            parameter.type = CommandType.Update_Bar;
            parameter.Bar = _bar;
            parameter.PreData.Align = _bar._barAlign;
            // The previous state always has offset 0, so the command describes only the move made
            // in this drag.
            parameter.PreData.Offset = 0f;
            parameter.PreData.RefBar = refBarPos;

            parameter.CurrentData.Align = _bar._barAlign;
            // The world-unit move is multiplied by 1000; for example, moving 0.25 units gives an
            // offset of 250.
            parameter.CurrentData.Offset = offset * 1000;
            parameter.CurrentData.RefBar = refBarPos;

            // The target ID is the ReleationMap key whose value is this bar, and it stays -1 if no
            // key matches. If several keys match, the last one found wins.
            parameter.TargetID = -1;
            foreach (var keyValuePair in VirtualCCHelper.ReleationMap)
            {
                Bar b = keyValuePair.Value as Bar;
                if (b != null && b == _bar)
                {
                    parameter.TargetID = keyValuePair.Key;
                }
            }

            ClickSignal.Dispatch(parameter);

        }

        // 恢复元素外观显示
        void ResetGameObject(GameObject parentGameObject)
        {
            // Reading .material gives this renderer its own material instance, so the colour
            // change affects only this bar's lines.
            LineRenderer fadingRenderer = parentGameObject.GetComponent<LineRenderer>();
            if (fadingRenderer != null)
            {
                Material _material = fadingRenderer.material;
                if (_material != null)
                {
                    _material.SetColor("_Color", Color.black);
                }
                // Sorting order 1 puts the lines back beneath highlighted bars, which use 10.
                fadingRenderer.sortingOrder = 1;
            }
            // The reset is applied recursively, so every child line renderer returns to black as
            // well.
            foreach (Transform child in parentGameObject.transform)
            {
                ResetGameObject(child.gameObject);
            }
        }

        // 设置元素外观显示 
        void SetGameObject(GameObject parentGameObject)
        {
            LineRenderer fadingRenderer = parentGameObject.GetComponent<LineRenderer>();
            if (fadingRenderer != null)
            {
                Material _material = fadingRenderer.material;
                if (_material != null)
                {
                    _material.SetColor("_Color", Color.green);
                }
                // Sorting order 10 draws the selected bar's lines over the rest while it is being
                // dragged.
                fadingRenderer.sortingOrder = 10;
            }
            foreach (Transform child in parentGameObject.transform)
            {
                SetGameObject(child.gameObject);
            }
        }        
    }
}
