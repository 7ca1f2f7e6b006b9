using System.Collections.Generic;
using System.IO;
using BrivoTra.Window;
using UnityEngine;

/// <summary>
/// Shows the CAD export: LoadCAD reads a Json_Window file and draws every outline it holds as a
/// line under this object. The show-mode view clears those lines when it changes mode.
/// </summary>
public class WindowGameObjectSingleton : MonoBehaviour
{
    private static WindowGameObjectSingleton _instance;
    private Material lineMaterial;
    private string cadPath;

    public static WindowGameObjectSingleton GetInstance()
    {
        // Lives in the current scene only, so it is built again after a scene change.
        if (_instance == null)
        {
            GameObject singleton = new GameObject("WindowGameObjectSingleton");
            _instance = singleton.AddComponent<WindowGameObjectSingleton>();
            _instance.lineMaterial = Resources.Load<Material>("Materials/FullLine");
        }
        return _instance;
    }

    /// <summary>
    /// Replaces the lines with those of the file; without a path the last file is loaded again,
    /// and a missing file leaves the lines as they are.
    /// </summary>
    public void LoadCAD(string path = null)
    {
        if (!string.IsNullOrEmpty(path))
        {
            cadPath = path;
        }
        if (string.IsNullOrEmpty(cadPath) || !File.Exists(cadPath))
        {
            return;
        }
        AsyncGameObjectSingleton.GetInstance().DestroyObject(gameObject);

        Json_Window json_Window = JsonUtility.FromJson<Json_Window>(File.ReadAllText(cadPath));
        foreach (Json_WindowItem item in json_Window.WindowList)
        {
            // The frame outline is drawn on its front face and again on its back face.
            AddLine("Frame", item.Frame.Path);
            AddLine("Frame", item.Frame.Path.ConvertAll(pt => new Vector3(pt.x, pt.y, item.MaxDepthM)));
            item.MullionList.ForEach(bar => AddLine("Mullion", new List<Vector3> { bar.P1, bar.P2 }));
            item.FixGlassList.ForEach(glass =>
            {
                AddLine("FixGlass", glass.FirstGlassVector3List);
                AddLine("FixGlass", glass.SecondGlassVector3List);
                AddLine("FixGlassYX", glass.FixGlassYXPtVector3List);
            });
            item.GlassLeafList.ForEach(leaf =>
            {
                AddLine("GlassLeaf", leaf.Path);
                AddLine("LeafGlass", leaf.FirstLeafGlassVector3List);
                AddLine("LeafGlass", leaf.SecondLeafGlassVector3List);
            });
            item.ScreenLeafList.ForEach(leaf => AddLine("ScreenLeaf", leaf.Path));
            item.BBList.ForEach(bb => AddLine("BB", bb.Path));
        }
    }

    private void AddLine(string name, List<Vector3> path)
    {
        // Glass other than normal glass is exported with empty outlines.
        if (path == null || path.Count == 0)
        {
            return;
        }
        GameObject line = new GameObject(name);
        line.transform.SetParent(transform);
        LineRenderer lr = line.AddComponent<LineRenderer>();
        lr.material = lineMaterial;
        lr.useWorldSpace = false;
        lr.widthMultiplier = Assets.Scripts.Comm.VirtualCCHelper.LinerWidth;
        lr.positionCount = path.Count;
        lr.SetPositions(path.ToArray());
    }
}
