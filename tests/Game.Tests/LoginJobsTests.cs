using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Stage;

/// <summary>The login scene's jobs (jobs.md §2.A), from its buttons to the next scene.</summary>
public class LoginJobsTests
{
    const string LoginUrl = "http://op-api.example/api/account/login";
    const string RegisterUrl = "http://op-api.example/api/account/register";

    /// <summary>Starts Scene_Login through the player; Start has run when it returns.</summary>
    static Scene_Login StartLogin(Action before = null)
    {
        World.Reset();
        before?.Invoke();
        VirtualCCHelper.isTest = false;
        VirtualCCHelper.CurrentAgencyId = -1;
        VirtualCCHelper.PHPAccessToken = null;
        Scene_Login.isTourist = false;
        Assert.True(Scenes.Load("Scene_Login"));
        return Started();
    }

    /// <summary>Runs the frame that builds the login scene, then the frame that starts it.</summary>
    static Scene_Login Started()
    {
        World.Frames(2);
        var login = UnityEngine.Object.FindObjectOfType<Scene_Login>();
        return login;
    }

    /// <summary>The text of the notice dialog LoginFailInfo opened last.</summary>
    static string Notice() => UnityEngine.Object.FindObjectsOfType<IdentifyConfirmManager>().LastOrDefault()?.infoLabel.text;

    static string Scene => SceneManager.GetActiveScene().name;

    static void Click(Button button, int times = 1)
    {
        for (int i = 0; i < times; i++) button.onClick.Invoke();
    }

    static void LogIn(Scene_Login login, string user, string password)
    {
        login._userField.text = user;
        login._passwordField.text = password;
        Click(login.loginButton);
    }

    [Fact]
    public void LoginChecksThePhpAccountThenTheRegisterServiceAndOpensHome()
    {
        var login = StartLogin();
        string oldMap = VirtualCCHelper.MapsFolderPath + "old.zip";
        File.WriteAllText(oldMap, "a map of the last account");
        FakeWeb.Reply = r =>
            r.Url == LoginUrl ? (200, "{\"code\":0,\"data\":{\"api_token\":\"T1\",\"ucenter_id\":\"77\",\"is_stoped\":0}}")
            : r.Url == "http://api-host.example:8001/api/services/Register/User/GetUser?UCenterId=77&UcenterPhone=13800000000"
                ? (200, "{\"success\":true,\"result\":{\"Id\":\"42\"}}")
            : (404, "");

        LogIn(login, "13800000000", "secret");

        Assert.True(World.Until(() => Scene == "Scene_Home"));
        Assert.Contains("secret", Sent().First(r => r.Url == LoginUrl).Text);
        Assert.Equal("T1", VirtualCCHelper.PHPAccessToken);
        Assert.Equal(42, VirtualCCHelper.CurrentAgencyId);
        Assert.False(File.Exists(oldMap));
        Assert.Equal("13800000000", PlayerPrefs.GetString("username"));
    }

    /// <summary>The stopped account (§4) and every server refusal keep the user on the login
    /// scene with the reason shown.</summary>
    [Theory]
    [InlineData("{\"code\":0,\"data\":{\"api_token\":\"T1\",\"ucenter_id\":\"77\",\"is_stoped\":1}}", null, "当前账号已停用，请及时续费")]
    [InlineData("{\"code\":1,\"message\":\"密码错误\"}", null, "密码错误")]
    [InlineData("{\"code\":0,\"data\":{\"api_token\":\"T1\",\"ucenter_id\":\"77\",\"is_stoped\":0}}", "{\"success\":false,\"error\":\"no user\"}", "CC接口错误,success is false, info=no user")]
    public void RefusedLoginStaysOnTheLoginScene(string account, string user, string notice)
    {
        var login = StartLogin();
        FakeWeb.Reply = r => r.Url == LoginUrl ? (200, account) : r.Url.Contains("GetUser") ? (200, user) : (404, "");

        LogIn(login, "13800000000", "secret");

        Assert.True(World.Until(() => Notice() == notice));
        World.Frames(30);
        Assert.Equal("Scene_Login", Scene);
        Assert.True(login.loginButton.interactable);
        Assert.Equal(-1, VirtualCCHelper.CurrentAgencyId);
        if (user == null) Assert.DoesNotContain(Sent(), r => r.Url.Contains("GetUser"));
    }

