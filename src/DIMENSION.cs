/// <summary>
/// DXF DIMENSION (linear): block name (group 2), definition point (10/20/30), text midpoint
/// (11/21/31), type (70), attachment point (71), measurement (42), style (3), the two extension
/// line origins (13/23/33, 14/24/34) and rotation (50). space holds the reactor handle the writer
/// puts inside {ACAD_REACTORS.
/// </summary>
public class DIMENSION : ENTITIES
{
    public string space = string.Empty;
    public string Block_Name = string.Empty;
    public string Definition_Pointx = "0";
    public string Definition_PointY = "0";
    public string Definition_PointZ = "0";
    public string Text_of_the_midpointx = "0";
    public string Text_of_the_midpointY = "0";
    public string Text_of_the_midpointZ = "0";
    public string The_type_of_annotation = "0";
    public string Attachment_point = "0";
    public string The_actual_measurement_results = "0";
    public string Dimension_style_name = string.Empty;
    public string Linear_and_angle_pointsx = "0";
    public string Linear_and_angle_pointsY = "0";
    public string Linear_and_angle_pointsZ = "0";
    public string Linear_and_angle1_pointsx = "0";
    public string Linear_and_angle1_pointsY = "0";
    public string Linear_and_angle1_pointsZ = "0";
    public string Angle_points = "0";
}
