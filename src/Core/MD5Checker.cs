/*
 * Computes a file's MD5 as uppercase hex without separators in two ways: one hashes the whole
 * stream in a single ComputeHash call, the other feeds 16 KB chunks through TransformBlock. Both
 * throw ArgumentException for a missing file and open it read-only, sharing read access.
 */
using UnityEngine;
using System.IO;
using System.Security.Cryptography;
using System;

namespace Core
{
    //MD5文件校验类
    public class MD5Checker
    {
        //MD5CryptoServiceProvider
        //需要读取整个文件，如果文件过大，则可能会引起性能问题，慎用
        public static string GetMD5ByMD5CryptoService(string path)
        {
            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("<{0}>, 不存在", path));
            }
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            MD5 md5Alg = new MD5CryptoServiceProvider();
            byte[] buffer = md5Alg.ComputeHash(fs);
            // BitConverter yields dash-separated byte pairs, and removing the dashes leaves 32
            // uppercase hex characters.
            string resule = BitConverter.ToString(buffer);
            resule = resule.Replace("-", "");
            md5Alg.Clear();
            fs.Close();
            return resule;
        }

        //HashAlgorithm
        //文件较大时，读取文件部分byte数组，进行运算
        public static string GetMD5ByHashAlgorithm(string path)
        {
            if (!File.Exists(path))
            {
                throw new ArgumentException(string.Format("<{0}>, 不存在", path));
            }
            int bufferSize = 1024 * 16;//自定义缓冲区大小16K  
            byte[] buffer = new byte[bufferSize];
            Stream inputStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            HashAlgorithm hashAlgorithm = new MD5CryptoServiceProvider();
            int readLength = 0;//每次读取长度  
            byte[] output = new byte[bufferSize];
            // Read returns 0 only at the end of the stream, so every byte passes through
            // TransformBlock exactly once.
            while ((readLength = inputStream.Read(buffer, 0, buffer.Length)) > 0)
            {
                //计算MD5  
                hashAlgorithm.TransformBlock(buffer, 0, readLength, output, 0);
            }
            //完成最后计算，必须调用(由于上一部循环已经完成所有运算，所以调用此方法时后面的两个参数都为0)  
            hashAlgorithm.TransformFinalBlock(buffer, 0, 0);
            // Hash is only available after TransformFinalBlock has run.
            string md5 = BitConverter.ToString(hashAlgorithm.Hash);
            hashAlgorithm.Clear();
            inputStream.Close();
            md5 = md5.Replace("-", "");
            return md5;
        }
    }
}
