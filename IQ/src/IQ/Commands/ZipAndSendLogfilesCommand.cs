/*
 * Bundles every .log file in the log folder, including a freshly written system.log, into
 * logfiles.zip and opens a mail with the zip attached. Execute first writes system.log, then
 * builds and saves the archive, then mails it.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using IQLib;
using IQ;
using Ionic.Zip;
using IQ.Helpers;
using Resources = IQ.Properties.Resources;

namespace IQ.Commands
{
    internal class ZipAndSendLogfilesCommand
    {
        /// <summary>
        /// Runs systeminfo through the command prompt with its output sent to system.log. Any
        /// failure is swallowed, so the zip is still built without this file.
        /// </summary>
        private static void CreateSystemInfoFile()
        {
            try
            {
                var systemLogPath = Path.Combine(QXEnvironment.LogFolder, "system.log");

                if (File.Exists(systemLogPath))
                    File.Delete(systemLogPath);

                string args = string.Format("systeminfo.exe > \"{0}\"", systemLogPath);
                CommandPrompt.ExecuteCommandSync(args);
            }
            catch
            {
            }
        }

        public static void Execute()
        {
            string logfileZipPath = string.Empty;

            using (var w = new WaitCursor())
            {
                // This must run before the *.log scan below so that system.log is included.
                CreateSystemInfoFile();

                using (ZipFile zip = new ZipFile())
                {
                    //create the zip file
                    foreach (var file in Directory.GetFiles(QXEnvironment.LogFolder, "*.log"))
                    {
                        // The second argument sets the folder inside the archive, so every log
                        // sits at its root.
                        zip.AddFile(file, "\\");
                    }

                    logfileZipPath = Path.Combine(QXEnvironment.LogFolder, "logfiles.zip");

                    // The zip is not matched by the *.log scan, so it never contains itself.
                    if (File.Exists(logfileZipPath)) File.Delete(logfileZipPath);

                    zip.Save(logfileZipPath);
                }
            }

            {
                //send the file via e-mail
                try
                {
                    MAPI mapi = new MAPI();
                    mapi.AddRecipientTo("support@vendor.example");
                    mapi.AddAttachment(logfileZipPath);
                    mapi.SendMailPopup("QuizXpress logfiles", Utils.GenericQuizXpressInfoText(false));
                }
                catch
                {
                    // On any mail failure, the user is told the archive's path and its folder is
                    // opened.
                    var msg = string.Format(Resources.ZipAndSendNoMail, logfileZipPath);
                    MessageBox.Show(msg, Resources.iQStudio, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Process.Start(Path.GetDirectoryName(logfileZipPath));
                }
            }
        }
    }
}
