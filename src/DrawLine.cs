using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Signature pad strokes: while enableDraw is set, each press of the mouse or finger starts a
/// new line under this object and dragging extends it. The strokes lie in this object's plane.
/// </summary>
public class DrawLine : MonoBehaviour
{
    public bool enableDraw = false;

    private LineRenderer currentLine;
    private List<Vector3> points = new List<Vector3>();

    void Update()
    {
        if (!enableDraw)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            GameObject stroke = new GameObject("Line");
            stroke.transform.SetParent(transform);
            currentLine = stroke.AddComponent<LineRenderer>();
            currentLine.material = Resources.Load<Material>("Materials/FullLine");
            currentLine.widthMultiplier = 0.05f;
            points.Clear();
        }
        if (Input.GetMouseButton(0) && currentLine != null)
        {
            Vector3 screen = Input.mousePosition;
            screen.z = transform.position.z - Camera.main.transform.position.z;
            Vector3 point = Camera.main.ScreenToWorldPoint(screen);
            if (points.Count == 0 || points[points.Count - 1] != point)
            {
                points.Add(point);
                currentLine.positionCount = points.Count;
                currentLine.SetPositions(points.ToArray());
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            currentLine = null;
        }
    }
}
