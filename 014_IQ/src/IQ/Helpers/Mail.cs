using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace IQ.Helpers
{
    /// <summary>
    /// Stand-in for Simple MAPI mail: there is no mail client on this system, so sending fails
    /// and the caller takes its own fallback.
    /// </summary>
    internal class MAPI
    {
        private readonly List<string> _recipients = new List<string>();
        private readonly List<string> _attachments = new List<string>();

        public void AddRecipientTo(string address)
        {
            _recipients.Add(address);
        }

        public void AddAttachment(string file)
        {
            _attachments.Add(file);
        }

        public void SendMailPopup(string subject, string body)
        {
            throw new NotSupportedException("No MAPI mail client is available.");
        }
    }

    /// <summary>Runs a command line through the command interpreter and waits for it.</summary>
    internal static class CommandPrompt
    {
        public static void ExecuteCommandSync(string command)
        {
            var info = new ProcessStartInfo("cmd", "/c " + command) { UseShellExecute = false, CreateNoWindow = true };
            using (var process = Process.Start(info))
            {
                process.WaitForExit();
            }
        }
    }
}
