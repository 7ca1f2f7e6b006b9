using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Comm;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static Stage;

/// <summary>The login scene's jobs (jobs.md §2.A), from its buttons to the next scene.</summary>
public class LoginJobsTests
{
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

    /// <summary>The platform answers every account unpaid (§4), so a login is refused as stopped;
    /// a wrong password is refused too; the user stays on the login scene with the reason shown.</summary>
    [Theory]
    [InlineData("secret", "当前账号已停用，请及时续费")]
    [InlineData("wrong", "账号或密码错误")]
    public void RefusedLoginStaysOnTheLoginScene(string password, string notice)
    {
        var login = StartLogin();
        Site.Account("13800000000");

        LogIn(login, "13800000000", password);

        Assert.True(World.Until(() => Notice() == notice));
        World.Frames(30);
        Assert.Equal("Scene_Login", Scene);
        Assert.True(login.loginButton.interactable);
        Assert.Null(VirtualCCHelper.PHPAccessToken);
    }

    /// <summary>The server decides the expiry (§4): its message opens the overdue dialog, and the
    /// login goes no further.</summary>
    [Fact]
    public void ExpiredAccountGetsTheOverdueDialog()
    {
        var login = StartLogin();
        Site.Fault(r => r.Path == "/api/account/login", 200, "{\"code\":1,\"message\":\"账号已经过期\"}");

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
        Site.Account("13512345678", 2, "guest", new { password = "123456", ucenter_id = (string)null });
        Site.Paid();

        Click(login.TouristLoginButton);

        Assert.True(World.Until(() => Scene == "Scene_Home"));
        Assert.Equal("guest", VirtualCCHelper.PHPAccessToken);
        Assert.True(Scene_Login.isTourist);
        Assert.Equal(0, VirtualCCHelper.CurrentAgencyId);
    }

    /// <summary>After a refused guest login the guest button works again, and a normal login that
    /// follows is not a guest's.</summary>
    [Fact]
    public void RefusedGuestLoginLeavesNoGuestBehind()
    {
        var login = StartLogin();
        Site.Account("13800000000");
        Site.Paid();
        bool down = true;
        Site.Fault(r => down, 500);

        Click(login.TouristLoginButton);

        Assert.True(World.Until(() => Notice() == "扫个窗php后台 验证账号系统失败"));
        Assert.True(login.TouristLoginButton.interactable);
        down = false;
        LogIn(login, "13800000000", "secret");
        Assert.True(World.Until(() => Scene == "Scene_Home"));
        Assert.False(Scene_Login.isTourist);
    }

    /// <summary>Registering with the code the SMS brought keeps the account (a login then finds it),
    /// and closes the panel.</summary>
    [Fact]
    public void RegisterWithTheSmsCodeKeepsTheAccountAndClosesThePanel()
    {
        var login = StartLogin();
        Site.Put("4321", "platform", "codes", "13900000000");
        login.registerPanel.SetActive(true);
        Child<InputField>(login.registerPanel, "Register/Info/phone_num/numInput").text = "13900000000";
        Child<InputField>(login.registerPanel, "Register/Info/password/numInput").text = "pw1";
        Child<InputField>(login.registerPanel, "Register/Info/Verification_code/numInput").text = "4321";

        Click(login.registerBtn);

        Assert.True(World.Until(() => Notice() == "注册成功"));
        Assert.False(login.registerPanel.activeSelf);
        LogIn(login, "13900000000", "pw1");
        Assert.True(World.Until(() => Notice() == "当前账号已停用，请及时续费"));
    }

    /// <summary>With no code sent to the phone the platform refuses the registration.</summary>
    [Fact]
    public void RefusedRegistrationKeepsThePanelOpen()
    {
        var login = StartLogin();
        login.registerPanel.SetActive(true);
        Child<InputField>(login.registerPanel, "Register/Info/phone_num/numInput").text = "13900000000";
        Child<InputField>(login.registerPanel, "Register/Info/password/numInput").text = "pw1";
        Child<InputField>(login.registerPanel, "Register/Info/Verification_code/numInput").text = "4321";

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

        Click(getCode);
        Assert.Equal("手机号不能为空", Notice());

        Child<InputField>(login.registerPanel, "Register/Info/phone_num/numInput").text = "13900000000";
        Click(getCode);

        Assert.True(World.Until(() => Notice() == "验证码 发送成功"));
        Assert.Matches("^[0-9]{4}$", File.ReadAllText(Site.File("platform", "codes", "13900000000")));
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
        Assert.True(World.Until(() => Site.Asked("POST", "http://op-api-test.example/api/account/login").Length == 1));
    }

