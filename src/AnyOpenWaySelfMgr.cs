/*
 * Draws an open polyline through the first OpenWayLength points of a Vector3d array on a LineFrame
 * child, solid or dashed according to FullLine. Only assigning Vertices redraws. OpenWayLength,
 * OutLine and FullLine are read at that moment, so set them before the vertices.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.UI;
using DG.Tweening;
using ICSharpCode.SharpZipLib.Zip;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class AnyOpenWaySelfMgr : MonoBehaviour
{
    private Vector3d[] vertices;
    public Vector3d[] Vertices
    {
        get { return vertices; }
        set { SetVertices(value); }
    }

    /// <summary>
    /// 实际轮廓长度
    /// </summary>
    private int openWayLength;
    /// <summary>
    /// Number of leading vertices drawn; vertices beyond it are ignored. If it exceeds the array
    /// length, the index error is caught and logged after positionCount has already been set.
    /// </summary>
    public int OpenWayLength
    {
        get { return openWayLength; }
        set { openWayLength = value; }
    }

    /// <summary>
    /// 是否设置外部轮廓线
    /// </summary>
    private bool outLine = true;
    public bool OutLine
    {
        get { return outLine; }
        set { outLine = value; }
    }

    /// <summary>
    ///  轮廓所属的控件
    /// </summary>
    private GameObject ownGameObject;
    public GameObject OwnGameObject
    {
        get { return ownGameObject; }
        set { ownGameObject = value; }
    }

    private GameObject ownFrameGameObject;
    public GameObject OwnFrameGameObject
    {
        get { return ownFrameGameObject; }
        set { ownFrameGameObject = value; }
    }



    /// <summary>
    /// 是实线 或虚线
    /// </summary>
    private bool fullLine = true;
    /// <summary>
    /// Read only during a redraw; changing it alone keeps the current material.
    /// </summary>
    public bool FullLine
    {
        get { return fullLine; }
        set { fullLine = value; }
    }



    void SetVertices(Vector3d[] value)
    {
        vertices = value;
        SetLine();
    }

    void SetLine()
    {
        if (!outLine)
            return;
        try
        {
            LineRenderer lr = null;
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (this.transform.GetChild(i).gameObject.name == "LineFrame")
                {
                    lr = this.transform.GetChild(i).GetComponent<LineRenderer>();
                }
            }
            // Created once and reused; the child sits OutLineOffset along local z.
            if (lr == null)
            {
                var g = new GameObject();
                g.transform.SetParent(this.gameObject.transform);
                g.transform.localPosition = new Vector3(0, 0, VirtualSunHouseHelper.OutLineOffset);
                g.name = "LineFrame";
                lr = g.AddComponent<LineRenderer>();
            }

            // With OpenWayLength 3 and five vertices, the positions are vertices 0, 1 and 2, and
            // loop stays off so the path stays open.
            lr.positionCount = openWayLength;
            for (int i = 0; i < openWayLength; i++)
            {
                lr.SetPosition(i, (Vector3)vertices[i]);
            }
            lr.loop = false;
            lr.receiveShadows = false;
            lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(0, 0.5f);
            curve.AddKey(1, 0.5f);
            lr.widthCurve = curve;
            lr.widthMultiplier = VirtualSunHouseHelper.LinerWidth;
            lr.numCornerVertices = 90;
            // True loads Materials/FullLine and false loads Materials/HalfLine, each time the line
            // is redrawn.
            lr.material = Resources.Load<Material>("Materials/" + (fullLine ? "FullLine" : "HalfLine")); //读取材质资源

            // Positions are read relative to the LineFrame child.
            lr.useWorldSpace = false;
            lr.sortingOrder = 1;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
}
