using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the DXF entity components. Group values stay the strings read from the file, so MINEDxF
/// writes them back unchanged.
/// </summary>
public class ENTITIES : MonoBehaviour
{
    /// <summary>
    /// Static, so one switch lets every ARC and CIRCLE redraw relative to its moved template.
    /// </summary>
    public static bool IsMove = false;

    //实体类型 (组码 0)
    public string _PrimitiveType = string.Empty;
    //图层名 (组码 8)
    public string _Layer = "0";
    //厚度 (组码 39)
    public string _Thickness = "0";

    /// <summary>
    /// Filled on the analyzer that owns the entities: the reactor handle (330 inside
    /// {ACAD_REACTORS) of each DIMENSION, in file order. The DIMENSION writer puts the first back.
    /// </summary>
    public List<string> list_120 = new List<string>();
}
