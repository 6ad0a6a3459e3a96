using System;
using System.IO;
using LibQXC;
using LicenseServer;

namespace QXC
{
    /// <summary>
    /// The licence validator. No licence is stored on this machine and none is made here: every
    /// check answers "not licensed" (an evaluation copy with no edition), and activation and
    /// release are asked of the licence server, which decides.
    /// </summary>
    public class LV
    {
        private readonly LicenseServerClient _server = new LicenseServerClient();
        private string _logFile;

        /// <summary>Writes the licence checks of this application to its own log file.</summary>
        public void EnableLogging(string application)
        {
            _logFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuizXpress", "Logfiles", application + ".licence.log");
        }

        public void ValidateLicenseAtStartup(string licenseKey, ref bool licensed, ref string message, bool interactive)
        {
            licensed = false;
            message = Resources.NotLicensed;
            Log(message);
        }

        /// <summary>The Home edition (false: no edition is licensed).</summary>
        public bool IsHome
        {
            get { return false; }
        }

        /// <summary>The edition that only plays quizzes live (false: no edition is licensed).</summary>
        public bool IsLiveOnly
        {
            get { return false; }
        }

        /// <summary>Whether a licence is activated here that could be moved to another computer.</summary>
        public bool FK
        {
            get { return false; }
        }

        /// <summary>The plug-in licensed for this slot may run its full version.</summary>
        public bool CanFirePlugin(int slot)
        {
            return false;
        }

        /// <summary>Names this computer to the licence server and in protected quizzes.</summary>
        public string GetLicenseID()
        {
            return Environment.MachineName.ToUpperInvariant();
        }

        public string LicenseInfo(bool html, bool withLicenseId)
        {
            string info = Resources.NotLicensed;
            if (withLicenseId)
            {
                info += (html ? "<br/>" : Environment.NewLine) + string.Format(Resources.LicenseId, GetLicenseID());
            }
            return info;
        }

        public string LicenseInfoPlainText()
        {
            return LicenseInfo(false, true);
        }

        /// <summary>Asks the licence server to release this computer's licence.</summary>
        public bool ReleaseLicense(ref string restoredKey)
        {
            string message;
            bool released = _server.Release(GetLicenseID(), out message);
            Log(message);
            return released;
        }

        internal bool Activate(string licenseKey, out string message)
        {
            bool activated = _server.Activate(licenseKey, GetLicenseID(), out message);
            Log(message);
            return activated;
        }

        private void Log(string text)
        {
            if (_logFile == null)
            {
                return;
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_logFile));
                File.AppendAllText(_logFile, string.Format("{0}: {1}{2}", DateTime.Now, text, Environment.NewLine));
            }
            catch (Exception)
            {
            }
        }
    }
}
