/*
 * Asks a licence server, whose base address is AppContext.host, to register or check this machine
 * for a software id, identifying the machine by the code from HwHelper. Reg only needs a plain
 * "true" reply. Verify decrypts the reply with the private key in AppContext.key and reads it as
 * XML into a VerifyResult. Both settings must be set before either call.
 */
using System;
using Milo.Utility;
using Milo.Utility.Encrypt;
using Milo.Utility.Http;
namespace RenviDor.SoftLicence.Client
{
    public class SimpleVerify
    {
        public static bool Reg(string softId)
        {
            try
            {
                HttpHelper http = new HttpHelper();
                string machineCode = HwHelper.MD5GetMachineCode();
                string ret = http.Get(string.Format("{0}/Api/SoftAuthorize.ashx?action=simplereg&softid={1}&machineCode={2}", AppContext.host, softId, machineCode));
                // Any reply other than "true" in any letter case fails; a null reply throws here
                // and also returns false.
                return ret.ToLower() == "true";

            }
            catch
            {
                return false;
            }
        }

        public static VerifyResult Verify(string softId)
        {
            VerifyResult result = new VerifyResult();
            try
            {
                HttpHelper http = new HttpHelper();
                string machineCode = HwHelper.MD5GetMachineCode();
                string encryptedRet = http.Get(string.Format("{0}/Api/SoftAuthorize.ashx?action=simpleverify&softid={1}&machineCode={2}", AppContext.host, softId, machineCode));
                // An empty reply gives ret -1 without trying decryption.
                if (string.IsNullOrEmpty(encryptedRet))
                {
                    result.ret = -1;
                    return result;
                }
                RSAKeyPair keyPair = new RSAKeyPair();
                keyPair.ReadPrivateKeyFromString(AppContext.key);
                string decryptedRet = RSAHelper.DecryptString(keyPair, encryptedRet);
                // The server's fields replace the default result as a whole.
                result = SerializeHelper.DeserializeFromXmlString<VerifyResult>(decryptedRet);
            }
            catch
            {
                // Any failure in the request, key parsing, decryption or XML reading ends here,
                // leaving the other fields at their defaults.
                result.ret = -1;
            }
            return result;
        }

    }
}
