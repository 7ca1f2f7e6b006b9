/*
 * Lets one bar of a frame be moved by touch. Holding a press on the bar for longer than LongTime
 * arms dragging, and FingerGestures drag events then move the bar along one axis. While it moves,
 * the bar is compared with the other bars of its parent frame. When a parallel bar lies within the
 * adsorption distance, a guide line is shown and a snap position is stored. On release the bar
 * jumps to the snap position, its displacement since the long press is dispatched as an Update_Bar
 * command through ClickSignal, and its highlight is cleared. Static state in VirtualCCHelper
 * (DragMode, the two guide-line objects and the object-to-script map) links these steps across
 * frames.
 */
namespace Assets.Scripts.Views
{
    using Assets.Scripts.Models;
    using Assets.Scripts.Interface;
    using strange.extensions.mediation.impl;
    using strange.extensions.signal.impl;
    using System;
    using System.Collections.Generic;
    using Assets.Scripts.Comm;
    using UnityEngine;
    using System.Linq;

    public class CCBarView : View
    {
        /// <summary>
        /// Falls back to Camera.main in Init and Start; it projects finger positions into the world
        /// and converts snap targets to screen coordinates for the guide lines.
        /// </summary>
        public Camera RaycastCamera;

        /// <summary>
        /// Decides which axis a drag may change and which neighbour list is searched for snapping.
        /// </summary>
        public Assets.Scripts.Comm.LineBarType _barType;
        public Signal<UIBarParameter> ClickSignal = new Signal<UIBarParameter>();
        /// <summary>
        /// Never assigned in this class, so it stays false and drags always move by the finger's
        /// frame-to-frame delta.
        /// </summary>
        private bool DragFromObjectCenter;
        private bool dragging;
        private Assets.Scripts.Comm.Frame _ownFrame;
        /// <summary>
        /// Only updates from this finger move the bar; a second finger touching during a drag is
        /// ignored.
        /// </summary>
        private FingerGestures.Finger draggingFinger;
        /// <summary>
        /// Bar model found under the initial press; it stays set from the press until release, and
        /// release handling only runs while it is non-null.
        /// </summary>
        private Bar _bar;
        /// <summary>
        /// Seconds since the last press or the last long-press trigger; it grows every frame, while
        /// longTouch says whether a press is still waiting to become a long press.
        /// </summary>
        private float countTime;
        private bool longTouch;

        /// <summary>
        /// oriPos is captured when the long press fires and nowPos at release; their difference
        /// along the movement axis becomes the command offset.
        /// </summary>
        private Vector3 oriPos;
        private Vector3 nowPos;
        private float offset;
        private Assets.Scripts.Comm.RefBarPos refBarPos;

        private List<Bar> VUpList = new List<Bar>();
        private List<Bar> VDownList = new List<Bar>();
        private List<Bar> HLeftList = new List<Bar>();
        private List<Bar> HRightList = new List<Bar>();

        /// <summary>
        /// The other bars of the owning frame, excluding the moving one, sorted by P1M.x for
        /// vertical bars and P1M.y for horizontal ones.
        /// </summary>
        private List<Bar> VList = new List<Bar>();
        private List<Bar> HList = new List<Bar>();

        /// <summary>
        /// Snap positions for release; -10 on the off axis marks "no snap", and both are reset at
        /// the start of every guide-line update.
        /// </summary>
        private Vector3 VPosBar = new Vector3(-10, 0, 0);
        private Vector3 HPosBar = new Vector3(0, -10, 0);

        /// <summary>
        /// Hold duration in seconds before a press becomes a long press.
        /// </summary>
        private float LongTime = 0.6f;

        /// <summary>
        /// Rebuilds VList and HList from the parent Frame. It does nothing for a null bar or a bar
        /// attached to another object, and leaves the lists unchanged when the parent has no script
        /// or is not a Frame.
        /// </summary>
        internal void InitBarList(Bar bar)
        {
            if ( bar == null)
            {
                return;
            }

            if (bar .AttachObject !=this.gameObject )
            {
                return;
            }
            if (VirtualCCHelper.ObjectScript.ContainsKey(this.gameObject ))
            {
                CCBase cCBase;
                // The frame is looked up through the parent object, so this view's object must be
                // a child of the frame's object.
                VirtualCCHelper.ObjectScript.TryGetValue(this.transform.parent .gameObject ,out cCBase );
                if (cCBase != null)
                {
                    Assets.Scripts.Comm.Frame f = cCBase as Assets.Scripts.Comm.Frame;
                    if (f!=null)
                    {
                        _ownFrame = f;
                        VList.Clear();
                    
                        foreach (Bar item in f.VBarList)
                        {
                            if (item != bar)
                            {
                                VList.Add(item);
                            }

                        }
                        VList = VList.OrderBy(x => x.P1M.x).ToList();
                        HList.Clear();
                        foreach (Bar item in f.HBarList)
                        {
                            if (item != bar)
                            {
                                HList.Add(item);
                            }

                        }
                        HList = HList.OrderBy(x => x.P1M.y).ToList();

                      
                    }

                   
                }
                
            }
        

        }