    /// <summary>The server decides the expiry (§4): its message opens the overdue dialog, and the
    /// login goes no further.</summary>
    [Fact]
    public void ExpiredAccountGetsTheOverdueDialog()
    {
        var login = StartLogin();
        FakeWeb.Reply = r => r.Url == LoginUrl ? (200, "{\"code\":1,\"message\":\"账号已经过期\"}") : (404, "");

        LogIn(login, "13800000000", "secret");

        Assert.True(World.Until(() => UnityEngine.Object.FindObjectOfType<Info_OverDueRemind>() != null));
        World.Frames(30);
        Assert.Equal("Scene_Login", Scene);
        Assert.Null(VirtualCCHelper.PHPAccessToken);
    }

    [Fact]
    public void GuestLoginUsesTheFixedAccountAndOpensHomeAsGuest()
    {
        var login = StartLogin();
        FakeWeb.Reply = r => r.Url == LoginUrl ? (200, "{\"code\":0,\"data\":{\"api_token\":\"G\",\"is_stoped\":0}}") : (404, "");

        Click(login.TouristLoginButton);

        Assert.True(World.Until(() => Scene == "Scene_Home"));
        var form = Sent().Single(r => r.Url == LoginUrl).Text;
        Assert.Contains("13512345678", form);
        Assert.Contains("123456", form);
        Assert.True(Scene_Login.isTourist);
        Assert.Equal(0, VirtualCCHelper.CurrentAgencyId);
    }

    /// <summary>After a refused guest login the guest button works again, and a normal login that
    /// follows is not a guest's.</summary>
    [Fact]
    public void RefusedGuestLoginLeavesNoGuestBehind()
    {
        var login = StartLogin();
        FakeWeb.Reply = r => (500, "");

        Click(login.TouristLoginButton);

        Assert.True(World.Until(() => Notice() == "扫个窗php后台 验证账号系统失败"));
        Assert.True(login.TouristLoginButton.interactable);
        FakeWeb.Reply = r => r.Url == LoginUrl ? (200, "{\"code\":0,\"data\":{\"api_token\":\"T\",\"is_stoped\":0}}") : (404, "");
        LogIn(login, "13800000000", "secret");
        Assert.True(World.Until(() => Scene == "Scene_Home"));
        Assert.False(Scene_Login.isTourist);
    }

    [Fact]
    public void RegisterSendsTheFormAndClosesThePanel()
    {
        var login = StartLogin();
        login.registerPanel.SetActive(true);
        Child<InputField>(login.registerPanel, "Register/Info/phone_num/numInput").text = "13900000000";
        Child<InputField>(login.registerPanel, "Register/Info/password/numInput").text = "pw1";
        Child<InputField>(login.registerPanel, "Register/Info/Verification_code/numInput").text = "4321";
        FakeWeb.Reply = r => r.Url == RegisterUrl ? (200, "{\"code\":0}") : (404, "");

        Click(login.registerBtn);

        Assert.True(World.Until(() => Notice() == "注册成功"));
        var form = Sent().Single(r => r.Url == RegisterUrl).Text;
        Assert.Contains("13900000000", form);
        Assert.Contains("pw1", form);
        Assert.Contains("4321", form);
        Assert.False(login.registerPanel.activeSelf);
    }

