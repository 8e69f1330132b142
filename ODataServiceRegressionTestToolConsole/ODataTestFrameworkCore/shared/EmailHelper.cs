/*
 * Sends an HTML email through Outlook interop. It creates an Outlook application, builds a mail
 * item with the given subject and body, adds and resolves each comma-separated recipient, and then
 * sends it. Any exception is swallowed and reported only as a false return.
 */
using System;
using Microsoft.Office.Interop.Outlook;

namespace ODataTestFrameworkCore.shared
{
    public class EmailHelper
    {
        public static bool SendEmail(string to, string subject, string messageBody)
        {//in this case it is email ID separated by ','
            bool result = true;
            try
            {
                var app = new Microsoft.Office.Interop.Outlook.Application();
                MailItem mailItem = (MailItem)app.CreateItem(OlItemType.olMailItem);
                
                mailItem.HTMLBody = messageBody;
                mailItem.Subject = subject;
                
                Recipients recipients = mailItem.Recipients;
                Microsoft.Office.Interop.Outlook.Recipient reci;
                // A null address string throws here and yields false. Each piece is added as
                // written, spaces included, so "a, b" adds " b".
                foreach (string mailId in to.Split(','))
                {
                    reci = recipients.Add(mailId);
                    reci.Resolve();
                }

                ((_MailItem)mailItem).Send();
                reci = null;
                recipients = null;
                mailItem = null;
                app = null;
            }
            catch (System.Exception)
            {
                result = false;
            }
            return (result);
        }
    }
}
