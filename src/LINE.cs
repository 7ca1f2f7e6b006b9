using UnityEngine;

/// <summary>
/// DXF LINE: start point (groups 10/20) and end point (11/21), drawn as one LineRenderer segment.
/// </summary>
public class LINE : ENTITIES
{
    public LineRenderer Line;
    public string Line_Start_x = "0";
    public string Line_Start_Y = "0";
    public string Line_Endpoint_x = "0";
    public string Line_Endpoint_Y = "0";

    //总数据接口
    public void V_LINE_DataDraw()
    {
        Line.SetVertexCount(2);
        Line.SetPosition(0, new Vector3(float.Parse(Line_Start_x) + transform.position.x, float.Parse(Line_Start_Y) + transform.position.y, 0));
        Line.SetPosition(1, new Vector3(float.Parse(Line_Endpoint_x) + transform.position.x, float.Parse(Line_Endpoint_Y) + transform.position.y, 0));
    }
}