    [Fact]
    public void ForgotPasswordOpensTheProductionPage()
    {
        var login = StartLogin();
        Assert.Contains("Application.OpenURL: https://u.vendor.example/password/phone", Output(() => Click(login.findpasswordBtn)));
    }

    /// <summary>The user's clicks, as the player reads them: two quick clicks on the logo keep the
    /// cache, three clear it and show the notice for a second.</summary>
    [Fact]
    public void TripleClickOnTheLogoClearsTheLocalCache()
    {
        StartLogin();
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
        static string Play(params string[] lines) => Output(() => Actions.Play(new StringReader(string.Join("\n", lines))));

        Play("click Scene_Login/logoBtn", "click Scene_Login/logoBtn", "wait 20");
        Assert.All(files, f => Assert.True(File.Exists(f)));

        Assert.Contains("Scene_Login/delInfo", Play("click Scene_Login/logoBtn", "click Scene_Login/logoBtn", "click Scene_Login/logoBtn", "wait 20", "show Scene_Login/delInfo"));
        Assert.All(files, f => Assert.False(File.Exists(f)));
        Assert.DoesNotContain("Scene_Login/delInfo", Play("wait 40", "show Scene_Login"));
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

    // ---- login by role (jobs.md 3), behind the account check: the account is set paid here ----

    const string Dealer = "{\"agency_id\":\"7\",\"register_id\":3,\"register\":{\"company\":\"Factory\",\"wincc_url\":\"cc.example\",\"wincc_path\":\"p\",\"domain_id\":\"d1\"}}";
    const string OwnFactory = "{\"company\":\"Own\",\"wincc_url\":\"own.example\",\"wincc_path\":\"q\",\"domain_id\":\"d2\"}";

    /// <summary>Logs in from the login button an account with its own factory (or none) and the
    /// dealer registrations given, as the user put them in its file, answered as paid (Site.Paid).</summary>
    static Scene_Login LogInAs(string factory, params string[] dealers)
    {
        var login = StartLogin();
        VirtualCCHelper.FactoryInfoList = null;
        VirtualCCHelper.ServerURL = VirtualCCHelper.ServerPath = null;
        VirtualCCHelper.IsFactoryUser = false;
        Site.Account("13800000000", more: JObject.Parse("{\"factory_register_id\":\"5\",\"factory_register\":" + (factory ?? "null")
            + ",\"account_agency_registers\":[" + string.Join(",", dealers) + "]}"));
        Site.Paid();
        LogIn(login, "13800000000", "secret");
        return login;
    }

    static void LandsAsDealer()
    {
        Assert.True(World.Until(() => Scene == "Scene_Home"));
        var factory = VirtualCCHelper.FactoryInfoList.Single().RegisterAgencyData;
        Assert.Equal(("d1", "7", "cc.example", "p"), (factory.domain_id, factory.agencyId, factory.wincc_url, factory.wincc_path));
        Assert.False(VirtualCCHelper.IsFactoryUser);
    }

    static void LandsAsFactory()
    {
        Assert.True(World.Until(() => Scene == "Scene_FactoryMain"));
        Assert.Equal("own.example", VirtualCCHelper.ServerURL);
        Assert.Equal("q", VirtualCCHelper.ServerPath);
        Assert.True(VirtualCCHelper.IsFactoryUser);
    }

    [Fact]
    public void DealerLoginOpensHomeWithItsFactories()
    {
        LogInAs(null, Dealer);
        LandsAsDealer();
        Assert.Equal("token", VirtualCCHelper.PHPAccessToken);
        Assert.Equal("13800000000", PlayerPrefs.GetString("username"));
    }

    [Fact]
    public void FactoryLoginOpensFactoryMainOnItsServer()
    {
        LogInAs(OwnFactory);
        LandsAsFactory();
    }

    /// <summary>An account that is both asks for the role on the role panel; each choice lands where that role's login does.</summary>
    [Theory]
    [InlineData(LoginRoleEnum.Agency)]
    [InlineData(LoginRoleEnum.Factory)]
    public void DealerAndFactoryAccountChoosesItsRole(LoginRoleEnum role)
    {
        var panel = LogInAs(OwnFactory, Dealer).transform.Find("Canvas/Panel_SelectRole");
        Assert.True(World.Until(() => panel.gameObject.activeSelf));
        World.Frames(30);
        Assert.Equal("Scene_Login", Scene);

        Click(panel.Find("Btn_" + role).GetComponent<Button>());

        if (role == LoginRoleEnum.Agency) LandsAsDealer();
        else LandsAsFactory();
    }
}
