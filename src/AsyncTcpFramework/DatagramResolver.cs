/*
 * Splits a text buffer into messages that each end with a fixed end tag. The returned strings keep
 * the tag, and the unfinished remainder is written back through the ref argument. For example,
 * with tag "\r\n", the buffer "A\r\nB\r\nC" returns ["A\r\n","B\r\n"] and the buffer becomes "C".
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace AsyncTcpFramework
{
    /// <summary>
    /// 数据报解析类型
    /// </summary>
    public class DatagramResolver
    {
        /// <summary>
        /// Leaves endTag null; it is only for subclasses that override Resolve.
        /// </summary>
        protected DatagramResolver()
        { }

        /// <summary>
        /// 构造函数，确定数据报的读取方式 
        /// </summary>
        /// <param name="endTag">结束标记</param>
        public DatagramResolver(string endTag)
        {
            if (endTag == null)
                throw new ArgumentNullException("结束标记不能为null");
            if (endTag == string.Empty)
                throw new ArgumentException("结束标记符号不能为空字符串");
            this.endTag = endTag;
        }

        private string endTag;
        public string EndTag
        {
            get { return endTag; }
        }

        /// <summary>
        /// 获取指定的数据报
        /// </summary>
        /// <param name="rawDatagram">缓存</param>
        public virtual string[] Resolve(ref string rawDatagram)
        {
            ArrayList resolvedDatagrams = new ArrayList();
            int pos = -1;
            while (true)
            {
                // pos is -1 after each cut, so every search starts from the start of the shortened
                // buffer.
                pos = rawDatagram.IndexOf(endTag, pos + 1);
                if (pos == -1)
                    break;
                string mess = rawDatagram.Substring(0, pos + endTag.Length);
                resolvedDatagrams.Add(mess);
                // When the tag ends the buffer exactly, nothing is left to keep.
                if (pos + endTag.Length >= rawDatagram.Length)
                {
                    rawDatagram = string.Empty;
                    break;
                }
                // The length given here equals the remainder, because mess.Length is pos +
                // endTag.Length.
                rawDatagram = rawDatagram.Substring(pos + endTag.Length, rawDatagram.Length - mess.Length);
                pos = -1;
            }
            string[] strs = new string[resolvedDatagrams.Count];
            resolvedDatagrams.CopyTo(strs);
            return strs;
        }
    }
}
