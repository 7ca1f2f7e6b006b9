/*
 * Turns computed frame models into Unity scene objects. AddFrameNormal and AddFrameUnfilledCorner
 * build a Frame or FrameUC from a FrameParameter and call CalFrame. They create an empty root
 * GameObject, pass it to UpdateBoTreeAndPos, and, when the parameter depends on another object,
 * register the new frame in that CornerBarGroup's or JoinBar's FrameList. They then instantiate
 * one prefab per bar mesh, dimension label and brick wall, parent each under the root, and store
 * it back on the model through AttachObject. After that they hide the vertical labels on the
 * joined side of the new frame and of its parent frame, and finish with UpdateStactReleation;
 * AddFrameUC draws the bars of one unfilled corner for the FrameUC path, while
 * CreateCornorAngleInfo and InitCornerAngle build the corner angle label and apply a delayed
 * corner rotation.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Models;
using System.Collections;
using UnityEngine;

partial class DesignCanvas : MonoBehaviour
{
    /// <summary>
    /// Builds the angle label for a corner group: one prefab instance at the group's local origin,
    /// whose children are matched by exact name. A "Line" child gets a short two-point line and a
    /// "CValue" child gets the angle text; any other child is left as the prefab defines it, and a
    /// missing LineRenderer or TextMesh simply skips that part.
    /// </summary>
    private void CreateCornorAngleInfo(CornerBarGroup cornerBarGroup, GameObject CornerGroupObj)
    {
        //渲染
        GameObject angleInfoObj = Instantiate(_cornerPrefab) as GameObject;
        // Two local points run from the origin straight down by 0.1 units; the second point also
        // anchors the text below.
        Vector3[] vertex3s = new Vector3[] { new Vector3(0, 0, 0), new Vector3(0, -0.1f, 0) };

        angleInfoObj.name = "CornerAngleInfo";
        // Parenting happens before the local position is zeroed, so the label sits exactly at the
        // corner group's origin rather than at the prefab's saved position.
        angleInfoObj.transform.SetParent(CornerGroupObj.transform);
        angleInfoObj.transform.localPosition = Vector3.zero;
        for (int i = 0; i < angleInfoObj.transform.childCount; i++)
        {

            Transform childTrans = angleInfoObj.transform.GetChild(i);
            if (childTrans.name == "Line")
            {
                LineRenderer lRender = childTrans.GetComponent<LineRenderer>();
                if (lRender != null)
                {
                    lRender.SetPositions(vertex3s);
                }
            }
            else if (childTrans.name == "CValue")
            {
                // Places the text 0.05 below the line's end, so in local space it lands at (0,
                // -0.15, 0) under the group origin.
                childTrans.localPosition = vertex3s[1] + new Vector3(0, -0.05f, 0);
                TextMesh textM = childTrans.GetComponent<TextMesh>();
                if (textM != null)
                {
                    // The angle is appended by string concatenation with no rounding, so a
                    // CornerAngle of 90 shows as "转角90°" and a fractional angle shows all its
                    // digits.
                    textM.text = "转角" + cornerBarGroup.CornerAngle + "°";
                }
            }

        }
        // Links the created label back to the group model, the same back-reference pattern the
        // AttachObject assignments below use for bars and labels.
        cornerBarGroup.AttachAngleInfoObject = angleInfoObj;
    }
    /// <summary>
    /// Coroutine that waits half a second, then sets the target's local rotation to the given angle
    /// about the Y axis; it only runs when started with StartCoroutine. WaitForSeconds counts
    /// scaled time, so with Time.timeScale at zero the rotation is never applied.
    /// </summary>
    IEnumerator InitCornerAngle(GameObject target, float angle)
    {
        yield return new WaitForSeconds(0.5f);
        target.transform.localRotation = Quaternion.Euler(0, angle, 0);
        // After the rotation the coroutine yields one more frame and then ends; nothing runs after
        // this.
        yield return null;
    }

    //正常画
    private void AddFrameNormal(FrameParameter frameParameter, int _id)
    {
        // CalFrame must run before anything below reads FrameBarList, the info labels or
        // brickWall, since the rendering only copies data the model has already computed.
        Frame frame = new Frame(frameParameter, BarJoinType.Straight45);
        frame.CalFrame();

        //渲染
        GameObject frameObject = new GameObject();

        // The root object is handed over while still unnamed and empty; bars and labels are
        // parented to it afterwards.
        UpdateBoTreeAndPos(frameParameter, _id, frameObject);

        // Stays null for independent frames, so the label hiding near the end then only touches
        // this frame.
        Frame depndOnFrame = null;

        //只有非独立类型的才会涉及到联动――依附在一个布局上
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner ||
                frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                // For these two join types the ID has to resolve to a CornerBarGroup, because the
                // as cast yields null for any other type and the next line dereferences it.
                CornerBarGroup cornerBarGroup = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                // Adds the new frame to the group's frame list; the group's ParentFrame becomes
                // the frame whose side label is adjusted at the end of this method.
                cornerBarGroup.FrameList.Add(frame);
                depndOnFrame = cornerBarGroup.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin ||
                frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame ||
                frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                // For separation and middle joins the ID has to resolve to a JoinBar instead,
                // under the same null rule as the cast above.
                JoinBar joinBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                joinBar.FrameList.Add(frame);
                depndOnFrame = joinBar.ParentFrame;
            }
        }
        else
        {
        }


        frameObject.name = "Frame";

        // The model keeps a reference to its root object; the bars, labels and wall below do the
        // same with their own objects.
        frame.AttachObject = frameObject;

        if (frame.FrameBarList != null)
        {
            // Each computed bar becomes its own prefab instance with a freshly built mesh,
            // collider setup and SelfManager data, then is parented under the frame root.
            frame.FrameBarList.ForEach(x =>
            {
                GameObject barObj = Instantiate(_barPrefab) as GameObject;
                // The name combines the bar position with a suffix from GetGuidHashCode; the
                // unfilled-corner path below uses the bare position instead.
                barObj.name = x._barPosition.ToString() + "-" + GetGuidHashCode();

                MeshFilter mf = barObj.GetComponent<MeshFilter>();
                Mesh m = new Mesh();
                // Vertices are set before triangles because Unity checks triangle indices against
                // the current vertex count; uv and normals must match the vertex count as well.
                m.vertices = x.Vertices;
                m.triangles = x.Triangles;
                m.uv = x.UVS;
                m.normals = x.Normals;
                mf.mesh = m;

                MeshCollider mc = barObj.GetComponent<MeshCollider>();
                // A collider is added only when the prefab does not already carry one, so a bar
                // never ends up with two.
                if (mc == null)
                {
                    barObj.AddComponent<MeshCollider>();
                }


                // Copies element by element into the existing _vertices4World array instead of
                // replacing it, so the same array object goes to SelfManager below; it must be at
                // least as long as Vertices. The values copied are the mesh's own vertex
                // coordinates.
                for (int index = 0; index < x.Vertices.Length; index++)
                {
                    x._vertices4World[index] = x.Vertices[index];
                }

                // The position is set while the bar has no parent; SetParent below uses the
                // default worldPositionStays, which keeps this world position.
                barObj.transform.localPosition = x.PosOffset3M;

                // The bar prefab is expected to carry a SelfManager, because its fields are
                // written without a null check.
                SelfManager sm = barObj.GetComponent<SelfManager>();
                sm.OwnGameObject = frameObject;
                sm.typeName = x._barPosition.ToString();
                sm.Vertices4World = x._vertices4World;
                sm.Vertices4 = x.Vertices4;
                sm.ptNumber = x.Vertices4World.Length;


                barObj.transform.SetParent(frameObject.transform);
                //建立联系
                x.AttachObject = barObj;
            });
        }

        if (frame.hDownInfoLabel != null)
        {
            GameObject hDownInfoLabelObj = Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            // The object name is "Frame" followed by the label's direction value, which lets
            // same-type labels on one frame be told apart.
            hDownInfoLabelObj.name = "Frame" + frame.hDownInfoLabel._infoDir.ToString();

            hDownInfoLabelObj.transform.SetParent(frameObject.transform);


            // Same name-matched child scheme as the corner label: "LLine" and "RLine" get their
            // computed point arrays and "CValue" gets the width text.
            for (int i = 0; i < hDownInfoLabelObj.transform.childCount; i++)
            {
                if (hDownInfoLabelObj.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lRender = hDownInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.hDownInfoLabel.LLineArray);
                    }
                }
                else if (hDownInfoLabelObj.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lRender = hDownInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.hDownInfoLabel.RLineArray);
                    }
                }
                else if (hDownInfoLabelObj.transform.GetChild(i).name == "CValue")
                {
                    // The text is placed in world space via position after parenting, unlike the
                    // local positions used for bars.
                    hDownInfoLabelObj.transform.GetChild(i).transform.position = frame.hDownInfoLabel.CenterPos;
                    TextMesh textM = hDownInfoLabelObj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textM != null)
                    {
                        // Text size comes from the label's info type, and then the width is
                        // rounded and formatted with the shared MMAccuracy format string.
                        VirtualCCHelper.UpdateTextSize(textM, frame.hDownInfoLabel._infoType);

                        float roundMM = VirtualCCHelper.RoundMM(frame.WidthMM);

                        textM.text = roundMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
                else
                {
                }
            }
            //建立联系
            frame.hDownInfoLabel.AttachObject = hDownInfoLabelObj;
        }

        if (frame.vRightInfoLabel != null)
        {
            // The vertical label uses "TLine" and "BLine" child lines and shows the frame's
            // rounded HeightMM.
            GameObject vRightInfoLabelObj = Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            vRightInfoLabelObj.name = "Frame" + frame.vRightInfoLabel._infoDir.ToString();

            vRightInfoLabelObj.transform.SetParent(frameObject.transform);


            for (int i = 0; i < vRightInfoLabelObj.transform.childCount; i++)
            {
                if (vRightInfoLabelObj.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lRender = vRightInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.vRightInfoLabel.TLineArray);
                    }
                }
                else if (vRightInfoLabelObj.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lRender = vRightInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.vRightInfoLabel.BLineArray);
                    }
                }
                else if (vRightInfoLabelObj.transform.GetChild(i).name == "CValue")
                {
                    vRightInfoLabelObj.transform.GetChild(i).transform.position = frame.vRightInfoLabel.CenterPos;
                    TextMesh textM = vRightInfoLabelObj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textM != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textM, frame.vRightInfoLabel._infoType);

                        float roundMM = VirtualCCHelper.RoundMM(frame.HeightMM);

                        textM.text = roundMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
                else
                {
                }
            }
            //建立联系
            frame.vRightInfoLabel.AttachObject = vRightInfoLabelObj;
        }

        if (frame.hUpInfoLabel != null)
        {
            // The upper horizontal label reuses the lower label's prefab and child names and also
            // shows WidthMM; only its line arrays and centre differ.
            GameObject hUpInfoLabelObj = Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            hUpInfoLabelObj.name = "Frame" + frame.hUpInfoLabel._infoDir.ToString();

            hUpInfoLabelObj.transform.SetParent(frameObject.transform);


            for (int i = 0; i < hUpInfoLabelObj.transform.childCount; i++)
            {
                if (hUpInfoLabelObj.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lRender = hUpInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.hUpInfoLabel.LLineArray);
                    }
                }
                else if (hUpInfoLabelObj.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lRender = hUpInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.hUpInfoLabel.RLineArray);
                    }
                }
                else if (hUpInfoLabelObj.transform.GetChild(i).name == "CValue")
                {
                    hUpInfoLabelObj.transform.GetChild(i).transform.position = frame.hUpInfoLabel.CenterPos;
                    TextMesh textM = hUpInfoLabelObj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textM != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textM, frame.hUpInfoLabel._infoType);

                        float roundMM = VirtualCCHelper.RoundMM(frame.WidthMM);

                        textM.text = roundMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
                else
                {
                }
            }
            //建立联系
            frame.hUpInfoLabel.AttachObject = hUpInfoLabelObj;
        }

        if (frame.vLeftInfoLabel != null)
        {
            // The left vertical label likewise reuses the right label's prefab and shows HeightMM.
            GameObject vLeftInfoLabelObj = Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            vLeftInfoLabelObj.name = "Frame" + frame.vLeftInfoLabel._infoDir.ToString();

            vLeftInfoLabelObj.transform.SetParent(frameObject.transform);


            for (int i = 0; i < vLeftInfoLabelObj.transform.childCount; i++)
            {
                if (vLeftInfoLabelObj.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lRender = vLeftInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.vLeftInfoLabel.TLineArray);
                    }
                }
                else if (vLeftInfoLabelObj.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lRender = vLeftInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.vLeftInfoLabel.BLineArray);
                    }
                }
                else if (vLeftInfoLabelObj.transform.GetChild(i).name == "CValue")
                {
                    vLeftInfoLabelObj.transform.GetChild(i).transform.position = frame.vLeftInfoLabel.CenterPos;
                    TextMesh textM = vLeftInfoLabelObj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textM != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textM, frame.vLeftInfoLabel._infoType);

                        float roundMM = VirtualCCHelper.RoundMM(frame.HeightMM);

                        textM.text = roundMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
                else
                {
                }
            }
            //建立联系
            frame.vLeftInfoLabel.AttachObject = vLeftInfoLabelObj;
        }

        // The wall mesh gets no normals and no collider is added; it is parented first and then
        // placed at the root's origin, so its vertices are used relative to the frame root.
        if (frame.brickWall != null)
        {
            GameObject brickWallObj = Instantiate(_brickWallPrefab) as GameObject;
            brickWallObj.name = "BrickWall";

            brickWallObj.transform.SetParent(frameObject.transform);


            MeshFilter mf = brickWallObj.GetComponent<MeshFilter>();
            Mesh m = new Mesh();
            m.vertices = frame.brickWall.Vertices;
            m.triangles = frame.brickWall.Triangles;
            m.uv = frame.brickWall.UVS;
            mf.mesh = m;

            for (int index = 0; index < frame.brickWall.Vertices.Length; index++)
            {
                frame.brickWall._vertices4World[index] = frame.brickWall.Vertices[index];
            }

            brickWallObj.transform.localPosition = Vector3.zero;

            // SelfManager gets the wall's vertex data and owner, but typeName is left as the
            // prefab has it.
            SelfManager sm = brickWallObj.GetComponent<SelfManager>();
            sm.Vertices4World = frame.brickWall._vertices4World;
            sm.Vertices4 = frame.brickWall.Vertices4;
            sm.ptNumber = frame.brickWall.Vertices4World.Length;
            sm.OwnGameObject = frameObject;
            //建立联系
            frame.brickWall.AttachObject = brickWallObj;
        }

        // Hides the upper and left labels right after building them. Unlike the null-checked
        // blocks above, these lines require both labels to exist on every normal frame.
        frame.hUpInfoLabel.AttachObject.SetActive(false);
        frame.vLeftInfoLabel.AttachObject.SetActive(false);

        // A Left join hides this frame's right vertical label and, when dependent, the parent's
        // left one; a Right join mirrors that. UpdateInfo is called after each flag change so the
        // change takes effect, and any other join position leaves the labels alone.
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            frame.vRightShow = false;
            frame.UpdateInfo();
            if (depndOnFrame != null)
            {
                depndOnFrame.vLeftShow = false;
                depndOnFrame.UpdateInfo();
            }

        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            frame.vLeftShow = false;
            frame.UpdateInfo();
            if (depndOnFrame != null)
            {
                depndOnFrame.vRightShow = false;
                depndOnFrame.UpdateInfo();
            }
        }

        // Runs last, once every child object and AttachObject back-reference is in place.
        UpdateStactReleation(_id, frameObject, frame);
    }

    //画异型
    private void AddFrameUnfilledCorner(FrameParameter frameParameter, int _id)
    {
        // Same flow as AddFrameNormal but with a FrameUC model: bars are named by position only
        // and placed at CenterPtM3, only the lower and right labels are built, and the four
        // unfilled corners are rendered afterwards.
        FrameUC frame = new FrameUC(frameParameter, BarJoinType.Straight45);
        frame.CalFrame();

        //渲染
        GameObject frameObject = new GameObject();
        UpdateBoTreeAndPos(frameParameter, _id, frameObject);

        // Typed as Frame, so the ParentFrame of a CornerBarGroup or JoinBar is held whether or not
        // it is itself a FrameUC.
        Frame depndOnFrame = null;

        //只有非独立类型的才会涉及到联动――依附在一个布局上
        if (frameParameter.DependOnID >= 0)
        {
            if (frameParameter.FrmJoinType == FrameJoinType.WithOutFrameCorner ||
                frameParameter.FrmJoinType == FrameJoinType.WithFrameCorner)
            {
                // The same precondition applies here as in the normal path: the ID must resolve to
                // a CornerBarGroup for these join types, or the cast gives null.
                CornerBarGroup cornerBarGroup = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as CornerBarGroup;
                cornerBarGroup.FrameList.Add(frame);
                depndOnFrame = cornerBarGroup.ParentFrame;
            }
            else if (frameParameter.FrmJoinType == FrameJoinType.SeparationWithJoin ||
                frameParameter.FrmJoinType == FrameJoinType.MiddleInFrame ||
                frameParameter.FrmJoinType == FrameJoinType.SeparationWithOutJoin)
            {
                JoinBar joinBar = VirtualCCHelper.GetCCBaseByID(frameParameter.DependOnID) as JoinBar;
                joinBar.FrameList.Add(frame);
                depndOnFrame = joinBar.ParentFrame;
            }
        }

        frameObject.name = "FrameUC";

        frame.AttachObject = frameObject;

        if (frame.FrameBarList != null)
        {
            frame.FrameBarList.ForEach(x =>
            {
                GameObject barObj = Instantiate(_barPrefab) as GameObject;
                // With no suffix, bars at the same position in different frames get identical
                // names.
                barObj.name = x._barPosition.ToString();

                MeshFilter mf = barObj.GetComponent<MeshFilter>();
                Mesh m = new Mesh();
                m.vertices = x.Vertices;
                m.triangles = x.Triangles;
                m.uv = x.UVS;
                m.normals = x.Normals;
                mf.mesh = m;

                MeshCollider mc = barObj.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    barObj.AddComponent<MeshCollider>();
                }

                for (int index = 0; index < x.Vertices.Length; index++)
                {
                    x._vertices4World[index] = x.Vertices[index];
                }

                // Unfilled-corner frame bars use their centre point as the local position, where
                // the normal path uses PosOffset3M.
                barObj.transform.localPosition = x.CenterPtM3;

                SelfManager sm = barObj.GetComponent<SelfManager>();
                sm.OwnGameObject = frameObject;
                sm.typeName = x._barPosition.ToString();
                sm.Vertices4World = x._vertices4World;
                sm.Vertices4 = x.Vertices4;
                sm.ptNumber = x.Vertices4World.Length;

                barObj.transform.SetParent(frameObject.transform);

                //建立联系
                x.AttachObject = barObj;
            });
        }

        if (frame.hDownInfoLabel != null)
        {
            GameObject hDownInfoLabelObj = Instantiate(_frameHDownInfoLabelPrefab) as GameObject;
            hDownInfoLabelObj.name = "Frame" + frame.hDownInfoLabel._infoDir.ToString();

            hDownInfoLabelObj.transform.SetParent(frameObject.transform);


            for (int i = 0; i < hDownInfoLabelObj.transform.childCount; i++)
            {
                if (hDownInfoLabelObj.transform.GetChild(i).name == "LLine")
                {
                    LineRenderer lRender = hDownInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.hDownInfoLabel.LLineArray);
                    }
                }
                else if (hDownInfoLabelObj.transform.GetChild(i).name == "RLine")
                {
                    LineRenderer lRender = hDownInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.hDownInfoLabel.RLineArray);
                    }
                }
                else if (hDownInfoLabelObj.transform.GetChild(i).name == "CValue")
                {
                    hDownInfoLabelObj.transform.GetChild(i).transform.position = frame.hDownInfoLabel.CenterPos;
                    TextMesh textM = hDownInfoLabelObj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textM != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textM, frame.hDownInfoLabel._infoType);

                        float roundMM = VirtualCCHelper.RoundMM(frame.WidthMM);

                        textM.text = roundMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
                else
                {
                }
            }
            //建立联系
            frame.hDownInfoLabel.AttachObject = hDownInfoLabelObj;
        }

        if (frame.vRightInfoLabel != null)
        {
            GameObject vRightInfoLabelObj = Instantiate(_frameVRightInfoLabelPrefab) as GameObject;
            vRightInfoLabelObj.name = "Frame" + frame.vRightInfoLabel._infoDir.ToString();

            vRightInfoLabelObj.transform.SetParent(frameObject.transform);


            for (int i = 0; i < vRightInfoLabelObj.transform.childCount; i++)
            {
                if (vRightInfoLabelObj.transform.GetChild(i).name == "TLine")
                {
                    LineRenderer lRender = vRightInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.vRightInfoLabel.TLineArray);
                    }
                }
                else if (vRightInfoLabelObj.transform.GetChild(i).name == "BLine")
                {
                    LineRenderer lRender = vRightInfoLabelObj.transform.GetChild(i).GetComponent<LineRenderer>();
                    if (lRender != null)
                    {
                        lRender.SetPositions(frame.vRightInfoLabel.BLineArray);
                    }
                }
                else if (vRightInfoLabelObj.transform.GetChild(i).name == "CValue")
                {
                    vRightInfoLabelObj.transform.GetChild(i).transform.position = frame.vRightInfoLabel.CenterPos;
                    TextMesh textM = vRightInfoLabelObj.transform.GetChild(i).GetComponent<TextMesh>();
                    if (textM != null)
                    {
                        VirtualCCHelper.UpdateTextSize(textM, frame.vRightInfoLabel._infoType);

                        float roundMM = VirtualCCHelper.RoundMM(frame.HeightMM);

                        textM.text = roundMM.ToString(VirtualCCHelper.MMAccuracy);
                    }
                }
                else
                {
                }
            }
            //建立联系
            frame.vRightInfoLabel.AttachObject = vRightInfoLabelObj;
        }

        if (frame.brickWall != null)
        {
            GameObject brickWallObj = Instantiate(_brickWallPrefab) as GameObject;
            brickWallObj.name = "BrickWall";

            brickWallObj.transform.SetParent(frameObject.transform);


            MeshFilter mf = brickWallObj.GetComponent<MeshFilter>();
            Mesh m = new Mesh();
            m.vertices = frame.brickWall.Vertices;
            m.triangles = frame.brickWall.Triangles;
            m.uv = frame.brickWall.UVS;
            mf.mesh = m;

            for (int index = 0; index < frame.brickWall.Vertices.Length; index++)
            {
                frame.brickWall._vertices4World[index] = frame.brickWall.Vertices[index];
            }

            brickWallObj.transform.localPosition = Vector3.zero;

            SelfManager sm = brickWallObj.GetComponent<SelfManager>();
            sm.Vertices4World = frame.brickWall._vertices4World;
            sm.Vertices4 = frame.brickWall.Vertices4;
            sm.ptNumber = frame.brickWall.Vertices4World.Length;
            sm.OwnGameObject = frameObject;
            //建立联系
            frame.brickWall.AttachObject = brickWallObj;
        }


        // Each of the four corners is rendered under the same root; a null corner is skipped
        // inside AddFrameUC, so corners the frame does not have cost nothing.
        AddFrameUC(frameObject, frame.uCorner0);
        AddFrameUC(frameObject, frame.uCorner1);
        AddFrameUC(frameObject, frame.uCorner2);
        AddFrameUC(frameObject, frame.uCorner3);

        // Label hiding matches the normal path; no upper or left label was hidden earlier here
        // because neither is built for this frame type.
        if (frameParameter.FrmJoinPos == FrameJoinPos.Left)
        {
            frame.vRightShow = false;
            frame.UpdateInfo();
            if (depndOnFrame != null)
            {
                depndOnFrame.vLeftShow = false;
                depndOnFrame.UpdateInfo();
            }

        }
        else if (frameParameter.FrmJoinPos == FrameJoinPos.Right)
        {
            frame.vLeftShow = false;
            frame.UpdateInfo();
            if (depndOnFrame != null)
            {
                depndOnFrame.vRightShow = false;
                depndOnFrame.UpdateInfo();
            }
        }

        // As in the normal path, the relation update comes after the whole object tree, corners
        // included, is built.
        UpdateStactReleation(_id, frameObject, frame);

    }
    /// <summary>
    /// 异形
    /// </summary>
    private void AddFrameUC(GameObject frameObject, UnfilledCorner unfilledCorner)
    {
        if (unfilledCorner != null)
        {
            //矩形横筋
            if (unfilledCorner.rectangleHBar != null)
            {
                // The object gets the fixed name "rectangleHBar", but SelfManager's typeName still
                // comes from the bar's position value.
                Bar rectangleHBar = unfilledCorner.rectangleHBar;
                GameObject rbObj = Instantiate(_barPrefab) as GameObject;
                rbObj.name = "rectangleHBar";

                MeshFilter mf = rbObj.GetComponent<MeshFilter>();
                Mesh m = new Mesh();
                m.vertices = rectangleHBar.Vertices;
                m.triangles = rectangleHBar.Triangles;
                m.uv = rectangleHBar.UVS;
                m.normals = rectangleHBar.Normals;
                mf.mesh = m;

                MeshCollider mc = rbObj.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    rbObj.AddComponent<MeshCollider>();
                }


                for (int index = 0; index < rectangleHBar.Vertices.Length; index++)
                {
                    rectangleHBar._vertices4World[index] = rectangleHBar.Vertices[index];
                }

                // Rectangle bars are positioned by PosOffset3M before parenting, like the normal
                // frame bars.
                rbObj.transform.localPosition = rectangleHBar.PosOffset3M;

                SelfManager sm = rbObj.GetComponent<SelfManager>();
                sm.OwnGameObject = frameObject;
                sm.typeName = rectangleHBar._barPosition.ToString();
                sm.Vertices4World = rectangleHBar._vertices4World;
                sm.Vertices4 = rectangleHBar.Vertices4;
                sm.ptNumber = rectangleHBar.Vertices4World.Length;


                rbObj.transform.SetParent(frameObject.transform);
                //建立联系
                rectangleHBar.AttachObject = rbObj;

            }

            //矩形竖筋
            if (unfilledCorner.rectangleVBar != null)
            {
                Bar rectangleVBar = unfilledCorner.rectangleVBar;
                GameObject rbObj = Instantiate(_barPrefab) as GameObject;
                // Same steps as the horizontal bar; only the fixed name differs.
                rbObj.name = "rectangleVBar";

                MeshFilter mf = rbObj.GetComponent<MeshFilter>();
                Mesh m = new Mesh();
                m.vertices = rectangleVBar.Vertices;
                m.triangles = rectangleVBar.Triangles;
                m.uv = rectangleVBar.UVS;
                m.normals = rectangleVBar.Normals;
                mf.mesh = m;

                MeshCollider mc = rbObj.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    rbObj.AddComponent<MeshCollider>();
                }


                for (int index = 0; index < rectangleVBar.Vertices.Length; index++)
                {
                    rectangleVBar._vertices4World[index] = rectangleVBar.Vertices[index];
                }

                rbObj.transform.localPosition = rectangleVBar.PosOffset3M;

                SelfManager sm = rbObj.GetComponent<SelfManager>();
                sm.OwnGameObject = frameObject;
                sm.typeName = rectangleVBar._barPosition.ToString();
                sm.Vertices4World = rectangleVBar._vertices4World;
                sm.Vertices4 = rectangleVBar.Vertices4;
                sm.ptNumber = rectangleVBar.Vertices4World.Length;


                rbObj.transform.SetParent(frameObject.transform);
                //建立联系
                rectangleVBar.AttachObject = rbObj;

            }

            //斜边筋
            if (unfilledCorner.bevelEdgeBar != null)
            {
                Bar bevelEdgeBar = unfilledCorner.bevelEdgeBar;
                GameObject bbObj = Instantiate(_barPrefab) as GameObject;

                // The bevel bar is named from its position value rather than a fixed string.
                bbObj.name = bevelEdgeBar._barPosition.ToString();

                MeshFilter mf = bbObj.GetComponent<MeshFilter>();
                Mesh m = new Mesh();
                m.vertices = bevelEdgeBar.Vertices;
                m.triangles = bevelEdgeBar.Triangles;
                m.uv = bevelEdgeBar.UVS;
                m.normals = bevelEdgeBar.Normals;
                mf.mesh = m;


                MeshCollider mc = bbObj.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    bbObj.AddComponent<MeshCollider>();
                }

                for (int index = 0; index < bevelEdgeBar.Vertices.Length; index++)
                {
                    bevelEdgeBar._vertices4World[index] = bevelEdgeBar.Vertices[index];
                }

                // Unlike the rectangle bars, the bevel bar uses its centre point as the local
                // position.
                bbObj.transform.localPosition = bevelEdgeBar.CenterPtM3;

                SelfManager sm = bbObj.GetComponent<SelfManager>();
                sm.OwnGameObject = frameObject;
                sm.typeName = bevelEdgeBar._barPosition.ToString();
                sm.Vertices4World = bevelEdgeBar._vertices4World;
                sm.Vertices4 = bevelEdgeBar.Vertices4;
                sm.ptNumber = bevelEdgeBar.Vertices4World.Length;


                bbObj.transform.SetParent(frameObject.transform);
                //建立联系
                bevelEdgeBar.AttachObject = bbObj;

            }

            //弧形栏杆
            if (unfilledCorner.arcBar != null)
            {
                // The arc bar builds its mesh the same way, but SelfManager receives the arc's
                // LineVertices for both vertex fields and its TypeName, rather than the copied
                // mesh vertices.
                ArcBar arcBar = unfilledCorner.arcBar;
                GameObject arbObj = Instantiate(_barPrefab) as GameObject;
                arbObj.name = arcBar._barPosition.ToString();

                MeshFilter mf = arbObj.GetComponent<MeshFilter>();
                Mesh m = new Mesh();
                m.vertices = arcBar.Vertices;
                m.triangles = arcBar.Triangles;
                m.uv = arcBar.UVS;
                m.normals = arcBar.Normals;
                mf.mesh = m;


                MeshCollider mc = arbObj.GetComponent<MeshCollider>();
                if (mc == null)
                {
                    arbObj.AddComponent<MeshCollider>();
                }

                // The copy into _vertices4World still runs and needs that array to be at least as
                // long as Vertices, even though SelfManager is given LineVertices below.
                for (int index = 0; index < arcBar.Vertices.Length; index++)
                {
                    arcBar._vertices4World[index] = arcBar.Vertices[index];
                }

                arbObj.transform.localPosition = arcBar.PosOffset3M;

                SelfManager sm = arbObj.GetComponent<SelfManager>();
                sm.OwnGameObject = frameObject;
                sm.typeName = arcBar.TypeName;
                sm.Vertices4World = arcBar.LineVertices;
                sm.Vertices4 = arcBar.LineVertices;
                // ptNumber follows the LineVertices length so it matches the arrays assigned just
                // above.
                sm.ptNumber = arcBar.LineVertices.Length;


                arbObj.transform.SetParent(frameObject.transform);
                //建立联系
                arcBar.AttachObject = arbObj;

            }
        }
    }
}
