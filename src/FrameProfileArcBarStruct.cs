/*
 * Value type holding two points, stored per axis, plus an arc height that defaults to 0. The
 * constructor copies the values as given, without checks.
 */
using Assets.Scripts.Controllers.Tool_Controller;
using Assets.Scripts.Events.ToolboxEvents.FRAME_PROFILE_ARC_BAR;

using UnityEngine;
using UnityEngine.UI;

public struct FrameProfileArcBarStruct
{
    public float x1;
    public float x2;
    public float y1;
    public float y2;
    public float z1;
    public float z2;
    public float arcHeight;

    /// <summary>
    /// Parameters are grouped by axis (x1, x2, then y1, y2), not by point.
    /// </summary>
    public FrameProfileArcBarStruct(float _x1, float _x2, float _y1, float _y2, float _z1, float _z2, float _arcHeight = 0)
    {
        x1 = _x1;
        x2 = _x2;

        y1 = _y1;
        y2 = _y2;

        z1 = _z1;
        z2 = _z2;

        arcHeight = _arcHeight;
    }
}
