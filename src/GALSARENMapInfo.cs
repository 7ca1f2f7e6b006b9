using System;
using System.IO;
using Assets.Scripts.Comm;

/// <summary>
/// One saved design in a product or project category. Its files on disk are MapName plus the
/// companions S.png, L.png, CCData and WHData.
/// </summary>
[Serializable]
public class GALSARENMapInfo
{
    public int MapID;
    public String MapName;
    public String dateTime;
    public bool isProject;
    public Guid Guid;
    public bool selected;

    public GALSARENMapInfo()
    {

    }

    /// <summary>
    /// Copies the record for a duplicate; the copy starts unselected.
    /// </summary>
    public GALSARENMapInfo(GALSARENMapInfo mapInfo)
    {
        MapID = mapInfo.MapID;
        MapName = mapInfo.MapName;
        dateTime = mapInfo.dateTime;
        isProject = mapInfo.isProject;
        Guid = mapInfo.Guid;
    }

    /// <summary>
    /// Deletes the design file and its four companions. Product maps sit in MapsFolderPath;
    /// project maps in the sub folder of the category that lists them, or of the current category
    /// once they have been taken off its list.
    /// </summary>
    public void DeleteFiles()
    {
        String dirName = isProject ? VirtualCCHelper.LocalDBFolderPath : VirtualCCHelper.MapsFolderPath;
        if (isProject)
        {
            GALSARENProjectCategoryInfo category = VirtualCCHelper.ProjectCategoryInfoData.ProjectCategoryInfoList.Find(item => item.productList.Contains(this));
            dirName += (category ?? VirtualCCHelper.currentProjectCategory).getSubDirName() + "/";
        }
        String fileName = dirName + MapName;
        foreach (String suffix in new String[] { "", "S.png", "L.png", "CCData", "WHData" })
        {
            // FileInfo.Delete does nothing when the file is absent.
            new FileInfo(fileName + suffix).Delete();
        }
    }
}
