/*
 * Draws an outline for a placed part with a LineRenderer on a child object named LineFrame, and
 * creates that child the first time it is needed. Assigning Vertices4World or ptNumber redraws the
 * outline from the current pair of values, so both must be set before the result is right.
 * FullLine = 0 swaps in the dashed material. After Start registers for "EnterMode", the outline is
 * shown for "TwoMode" and hidden for "ThreeMode". Refresh moves the object to LocalPos and then
 * rebuilds its MeshCollider after a short delay.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.UI;
using DG.Tweening;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SelfManager : MonoBehaviour
{
    //四个点坐标
    public Vector3 LocalPos;
    /// <summary>
    /// Backing array for Vertices4World. Assigning the property also redraws the outline; writing
    /// this field directly does not.
    /// </summary>
    public Vector3[] verticesWorld;
    public Vector3[] Vertices4World
    {
        get { return verticesWorld; }
        set { SetVertices(value); }
    }
    public Vector3[] Vertices4;
    /// <summary>
    /// Selects the vertex ordering SetLine uses. Counts 3, 4, 5 and 8 are handled, and ArcBar
    /// accepts any positive count. Other values leave the line's positions unchanged.
    /// </summary>
    int _ptNumber;
    public int ptNumber
    {
        get { return _ptNumber; }
        set { SetPtNumber(value); }
    }

    public string typeName;
    public bool OutLine = true;
    Material _fullLineMat;
    Material _halfLineMat;

    public GameObject OwnGameObject;

    /// <summary>
    /// 描点之间连接线的样式  0表示虚线
    /// </summary>
    private int fullLine = 1;
    public int FullLine
    {
        get { return fullLine; }
        set { SetLine(value); }
    }
    /// <summary>
    /// Only the value 0 has a visible effect here: it makes sure the LineFrame child exists and
    /// gives it the cached HalfLine material. A later call of the parameterless SetLine assigns
    /// FullLine again, so set FullLine to 0 after the vertices and point count.
    /// </summary>
    private void SetLine(int value)
    {
        fullLine = value;
        if (!OutLine)
            return;
        if (fullLine == 0)
        {
            LineRenderer lr = null;
            // If several children are named LineFrame, the loop keeps the last one.
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (this.transform.GetChild(i).gameObject.name == "LineFrame")
                {
                    lr = this.transform.GetChild(i).GetComponent<LineRenderer>();
                }
            }
            if (lr == null)
            {
                var g = new GameObject();
                g.transform.SetParent(this.gameObject.transform);
                // The small z offset keeps the line out of the part's own plane.
                g.transform.localPosition = new Vector3(0, 0, -0.001f);
                g.name = "LineFrame";
                lr = g.AddComponent<LineRenderer>();
            }
            if (_halfLineMat == null)
            {
                _halfLineMat = Resources.Load<Material>("Materials/HalfLine"); //读取材质资源	
            }
            lr.material = _halfLineMat;
        }
    }

    void Start()
    {
        // Registers under the name "EnterMode", which matches the handler below, so mode switches
        // reach this component.
        NotificationCenter.DefaultCenter().AddObserver(this, "EnterMode");
    }

    private void EnterMode(Notification note)
    {
        if (!OutLine)
            return;
        if (note.data != null)
        {
            // The cast throws InvalidCastException if the data is not a string.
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
                // Glass keeps its outline hidden in plan view. SetLine disabled it, and this
                // return skips re-enabling it.
                if(typeName == "Glass")
                {
                    return;
                }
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

    /// <summary>
    /// Both setters redraw using whatever the other value holds at that moment. If ptNumber is set
    /// before any vertices, the index error is caught and logged, and the later vertex assignment
    /// draws the real outline.
    /// </summary>
    void SetVertices(Vector3[] value)
    {
        verticesWorld = value;
        SetLine();
    }
    void SetPtNumber(int value)
    {
        _ptNumber = value;
        SetLine();
    }
    void SetLine()
    {
        if (!OutLine)
            return;
        // Any exception, such as fewer vertices than ptNumber or a null array, is caught below and
        // only logged, which can leave the line partly updated.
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
            if (lr == null)
            {
                var g = new GameObject();
                g.transform.SetParent(this.gameObject.transform);
                g.transform.localPosition = new Vector3(0, 0, -0.001f);
                g.name = "LineFrame";
                lr = g.AddComponent<LineRenderer>();
            }
            Vector3[] positions = new Vector3[_ptNumber];
            var pts = new List<Vector3>();

            if (_ptNumber == 3)
            {
                lr.positionCount = _ptNumber;
                for (int i = 0; i < _ptNumber; i++)
                {
                    Vector3 p = new Vector3(Vertices4World[i].x, Vertices4World[i].y, Vertices4World[i].z);
                    lr.SetPosition(i, p);
                }
            }
            if (_ptNumber == 4)
            {
                // Four corners are drawn as 0, 1, 3, 2 and back to 0, five positions that close
                // the quad. For example, corners (0,0), (1,0), (0,1), (1,1) give the path (0,0),
                // (1,0), (1,1), (0,1), (0,0), which runs around the edge rather than across it.
                lr.positionCount = _ptNumber + 1;
                lr.SetPosition(0, Vertices4World[0]);
                lr.SetPosition(1, Vertices4World[1]);
                lr.SetPosition(2, Vertices4World[3]);
                lr.SetPosition(3, Vertices4World[2]);
                lr.SetPosition(4, Vertices4World[0]);
            }
            if (_ptNumber == 5)
            {
                lr.positionCount = _ptNumber;
                for (int i = 0; i < _ptNumber; i++)
                {
                    Vector3 p = new Vector3(Vertices4World[i].x, Vertices4World[i].y, Vertices4World[i].z);
                    lr.SetPosition(i, p);
                }
            }
            if (_ptNumber == 8)
            {
                // Glass gets six positions, 0, 1, 3, 7, 6, 0, but its line is disabled further
                // down.
                if (typeName == "Glass")
                {
                    lr.positionCount = 6;
                    lr.SetPosition(0, Vertices4World[0]);
                    lr.SetPosition(1, Vertices4World[1]);
                    lr.SetPosition(2, Vertices4World[3]);
                    lr.SetPosition(3, Vertices4World[7]);
                    lr.SetPosition(4, Vertices4World[6]);
                    lr.SetPosition(5, Vertices4World[0]);
                }
                else
                {
                    // The length check skips drawing when the array does not hold all eight
                    // points, so earlier positions stay in place. The nine positions start at
                    // vertex 2 and end at vertex 4.
                    if (Vertices4World.Length == _ptNumber)
                    {
                        lr.positionCount = _ptNumber + 1;
                        lr.SetPosition(0, Vertices4World[2]);
                        lr.SetPosition(1, Vertices4World[0]);
                        lr.SetPosition(2, Vertices4World[1]);
                        lr.SetPosition(3, Vertices4World[3]);
                        lr.SetPosition(4, Vertices4World[4]);
                        lr.SetPosition(5, Vertices4World[6]);
                        lr.SetPosition(6, Vertices4World[7]);
                        lr.SetPosition(7, Vertices4World[5]);
                        lr.SetPosition(8, Vertices4World[4]);
                    }
                }
            }

            // Glass returns before the style settings, so its disabled line keeps whatever width
            // and material it already had.
            if (typeName == "Glass")
            {
                lr.enabled = false;
                return;
            }
            // ArcBar replaces any ordering above with the vertices in stored order. A count of 0
            // returns early, without styling.
            if (typeName == "ArcBar")
            {
                if (_ptNumber == 0)
                {
                    return;
                }
                lr.positionCount = _ptNumber;
                for (int i = 0; i < _ptNumber; i++)
                {
                    lr.SetPosition(i, Vertices4World[i]);
                }
            }
            lr.receiveShadows = false;
            lr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            AnimationCurve curve = new AnimationCurve();
            curve.AddKey(0, 0.5f);
            curve.AddKey(1, 0.5f);
            lr.widthCurve = curve;
            lr.widthMultiplier = VirtualCCHelper.LinerWidth;
            if (_fullLineMat == null)
            {
                _fullLineMat = Resources.Load<Material>("Materials/FullLine"); //读取材质资源	
            }
            // Many corner vertices round every joint so that bends look smooth.
            lr.numCornerVertices = 90;
            lr.material = _fullLineMat;
            // Positions are read in the LineFrame child's local space. The vertices therefore act
            // as coordinates relative to this object, shifted by the child's small z offset.
            lr.useWorldSpace = false;

            lr.sortingOrder = 1;
            // Every branch leaves loop off. Closed shapes close by repeating their first vertex,
            // as in the four- and eight-point cases.
            if (lr.positionCount == 3)
            {
                lr.loop = false;
            }
            else if (lr.positionCount == 4)
            {
                lr.loop = false;
            }
            else if (lr.positionCount == 6)
            {
                lr.loop = false;
            }
            else
            {
                lr.loop = false;
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Call this after changing LocalPos or the mesh.
    /// </summary>
    public void Refresh()
    {
        RefreshTransform();
        StartCoroutine(RefreshMeshCollider());
    }
    public void RefreshTransform()
    {
        transform.localPosition = LocalPos;
    }

    IEnumerator RefreshMeshCollider()
    {
        var meshCollider = GetComponent<MeshCollider>();
        if (meshCollider != null)
        {
            // Destroy takes effect only at the end of the frame, so until then GetComponent still
            // finds the old collider.
            Destroy(meshCollider);
        }
        // Waiting 0.1 seconds of scaled time lets the destroy finish; without the wait, the old
        // collider would still be found and no new one added. With timeScale at 0 the wait never
        // ends.
        yield return new WaitForSeconds(0.1f);
        try
        {
            var collider = GetComponent<MeshCollider>();
            if (collider == null)
            {
                // A newly added MeshCollider takes its mesh from the object's MeshFilter, so it
                // matches the current geometry.
                gameObject.AddComponent<MeshCollider>();
            }
        }
        catch (Exception)
        {
            Debug.LogError("Add Mesh Collider Error");
        }
        yield return null;
    }
}
