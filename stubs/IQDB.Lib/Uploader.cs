// Stand-in for the support upload service of the editor's diagnostics: nothing is sent anywhere.
namespace IQDB.Lib
{
    /// <summary>
    /// Stand-in for the support upload service: the editor has no place to send diagnostics to
    /// here, so nothing is sent and no file is counted as uploaded.
    /// </summary>
    public static class Uploader
    {
        public static int SendLogfiles(string destination, string user, string password)
        {
            return 0;
        }
    }
}
