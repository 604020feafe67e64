/*
 * Static settings shared process-wide: server base address and private key text.
 */
namespace RenviDor.SoftLicence.Client
{
    public class AppContext
    {
        public static string host { get; set; }
        public static string key { get; set; }
    }
}
