/*
 * A plain tree node record: a name, parent ID, ID and child count.
 */
using UnityEngine;

public class TreeViewData  
{
    public string Name;
    public int ParentID;
    public int ccID;
    public int childNodeCount;
}
