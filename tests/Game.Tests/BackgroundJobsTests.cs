using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Comm;
using Assets.Scripts.Rpc;
using Assets.Scripts.Views;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Stage;

/// <summary>The cross-scene and background jobs (jobs.md §2.F).</summary>
public class BackgroundJobsTests
{
    /// <summary>The check asks the update file when it is enabled. Only the Android player offers
    /// the update (download and install through the Android helper), so that part can't run here.</summary>
    [Fact]
    public void VersionCheckAsksTheUpdateFileWhenEnabled()
    {
        World.Reset();
        var go = new GameObject("Version");
        go.SetActive(false);
        var checker = go.AddComponent<CCVersionChecker>();
        checker.updateViewGameObject = new GameObject("UpdateView");
        checker.background = new GameObject("Background");
        checker.downLoadPanel = new GameObject("DownLoad");
        go.SetActive(true);

        Assert.True(World.Until(() => Site.Asked("GET", "http://files.example/CX/Version/Update_CX.json").Length == 1));
    }

    /// <summary>The counter shows the accounts the platform has.</summary>
    [Fact]
    public void OnlineCounterShowsTheAccountsAndPollsEveryFiveSeconds()
    {
        World.Reset();
        Func<int> asked = () => Site.Asked("GET", "http://api-host.example:8089/windowccprofile/api/AnalysisTotal/GetAnalysisTotal").Length;
        foreach (var phone in new[] { "13800000001", "13800000002", "13800000003" }) Site.Account(phone, int.Parse(phone.Substring(10)));
        var log = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            new GameObject("Ping").AddComponent<PingDelayTime>();
            Assert.True(World.Until(() => log.ToString().Contains("刷新人数:3")));
            World.Frames(30 * 4);
            Assert.Equal(1, asked());
            Assert.True(World.Until(() => asked() == 2, 60));
        }
        finally
        {
            Console.SetOut(stdout);
        }
    }

    [Fact]
    public void LocalCommandServerHandsTheEscapedTextToItsFrameEvent()
    {
        World.Reset();
        var server = new GameObject("Rpc").AddComponent<RpcHttpServer>();
        string received = null;
        server.AddFrameEvent += text => received = text;
        try
        {
            string reply;
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, 15730);
                var stream = client.GetStream();
                stream.Write(Encoding.ASCII.GetBytes("GET /?x=open%20frame HTTP/1.1\r\nHost: localhost\r\n\r\n"));
                reply = new StreamReader(stream).ReadToEnd();
            }
            Assert.StartsWith("HTTP/1.0 200 OK", reply);
            Assert.True(World.Until(() => received != null));
            Assert.Equal("open frame", received);
        }
        finally
        {
            Host.QuitRequested = true;
            World.Frames(1);
        }
    }

    [Fact]
    public void MissionClientSendsMessagesToTheLocalService()
    {
        var listener = new TcpListener(IPAddress.Loopback, 34607);
        listener.Start();
        MissionTcpClient.instance = null;
        var mission = MissionTcpClient.GetInstance();
        try
        {
            using (var service = listener.AcceptTcpClient())
            {
                Assert.True(SpinWait(() => mission.strInfo != null && mission.strInfo.EndsWith("Connect Success.")));
                mission.SendMessage("abc");
                var stream = service.GetStream();
                stream.ReadTimeout = 5000;
                var buffer = new byte[64];
                string text = "";
                while (text.Length < "Mabc\r\n\r\n".Length)
                {
                    text += Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                }
                Assert.Equal("Mabc\r\n\r\n", text);
            }
        }
        finally
        {
            mission.Close();
            MissionTcpClient.instance = null;
            listener.Stop();
        }
    }

    static bool SpinWait(Func<bool> condition) => System.Threading.SpinWait.SpinUntil(condition, 5000);
}
