/*
 * Drawing scene entry point. It hands the panels, editing objects, UI event components, views and
 * cameras set in the inspector to static fields on VirtualSunHouseHelper. After that it creates
 * the scene's CCSHContext, so code started by that context can reach these objects through the
 * helper.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using strange.extensions.context.impl;
using DG.Tweening;
using Assets.Scripts.Comm;
using Aliyun.OSS;
using Assets.Scripts.Interface;
using Assets.Scripts.Views;
using HighlightingSystem;

public class DrawAnyFrameBootstrap : ContextView {

    public GameObject RootGroup;
    public GameObject BackgroundPanel;
    public GameObject ResetConfirmObject;
    public GameObject SaveConfirmObject;
    public GameObject GUIArcUniform;
    public GameObject ModiBarObject;
    public GameObject ModiLeafObject;
    public GameObject ModiDoubleLeafObject;
    public GameObject ModiBarAncillaryObject;
    public GameObject ModiFrameBarObject;
    public GameObject ModiPosPointObject;
    public GameObject ModiFrameValueObject;
    public GameObject CameraThreeObject;
    public EventSystem UIEventSystem;
    public GraphicRaycaster UIGraphicRaycaster;
    /// <summary>
    /// Of these view references, only the centre view and the capture view are passed on to the
    /// helper below.
    /// </summary>
    public CCSHCenterView CCCenterView;
    public CCSHShowModeView CCShowModeView;
    public CCSHCaptureView CCcaptureCameraView;
    public Camera CameraTwo;
    public Camera CameraThree;
    private void Awake()
    {
        // These assignments come before the context is created, because the context's commands and
        // mediators read the objects from the helper rather than from this component.
        VirtualSunHouseHelper.RootGroup = RootGroup;
        VirtualSunHouseHelper.BackgroundPanel = BackgroundPanel;
        VirtualSunHouseHelper.ResetConfirmObject = ResetConfirmObject;
        VirtualSunHouseHelper.SaveConfirmObject = SaveConfirmObject;
        VirtualSunHouseHelper.GUIArcUniform = GUIArcUniform;
        VirtualSunHouseHelper.ModiBarObject = ModiBarObject;
        VirtualSunHouseHelper.ModiLeafObject = ModiLeafObject;
        VirtualSunHouseHelper.ModiDoubleLeafObject = ModiDoubleLeafObject;
        VirtualSunHouseHelper.ModiBarAncillaryObject = ModiBarAncillaryObject;
        VirtualSunHouseHelper.ModiFrameBarObject = ModiFrameBarObject;
        VirtualSunHouseHelper.ModiPosPointObject = ModiPosPointObject;
        VirtualSunHouseHelper.ModiFrameValueObject = ModiFrameValueObject;
        VirtualSunHouseHelper.CameraThreeObject = CameraThreeObject;
        VirtualSunHouseHelper.UIEventSystem = UIEventSystem;
        VirtualSunHouseHelper.UIGraphicRaycaster = UIGraphicRaycaster;
        VirtualSunHouseHelper.CCCenterView = CCCenterView;
        // The capture view from the CCcaptureCameraView field is stored under the helper's
        // CCCaptureView name.
        VirtualSunHouseHelper.CCCaptureView = CCcaptureCameraView;
        VirtualSunHouseHelper.CameraTwo = CameraTwo;
        VirtualSunHouseHelper.CameraThree = CameraThree;
        // Creating the context starts the scene's bindings with this view as its root.
        context = new CCSHContext(this);
    }
}
