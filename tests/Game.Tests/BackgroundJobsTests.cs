using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Assets.Scripts.Comm;
using Assets.Scripts.Rpc;
using UnityEngine;
using UnityStandIn;
using Xunit;
using static Stage;

/// <summary>
/// The cross-scene and background jobs in the scenes that hold them, with the
/// servers' stand-in answering. The analytics only log: the statistics service is outside
/// the app.
/// </summary>
public class BackgroundJobsTests
{
    /// <summary>Scene_Draw, which holds the update check, started on the platform with the update file on the server.</summary>
    static void StartDrawScene(RuntimePlatform platform, string version)
    {
        World.Reset();
        Host.Platform = platform;
        // A new process: the login's start-up helpers run before the scene, as the player runs them.
        VirtualCCHelper.LocalDBFolderPath = null;
        Site.Put("{\"Android\":{\"version\":\"" + version + "\",\"note\":\"Faster drawing\",\"download_url\":\"http://files.example/CX/Version/update.apk\"}," +
            "\"iOS\":{\"version\":\"" + version + "\",\"note\":\"\",\"download_url\":\"http://files.example/CX/Version/ios\"}}", "oss", "CX", "Version", "Update_CX.json");
        Site.Put(Encoding.ASCII.GetBytes("the new app"), "oss", "CX", "Version", "update.apk");
        Assert.True(Scenes.Load("Scene_Draw"));
    }

    const string Dialog = "CCVersionChecker/updateViewGameObject/";

    /// <summary>The draw scene asks the update file; on Android a newer version is offered,
    /// and its OK downloads the package into the app's folder and installs it through the Android
    /// helper.</summary>
    [Fact]
    public void UpdateCheckOffersTheNewerVersionAndOkDownloadsAndInstallsIt()
    {
        StartDrawScene(RuntimePlatform.Android, "2.0.0");
        string shown = Play("wait 20", "show " + Dialog.TrimEnd('/'));
        Assert.Contains(Dialog + "titleTextGameObject Text=\"新版本\"", shown);
        Assert.Contains(Dialog + "contentTextGameObject Text=\"Faster drawing\"", shown);

        string log = Play("click " + Dialog + "onOkButtonClicked", "wait 20");
        Assert.Equal("the new app", File.ReadAllText(VirtualCCHelper.RootFolderPath + "update.apk"));
        Assert.Contains("Android com.pelveza.androidhelper.AndroidHelper.InstallApk(com.unity3d.player.UnityPlayer.currentActivity, " +
            VirtualCCHelper.RootFolderPath + ", update.apk)", log);
    }

    /// <summary>The update is offered only for a version above the app's own (1.0.0), and
    /// only to the Android player.</summary>
    [Theory]
    [InlineData(RuntimePlatform.Android, "1.0.1", true)]
    [InlineData(RuntimePlatform.Android, "1.0.0", false)]
    [InlineData(RuntimePlatform.WindowsPlayer, "2.0.0", false)]
    public void UpdateIsOfferedOnlyForANewerVersionOnAndroid(RuntimePlatform platform, string version, bool offered)
    {
        StartDrawScene(platform, version);
        Assert.Equal(offered, Play("wait 20", "show CCVersionChecker").Contains("Text=\"新版本\""));
        Assert.Single(Site.Asked("GET", "http://files.example/CX/Version/Update_CX.json"));
    }

    const string Counter = "http://api-host.example:8089/windowccprofile/api/AnalysisTotal/GetAnalysisTotal";

    /// <summary>The login scene's counter shows the accounts the platform has and asks again
    /// five seconds after each answer; a server error leaves the count and the polling goes on.</summary>
    [Fact]
    public void OnlineCounterShowsTheAccountsAndPollsEveryFiveSeconds()
    {
        World.Reset();
        foreach (var phone in new[] { "13800000001", "13800000002", "13800000003" }) Site.Account(phone, int.Parse(phone.Substring(10)));
        int asked = 0;
        Site.Fault(request => request.Path.EndsWith("GetAnalysisTotal") && ++asked == 2, 500);
        Assert.True(Scenes.Load("Scene_Login"));

        Assert.Contains("刷新人数:3", Frames(30));
        Assert.Single(Site.Asked("GET", Counter));
        Assert.Contains("CC 请求分析数据出错", Frames(150 + 30));
        Assert.Equal(2, Site.Asked("GET", Counter).Length);
        Assert.Contains("刷新人数:3", Frames(150 + 30));
        Assert.Equal(3, Site.Asked("GET", Counter).Length);
    }

    /// <summary>Runs frames (without the player's pace); what the program printed and logged as errors.</summary>
    static string Frames(int count)
    {
        var errors = new StringWriter();
        var stderr = Console.Error;
        Console.SetError(errors);
        try
        {
            return Output(() => World.Until(() => false, count)) + errors;
        }
        finally
        {
            Console.SetError(stderr);
        }
    }

    /// <summary>The local command server (no scene holds it, nothing takes its events) answers
    /// a GET and hands the escaped text to its frame event.</summary>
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

    /// <summary>The mission client (nothing in the app uses it) sends its messages to the
    /// local service.</summary>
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
