/*
 * Polls analysis data from the server and, on every OnGUI pass, draws the online count at bottom
 * left, the app version at bottom right and a red test-environment banner when
 * VirtualCCHelper.isTest is set. The two Json_ classes mirror the response, and the value of the
 * entry keyed today_login_count becomes currentCount. The isDone flag links the request callback
 * to OnGUI: once a request finishes, OnGUI schedules the next one 5 seconds later, so polling
 * repeats for as long as the component lives.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

public class Json_CC_Analysis
{
    public string success { get; set; }
    public int code { get; set; }
    public string message { get; set; }

    public System.Collections.Generic.List<Json_CC_AnalysisData> data { get; set; }
}

public class Json_CC_AnalysisData
{
    public string key { get; set; }
    public string name { get; set; }
    public string value { get; set; }
    public string note { get; set; }
    public string analysis_time { get; set; }
}

//显示在线人数与版本号
public class PingDelayTime : MonoBehaviour
{
    //服务器IP
    public string IP = "203.0.113.74";

    //当前在线人数
    int currentCount = 0;

    //请求是否完成
    bool isDone = false;

    void Start()
    {
        RefrenceAnalysisData();
    }

    void OnGUI()
    {
        // A fresh style is built on each OnGUI call; labels use GUI coordinates with the origin at
        // the top left, so y = Screen.height - 40 sits 40 px above the bottom.
        GUIStyle PlayerNum = new GUIStyle();
        PlayerNum.normal.background = null;    //设置背景填充
        PlayerNum.normal.textColor = new Color(0, 0, 0);   //设置字体颜色
        PlayerNum.fontSize = 28;       //字体大小

        //在界面左下脚显示当前在线人数
        string currentPlayerNumber = "当前在线: " + currentCount + "人";
        GUI.Label(new Rect(40, Screen.height - 40, 400, 30), currentPlayerNumber, PlayerNum);

        // The same style is reused, so the alignment is changed only after the left label has been
        // drawn.
        PlayerNum.alignment = TextAnchor.MiddleRight;
        //在界面右下脚显示版本号
        string version = "版本号: " + Application.version;
        // The label box starts 360 px from the right edge and is 280 px wide, e.g. on a 1920 px
        // screen it spans x 1560 to 1840.
        GUI.Label(new Rect(Screen.width - 360, Screen.height - 40, 280, 30), version, PlayerNum);

        //是否为测试
        if (Assets.Scripts.Comm.VirtualCCHelper.isTest)
        {
            GUIStyle testEnvironmentStyle = new GUIStyle();
            testEnvironmentStyle.normal.background = null;  //设置背景填充
            testEnvironmentStyle.normal.textColor = new Color(1, 0, 0);   //设置字体颜色
            testEnvironmentStyle.fontSize = 36;     //字体大小

            string testEnvironmentText = "测试环境";
            GUI.Label(new Rect(10, 40, 400, 30), testEnvironmentText, testEnvironmentStyle);
        }

        //返回结果后，等待5秒，刷新在线人数
        if (isDone)
        {
            // Cleared before Invoke because OnGUI can run several times per frame, so each
            // finished request schedules only one refresh.
            isDone = false;
            Invoke("RefrenceAnalysisData", 5.0f);
        }
    }

    void RefrenceAnalysisData()
    {
        isDone = false;
        Assets.Scripts.Comm.VirtualCCHelper.Request_AnalysisData((req, res) =>
        {
            try
            {
                // Set before the success check so failed or unparsable responses still lead to the
                // next poll.
                isDone = true;
                if (!res.IsSuccess)
                {
                    Debug.LogError("CC 请求分析数据出错");
                    return;
                }

                var analysisJson = JsonConvert.DeserializeObject<Json_CC_Analysis>(res.DataAsText);
                if (analysisJson == null)
                {
                    Debug.LogError("CC 分析数据反序列化出错");
                    return;
                }

                // The key match ignores case; a null data list or null key throws, which the catch
                // below logs.
                var anaData = analysisJson.data.Find(item => item.key.ToLower() == "today_login_count");

                if (anaData != null)
                {
                    // A non-numeric value throws a FormatException, caught below, leaving the
                    // previous count on screen.
                    currentCount = Int32.Parse(anaData.value);
                }

                Debug.Log("刷新人数:" + currentCount);

            }
            catch (Exception ex)
            {
                Debug.LogError("Exception:" + ex.Message);
            }

        }).Send();
    }
}
