using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the ENTITIES section of a DXF file and builds one child object per entity, with its group
/// values filled in and drawn. Children are named like prefab clones ("LINE(Clone)"), which is what
/// MINEDxF looks for when it writes the scene back out. DIMENSION reactor handles go to list_120.
/// </summary>
public class DFXFileAnalytic : ENTITIES
{
    /// <summary>
    /// File name under Application.dataPath/DxFAnalytic; a rooted path is used as it is.
    /// </summary>
    public string DxF_FileName = string.Empty;

    //当前实体的组码和值，按文件顺序
    private List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();

    void Start()
    {
        Analytic(Path.Combine(Application.dataPath + "/DxFAnalytic", DxF_FileName));
    }

    /// <summary>
    /// A DXF file is a list of pairs of lines, group code then value. Entities follow
    /// "0 SECTION / 2 ENTITIES", each starting at a group 0 holding its type, up to "0 ENDSEC".
    /// Types other than the ones below are skipped.
    /// </summary>
    public void Analytic(string path)
    {
        string[] lines = File.ReadAllLines(path);
        bool inEntities = false;
        string type = null;
        for (int i = 0; i + 1 < lines.Length; i += 2)
        {
            int code = int.Parse(lines[i].Trim());
            string value = lines[i + 1];
            if (code == 0)
            {
                if (type != null)
                {
                    AddEntity(type);
                }
                pairs.Clear();
                type = null;
                if (value.Trim() == "ENDSEC")
                {
                    inEntities = false;
                }
                else if (inEntities)
                {
                    type = value.Trim();
                }
            }
            else if (type != null)
            {
                pairs.Add(new KeyValuePair<int, string>(code, value));
            }
            else if (code == 2 && value.Trim() == "ENTITIES")
            {
                inEntities = true;
            }
        }
    }

