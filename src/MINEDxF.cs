/*
 * Exports the current Unity scene as a DXF drawing by merging it into a template file. Pressing
 * the save button in the IMGUI window calls Data, which reads the template at Loaddata_Path line
 * by line into dateFile on the main thread. Right after the line "ENTITIES", it appends group-code
 * and value lines for each active scene object whose name marks it as a cloned LINE, CIRCLE, ARC,
 * LWPOLYLINE, ELLIPSE, SPLINE, TExT, MTExT or DIMENSION prefab. Most coordinates pass through
 * Matrix, which rotates and offsets them by the entity's grandparent transform. A background
 * thread then writes dateFile to Savedata_Path while the window shows progress.
 */
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Mode, AnalyticGame_G and the folder names come from public fields, so they must be set before
/// the window or Folder uses them; the two paths are overwritten in Start.
/// </summary>
public class MINEDxF : MonoBehaviour
{
    //CAD File Compose

    //DxF File Source Path
    public string Loaddata_Path = "null";
    //Path where you want to save the file
    public string Savedata_Path = "null";

    /// <summary>
    /// 文件解析程序
    /// </summary>
    /// 预设模型
    public GameObject AnalyticGame_G;
    /// <summary>
    /// 文件夹路径
    /// </summary>
    /// 
    public string FolderName;
    /// <summary>
    /// Folder under Application.dataPath that FolderModel scans; FolderName plays the same role for
    /// Folder.
    /// </summary>
    public string ModeFolderName;


    //文件列表功能
    public Rect windowRect = new Rect(20, 20, 400, 600);

    /// <summary>
    /// Holds each analysis instance Folder creates; Start replaces any serialized list here with an
    /// empty one.
    /// </summary>
    public List<GameObject> DFx;
    //文件夹预设列表
    public List<GameObject> Mode;

    GameObject Preset;

    GameObject yushe;
    //场景实体
    public GameObject[] OBJECT;
    public GameObject[] OBJECT1;
    /// <summary>
    /// Scratch list that DD_FILEDATA uses to reverse OBJECT; Clear is called on it, so it must
    /// already exist when saving.
    /// </summary>
    public List<GameObject> OBJECT2;
    //写入的文件
    public List<string> dateFile;
    bool te = true;
    /// <summary>
    /// Lines the save thread has written so far, shown against dateFile.Count in the window.
    /// </summary>
    private int DataLoadName;
    /// <summary>
    /// Base for entity handles: each exported entity gets neic plus its index in OBJECT, e.g. neic
    /// 200 and index 7 give "207".
    /// </summary>
    public int neic;

       
    private void Start()
    {
        //创建一个列表存放文件解析
        DFx = new List<GameObject>();
        // Start overwrites both paths, so values entered for them in the Inspector have no effect
        // at runtime.
        Loaddata_Path = Application.dataPath + "/LoadFile/mould.dxf";
        Savedata_Path = Application.dataPath + "/ComposeFile/Compose.dxf";

    }

    /// <summary>
    /// Scroll offset of the prefab button list, kept between OnGUI calls.
    /// </summary>
    Vector2 scrollPosition;

    /// <summary>
    /// 扫描文件夹
    /// </summary>
    void Folder()
    {
        // Each file and subfolder gets its own analysis instance; GetFileSystemInfos throws if the
        // folder does not exist.
        DirectoryInfo diren = new DirectoryInfo(Application.dataPath + @"/" + FolderName);

        FileSystemInfo[] files = diren.GetFileSystemInfos();


        for (int j = 0; j < files.Length; j++)
        {
            //读取到文件限制预设文件
            //在Project文件夹里  FentaDor/ANL文件夹下  存放文件解析预设
            Preset = GameObject.Instantiate(AnalyticGame_G, new Vector3(0, 0, 0), Quaternion.identity); //实例化*
            DFx.Add(Preset);
            //读取到文件名

            DFXFileAnalytic DxF = Preset.GetComponent<DFXFileAnalytic>();

            // The entry name, extension included, becomes both DxF_FileName and the instance name;
            // if the prefab lacks DFXFileAnalytic, GetComponent returns null and this line throws.
            DxF.DxF_FileName = files[j].Name;

            Preset.transform.name = files[j].Name;

        }
    }

