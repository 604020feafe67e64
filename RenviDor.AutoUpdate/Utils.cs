/*
 * Computes a file's MD5 text for checking downloaded update files.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace RenviDor.AutoUpdate
{
    public class Utils
    {
        #region 读取文件，计算文件MD5的校验值

        /// <summary>
        /// Returns 32 uppercase hex digits: BitConverter.ToString output with its dashes removed.
        /// FileShare.ReadWrite allows hashing while another handle writes.
        /// </summary>
        public static string GetFileMD5Hash(string fileName)
        {
            string fileMD5 = "";
            byte[] hashData;
            FileStream file = null;
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            hashData = md5.ComputeHash(file);
            file.Close();

            fileMD5 = BitConverter.ToString(hashData);

            fileMD5 = fileMD5.Replace("-", "");
            return fileMD5;
        }

        #endregion
    }
}
