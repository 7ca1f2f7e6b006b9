/// <summary>
/// Convex or concave polygon class; None is 0, the unset default.
/// </summary>
public enum GardaroPolygonType
{
    None = 0,
    Convex = 1,
    Concave = 2
}
