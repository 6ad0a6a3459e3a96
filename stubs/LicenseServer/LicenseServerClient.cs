// Stand-in for the product's online licence server (activation and release of a licence on a
// machine). The server cannot be reached here and no licence is made, so every request is refused.
namespace LicenseServer
{
    public class LicenseServerClient
    {
        public bool Activate(string licenseKey, string licenseId, out string message)
        {
            message = "The licence server refused the activation of this key.";
            return false;
        }

        public bool Release(string licenseId, out string message)
        {
            message = "The licence server refused to release the licence of this computer.";
            return false;
        }
    }
}
