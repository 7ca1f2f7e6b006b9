/*
 * Draws a closed outline through every point of a Vector3d array, using a LineRenderer on a child
 * named LineFrame that is created on first use. Assigning Vertices stores the array and redraws.
 * The EnterMode handler registered in Start shows the line for "TwoMode" and hides it for
 * "ThreeMode".
 */
using Assets.Scripts.Comm;
using Assets.Scripts.UI;
using DG.Tweening;
using ICSharpCode.SharpZipLib.Zip;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;


public class AnyBarSelfMgr : MonoBehaviour
{
    public GameObject OwnGameObject;
    public GameObject OwnFrameGameObject;
    public bool OutLine = true;
    private Vector3d[] vertices;
    public Vector3d[] Vertices
    {
        get { return vertices; }
        set { SetVertices(value); }
    }

    /// <summary>
    /// Throws NullReferenceException until Vertices has been assigned.
    /// </summary>
    public int Count
    {
        get { return vertices.Length; }
    }

    void SetVertices(Vector3d[] value)
    {
        vertices = value;
        SetLine();
    }

    void SetLine()
    {
        if (!OutLine)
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
            // The child is created only once; later redraws reuse it, placed OutLineOffset along
            // local z.
            if (lr == null)
            {
                var g = new GameObject();
                g.transform.SetParent(this.gameObject.transform);
                g.transform.localPosition = new Vector3(0, 0, VirtualSunHouseHelper.OutLineOffset);
                g.name = "LineFrame";
                lr = g.AddComponent<LineRenderer>();
            }

            // An empty array sets zero positions and draws nothing. A null array throws, and the
            // error is logged below.
            lr.positionCount = vertices.Length;
            lr.SetPositions(CCMathHelper.TransVectorDToVectorArray(vertices));
            // Loop joins the last point back to the first, so the array need not repeat the start
            // vertex; three points draw a triangle.
            lr.loop = true;
            lr.receiveShadows = false;
            lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(0, 0.5f);
            curve.AddKey(1, 0.5f);
            lr.widthCurve = curve;
            lr.widthMultiplier = VirtualSunHouseHelper.LinerWidth;
            lr.numCornerVertices = 90;


            // The FullLine material is loaded again on every redraw.
            lr.material = Resources.Load<Material>("Materials/FullLine"); //读取材质资源				
            // Positions are read relative to the LineFrame child, not in world space.
            lr.useWorldSpace = false;
            lr.sortingOrder = 1;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "EnterMode");
    }

    /// <summary>
    /// No part type is exempt here: whenever OutLine is set, the line is enabled in plan view.
    /// </summary>
    private void EnterMode(Notification note)
    {
        if (!OutLine)
            return;
        if (note.data != null)
        {
            string mode = (string)note.data;

            LineRenderer lr = null;
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (this.transform.GetChild(i).gameObject.name == "LineFrame")
                {
                    lr = this.transform.GetChild(i).GetComponent<LineRenderer>();
                }
            }

            if (mode == "TwoMode")  //二维
            {
                if (lr != null)
                {
                    lr.enabled = true;
                }
            }
            else if (mode == "ThreeMode")  //3D
            {
                if (lr != null)
                {
                    lr.enabled = false;
                }
            }
        }
    }
}
