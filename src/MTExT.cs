/*
 * Holds one multiline text entity's values as strings and shows it with a TextMesh.
 * V_MTExT_DataDraw places the object at the alignment point and applies height and text, while
 * MINEDxF's exporter writes these same string fields back out.
 */
using UnityEngine;

public class MTExT : ENTITIES
{
    //对齐点   M--多行
    public TextMesh MText;

    //文本名称
    public string TExT_Name = string.Empty;
    //对齐点x
    public string Alignment_Pointx = "0";
    //对齐点y
    public string Alignment_PointY = "0";//y
    //对齐点z
    public string Alignment_PointZ = "0";//z

    //文本高度
    public string Text_Height = "0";
    //参考矩形宽度
    public string Width_Height = "0";

    //附着点
    public string Attachment_point = "1";

    //绘图方向 
    public string Drawing_orientation = "5";

    //多行文字行间距样式 
    public string Multiple_lines_of_text_line_style = "     1";

    //文字行空间比例
    public string Multiple_lines_of_text_spacing_ratio = " 1.0";//44

   
    void Start()
    {

    }
    void Update()
    {

    }
    /// <summary>
    /// 初始化属性
    /// </summary>
    void V_Set_TextLine()
    {
        //对齐点
        transform.position = new Vector3(float.Parse(Alignment_Pointx), float.Parse(Alignment_PointY), float.Parse(Alignment_PointZ));
        //文本高度
        MText.characterSize = float.Parse(Text_Height.ToString());
        // The alignment point and height are parsed with the current culture, so they must be
        // numeric strings in that culture's format.
        MText.text = TExT_Name;
    } 
    public void V_MTExT_DataDraw()
    {
        V_Set_TextLine();
    }
   
}
