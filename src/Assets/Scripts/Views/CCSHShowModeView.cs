/*
 * Switches the scene between 2D and 3D display. The mediator initialises the view and forwards its
 * UpdateBarSignal to the global MS_AnyUpdateBar. The view registers itself with
 * VirtualSunHouseHelper in Awake; Init then wires the two buttons, reads the 3D camera from the
 * helper and forces 2D. Each switch swaps button sprites, sets the shared mode, recalculates every
 * AnyFrame, toggles the 3D camera, reflection intensity and mask, dispatches the update signal,
 * and after a short delay posts an EnterMode notification with ThreeMode or TwoMode.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using Assets.Scripts;
using Assets.Scripts.Comm;
using Assets.Scripts.Comm.Base;
using Assets.Scripts.Signals;
using Assets.Scripts.Comm.Scripts;
using DestMath;
using DG.Tweening;
using strange.extensions.signal.impl;
using UniRx;

namespace Assets.Scripts.Views
{
    public class CCSHShowModeMediator : Mediator
    {
        [Inject]
        public CCSHShowModeView ccShowModeView { get; set; }
        [Inject]
        public MS_AnyUpdateBar ms_UpdateBar {
            get;
            set;
        }

        public override void OnRegister()
        {
            ccShowModeView.Init();
            ccShowModeView.UpdateBarSignal.AddListener(DoUpdateBar);
        }
        /// <summary>
        /// Relays the view's local signal so other views refresh after a mode change.
        /// </summary>
        private void DoUpdateBar()
        {
            ms_UpdateBar.Dispatch();
        }
    }
    /// <summary>
    /// Switches between 2D and 3D. The current mode lives in VirtualSunHouseHelper.GALSARENShowMode,
    /// which also guards against re-entry.
    /// </summary>
    public class CCSHShowModeView : View
    {
        public GameObject MaskObject;
        public GameObject TwoObject;
        public GameObject ThreeObject;
        public Sprite TwoUnSelect;
        public Sprite TwoSelect;
        public Sprite ThreeUnSelect;
        public Sprite ThreeSelect;

        private Button twoBtn;
        private Button threeBtn;

        private Image twoImg;
        private Image threeImg;

        private Camera threeCamera;
        private GameObject threeDCameraObject;

        /// <summary>
        /// Dispatched from UpdateUI after each mode change; the mediator relays it globally.
        /// </summary>
        public Signal UpdateBarSignal = new Signal();

        // Use this for initialization
        private void Awake()
        {
            // Awake runs before the mediator's Init, so other code can reach this view through the
            // helper early.
            VirtualSunHouseHelper.CCShowModeView = this;
        }


        internal void Init()
        {
            //按钮默认状态为2D
            twoBtn = TwoObject.GetComponent<Button>();
            threeBtn = ThreeObject.GetComponent<Button>();

            if (twoBtn != null)
            {
                twoBtn.onClick.AddListener(DoTwoMode);
            }

            if (threeBtn != null)
            {
                threeBtn.onClick.AddListener(DoThreeMode);
            }

            twoImg = TwoObject.GetComponent<Image>();
            threeImg = ThreeObject.GetComponent<Image>();

            //取得摄像机
            threeCamera = VirtualSunHouseHelper.CameraThree;
            // The camera references are read once here, so the helper must already hold them when
            // Init runs.
            threeDCameraObject = VirtualSunHouseHelper.CameraThreeObject;


            //初始化为2d
            InitTwoMode();
        }

        //进入三维模式
        public void DoThreeMode()
        {
            //防止因为穿过响应链导致的递归
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.ThreeDMode)
            {
                return;
            }

            //设置按钮图示
            twoImg.sprite = TwoUnSelect;
            // Mode is set before Update3D, so each frame's ReCal runs with the new mode already
            // stored.
            threeImg.sprite = ThreeSelect;
            //激活三D状态
            VirtualSunHouseHelper.GALSARENShowMode = ShowMode.ThreeDMode;

            //刷新三D属性
            Update3D();

            //开启三D状态环境（摄像机depth为2,在场景中激活摄像头），反射面强度改为0.85
            threeDCameraObject.SetActive(true);
            // Depth 2 makes the 3D camera render after lower-depth cameras; 2D mode sets it back
            // to 0.
            threeCamera.depth = 2;
            RenderSettings.reflectionIntensity = 0.85f;

            MaskObject.SetActive(true);


            UpdateUI();

            // The notification is posted 0.05 s later from a coroutine, after this method, and
            // with it the update signal dispatch, has finished.
            StartCoroutine(SendThreeModeMessage());
        }

        // 进入二维模式
        private void DoTwoMode()
        {
            //防止因为穿过响应链导致的递归
            if (VirtualSunHouseHelper.GALSARENShowMode == ShowMode.TwoDMode)
            {
                return;
            }
            //设置按钮图示
            twoImg.sprite = TwoSelect;
            threeImg.sprite = ThreeUnSelect;
            //激活二D状态
            VirtualSunHouseHelper.GALSARENShowMode = ShowMode.TwoDMode;

            //刷新三D属性
            Update3D();

            //关闭三D状态环境（摄像机depth为0,反射面强度改为0）
            threeCamera.depth = 0.0f;
            // These steps mirror the 3D branch: depth 0, camera object off, no reflections, mask
            // hidden.
            threeDCameraObject.SetActive(false);
            RenderSettings.reflectionIntensity = 0f;

            MaskObject.SetActive(false);

            UpdateUI();

            StartCoroutine(SendTwoModeMessage());
        }

        //刷新内存中三维属性
        private void Update3D()
        {
            //找出所有框架，刷新参数
            foreach (var item in VirtualSunHouseHelper.GALSARENObjectScript)
            {
                // Entries are filtered by their TypeName string; the cast and null check skip any
                // whose object is not really an AnyFrame.
                if (item.Value.TypeName == "AnyFrame")
                {
                    var nwFrame = item.Value as Assets.Scripts.Comm.AnyFrame;
                    if (nwFrame != null)
                    {
                        nwFrame.ReCal();
                    }
                }
            }
        }
        //在当前视图下初始二维模式
        private void InitTwoMode()
        {
            //设置按钮图示
            twoImg.sprite = TwoSelect;
            // Unlike DoTwoMode this has no re-entry guard, no frame recalculation and no
            // notification; it forces 2D whatever the current mode is.
            threeImg.sprite = ThreeUnSelect;
            //激活二D状态
            VirtualSunHouseHelper.GALSARENShowMode = ShowMode.TwoDMode;

            //关闭三D状态环境（摄像机depth为0,反射面强度改为0）
            threeCamera.depth = 0.0f;
            threeDCameraObject.SetActive(false);
            RenderSettings.reflectionIntensity = 0f;

            MaskObject.SetActive(false);

            UpdateUI();
        }

        //显示模式改变后，其他界面的必须刷新
        private void UpdateUI()
        {
            UpdateBarSignal.Dispatch();
        }

        //发送三D模式通知
        private IEnumerator SendThreeModeMessage()
        {
            // Waiting 0.05 s pushes the post to a later frame.
            yield return new WaitForSeconds(0.05f);
            NotificationCenter.DefaultCenter().PostNotification(this, "EnterMode", "ThreeMode");
        }

        //发送二D模式通知
        private IEnumerator SendTwoModeMessage()
        {
            yield return new WaitForSeconds(0.05f);
            NotificationCenter.DefaultCenter().PostNotification(this, "EnterMode", "TwoMode");
        }

    }
}
