/*
 * Send states of an order, each member carrying a Description attribute whose text reflection can
 * read.
 */
using System;
using System.ComponentModel;

[Serializable]
public enum CCOrderStatus
{
    [Description("未知")]
    None = 0,
    [Description("未发送")]
    UnSend = 1,
    [Description("发送中")]
    Sending = 2,
    [Description("发送成功")]
    SendSuccess = 3,
    [Description("发送失败")]
    SendFail = 4
}
