/// <summary>
/// DXF ELLIPSE: centre (groups 10/20), major-axis endpoint relative to the centre (11/21), minor to
/// major ratio (40) and start and end parameters (41/42).
/// </summary>
public class ELLIPSE : ENTITIES
{
    public string ELLIPSE_Vertex_x = "0";
    public string ELLIPSE_Vertex_Y = "0";
    public string ELLIPSE_Endpoint_x = "0";
    public string ELLIPSE_Endpoint_Y = "0";
    public string ELLIPSE_RadiusProportion = "0";
    public string ELLIPSE_Parameter_Start_angle = "0";
    public string ELLIPSE_Parameter_End_angle = "0";
}