    private void AddEntity(string type)
    {
        switch (type)
        {
            case "LINE":
                LINE line = Add<LINE>(type);
                Read(ref line.Line_Start_x, 10);
                Read(ref line.Line_Start_Y, 20);
                Read(ref line.Line_Endpoint_x, 11);
                Read(ref line.Line_Endpoint_Y, 21);
                line.Line = line.gameObject.AddComponent<LineRenderer>();
                line.V_LINE_DataDraw();
                break;
            case "LWPOLYLINE":
                LWPOLYLINE lwpolyline = Add<LWPOLYLINE>(type);
                Read(ref lwpolyline.LwpolyLine_Vertex, 90);
                Read(ref lwpolyline.LwpolyLine_The_line_marking, 70);
                Read(ref lwpolyline.LwpolyLine_Fixed_Width, 43);
                lwpolyline.LwpolyLine_Vertex_x = All(10);
                lwpolyline.LwpolyLine_Vertex_Y = All(20);
                lwpolyline.Line = lwpolyline.gameObject.AddComponent<LineRenderer>();
                lwpolyline.V_LWPOLYLINE_DataDraw();
                break;
            case "CIRCLE":
                CIRCLE circle = Add<CIRCLE>(type);
                Read(ref circle.CIRCLE_Thickness, 39);
                ReadPoint(ref circle.CIRCLE_Point_x, ref circle.CIRCLE_Point_Y, ref circle.CIRCLE_Point_Z, 10);
                Read(ref circle.CIRCLE_Radius, 40);
                circle.Line = circle.gameObject.AddComponent<LineRenderer>();
                circle.V_CIRCLE_DataDraw();
                break;
            case "ARC":
                ARC arc = Add<ARC>(type);
                Read(ref arc.ARC_Thickness, 39);
                ReadPoint(ref arc.ARC_Vertex_x, ref arc.ARC_Vertex_Y, ref arc.ARC_Vertex_Z, 10);
                Read(ref arc.ARC_Radius, 40);
                Read(ref arc.ARC_Start_angle, 50);
                Read(ref arc.ARC_End_angle, 51);
                arc.Line = arc.gameObject.AddComponent<LineRenderer>();
                arc.V_ARC_DataDraw();
                break;
            case "ELLIPSE":
                ELLIPSE ellipse = Add<ELLIPSE>(type);
                Read(ref ellipse.ELLIPSE_Vertex_x, 10);
                Read(ref ellipse.ELLIPSE_Vertex_Y, 20);
                Read(ref ellipse.ELLIPSE_Endpoint_x, 11);
                Read(ref ellipse.ELLIPSE_Endpoint_Y, 21);
                Read(ref ellipse.ELLIPSE_RadiusProportion, 40);
                Read(ref ellipse.ELLIPSE_Parameter_Start_angle, 41);
                Read(ref ellipse.ELLIPSE_Parameter_End_angle, 42);
                break;
            case "SPLINE":
                SPLINE spline = Add<SPLINE>(type);
                Read(ref spline.SPLINE_Order_Number, 71);
                Read(ref spline.SPLINE_Node, 72);
                Read(ref spline.SPLINE_Control_Points, 73);
                Read(ref spline.SPLINE_FitPoints, 74);
                spline.Node_value = All(40).ToList();
                spline.SPLINE_Vertex_x = All(10);
                spline.SPLINE_Vertex_Y = All(20);
                spline.SPLINE_Fitting_x = All(11);
                spline.SPLINE_Fitting_Y = All(21);
                break;
            case "TEXT":
                TExT text = Add<TExT>(type);
                ReadPoint(ref text.Alignment_Pointx, ref text.Alignment_PointY, ref text.Alignment_PointZ, 10);
                Read(ref text.Text_Height, 40);
                Read(ref text.TExT_Name, 1);
                Read(ref text.Rotation_Angle_of_Text, 50);
                break;
            case "MTEXT":
                MTExT mtext = Add<MTExT>(type);
                ReadPoint(ref mtext.Alignment_Pointx, ref mtext.Alignment_PointY, ref mtext.Alignment_PointZ, 10);
                Read(ref mtext.Text_Height, 40);
                Read(ref mtext.Width_Height, 41);
                Read(ref mtext.Attachment_point, 71);
                Read(ref mtext.Drawing_orientation, 72);
                Read(ref mtext.TExT_Name, 1);
                Read(ref mtext.Multiple_lines_of_text_line_style, 73);
                Read(ref mtext.Multiple_lines_of_text_spacing_ratio, 44);
                mtext.MText = mtext.gameObject.AddComponent<TextMesh>();
                mtext.V_MTExT_DataDraw();
                break;
            case "DIMENSION":
                DIMENSION dimension = Add<DIMENSION>(type);
                Read(ref dimension.Block_Name, 2);
                ReadPoint(ref dimension.Definition_Pointx, ref dimension.Definition_PointY, ref dimension.Definition_PointZ, 10);
                ReadPoint(ref dimension.Text_of_the_midpointx, ref dimension.Text_of_the_midpointY, ref dimension.Text_of_the_midpointZ, 11);
                Read(ref dimension.The_type_of_annotation, 70);
                Read(ref dimension.Attachment_point, 71);
                Read(ref dimension.The_actual_measurement_results, 42);
                Read(ref dimension.Dimension_style_name, 3);
                ReadPoint(ref dimension.Linear_and_angle_pointsx, ref dimension.Linear_and_angle_pointsY, ref dimension.Linear_and_angle_pointsZ, 13);
                ReadPoint(ref dimension.Linear_and_angle1_pointsx, ref dimension.Linear_and_angle1_pointsY, ref dimension.Linear_and_angle1_pointsZ, 14);
                Read(ref dimension.Angle_points, 50);
                // The first 330 of a dimension is its reactor; the owner handle comes after it.
                Read(ref dimension.space, 330);
                list_120.Add(dimension.space);
                break;
        }
    }

    /// <summary>
    /// Creates the child object for one entity and fills the groups every entity has.
    /// </summary>
    private T Add<T>(string type) where T : ENTITIES
    {
        GameObject go = new GameObject(typeof(T).Name + "(Clone)");
        go.transform.SetParent(transform, false);
        T entity = go.AddComponent<T>();
        entity._PrimitiveType = type;
        Read(ref entity._Layer, 8);
        return entity;
    }

    /// <summary>
    /// Sets field to the entity's first value for code; the field keeps its default when the code
    /// is absent.
    /// </summary>
    private void Read(ref string field, int code)
    {
        foreach (KeyValuePair<int, string> pair in pairs)
        {
            if (pair.Key == code)
            {
                field = pair.Value;
                return;
            }
        }
    }

    /// <summary>
    /// Reads a point whose x, y and z the file gives under code, code + 10 and code + 20.
    /// </summary>
    private void ReadPoint(ref string x, ref string y, ref string z, int code)
    {
        Read(ref x, code);
        Read(ref y, code + 10);
        Read(ref z, code + 20);
    }

    private string[] All(int code)
    {
        return pairs.Where(pair => pair.Key == code).Select(pair => pair.Value).ToArray();
    }
}