        /// <summary>
        /// The private setter only writes on a real change, so HandleDrag and OnDisable are the
        /// only places that start or end a drag.
        /// </summary>
        public bool Dragging
        {
            get
            {
                return this.dragging;
            }
            private set
            {
                if (this.dragging != value)
                {
                    this.dragging = value;

                   
                }
            }
        }


        internal void Init()
        {
            if (!RaycastCamera)
            {
                RaycastCamera = Camera.main;
            }
            
        }

        private void Start()
        {
            if (!RaycastCamera)
            {
                RaycastCamera = Camera.main;
            }
        }

        /// <summary>
        /// Intersects the camera ray through screenPos with a plane through refPos that faces the
        /// camera. On a miss it returns false and worldPos stays refPos, so callers keep a zero
        /// delta.
        /// </summary>
        public bool ProjectScreenPointOnDragPlane(Vector3 refPos, Vector2 screenPos, out Vector3 worldPos)
        {
            worldPos = refPos;

            Transform camTransform = RaycastCamera.transform;

            Plane dragPlane = new Plane(-camTransform.forward, refPos);
            Ray camRay = RaycastCamera.ScreenPointToRay(screenPos);

            float dist = 0;
            if (dragPlane.Raycast(camRay, out dist) == false)
                return false;

            worldPos = camRay.GetPoint(dist);

            return true;
        }

        /// <summary>
        /// A Started phase records the finger, Updated phases from that finger move the bar, and
        /// any other phase ends the drag.
        /// </summary>
        private void HandleDrag(DragGesture gesture)
        {
            if (!this.enabled)
            {
                return;
            }
            if (gesture.Phase == ContinuousGesturePhase.Started)
            {
                this.Dragging = true;
                this.draggingFinger = gesture.Fingers[0];
            }
            else if (this.Dragging)
            {
                if (gesture.Fingers[0] != this.draggingFinger)
                {
                    return;
                }
                if (gesture.Phase == ContinuousGesturePhase.Updated)
                {
                    Transform t = base.transform;
                    Vector3 delta = Vector3.zero;

                    if (this.DragFromObjectCenter)
                    {
                        Vector3 pos;

                        if (this.ProjectScreenPointOnDragPlane(t.position, this.draggingFinger.Position, out pos))
                            delta = pos - t.position;
                    }
                    else
                    {
                        Vector3 prevPos, curPos;

                        // Both the previous and the current finger positions are projected onto
                        // the same plane, so delta is the world distance the finger covered since
                        // the last update.
                        if (this.ProjectScreenPointOnDragPlane(t.position, this.draggingFinger.PreviousPosition, out prevPos) &&
                            this.ProjectScreenPointOnDragPlane(t.position, this.draggingFinger.Position, out curPos))
                            delta = curPos - prevPos;
                    }

                    // Constrains the move to the bar's free axis: for a horizontal bar a delta of
                    // (0.3, 0.2, 0) becomes (0, 0.2, 0).
                    if (_barType == LineBarType.Horizental)
                    {
                        delta.x = 0;
                    }
                    else if (_barType == LineBarType.Vertical)
                    {
                        delta.y = 0;
                    }
                    t.position += delta;

                    // Snap candidates are recomputed after every move so the guide line follows
                    // the bar.
                    this.UpdateAncillaryLine();
                }
                else
                {
                    this.Dragging = false;
                }
            }
        }

