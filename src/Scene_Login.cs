/*
 * Runs the login screen. Start wires every control through UniRx subscriptions that copy typed
 * text into private fields, and requests go out through VirtualCCHelper with their responses
 * handled in callbacks. A successful LoginToCC response is stored in phpServer_Account, saved to
 * PlayerPrefs by SaveLoginInfo, and its token is copied into VirtualCCHelper's static state.
 * LoginRole then reads that same stored account to choose Scene_Home or Scene_FactoryMain, so it
 * must run only after a login response has been stored. Errors raised inside the response
 * callbacks are shown by LoginFailInfo, and the button that started the request is made
 * interactable again. Hidden gestures clear cached data, switch the test environment or wipe saved
 * prefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using BestHTTP;
using System.IO;
using Newtonsoft.Json;
using Assets.Scripts.Models;
using Assets.Scripts.Comm;
using UniRx;
using System.Text;
using System.Linq;

public class Scene_Login : MonoBehaviour
{
    #region UI
    /// <summary>
    /// The text in these two fields is mirrored into username and password by the Start
    /// subscriptions, and the requests read those copies rather than the fields.
    /// </summary>
    public InputField _userField;
    public InputField _passwordField;
    public Toggle rememberPasswordToggle;
    public Button loginButton;
    public Button logoBtn;
    public GameObject delInfo;//清除本地数据提示面板
    public GameObject enviromentInfo;//环境切换提示面板
    public Button findpasswordBtn;
    public Button testBtn;

    public Button openRegisterBtn;//打开注册面板
    public Button registerBtn;//注册	
    public Button sendCodeBtn;//发送验证码
    public GameObject registerPanel;

    public Button TouristLoginButton;
    #endregion

    #region Property
    /// <summary>
    /// Kept in step with _userField and _passwordField; Request_LoginToPHP and SaveLoginInfo both
    /// read these values.
    /// </summary>
    private string username = string.Empty;
    private string password = string.Empty;
    /// <summary>
    /// Starts true and follows rememberPasswordToggle; SaveLoginInfo uses it to decide whether the
    /// password is written to PlayerPrefs.
    /// </summary>
    private bool rememberUserInfo = true;

    /// <summary>
    /// Set by each login response; LoginRole reads its agency and factory registrations, so it is
    /// null until a login response has been parsed.
    /// </summary>
    private PhpServer_Account phpServer_Account;
    /// <summary>
    /// Loaded once in Awake and instantiated by LoginFailInfo and CheckValidityDate as the message
    /// popup.
    /// </summary>
    private UnityEngine.Object identifyPrefab;
    private UnityEngine.Object spaceInfoItemPrefab;


    /// <summary>
    /// Mirrored from the register panel's inputs; these stay null until the user types, which is
    /// why the send-code handler checks the phone for null or empty.
    /// </summary>
    private string registerPhone;
    private string registerPassword;
    private string registerCode;

    /// <summary>
    /// Static, so the value outlives this scene object; the guest button sets it true and the
    /// normal login button sets it false.
    /// </summary>
    public static bool isTourist = false;

    //加载界面
    private AsyncLoadingSingleton asyncLoadingSingleton;
    #endregion

    #region Unity
    /// <summary>
    /// Awake runs before Start, so the popup prefab is already loaded before any button
    /// subscription can call LoginFailInfo.
    /// </summary>
    void Awake()
    {
        identifyPrefab = Resources.Load("Prefab/UI/NoticeInfoConfirm", typeof(GameObject));
        spaceInfoItemPrefab = Resources.Load("Prefab/Scene_Login/SpaceInfoItem", typeof(GameObject));
        asyncLoadingSingleton = AsyncLoadingSingleton.GetInstance();
    }

    // Use this for initialization
    void Start()
    {
        // Each keystroke replaces username; no trimming or validation happens here.
        _userField.OnValueChangedAsObservable().Subscribe(
            inputText =>
            {
                this.username = inputText;
            }
            );

        _passwordField.OnValueChangedAsObservable().Subscribe(
            inputText =>
            {
                this.password = inputText;
            }
          );

        //找回密码
        findpasswordBtn.OnClickAsObservable().Subscribe(_ =>
        {
            string url = "https://u.vendor.example/password/phone";
            // The triple click on testBtn flips VirtualCCHelper.isTest, so this chooses the host
            // each time the button is pressed rather than once at startup.
            if (VirtualCCHelper.isTest) url = "https://ut.vendor.example/password/phone";
            Application.OpenURL(url);
        });

        //点击logo 3连击 清除本地数据
        var logoClickStream = logoBtn.OnClickAsObservable();
        // Throttle emits only after 500 ms pass with no further click, and that emission closes
        // the current buffer. Clicks at 0, 300 and 600 ms therefore close as one list of three at
        // 1100 ms and pass the filter; clicks at 0 and 700 ms close as two single-click lists and
        // are ignored.
        logoClickStream.Buffer(logoClickStream.Throttle(TimeSpan.FromMilliseconds(500)))
        //3连击
        .Where(xs => xs.Count >= 3)
        .Subscribe(xs =>
        {
            Debug.Log("Three Click Detected ! Count:" + xs.Count);
            // Clears the cached folders, then ShowInfo shows delInfo for one second.
            DelCache();
            Debug.Log("清除本地数据  成功");
            StartCoroutine(ShowInfo());
        });

        //3连击 切换环境
        var testClickStream = testBtn.OnClickAsObservable();
        // The same gesture as the logo. Each accepted triple click toggles the flag, so a second
        // triple click returns to the previous environment.
        testClickStream.Buffer(testClickStream.Throttle(TimeSpan.FromMilliseconds(500)))
        //3连击
        .Where(xs => xs.Count >= 3)
        .Subscribe(xs =>
        {
            VirtualCCHelper.isTest = !VirtualCCHelper.isTest;
            Debug.Log("切换环境   测试环境=" + VirtualCCHelper.isTest);
            StartCoroutine(ShowEnviromentInfo());
        });

        // 当使用OnClickAsObservable方法时,当用户点击 Button 时发出通知
        loginButton.OnClickAsObservable().Subscribe(_ =>
        {
            isTourist = false;
            // Disabled while the request is pending; the response callback re-enables it first,
            // and the outer catch re-enables it if building or sending the request throws.
            loginButton.interactable = false;
            LoginToCC();
        });

        // 当使用OnClickAsObservable方法时,当用户点击 Button 时发出通知
        TouristLoginButton.OnClickAsObservable().Subscribe(_ =>
        {
            isTourist = true;
            // The guest button follows the same pattern of disable, request and re-enable.
            TouristLoginButton.interactable = false;
            TouristLogin();
        });

        // 打开注册面板
        openRegisterBtn.OnClickAsObservable().Subscribe(_ =>
        {
            registerPanel.SetActive(true);
        });

        //关闭注册面板
        registerPanel.transform.Find("Register/Return").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
         {
             registerPanel.SetActive(false);
         });

        // 当使用OnClickAsObservable方法时,当用户点击 Button 时发出通知
        registerBtn.OnClickAsObservable().Subscribe(_ =>
        {
            RegisterSgc();
        });

        //当使用OnValueChangedAsObservable方法时,当 Toggle 更改时发出通知
        rememberPasswordToggle.OnValueChangedAsObservable().Subscribe(on =>
        {
            this.rememberUserInfo = on;
        });


        //输入框改变时
        registerPanel.transform.Find("Register/Info/phone_num/numInput").GetComponent<InputField>()
              .OnValueChangedAsObservable().Subscribe(valueData =>
              {
                  registerPhone = valueData;
              });

        //验证码
        registerPanel.transform.Find("Register/Info/Verification_code/numInput").GetComponent<InputField>()
              .OnValueChangedAsObservable().Subscribe(valueData =>
              {
                  registerCode = valueData;
              });


        //用户 密码 
        registerPanel.transform.Find("Register/Info/password/numInput").GetComponent<InputField>()
              .OnValueChangedAsObservable().Subscribe(valueData =>
              {
                  registerPassword = valueData;
              });


        //发送验证码
        registerPanel.transform.Find("Register/Info/Verification_code/GetNumBtn").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            // Only an empty phone is rejected here; any other format is sent on and left for the
            // server to judge.
            if (string.IsNullOrEmpty(registerPhone))
            {
                LoginFailInfo("手机号不能为空");
                return;
            }

            RegisterSendCodeSgc();
        });

        // The role panel LoginToCC opens for an account that is both dealer and factory: each choice logs in as that role.
        transform.Find("Canvas/Panel_SelectRole/Btn_Agency").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            LoginRole(LoginRoleEnum.Agency);
        });
        // Btn_Factory goes the factory route through LoginRole.
        transform.Find("Canvas/Panel_SelectRole/Btn_Factory").GetComponent<Button>().OnClickAsObservable().Subscribe(_ =>
        {
            LoginRole(LoginRoleEnum.Factory);
        });


        //判断是否需要记录本地数据
        InitLoginIdentify();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the find-password button stays active but is shrunk to 0.001 scale, so it
            // cannot be seen or pressed in practice.
            findpasswordBtn.gameObject.GetComponent<RectTransform>().localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
    }

    #endregion

    #region Method
    /// <summary>
    /// Deletes the cached maps, orders, config, QR images, thumbnails and color-card folders. The
    /// logo triple click calls it, and so do TouristLogin and Login after a successful login.
    /// </summary>
    private static void DelCache()
    {
        //清除本地数据
        VirtualCCHelper.DelectDir(VirtualCCHelper.MapsFolderPath);//清除本地目录历史数据
        VirtualCCHelper.DelectDir(VirtualCCHelper.OrderFolderPath);
        VirtualCCHelper.DelectDir(VirtualCCHelper.ConfigFolderPath);//清理配置数据
        VirtualCCHelper.DelectDir(VirtualCCHelper.LocalDBFolderPath + "QRImageCache/");
        VirtualCCHelper.DelectDir(VirtualCCHelper.LocalDBFolderPath + "MainSceneUseSuoLuoTuPath/");//缩略图
        #region 删除本地色卡数据文件夹
        // Each color-card folder is checked for existence first, and Directory.Delete with true
        // then removes it together with its contents.
        if (Directory.Exists(VirtualCCHelper.XingCaiColorCardFolderPath))
        {
            Directory.Delete(VirtualCCHelper.LocalDBFolderPath + "XingCaiColorCard", true);
        }
        if (Directory.Exists(VirtualCCHelper.SuoJuColorCardFolderPath))
        {
            Directory.Delete(VirtualCCHelper.LocalDBFolderPath + "SuoJuColorCard", true);
        }
        if (Directory.Exists(VirtualCCHelper.HeYeColorCardFolderPath))
        {
            Directory.Delete(VirtualCCHelper.LocalDBFolderPath + "HeYeColorCard", true);
        }
        if (Directory.Exists(VirtualCCHelper.GlassColorCardFolderPath))
        {
            Directory.Delete(VirtualCCHelper.LocalDBFolderPath + "GlassColorCard", true);
        }
        if (Directory.Exists(VirtualCCHelper.BackGroundColorCardFolderPath))
        {
            Directory.Delete(VirtualCCHelper.LocalDBFolderPath + "BackGroundColorCard", true);
        }
        #endregion
    }

    /// <summary>
    /// Logs in through the same PHP endpoint using the fixed guest credentials shown below. After a
    /// successful check it either enters Scene_Home at once with agency id 0, or first resolves the
    /// agency id through Request_GetUser.
    /// </summary>
    private void TouristLogin()
    {
        try
        {
            // The outer try covers only building and sending the request. The lambda runs later
            // when the response arrives, so its exceptions are handled by the inner try.
            VirtualCCHelper.Request_LoginToPHP("13512345678", "123456",
               (originalRequest, response) =>
               {
                   try
                   {
                       TouristLoginButton.interactable = true;
                       // The checks run in order: transport success, a non-null parse, code 0, and
                       // an account that is not stopped. Each failure throws a message that the
                       // catch below passes to LoginFailInfo.
                       if (!response.IsSuccess)
                           throw new Exception("扫个窗php后台 验证账号系统失败");
                       phpServer_Account = JsonConvert.DeserializeObject<PhpServer_Account>(response.DataAsText);
                       if (phpServer_Account == null)
                           throw new Exception("扫个窗php后台 返回为null");
                       if (phpServer_Account.code != 0)
                           throw new Exception(phpServer_Account.message);

                       if (phpServer_Account.data.is_stoped == 1) throw new System.Exception("当前账号已停用，请及时续费");

                       // The guest account is the one logged in: the fields take it, so it is what is kept.
                       _userField.text = "13512345678";
                       _passwordField.text = "123456";
                       SaveLoginInfo();

                       // Stored statically so that later requests outside this scene can use the
                       // token and center id.
                       VirtualCCHelper.PHPAccessToken = phpServer_Account.data.api_token;
                       VirtualCCHelper.ucenter_id = phpServer_Account.data.ucenter_id;

                       Debug.Log("PHPAccessToken received:" + !string.IsNullOrEmpty(VirtualCCHelper.PHPAccessToken));


                       DelCache();

                       // An empty ucenter_id skips the second request entirely and enters home
                       // with agency id 0.
                       if (string.IsNullOrEmpty(phpServer_Account.data.ucenter_id))//游客无法连接服务器
                       {
                           Debug.Log("当前账号未绑定CC设计版，直接进入");
                           VirtualCCHelper.CurrentAgencyId = 0;
                           AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
                       }
                       else
                       {
                           Debug.Log("phpServer_Account.data.ucenter_id:" + phpServer_Account.data.ucenter_id);
                           // Passes VirtualCCHelper.UserName, which SaveLoginInfo set a few lines
                           // above.
                           VirtualCCHelper.Request_GetUser(phpServer_Account.data.ucenter_id, VirtualCCHelper.UserName,
                               (ccreq, ccres) =>
                               {
                                   try
                                   {
                                       if (ccres == null) throw new Exception("CC接口错误，uCenterid换取agencyID错误 返回未空");

                                       if (!ccres.IsSuccess)
                                           throw new Exception("CC接口错误，uCenterid换取agencyID错误");

                                       CC_GetUserData pcInitData = JsonConvert.DeserializeObject<CC_GetUserData>(ccres.DataAsText);
                                       if (pcInitData == null)
                                           throw new Exception("CC接口错误，返回为空");

                                       if (!pcInitData.success)
                                           throw new Exception("CC接口错误,success is false, info=" + pcInitData.error);

                                       // Int32.Parse throws on a non-numeric Id; the catch shows
                                       // that message and no scene is loaded.
                                       VirtualCCHelper.CurrentAgencyId = Int32.Parse(pcInitData.result.Id);
                                       Debug.Log("VirtualCCHelper.CurrentAgencyId:" + VirtualCCHelper.CurrentAgencyId);
                                       AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
                                   }
                                   catch (Exception e)
                                   {
                                       LoginFailInfo(e.Message);
                                   }
                               }).Send();
                       }
                   }
                   catch (Exception e)
                   {
                       LoginFailInfo(e.Message);
                       TouristLoginButton.interactable = true;
                   }
               }).Send();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            TouristLoginButton.interactable = true;
        }
    }

    /// <summary>
    /// Uses the same checks and the same two-step agency lookup as TouristLogin, but with the typed
    /// username and password and loginButton. It does not make the factory or agency role choice
    /// that LoginToCC makes.
    /// </summary>
    private void Login()
    {
        try
        {
            VirtualCCHelper.Request_LoginToPHP(username, password,
               (originalRequest, response) =>
               {
                   try
                   {
                       loginButton.interactable = true;
                       if (!response.IsSuccess)
                           throw new Exception("扫个窗php后台 验证账号系统失败");
                       // Parses DataAsText, while LoginToCC decodes the raw bytes as UTF-8 before
                       // parsing.
                       phpServer_Account = JsonConvert.DeserializeObject<PhpServer_Account>(response.DataAsText);
                       if (phpServer_Account == null)
                           throw new Exception("扫个窗php后台 返回为null");
                       if (phpServer_Account.code != 0)
                           throw new Exception(phpServer_Account.message);

                       if (phpServer_Account.data.is_stoped == 1) throw new System.Exception("当前账号已停用，请及时续费");

                       SaveLoginInfo();

                       VirtualCCHelper.PHPAccessToken = phpServer_Account.data.api_token;
                       VirtualCCHelper.ucenter_id = phpServer_Account.data.ucenter_id;

                       Debug.Log("PHPAccessToken received:" + !string.IsNullOrEmpty(VirtualCCHelper.PHPAccessToken));


                       DelCache();

                       if (string.IsNullOrEmpty(phpServer_Account.data.ucenter_id))//游客无法连接服务器
                       {
                           Debug.Log("当前账号未绑定CC设计版，直接进入");
                           VirtualCCHelper.CurrentAgencyId = 0;
                           AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
                       }
                       else
                       {
                           Debug.Log("phpServer_Account.data.ucenter_id:" + phpServer_Account.data.ucenter_id);
                           VirtualCCHelper.Request_GetUser(phpServer_Account.data.ucenter_id, VirtualCCHelper.UserName,
                               (ccreq, ccres) =>
                               {
                                   try
                                   {
                                       if (ccres == null) throw new Exception("CC接口错误，uCenterid换取agencyID错误 返回未空");

                                       if (!ccres.IsSuccess)
                                           throw new Exception("CC接口错误，uCenterid换取agencyID错误");

                                       CC_GetUserData pcInitData = JsonConvert.DeserializeObject<CC_GetUserData>(ccres.DataAsText);
                                       if (pcInitData == null)
                                           throw new Exception("CC接口错误，返回为空");

                                       if (!pcInitData.success)
                                           throw new Exception("CC接口错误,success is false, info=" + pcInitData.error);

                                       VirtualCCHelper.CurrentAgencyId = Int32.Parse(pcInitData.result.Id);
                                       Debug.Log("VirtualCCHelper.CurrentAgencyId:" + VirtualCCHelper.CurrentAgencyId);
                                       AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
                                   }
                                   catch (Exception e)
                                   {
                                       LoginFailInfo(e.Message);
                                   }
                               }).Send();
                       }
                   }
                   catch (Exception e)
                   {
                       LoginFailInfo(e.Message);
                       loginButton.interactable = true;
                   }
               }).Send();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            loginButton.interactable = true;
        }
    }

    /// <summary>
    /// Needs phpServer_Account from a successful LoginToCC response. The agency route builds
    /// VirtualCCHelper.FactoryInfoList and opens Scene_Home; the factory route copies the factory
    /// registration into the helper and opens Scene_FactoryMain. A missing registration throws
    /// NullReferenceException here, and it is shown through LoginFailInfo.
    /// </summary>
    private void LoginRole(LoginRoleEnum value)
    {
        try
        {
            if (value == LoginRoleEnum.Agency)
            {
                VirtualCCHelper.IsFactoryUser = false;
                VirtualCCHelper.HomeSceneType = 0;
                VirtualCCHelper.FactoryInfoList = new List<FactoryInfo>();
                // Only entries with a non-empty agency_id become FactoryInfo. For example, three
                // registrations where one has an empty agency_id yield a list of two.
                phpServer_Account.data.account_agency_registers.ForEach(item =>
                {
                    if (!string.IsNullOrEmpty(item.agency_id))
                        VirtualCCHelper.FactoryInfoList.Add(new FactoryInfo
                        {
                            RegisterAgencyData = new RegisterAgencyData
                            {
                                id = item.register_id.ToString(),
                                domain_id = item.register.domain_id,
                                company = item.register.company,
                                wincc_url = item.register.wincc_url,
                                wincc_path = item.register.wincc_path,
                                agencyId = item.agency_id
                            }
                        });
                });

                AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
            }
            else
            {
                VirtualCCHelper.IsFactoryUser = true;

                // Factory users carry no agency id; their server address, path, domain and
                // register id come from factory_register instead.
                VirtualCCHelper.CurrentAgencyId = 0;
                VirtualCCHelper.ServerURL = phpServer_Account.data.factory_register.wincc_url;
                VirtualCCHelper.ServerPath = phpServer_Account.data.factory_register.wincc_path;
                VirtualCCHelper.DomainID = phpServer_Account.data.factory_register.domain_id;
                VirtualCCHelper.RegisterID = phpServer_Account.data.factory_register_id;

                AsyncSceneSingleton.GetInstance().LoaderScene("Scene_FactoryMain");
            }
        }
        catch (Exception e)
        {
            Debug.Log("Exception:" + e.ToString());

            LoginFailInfo(e.Message.ToString());
            loginButton.interactable = true;
        }
    }

    /// <summary>
    /// The login used by the login button. It runs the same response checks as Login, then routes
    /// by role: the selection panel, LoginRole(Factory) or LoginRole(Agency).
    /// </summary>
    private void LoginToCC()
    {
        try
        {
            VirtualCCHelper.Request_LoginToPHP(username, password,
               (originalRequest, response) =>
               {
                   try
                   {
                       loginButton.interactable = true;
                       if (!response.IsSuccess)
                           throw new Exception("扫个窗php后台 验证账号系统失败");
                       // The raw response bytes are decoded as UTF-8 explicitly before JSON
                       // parsing.
                       phpServer_Account = JsonConvert.DeserializeObject<PhpServer_Account>(Encoding.UTF8.GetString(response.Data));
                       if (phpServer_Account == null)
                           throw new Exception("扫个窗php后台 返回为null");
                       if (phpServer_Account.code != 0)
                           throw new Exception(phpServer_Account.message);

                       if (phpServer_Account.data.is_stoped == 1) throw new System.Exception("当前账号已停用，请及时续费");

                       SaveLoginInfo();

                       VirtualCCHelper.PHPAccessToken = phpServer_Account.data.api_token;
                       VirtualCCHelper.ucenter_id = phpServer_Account.data.ucenter_id;

                       Debug.Log("PHPAccessToken received:" + !string.IsNullOrEmpty(VirtualCCHelper.PHPAccessToken));

                       //跳转页面 

                       phpServer_Account.data.account_agency_registers = phpServer_Account.data.account_agency_registers.Where(item => !string.IsNullOrEmpty(item.agency_id) && item.register != null).ToList();

                       // Factory plus at least one agency registration opens the role panel;
                       // factory only goes straight to Factory; with no factory registration the
                       // account goes to Agency, even when the agency list is empty.
                       if (phpServer_Account.data.factory_register != null)
                       {
                           if (phpServer_Account.data.account_agency_registers != null && phpServer_Account.data.account_agency_registers.Count > 0)
                           {
                               // The login stops here until the user presses one of the panel's
                               // role buttons, which Start wired to LoginRole.
                               gameObject.transform.Find("Canvas/Panel_SelectRole").gameObject.SetActive(true);
                           }
                           else
                           {
                               LoginRole(LoginRoleEnum.Factory);
                           }
                       }
                       else
                       {
                           LoginRole(LoginRoleEnum.Agency);
                       }
                   }
                   catch (Exception e)
                   {
                       Debug.Log("Exception:" + e.ToString());

                       LoginFailInfo(e.Message);
                       loginButton.interactable = true;
                   }
               }).Send();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            loginButton.interactable = true;
        }
    }
    IEnumerator ShowInfo()
    {
        // The panel is shown for one second of scaled time, so a zero timeScale would keep it
        // visible.
        delInfo.SetActive(true);
        yield return new WaitForSeconds(1f);
        delInfo.SetActive(false);
    }

    IEnumerator ShowEnviromentInfo()
    {
        enviromentInfo.SetActive(true);
        // Read after the toggle, so the text reflects the environment that is now active.
        enviromentInfo.GetComponentInChildren<Text>().text = VirtualCCHelper.isTest ? "切换到测试环境" : "切换到正式环境";
        yield return new WaitForSeconds(1f);
        enviromentInfo.SetActive(false);
    }


    /// <summary>
    /// 初始化登陆页面的输入框
    /// </summary>
    private void InitLoginIdentify()
    {
        //解析本地数据文件
        int rememberPwdIndex = PlayerPrefs.GetInt("rememberPassword", 1);
        // The default of 1 means that on first launch the toggle starts on and the fields are
        // filled with GetString's empty default.
        if (rememberPwdIndex == 1)
        {
            rememberPasswordToggle.isOn = true;
            _userField.text = PlayerPrefs.GetString("username");
            _passwordField.text = PlayerPrefs.GetString("password");
        }
        else
        {
            // With remembering off, the inputs keep whatever text the scene gave them.
            rememberPasswordToggle.isOn = false;
        }
    }
    /// <summary>
    /// 存储登录的信息
    /// </summary>
    private void SaveLoginInfo()
    {
        // The username is always saved. The password is saved only when remembering is on and is
        // otherwise overwritten with an empty string, and the flag is saved for InitLoginIdentify
        // to read next time.
        PlayerPrefs.SetString("username", username);
        PlayerPrefs.SetString("password", rememberUserInfo ? password : string.Empty);
        PlayerPrefs.SetInt("rememberPassword", rememberUserInfo ? 1 : 0);
        // The helper receives both values whatever the toggle says; Request_GetUser reads UserName
        // from here.
        VirtualCCHelper.UserName = username;
        VirtualCCHelper.UserPassword = password;
    }


    /// <summary>
    /// 检查用户的有效期
    /// </summary>
    private void CheckValidityDate(int dayTime)
    {
        // Creates and shows the popup in every case. For example, dayTime 20 goes straight to
        // Scene_Home, dayTime 10 shows "剩余有效期10天" and loads home only after a true confirm, and 0
        // or less shows the expired text with no scene change.
        LevelSelect selectComponent = GetComponent<LevelSelect>();
        GameObject IndentifyConfirm = Instantiate(identifyPrefab) as GameObject;
        IndentifyConfirm.SetActive(true);
        IdentifyConfirmManager manager = IndentifyConfirm.GetComponent<IdentifyConfirmManager>();
        if (manager != null)
        {
            if (dayTime > 15)
            {
                AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
            }
            else if (dayTime > 0)
            {
                manager.UpdateLabel(string.Format("提醒: 当前剩余有效期{0}天,请及时续费", dayTime));
                manager.OnIdentifyConfirm += value =>
                {
                    if (!value) return;
                    VirtualCCHelper.HomeSceneType = 0;
                    AsyncSceneSingleton.GetInstance().LoaderScene("Scene_Home");
                };
            }
            else
            {
                manager.UpdateLabel(string.Format("提醒: 当前账户已过期,请及时续费"));
            }
        }
    }

    /// <summary>
    /// 警告提示
    /// </summary>
    /// <param name="_value"></param>
    private void LoginFailInfo(string _value)
    {
        // Any message containing the expiry phrase gets the dedicated OverDueRemind prefab; every
        // other message, including success notices such as a sent code or a finished registration,
        // uses the generic popup.
        if (_value.Contains("账号已经过期"))//过期提示
        {
            GameObject infoConfirmGo = Instantiate(Resources.Load("Prefab/Comm/OverDueRemind")) as GameObject;
            infoConfirmGo.SetActive(true);
            Info_OverDueRemind manager = infoConfirmGo.GetComponent<Info_OverDueRemind>();
            if (manager != null)
            {
                manager.OnClick += () =>
                {
                    Destroy(manager, 0.4f);
                };
            }
        }
        else
        {
            GameObject IndentifyConfirm = Instantiate(identifyPrefab) as GameObject;
            IndentifyConfirm.SetActive(true);
            IdentifyConfirmManager manager = IndentifyConfirm.GetComponent<IdentifyConfirmManager>();
            if (manager != null)
            {
                manager.OnIdentifyConfirm += value =>
                {
                    Debug.Log("value:" + value);
                    // Any confirm result, true or false, closes the popup 0.4 seconds later.
                    Destroy(IndentifyConfirm, 0.4f);
                };
                manager.UpdateLabel(_value);
            }
        }
    }

    void Update()
    {
        // A C typed into an input field is text, not the reset key.
        if (Input.GetKeyDown(KeyCode.C) && !_userField.isFocused && !_passwordField.isFocused && !registerPanel.GetComponentsInChildren<InputField>().Any(f => f.isFocused))
        {
            // Wipes every PlayerPrefs key, including the saved credentials and the remember flag.
            // Reloading the scene then makes InitLoginIdentify start from its defaults.
            PlayerPrefs.DeleteAll();
            //再次启动加载当前scene，以达到重置目的    
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        // The T key only writes escaped and unescaped forms of the install links to the log; it
        // opens nothing.
        if (Input.GetKeyDown(KeyCode.T))
        {
            //ios安装
            string web = InstallWeb;
            Debug.Log("web:" + WWW.EscapeURL(web));

            string encodeWeb = "itms-services://?action=download-manifest&url=https%3A%2F%2Fwww.pgyer.com%2Fapiv2%2Fapp%2Fplist%3FappKey%3DAPP_KEY_PLACEHOLDER%26_api_key%3DAPI_KEY_PLACEHOLDER";

            Debug.Log("web Decode:" + WWW.UnEscapeURL(encodeWeb));

            Debug.Log("ios Install Decode:" + WWW.EscapeURL("https://www.pgyer.com/apiv2/app/plist?appKey=APP_KEY_PLACEHOLDER_2&_api_key=API_KEY_PLACEHOLDER&buildPassword=BUILD_PASSWORD_PLACEHOLDER"));
        }
    }

    /// <summary>
    /// A fixed install link; in this class only the T key handler reads it, and only to log it.
    /// </summary>
    public static string InstallWeb
    {
        get
        {
            return "https://www.pgyer.com/apiv2/app/install?_api_key=API_KEY_PLACEHOLDER&appKey=APP_KEY_PLACEHOLDER&buildPassword=BUILD_PASSWORD_PLACEHOLDER";
        }
    }

    //请求发送验证码
    private void RegisterSendCodeSgc()
    {
        try
        {
            // Disabled until the response callback re-enables it. A success shows a confirmation
            // through LoginFailInfo, and a non-zero code shows the server's message.
            sendCodeBtn.interactable = false;

            VirtualCCHelper.Request_Register_SendCode(registerPhone,
                (originalRequest, response) =>
                {
                    try
                    {
                        sendCodeBtn.interactable = true;
                        if (!response.IsSuccess)
                            throw new Exception("后台 发送验证码失败");
                        FC_Model_Base loginResult = JsonConvert.DeserializeObject<FC_Model_Base>(Encoding.UTF8.GetString(response.Data));
                        if (loginResult == null)
                            throw new Exception("后台 返回为null");
                        if (loginResult.code != 0)
                            throw new Exception(loginResult.message);

                        LoginFailInfo("验证码 发送成功");
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Exception:" + e.ToString());

                        LoginFailInfo(e.Message);
                        sendCodeBtn.interactable = true;
                    }
                }).Send();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            sendCodeBtn.interactable = true;
        }
    }

    //请求注册
    private void RegisterSgc()
    {
        try
        {
            // Disabled while the request is pending. A success closes the register panel and shows
            // a notice but does not log in, and the registration inputs keep their values.
            registerBtn.interactable = false;

            VirtualCCHelper.Request_Register(registerPhone, registerPassword, registerCode,
               (originalRequest, response) =>
               {
                   try
                   {
                       registerBtn.interactable = true;
                       if (!response.IsSuccess)
                           throw new Exception("注册账号失败");

                       FC_Model_Base loginResult = JsonConvert.DeserializeObject<FC_Model_Base>(Encoding.UTF8.GetString(response.Data));
                       if (loginResult == null)
                           throw new Exception("后台 返回为null");
                       if (loginResult.code != 0)
                           throw new Exception(loginResult.message);

                       //弹提示
                       registerPanel.SetActive(false);
                       LoginFailInfo("注册成功");
                   }
                   catch (Exception e)
                   {
                       Debug.Log("Exception:" + e.ToString());

                       LoginFailInfo(e.Message);
                       registerBtn.interactable = true;
                   }
               }).Send();
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
            registerBtn.interactable = true;
        }
    }

    private void AutoLogin()
    {
    }

    /// <summary>
    /// Builds a POST request with a single form field "key" and a five-second timeout but does not
    /// send it; the caller must call Send, and the callback receives the result.
    /// </summary>
    public static HTTPRequest FC_Request_GetInfo(string key, OnRequestFinishedDelegate OnRequestFinish)
    {
        var url = "http://fctest.vendor.example/api/store-data";

        var request = new HTTPRequest(new Uri(url), HTTPMethods.Post, OnRequestFinish);

        request.SetHeader("Content-Type", "multipart/form-data");
        request.AddField("key", key);
        request.Timeout = TimeSpan.FromSeconds(5);
        return request;
    }

    #endregion
}
