/*
 * Holds the flat records for the vector and render preview and turns their outline points into
 * text. Each shape class (bar, arc bar, frame arc, rectangle, shelter points) keeps its points as
 * Vector2 and drops z when built from Vector3. Its SolraTroString passes every coordinate through
 * VirtualCCHelper.KshowRoundM and joins them as x,y pairs split by semicolons. JsonKShowVectorData
 * and JsonKShowRenderData group string lists with a JsonKShowSetting, a JsonKShowArchArea or a
 * size. JsonKFrameArc is the only class that computes points: it fills its four inner points from
 * the three it is given.
 */
using Assets.Scripts.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Pairs a type name with a block of JSON text; both are stored as given and nothing here checks
/// that they match.
/// </summary>
[Serializable]
public class JsonKShowData
{
    [SerializeField]
    public string typeName;

    [SerializeField]
    public string jsonData;

    public JsonKShowData(string _typeName, string _jsonData)
    {
        typeName = _typeName;
        jsonData = _jsonData;
    }
}

/// <summary>
/// One preview path string with its width and height, stored unchanged.
/// </summary>
[Serializable]
public class JsonKShowSignalRenderData
{
    [SerializeField]
    public string path;
    [SerializeField]
    public float width;
    [SerializeField]
    public float height;

    public JsonKShowSignalRenderData(string _path, float _width, float _height)
    {
        path = _path;
        width = _width;
        height = _height;
    }
}

/// <summary>
/// A set of preview path strings that share one width and height.
/// </summary>
[Serializable]
public class JsonKShowRenderData
{
    [SerializeField]
    public List<string> path;
    [SerializeField]
    public float width;
    [SerializeField]
    public float height;

    /// <summary>
    /// Starts with an empty list so entries can be added at once; width and height stay 0.
    /// </summary>
    public JsonKShowRenderData()
    {
        path = new List<string>();
    }

    /// <summary>
    /// Keeps the caller's list object itself, not a copy, so later changes to that list show up
    /// here; a null list stays null.
    /// </summary>
    public JsonKShowRenderData(List<string> _path, float _width, float _height)
    {
        path = _path;
        width = _width;
        height = _height;
    }
}

/// <summary>
/// Groups the outline strings of one design by kind, together with the overall settings, the
/// optional arch and the shelter text.
/// </summary>
[Serializable]
public class JsonKShowVectorData
{
    [SerializeField]
    public JsonKShowArchArea archArea;
    [SerializeField]
    public List<string> barArea;
    [SerializeField]
    public List<string> hingeArea;
    [SerializeField]
    public List<string> lockArea;
    [SerializeField]
    public List<string> screenArea;
    [SerializeField]
    public List<string> arcBarArea;
    [SerializeField]
    public JsonKShowSetting setting;
    [SerializeField]
    public string shelter;

    /// <summary>
    /// Makes every list and the setting ready to fill; archArea and shelter stay null until they
    /// are set.
    /// </summary>
    public JsonKShowVectorData()
    {
        barArea = new List<string>();
        hingeArea = new List<string>();
        lockArea = new List<string>();
        screenArea = new List<string>();
        arcBarArea = new List<string>();
        setting = new JsonKShowSetting();
    }

    /// <summary>
    /// Sets only barArea, setting and archArea and keeps the given references; hingeArea, lockArea,
    /// screenArea, arcBarArea and shelter stay null, so code that adds to those lists must create
    /// them first.
    /// </summary>
    public JsonKShowVectorData(List<string> _mullions, JsonKShowSetting _setting,JsonKShowArchArea _archArea)
    {
        barArea = _mullions;
        setting = _setting;
        archArea = _archArea;
    }
}

/// <summary>
/// Four-point bar outline.
/// </summary>
[Serializable]
public class JsonKShowBar
{
    public Vector2 p1;
    public Vector2 p2;
    public Vector2 p3;
    public Vector2 p4;

    public JsonKShowBar()
    {

    }

    public JsonKShowBar(Vector2 p1M, Vector2 p2M, Vector2 p3M, Vector2 p4M)
    {
        p1 = p1M;
        p2 = p2M;
        p3 = p3M;
        p4 = p4M;
    }

    /// <summary>
    /// Only x and y are kept; z is dropped.
    /// </summary>
    public JsonKShowBar(Vector3 p1M, Vector3 p2M, Vector3 p3M, Vector3 p4M)
    {
        p1 = new Vector2(p1M.x, p1M.y);
        p2 = new Vector2(p2M.x, p2M.y);
        p3 = new Vector2(p3M.x, p3M.y);
        p4 = new Vector2(p4M.x, p4M.y);
    }
    /// <summary>
    /// Writes the corners in order p1 to p4 as x1,y1;x2,y2;x3,y3;x4,y4 with no trailing semicolon,
    /// each number taken from KshowRoundM.
    /// </summary>
    public string SolraTroString()
    {

        return $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.y)}";
    }
}