        /// <summary>
        /// Picks the nearest parallel bar closer than BarAdsorptiveValue. For example, with the
        /// moving bar at y 1.02, neighbours at 1.0 and 1.5 and a value of 0.05, only 1.0 qualifies
        /// and becomes the target.
        /// </summary>
        private void UpdateAncillaryLine()
        {
            // Cleared first so a snap found on an earlier move does not survive once the bar
            // leaves the adsorption range.
            VPosBar = new Vector3(-10, 0, 0);
            HPosBar = new Vector3(0, -10, 0);

            if ( _barType == LineBarType.Horizental)
            {
                bool bfind = false;
                var tf = this.transform;
                Vector3 target = Vector3.zero;
                var selectedHlist = HList.Where(x => Math.Abs(x.AttachObject.transform.position.y - tf.position.y) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue).ToList();
               
                if (selectedHlist.Count > 0)
                {
                    bfind = true;
                    var hbar = selectedHlist.ToList().OrderBy(x => Math.Abs(x.AttachObject.transform.position.y - tf.position.y)).FirstOrDefault();
                    if (hbar != null)
                    {
                        target = hbar.AttachObject.transform.position;
                    }
                   
                }


                // The guide-line objects are positioned with screen-space values, so the world
                // target is converted through the camera first.
                Vector3 screenTarget = RaycastCamera.WorldToScreenPoint(new Vector3(this.transform.position.x, target.y, this.transform.position.z));

                Vector3 pos = VirtualCCHelper.HAncillaryLineObject.transform.position;



                if (bfind)
                {
                  
                    pos = new Vector3(pos.x, screenTarget.y, pos.z);
                    HPosBar = new Vector3(transform.position.x, target.y, transform.position.z);
                }
                else
                {
                   
                    // Moving the line to -10 hides it, and the release code reads that value as
                    // "no snap" by testing against -5.
                    pos = new Vector3(pos.x, -10, pos.z);
                 


                }
               
                VirtualCCHelper.HAncillaryLineObject.transform.position = pos;
                
            }
            else if (_barType == LineBarType.Vertical)
            {
                bool bfind = false;
                var tf = this.transform;
                Vector3 target = Vector3.zero;
                var selectedVlist = VList.Where(x => Math.Abs(x.AttachObject.transform.position.x - tf.position.x) < VirtualCCHelper.ParaConfig.BarAdsorptiveValue).ToList();
                
                if (selectedVlist.Count > 0)
                {
                    bfind = true;
                    var vbar = selectedVlist.ToList ().OrderBy(x => Math.Abs(x.AttachObject.transform.position.x - tf.position.x)).FirstOrDefault();
                    if (vbar != null)
                    {
                        target = vbar.AttachObject.transform.position;
                    }
                }


                // The vertical branch mirrors the horizontal one along x, with VList and the
                // VAncillaryLineObject.
                Vector3 screenTarget = RaycastCamera.WorldToScreenPoint(new Vector3( target.x, this.transform.position.y ,this.transform.position.z));

                Vector3 pos = VirtualCCHelper.VAncillaryLineObject.transform.position;

               

                if (bfind)
                {
                   
                    pos = new Vector3(screenTarget.x, pos.y, pos.z);
                    VPosBar = new Vector3(target.x, transform.position.y, transform.position.z);
                }
                else
                {
                    pos = new Vector3(-10, pos.y, pos.z);

                }
               
                VirtualCCHelper.VAncillaryLineObject.transform.position = pos;
            }
        }
        /// <summary>
        /// Ignored while DragMode is true, which Update clears only after a long press, so short
        /// touches never move the bar.
        /// </summary>
        private void OnDrag(DragGesture gesture)
        {
            if (VirtualCCHelper.DragMode)
            {
                return;
            }
            this.HandleDrag(gesture);
            

        }
        /// <summary>
        /// Ends an active drag so a re-enabled view does not resume moving with a stale finger.
        /// </summary>
        private void OnDisable()
        {
            if (this.Dragging)
            {
                this.Dragging = false;
            }
        }

