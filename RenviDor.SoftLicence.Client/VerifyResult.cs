/*
 * Fields of a decrypted verify reply; Verify sets ret to -1 on failure.
 */
namespace RenviDor.SoftLicence.Client
{
    public class VerifyResult
    {
        public int ret { get; set; }
        public string msg { get; set; }
        public string mcode { get; set; }
        public System.DateTime time { get; set; }
        public string key { get; set; }
    }
}
