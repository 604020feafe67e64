// 替身:代替外部库 Milo.Utility(此处无法获得),只含本项目调用的成员。
using System.Net;
using System.Text;

namespace Milo.Utility.Http
{
    public class HttpHelper
    {
        /// <summary>
        /// HTTP GET,以UTF-8文本返回响应内容
        /// </summary>
        public string Get(string url)
        {
            using (var client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(url);
            }
        }
    }
}
