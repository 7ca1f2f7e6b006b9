/// <summary>
/// Toolbar placement; Top is 0, so an unset field means top.
/// </summary>
public enum UniWebViewToolbarPosition
{
    Top = 0,
    Bottom = 1
}
