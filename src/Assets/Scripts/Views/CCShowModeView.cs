/*
 * Handles the show-mode buttons and the corner toggle for the drawing scene. Each mode button
 * ignores a click on the mode already shown. Otherwise it sets Mode, which recolors the status
 * images and toggles the masks. It then destroys the window singleton's object and lets
 * DoEnterMode set the root group, the shared show mode, the 3D camera and the corner button. 2D
 * and 3D then dispatch UpdateBarSignal and post an "EnterMode" notification 0.05 s later; CAD
 * dispatches GenCadSignal instead. The corner toggle writes VirtualCCHelper.LoadCorner and walks
 * the frame tree from frame ID 0, rotating each "SideCorner" child or resetting it. Init must run
 * first, since it wires the buttons and caches the camera and text.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using UniRx;
using Assets.Scripts.Comm;
using DG.Tweening;
using UnityEngine.Events;
using System.Linq;
using Newtonsoft.Json;
using Assets.Scripts.Interface;
using RenderHome.Window;

namespace Assets.Scripts.Views
{
    /// <summary>
    /// Switches the drawing between 2D, 3D and CAD views and toggles corner detail. Mode is this
    /// view's own state, while VirtualCCHelper.GALSARENShowMode is the shared one, and the two differ in
    /// CAD.
    /// </summary>
    public class CCShowModeView : View
    {
        /// <summary>
        /// Dispatched by UpdateUI from Init, DoTwoMode and DoThreeMode; a switch to CAD never
        /// dispatches it.
        /// </summary>
        public Signal UpdateBarSignal = new Signal();
        /// <summary>
        /// Dispatched only by DoCADMode, after the CAD state has been entered.
        /// </summary>
        public Signal GenCadSignal = new Signal();

        /// <summary>
        /// This class never assigns None itself; if it is set from outside, all three status images
        /// show the unselected color and the masks are hidden.
        /// </summary>
        public enum InShowMode
        {
            TwoDMode,
            ThreeDMode,
            CADMode,
            None,
        }

        InShowMode mode;


        public InShowMode Mode
        {
            get { return this.mode; }
            // Every assignment repaints the status images and masks, even when the value is
            // unchanged.
            set
            {
                mode = value;
                UpdateShowMode();
            }
        }

        private bool isSelectStatus;

        public bool IsSelectStatus
        {
            get
            {
                return isSelectStatus;
            }

            // Every assignment shows or hides SelectPanel to match the new value.
            set
            {
                isSelectStatus = value;
                UpdateSelectPanel();
            }
        }

        public Image status2D;
        public Image status3D;
        public Image statusCAD;

        public GameObject SelectPanel;
        public GameObject Camera3DObj;
        /// <summary>
        /// Shown in 3D and CAD, hidden in 2D (see UpdateShowMode).
        /// </summary>
        public GameObject[] MasksObject;

        public Button twoBtn;
        public Button threeBtn;
        public Button cadBtn;
        Camera threeCamera;
        Button cornerBtn;
        public GameObject LoadCorner;
        Text loadCornerText;

        /// <summary>
        /// Local corner-toggle state that RefrenshCorner copies into VirtualCCHelper.LoadCorner;
        /// each successful mode switch sets it back to false.
        /// </summary>
        bool loadCorner;

        /// <summary>
        /// Setting Mode here bypasses the early-return handlers and does not call DoEnterMode. For
        /// that reason, Init sets the shared show mode and hides the 3D camera itself.
        /// </summary>
        internal void Init()
        {
            this.cornerBtn = LoadCorner.GetComponent<Button>();
            twoBtn.onClick.AddListener(this.DoTwoMode);
            threeBtn.onClick.AddListener(this.DoThreeMode);
            cadBtn.onClick.AddListener(this.DoCADMode);
            cornerBtn.onClick.AddListener(this.DoLoadCorner);

            threeCamera = Camera3DObj.GetComponent<Camera>();
            loadCornerText = LoadCorner.GetComponentInChildren<Text>();
            loadCorner = false;
            // With loadCorner false, this resets any SideCorner rotations under frame 0 to
            // identity, if that frame exists.
            RefrenshCorner();

            this.Mode = InShowMode.TwoDMode;
            IsSelectStatus = false;
            VirtualCCHelper.GALSARENShowMode = ShowMode.TwoDMode;

            Camera3DObj.SetActive(false);

            // The CAD button can be clicked only in the Windows player or the Windows editor; on
            // every other platform it is disabled.
            if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                cadBtn.interactable = true;
            }
            else
            {
                cadBtn.interactable = false;
            }

            this.UpdateUI();
        }

        public void DoTwoMode()
        {

            // Returning early avoids destroying the window object and reposting the notification
            // on a repeat click.
            if (this.Mode == InShowMode.TwoDMode)
                return;
            Mode = InShowMode.TwoDMode;

            // The object held by WindowGameObjectSingleton is destroyed through
            // AsyncGameObjectSingleton before the new mode is applied.
            AsyncGameObjectSingleton.GetInstance().DestroyObject(WindowGameObjectSingleton.GetInstance().gameObject);
            this.DoEnterMode(ShowMode.TwoDMode);

            // The 2D branch of DoEnterMode leaves loadCorner unchanged, so it is cleared here;
            // RefrenshCorner then resets the corner rotations to identity.
            this.loadCorner = false;
            RefrenshCorner();

            UpdateUI();
            // The "TwoMode" notification goes out through the coroutine after a 0.05 s wait, not
            // within this call.
            StartCoroutine(SendTwoModeMessage());
        }

        public void DoThreeMode()
        {
            if (this.Mode == InShowMode.ThreeDMode)
                return;
            Mode = InShowMode.ThreeDMode;

            AsyncGameObjectSingleton.GetInstance().DestroyObject(WindowGameObjectSingleton.GetInstance().gameObject);
            this.DoEnterMode(ShowMode.ThreeDMode);
            this.loadCorner = false;
            RefrenshCorner();
            UpdateUI();

            StartCoroutine(SendThreeModeMessage());
        }

        public void DoCADMode()
        {
            if (this.Mode == InShowMode.CADMode)
                return;
            Mode = InShowMode.CADMode;
            AsyncGameObjectSingleton.GetInstance().DestroyObject(WindowGameObjectSingleton.GetInstance().gameObject);
            this.DoEnterMode(ShowMode.CADMode);

            // CAD neither dispatches UpdateBarSignal nor posts an EnterMode notification;
            // GenCadSignal is its only outgoing event.
            GenCadSignal.Dispatch();

        }

        /// <summary>
        /// Opens or closes SelectPanel through the IsSelectStatus setter.
        /// </summary>
        public void DoOpenPanel(bool value)
        {
            this.IsSelectStatus = value;
        }

        void DoLoadCorner()
        {
            this.loadCorner = !this.loadCorner;
            RefrenshCorner();
        }

        void RefrenshCorner()
        {
            // The shared flag is written first, so it already holds the new state when the
            // rotations below are applied.
            VirtualCCHelper.LoadCorner = loadCorner;
            // The text component is looked up here if Init has not cached it yet.
            if (loadCornerText == null)
                loadCornerText = LoadCorner.GetComponentInChildren<Text>();
            if (loadCorner == true)
            {
                loadCornerText.color = VirtualCCHelper.SelectColor;
                // The root is the element with ID 0. If it is missing or not a Frame, no rotation
                // is applied, but the text color still changes.
                Frame rootFrame = VirtualCCHelper.GetCCBaseByID(0) as Frame;
                if (rootFrame != null)
                {
                    // Left and right corner bars are walked separately because their yaw signs
                    // differ. For example, a CornerAngle of 30 gives a right SideCorner a yaw of
                    // 30° and a left one a yaw of -30°.
                    this.UpdateChildLeftRot(rootFrame);
                    this.UpdateChildRightRot(rootFrame);
                }

            }
            else
            {
                loadCornerText.color = VirtualCCHelper.UnSelectColor;
                Frame rootFrame = VirtualCCHelper.GetCCBaseByID(0) as Frame;
                if (rootFrame != null)
                {
                    this.ResetUpdateChildRot(rootFrame);
                }
            }
        }

        void UpdateUI()
        {
            this.UpdateBarSignal.Dispatch();
        }

        void UpdateChildRightRot(Frame _baseFrame)
        {
            _baseFrame.CornerBarRightList.ForEach(x =>
            {
                if(x != null)
                {
                    // Transform.Find with a plain name searches only the direct children of
                    // AttachObject.
                    Transform sideCornerTran = x.AttachObject.transform.Find("SideCorner");
                    if (sideCornerTran != null)
                        sideCornerTran.transform.localRotation = Quaternion.Euler(0, x.CornerAngle, 0);
                }

                // Recurses into each frame attached to this corner bar, so corners in nested
                // frames turn as well.
                x.FrameList.ForEach(frame =>
                {
                    Frame childFrame = frame as Frame;
                    if (childFrame != null)
                    {
                        UpdateChildRightRot(childFrame);
                    }
                });
            });
        }

        void UpdateChildLeftRot(Frame _baseFrame)
        {
            _baseFrame.CornerBarLeftList.ForEach(x =>
            {
                if(x != null)
                {
                    Transform sideCornerTran = x.AttachObject.transform.Find("SideCorner");
                    if (sideCornerTran != null)
                        sideCornerTran.transform.localRotation = Quaternion.Euler(0, -x.CornerAngle, 0);
                }
                x.FrameList.ForEach(frame =>
                {
                    Frame childFrame = frame as Frame;
                    if (childFrame != null)
                    {
                        UpdateChildLeftRot(childFrame);
                    }
                });
            });
        }

        void ResetUpdateChildRot(Frame _baseFrame)
        {
            // Resetting uses CornerBarTotalList, not the separate left and right lists, and
            // restores every SideCorner found to identity; bars without an AttachObject are
            // skipped.
            _baseFrame.CornerBarTotalList.ForEach(x =>
            {
                if(x != null && x.AttachObject != null)
                {
                    Transform sideCornerTran = x.AttachObject.transform.Find("SideCorner");
                    if (sideCornerTran != null)
                        sideCornerTran.transform.localRotation = Quaternion.identity;
                }
                x.FrameList.ForEach(frame =>
                {
                    Frame childFrame = frame as Frame;
                    if (childFrame != null)
                    {
                        ResetUpdateChildRot(childFrame);
                    }
                });
            });
        }

        /// <summary>
        /// The LoadCorner button stays visible in 2D and CAD and is hidden only in 3D. Any other
        /// ShowMode value takes the last branch, which behaves like 3D except that the corner
        /// button stays visible.
        /// </summary>
        void DoEnterMode(ShowMode showMode)
        {
            if (showMode == ShowMode.CADMode)
            {
                VirtualCCHelper.RootGroupObject.SetActive(false);
                VirtualCCHelper.GALSARENShowMode = ShowMode.ThreeDMode;
                Camera3DObj.SetActive(true);
                loadCorner = false;
                RefrenshCorner();
                LoadCorner.SetActive(true);
            }
            else if (showMode == ShowMode.TwoDMode)
            {
                VirtualCCHelper.RootGroupObject.SetActive(true);
                VirtualCCHelper.GALSARENShowMode = ShowMode.TwoDMode;
                Camera3DObj.SetActive(false);
                LoadCorner.SetActive(true);
            }
            else if (showMode == ShowMode.ThreeDMode)
            {
                VirtualCCHelper.RootGroupObject.SetActive(true);
                VirtualCCHelper.GALSARENShowMode = ShowMode.ThreeDMode;
                Camera3DObj.SetActive(true);
                loadCorner = false;
                RefrenshCorner();
                LoadCorner.SetActive(false);
            }
            else
            {
                VirtualCCHelper.RootGroupObject.SetActive(true);
                VirtualCCHelper.GALSARENShowMode = ShowMode.ThreeDMode;
                Camera3DObj.SetActive(true);
                loadCorner = false;
                RefrenshCorner();
                LoadCorner.SetActive(true);
            }
        }

        private void UpdateShowMode()
        {
            // At most one status image gets SelectColor at a time.
            this.status2D.color = this.mode == InShowMode.TwoDMode ? VirtualCCHelper.SelectColor : VirtualCCHelper.UnSelectColor;
            this.status3D.color = this.mode == InShowMode.ThreeDMode ? VirtualCCHelper.SelectColor : VirtualCCHelper.UnSelectColor;
            this.statusCAD.color = this.mode == InShowMode.CADMode ? VirtualCCHelper.SelectColor : VirtualCCHelper.UnSelectColor;
            if (this.mode == InShowMode.ThreeDMode || this.mode == InShowMode.CADMode)
            {
                MasksObject.ToList().ForEach(item => item.SetActive(true));

            }
            else
            {
                MasksObject.ToList().ForEach(item => item.SetActive(false));

            }

        }

        private void UpdateSelectPanel()
        {
            this.SelectPanel.SetActive(this.isSelectStatus);
        }

        IEnumerator SendThreeModeMessage()
        {
            // Waits 0.05 s with WaitForSeconds (scaled time), then posts "EnterMode" with
            // "ThreeMode" through NotificationCenter; the coroutine stops if this behaviour's
            // object is deactivated or destroyed before then.
            yield return new WaitForSeconds(0.05f);
            NotificationCenter.DefaultCenter().PostNotification(this, "EnterMode", "ThreeMode");
        }

        IEnumerator SendTwoModeMessage()
        {
            yield return new WaitForSeconds(0.05f);
            NotificationCenter.DefaultCenter().PostNotification(this, "EnterMode", "TwoMode");
        }

    }
}
