/*
 * Holds the four neighbouring bars of a moving bar and derives its orientation from which
 * neighbours are set.
 */
using Assets.Scripts.Comm;

/// <summary>
/// 供移动柱体调整自身的参照物
/// </summary>
public class BarAncillaryGroup
{
    public Bar LeftBar;
    public Bar RightBar;
    public Bar UpBar;
    public Bar DownBar;

    public BarAncillaryGroup(Bar _left, Bar _right, Bar _up, Bar _down)
    {
        LeftBar = _left;
        RightBar = _right;
        UpBar = _up;
        DownBar = _down;
    }

    /// <summary>
    /// True if either vertical neighbour exists. A group with all four null is neither vertical nor
    /// horizontal, and one with both kinds of neighbour is both.
    /// </summary>
    internal bool IsVertical()
    {
        if (UpBar != null || DownBar != null)
            return true;
        else
            return false;
    }

    internal bool IsHorizontal()
    {
        if (LeftBar != null || RightBar != null)
            return true;
        else
            return false;
    }
}
