// 替身:代替外部库 Milo.Utility(此处无法获得),只含本项目调用的成员。
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Milo.Utility
{
    public class HwHelper
    {
        /// <summary>
        /// 机器码:机器名与第一块有物理地址的网卡地址的MD5值(十六进制)
        /// </summary>
        public static string MD5GetMachineCode()
        {
            var mac = NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().ToString())
                .FirstOrDefault(a => a.Length > 0);
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + mac));
                return BitConverter.ToString(hash).Replace("-", "");
            }
        }
    }
}
