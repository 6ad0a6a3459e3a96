// Stand-in for Simple MAPI mail (MAPI32.dll of a mail client): no mail client is on this system, so sending fails.
using System;
using System.Collections.Generic;

namespace IQ.Helpers
{
    /// <summary>
    /// Stand-in for Simple MAPI mail: there is no mail client on this system, so sending fails
    /// and the caller takes its own fallback.
    /// </summary>
    public class MAPI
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
}