        /// <summary>
        /// Runs the long-press timer, detects presses on this bar and handles the release that
        /// snaps the bar, reports it and restores drag lock.
        /// </summary>
        private void Update()
        {
            countTime += Time.deltaTime;
            if (this.longTouch && countTime > LongTime )
            {
                longTouch = false;
                countTime = 0;
                // The long press rebuilds the neighbour lists, unlocks dragging, records the start
                // position and highlights the bar.
                InitBarList(this._bar );
                VirtualCCHelper.DragMode = false;
                oriPos = transform.position;
                SetGameObject(gameObject);
            }
            if (Input.GetMouseButtonDown(0))
            {
                // Presses over UI elements are ignored.
                if (VirtualCCHelper.IsOnUGUI())
                {
                    return;
                }


                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    // Every CCBarView raycasts the same press, but only the one whose object was
                    // hit records it.
                    if (hit.transform.gameObject != this.gameObject)
                    {
                        return;
                    }
                    var TouchObject = hit.transform.gameObject;
                    if (VirtualCCHelper.ObjectScript.ContainsKey(TouchObject))
                    {
                      

                        CCBase cCBase;
                        VirtualCCHelper.ObjectScript.TryGetValue(TouchObject, out cCBase);
                        if (cCBase != null)
                        {
                            Bar bar = cCBase as Bar;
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

            if (Input.GetMouseButtonUp(0)&& _bar !=null)
            {

                longTouch = false;
               
                // DragMode is still true after a quick tap, so taps skip snapping, reporting and
                // the highlight reset.
                if (!VirtualCCHelper.DragMode)
                {
                    // A guide line above -5 is visible, meaning a snap target was found during the
                    // drag.
                    if (VirtualCCHelper.HAncillaryLineObject.transform.position.y  > -5)
                    {
                        this.transform.position = HPosBar;
                    }

                    if (VirtualCCHelper.VAncillaryLineObject.transform.position.x > -5)
                    {
                        this.transform.position = VPosBar;
                    }

                    nowPos = transform.position;

                    UpdateBar();

                    ResetGameObject(gameObject);
           
                }



                // Cleared for taps and drags alike: dragging is locked again and both guide lines
                // are hidden until the next long press.
                _bar = null;
                VirtualCCHelper.DragMode = true;
                if (VirtualCCHelper.VAncillaryLineObject != null)
                { 
                VirtualCCHelper.VAncillaryLineObject.transform.position = 
                    new Vector3(-10, VirtualCCHelper.VAncillaryLineObject.transform.position.y,VirtualCCHelper.VAncillaryLineObject.transform.position.z );
                }
                if (VirtualCCHelper.HAncillaryLineObject != null)
                {
                    VirtualCCHelper.HAncillaryLineObject.transform.position =
                        new Vector3(VirtualCCHelper.HAncillaryLineObject.transform.position.x, -10,  VirtualCCHelper.HAncillaryLineObject.transform.position.z);
                }
               
            }

        }

        /// <summary>
        /// The offset is the move along the free axis scaled by 1000. For example, oriPos.y 2.0 and
        /// nowPos.y 2.35 give 0.35, sent as 350, while PreData always carries offset 0 with the
        /// same alignment and reference side.
        /// </summary>
        private void UpdateBar()
        {
           
            if (_barType == LineBarType.Horizental)
            {
                refBarPos = RefBarPos.Down;
                offset = nowPos.y - oriPos.y ;
            }
            else if (_barType == LineBarType.Vertical)
            {
                refBarPos = RefBarPos.Left;
                offset = nowPos.x - oriPos.x ;
            }

            var data = new UIBarParameter();

           
            data.type = CommandType.Update_Bar;
            data.Bar = _bar;
            data.PreData.Align = _bar._barAlign;
            data.PreData.Offset = 0;
            data.PreData.RefBar = refBarPos;

            data.CurrentData.Align = _bar._barAlign;
            data.CurrentData.Offset = offset * 1000f;
            data.CurrentData.RefBar = refBarPos;
            data.TargetID = -1;
            // TargetID is the ReleationMap key whose value is this bar, -1 if none, and the last
            // match if several.
            foreach (var item in VirtualCCHelper.ReleationMap )
            {
                var m = item.Value as Bar;
                if (m != null && m == this._bar )
                {
                    data.TargetID = item.Key;
                }
            }
            ClickSignal.Dispatch(data);
        }

        /// <summary>
        /// Recursively makes every LineRenderer in the hierarchy black with sorting order 1,
        /// undoing SetGameObject.
        /// </summary>
        private void ResetGameObject(GameObject parentGameObject)
        {

            LineRenderer lineRenderer = parentGameObject.GetComponent<LineRenderer>();
            if (lineRenderer != null)
            {
                Material material = lineRenderer.material;
                if (material != null)
                {
                    material.SetColor("_Color", Color.black);
                }
                lineRenderer.sortingOrder = 1;
            }

            foreach (Transform item in parentGameObject.transform)
            {
                ResetGameObject(item.gameObject);
            }
        }
        /// <summary>
        /// Recursively makes every LineRenderer green with sorting order 10 so the selected bar
        /// draws above the others.
        /// </summary>
        private void SetGameObject(GameObject parentGameObject)
        {

            LineRenderer lineRenderer = parentGameObject.GetComponent<LineRenderer>();
            if (lineRenderer != null)
            {
                Material material = lineRenderer.material;
                if (material != null)
                {
                    material.SetColor("_Color", Color.green);
                }
                lineRenderer.sortingOrder = 10;
            }

            foreach (Transform item in parentGameObject.transform)
            {
                SetGameObject(item.gameObject);
            }
        }


    }
}