/// <summary>
/// Five-point outline for a bar that follows an arc.
/// </summary>
[Serializable]
public class JsonKShowArcBar
{
    public Vector2 p1;
    public Vector2 p2;
    public Vector2 p3;
    public Vector2 p4;
    public Vector2 p5;

    public JsonKShowArcBar()
    {

    }

    public JsonKShowArcBar(Vector2 p1M, Vector2 p2M, Vector2 p3M, Vector2 p4M, Vector2 p5M)
    {
        p1 = p1M;
        p2 = p2M;
        p3 = p3M;
        p4 = p4M;
        p5 = p5M;
    }

    public JsonKShowArcBar(Vector3 p1M, Vector3 p2M, Vector3 p3M, Vector3 p4M, Vector3 p5M)
    {
        p1 = new Vector2(p1M.x, p1M.y);
        p2 = new Vector2(p2M.x, p2M.y);
        p3 = new Vector2(p3M.x, p3M.y);
        p4 = new Vector2(p4M.x, p4M.y);
        p5 = new Vector2(p5M.x, p5M.y);
    }
    /// <summary>
    /// Same format as the straight bar, with five pairs from p1 to p5 and no trailing semicolon.
    /// </summary>
    public string SolraTroString()
    {
        return $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p5.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p5.y)}";
    }
}

/// <summary>
/// Point list of any length; unlike the other shapes it has no Serializable attribute.
/// </summary>
public class ShelterPt
{
    public List<Vector2> ptList;

    public ShelterPt()
    {
        ptList = new List<Vector2>();
    }

    /// <summary>
    /// Ends every pair with a semicolon, so two points give x1,y1;x2,y2; with a trailing semicolon,
    /// unlike the fixed-point shapes; an empty list gives an empty string.
    /// </summary>
    public string SolraTroString()
    {
        string value = string.Empty;
        ptList.ForEach(x => 
        {
            value += $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(x.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(x.y)};";
        });
        return value;
    }
}

/// <summary>
/// Seven-point arc: the caller gives the start p1, a point on the arc p4 and the end p7, and CalPos
/// fills p2, p3, p5 and p6.
/// </summary>
[Serializable]
public class JsonKFrameArc
{
    public Vector2 p1;
    public Vector2 p2;
    public Vector2 p3;
    public Vector2 p4;
    public Vector2 p5;
    public Vector2 p6;
    public Vector2 p7;

    /// <summary>
    /// Leaves all seven points at zero, because CalPos is not run.
    /// </summary>
    public JsonKFrameArc()
    {

    }

    public JsonKFrameArc(Vector2 p1M, Vector2 p4M, Vector2 p7M)
    {
        p1 = p1M;
        p4 = p4M;
        p7 = p7M;
        CalPos();
    }

    public JsonKFrameArc(Vector3 p1M, Vector3 p4M, Vector3 p7M)
    {
        p1 = new Vector2(p1M.x, p1M.y);
        p4 = new Vector2(p4M.x, p4M.y);
        p7 = new Vector2(p7M.x, p7M.y);
        CalPos();
    }

    /// <summary>
    /// Takes a centre from GetArcCenterPt and a radius from that centre to p4. It then measures the
    /// angles of p1 and p7 around the centre and splits their difference into six equal steps. It
    /// places p2, p3, p5 and p6 at steps 5, 4, 2 and 1 counted from p7's angle; step 3 is skipped
    /// because p4 keeps the point it was given.
    /// </summary>
    void CalPos()
    {
        Vector2 a = p1;
        Vector2 b = p4;
        Vector2 c = p7;

        Vector2 center = Assets.Scripts.Comm.VirtualCCHelper.GetArcCenterPt(a, b, c);
        float r = Vector2.Distance(center, b);

        Vector2 v1 = a - center;
        Vector2 v2 = c - center;
        Vector2 v0 = new Vector2(1, 0);
        // Angles of p1 and p7 from the positive x axis; they are treated as degrees, since they
        // are later passed to ConvertDegreesToRadians.
        float angle1 = Assets.Scripts.Comm.VirtualCCHelper.AngleBetween(v0, v1);
        float angle2 =Assets.Scripts.Comm.VirtualCCHelper.AngleBetween(v0, v2);
        // Example: if angle1 is 180 and angle2 is 0, angle is 180 and offsetAngle is 30, so p6,
        // p5, p3 and p2 land at 30, 60, 120 and 150 degrees. The steps always count upward from
        // angle2, so the points fall between p1 and p7 only when angle1 is the larger angle.
        float angle = System.Math.Abs(angle1 - angle2);
        float offsetAngle = angle / 6;

        // Each point is built relative to the centre and moved back into place by adding center
        // below.
        Vector2 vv5 = new Vector2((float)(r * System.Math.Cos(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 5 * offsetAngle))), (float)(r * System.Math.Sin(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 5 * offsetAngle))));
        Vector2 vv2 = new Vector2((float)(r * System.Math.Cos(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 4 * offsetAngle))), (float)(r * System.Math.Sin(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 4 * offsetAngle))));
        Vector2 vv6 = new Vector2((float)(r * System.Math.Cos(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 2 * offsetAngle))), (float)(r * System.Math.Sin(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 2 * offsetAngle))));
        Vector2 vv3 = new Vector2((float)(r * System.Math.Cos(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 1 * offsetAngle))), (float)(r * System.Math.Sin(Assets.Scripts.Comm.VirtualCCHelper.ConvertDegreesToRadians(angle2 + 1 * offsetAngle))));

        // vv5, the fifth step, goes to p2 and vv3, the first step, goes to p6, so in the example
        // p1 to p7 run in order from 180 down to 0 degrees.
        p2 = vv5 + center;
        p3 = vv2 + center;
        p5 = vv6 + center;
        p6 = vv3 + center;
    }

    /// <summary>
    /// Writes all seven points from p1 to p7 in the shared x,y;x,y format with no trailing
    /// semicolon.
    /// </summary>
    public string SolraTroString()
    {
        return $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p5.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p5.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p6.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p6.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p7.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p7.y)}";
    }
}

