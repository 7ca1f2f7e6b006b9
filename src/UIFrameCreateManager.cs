/*
 * Runs a dialog that adds a frame next to existing frames. The user picks a frame type, a side and
 * a join style, and enters a width, a height and a corner angle. Awake finds the child controls by
 * path and sends their clicks and text changes into private fields, and OnEnable resets the
 * highlights and defaults each time the dialog is shown. On OK, CalWidthHeight and then CalP1Pt
 * work out the width and the start point from the frames reachable from
 * VirtualCCHelper.ReleationMap entry 0. The results are copied into a FrameParameter,
 * OnFrameSizeDetermined is raised, and the dialog fades out.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Interface;
using Assets.Scripts.Models;
using Assets.Scripts.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UGuiExtention;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using Assets.Scripts.SystemComm;
using UnityEngine.EventSystems;

/// <summary>
/// SelfGameObject must contain every child path looked up in Awake. BackGround is switched on in
/// OnEnable and hidden together with this object whenever the dialog closes.
/// </summary>
public class UIFrameCreateManager : MonoBehaviour
{
    #region Vars
    public Transform SelfGameObject;
    /// <summary>
    /// Raised once per accepted OK. It passes the filled FrameParameter and the entered corner
    /// angle, which is 90 unless the user changed it.
    /// </summary>
    public event Action<FrameParameter, float> OnFrameSizeDetermined;

    /// <summary>
    /// These lists exist only so that a click or OnEnable can repaint every button of a group
    /// before highlighting one; their order does not matter.
    /// </summary>
    List<GameObject> frameButtonList;
    Button button_Normal, button_UnfilledCorner, button_TriangleRoof, button_BevelEdgeWindow,
        button_ConjoinedArc, button_ConjoinedArcSecond, button_ArcFrame, button_TriangleFrame;


    /// <summary>
    /// Shown only while one of the two corner join types is selected.
    /// </summary>
    public GameObject Panel_CornerGroup;
    public Dropdown ArrorGroup;
    List<GameObject> frameJoinTypeList;
    Button button_SeparationWithJoinObject, button_SeparationWithOutJoinObject, button_MiddleInFrameObject,
         button_WithOutFrameCornerObject, button_WithFrameCornerObject;

    /// <summary>
    /// Starts at -1 and is set only by CalP1Pt once a root frame exists. OnEnable does not reset
    /// it, so a later opening with no root frame sends the last value again.
    /// </summary>
    int _dependOnID = -1;
    Vector2 _p1MM;
    /// <summary>
    /// Only read from the corner angle field and passed as the event's second argument; it is never
    /// copied into the FrameParameter.
    /// </summary>
    float _cornerAngle = 90f;
    /// <summary>
    /// Width and height are in millimetres. The 2000 defaults apply until the fields are edited,
    /// and OnEnable does not reset them, so they carry over between openings.
    /// </summary>
    float _widthMM = 2000f;
    float _heightMM = 2000;
    FrameParameter _frameParameter;
    FrameJoinType _frameJoinType;
    FrameJoinPos _frameJoinPos;
    /// <summary>
    /// Set by the first OK so that further clicks during the 0.5 s fade are ignored; OnEnable
    /// clears it.
    /// </summary>
    bool _isClosing;

    public GameObject BackGround;
    #endregion

    #region Function
    private void Awake()
    {
        // Transform.Find returns null for a missing path, and the next member access then throws.
        // The catch logs that exception, and every wiring step after the failing one is skipped.
        try
        {
            _frameJoinType = FrameJoinType.Null;
            _frameJoinPos = FrameJoinPos.Null;
            _p1MM = Vector2.zero;
            frameButtonList = new List<GameObject>();
            frameJoinTypeList = new List<GameObject>();

            // Clicks on the three input fields are also forwarded to VirtualCCHelper.DoMouseClick.
            EventTriggerListener.Get(SelfGameObject.Find("ParameterGroup/Normal/WidthInputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfGameObject.Find("ParameterGroup/Normal/HeightInputField").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);
            EventTriggerListener.Get(SelfGameObject.Find("ParameterGroup/CornerGroup/CornerAngle").gameObject).OnMouseClick.AddListener(VirtualCCHelper.DoMouseClick);

            // Empty text counts as 0. Other text that does not parse as a float under the current
            // culture keeps the last value.
            SelfGameObject.Find("ParameterGroup/Normal/WidthInputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) _widthMM = parsed; });
            SelfGameObject.Find("ParameterGroup/Normal/HeightInputField").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) _heightMM = parsed; });
            SelfGameObject.Find("ParameterGroup/CornerGroup/CornerAngle").GetComponent<InputField>().OnValueChangedAsObservable().Subscribe(value => { float parsed; if (float.TryParse(value == string.Empty ? "0" : value, out parsed)) _cornerAngle = parsed; });

            // Each frame-type button passes its own GameObject to OnButtonClick, which switches on
            // the object's name, so renaming a child in the hierarchy changes the chosen
            // FrameType.
            button_Normal = SelfGameObject.Find("FrameGroup/FrameTypes/Group/Normal").GetComponent<Button>();
            button_UnfilledCorner = SelfGameObject.Find("FrameGroup/FrameTypes/Group/UnfilledCorner").GetComponent<Button>();
            button_BevelEdgeWindow = SelfGameObject.Find("FrameGroup/FrameTypes/Group/BevelEdgeWindow").GetComponent<Button>();
            button_TriangleRoof = SelfGameObject.Find("FrameGroup/FrameTypes/Group/TriangleRoof").GetComponent<Button>();
            button_ConjoinedArc = SelfGameObject.Find("FrameGroup/FrameTypes/Group/ConjoinedArc").GetComponent<Button>();
            button_ConjoinedArcSecond = SelfGameObject.Find("FrameGroup/FrameTypes/Group/ConjoinedArcSecond").GetComponent<Button>();
            button_ArcFrame = SelfGameObject.Find("FrameGroup/FrameTypes/Group/ArcFrame").GetComponent<Button>();
            button_TriangleFrame = SelfGameObject.Find("FrameGroup/FrameTypes/Group/TriangleFrame").GetComponent<Button>();
            button_Normal.onClick.AddListener(() => { OnButtonClick(button_Normal.gameObject); });
            button_UnfilledCorner.onClick.AddListener(() => { OnButtonClick(button_UnfilledCorner.gameObject); });
            button_BevelEdgeWindow.onClick.AddListener(() => { OnButtonClick(button_BevelEdgeWindow.gameObject); });
            button_TriangleRoof.onClick.AddListener(() => { OnButtonClick(button_TriangleRoof.gameObject); });
            button_ConjoinedArc.onClick.AddListener(() => { OnButtonClick(button_ConjoinedArc.gameObject); });
            button_ConjoinedArcSecond.onClick.AddListener(() => { OnButtonClick(button_ConjoinedArcSecond.gameObject); });
            button_ArcFrame.onClick.AddListener(() => { OnButtonClick(button_ArcFrame.gameObject); });
            button_TriangleFrame.onClick.AddListener(() => { OnButtonClick(button_TriangleFrame.gameObject); });

            frameButtonList.Add(button_Normal.gameObject);
            frameButtonList.Add(button_UnfilledCorner.gameObject);
            frameButtonList.Add(button_BevelEdgeWindow.gameObject);
            frameButtonList.Add(button_TriangleRoof.gameObject);
            frameButtonList.Add(button_ConjoinedArc.gameObject);
            frameButtonList.Add(button_ConjoinedArcSecond.gameObject);
            frameButtonList.Add(button_ArcFrame.gameObject);
            frameButtonList.Add(button_TriangleFrame.gameObject);
            // The five join-type buttons work the same way through OnFrameJoinTypeClick.
            // RefrenshJoinType changes whether they can be clicked.
            button_SeparationWithJoinObject = SelfGameObject.Find("ParameterGroup/FrameJoinGroup/SeparationWithJoin").GetComponent<Button>();
            button_SeparationWithOutJoinObject = SelfGameObject.Find("ParameterGroup/FrameJoinGroup/SeparationWithOutJoin").GetComponent<Button>();
            button_MiddleInFrameObject = SelfGameObject.Find("ParameterGroup/FrameJoinGroup/MiddleInFrame").GetComponent<Button>();
            button_WithOutFrameCornerObject = SelfGameObject.Find("ParameterGroup/FrameJoinGroup/WithOutFrameCorner").GetComponent<Button>();
            button_WithFrameCornerObject = SelfGameObject.Find("ParameterGroup/FrameJoinGroup/WithFrameCorner").GetComponent<Button>();
            button_SeparationWithJoinObject.onClick.AddListener(() => { OnFrameJoinTypeClick(button_SeparationWithJoinObject.gameObject); });
            button_SeparationWithOutJoinObject.onClick.AddListener(() => { OnFrameJoinTypeClick(button_SeparationWithOutJoinObject.gameObject); });
            button_MiddleInFrameObject.onClick.AddListener(() => { OnFrameJoinTypeClick(button_MiddleInFrameObject.gameObject); });
            button_WithOutFrameCornerObject.onClick.AddListener(() => { OnFrameJoinTypeClick(button_WithOutFrameCornerObject.gameObject); });
            button_WithFrameCornerObject.onClick.AddListener(() => { OnFrameJoinTypeClick(button_WithFrameCornerObject.gameObject); });

            frameJoinTypeList.Add(button_SeparationWithJoinObject.gameObject);
            frameJoinTypeList.Add(button_SeparationWithOutJoinObject.gameObject);
            frameJoinTypeList.Add(button_MiddleInFrameObject.gameObject);
            frameJoinTypeList.Add(button_WithOutFrameCornerObject.gameObject);
            frameJoinTypeList.Add(button_WithFrameCornerObject.gameObject);
            // Hidden at start because the default join type set in OnEnable is not a corner type.
            Panel_CornerGroup.SetActive(false);

            // The dropdown is optional here, but OnEnable writes to ArrorGroup.value without this
            // check.
            if (ArrorGroup != null)
            {
                ArrorGroup.onValueChanged.AddListener(DoArrowGroup);

            }

            SelfGameObject.Find("ButtonGroup/OK").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                OnButtonOk();
            });
            SelfGameObject.Find("ButtonGroup/Cancel").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
            {
                OnButtonCancel();
            });
        }
        catch (Exception ex)
        {
            Debug.LogError("Awake Error:" + ex);
        }
    }

    /// <summary>
    /// Maps dropdown index 0 to Right, 1 to Left, 2 to Top and 3 to Bottom; any other index also
    /// gives Right. It then recomputes which join types are allowed for the new side.
    /// </summary>
    private void DoArrowGroup(int value)
    {
        if (value == 0)
            _frameJoinPos = FrameJoinPos.Right;
        else if (value == 1)
            _frameJoinPos = FrameJoinPos.Left;
        else if (value == 2)
            _frameJoinPos = FrameJoinPos.Top;
        else if (value == 3)
            _frameJoinPos = FrameJoinPos.Bottom;
        else
            _frameJoinPos = FrameJoinPos.Right;

        RefrenshJoinType();
    }

    /// <summary>
    /// First re-enables all five join buttons, so that limits left over from an earlier side or
    /// frame type are cleared.
    /// </summary>
    private void RefrenshJoinType()
    {
        button_SeparationWithJoinObject.interactable = true;
        button_SeparationWithOutJoinObject.interactable = true;
        button_MiddleInFrameObject.interactable = true;
        button_WithOutFrameCornerObject.interactable = true;
        button_WithFrameCornerObject.interactable = true;

        //开启角码与否
        if (_frameJoinPos == FrameJoinPos.Top || _frameJoinPos == FrameJoinPos.Bottom)
        {
            // Top and Bottom joins never offer the two corner options. For Arc and Triangle frames
            // the middle-in-frame option is also turned off. The current _frameJoinType is left as
            // it is.
            button_WithOutFrameCornerObject.interactable = false;
            button_WithFrameCornerObject.interactable = false;

            if (_frameParameter.FrameType == FrameType.ArcFrame
                || _frameParameter.FrameType == FrameType.TriangleFrame)
            {
                button_MiddleInFrameObject.interactable = false;
            }
        }
    }

    /// <summary>
    /// 取消
    /// </summary>
    private void OnButtonCancel()
    {
        // With a CanvasGroup the dialog fades to alpha 0 over 0.5 s and is deactivated in the
        // completion callback; without one it closes at once.
        CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (canvasGroup != null)
        {
            canvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }
        else
        {
            BackGround.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 窗体尺寸确定之后，通知外界。
    /// </summary>
    private void OnButtonOk()
    {
        // OnEnable resets the guard, so OK works again each time the dialog is reopened.
        if (_isClosing)
            return;
        _isClosing = true;

        // Width must be settled before the start point, because CalP1Pt subtracts _widthMM when
        // placing a frame on the Left.
        CalWidthHeight();
        CalP1Pt();

        // Every join and placement field is overwritten here, so the values given to the
        // constructor in OnEnable are not the ones sent. FrameType is not set here and keeps what
        // OnButtonClick or OnEnable chose.
        _frameParameter.type = CommandType.Create_Frame;
        _frameParameter.P1MM = _p1MM;
        _frameParameter.WidthMM = _widthMM;
        _frameParameter.HeightMM = _heightMM;
        _frameParameter.FrmJoinType = _frameJoinType;
        _frameParameter.FrmJoinPos = _frameJoinPos;
        _frameParameter.ProductID = VirtualCCHelper.CurrentProductID;
        _frameParameter.DependOnID = _dependOnID;

        // The event fires before the close starts, so handlers run while the dialog is still
        // active.
        if (OnFrameSizeDetermined != null)
        {
            OnFrameSizeDetermined(_frameParameter, _cornerAngle);
        }

        //close
        CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        // The same close sequence as OnButtonCancel.
        if (canvasGroup != null)
        {
            canvasGroup.DOFade(0, 0.5f).OnComplete(() =>
            {
                BackGround.SetActive(false);
                this.gameObject.SetActive(false);
            });
        }
        else
        {
            BackGround.SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only Arc and Triangle frames change the width; for every other type the typed width is kept.
    /// The DoorWindow branch is empty.
    /// </summary>
    private void CalWidthHeight()
    {
        //计算门窗的宽度和高度
        if (_frameParameter.FrameType == FrameType.DoorWindow)
        {

        }
        //计算弧形和三角形的宽度和高度
        else if (_frameParameter.FrameType == FrameType.ArcFrame || _frameParameter.FrameType == FrameType.TriangleFrame)
        {
            //把L1的宽度直接赋过来就可以了，
            CCBase ccBase = VirtualCCHelper.GetCCBaseByGameObject(VirtualCCHelper.GetCurrentTouch());
            // With no touched object, the root frame at ReleationMap key 0 is used. If neither
            // exists, the typed width stays.
            if (ccBase == null)
                VirtualCCHelper.ReleationMap.TryGetValue(0, out ccBase);
            if (ccBase != null)
            {
                _widthMM = ccBase.WidthMM;
            }
        }
    }

    /// <summary>
    /// 更新到最低级
    /// </summary>
    private void UpdateLowFrame(CCBase _base, List<CCBase> frameList)
    {
        // Only objects with one of these seven type names are collected. Any other object stops
        // the walk at that point, and its own bars are not followed.
        if (_base.TypeName == "Frame" || _base.TypeName == "FrameBEW" || _base.TypeName == "FrameTR"
            || _base.TypeName == "FrameSA" || _base.TypeName == "FrameCA" || _base.TypeName == "FrameCAS"
            || _base.TypeName == "FrameUC")
        {
            frameList.Add(_base);
            //join 条
            Frame frame = _base as Frame;
            // Frames hanging off the left and right join bars and corner bars are visited in turn,
            // and each one recurses. A single call therefore gathers every frame linked to _base
            // in any direction.
            frame.JoinBarLeftList.ForEach(x =>
            {
                x.FrameList.ForEach(item => UpdateLowFrame(item, frameList));
            });
            frame.JoinBarRightList.ForEach(x =>
            {
                x.FrameList.ForEach(item => UpdateLowFrame(item, frameList));
            });
            //角码
            frame.CornerBarLeftList.ForEach(x =>
            {
                x.FrameList.ForEach(item => UpdateLowFrame(item, frameList));
            });
            frame.CornerBarRightList.ForEach(x =>
            {
                x.FrameList.ForEach(item => UpdateLowFrame(item, frameList));
            });
        }
    }

    /// <summary>
    /// 计算P1。
    /// </summary>
    private void CalP1Pt()
    {
        // The start point is reset first. With no root frame the method returns here, leaving P1
        // at (0,0) and _dependOnID unchanged.
        _p1MM = Vector2.zero;
        List<CCBase> frameList = new List<CCBase>();
        //让左边的先为0，除非外面有框
        CCBase _dep2 = null;
        VirtualCCHelper.ReleationMap.TryGetValue(0, out _dep2);
        if (_dep2 == null)
            return;
        UpdateLowFrame(_dep2, frameList);

        // minPx is the leftmost start x and maxPx the rightmost right edge. For frames at x=0
        // (width 2000) and x=2000 (width 1500), minPx=0 and maxPx=3500.
        float minPx = frameList.Min(x => x.P1MM.x);
        float maxPx = frameList.Max(x => x.P1MM.x + x.WidthMM);
        // Sorting by start x makes startFrame the leftmost frame and endFrame the frame that
        // starts furthest right.
        List<CCBase> frameList2 = frameList.OrderBy(x => x.P1MM.x).ToList();
        CCBase startFrame = frameList2.FirstOrDefault();
        CCBase endFrame = frameList2.LastOrDefault();
        CCBase currFrame = VirtualCCHelper.GetCCBaseByGameObject(VirtualCCHelper.GetCurrentTouch());
        // Top joins attach to the touched frame, falling back to the root frame as in
        // CalWidthHeight.
        if (currFrame == null)
            VirtualCCHelper.ReleationMap.TryGetValue(0, out currFrame);

        // The new frame depends on the frame it touches: the leftmost frame for Left and the
        // right-most frame for Right. That neighbour's facing edge is hidden, and UpdateInfo
        // applies the change.
        if (_frameJoinPos == FrameJoinPos.Left)
        {
            _dependOnID = VirtualCCHelper.GetIDByCCGameObject(startFrame.AttachObject);
            Frame _frame = startFrame as Frame;
            if (_frame != null)
            {
                _frame.vLeftShow = false;
                _frame.UpdateInfo();
            }
        }
        else if (_frameJoinPos == FrameJoinPos.Right)
        {
            _dependOnID = VirtualCCHelper.GetIDByCCGameObject(endFrame.AttachObject);
            Frame _frame = endFrame as Frame;
            if (_frame != null)
            {
                _frame.vRightShow = false;
                _frame.UpdateInfo();
            }
        }
        else if (_frameJoinPos == FrameJoinPos.Top)
        {
            // For Top the touched frame is the neighbour, and its upper horizontal edge is hidden.
            _dependOnID = VirtualCCHelper.GetIDByCCGameObject(currFrame.AttachObject);
            Frame _frame = currFrame as Frame;
            if (_frame != null)
            {
                _frame.hUpShow = false;
                _frame.UpdateInfo();
            }
        }
        else
        {
            // Bottom, and a Null side, depend on the leftmost frame, hide no edge, and match no
            // placement branch below, so P1 stays (0,0).
            _dependOnID = VirtualCCHelper.GetIDByCCGameObject(startFrame.AttachObject);
        }

        // Left places the new frame at minPx minus its width minus a gap, Right at maxPx plus the
        // gap, both at y=0. Top places it at the current frame's P1 raised by that frame's height
        // plus the gap. With the figures above, Right with SeparationWithOutJoin gives (3500, 0),
        // and Left with width 2000 gives (-2000, 0).
        switch (_frameJoinType)
        {
            // The gap is one JoinBarWidthMM, leaving room for the join bar between the frames.
            case FrameJoinType.SeparationWithJoin:
                if (_frameJoinPos == FrameJoinPos.Left)
                {
                    _p1MM = new Vector2(minPx - _widthMM - VirtualCCHelper.JoinBarWidthMM, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Right)
                {
                    _p1MM = new Vector2(maxPx + VirtualCCHelper.JoinBarWidthMM, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Top)
                {
                    _p1MM = currFrame.P1MM + new Vector2(0, currFrame.HeightMM + VirtualCCHelper.JoinBarWidthMM);
                }

                break;
            // No gap: the new frame touches its neighbour exactly.
            case FrameJoinType.SeparationWithOutJoin:
                if (_frameJoinPos == FrameJoinPos.Left)
                {
                    _p1MM = new Vector2(minPx - _widthMM, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Right)
                {
                    _p1MM = new Vector2(maxPx, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Top)
                {
                    _p1MM = currFrame.P1MM + new Vector2(0, currFrame.HeightMM);
                }
                break;
            // Placed exactly like SeparationWithOutJoin; only the stored join type differs.
            case FrameJoinType.MiddleInFrame:
                if (_frameJoinPos == FrameJoinPos.Left)
                {
                    _p1MM = new Vector2(minPx - _widthMM, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Right)
                {
                    _p1MM = new Vector2(maxPx, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Top)
                {
                    _p1MM = currFrame.P1MM + new Vector2(0, currFrame.HeightMM);
                }

                break;
            // The gap is the sum of AroundCornerHeadWidthMM and AroundCornerSideWidthMM.
            case FrameJoinType.WithOutFrameCorner:
                if (_frameJoinPos == FrameJoinPos.Left)
                {
                    _p1MM = new Vector2(minPx - _widthMM - (VirtualCCHelper.AroundCornerHeadWidthMM + VirtualCCHelper.AroundCornerSideWidthMM), 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Right)
                {
                    _p1MM = new Vector2(maxPx + (VirtualCCHelper.AroundCornerHeadWidthMM + VirtualCCHelper.AroundCornerSideWidthMM), 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Top)
                {
                    _p1MM = currFrame.P1MM + new Vector2(0, currFrame.HeightMM + (VirtualCCHelper.AroundCornerHeadWidthMM + VirtualCCHelper.AroundCornerSideWidthMM));
                }

                break;
            // No gap, the same placement as SeparationWithOutJoin.
            case FrameJoinType.WithFrameCorner:
                if (_frameJoinPos == FrameJoinPos.Left)
                {
                    _p1MM = new Vector2(minPx - _widthMM, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Right)
                {
                    _p1MM = new Vector2(maxPx, 0);
                }
                else if (_frameJoinPos == FrameJoinPos.Top)
                {
                    _p1MM = currFrame.P1MM + new Vector2(0, currFrame.HeightMM);
                }

                break;
            // A Null join type leaves P1 at (0,0).
            default:
                break;
        }
    }




    /// <summary>
    /// Frame-type buttons return to grey and the clicked one turns red, so exactly one red button
    /// marks the current type.
    /// </summary>
    private void OnButtonClick(GameObject gameObject)
    {
        frameButtonList.ForEach(x =>
        {
            Image img = x.GetComponent<Image>();
            img.color = new Color(0.754f, 0.754f, 0.754f, 1f);
        });

        gameObject.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);

        switch (gameObject.name)
        {
            case "Normal":
                _frameParameter.FrameType = FrameType.Normal;
                break;
            case "UnfilledCorner":
                _frameParameter.FrameType = FrameType.UnfilledCorner;
                break;
            // DoorWindow and SeparationArc have cases here, but none of the eight buttons wired in
            // Awake carry these names. An unknown name falls back to Normal.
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

        // Re-run because Arc and Triangle frames change which join types a Top or Bottom side
        // allows.
        RefrenshJoinType();
    }

    /// <summary>
    /// Join buttons return to white, not grey, before the clicked one is marked red.
    /// </summary>
    private void OnFrameJoinTypeClick(GameObject gameObject)
    {
        frameJoinTypeList.ForEach(x =>
        {
            Image img = x.GetComponent<Image>();
            img.color = new Color(1f, 1f, 1f, 1f);
        });
        gameObject.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
        switch (gameObject.name)
        {
            case "SeparationWithJoin":
                _frameJoinType = FrameJoinType.SeparationWithJoin;
                Panel_CornerGroup.SetActive(false);
                break;
            case "SeparationWithOutJoin":
                _frameJoinType = FrameJoinType.SeparationWithOutJoin;
                Panel_CornerGroup.SetActive(false);
                break;
            case "MiddleInFrame":
                _frameJoinType = FrameJoinType.MiddleInFrame;
                Panel_CornerGroup.SetActive(false);
                break;
            case "WithOutFrameCorner":
                _frameJoinType = FrameJoinType.WithOutFrameCorner;
                // Only the two corner join types show the corner angle panel; all other choices
                // hide it.
                Panel_CornerGroup.SetActive(true);
                break;
            case "WithFrameCorner":
                _frameJoinType = FrameJoinType.WithFrameCorner;
                Panel_CornerGroup.SetActive(true);
                break;
            default:
                _frameJoinType = FrameJoinType.SeparationWithJoin;
                Panel_CornerGroup.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Unity calls Awake before the first OnEnable, so the lists and buttons used here are already
    /// set up.
    /// </summary>
    private void OnEnable()
    {


        BackGround.SetActive(true);
        _isClosing = false;

        frameButtonList.ForEach(x =>
        {
            Image img = x.GetComponent<Image>();
            img.color = new Color(0.754f, 0.754f, 0.754f, 1f);
        });

        frameJoinTypeList.ForEach(x =>
        {
            Image img = x.GetComponent<Image>();
            img.color = new Color(1, 1f, 1f, 1f);
        });

        //默认选择
        button_Normal.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
        // The FrameParameter is rebuilt on each opening, which clears any frame type from the last
        // session. Normal matches the button highlighted just above.
        _frameParameter = new FrameParameter(_p1MM, 2000f, 2000f, _frameJoinType, _frameJoinPos, FrameType.Normal, DoorWindowType.Null);
        // Default side Right and join type SeparationWithOutJoin, matching the red join button
        // below. Setting ArrorGroup.value fires DoArrowGroup only when the index actually changes.
        _frameJoinPos = FrameJoinPos.Right;
        ArrorGroup.value = 0;
        _frameJoinType = FrameJoinType.SeparationWithOutJoin;
        button_SeparationWithOutJoinObject.GetComponent<Image>().color = new Color(1f, 0f, 0f, 1f);

    }
    #endregion
}
