using System;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// 点位信息
    /// </summary>
    [Serializable]
    public class DataInfo
    {
        /// <summary>
        /// 点数据
        /// </summary>
        public Data[] info;
    }
    /// <summary>
    /// 数据
    /// </summary>
    [Serializable]
    public class Data
    {
        /// <summary>
        /// 点位编号
        /// </summary>
        public int area;
        /// <summary>
        /// 点位X轴位置
        /// </summary>
        public int x;
        /// <summary>
        /// 点位Y轴位置
        /// </summary>
        public int y;
    }
}
