/*
 * Draws an arc as a LineRenderer polyline from public string fields holding the vertex, radius and
 * start and end angles in degrees. V_ARC_DataDraw copies the thickness into the inherited
 * _Thickness, then V_ARC_SetRadius sizes the line and places one point per whole degree. Each
 * point is offset by the transform's x and y, with z set to 0. ARC_MOVE recomputes the same points
 * only while the shared ENTITIES.IsMove flag is set. It does not reset the vertex count, so it
 * relies on the count set by an earlier V_ARC_SetRadius.
 */
using Assets.Scripts.Controllers.Tool_Controller;
using Assets.Scripts.UI.Styles;

using UnityEngine;

public class ARC : ENTITIES
{
    public LineRenderer Line;
    private int stepCount;
    private float Start_A;
    public string ARC_Thickness = "0";
    public string ARC_Vertex_x = "0";
    public string ARC_Vertex_Y = "0";
    public string ARC_Vertex_Z = "0";
    public string ARC_End_angle_x = "0";
    public string ARC_End_angle_Y = "0";
    public string ARC_End_angle_Z = "0";
    public string ARC_Radius = "0";
    public string ARC_Start_angle = "0";
    public string ARC_End_angle = "0";
    /// <summary>
    /// One degree in radians, so each loop step advances the angle by one degree.
    /// </summary>
    private float stepRadians = Mathf.Deg2Rad;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    //设置厚度
    public void V_ARC_SetTransparent()
    {
        // Only the thickness text is copied; it is not parsed here.
        this._Thickness = ARC_Thickness;
    }

    //设置半径
    public void V_ARC_SetRadius()
    {
        // Angles are parsed and truncated to whole degrees, so "30.7" becomes 30; float.Parse
        // throws on text that is not a number.
        Start_A = (int)float.Parse(ARC_Start_angle);
        if ((int)float.Parse(ARC_Start_angle) > (int)float.Parse(ARC_End_angle))
        {
            // Handles an arc that passes 0 degrees: start 350 and end 20 give 360 - 350 + 20 = 30
            // points at 350 to 379 degrees, which cos and sin treat as 350 to 19.
            stepCount = 360 - (int)float.Parse(ARC_Start_angle) + (int)float.Parse(ARC_End_angle);
        }
        else
        {
            // Start 30 and end 90 give 60 points at 30 to 89 degrees, so the last point is one
            // degree before the end angle; equal angles give no points.
            stepCount = (int)float.Parse(ARC_End_angle) - (int)float.Parse(ARC_Start_angle);
        }
        // The vertex count must match the loop bound, or SetPosition indexes past the line's
        // points.
        Line.SetVertexCount(Mathf.Abs(stepCount));
        for (int i = 0; i < Mathf.Abs(stepCount); i++)
        {
            // Point i lies on angle (i + Start_A) degrees, in radians, about the vertex, shifted by the
            // transform; z is always 0.
            float x = float.Parse(ARC_Vertex_x) + float.Parse(ARC_Radius) * Mathf.Cos(stepRadians * (i + Start_A));
            float y = float.Parse(ARC_Vertex_Y) + float.Parse(ARC_Radius) * Mathf.Sin(stepRadians * (i + Start_A));
            Line.SetPosition(i, new Vector3(x + this.transform.position.x, y + this.transform.position.y, 0));
        }
    }

    public void ARC_MOVE()
    {
        // Points are recomputed only while the static move flag is set.
        if (ENTITIES.IsMove == true)
        {
            Start_A = (int)float.Parse(ARC_Start_angle);
            if ((int)float.Parse(ARC_Start_angle) > (int)float.Parse(ARC_End_angle))
            {
                stepCount = 360 - (int)float.Parse(ARC_Start_angle) + (int)float.Parse(ARC_End_angle);
            }
            else
            {
                stepCount = (int)float.Parse(ARC_End_angle) - (int)float.Parse(ARC_Start_angle);
            }
            // Uses the same count as V_ARC_SetRadius but never calls SetVertexCount, so the line
            // keeps its earlier size.
            for (int i = 0; i < Mathf.Abs(stepCount); i++)
            {
                float x = float.Parse(ARC_Vertex_x) + float.Parse(ARC_Radius) * Mathf.Cos(stepRadians * (i + Start_A));
                float y = float.Parse(ARC_Vertex_Y) + float.Parse(ARC_Radius) * Mathf.Sin(stepRadians * (i + Start_A));
                Line.SetPosition(i, new Vector3(x + this.transform.position.x, y + this.transform.position.y, 0));
            }
        }
    }

    //总数据接口
    public void V_ARC_DataDraw()
    {
        // Thickness is copied first, then the geometry is rebuilt.
        V_ARC_SetTransparent();
        V_ARC_SetRadius();
    }
}
