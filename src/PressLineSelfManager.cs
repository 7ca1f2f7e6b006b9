/*
 * Draws an outline for its object with a LineRenderer on a child named LineFrame, and keeps the
 * object's MeshCollider current. Assigning VerticesWorld rebuilds the line. The EnterMode
 * notification, subscribed in Start, shows the line for TwoMode and hides it for ThreeMode.
 * Refresh zeroes the local position and replaces the MeshCollider. All line handling is skipped
 * when OutLine is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Comm;

public class PressLineSelfManager : MonoBehaviour
{
    public Vector3[] verticesWorld = null;
    public bool OutLine = true;

    public Vector3[] VerticesWorld
    {
        get { return verticesWorld; }
        set
        {
            verticesWorld = value;
            SetLine();
        }
    }

    void EnterMode(Notification note)
    {
        if (!OutLine)
            return;

        // note.data is cast to string, so data of another type would throw. Strings other than the
        // two modes leave the line as it is.
        if (note.data != null)
        {
            var arg_str = (string)note.data;

            LineRenderer lineRenderer = null;

            // If several children are named LineFrame, the last one found is used.
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.name == "LineFrame")
                {
                    lineRenderer = transform.GetChild(i).GetComponent<LineRenderer>();
                }
            }

            if (arg_str == "TwoMode")   //TwoMode 加强边框显示
            {
                if (lineRenderer != null)
                    lineRenderer.enabled = true;
            }
            else if (arg_str == "ThreeMode")//隐藏加强边框
            {
                if (lineRenderer != null)
                    lineRenderer.enabled = false;
            }
        }
    }

    private void SetLine()
    {
        if (!OutLine)
            return;

        try
        {
            //添加边线
            LineRenderer frameLine = null;

            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).gameObject.name == "LineFrame")
                {
                    frameLine = transform.GetChild(i).GetComponent<LineRenderer>();
                }
            }

            // The child is created once and reused, so repeated assignments update one line
            // instead of adding more.
            if (frameLine == null)
            {
                GameObject gameObject = new GameObject();
                gameObject.transform.SetParent(this.gameObject.transform);
                gameObject.transform.localPosition = new Vector3(0, 0, -0.001f);//为了覆盖突出来的地方
                gameObject.name = "LineFrame";

                frameLine = gameObject.AddComponent<LineRenderer>();
            }

            // A null vertex array throws here, and the catch below only logs it.
            frameLine.positionCount = verticesWorld.Length;
            for (int i = 0; i < verticesWorld.Length; i++)
            {
                frameLine.SetPosition(i, verticesWorld[i]);
            }

            frameLine.receiveShadows = false;
            frameLine.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(0f, 0.5f);
            curve.AddKey(1f, 0.5f);
            frameLine.widthCurve = curve;

            frameLine.widthMultiplier = VirtualCCHelper.LinerWidth;
            frameLine.numCornerVertices = 90;

            frameLine.material = Resources.Load<Material>("Materials/FullLine");
            // With world space off, the points are read relative to the LineFrame child, which
            // sits 0.001 toward -z from this object.
            frameLine.useWorldSpace = false;//使用本地坐标
            frameLine.sortingOrder = 1;
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void Refresh()
    {
        RefreshTransform();

        StartCoroutine(RefreshMeshCollider());
    }

    public void RefreshTransform()
    {
        transform.localPosition = Vector3.zero;
   
    }

    IEnumerator RefreshMeshCollider()
    {
        MeshCollider mc = GetComponent<MeshCollider>();
        if (mc != null)
        {
            Destroy(mc);
        }

        // Destroy takes effect only at the end of the frame. Without this wait, GetComponent would
        // still find the old collider and no new one would be added.
        yield return new WaitForSeconds(0.1f);

        //等折完门，重新生成碰撞。
        try
        {
            MeshCollider mc2 =  GetComponent<MeshCollider>();
            if (mc2 == null)
            {
                gameObject.AddComponent<MeshCollider>();
            }
        }
        catch (System.Exception)
        {
            Debug.LogError("Add Mesh Collider Error");
        }

        yield return null;
    }

    private void Start()
    {
        NotificationCenter.DefaultCenter().AddObserver(this, "EnterMode");
    }
}
