/*
 * Draws a numbered label above a point object in every IMGUI pass, using the main camera cached in
 * Awake. The index and frame come from SetData or the two properties. Nothing is drawn until a
 * frame is set and its PosPointShowFlag is true, so a point can be created before its frame is
 * known.
 */
using Assets.Scripts.Comm;
using UnityEngine;

public class PosPointData : MonoBehaviour
{
    public int Index
    {
        get { return index; }
        set { index = value; }
    }
    /// <summary>
    /// GUI编号
    /// </summary>
    int index;

    public FrameBase FrameBase
    {
        get { return frameBase; }
        set { frameBase = value; }
    }
    /// <summary>
    /// 采区
    /// </summary>
    FrameBase frameBase;
    Camera targetMainCamera;

    // Use this for initialization
    void Awake()
    {
        targetMainCamera = Camera.main;
    }

    void OnGUI()
    {
        if (frameBase == null)
        {
            return;
        }
        if (frameBase.PosPointShowFlag)
        {
            // The anchor is 0.1 world units above the object, so the text sits over the point
            // rather than on it.
            Vector3 targetPosition = new Vector3(this.transform.position.x, this.transform.position.y + 0.1f, this.transform.position.z);
            Vector3 screenPoint = targetMainCamera.WorldToScreenPoint(targetPosition);
            if (screenPoint.z < 0)
            {
                return;
            }
            Vector2 targetPositionScreen = screenPoint;
            // WorldToScreenPoint counts y from the bottom while GUI rects count from the top, so y
            // is flipped; on a 1080-high screen, screen y 1000 becomes GUI y 80.
            targetPositionScreen = new Vector2(targetPositionScreen.x, Screen.height - targetPositionScreen.y);
            Vector2 size = GUI.skin.label.CalcSize(new GUIContent(index.ToString()));
            GUI.color = Color.yellow;
            // The rect is centred horizontally on the anchor and placed fully above it: x minus
            // half the text width, y minus the text height.
            GUI.Label(new Rect(targetPositionScreen.x - size.x / 2, targetPositionScreen.y - size.y, size.x, size.y), index.ToString());

            GUIStyle style = new GUIStyle();
            style.alignment = TextAnchor.MiddleCenter;
            style.fontSize = 36;
            style.normal.textColor = Color.red;
            // A second, larger red label is drawn in a 200 by 50 box centred on the same screen
            // point, with 36-size centred text; its style is rebuilt on every call.
            GUI.Label(new Rect(targetPositionScreen.x - 100, targetPositionScreen.y - 25, 200, 50), "编号：" + index.ToString(), style);

        }
    }

    public void SetData(FrameBase _frameBase, int _index)
    {
        index = _index;
        frameBase = _frameBase;
    }
}
