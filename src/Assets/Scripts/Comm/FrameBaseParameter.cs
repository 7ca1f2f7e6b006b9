/*
 * Holds a type name string for parameter classes; the empty constructor sets nothing, so TypeName
 * starts as null.
 */
namespace Assets.Scripts.Comm
{
    using UnityEngine;

    /// <summary>
    /// 架构基类元素
    /// </summary>
    public class FrameBaseParameter
    {
        protected string typeName;
        public FrameBaseParameter()
        {
        }
        /// <summary>
        /// 类型名
        /// </summary>
        public string TypeName
        {
            set { typeName = value; }
            get { return typeName; }
        }

    }
}
