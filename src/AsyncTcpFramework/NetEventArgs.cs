/*
 * Carries the Session involved in a network event to its handlers. A null session is rejected
 * here, so handlers can read Client without checking for null.
 */
using System;

namespace AsyncTcpFramework
{
    /// <summary>
    ///  声明事件参数类,它提取对象中的目标参数
    /// </summary>
    public class NetEventArgs : EventArgs
    {
        /// <summary>
        /// 获取作为网络数据交互对象的客户端会话
        /// </summary>
        public Session Client
        {
            get { return _client; }
        }

        /// <summary>
        /// 构造函数 ，它初始化一个服务器端会话状态
        /// </summary>
        public NetEventArgs(Session client)
        {
            if (client == null)
                throw new ArgumentNullException();
            _client = client;
        }
        private Session _client;
    }
}
