/*
 * Holds the licence component's fixed English texts as static read-only properties. Only
 * DeactivateConfirmation is public; the rest serve the component's own dialog and LV.
 */
namespace LibQXC
{
    /// <summary>The texts of the licence component.</summary>
    public static class Resources
    {
        public static string DeactivateConfirmation
        {
            get { return "Do you want to deactivate the licence on this computer, so that it can be activated on another one?"; }
        }

        internal static string NotLicensed
        {
            get { return "Not licensed: evaluation copy."; }
        }

        internal static string LicenseId
        {
            // A format string with one placeholder. LV.LicenseInfo fills it with GetLicenseID, so
            // on a machine named lab-pc it reads "Licence ID: LAB-PC".
            get { return "Licence ID: {0}"; }
        }

        internal static string ActivationTitle
        {
            get { return "Licence activation"; }
        }

        internal static string EnterLicenseKey
        {
            get { return "Enter your licence key and press Activate."; }
        }

        internal static string Activate
        {
            get { return "Activate"; }
        }

        internal static string BuyLicense
        {
            get { return "Buy a licence"; }
        }

        internal static string Close
        {
            get { return "Close"; }
        }
    }

    /// <summary>Helpers of the licence component (none is called from outside).</summary>
    public static class QXCUtilities
    {
    }
}
