/*
 * Scene entry point for the drawing context. It copies the scene references assigned in the
 * Inspector into static fields on VirtualCCHelper and then creates the CCContext that runs the
 * rest of the setup.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Views;
using DG.Tweening;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DrawBootstrap : ContextView
{
    public GameObject RootGroupObject;//画图工程画布
    public GameObject EventObject;//储存产品实体

    public GameObject UGUIObject;
    public GameObject BackgroundObject;
    public GameObject VAncillaryLineObject;
    public GameObject HAncillaryLineObject;

    public GameObject Camera2DObject;
    public GameObject Camera3DObject;
    public GameObject CaptureCameraObject;
    public GameObject CameraRoomObject;

    public GameObject GUIMenuObject;
    public GameObject MenuFrameObject;

    public EventSystem EventSystem;
    public GraphicRaycaster GraphicRaycaster;
    public CCShowModeView ccShowModeView;

    /// <summary>
    /// InitGameObject must come first. Constructing CCContext starts it at once, so the static
    /// references have to be in place before the bindings and the MS_Init command run.
    /// </summary>
    private void Awake()
    {
        InitGameObject();

        context = new CCContext(this);

    }

    /// <summary>
    /// Each reference is copied as it stands, including null for slots left empty. Only the two
    /// ancillary line objects are checked for null before use.
    /// </summary>
    private void InitGameObject()
    {
        VirtualCCHelper.RootGroupObject = RootGroupObject;
        VirtualCCHelper.EventObject = EventObject;
        VirtualCCHelper.GUIMenuObject = GUIMenuObject;
        VirtualCCHelper.UGUIObject = UGUIObject;
        VirtualCCHelper.BackgroundObject = BackgroundObject;
        VirtualCCHelper.MenuFrameObject = MenuFrameObject;

        VirtualCCHelper.EventSystem = EventSystem;
        VirtualCCHelper.GraphicRaycaster = GraphicRaycaster;

        VirtualCCHelper.Camera2DObject = Camera2DObject;
        VirtualCCHelper.Camera3DObject = Camera3DObject;
        VirtualCCHelper.CameraCaptureObject = CaptureCameraObject;

        VirtualCCHelper.ccShowModeView = ccShowModeView;

        VirtualCCHelper.VAncillaryLineObject = VAncillaryLineObject;

        if (null != VirtualCCHelper.VAncillaryLineObject)
        {
            // Tweens the vertical line to world x of -10 over 0.1 seconds without integer
            // snapping. The horizontal line below does the same on y.
            VirtualCCHelper.VAncillaryLineObject.transform.DOMoveX(-10,0.1f, false);
        }

        VirtualCCHelper.HAncillaryLineObject = HAncillaryLineObject;
        if (null != VirtualCCHelper.HAncillaryLineObject)
        {
            VirtualCCHelper.HAncillaryLineObject.transform.DOMoveY(-10, 0.1f, false);

        }
    }
}
