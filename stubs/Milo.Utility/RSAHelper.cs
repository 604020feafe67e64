// 替身:代替外部库 Milo.Utility(此处无法获得),只含本项目调用的成员。
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Milo.Utility.Encrypt
{
    public class RSAKeyPair
    {
        internal RSACryptoServiceProvider Rsa { get; private set; }

        /// <summary>
        /// 读取.NET XML形式的RSA私钥
        /// </summary>
        public void ReadPrivateKeyFromString(string key)
        {
            this.Rsa = new RSACryptoServiceProvider();
            this.Rsa.FromXmlString(key);
        }
    }

    public class RSAHelper
    {
        /// <summary>
        /// 用私钥按块解密Base64密文(PKCS#1 v1.5),返回UTF-8文本
        /// </summary>
        public static string DecryptString(RSAKeyPair keyPair, string text)
        {
            var data = Convert.FromBase64String(text);
            var blockSize = keyPair.Rsa.KeySize / 8;
            using (var output = new MemoryStream())
            {
                for (int i = 0; i < data.Length; i += blockSize)
                {
                    var block = new byte[Math.Min(blockSize, data.Length - i)];
                    Array.Copy(data, i, block, 0, block.Length);
                    var plain = keyPair.Rsa.Decrypt(block, false);
                    output.Write(plain, 0, plain.Length);
                }
                return Encoding.UTF8.GetString(output.ToArray());
            }
        }
    }
}
