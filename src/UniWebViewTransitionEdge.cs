/// <summary>
/// Transition edge choice; None is 0, the value of an unset field.
/// </summary>
public enum UniWebViewTransitionEdge
{
    None = 0,
    Top = 1,
    Left = 2,
    Bottom = 3,
    Right = 4
}