    [Fact]
    public void RefusedRegistrationKeepsThePanelOpen()
    {
        var login = StartLogin();
        login.registerPanel.SetActive(true);
        FakeWeb.Reply = r => r.Url == RegisterUrl ? (200, "{\"code\":422,\"message\":\"验证码错误\"}") : (404, "");

        Click(login.registerBtn);

        Assert.True(World.Until(() => Notice() == "验证码错误"));
        Assert.True(login.registerPanel.activeSelf);
        Assert.True(login.registerBtn.interactable);
    }

    [Fact]
    public void SmsCodeIsAskedForTheTypedPhoneOnly()
    {
        var login = StartLogin();
        var getCode = Child<Button>(login.registerPanel, "Register/Info/Verification_code/GetNumBtn");
        const string codeUrl = "http://op-api.example/api/verify-code/13900000000";
        FakeWeb.Reply = r => r.Url == codeUrl ? (200, "{\"code\":0}") : (404, "");

        Click(getCode);
        Assert.Equal("手机号不能为空", Notice());

        Child<InputField>(login.registerPanel, "Register/Info/phone_num/numInput").text = "13900000000";
        Click(getCode);

        Assert.True(World.Until(() => Notice() == "验证码 发送成功"));
        Assert.Equal("GET", Sent().Single(r => r.Url == codeUrl).Method);
        Assert.True(login.sendCodeBtn.interactable);
    }

    /// <summary>Three quick clicks on the test button switch to the test servers: forgot password
    /// opens the test page and the login goes to the test PHP server.</summary>
    [Fact]
    public void TripleClickSwitchesToTheTestServers()
    {
        var login = StartLogin();
        Click(login.testBtn, 3);
        World.Frames(20);
        Assert.True(VirtualCCHelper.isTest);
        Assert.Equal("切换到测试环境", login.enviromentInfo.GetComponentInChildren<Text>().text);

        Assert.Contains("Application.OpenURL: https://ut.vendor.example/password/phone", Output(() => Click(login.findpasswordBtn)));

        LogIn(login, "13800000000", "secret");
        Assert.True(World.Until(() => Sent().Any(r => r.Url == "http://op-api-test.example/api/account/login")));
    }

    [Fact]
    public void ForgotPasswordOpensTheProductionPage()
    {
        var login = StartLogin();
        Assert.Contains("Application.OpenURL: https://u.vendor.example/password/phone", Output(() => Click(login.findpasswordBtn)));
    }

    [Fact]
    public void TripleClickOnTheLogoClearsTheLocalCache()
    {
        var login = StartLogin();
        var files = new[]
        {
            VirtualCCHelper.MapsFolderPath + "m.zip", VirtualCCHelper.OrderFolderPath + "o.json",
            VirtualCCHelper.ConfigFolderPath + "c.json", VirtualCCHelper.LocalDBFolderPath + "QRImageCache/q.png",
            VirtualCCHelper.MainSceneUseSuoLuoTuPath + "t.png", VirtualCCHelper.XingCaiColorCardFolderPath + "x.json",
        };
        foreach (var f in files)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, "x");
        }

        Click(login.logoBtn, 2);
        World.Frames(20);
        Assert.All(files, f => Assert.True(File.Exists(f)));

        Click(login.logoBtn, 3);
        World.Frames(20);
        Assert.All(files, f => Assert.False(File.Exists(f)));
        Assert.True(login.delInfo.activeSelf);
        World.Frames(40);
        Assert.False(login.delInfo.activeSelf);
    }

    [Fact]
    public void SavedLoginFillsTheFieldsAndKeyCForgetsIt()
    {
        var login = StartLogin(() =>
        {
            PlayerPrefs.SetString("username", "13800000000");
            PlayerPrefs.SetString("password", "secret");
        });
        Assert.Equal("13800000000", login._userField.text);
        Assert.Equal("secret", login._passwordField.text);

        Host.SetKey(KeyCode.C, true);
        login = Started();

        Assert.Equal("", login._userField.text);
        Assert.Equal("", login._passwordField.text);
    }
}
