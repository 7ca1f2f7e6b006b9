/*
 * Helpers for local and remote text files. LoadFile_Url fetches a URL asynchronously with BestHTTP
 * and retries until five attempts are used. On success it can save the text under the temp folder
 * chosen by InitTempPath, where GenFile_Local writes the text plus a '.meta' file holding its
 * lowercase MD5 from MD5Checker. TempPath is shared static state, filled on first use.
 */
using BestHTTP;
using System;
using System.IO;
using System.Net;
using UnityEngine;

namespace Core
{
    public class FileMgr
    {
        /// <summary>
        /// Empty means not yet set; InitTempPath fills it once, and every later save reuses it.
        /// </summary>
        public static string TempPath = string.Empty;

        public static bool JudgeFileExist_Url(string url)
        {
            try
            {
                // A synchronous HEAD request with a one-second timeout; WebRequest raises timeouts
                // and error statuses as exceptions, all of which yield false, and only 200 counts
                // as found.
                var checkRequest = (HttpWebRequest)WebRequest.CreateDefault(new Uri(url));
                checkRequest.Method = "HEAD";
                checkRequest.Timeout = 1000;
                using (HttpWebResponse response = (HttpWebResponse)checkRequest.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool JudgeFileExist_Local(string fullPath)
        {
            try
            {
                return File.Exists(fullPath);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 加载本地文件
        /// </summary>
        /// <param name="fullPath"></param>
        /// <returns></returns>
        public static string LoadFile_Local(string fullPath)
        {
            FileInfo tempFile = new FileInfo(fullPath);
            // A missing file returns the text "error" rather than throwing, so callers must
            // compare the result against it.
            if (!tempFile.Exists)
            {
                return "error";
            }

            StreamReader tempReader = null;
            tempReader = File.OpenText(fullPath);

            string dataStr = tempReader.ReadToEnd();

            tempReader.Close();
            tempReader.Dispose();

            return dataStr;
        }

        public static void LoadFile_Url(string url,Action<bool,string> recall,int count = 0,bool isSave = false)
        {
            // count is the number of attempts already made; a URL that always fails is sent with
            // count 0 through 4, and the sixth call reports false with an empty string without
            // sending.
            if (count >= 5)
            {
                recall(false, string.Empty);
                return;
            }

            count++;

            var checkRequest = new HTTPRequest(new Uri(url), (req, res) =>
            {
                // delivered keeps an exception thrown by recall itself from starting another
                // download and a second callback, while a failure while saving, before delivery,
                // still retries.
                bool delivered = false;
                try
                {
                    if (res.IsSuccess)
                    {
                        if(isSave)
                        {
                            InitTempPath();

                            GenFile_Local(TempPath + Path.GetFileName(url), res.DataAsText);
                        }
                        
                        delivered = true;
                        recall(true, res.DataAsText);
                        return;
                    }

                    // Any non-success response retries at once with the increased count.
                    LoadFile_Url(url, recall, count,isSave);
                }
                catch (Exception ex)
                {
                    Debug.Log("Exception:" + ex);
                    if (!delivered)
                        LoadFile_Url(url, recall, count,isSave);
                }
            });

            checkRequest.Send();
        }

        public static void GenFile_Local(string fullPath, string data, bool genMD5 = true)
        {
            FileInfo tf = new FileInfo(fullPath);
            StreamWriter sw = tf.CreateText();
            sw.Write(data);

            // The writer must be closed before GenMD5 reopens the file, so the hash covers the
            // written text.
            sw.Close();
            sw.Dispose();

            if (genMD5)
            {
                GenMD5(fullPath);
            }
        }

        public static void GenMD5(string fullPath)
        {
            // The hash goes into a file named after the data file plus ".meta", and CreateText
            // replaces any earlier contents.
            FileInfo mdfFile = new FileInfo(fullPath + ".meta");
            StreamWriter sw = mdfFile.CreateText();

            string md5 = MD5Checker.GetMD5ByHashAlgorithm(fullPath).ToLower();
            sw.Write(md5);

            sw.Close();
            sw.Dispose();
        }

        public static void InitTempPath()
        {
            if (!string.IsNullOrEmpty(TempPath))
                return;

            string temp = string.Empty;
            // Desktop players and editors use the parent of the data folder (e.g. project/Assets
            // becomes project/LocalDB/Temp/); other platforms use persistentDataPath.
            if (Application.platform == RuntimePlatform.WindowsPlayer
                || Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXEditor
                || Application.platform == RuntimePlatform.OSXPlayer)
                temp = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf(@"/")) + @"/";
            else
                temp = Application.persistentDataPath + "/";
            TempPath = temp + "LocalDB/Temp/";
            if (!Directory.Exists(TempPath))
                Directory.CreateDirectory(TempPath);
        }
    }
}
