/*
 * Example host program that reads the update server address from the UPDATE_URL environment
 * variable and runs one update check at start-up.
 */
using System;
using RenviDor.AutoUpdate;

namespace UpdateExample
{
    static class Program
    {
        /// <summary>
        /// 宿主程序:启动时按 UPDATE_URL 检查更新
        /// </summary>
        [STAThread]
        static void Main()
        {
            IUpdate update = new HttpUpdate();
            update.ServerPath = Environment.GetEnvironmentVariable("UPDATE_URL");
            update.Run();
        }
    }
}
