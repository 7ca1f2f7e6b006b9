using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Stage;

/// <summary>The login scene's jobs, as its user runs them: input lines played through the
/// player's Scene_Login, from its buttons to the next scene.</summary>
public class LoginJobsTests
{
    const string Login = "Scene_Login/", Register = "Scene_Login/registerPanel/Register/Info/";

    /// <summary>Loads Scene_Login through the player; the first lines played start it.</summary>
    static void StartLogin(Action before = null)
    {
        World.Reset();
        before?.Invoke();
        VirtualCCHelper.isTest = false;
        VirtualCCHelper.CurrentAgencyId = -1;
        VirtualCCHelper.PHPAccessToken = null;
        Scene_Login.isTourist = false;
        Assert.True(Scenes.Load("Scene_Login"));
    }


    static string[] LogIn(string user, string password) =>
        new[] { "type " + Login + "_userField " + user, "type " + Login + "_passwordField " + password, "click " + Login + "loginButton" };

    /// <summary>The text of the notice dialog the login scene opened last.</summary>
    static string Notice() => UnityEngine.Object.FindObjectsOfType<IdentifyConfirmManager>().LastOrDefault()?.infoLabel.text;

    static Scene_Login Scene_Login => UnityEngine.Object.FindObjectOfType<Scene_Login>();

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>The servers' stand-in answers every account unpaid, so a login is refused as stopped;
    /// a wrong password is refused too; the user stays on the login scene with the reason shown.</summary>
    [Theory]
    [InlineData("secret", "当前账号已停用，请及时续费")]
    [InlineData("wrong", "账号或密码错误")]
    public void RefusedLoginStaysOnTheLoginScene(string password, string notice)
    {
        StartLogin();
        Site.Account("13800000000");

        Play(LogIn("13800000000", password));

        Assert.True(World.Until(() => Notice() == notice));
        World.Frames(30);
        Assert.Equal("Scene_Login", Scene);
        Assert.DoesNotContain("not interactable", Play("show " + Login + "loginButton"));
        Assert.Null(VirtualCCHelper.PHPAccessToken);
    }

    /// <summary>The server decides the expiry: its message opens the overdue dialog, and the
    /// login goes no further.</summary>
    [Fact]
    public void ExpiredAccountGetsTheOverdueDialog()
    {
        StartLogin();
        Site.Fault(r => r.Path == "/api/account/login", 200, "{\"code\":1,\"message\":\"账号已经过期\"}");

        Play(LogIn("13800000000", "secret"));

        Assert.True(World.Until(() => UnityEngine.Object.FindObjectOfType<Info_OverDueRemind>() != null));
        World.Frames(30);
        Assert.Equal("Scene_Login", Scene);
        Assert.Null(VirtualCCHelper.PHPAccessToken);
    }

    [Fact]
    public void GuestLoginUsesTheFixedAccountAndOpensHomeAsGuest()
    {
        StartLogin();
        Site.Account("13512345678", 2, "guest", new { password = "123456", ucenter_id = (string)null });
        Site.Paid();

        Play("type " + Login + "_userField 13800000000", "click " + Login + "TouristLoginButton");

        Assert.True(World.Until(() => Scene == "Scene_Home"));
        Assert.Equal("guest", VirtualCCHelper.PHPAccessToken);
        Assert.True(Scene_Login.isTourist);
        Assert.Equal(0, VirtualCCHelper.CurrentAgencyId);
        // The guest account is kept as the logged-in user, not the text left in the field.
        Assert.Equal(("13512345678", "13512345678"), (VirtualCCHelper.UserName, PlayerPrefs.GetString("username")));
    }

    /// <summary>After a refused guest login the guest button works again, and a normal login that
    /// follows is not a guest's.</summary>
    [Fact]
    public void RefusedGuestLoginLeavesNoGuestBehind()
    {
        StartLogin();
        Site.Account("13800000000");
        Site.Paid();
        bool down = true;
        Site.Fault(r => down, 500);

        Play("click " + Login + "TouristLoginButton");

        Assert.True(World.Until(() => Notice() == "扫个窗php后台 验证账号系统失败"));
        Assert.DoesNotContain("not interactable", Play("show " + Login + "TouristLoginButton"));
        down = false;
        Play(LogIn("13800000000", "secret"));
        Assert.True(World.Until(() => Scene == "Scene_Home"));
        Assert.False(Scene_Login.isTourist);
    }

    /// <summary>The login screen opens with the register panel closed and no notice shown; its button opens the panel.</summary>
    [Fact]
    public void TheLoginScreenOpensWithTheRegisterPanelClosedAndNoNotice()
    {
        StartLogin();
        string shown = Play("show Scene_Login");
        Assert.DoesNotContain(Login + "registerPanel", shown);
        Assert.DoesNotContain(Login + "delInfo", shown);
        Assert.DoesNotContain(Login + "enviromentInfo", shown);
        Assert.Contains(Register + "phone_num/numInput", Play("click " + Login + "openRegisterBtn", "show Scene_Login"));
    }

