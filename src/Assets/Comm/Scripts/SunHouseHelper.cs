/*
 * Holds program-wide static state that many parts of the program share: file paths, export name
 * and format settings, data names, design data and its result string, a save callback, the edited
 * product series and a dictionary of per-frame node lists. There are no methods; fields keep only
 * their default values until other code assigns them, and every reader sees the same single copy.
 */
using Assets.Scripts.Comm;
using Assets.Scripts.Common;
using Assets.Scripts.Models;
using Assets.Scripts.Networks;
using Assets.Scripts.Views;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using MathNet.Numerics;
using System.Security.Cryptography;
using Random = UnityEngine.Random;
using System.Runtime.InteropServices.ComTypes;

namespace Assets.Comm.Scripts {
    public static class SunHouseHelper {
        /// <summary>
        /// 新增CC－声明调用外部应用程序
        /// </summary>
        public static string ExportCCCmdPath;
        public static string ExportPath;
        public static string DXFPath;


        /// <summary>
        /// 是否加入到Windows的DB
        /// </summary>
        public static bool IsAddToWindowsStorage = false;

        /// <summary>
        /// 导出名称
        /// </summary>
        public static string ExportName = string.Empty;

        /// <summary>
        /// 导出渲染类型
        /// </summary>
        public static string ExportMode = "fbx";

        /// <summary>
        /// 导出classData数据
        /// </summary>
        public static string ExportDataName = "ccdata";
        public static string ExportQuatationDataName = "quatationdata";

        /// <summary>
        /// class的数据
        /// </summary>
        public static string DesignCCData = string.Empty;

        /// <summary>
        /// Exe返回的结果
        /// </summary>
        public static string DesignCCResult = string.Empty;

        public static string NoticeUrl = "http://notice-storage.example/SunHouse/Notice/notice.txt";

        /// <summary>
        /// Stays null until a handler is assigned, so callers must check it before invoking.
        /// </summary>
        public static Action OnCCSave;


        public static string ExportPic = "jpg";

        /// <summary>
        /// 修改的数据
        /// </summary>
        public static ProductSerious ProductSerious;

        /// <summary>
        /// 每个Frame宽度的从0开始的区域结点集合 
        /// </summary>
        public static Dictionary<int, List<string>> WindowsDic = new Dictionary<int, List<string>>();

        /// <summary>
        /// Starts false and, being static, affects all readers at once when any code changes it.
        /// </summary>
        public static bool IsCreateFrameWindowsDB = false;

    }
}
