/*
 * A lazily created singleton that opens a TcpCli connection to localhost:34607. Messages on it are
 * separated by "\r\n". A thread-pool timer fires after 2 s and then every 8 s, and each tick
 * starts a thread that sends the bare end tag as a heartbeat. If the heartbeat throws, or if
 * sending a message throws an IOException, a new client is built and connected. The socketEnable
 * flag turns setup, sending and closing into no-ops.
 */
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using AsyncTcpFramework;
using System;

public class MissionTcpClient
{
    private Timer m_tmrCount;
    public string strInfo;

    string serverIP = "localhost";
    int serverPort = 34607;

    TcpCli tcpClient;
    string strHeatBeat = "#00#";
    /// <summary>
    /// When this is false, the constructor makes no connection and no timer, and SendMessage and
    /// Close return at once.
    /// </summary>
    bool socketEnable = true;

    public static MissionTcpClient instance;

    public MissionTcpClient()
    {
        InitNetWork();
        InitSocket();
        BeginTime();
    }
    public static MissionTcpClient GetInstance()
    {
        if (instance == null)
        {
            instance = new MissionTcpClient();
        }
        return instance;
    }
    private void BeginTime()//启动定时器
    {
        if (!socketEnable)
        {
            return;
        }
        // The due time and period are in milliseconds. The callback runs on a thread-pool thread,
        // not Unity's main thread.
        m_tmrCount = new System.Threading.Timer(new System.Threading.TimerCallback(TimeCall), null, 2 * 1000, 8 * 1000);//2s后启动，8s间隔
    }
    public void CloseTime()
    {
        if (!socketEnable)
        {
            return;
        }
        if (m_tmrCount is null)
        {
            return;
        }
        m_tmrCount.Dispose();

    }

    private void TimeCall(object state)//定时调用的方法
    {
        Thread recThread = new Thread(DelegateSendHeartBeat);
        recThread.Start();
    }
    private void DelegateSendHeartBeat()
    {
        try
        {
            // The heartbeat is an empty message: just "\r\n".
            tcpClient.SendText(tcpClient.Resovlver.EndTag);
        }
        catch (System.Exception ex)
        {
            // Any exception here replaces tcpClient with a new, freshly connected instance.
            InitSocket();
        }
    }

    private void InitSocket()
    {
        if (!socketEnable)
        {
            return;
        }
        // Event handlers are attached to each new instance, so a reconnect keeps logging connects
        // and disconnects.
        tcpClient = new TcpCli(new Coder(Coder.EncodingMothord.UTF8), @"C:\");
        tcpClient.Resovlver = new DatagramResolver("\r\n");
        tcpClient.ReceivedDatagram += new NetEvent(RecvData);
        tcpClient.DisConnectedServer += new NetEvent(ClientClose);
        tcpClient.ConnectedServer += new NetEvent(ClientConn);
        tcpClient.Connect(serverIP, serverPort);
    }

    private void ClientConn(object sender, NetEventArgs e)
    {
        if (e.Client.TypeOfConnect == Session.ConnectType.Connect)
        {
            strInfo = string.Format("A Client Session:{0} Connect Success.", e.Client.ID);
        }
        else
        {
            strInfo = string.Format("A Client Session:{0} Connect Failure.", e.Client.ID);
        }
        Debug.Log("TCP Connect:" + strInfo);
    }

    private void ClientClose(object sender, NetEventArgs e)
    {
        if (e.Client.TypeOfExit == Session.ExitType.ExceptionExit)
        {
            strInfo = string.Format("A Client Session:{0} Exception Closed.", e.Client.ID);
        }
        else
        {
            strInfo = string.Format("A Client Session:{0} Normal Closed.", e.Client.ID);
        }
        Debug.Log("TCP Close:" + strInfo);
    }

    private void RecvData(object sender, NetEventArgs e)
    {
    }

    private void InitNetWork()
    {

    }
    public void SendMessage(string message)
    {
        if (!socketEnable)
        {
            return;
        }

        try
        {
            // For example, "hello" is sent as "Mhello\r\n".
            string sendMessage = "M" + message + tcpClient.Resovlver.EndTag;
            Debug.Log("Send Message:" + sendMessage);
            tcpClient.SendText(sendMessage);
        }
        catch (System.IO.IOException ex)
        {
            // The client is rebuilt, but the failed message is not sent again. Exceptions other
            // than IOException reach the caller.
            InitSocket();
        }
    }

    public void Close()
    {
        if (!socketEnable)
        {
            return;
        }

        // The timer is stopped first. Otherwise a tick could send on the closed client, fail, and
        // open a new connection.
        CloseTime();
        tcpClient.Close();
    }
}
