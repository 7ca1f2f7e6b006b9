using Assets.Scripts.Comm;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// 系统动态参数
    /// </summary>
    public class ParaConfigStruct
    {
        /// <summary>
        /// 使用墙体作为编辑的背景
        /// </summary>
        public bool LoadWall;
        /// <summary>
        /// 门开关
        /// </summary>
        public bool LoadLock;
        /// <summary>
        /// 加载产品自动赋予材质
        /// </summary>
        public bool LoadGenTex;

        /// <summary>
        /// 加载天空盒
        /// </summary>
        public bool LoadSkyBox;

        /// <summary>
        /// 加载外部解析的Dxf-Poly2Tri的剖面
        /// </summary>
        public bool LoadDXF;

        /// <summary>
        /// 默认开启方向
        /// </summary>
        public LeafOpenWay LeafDefaultOpenWay;
        /// <summary>
        /// 是否按线套
        /// </summary>
        public bool PressingLine;

        /// <summary>
        /// 吸附捕捉的触发次数（次数越少吸附捕捉越灵敏)
        /// </summary>
        public float BarAdsorptiveValue;


        /// <summary>
        /// Defaults: only the skybox loads, leaves open InwardLeft and snapping uses 0.2.
        /// PressingLine stays false because it is never set.
        /// </summary>
        public ParaConfigStruct() {
            LoadWall = false;
            LoadLock = false;
            LoadGenTex = false;

            LoadSkyBox = true;
            LeafDefaultOpenWay = LeafOpenWay.InwardLeft;

            LoadDXF = false;
            // Per the field comment, a value below 0.2 makes bar snapping trigger sooner.
            BarAdsorptiveValue = 0.2f;
        }
    }
}