    /// <summary>
    /// 扫描模型
    /// </summary>
    void FolderModel()
    {
        DirectoryInfo diren = new DirectoryInfo(Application.dataPath + @"/" + ModeFolderName);

        FileSystemInfo[] files = diren.GetFileSystemInfos();

        for (int j = 0; j < files.Length; j++)
        {
        }
    }
    /// <summary>
    /// 设置UI界面
    /// </summary>
    /// <param name="windowID"></param>
    /// 
    void DoMyWindow(int windowID)
    {

        // Left column is a fixed 200x500 scroll area with one button per Mode prefab plus usage
        // notes; the right-hand controls use absolute rects from x 220 so they sit beside it.
        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width(200), GUILayout.Height(500));
    
        GUILayout.Label("DxF文件按钮");

        for (int m = 0; m < Mode.Count; m++)
        {
            // A click spawns the model prefab plus an analysis instance that loads the DXF named
            // after it, e.g. a Mode entry named "Part" loads "Part.dxf".
            if (GUILayout.Button(Mode[m].transform.name))
            {
                Vector3 pos = new Vector3(0, 0, 0);
                // Instantiate names the copy "Name(Clone)", so the next line restores the prefab's
                // name.
                Preset = GameObject.Instantiate(Mode[m], pos, Quaternion.identity); //实例化MODE预设*
                Preset.transform.name = Mode[m].transform.name;

                // Pre keeps the model instance because Preset is reused for the analysis instance
                // just below.
                GameObject Pre = Preset;
                Preset = GameObject.Instantiate(AnalyticGame_G, pos, Quaternion.identity); //实例化DXF预设*

                //读取到文件名
                DFXFileAnalytic DxF = Preset.GetComponent<DFXFileAnalytic>();
                //给DxF的文件名 进行赋值
                string dw = Mode[m].name + ".dxf";
                DxF.DxF_FileName = dw;
                Preset.transform.name = Mode[m].name;
                // The analysis instance becomes a child of the model at the same position, so
                // moving the model carries it along.
                Preset.transform.parent = Pre.transform;
                Preset.transform.position = Pre.transform.position;
            }
        }
        GUILayout.Label("PS 时 建议把DxF文件 放到 DxFAnalytic 文件目录下");
        GUILayout.Label("把 DxF文件模型预设体 放到 ModeFolderName 文件目录下 加载预设体拖动到 Mode 数组中");
        GUILayout.Label(" DxF文件模型预设体 名字需要和 对应的DxF文件 名字相同");
        GUILayout.EndScrollView();


        GUI.Box(new Rect(220, 20, 170, 500), string.Empty);

        if (GUI.Button(new Rect(230, 40, 150, 60), "保存文件"))
        {

            // Data returns at once if a previous save is still writing.
            Data();
        }
        if (GUI.Button(new Rect(230, 110, 150, 60), "显示模型"))
        {
            // Flips the static flag that every Move component copies into its MeshRenderer each
            // frame, hiding or showing all of them together.
            Move.isSo = !Move.isSo;
        }
        // DataLoadName is written by the save thread; after a finished save of N lines this reads
        // N / N.
        GUILayout.Label("进度" + DataLoadName + " /" + dateFile.Count);

