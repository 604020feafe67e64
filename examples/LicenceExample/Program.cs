/*
 * Example caller that points the licence client at the server given as its first argument, then
 * registers and verifies the fixed id "demo" and prints both results.
 */
using System;
using RenviDor.SoftLicence.Client;

namespace LicenceExample
{
    class Program
    {
        /// <summary>
        /// 调用方:向参数给出的授权服务器注册并验证
        /// </summary>
        static void Main(string[] args)
        {
            // Needs at least one argument; with none, args[0] throws before any request is made.
            RenviDor.SoftLicence.Client.AppContext.host = args[0];
            const string softId = "demo";
            Console.WriteLine("Reg: {0}", SimpleVerify.Reg(softId));
            VerifyResult result = SimpleVerify.Verify(softId);
            Console.WriteLine("Verify: ret={0} msg={1}", result.ret, result.msg);
        }
    }
}
