/*
 * Defines the abstract root of every drawable part: an identity made of guid and typeName, two
 * reference points with vector forms, and minimum and maximum lengths. It declares the work that
 * each subclass supplies: Cal computes geometry, ReCal recomputes it, and the two CheckIn
 * overloads test a clicked point, one of them also taking the command to be run. The P1M3 and P2M3
 * properties present the 2D reference points as 3D with z = 0.
 */
using DestMath;
using System;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// All fields are exposed through plain get/set properties with no validation, so any caller
    /// can overwrite identity, points and length limits.
    /// </summary>
    public abstract class GALSARENBase
    {
        #region 变量
        /// <summary>
        /// 控件唯一标识
        /// </summary>
        protected Guid guid;
        /// <summary>
        ///  名称
        /// </summary>
        protected string typeName;
        /// <summary>
        /// 参照坐标点1
        /// </summary>
        protected Vector2d p1M;
        /// <summary>
        /// 参照坐标点2
        /// </summary>
        protected Vector2d p2M;
        /// <summary>
        /// 参照坐标点1向量
        /// </summary>
        protected Vector2d p1MVector;
        /// <summary>
        /// 参照坐标点2向量
        /// </summary>
        protected Vector2d p2MVector;
        /// <summary>
        /// 自动坐标点1
        /// </summary>
        protected Vector2d p1AM;
        /// <summary>
        /// 自动坐标点2
        /// </summary>
        protected Vector2d p2AM;
        /// <summary>
        /// 对象的最小长度
        /// </summary>
        protected double minLengthM;
        /// <summary>
        /// 对象的最大长度
        /// </summary>
        protected double maxLengthM;
        #endregion
        #region 属性

        public Guid Guid
        {
            get
            {
                return guid;
            }

            set
            {
                guid = value;
            }
        }

        /// <summary>
        /// Derived classes set this value; AnyMullionBar uses GetType().Name, and FrameBase.CheckIn
        /// compares it against literal type names.
        /// </summary>
        public string TypeName
        {
            get
            {
                return typeName;
            }

            set
            {
                typeName = value;
            }
        }

        /// <summary>
        /// P1M3 and P2M3 read and write these same fields, so a change through either view shows in
        /// the other.
        /// </summary>
        public Vector2d P1M
        {
            get
            {
                return p1M;
            }

            set
            {
                p1M = value;
            }
        }

        public Vector2d P2M
        {
            get
            {
                return p2M;
            }

            set
            {
                p2M = value;
            }
        }
        /// <summary>
        /// The getter always returns z = 0, and the setter drops the incoming z. For example,
        /// setting (1,2,5) and reading it back gives (1,2,0).
        /// </summary>
        public Vector3d P1M3
        {
            get
            {

                return new Vector3d(p1M.x, p1M.y, 0);
            }

            set
            {
                p1M = new Vector2d(value.x, value.y);
            }
        }

        /// <summary>
        /// Same as P1M3 for the second reference point.
        /// </summary>
        public Vector3d P2M3
        {
            get
            {
                return new Vector3d(p2M.x, p2M.y, 0);
            }

            set
            {
                p2M = new Vector2d(value.x, value.y);
            }
        }

        public Vector2d P1MVector
        {
            get
            {
                return p1MVector;
            }

            set
            {
                p1MVector = value;
            }
        }

        public Vector2d P2MVector
        {
            get
            {
                return p2MVector;
            }

            set
            {
                p2MVector = value;
            }
        }

        /// <summary>
        /// These length limits are stored only; nothing here checks them against p1M and p2M.
        /// </summary>
        public double MinLengthM
        {
            get
            {
                return minLengthM;
            }

            set
            {
                minLengthM = value;
            }
        }

        public double MaxLengthM
        {
            get
            {
                return maxLengthM;
            }

            set
            {
                maxLengthM = value;
            }
        }
        #endregion
        #region 链接函数
        /// <summary>
        /// 计算方法
        /// </summary>
        public abstract void Cal();
        /// <summary>
        /// 检测点击点是否在此对象中
        /// </summary>
        /// <param name="mousePt"></param>
        /// <returns></returns>
        public abstract bool CheckIn(Vector3d mousePt);
        /// <summary>
        /// 检测点击点是否允许创建commandType命令类型所对应的命令,这样做是为了处理梃
        /// 在同一位置既可以创建玻璃又可以创建构件
        /// </summary>
        /// <param name="mousePt"></param>
        /// <param name="commandType"></param>
        /// <returns></returns>
        public abstract bool CheckIn(Vector3d mousePt, SHCommandType commandType);
        /// <summary>
        /// 重新计算方法
        /// </summary>
        public abstract void ReCal();
        #endregion
    }
}
