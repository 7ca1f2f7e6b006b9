/*
 * Draws a full circle as a 360-point LineRenderer from public string fields for the centre and
 * radius. V_CIRCLE_DataDraw copies the thickness into the inherited _Thickness, then builds the
 * points in centre coordinates without any transform offset. CIRCLE_MOVE builds the same points,
 * but only while ENTITIES.IsMove is set, and it adds the transform's x and y.
 */
using Assets.Scripts.Controllers.Tool_Controller;
using Assets.Scripts.UI.Styles;

using UnityEngine;

public class CIRCLE : ENTITIES
{
    public LineRenderer Line;
    public string CIRCLE_Thickness = "0";
    public string CIRCLE_Point_x = "0";
    public string CIRCLE_Point_Y = "0";
    public string CIRCLE_Point_Z = "0";
    public string CIRCLE_Radius = "0";
    private int stepCount = 360;
    /// <summary>
    /// This step is close to one degree (0.01745 rad). The last point, at 359 × 0.0175 = 6.2825
    /// rad, lands just short of 2π ≈ 6.2832, so the line nearly meets its first point.
    /// </summary>
    private float stepRadians = 0.0175f;

    // Use this for initialization
    void Start()
    {
    }

    private void CIRCLE_MOVE()
    {
        if (ENTITIES.IsMove == true)
        {
            // The vertex count is reset on every move, so it always matches the 360-step loop.
            Line.SetVertexCount(stepCount);
            for (int i = 0; i < stepCount; i++)
            {
                float x = float.Parse(CIRCLE_Point_x) + float.Parse(CIRCLE_Radius) * Mathf.Cos(stepRadians * i);
                float y = float.Parse(CIRCLE_Point_Y) + float.Parse(CIRCLE_Radius) * Mathf.Sin(stepRadians * i);
                Line.SetPosition(i, new Vector3(x + this.transform.position.x, y + this.transform.position.y, 0));
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    //设置厚度
    public void V_CIRCLE_SetTransparent()
    {
        this._Thickness = CIRCLE_Thickness;
    }

    //设置半径
    public void V_CIRCLE_SetRadius()
    {
        Line.SetVertexCount(stepCount);
        for (int i = 0; i < stepCount; i++)
        {
            float x = float.Parse(CIRCLE_Point_x) + float.Parse(CIRCLE_Radius) * Mathf.Cos(stepRadians * i);
            float y = float.Parse(CIRCLE_Point_Y) + float.Parse(CIRCLE_Radius) * Mathf.Sin(stepRadians * i);
            // Unlike CIRCLE_MOVE, the transform position is not added here.
            Line.SetPosition(i, new Vector3(x, y, 0));
        }
    }

    //总数据接口
    public void V_CIRCLE_DataDraw()
    {
        V_CIRCLE_SetTransparent();
        V_CIRCLE_SetRadius();
    }
}
