using UnityEngine;

/// <summary>
/// DXF LWPOLYLINE: vertex count (group 90), flag (70, bit 1 closed), constant width (43) and one
/// 10/20 pair per vertex, drawn as a LineRenderer strip.
/// </summary>
public class LWPOLYLINE : ENTITIES
{
    public LineRenderer Line;
    public string LwpolyLine_Vertex = "0";
    public string LwpolyLine_The_line_marking = "0";
    public string LwpolyLine_Fixed_Width = "0";
    public string[] LwpolyLine_Vertex_x = new string[0];
    public string[] LwpolyLine_Vertex_Y = new string[0];

    //总数据接口
    public void V_LWPOLYLINE_DataDraw()
    {
        int count = int.Parse(LwpolyLine_Vertex);
        // A closed polyline repeats its first vertex at the end.
        bool closed = (int.Parse(LwpolyLine_The_line_marking) & 1) == 1;
        Line.SetVertexCount(closed && count > 0 ? count + 1 : count);
        for (int i = 0; i < count; i++)
        {
            Line.SetPosition(i, new Vector3(float.Parse(LwpolyLine_Vertex_x[i]) + transform.position.x, float.Parse(LwpolyLine_Vertex_Y[i]) + transform.position.y, 0));
        }
        if (closed && count > 0)
        {
            Line.SetPosition(count, new Vector3(float.Parse(LwpolyLine_Vertex_x[0]) + transform.position.x, float.Parse(LwpolyLine_Vertex_Y[0]) + transform.position.y, 0));
        }
    }
}
