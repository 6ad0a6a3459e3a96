/*
 * Checks whether a newer release exists and reports the outcome in message boxes. A PhoneHome
 * object fetches the version, date and URL under a wait cursor. On success, the running assembly's
 * version is compared with the fetched one. The user is then either offered the download or told
 * they are current; a failed fetch or any thrown exception is reported instead.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using IQ.Helpers;
using IQLib;
using Resources = IQ.Properties.Resources;

namespace IQ.Commands
{
    class CheckForUpdatesCommand
    {
        public static void Execute()
        {
            try
            {
                bool bSuccess = false;

                PhoneHome update = new PhoneHome();

                // Disposing the WaitCursor at the end of the using block restores the cursor even
                // if GetVersion throws.
                using (new WaitCursor())
                {
                    bSuccess = update.GetVersion();
                }

                if (bSuccess)
                {
                    Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                    if (ver.CompareTo(update.Version) < 0)
                    {
                        if (DialogResult.Yes == MessageBox.Show(String.Format(Resources.DownloadNewVersion, update.Version, update.Date.ToShortDateString()), Resources.iQStudio, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                        {
                            Process.Start(update.Url);
                        }
                    }
                    else
                    {
                        MessageBox.Show(String.Format(Resources.VersionUpToDate, ver), Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                else
                {
                    MessageBox.Show(Resources.FailedToCheckForUpdates, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ee)
            {
                Utils.ReportException(ee);
            }
        }
    }
}
