/*
 * Stand-in for Microsoft Outlook, a host program that these machines do not have (no Outlook, no
 * COM). It holds only the members that EmailHelper calls. Send writes the mail (recipients,
 * subject, body) as a text file into an Outbox folder under the current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0
    }

    public class Application
    {
        public object CreateItem(OlItemType ItemType)
        {
            return new MailItem();
        }
    }

    public interface _MailItem
    {
        void Send();
    }

    public class MailItem : _MailItem
    {
        public string Subject;

        public string HTMLBody;

        public Recipients Recipients = new Recipients();

        public void Send()
        {
            Directory.CreateDirectory("Outbox");
            File.WriteAllText(Path.Combine("Outbox", Guid.NewGuid() + ".txt"),
                "To: " + string.Join("; ", Recipients.Items.Select(recipient => recipient.Name)) + Environment.NewLine +
                "Subject: " + Subject + Environment.NewLine + Environment.NewLine + HTMLBody);
        }
    }

    public class Recipients
    {
        internal List<Recipient> Items = new List<Recipient>();

        public Recipient Add(string Name)
        {
            Recipient recipient = new Recipient(Name);
            Items.Add(recipient);
            return recipient;
        }
    }

    public class Recipient
    {
        public string Name;

        public Recipient(string name)
        {
            Name = name;
        }

        /// <summary>
        /// there is no address book: a non-empty name resolves
        /// </summary>
        public bool Resolve()
        {
            return !string.IsNullOrWhiteSpace(Name);
        }
    }
}
