using System;
using Aliyun.OSS;
using UnityEngine;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Uploads to the Aliyun OSS bucket that is published at FileUrlPrefix, the address the maps
    /// are downloaded from (VirtualCCHelper.OssFactorFolderPath is FileUrlPrefix +
    /// OssFactorFolderKey). A key is the object path inside the bucket, e.g. "CX/Maps/xge/name.zip".
    /// </summary>
    public class OssApi
    {
        private const string Endpoint = "oss-cn-qingdao.aliyuncs.com";
        private const string Bucket = "mobileccsolratro";
        private const string AccessKeyId = "YOUR_ACCESS_KEY_ID";
        private const string AccessKeySecret = "YOUR_ACCESS_KEY_SECRET";

        private static OssApi instance;
        private readonly OssClient client = new OssClient(Endpoint, AccessKeyId, AccessKeySecret);

        public static OssApi GetInstance()
        {
            if (instance == null)
            {
                instance = new OssApi();
            }
            return instance;
        }

        public string FileUrlPrefix
        {
            get { return "http://files.example/"; }
        }

        /// <summary>
        /// Returns the public URL of the object, or null when the upload failed. With overwrite
        /// false an object that already exists is not sent again.
        /// </summary>
        public string UploadFile(string filePath, string key, bool overwrite = true)
        {
            try
            {
                if (overwrite || !DoesObjectExist(key))
                {
                    client.PutObject(Bucket, key, filePath);
                }
                return FileUrlPrefix + key;
            }
            catch (OssException e)
            {
                Debug.LogError("OSS上传失败 key:" + key + " " + e.Message);
            }
            catch (Exception e)
            {
                Debug.LogError("OSS上传失败 file:" + filePath + " " + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Asks the public address with a HEAD request, as VirtualCCHelper.JudgeFileExist does.
        /// </summary>
        public bool DoesObjectExist(string key)
        {
            return VirtualCCHelper.JudgeFileExist(FileUrlPrefix + key);
        }
    }
}
