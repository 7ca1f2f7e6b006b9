/*
 * Value type holding two points' coordinates plus top and bottom offsets that both default to 0.
 * The constructor stores every argument unchanged.
 */
using Assets.Scripts.Controllers.Tool_Controller;
using Assets.Scripts.Events.ToolboxEvents.FRAME_PROFILE;

using UnityEngine;
using UnityEngine.UI;

public struct FrameProfileStruct
{
    public float x1;
    public float x2;
    public float y1;
    public float y2;
    public float z1;
    public float z2;

    public float topOffset;
    public float bottomOffset;

    /// <summary>
    /// Arguments are ordered by axis pair, x1 and x2 first, so callers must not pass one point's x,
    /// y, z together.
    /// </summary>
    public FrameProfileStruct(float _x1, float _x2, float _y1, float _y2, float _z1, float _z2, float _topOffset = 0f, float _bottomOffset = 0f)
    {
        x1 = _x1;
        x2 = _x2;
        y1 = _y1;
        y2 = _y2;
        z1 = _z1;
        z2 = _z2;

        topOffset = _topOffset;
        bottomOffset = _bottomOffset;
    }
}
