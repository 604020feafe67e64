// 替身:代替软件授权服务器,总是拒绝;不持有也不生成密钥。
using System;
using System.Net;
using System.Text;

namespace LicenceServer
{
    class Program
    {
        /// <summary>
        /// 在参数给出的前缀上监听 /Api/SoftAuthorize.ashx
        /// </summary>
        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("listening on {0}", args[0]);
            while (true)
            {
                var context = listener.GetContext();
                var query = context.Request.QueryString;
                var body = "";
                if (context.Request.Url.AbsolutePath == "/Api/SoftAuthorize.ashx")
                {
                    Console.WriteLine("action={0} softid={1} machineCode={2}", query["action"], query["softid"], query["machineCode"]);
                    body = query["action"] == "simplereg" ? "false" : "";
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
