using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Milo.Utility;
using RenviDor.SoftLicence.Client;
using Xunit;

namespace RenviDor.Tests
{
    /// <summary>
    /// 授权客户端:对总是拒绝的替身服务器与无人监听的地址
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void StandInServer_RefusesRegAndVerify()
        {
            var output = new ConcurrentQueue<string>();
            var port = Child.FreePort();
            // LicenceServer.exe is expected beside the test assembly and takes its listen prefix
            // as its only argument.
            var exe = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "LicenceServer.exe");
            var server = Child.Start(exe, "http://127.0.0.1:" + port + "/", output);
            try
            {
                // The server prints "listening" after HttpListener.Start, so waiting for that line
                // keeps the client from sending before the server accepts.
                Child.WaitUntil(() => output.Any(l => l.StartsWith("listening")), "licence server start");
                AppContext.host = "http://127.0.0.1:" + port;

                Assert.False(SimpleVerify.Reg("soft-7"));
                Assert.Equal(-1, SimpleVerify.Verify("soft-7").ret);

                // Server output arrives asynchronously through the queue, so both action lines are
                // awaited before they are asserted on.
                Child.WaitUntil(() => output.Count(l => l.StartsWith("action=")) == 2, "requests printed");
                var machineCode = HwHelper.MD5GetMachineCode();
                Assert.Contains("action=simplereg softid=soft-7 machineCode=" + machineCode, output);
                Assert.Contains("action=simpleverify softid=soft-7 machineCode=" + machineCode, output);
            }
            finally
            {
                // Killing the server in finally ends it even when an assertion fails.
                server.Kill();
                server.WaitForExit();
            }
        }

        [Fact]
        public void NoServer_RefusesRegAndVerify()
        {
            // A port freed just now has no listener, so the connection fails; Reg and Verify must
            // still report refusal.
            AppContext.host = "http://127.0.0.1:" + Child.FreePort();

            Assert.False(SimpleVerify.Reg("soft-7"));
            Assert.Equal(-1, SimpleVerify.Verify("soft-7").ret);
        }
    }
}
