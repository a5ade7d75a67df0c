// Stand-in for the Outlook interop (Microsoft.Office.Interop.Outlook): Outlook is a host program and is not here.
// The program only reaches Outlook through COM (Outlook.Application ProgID), which finds nothing on a machine
// without Outlook, so it shows its "Outlook not installed" message. Used directly, Application.CreateItem gives
// a MailItem that keeps what is set on it, and Display writes the message as an .eml file under
// %TEMP%/Outlook instead of opening a compose window.
// The item kinds (OlItemType, OlImportance, OlAttachmentType) are the program's own Outlook/Interop.Outlook.cs,
// so they are taken here as object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    public class Application
    {
        /// <summary>Makes a new item; only mail items (olMailItem) are asked for.</summary>
        public object CreateItem(object ItemType)
        {
            return new MailItem();
        }
    }

    public class MailItem
    {
        public string Subject { get; set; }
        public string To { get; set; }
        public string Body { get; set; }
        public object Importance { get; set; }
        public Attachments Attachments { get; } = new Attachments();

        /// <summary>Writes the message to %TEMP%/Outlook/*.eml and returns nothing, as Outlook's Display does.</summary>
        public void Display(object Modal)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Outlook");
            Directory.CreateDirectory(folder);
            string boundary = Guid.NewGuid().ToString("N");
            var eml = new StringBuilder();
            eml.Append("To: " + To + "\r\n");
            eml.Append("Subject: =?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(Subject ?? "")) + "?=\r\n");
            eml.Append("MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=\"" + boundary + "\"\r\n\r\n");
            eml.Append("--" + boundary + "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: base64\r\n\r\n");
            eml.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(Body ?? ""), Base64FormattingOptions.InsertLineBreaks) + "\r\n");
            foreach (var file in Attachments.Files)
            {
                string name = file.Key;
                eml.Append("--" + boundary + "\r\nContent-Type: application/octet-stream; name=\"" + name + "\"\r\n");
                eml.Append("Content-Disposition: attachment; filename=\"" + name + "\"\r\nContent-Transfer-Encoding: base64\r\n\r\n");
                eml.Append(Convert.ToBase64String(file.Value, Base64FormattingOptions.InsertLineBreaks) + "\r\n");
            }
            eml.Append("--" + boundary + "--\r\n");
            File.WriteAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".eml"), eml.ToString());
        }
    }

    public class Attachments
    {
        internal List<KeyValuePair<string, byte[]>> Files { get; } = new List<KeyValuePair<string, byte[]>>();

        /// <summary>Attaches a copy of the file at Source (by value), as it is now.</summary>
        public void Add(object Source, object Type, object Position, object DisplayName)
        {
            Files.Add(new KeyValuePair<string, byte[]>(Path.GetFileName((string)Source), File.ReadAllBytes((string)Source)));
        }
    }
}