    /// <summary>Registering with the code the SMS brought keeps the account (a login then finds it,
    /// and is refused as unpaid), and closes the panel.</summary>
    [Fact]
    public void RegisterWithTheSmsCodeKeepsTheAccountAndClosesThePanel()
    {
        StartLogin();
        Play("click " + Login + "openRegisterBtn", "type " + Register + "phone_num/numInput 13900000000",
            "click " + Register + "Verification_code/GetNumBtn");
        Assert.True(World.Until(() => Notice() == "验证码 发送成功"));
        string code = File.ReadAllText(Site.File("platform", "codes", "13900000000"));

        Play("type " + Register + "password/numInput pw1", "type " + Register + "Verification_code/numInput " + code, "click " + Login + "registerBtn");

        Assert.True(World.Until(() => Notice() == "注册成功"));
        Assert.DoesNotContain(Login + "registerPanel", Play("show Scene_Login"));
        Play(LogIn("13900000000", "pw1"));
        Assert.True(World.Until(() => Notice() == "当前账号已停用，请及时续费"));
    }

    /// <summary>With no code sent to the phone the platform refuses the registration.</summary>
    [Fact]
    public void RefusedRegistrationKeepsThePanelOpen()
    {
        StartLogin();

        Play("click " + Login + "openRegisterBtn", "type " + Register + "phone_num/numInput 13900000000",
            "type " + Register + "password/numInput pw1", "type " + Register + "Verification_code/numInput 4321", "click " + Login + "registerBtn");

        Assert.True(World.Until(() => Notice() == "验证码错误"));
        string shown = Play("show Scene_Login");
        Assert.Contains(Login + "registerPanel", shown);
        Assert.DoesNotContain(Login + "registerBtn Button=not interactable", shown);
    }

    [Fact]
    public void SmsCodeIsAskedForTheTypedPhoneOnly()
    {
        StartLogin();

        Play("click " + Login + "openRegisterBtn", "click " + Register + "Verification_code/GetNumBtn");
        Assert.Equal("手机号不能为空", Notice());

        Play("type " + Register + "phone_num/numInput 13900000000", "click " + Register + "Verification_code/GetNumBtn");

        Assert.True(World.Until(() => Notice() == "验证码 发送成功"));
        Assert.Matches("^[0-9]{4}$", File.ReadAllText(Site.File("platform", "codes", "13900000000")));
        Assert.DoesNotContain("not interactable", Play("show " + Login + "sendCodeBtn"));
    }

    /// <summary>Three quick clicks on the test button switch to the test servers: forgot password
    /// opens the test page and the login goes to the test PHP server.</summary>
    [Fact]
    public void TripleClickSwitchesToTheTestServers()
    {
        StartLogin();

        Assert.Contains("Text=\"切换到测试环境\"", Play("click " + Login + "testBtn", "click " + Login + "testBtn", "click " + Login + "testBtn",
            "wait 20", "show " + Login + "enviromentInfo"));
        Assert.True(VirtualCCHelper.isTest);

        Assert.Contains("Application.OpenURL: https://ut.vendor.example/password/phone", Play("click " + Login + "findpasswordBtn"));
        Play(LogIn("13800000000", "secret"));
        Assert.True(World.Until(() => Site.Asked("POST", "http://op-api-test.example/api/account/login").Length == 1));
    }

    [Fact]
    public void ForgotPasswordOpensTheProductionPage()
    {
        StartLogin();
        Assert.Contains("Application.OpenURL: https://u.vendor.example/password/phone", Play("click " + Login + "findpasswordBtn"));
    }

    /// <summary>Two quick clicks on the logo keep the cache, three clear it and show the notice for a second.</summary>
    [Fact]
    public void TripleClickOnTheLogoClearsTheLocalCache()
    {
        StartLogin();
        Play("wait 1");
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

        Play("click Scene_Login/logoBtn", "click Scene_Login/logoBtn", "wait 20");
        Assert.All(files, f => Assert.True(File.Exists(f)));

        Assert.Contains("Scene_Login/delInfo", Play("click Scene_Login/logoBtn", "click Scene_Login/logoBtn", "click Scene_Login/logoBtn", "wait 20", "show Scene_Login/delInfo"));
        Assert.All(files, f => Assert.False(File.Exists(f)));
        Assert.DoesNotContain("Scene_Login/delInfo", Play("wait 40", "show Scene_Login"));
    }

