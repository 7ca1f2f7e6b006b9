using System.Collections.Generic;

/// <summary>
/// DXF SPLINE: degree (group 71), knot, control and fit point counts (72/73/74), knot values (40),
/// control points (10/20) and fit points (11/21).
/// </summary>
public class SPLINE : ENTITIES
{
    public string SPLINE_Order_Number = "0";
    public string SPLINE_Node = "0";
    public string SPLINE_Control_Points = "0";
    public string SPLINE_FitPoints = "0";
    public List<string> Node_value = new List<string>();
    public string[] SPLINE_Vertex_x = new string[0];
    public string[] SPLINE_Vertex_Y = new string[0];
    public string[] SPLINE_Fitting_x = new string[0];
    public string[] SPLINE_Fitting_Y = new string[0];
}
