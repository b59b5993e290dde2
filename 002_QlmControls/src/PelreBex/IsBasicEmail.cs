/*
 * Builds a mailto URI from an address, subject and body and passes it to IsProcess.Start, or sends
 * a message with one attached file through a named SMTP server. Send swallows every exception,
 * while SendSmtpMail writes the exception message to CTrace and returns false.
 */
using System;
using System.Diagnostics;
using System.Net.Mail;

namespace PelreBex
{
	public class IsBasicEmail
	{
		public static void Send(string strEmail, string strSubject, string strBody)
		{
			try
			{
				// The address goes through EscapeUriString, but subject and body use
				// EscapeDataString so characters such as & or ? in them cannot split the query; a
				// subject "A&B" becomes "A%26B".
				string mailto = Uri.EscapeUriString("mailto:" + strEmail);
                string convertedSubject = Uri.EscapeDataString(strSubject);
                string subjectString = mailto + "?subject=" + convertedSubject;
				string convertedBody = Uri.EscapeDataString(strBody);
				string str = subjectString + "&body=" + convertedBody;
				IsProcess.Start(str, "", false, ProcessWindowStyle.Normal, true);
			}
			catch
			{
			}
		}

        public static bool SendSmtpMail(string smtpServer, string to, string from, string subject, string body, string attachment)
        {
            Attachment data = null;
            bool retVal = false;
            try
            {
                using (MailMessage mail = new MailMessage(from, to, subject, body))
                {
                    data = new Attachment(attachment);
                    mail.Attachments.Add(data);
                    using (SmtpClient SmtpServer = new SmtpClient(smtpServer))
                    {
                        SmtpServer.Send(mail);
                    }
                    // Reached only after Send returns, so a missing attachment file or a send
                    // failure leaves the result false.
                    retVal = true;
                }
            }
            catch (Exception ex)
            {
                CTrace.Write(ex.Message);
            }
            return retVal;
        }
	}
}