        // A rect far larger than the window makes the whole window a drag handle.
        GUI.DragWindow(new Rect(0, 0, 10000, 10000));
    }
    void OnGUI()
    {
        // The returned rect is stored back so drags persist across frames.
        windowRect = GUILayout.Window(0, windowRect, DoMyWindow, "控制台");
    }

    // Update is called once per frame
    void Update()
    {
    }
    //获取坐标
    Vector2 v2;
    /// <summary>
    /// Scratch values shared by the emitters: v2 holds the stored point and tar the Matrix result
    /// for the group being written.
    /// </summary>
    Vector2 tar;
    /// <summary>
    /// Helper created once by Matrix and reused; only its position is ever set, and its name "temp"
    /// matches no emitter, so DD_FILEDATA's sweep skips it.
    /// </summary>
    GameObject gobj;

    /// <summary>
    /// 获取物体的世界坐标(摄像机-右上方向为正，左下为负，缩放按比例)
    /// </summary>
    /// <param name="p"></param>
    /// <param name="tra"></param>
    /// <param name="world"></param>
    /// <returns></returns>
    Vector2 Matrix(Vector2 p, Transform tra, bool world = true)
    {
        // Only the z Euler angle of tra's local rotation is used: p is rotated about the origin by
        // that angle, then, when world is true, shifted by tra's world position. Example: p (1,
        // 0), angle 90, tra at (5, 5) gives about (0, 1) after rotation and (5, 6) after the
        // shift.
        float rotation_z = tra.transform.localEulerAngles.z;
        Vector4 matrix_0;
        // The 2x2 counterclockwise rotation matrix packed row by row as (cos, -sin, sin, cos); the
        // next line multiplies it with p.
        matrix_0 = new Vector4(Mathf.Cos(rotation_z * Mathf.Deg2Rad), -Mathf.Sin(rotation_z * Mathf.Deg2Rad), Mathf.Sin(rotation_z * Mathf.Deg2Rad), Mathf.Cos(rotation_z * Mathf.Deg2Rad));
        Vector3 v3 = new Vector3(p.x * matrix_0.x + p.y * matrix_0.y, p.x * matrix_0.z + p.y * matrix_0.w, 0);

        if (gobj == null)
        {
            gobj = new GameObject("temp");
        }
        // gobj's rotation and scale are never set, so TransformPoint below only adds tra's world
        // position.
        gobj.transform.position = tra.position;
        // With world false the rotated vector is returned alone; V_ELLIPSEData uses this for the
        // major-axis endpoint, which DXF stores relative to the centre.
        if (world)
        {
            v3 = gobj.transform.TransformPoint(v3);
        }

        return new Vector2(v3.x, v3.y);
    }

    //场景实体
    void DD_FILEDATA()
    {

        // Collects every active GameObject in loaded scenes, including this window's own object;
        // the emitters pick out entities by name.
        OBJECT = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];


        // OBJECT1 is the same array as OBJECT, not a copy, so the second loop reverses OBJECT in
        // place, with OBJECT2 as the reversed copy.
        OBJECT1 = OBJECT;
        OBJECT2.Clear();
        for (int j = 0; j < OBJECT1.Length; j++)
        {

            // Example: A, B, C becomes C, B, A; this order sets both emission order and the index
            // that forms each handle.
            OBJECT2.Add(OBJECT1[OBJECT1.Length - j - 1]);
        }
        for (int c = 0; c < OBJECT.Length; c++)
        {
            OBJECT[c] = OBJECT2[c];

        }
    }
    /// <summary>
    /// V_LINE
    /// </summary>
    void V_LINEData(int i)
    {
        // Only objects still carrying the default clone name are exported, so a renamed LINE
        // instance is skipped. Each emitter opens with the "  0" code, so its output slots in as
        // whole code/value pairs.
        if (OBJECT[i].transform.name == "LINE(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<LINE>()._PrimitiveType);///实体类型
            // i counts all scene objects, so handles skip the values where non-entity objects sit.
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            // Owner handle 1F and the AcDbEntity marker are written the same way by every emitter
            // except V_DIMENSION, which adds 102 groups before them.
            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<LINE>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbLine");

            // Stored strings are parsed under the invariant culture set in AddFileData, so they
            // must use "." decimals, and ToString writes "." as well; a non-numeric string throws
            // FormatException.
            dateFile.Add(" 10");
            float Vx = float.Parse(OBJECT[i].GetComponent<LINE>().Line_Start_x);
            float Vy = float.Parse(OBJECT[i].GetComponent<LINE>().Line_Start_Y);
            v2 = new Vector2(Vx, Vy);
            // The grandparent transform supplies rotation and offset for both points; without two
            // ancestors parent.parent is null and Matrix throws.
            LINE l = OBJECT[i].GetComponent<LINE>();
            //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
            tar = Matrix(v2, l.transform.parent.parent, true);
            dateFile.Add(tar.x.ToString()); //可变线段起点x
            dateFile.Add(" 20"); dateFile.Add(tar.y.ToString());//可变线段起点y
            dateFile.Add(" 30"); dateFile.Add("0.0");///线段起点z

            dateFile.Add(" 11");
            float Ex = float.Parse(OBJECT[i].GetComponent<LINE>().Line_Endpoint_x);
            float Ey = float.Parse(OBJECT[i].GetComponent<LINE>().Line_Endpoint_Y);
            v2 = new Vector2(Ex, Ey);

            tar = Matrix(v2, l.transform.parent.parent, true);
            dateFile.Add(tar.x.ToString());//可变线段终点x
            dateFile.Add(" 21"); dateFile.Add(tar.y.ToString());//可变线段终点y
            dateFile.Add(" 31"); dateFile.Add("0.0");///线段终点z
        }

    }

    /// <summary>
    /// V_CIRCLE
    /// </summary>
    void V_CIRCLEData(int i)
    {
        // Same layout as a line, but with one transformed centre; the radius string is copied
        // unparsed, since rotation and offset leave it unchanged.
        if (OBJECT[i].transform.name == "CIRCLE(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<CIRCLE>()._PrimitiveType);///实体类型
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<CIRCLE>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbCircle");

            dateFile.Add(" 10");
            float Vx = float.Parse(OBJECT[i].GetComponent<CIRCLE>().CIRCLE_Point_x);
            float Vy = float.Parse(OBJECT[i].GetComponent<CIRCLE>().CIRCLE_Point_Y);
            v2 = new Vector2(Vx, Vy);
            CIRCLE Cl = OBJECT[i].GetComponent<CIRCLE>();
            //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
            tar = Matrix(v2, Cl.transform.parent.parent, true);
            dateFile.Add(tar.x.ToString()); //可变圆中心点x
            dateFile.Add(" 20"); dateFile.Add(tar.y.ToString());//可变圆中心点y
            dateFile.Add(" 30"); dateFile.Add("0.0");///圆中心点z
            dateFile.Add(" 40"); dateFile.Add(OBJECT[i].GetComponent<CIRCLE>().CIRCLE_Radius);//可变圆半径
        }

    }

    ///
    /// V_ARC
    ///
    void V_ARCData(int i)
    {
        // An ARC reuses AcDbCircle's centre and radius groups, then adds the AcDbArc marker and
        // the two angles.
        if (OBJECT[i].transform.name == "ARC(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<ARC>()._PrimitiveType);///实体类型
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<ARC>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbCircle");

            dateFile.Add(" 10");
            float Vx = float.Parse(OBJECT[i].GetComponent<ARC>().ARC_Vertex_x);
            float Vy = float.Parse(OBJECT[i].GetComponent<ARC>().ARC_Vertex_Y);
            v2 = new Vector2(Vx, Vy);
            ARC Ac = OBJECT[i].GetComponent<ARC>();
            //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
            tar = Matrix(v2, Ac.transform.parent.parent, true);
            dateFile.Add(tar.x.ToString()); //可变圆弧中心点x
            dateFile.Add(" 20"); dateFile.Add(tar.y.ToString());//可变圆弧中心点y
            dateFile.Add(" 30"); dateFile.Add("0.0");///圆弧中心点z
            dateFile.Add(" 40"); dateFile.Add(OBJECT[i].GetComponent<ARC>().ARC_Radius);//可变圆弧半径
            dateFile.Add("100"); dateFile.Add("AcDbArc");

            // Both angles are shifted by the grandparent z rotation that Matrix applies to the
            // centre, so the arc turns with its block: start 30 under a 90 degree parent becomes
            // 120. Sums are not wrapped, so 350 + 90 is written as 440.
            dateFile.Add(" 50"); dateFile.Add((float.Parse(OBJECT[i].GetComponent<ARC>().ARC_Start_angle) + OBJECT[i].GetComponent<ARC>().transform.parent.parent.transform.localEulerAngles.z).ToString());///圆弧起始角度
            dateFile.Add(" 51"); dateFile.Add((float.Parse(OBJECT[i].GetComponent<ARC>().ARC_End_angle) + OBJECT[i].GetComponent<ARC>().transform.parent.parent.transform.localEulerAngles.z).ToString());///圆弧终止角度
        }
    }
    /// <summary>
    /// LWPOLYLINE
    /// </summary>
    void V_LWPOLYLINEData(int i)
    {
        // Groups 90, 70 and 43 are parsed and re-formatted, so a stored "4" stays "4", but each
        // string must be numeric.
        if (OBJECT[i].transform.name == "LWPOLYLINE(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<LWPOLYLINE>()._PrimitiveType);///实体类型

            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<LWPOLYLINE>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbPolyline");
            dateFile.Add(" 90"); float j = float.Parse(OBJECT[i].GetComponent<LWPOLYLINE>().LwpolyLine_Vertex); dateFile.Add(j.ToString());//可变顶点坐标
            dateFile.Add(" 70"); float o = float.Parse(OBJECT[i].GetComponent<LWPOLYLINE>().LwpolyLine_The_line_marking); dateFile.Add(o.ToString());///可变顶线段标记 闭合 1 未闭合 0

            dateFile.Add(" 43"); float p = float.Parse(OBJECT[i].GetComponent<LWPOLYLINE>().LwpolyLine_Fixed_Width); dateFile.Add(p.ToString());///可变顶固定宽度
            //每有一个顶点 加上 以下 1组
            LWPOLYLINE Lw = OBJECT[i].GetComponent<LWPOLYLINE>();

            // The bound is re-parsed with int.Parse on every pass, so the vertex count must be a
            // whole-number string and both coordinate arrays need at least that many entries; each
            // vertex writes only 10 and 20, with no z.
            for (int c = 0; c < int.Parse(OBJECT[i].GetComponent<LWPOLYLINE>().LwpolyLine_Vertex); c++)
            {
                dateFile.Add(" 10");
                float Vx = float.Parse(OBJECT[i].GetComponent<LWPOLYLINE>().LwpolyLine_Vertex_x[c]);
                float Vy = float.Parse(OBJECT[i].GetComponent<LWPOLYLINE>().LwpolyLine_Vertex_Y[c]);
                v2 = new Vector2(Vx, Vy);
                //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
                tar = Matrix(v2, Lw.transform.parent.parent, true);
                dateFile.Add(tar.x.ToString()); //可变顶点坐标
                dateFile.Add(" 20"); dateFile.Add(tar.y.ToString());//可变顶点坐标

            }
        }
    }
    /// <summary>
    /// V_ELLIPSE
    /// </summary>
    void V_ELLIPSEData(int i)
    {
        if (OBJECT[i].transform.name == "ELLIPSE(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<ELLIPSE>()._PrimitiveType);///实体类型
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<ELLIPSE>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbEllipse");

            dateFile.Add(" 10");
            float ex = float.Parse(OBJECT[i].GetComponent<ELLIPSE>().ELLIPSE_Vertex_x);
            float ey = float.Parse(OBJECT[i].GetComponent<ELLIPSE>().ELLIPSE_Vertex_Y);
            v2 = new Vector2(ex, ey);
            ELLIPSE el = OBJECT[i].GetComponent<ELLIPSE>();
            //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
            tar = Matrix(v2, el.transform.parent.parent, true);
            dateFile.Add(tar.x.ToString()); //可变椭圆中心点x
            dateFile.Add(" 20"); dateFile.Add(tar.y.ToString());//可变椭圆中心点y
            dateFile.Add(" 30"); dateFile.Add("0.0");///椭圆中心点z


            // The endpoint goes through Matrix with world false, so it is rotated with the block
            // but not offset. Example: (2, 0) under a 90 degree parent becomes about (0, 2),
            // wherever the parent sits.
            dateFile.Add(" 11");
            float Ex = float.Parse(OBJECT[i].GetComponent<ELLIPSE>().ELLIPSE_Endpoint_x);
            float Ey = float.Parse(OBJECT[i].GetComponent<ELLIPSE>().ELLIPSE_Endpoint_Y);
            v2 = new Vector2(Ex, Ey);

            tar = Matrix(v2, el.transform.parent.parent, false);
            dateFile.Add(tar.x.ToString());//可变椭圆端点x
            dateFile.Add(" 21"); dateFile.Add(tar.y.ToString());//可变椭圆端点y
            dateFile.Add(" 31"); dateFile.Add("0.0");///椭圆端点z

            // Extrusion direction 0, 0, 1, placing the ellipse in the XY plane.
            dateFile.Add("210"); dateFile.Add("0.0"); dateFile.Add("220"); dateFile.Add("0.0"); dateFile.Add("230"); dateFile.Add("1.0");///x,y,z偏移量


            dateFile.Add(" 40"); dateFile.Add(OBJECT[i].GetComponent<ELLIPSE>().ELLIPSE_RadiusProportion);///椭圆短轴与长轴比例
            // Parameters stay as stored: rotating the major-axis vector above already turns the
            // whole ellipse.
            dateFile.Add(" 41"); dateFile.Add(OBJECT[i].GetComponent<ELLIPSE>().ELLIPSE_Parameter_Start_angle);///椭圆参数起始角
            dateFile.Add(" 42"); dateFile.Add(OBJECT[i].GetComponent<ELLIPSE>().ELLIPSE_Parameter_End_angle);///椭圆参数终止角
        }
    }
    /// <summary>
    /// SPLINE
    /// </summary>
    void V_SPLINEData(int i)
    {
        if (OBJECT[i].transform.name == "SPLINE(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>()._PrimitiveType);///实体类型
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbSpline");

            dateFile.Add("210"); dateFile.Add("0.0"); dateFile.Add("220"); dateFile.Add("0.0"); dateFile.Add("230"); dateFile.Add("1.0");///样条曲线单位法向量X / Y / Z

            dateFile.Add(" 70"); dateFile.Add("    40");//旋转、有无控制点、周期性标记  8  
            // Counts 71 to 74 are copied as stored and are not checked against the list and array
            // lengths written below.
            dateFile.Add(" 71"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>().SPLINE_Order_Number);//可变阶数
            dateFile.Add(" 72"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>().SPLINE_Node);//可变结点数
            dateFile.Add(" 73"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>().SPLINE_Control_Points);//可变控制点数
            dateFile.Add(" 74"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>().SPLINE_FitPoints);//可变拟合点数

            dateFile.Add(" 42"); dateFile.Add("0.0000000001");//结点公差
            dateFile.Add(" 43"); dateFile.Add("0.0000000001");//控制点公差
            dateFile.Add(" 44"); dateFile.Add("0.0000000001");//拟合点公差
            // One 40 group per knot value, in list order.
            for (int c = 0; c < OBJECT[i].GetComponent<SPLINE>().Node_value.Count; c++)
            {
                dateFile.Add(" 40"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>().Node_value[c]);//结点数
            }
            float Sx;
            float Sy;
            SPLINE Sp = OBJECT[i].GetComponent<SPLINE>();
            // Point count comes from SPLINE_Vertex_x, so SPLINE_Vertex_Y needs at least as many
            // entries; each control point is transformed and written with z 0.0.
            for (int c = 0; c < OBJECT[i].GetComponent<SPLINE>().SPLINE_Vertex_x.Length; c++)
            {
                Sx = float.Parse(OBJECT[i].GetComponent<SPLINE>().SPLINE_Vertex_x[c]);
                Sy = float.Parse(OBJECT[i].GetComponent<SPLINE>().SPLINE_Vertex_Y[c]);

                v2 = new Vector2(Sx, Sy);
                //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
                tar = Matrix(v2, Sp.transform.parent.parent, true);
                dateFile.Add(" 10"); dateFile.Add(tar.x.ToString()); dateFile.Add(" 20"); dateFile.Add(tar.y.ToString()); dateFile.Add(" 30"); dateFile.Add("0.0");//可变控制点坐标
            }

            // Fit points skip Matrix and keep their stored coordinates without the grandparent's
            // rotation or offset; SPLINE_Fitting_Y must be at least as long as SPLINE_Fitting_x.
            for (int c = 0; c < OBJECT[i].GetComponent<SPLINE>().SPLINE_Fitting_x.Length; c++)
            {
                dateFile.Add(" 11"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>().SPLINE_Fitting_x[c]);//可变拟合点坐标
                dateFile.Add(" 21"); dateFile.Add(OBJECT[i].GetComponent<SPLINE>().SPLINE_Fitting_Y[c]);//可变拟合点坐标
                dateFile.Add(" 31"); dateFile.Add("0.0");
            }
        }
    }
    /// <summary>
    /// DIMENSION
    /// </summary>
    void V_DIMENSION(int i)
    {
        // All coordinates here are copied as stored strings, without Matrix, so moving or rotating
        // the block leaves them unchanged.
        if (OBJECT[i].transform.name == "DIMENSION(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>()._PrimitiveType);///实体类型
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("102"); dateFile.Add("{ACAD_xDICTIONARY"); dateFile.Add("360"); dateFile.Add("43B"); dateFile.Add("102"); dateFile.Add("}");
            dateFile.Add("102"); dateFile.Add("{ACAD_REACTORS"); dateFile.Add("330");
            DIMENSION DI = OBJECT[i].GetComponent<DIMENSION>();
            // The reactor owner handle is the first entry of the parent's ENTITIES list_120, saved
            // into DI.space and then written; the parent must carry ENTITIES with a non-empty
            // list, or this throws.
            ENTITIES En = OBJECT[i].transform.parent.GetComponent<ENTITIES>();
            DI.space = En.list_120[0];
            dateFile.Add(DI.space); dateFile.Add("102"); dateFile.Add("}"); dateFile.Add("330"); dateFile.Add("1F");
            dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbDimension");
            dateFile.Add("  2"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Block_Name);///尺寸块名
            dateFile.Add(" 10"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Definition_Pointx);
            dateFile.Add(" 20"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Definition_PointY);
            dateFile.Add(" 30"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Definition_PointZ);///定义尺寸点ECS坐标
            dateFile.Add(" 11"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Text_of_the_midpointx);
            dateFile.Add(" 21"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Text_of_the_midpointY);
            dateFile.Add(" 31"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Text_of_the_midpointZ);///尺寸标注文字中间点的ECS坐标
            dateFile.Add(" 70"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().The_type_of_annotation);///标注类型
            dateFile.Add(" 71"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Attachment_point);///尺寸标注附着点

            dateFile.Add(" 42"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().The_actual_measurement_results);///实际测量结果
            dateFile.Add("  3"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Dimension_style_name);///尺寸样式名

            // The 50 rotation below is the stored string and is not adjusted by the parent's
            // rotation.
            dateFile.Add("100"); dateFile.Add("AcDbAlignedDimension");
            dateFile.Add(" 13"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Linear_and_angle_pointsx);
            dateFile.Add(" 23"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Linear_and_angle_pointsY);
            dateFile.Add(" 33"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Linear_and_angle_pointsZ);///线性标注的首点
            dateFile.Add(" 14"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Linear_and_angle1_pointsx);
            dateFile.Add(" 24"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Linear_and_angle1_pointsY);
            dateFile.Add(" 34"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Linear_and_angle1_pointsZ);///线性标注的第二个尺寸界线原点
            dateFile.Add(" 50"); dateFile.Add(OBJECT[i].GetComponent<DIMENSION>().Angle_points);///角平分线的旋转角度
            dateFile.Add("100"); dateFile.Add("AcDbRotatedDimension");
        }
    }
    /// <summary>
    /// V_TExT
    /// </summary>
    void V_TExT(int i)
    {
        // Only the alignment point's x and y are transformed; z, height, string and angle are
        // copied, so unlike ARC the 50 angle ignores the parent's rotation.
        if (OBJECT[i].transform.name == "TExT(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<TExT>()._PrimitiveType);///实体类型
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<TExT>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbText");

            dateFile.Add(" 10");
            float Tx = float.Parse(OBJECT[i].GetComponent<TExT>().Alignment_Pointx);
            float Ty = float.Parse(OBJECT[i].GetComponent<TExT>().Alignment_PointY);
            v2 = new Vector2(Tx, Ty);
            TExT Te = OBJECT[i].GetComponent<TExT>();
            //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
            tar = Matrix(v2, Te.transform.parent.parent, true);
            dateFile.Add(tar.x.ToString());
            dateFile.Add(" 20"); dateFile.Add(tar.y.ToString());
            dateFile.Add(" 30"); dateFile.Add(OBJECT[i].GetComponent<TExT>().Alignment_PointZ);//可变文本对齐点x,y,z

            dateFile.Add(" 40"); dateFile.Add(OBJECT[i].GetComponent<TExT>().Text_Height);//可变文本高度

            dateFile.Add("  1"); dateFile.Add(OBJECT[i].GetComponent<TExT>().TExT_Name);//可变文本字符串

            dateFile.Add(" 50"); dateFile.Add(OBJECT[i].GetComponent<TExT>().Rotation_Angle_of_Text);//可变文本的旋转角度

            dateFile.Add("100"); dateFile.Add("AcDbText");
        }
    }
    /// <summary>
    /// V_MTExT文字
    /// </summary>
    void V_MTExT(int i)
    {
        // Writes the same header and transformed alignment point as TExT, then the multiline
        // groups 41, 71, 72, 73 and 44 copied as stored.
        if (OBJECT[i].transform.name == "MTExT(Clone)")
        {
            ////0  固定不变
            dateFile.Add("  0"); dateFile.Add(OBJECT[i].GetComponent<MTExT>()._PrimitiveType);///实体类型
            dateFile.Add("  5"); dateFile.Add((neic + i).ToString());//可变句柄

            dateFile.Add("330"); dateFile.Add("1F"); dateFile.Add("100"); dateFile.Add("AcDbEntity");
            dateFile.Add("  8"); dateFile.Add(OBJECT[i].GetComponent<MTExT>()._Layer);//可变图层名
            dateFile.Add("100"); dateFile.Add("AcDbText");

            dateFile.Add(" 10");
            float Tx = float.Parse(OBJECT[i].GetComponent<MTExT>().Alignment_Pointx);
            float Ty = float.Parse(OBJECT[i].GetComponent<MTExT>().Alignment_PointY);
            v2 = new Vector2(Tx, Ty);
            MTExT Te = OBJECT[i].GetComponent<MTExT>();
            //给相对坐标加上父节点(即图块想对于y0的偏移量得到今天坐标)
            tar = Matrix(v2, Te.transform.parent.parent, true);

            dateFile.Add(tar.x.ToString());
            dateFile.Add(" 20"); dateFile.Add(tar.y.ToString());
            dateFile.Add(" 30"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().Alignment_PointZ);//可变文本对齐点x,y,z

            dateFile.Add(" 40"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().Text_Height);//可变文本高度

            dateFile.Add(" 41"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().Width_Height);//可变参考矩形栏宽


            dateFile.Add(" 71"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().Attachment_point);//可变附着点


            dateFile.Add(" 72"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().Drawing_orientation);//可变绘图方向

            dateFile.Add("  1"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().TExT_Name);//可变实际字符=Text_String_Length


            dateFile.Add(" 73"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().Multiple_lines_of_text_line_style);//可变多行文字行空间样式
            dateFile.Add(" 44"); dateFile.Add(OBJECT[i].GetComponent<MTExT>().Multiple_lines_of_text_spacing_ratio);//可变多行文字的间距比例
        }
    }


    /// <summary>
    /// 文件读取过程执行程序
    /// </summary>
    //匹配文件解析类型并为该类型添加属性
    void AddFileData()
    {
        // The template is decoded with the system default encoding while Send encodes with code
        // page 936, so non-ASCII text read with one is re-encoded with the other.
        StreamReader lines = new StreamReader(Loaddata_Path, System.Text.Encoding.Default);
        CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;
        // The invariant culture makes every float.Parse and ToString in the emitters use "."
        // decimals whatever the machine's locale; finally restores the previous culture even when
        // a parse throws.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {

        string line = lines.ReadLine();
        //匹配修改类型,并进行添加属性
        while (line != null)
        {
            // The "ENTITIES" line itself is copied first, so generated entities land right after
            // it and the template's own entities follow them.
            dateFile.Add(line);
            //匹配实体类型

            if (line == "ENTITIES")
            {
                // The match is exact, so padded lines don't trigger it; a template with several
                // such lines exports the scene once per match.
                DD_FILEDATA();
                for (int j = 0; j < OBJECT.Length; j++)
                {
                    // All nine emitters are tried per object; each writes nothing unless the name
                    // matches its own type, so at most one writes.
                    V_LINEData(j);
                    V_CIRCLEData(j);
                    V_ARCData(j);
                    V_LWPOLYLINEData(j);
                    V_ELLIPSEData(j);
                    V_SPLINEData(j);
                    V_TExT(j);
                    V_MTExT(j);
                    V_DIMENSION(j);

                }
            }
            //////读到EOF 表示结束
            if (line == "EOF")
            {
                //文件继续
                dateFile.Add("  0");
                //文件结束
                lines.Close();
                //退出循环
                break;

            }
            // The "  0" after EOF is added only when an EOF line exists; otherwise the loop ends
            // at end of stream.
            line = lines.ReadLine();
        }
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = previousCulture;
            // Closing a reader that the EOF branch already closed is harmless, since StreamReader
            // tolerates repeated Close.
            lines.Close();
        }
    }
    /// <summary>
    /// Writer thread of the latest save, kept so Data can tell whether it is still running.
    /// </summary>
    Thread saveThread;
    //保存文件
    void Data()
    {
        // A click during a save is ignored, because clearing and refilling dateFile now would
        // change the list the save thread is iterating.
        if (saveThread != null && saveThread.IsAlive)
        {
            return;
        }
        //存放读取数据的稿纸
        dateFile.Clear();
        //获取当前实体的值
        AddFileData();
        //对文件进行写的操作
        Thread t = new Thread(new ThreadStart(Send));
        // AddFileData ran on the main thread because it touches Unity objects; only writing is
        // handed off, and an exception there stops Data before any thread exists.
        saveThread = t;
        t.Start();
    }
    void Send()
    {
        // File.Delete does nothing when the file is missing, but it and the writer both throw if
        // the ComposeFile folder does not exist.
        File.Delete(Savedata_Path);
        StreamWriter Writes = new StreamWriter(Savedata_Path, false, System.Text.Encoding.GetEncoding(936));
        for (int c = 0; c < dateFile.Count; c++)
        {

            Writes.WriteLine(dateFile[c]);
            ShowPro(c);
            // Sleeping at least 1 ms per line slows writing enough for the progress label to
            // update: a 20,000-line file takes 20 seconds or more.
            Thread.Sleep(1);
        }
        Writes.Close();
    }

    void ShowPro(int value)
    {
        // A 1-based count: after writing index c the label shows c + 1, so a finished save of N
        // lines shows N.
        DataLoadName = value + 1;
    }
}
