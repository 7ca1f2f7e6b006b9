/*
 * Exports the GameObject this component sits on, with its children, to an FBX or OBJ file named by
 * the shared export settings. It can also strip helper and annotation children beforehand. The OBJ
 * path moves the root to the origin, builds text recursively, writes it, then restores the
 * position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityFBXExporter;
using System;

public class ComExport : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.T))
        {
            RefrenceGameObject();
        }
    }

    /// <summary>
    /// The mode is compared case-insensitively: "FBX" or "fbx" selects FBX, and any other value
    /// selects OBJ. makeSubmeshes only matters for OBJ.
    /// </summary>
    public string DoExport(bool makeSubmeshes)
    {
        if (Assets.Scripts.Comm.VirtualCCHelper.ExportMode.ToLower() == "fbx")
        {
            return DoExportFBX();
        }
        else
        {
            return DoExportObj(makeSubmeshes);
        }
    }

    /// <summary>
    /// Exports into the maps folder as fileName, next to the design's other files, where the save
    /// uploads and zips them from.
    /// </summary>
    public string DoExport(bool makeSubmeshes, string fileName)
    {
        Assets.Scripts.Comm.VirtualCCHelper.ExportPath = Assets.Scripts.Comm.VirtualCCHelper.MapsFolderPath;
        Assets.Scripts.Comm.VirtualCCHelper.ExportName = fileName;
        return DoExport(makeSubmeshes);
    }

    /// <summary>
    /// Helper objects are removed only in FBX mode; in any other mode this does nothing.
    /// </summary>
    public void RefrenceGameObject()
    {
        if (Assets.Scripts.Comm.VirtualCCHelper.ExportMode.ToLower() == "fbx")
        {
            UpdateFBXGameobject();
        }
        else
        {

        }
    }

    private string DoExportFBX()
    {
        GameObject gameobj = this.gameObject;
        bool isBinary = true; // set false if you want a text file (human readable at the cost of compactness and speed)
        bool removePrefabLink = true;
        // The path is plain concatenation, so ExportPath "C:/out/" with ExportName "win" gives
        // "C:/out/win.fbx".
        string exportFilePath = Assets.Scripts.Comm.VirtualCCHelper.ExportPath + Assets.Scripts.Comm.VirtualCCHelper.ExportName + ".fbx";
        if (String.IsNullOrEmpty(exportFilePath))
            return null;
        bool isExported = FBXExporter.ExportGameObjToFBX(gameobj, exportFilePath, isBinary, removePrefabLink);
        // Null tells the caller that no file was reported written.
        if (isExported)
        {
            return exportFilePath;
        }
        return null;
    }
    private void UpdateFBXGameobject()
    {
        // Passing true includes inactive children, so hidden helpers are removed as well.
        Transform[] list = this.gameObject.GetComponentsInChildren<Transform>(true);
        List<GameObject> lists = new List<GameObject>();
        foreach(var item in list)
        {
            // Matching is by substring, so a name like "LineFrame_01" also matches, and its whole
            // subtree goes with it.
            if(item.name.Contains("HInfo") || item.name.Contains("VInfo") || item.name.Contains("BrickWall") || item.name.Contains("FrameHorizental") || item.name.Contains("FrameVertical") || item.name.Contains("OpenWay") || item.name.Contains("LineFrame"))
            {
                lists.Add(item.gameObject);
            }
        }
        for (int i = 0; i < lists.Count; i++)
        {
            // Unity defers Destroy to the end of the frame, so these objects remain in the
            // hierarchy until then.
            GameObject.Destroy(lists[i].gameObject);
        }
    }

    private string DoExportObj(bool makeSubmeshes)
    {
		string meshName = gameObject.name;
		string fileName = Assets.Scripts.Comm.VirtualCCHelper.ExportPath + Assets.Scripts.Comm.VirtualCCHelper.ExportName + ".obj";
		ObjExporterScript.Start();
		
		StringBuilder meshString = new StringBuilder();
		
		meshString.Append("#" + meshName + ".obj"
		                  + "\n#" + System.DateTime.Now.ToLongDateString()
		                  + "\n#" + System.DateTime.Now.ToLongTimeString()
		                  + "\n#-------"
		                  + "\n\n");
		
		Transform t = this.transform;
		
		Vector3 originalPosition = t.position;
 	    // The root is moved to the world origin for the export and put back after the file is
 	    // written.
 	    t.position = Vector3.zero;
		
		try
		{
		// Without submeshes the file has one group named after the root. With them, each transform
		// opens its own group.
		if (!makeSubmeshes)
		{
			meshString.Append("g ").Append(t.name).Append("\n");
		}
		meshString.Append(processTransform(t, makeSubmeshes));
		
		WriteToFile(meshString.ToString(), fileName);
		}
		finally
		{
		t.position = originalPosition;
		
		ObjExporterScript.End();
		}
		Debug.Log("Exported Mesh: " + fileName);
        return fileName;
	}
	
	/// <summary>
	/// Depth-first: each transform writes a header, optionally its group, its mesh if a MeshFilter
	/// exists, then its children in order.
	/// </summary>
	static string processTransform(Transform t, bool makeSubmeshes)
	{
		StringBuilder meshString = new StringBuilder();
		
		meshString.Append("#" + t.name
		                  + "\n#-------"
		                  + "\n");
		
		if (makeSubmeshes)
		{
			meshString.Append("g ").Append(t.name).Append("\n");
		}

  
		MeshFilter mf = t.GetComponent<MeshFilter>();
		if (mf)
		{
			meshString.Append(ObjExporterScript.MeshToString(mf, t));
		}
        
		for(int i = 0; i < t.childCount; i++)
		{
			meshString.Append( processTransform(t.GetChild (i), makeSubmeshes));
		}
		

        return meshString.ToString();
	}
	
	static void WriteToFile(string s, string filename)
	{
		// Any existing file at this path is overwritten. Disposal flushes and closes it.
		using (StreamWriter sw = new StreamWriter(filename))
		{
			sw.Write(s);
		}
	}
}