/// <summary>
/// Four-point area outline with the same layout and string form as JsonKShowBar.
/// </summary>
[Serializable]
public class JsonKShowRectangle
{
    public Vector2 p1;
    public Vector2 p2;
    public Vector2 p3;
    public Vector2 p4;

    public JsonKShowRectangle()
    {

    }

    public JsonKShowRectangle(Vector2 p1M, Vector2 p2M, Vector2 p3M, Vector2 p4M)
    {
        p1 = p1M;
        p2 = p2M;
        p3 = p3M;
        p4 = p4M;
    }

    public JsonKShowRectangle(Vector3 p1M, Vector3 p2M, Vector3 p3M, Vector3 p4M)
    {
        p1 = new Vector2(p1M.x, p1M.y);
        p2 = new Vector2(p2M.x, p2M.y);
        p3 = new Vector2(p3M.x, p3M.y);
        p4 = new Vector2(p4M.x, p4M.y);
    }

    public string SolraTroString()
    {

        return $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p1.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p2.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p3.y)};" +
                       $"{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.x)},{Assets.Scripts.Comm.VirtualCCHelper.KshowRoundM(p4.y)}";
    }
}

/// <summary>
/// Overall sizes for the preview; Newtonsoft skips the fields and writes the read-only properties
/// below instead, under snake_case names.
/// </summary>
[Serializable]
public class JsonKShowSetting
{
    [JsonIgnore]
    public float frameWidth;
    [JsonIgnore]
    public float mullionWidth;
    [JsonIgnore]
    public float totalHeight;
    [JsonIgnore]
    public float leafWidth;
    [JsonIgnore]
    public float totalWidth;

    public JsonKShowSetting()
    {

    }

    /// <summary>
    /// Parameters map by name: fixed_window_bar_width goes to frameWidth and frame_bar_width goes
    /// to mullionWidth, and the getters below read them back under the same names.
    /// </summary>
    public JsonKShowSetting(float fixed_window_bar_width, float frame_bar_width, float height, float leaf_bar_width, float width)
    {
        this.frameWidth = fixed_window_bar_width;
        this.mullionWidth = frame_bar_width;
        this.totalHeight = height;
        this.leafWidth = leaf_bar_width;
        this.totalWidth = width;
    }

    /// <summary>
    /// The three widths are written as strings through float.ToString, which follows the current
    /// culture, so the decimal mark can differ between machines; height and width stay numbers.
    /// </summary>
    public string fixed_window_bar_width { get { return frameWidth.ToString(); } }
    public string frame_bar_width { get { return mullionWidth.ToString(); } }
    public float height { get { return totalHeight; } }
    public string leaf_bar_width { get { return leafWidth.ToString(); } }
    public float width { get { return totalWidth; } }

}

/// <summary>
/// Arch end points as text, plus an optional height.
/// </summary>
[Serializable]
public class JsonKShowArchArea
{
    public string endPoint;
    /// <summary>
    /// Null when no height is given.
    /// </summary>
    public float? height;
    public string startPoint;

    /// <summary>
    /// Takes endPoint before startPoint; it is the only constructor, so every arch needs both
    /// points and either a height or null.
    /// </summary>
    public JsonKShowArchArea(string endPoint, string startPoint, float? height)
    {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
        this.height = height;
    }
}
