/// <summary>
/// DXF TEXT: one line of text (group 1) at its alignment point (10/20/30), with height (40) and
/// rotation (50).
/// </summary>
public class TExT : ENTITIES
{
    //文本名称
    public string TExT_Name = string.Empty;
    //对齐点x
    public string Alignment_Pointx = "0";
    //对齐点y
    public string Alignment_PointY = "0";
    //对齐点z
    public string Alignment_PointZ = "0";
    //文本高度
    public string Text_Height = "0";
    //文本旋转角度
    public string Rotation_Angle_of_Text = "0";
}