    [Fact]
    public void SavedLoginFillsTheFieldsAndKeyCForgetsIt()
    {
        StartLogin(() =>
        {
            PlayerPrefs.SetString("username", "13800000000");
            PlayerPrefs.SetString("password", "secret");
        });
        string[] fields = { "show " + Login + "_userField", "show " + Login + "_passwordField" };

        Assert.Equal(new[] { Login + "_userField InputField=\"13800000000\"", Login + "_passwordField InputField=\"secret\"" }, Lines(Play(fields)));

        Assert.Equal(new[] { Login + "_userField InputField=\"\"", Login + "_passwordField InputField=\"\"" }, Lines(Play(new[] { "key C", "wait 2" }.Concat(fields).ToArray())));

        // A C typed into a focused field is text: the scene is not reset and the field keeps it.
        Scene_Login._userField.ActivateInputField();
        Assert.Equal(Login + "_userField InputField=\"13800000000\"", Lines(Play("type " + Login + "_userField 13800000000", "key C", "wait 2", fields[0])).Single());
    }

    /// <summary>A login keeps the password it was given only while "remember password" is on;
    /// switched off, no password is kept, not even one an earlier login left.</summary>
    [Theory]
    [InlineData(true, "secret")]
    [InlineData(false, "")]
    public void LoginKeepsThePasswordOnlyWhenAskedToRememberIt(bool remember, string kept)
    {
        StartLogin(() => PlayerPrefs.SetString("password", "earlier"));
        Site.Account("13800000000");
        Site.Paid();

        Play((remember ? new string[0] : new[] { "click " + Login + "rememberPasswordToggle" }).Concat(LogIn("13800000000", "secret")).ToArray());

        Assert.True(World.Until(() => Scene == "Scene_Home"));
        Assert.Equal(kept, PlayerPrefs.GetString("password"));
        Assert.Equal(remember ? 1 : 0, PlayerPrefs.GetInt("rememberPassword"));
    }

    static string[] Lines(string shown) => shown.Split('\n', StringSplitOptions.RemoveEmptyEntries).Where(l => l.StartsWith(Login)).ToArray();

    // ---- login by role, behind the account check: the account is set paid here ----

    /// <summary>A paid login (Site.Paid) of an account with the roles the user put in its file: a dealer
    /// lands in Home with its factories, a factory in FactoryMain on its server; an account that is both
    /// chooses on the role panel, and each choice lands where that role's login does.</summary>
    [Theory]
    [InlineData(false, true, null)]
    [InlineData(true, false, null)]
    [InlineData(true, true, "Btn_Agency")]
    [InlineData(true, true, "Btn_Factory")]
    public void LoginByRoleOpensHomeForADealerAndFactoryMainForAFactory(bool factory, bool dealer, string choice)
    {
        StartLogin();
        VirtualCCHelper.FactoryInfoList = null;
        VirtualCCHelper.ServerURL = VirtualCCHelper.ServerPath = null;
        VirtualCCHelper.IsFactoryUser = false;
        Site.Account("13800000000", more: JObject.Parse("{\"factory_register_id\":\"5\",\"factory_register\":"
            + (factory ? "{\"company\":\"Own\",\"wincc_url\":\"own.example\",\"wincc_path\":\"q\",\"domain_id\":\"d2\"}" : "null")
            + ",\"account_agency_registers\":[" + (dealer ? "{\"agency_id\":\"7\",\"register_id\":3,\"register\":{\"company\":\"Factory\","
            + "\"wincc_url\":\"cc.example\",\"wincc_path\":\"p\",\"domain_id\":\"d1\"}}" : "") + "]}"));
        Site.Paid();

        Play(LogIn("13800000000", "secret"));

        if (choice != null)
        {
            Assert.True(World.Until(() => Scene_Login.transform.Find("Canvas/Panel_SelectRole").gameObject.activeSelf));
            World.Frames(30);
            Assert.Equal("Scene_Login", Scene);
            Play("click " + Login + "Canvas/Panel_SelectRole/" + choice);
        }
        if (!factory || choice == "Btn_Agency")
        {
            Assert.True(World.Until(() => Scene == "Scene_Home"));
            var home = VirtualCCHelper.FactoryInfoList.Single().RegisterAgencyData;
            Assert.Equal(("d1", "7", "cc.example", "p"), (home.domain_id, home.agencyId, home.wincc_url, home.wincc_path));
            Assert.False(VirtualCCHelper.IsFactoryUser);
        }
        else
        {
            Assert.True(World.Until(() => Scene == "Scene_FactoryMain"));
            Assert.Equal(("own.example", "q"), (VirtualCCHelper.ServerURL, VirtualCCHelper.ServerPath));
            Assert.True(VirtualCCHelper.IsFactoryUser);
        }
        Assert.Equal("token", VirtualCCHelper.PHPAccessToken);
        Assert.Equal("13800000000", PlayerPrefs.GetString("username"));
    }
}
