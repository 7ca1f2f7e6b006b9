/// <summary>
/// Rotation direction choice; None is 0, the default for unset fields.
/// </summary>
public enum ClockDirection
{
    None = 0,
    Clockwise = 1,
    Counterclockwise = 2
}
