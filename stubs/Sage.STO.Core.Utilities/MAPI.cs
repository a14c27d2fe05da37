// Stand-in for the mail client (MAPI), which is not rebuilt: each message is written, with its
// recipients, subject, body and a copy of its attachments, into a new folder under
// <stand-in root>\MailDrop.
using System;
using System.Collections.Generic;
using System.IO;
using Stubs;

namespace Sage.STO.Core.Utilities.MAPI
{
    public class MAPI
    {
        private readonly List<string> _attachments = new List<string>();
        private readonly List<string> _recipients = new List<string>();

        public void AddAttachment(string filename)
        {
            _attachments.Add(filename);
        }

        public void AddRecipientTo(string emailAddress)
        {
            _recipients.Add(emailAddress);
        }

        public void SendMailPopup(string subject, string body)
        {
            string folder = StandInRoot.SubFolder("MailDrop", DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            foreach (string attachment in _attachments)
            {
                File.Copy(attachment, Path.Combine(folder, Path.GetFileName(attachment)));
            }
            File.WriteAllLines(Path.Combine(folder, "message.txt"), new[]
            {
                "To: " + String.Join("; ", _recipients),
                "Subject: " + subject,
                "Attachments: " + String.Join("; ", _attachments.ConvertAll(Path.GetFileName)),
                "",
                body
            });
        }
    }
}
