/*
 * Holds the local update list's file name, under the startup directory.
 */
namespace RenviDor.AutoUpdate
{
    public class UpdateConfig
    {
        public static string LocalConfigFile = "update.xml";
    }
}
