/*
 * Runs a dialog for creating a frame. The user types a width and height in millimetres and picks
 * one of eight frame-type buttons; OK packs these into a FrameParameter and raises
 * OnFrameSizeDetermined. Awake wires the inputs and buttons once, and OnEnable resets the
 * highlight, the parameter and the OK guard each time the dialog opens. OK and Cancel both close
 * the dialog and hide BackGround, fading a CanvasGroup first if one is present.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using DG.Tweening;
using UGuiExtention;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIFrameCreateManager_Normal : MonoBehaviour
{
    /// <summary>
    /// Raised by OK with the filled parameter and a float that OK always passes as 0.
    /// </summary>
    public event Action<FrameParameter, float> OnFrameSizeDetermined;

    public Transform SelfGameObject;

    public GameObject BackGround;

    /// <summary>
    /// Holds the eight frame-type buttons so all of them can be greyed before one is marked.
    /// </summary>
    List<GameObject> frameButtonList;

    Button button_Normal;
    Button button_UnfilledCorner;
    Button button_TriangleRoof;
    Button button_BevelEdgeWindow;
    Button button_ConjoinedArc;
    Button button_ConjoinedArcSecond;
    Button button_ArcFrame;
    Button button_TriangleFrame;

    /// <summary>
    /// OnEnable does not reset these, so the last values typed persist between openings.
    /// </summary>
    float _widthMM = 2000;
    float _heightMM = 2000;

    /// <summary>
    /// Rebuilt in OnEnable. OnButtonClick sets its FrameType, and OK fills in the remaining fields.
    /// </summary>
    private FrameParameter _frameParameter;

    /// <summary>
    /// Set by the first OK after an opening, so a second click, for example during the 0.5 s fade,
    /// does not raise the event again.
    /// </summary>
    private bool _okRaised;

    private void Awake()
    {
        // A failed Find or missing component stops the wiring at that step and is only logged.
        // Later buttons then stay unhooked and frameButtonList is left partly filled.
        try
        {
            frameButtonList = new List<GameObject>();

            EventTriggerListener.Get(SelfGameObject.Find("Normal/WidthInputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfGameObject.Find("Normal/HeightInputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            // An empty field counts as 0, and text that fails to parse keeps the last value:
            // typing "12a" after "12" keeps 12. UniRx emits the field's current text on subscribe,
            // so an empty field at Awake replaces the 2000 default with 0.
            SelfGameObject.Find("Normal/WidthInputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) _widthMM = parsed; });
            SelfGameObject.Find("Normal/HeightInputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) _heightMM = parsed; });
            SelfGameObject.Find("ButtonGroup/OK").GetComponent<Button>().OnClickAsObservable().Subscribe(_ => OnButtonOk());
            SelfGameObject.Find("ButtonGroup/Cancel").GetComponent<Button>().OnClickAsObservable().Subscribe(_ => OnButtonCancel());

            button_Normal = SelfGameObject.Find("FrameGroup/FrameTypes/Group/Normal").GetComponent<Button>();
            button_UnfilledCorner = SelfGameObject.Find("FrameGroup/FrameTypes/Group/UnfilledCorner").GetComponent<Button>();
            button_BevelEdgeWindow = SelfGameObject.Find("FrameGroup/FrameTypes/Group/BevelEdgeWindow").GetComponent<Button>();
            button_TriangleRoof = SelfGameObject.Find("FrameGroup/FrameTypes/Group/TriangleRoof").GetComponent<Button>();
            button_ConjoinedArc = SelfGameObject.Find("FrameGroup/FrameTypes/Group/ConjoinedArc").GetComponent<Button>();
            button_ConjoinedArcSecond = SelfGameObject.Find("FrameGroup/FrameTypes/Group/ConjoinedArcSecond").GetComponent<Button>();
            button_ArcFrame = SelfGameObject.Find("FrameGroup/FrameTypes/Group/ArcFrame").GetComponent<Button>();
            button_TriangleFrame = SelfGameObject.Find("FrameGroup/FrameTypes/Group/TriangleFrame").GetComponent<Button>();

            // Each listener passes its own button's GameObject, whose name then selects the frame
            // type.
            button_Normal.onClick.AddListener(delegate { OnButtonClick(button_Normal.gameObject); });
            button_UnfilledCorner.onClick.AddListener(delegate { OnButtonClick(button_UnfilledCorner.gameObject); });
            button_BevelEdgeWindow.onClick.AddListener(delegate { OnButtonClick(button_BevelEdgeWindow.gameObject); });
            button_TriangleRoof.onClick.AddListener(delegate { OnButtonClick(button_TriangleRoof.gameObject); });
            button_ConjoinedArc.onClick.AddListener(delegate { OnButtonClick(button_ConjoinedArc.gameObject); });
            button_ConjoinedArcSecond.onClick.AddListener(delegate { OnButtonClick(button_ConjoinedArcSecond.gameObject); });
            button_ArcFrame.onClick.AddListener(delegate { OnButtonClick(button_ArcFrame.gameObject); });
            button_TriangleFrame.onClick.AddListener(delegate { OnButtonClick(button_TriangleFrame.gameObject); });

            frameButtonList.Add(button_Normal.gameObject);
            frameButtonList.Add(button_UnfilledCorner.gameObject);
            frameButtonList.Add(button_BevelEdgeWindow.gameObject);
            frameButtonList.Add(button_TriangleRoof.gameObject);
            frameButtonList.Add(button_ConjoinedArc.gameObject);
            frameButtonList.Add(button_ConjoinedArcSecond.gameObject);
            frameButtonList.Add(button_ArcFrame.gameObject);
            frameButtonList.Add(button_TriangleFrame.gameObject);
        }
        catch (Exception e)
        {
            Debug.LogError("Awake Error:" + e);
        }
    }

    /// <summary>
    /// Greys all eight buttons, paints the clicked one red, and maps the clicked object's name to a
    /// FrameType. A name with no case, such as a renamed button, falls back to Normal.
    /// </summary>
    void OnButtonClick(GameObject gameObject)
    {
        frameButtonList.ForEach(x => { Image image = x.GetComponent<Image>(); image.color = new Color(0.754f, 0.754f, 0.754f); });
        gameObject.GetComponent<Image>().color = new Color(1.0f, 0f, 0f, 1.0f);
        switch (gameObject.name)
        {
            case "Normal":
                _frameParameter.FrameType = FrameType.Normal;
                break;
            case "UnfilledCorner":
                _frameParameter.FrameType = FrameType.UnfilledCorner;
                break;
            case "DoorWindow":
                _frameParameter.FrameType = FrameType.DoorWindow;
                break;
            case "SeparationArc":
                _frameParameter.FrameType = FrameType.SeparationArc;
                break;
            case "ConjoinedArc":
                _frameParameter.FrameType = FrameType.ConjoinedArc;
                break;
            case "ConjoinedArcSecond":
                _frameParameter.FrameType = FrameType.ConjoinedArcSecond;
                break;
            case "TriangleRoof":
                _frameParameter.FrameType = FrameType.TriangleRoof;
                break;
            case "BevelEdgeWindow":
                _frameParameter.FrameType = FrameType.BevelEdgeWindow;
                break;
            case "ArcFrame":
                _frameParameter.FrameType = FrameType.ArcFrame;
                break;
            case "TriangleFrame":
                _frameParameter.FrameType = FrameType.TriangleFrame;
                break;
            default:
                _frameParameter.FrameType = FrameType.Normal;
                break;
        }
    }

    /// <summary>
    /// Closes without raising the event. After a fade, deactivation waits for the 0.5 s tween to
    /// complete.
    /// </summary>
    private void OnButtonCancel()
    {
        CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.DOFade(0, 0.5f).OnComplete(() => { BackGround.SetActive(false); this.gameObject.SetActive(false); });
        }
        else
        {
            BackGround.SetActive(false); this.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Every frame made here has P1MM at zero and DependOnID at -1. ProductID is read when OK is
    /// clicked.
    /// </summary>
    private void OnButtonOk()
    {
        if (_okRaised)
        {
            return;
        }
        _okRaised = true;
        _frameParameter.type = CommandType.Create_Frame;
        _frameParameter.P1MM = Vector2.zero;
        _frameParameter.WidthMM = _widthMM;
        _frameParameter.HeightMM = _heightMM;
        _frameParameter.ProductID = VirtualCCHelper.CurrentProductID;
        _frameParameter.DependOnID = -1;
        // The event is raised before the fade starts, so subscribers receive the parameter while
        // the dialog is still visible.
        if (this.OnFrameSizeDetermined != null)
        {
            this.OnFrameSizeDetermined(_frameParameter, 0);
        }
        CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.DOFade(0, 0.5f).OnComplete(() => { BackGround.SetActive(false); this.gameObject.SetActive(false); });
        }
        else
        {
            BackGround.SetActive(false); this.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        BackGround.SetActive(true);
        _okRaised = false;
        frameButtonList.ForEach(x => { Image image = x.GetComponent<Image>(); image.color = new Color(0.754f, 0.754f, 0.754f); });
        button_Normal.GetComponent<Image>().color = new Color(1.0f, 0f, 0f, 1.0f);
        // Starts at 2000 by 2000 with type Normal, matching the red Normal button. OK later
        // overwrites the size with the typed values.
        _frameParameter = new FrameParameter(Vector2.zero, 2000, 2000, FrameJoinType.Null, FrameJoinPos.Null, FrameType.Normal, DoorWindowType.Null);
    }
}
