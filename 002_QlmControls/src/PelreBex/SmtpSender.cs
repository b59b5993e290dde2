/*
 * Builds and sends email over SMTP, turning base64 images embedded in HTML image sources into
 * parts the body refers to by content ID. SendMail parses the sender and the recipient lists,
 * which are split on semicolons and commas with "None" entries skipped, into a MimeKit message.
 * Its private ProcessMessage overload moves the images into the body builder, then a MailKit
 * client connects, authenticates, sends and records the protocol exchange. SendMail_Old does the
 * same through System.Net.Mail: Process writes each decoded image to a temporary file,
 * ProcessMessage links the files into an HTML view, and the files are deleted after sending. Every
 * send reads the connection settings held in the fields, and nothing is sent while Enabled is
 * false.
 */
using System;
using System.Net.Mail;
using System.Net;
using System.IO;
using System.Collections.Generic;
using System.Net.Mime;
using System.Text;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using MimeKit;
using MailKit.Net.Smtp;
using MailKit.Security;
using MailKit;

namespace PelreBex
{
	/// <summary>
	/// Sends mail using SMTP. Optionally, sends an HTML formatted mail and includes embedded resource images in the mail.
	/// </summary>
	public class SmtpSender
	{
        /// <summary>
        /// Passed as the last argument to the logger calls in SendMail and Process's callers;
        /// SendMail_Old uses its own local value instead.
        /// </summary>
        private const string ssModu = "SolvoNia";
        private string fUserName;
        private string fUserEmail;
        private string fSmtpServer;
        private int fSmtpPort;
        private string fLogonUser;
        private string fLogonPassword;
        private bool fSmtpRequiresSSL;
        private bool fEnabled;
        /// <summary>
        /// Only SendMail_Old uses this client, and it replaces it with a new instance on each call,
        /// so no settings carry over between sends.
        /// </summary>
        private System.Net.Mail.SmtpClient fSmtp = new System.Net.Mail.SmtpClient();

        /// <summary>
        /// Create a Lan SMTP class instance.
        /// </summary>
        public SmtpSender() {}

        /// <summary>
        /// Initializes a new instance of the <see cref="SmtpSender"/> class.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="userEmail">The user email.</param>
        /// <param name="smtpServer">The SMTP server.</param>
        /// <param name="smtpPort">The SMTP port.</param>
        /// <param name="smtpRequiresSSL">If true, the SMTP server requires SSL from the client.</param>
        /// <param name="logonUser">The logon user.</param>
        /// <param name="logonPassword">The logon password.</param>
        /// <param name="enabled">If false, the object instance will do nothing and all calls are ignored.</param>
        public SmtpSender(string username, string userEmail, string smtpServer, int smtpPort, bool smtpRequiresSSL, string logonUser, string logonPassword, bool enabled)
		{
			// The parameterless constructor leaves every field at its default, so fEnabled is
			// false and no send goes out until Enabled is set true and the server settings are
			// filled in through the properties.
			this.fUserName = username;
			this.fUserEmail = userEmail;
			this.fSmtpServer = smtpServer;
			this.fSmtpPort = smtpPort;
			this.fLogonUser = logonUser;
			this.fLogonPassword = logonPassword;
			this.fSmtpRequiresSSL = smtpRequiresSSL;
            this.fEnabled = enabled;
		}

        /// <summary>
        /// Splits the form "Name" &lt;address&gt; into its two parts, for example "\"Ann\"
        /// &lt;ann@host&gt;" gives ("Ann", "ann@host"), while a bare "ann@host" gives ("",
        /// "ann@host"). The pattern is anchored at both ends, so leading or trailing spaces left by
        /// splitting a list make the match fail and the whole string is returned as the address. A
        /// null input makes Regex.Match throw, and the catch returns an empty name with the null
        /// input.
        /// </summary>
        public static (string DisplayName, string EmailAddress) ExtractDisplayNameAndEmail(string friendlyEmail)
        {
            // Regex to match pattern: "Display Name" <address>
            try
            {
                Match match = Regex.Match(friendlyEmail, @"^""(.*?)""\s*<(.*?)>$");
                return match.Success ? (match.Groups[1].Value, match.Groups[2].Value) : (string.Empty, friendlyEmail);
            }
            catch (Exception)
            {
                return (string.Empty, friendlyEmail);
            }
        }

        /// <summary>
        /// Same as the full overload but discards the SMTP protocol log.
        /// </summary>
        public bool SendMail(string from, string fromDisplayName, string to, string cc, string bcc, string subject, string body, bool htmlBody, List<string> attachments, out string errorMessage, out string logMessage)
        {
            return this.SendMail(from, fromDisplayName, to, cc, bcc, subject, body, htmlBody, attachments, out errorMessage, out logMessage, out _);
        }

        /// <summary>
        /// Returns true only when connect, optional authentication, send and disconnect all
        /// complete without an exception. On failure errorMessage holds the exception text and
        /// stack trace. logMessage collects progress lines and is filled on every path that gets
        /// past the enabled check.
        /// </summary>
        public bool SendMail(string from, string fromDisplayName, string to, string cc, string bcc, string subject, string body, bool htmlBody, List<string> attachments, out string errorMessage, out string logMessage, out string protocolLog)
        {
            StringBuilder sbLog = new StringBuilder(), sbError = new StringBuilder();

            logMessage = string.Empty;
            errorMessage = string.Empty;
            protocolLog = string.Empty;

            bool rc = false;

            // A disabled instance ignores the call and sends nothing.
            if (!this.fEnabled)
            {
                // All three outputs are already empty here, so a disabled instance returns false
                // with no error text.
                return rc;
            }

            try
            {
                // The progress line names the logon user but leaves out the password.
                string s = $"Sending mail from {from} to {to} via {this.fSmtpServer}:{this.fSmtpPort} requires SSL {this.fSmtpRequiresSSL} user {this.fLogonUser}";

                sbLog.AppendLine(s);

                ErrorLogger.LogToEventLog(s, 105, ssModu);

                (string senderName, string senderEmail) = SmtpSender.ExtractDisplayNameAndEmail(from);

                // A display name embedded in the from string wins over the fromDisplayName
                // argument. With a bare address the argument is kept, and senderEmail is the whole
                // from string.
                if (!string.IsNullOrWhiteSpace(senderName))
                {
                    fromDisplayName = senderName;
                }

                MimeMessage message = new MimeMessage();

                MailboxAddress sender = new MailboxAddress(fromDisplayName, senderEmail);

                message.From.Add(sender);
                message.Subject = subject;

                char[] delimitWithChars = new char[] { ';', ',' };
                
                // Stripping leading and trailing delimiters first means "a@x;b@y;" splits into two
                // entries instead of leaving an empty third one.
                to = to.Trim(delimitWithChars);

                string[] emailToAddressList = to.Split(delimitWithChars);

                foreach (string emailToAddress in emailToAddressList)
                {
                    // The comparison ignores case, so "None" and "none" are both dropped. Each
                    // remaining entry may itself carry a quoted display name.
                    if (string.Compare(emailToAddress, "None", true) == 0) { continue; }

                    (string displayName, string mail) = SmtpSender.ExtractDisplayNameAndEmail(emailToAddress);

                    // An exception while building an address is caught by the outer handler, which
                    // reports it through errorMessage, and nothing is sent.
                    message.To.Add(new MailboxAddress(displayName, mail));
                }

                if (!string.IsNullOrEmpty(cc))
                {
                    foreach (string emailCCAddress in cc.Split(delimitWithChars))
                    {
                        if (string.Compare(emailCCAddress, "None", true) == 0) { continue; }

                        (string friendlyName, string mail) = SmtpSender.ExtractDisplayNameAndEmail(emailCCAddress);

                        message.Cc.Add(new MailboxAddress(friendlyName, mail));
                    }
                }

                if (!string.IsNullOrEmpty(bcc))
                {
                    foreach (string emailBCCAddress in bcc.Split(delimitWithChars))
                    {
                        if (string.Compare(emailBCCAddress, "None", true) == 0) { continue; }

                        (string friendlyName, string mail) = SmtpSender.ExtractDisplayNameAndEmail(emailBCCAddress);

                        message.Bcc.Add(new MailboxAddress(friendlyName, mail));
                    }
                }

                // This check runs before any connection is made. For example, to "None" with empty
                // cc and bcc leaves all three lists empty and returns false with this error.
                if (!(message.To.Count > 0 || message.Cc.Count > 0 || message.Bcc.Count > 0))
                {
                    errorMessage = $"Email \"To\" address(es) not defined, message was not sent";

                    sbError.Append(errorMessage);

                    sbError.AppendLine();

                    EventLogWriter.LogErrorToEventLog(errorMessage, 116, ssModu);

                    logMessage = sbLog.ToString();

                    return false;
                }

                BodyBuilder bodyBuilder = new BodyBuilder();

                if (htmlBody)
                {
                    // Moves inline base64 images out of the HTML into builder attachments and sets
                    // HtmlBody; the plain-text branch sets only TextBody.
                    ProcessMessage(bodyBuilder, body);
                }
                else
                {
                    bodyBuilder.TextBody = body;
                }

                if (attachments != null)
                {
                    foreach (string attachment in attachments)
                    {
                        sbLog.AppendFormat("Attmaching file {0} to message", attachment);
                        
                        sbLog.AppendLine();

                        // MimeKit reads the file at this path when it is added, so a missing or
                        // unreadable file throws into the outer catch and the mail is not sent.
                        bodyBuilder.Attachments.Add(attachment);
                    }
                }

                // This must come after ProcessMessage and the attachment loop, because the MIME
                // tree is built from whatever the builder holds at this point.
                message.Body = bodyBuilder.ToMessageBody();

                sbLog.AppendFormat("HTML Body {0}", htmlBody);
                
                sbLog.AppendLine();

                sbLog.Append("Body (Text)");
                
                sbLog.AppendLine();
                
                // Receives everything the protocol logger writes during connect, authentication
                // and send. It is read back below while still inside the client's using block.
                MemoryStream ms = new MemoryStream();

                using (MailKit.Net.Smtp.SmtpClient smtpClient = new MailKit.Net.Smtp.SmtpClient(new ProtocolLogger(ms, false)))
                {
                    try
                    {
                        // Connect to the server, using StartTLS when SSL is required.

                        SecureSocketOptions sso = this.fSmtpRequiresSSL ? SecureSocketOptions.StartTls : SecureSocketOptions.Auto;

                        smtpClient.Connect(this.fSmtpServer, this.fSmtpPort, sso);

                        // Email servers like outlook.com will not allow you to use your default Windows credentials...

                        if (!string.IsNullOrWhiteSpace(this.fLogonUser))
                        {
                            // A blank logon user skips authentication entirely, so the server must
                            // accept unauthenticated submission in that case.
                            smtpClient.Authenticate(this.fLogonUser, this.fLogonPassword);
                        }

                        smtpClient.Send(message);

                        // Passing true sends QUIT so the server closes the session cleanly before
                        // the client is disposed.
                        smtpClient.Disconnect(true);

                        // The result is set only after Disconnect returns, so an exception thrown
                        // while disconnecting leaves it false even after Send has returned.
                        rc = true;

                        string sent = $"Mail sent from {from} to {to} via {this.fSmtpServer} user {this.fLogonUser}";

                        sbLog.Append(sent);

                        sbLog.AppendLine();

                        ErrorLogger.LogToEventLog(sent, 110, ssModu);
                    }
                    catch (Exception ex)
                    {
                        // This inner handler catches connection, authentication and send errors,
                        // so control still reaches the code below and the protocol log is captured
                        // for failed attempts too.
                        sbError.Append($"Error sending message: {ex.Message}");

                        sbError.AppendLine();

                        sbError.Append($"Exception: {ex}");

                        sbError.AppendLine();

                        sbError.Append($"Call stack: {ex.StackTrace}");

                        sbError.AppendLine();

                        errorMessage = sbError.ToString();

                        ErrorLogger2.LogErrorToEventLog(ex, sbError.ToString(), 115, ssModu);
                    }

                    // The logger has left the stream position at its end, so it is rewound before
                    // ReadToEnd or the log would come back empty.
                    ms.Position = 0;

                    using (StreamReader sr = new StreamReader(ms))
                    {
                        // The captured exchange is prefixed with the local time of capture, for
                        // example "14:03:22.517 protocol ...".
                        protocolLog = $"{DateTime.Now:HH:mm:ss.fff} protocol {sr.ReadToEnd()}";
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached for failures before the SMTP session, such as address parsing, image
                // processing or reading attachment files.
                sbError.Append($"Error sending message: {ex.Message}");

                sbError.AppendLine();

                sbError.Append($"Exception: {ex}");

                sbError.AppendLine();

                sbError.Append($"Call stack: {ex.StackTrace}");

                sbError.AppendLine();

                errorMessage = sbError.ToString();

                ErrorLogger2.LogErrorToEventLog(ex, sbError.ToString(), 115, ssModu);
            }
            finally
            {
                // Runs on both outcomes, so the caller gets the progress lines even when an
                // exception ended the send.
                logMessage = sbLog.ToString();
            }

            return rc;
        }

        /// <summary>
        /// Takes the same parameters as SendMail but sends through System.Net.Mail. Unlike
        /// SendMail, from must be a bare address here, since it is not parsed for a quoted display
        /// name.
        /// </summary>
        public bool SendMail_Old(string from, string fromDisplayName, string to, string cc, string bcc, string subject, string body, bool htmlBody, List<string> attachments, out string errorMessage, out string logMessage)
        {
            string sModu = "LanProt";

            bool rc = false;

            logMessage = string.Empty;
            errorMessage = string.Empty;

            // A disabled instance ignores the call and sends nothing.
            if (!fEnabled)
            {
                return rc;
            }

            StringBuilder sbLog = new StringBuilder();

            try
            {
                string s = $"SendMail() from {from} to {to} via {fSmtpServer}:{fSmtpPort} requires SSL {fSmtpRequiresSSL} user {fLogonUser}";

                sbLog.AppendLine(s);

                ErrorLogger.LogToEventLog(s, 105, sModu);

                // A fresh client is configured on every call from the current field values.
                fSmtp = new System.Net.Mail.SmtpClient();

                MailMessage mailMessage = new MailMessage();

                fSmtp.Host = fSmtpServer;
                fSmtp.Port = fSmtpPort;
                fSmtp.EnableSsl = fSmtpRequiresSSL;

                // Credentials are always attached, even when the logon user is empty, because
                // default Windows credentials are turned off on the next step.
                NetworkCredential myNetworkCredential = new NetworkCredential(fLogonUser, fLogonPassword);

                fSmtp.UseDefaultCredentials = false;

                fSmtp.Credentials = myNetworkCredential;

                MailAddress fromAddress = new MailAddress(from, fromDisplayName);

                mailMessage.From = fromAddress;

                char[] delimitWithChars = new char[] { ';', ',' };

                // The to string is not trimmed here, so a trailing delimiter leaves an empty
                // entry. MailAddressCollection.Add rejects an empty entry with an exception, which
                // the outer catch turns into a false result.
                foreach (string emailToAddress in to.Split(delimitWithChars))
                {
                    if (string.Compare(emailToAddress, "None", true) == 0) { continue; }

                    mailMessage.To.Add(emailToAddress);
                }

                if (!string.IsNullOrEmpty(cc))
                {
                    foreach (string emailCCAddress in cc.Split(delimitWithChars))
                    {
                        if (string.Compare(emailCCAddress, "None", true) == 0) { continue; }

                        mailMessage.CC.Add(emailCCAddress);
                    }
                }

                if (!string.IsNullOrEmpty(bcc))
                {
                    foreach (string emailBCCAddress in bcc.Split(delimitWithChars))
                    {
                        if (string.Compare(emailBCCAddress, "None", true) == 0) { continue; }

                        mailMessage.Bcc.Add(emailBCCAddress);
                    }
                }

                mailMessage.Subject = subject;

                // For HTML mail the body stays empty and the content travels in the alternate view
                // that ProcessMessage adds.
                mailMessage.Body = string.Empty;

                List<ImageData> imagesData = null;

                sbLog.AppendFormat("htmlBody {0}", htmlBody);

                sbLog.AppendLine();

                if (htmlBody)
				{
                    // Records each temporary image file Process creates, so the files can be
                    // deleted once the message has been sent.
                    imagesData = new List<ImageData>();

                    ProcessMessage(mailMessage, body, imagesData, sbLog);
				} 
                else
				{
                    // Plain-text bodies are sent as UTF-8 so non-ASCII characters survive.
                    mailMessage.BodyEncoding = Encoding.UTF8;

                    mailMessage.Body = body;
                }

                sbLog.Append("Message body processed");
                
                sbLog.AppendLine();

                if (attachments != null)
                {
                    foreach (string attachment in attachments)
                    {
                        sbLog.AppendFormat("Attmaching file {0} to message", attachment);

                        sbLog.AppendLine();

                        mailMessage.Attachments.Add(new Attachment(attachment));
                    }
                }

                // This call is synchronous and throws on any SMTP failure, which skips the rest of
                // the block, including the cleanup below.
                fSmtp.Send(mailMessage);

                rc = true;

                s = string.Format("Mail sent from {0} to {1} via {2} user {3}", from, to, fSmtpServer, fLogonUser);

                sbLog.Append(s);

                sbLog.AppendLine();

                ErrorLogger.LogToEventLog(s, 110, sModu);

                sbLog.Append("Releasing message resources");

                sbLog.AppendLine();

                // Disposing the attachments and linked resources closes the file streams they
                // hold. This must come before the temporary files are deleted, which would
                // otherwise fail while the files are still open.
                if (mailMessage.Attachments != null)
                {
                    mailMessage.Attachments.Dispose();
                }

                if (mailMessage.AlternateViews != null && mailMessage.AlternateViews.Count > 0)
                {
                    foreach (AlternateView alternateView in mailMessage.AlternateViews)
                    {
                        if (alternateView.LinkedResources != null)
                        {
                            foreach (LinkedResource linkedResource in alternateView.LinkedResources)
                            {
                                linkedResource.Dispose();
                            }

                            alternateView.LinkedResources.Clear();

                            alternateView.LinkedResources.Dispose();
                        }
                    }

                    mailMessage.AlternateViews.Dispose();
                }

                sbLog.Append("Deleting temporary image files");

                sbLog.AppendLine();

                if (imagesData != null && imagesData.Count > 0)
                {
                    foreach (ImageData imageData in imagesData)
                    {
                        // Each deletion is guarded on its own, so one locked or missing file is
                        // logged and the remaining files are still deleted.
                        try
                        {
                            File.Delete(imageData.imageFile);
                        }
                        catch (Exception ex)
                        {
                            ErrorLogger2.LogErrorToEventLog(ex, $"Error deleting file {imageData.imageFile}", 95, sModu);
                        }
                    }

                    imagesData.Clear();
                }
            }
            catch (Exception ex)
            {
                sbLog.Append($"Error {sModu} {ex.Message}");

                sbLog.AppendLine();

                sbLog.Append($"Error {sModu} {ex}");

                sbLog.AppendLine();

                // errorMessage is taken before the stack trace is appended, so the caller gets the
                // message and exception text, while logMessage and the event log also get the
                // trace.
                errorMessage = sbLog.ToString();

                sbLog.Append($"Error {sModu} {ex.StackTrace}");

                sbLog.AppendLine();

                ErrorLogger2.LogErrorToEventLog(ex, sbLog.ToString(), 115, sModu);
            }
            finally
            {
                logMessage = sbLog.ToString();
            }

            return rc;
        }

        /// <summary>
        /// Rewrites embedded images to cid references through Process, wraps the result in a UTF-8
        /// HTML view, and links each image file to that view by its content ID. Errors from Process
        /// are logged but do not stop the view from being built from the partly rewritten body. A
        /// failure building the view is only noted in sbLog, and the message is then sent without
        /// it.
        /// </summary>
        public void ProcessMessage(MailMessage mailMessage, string body, List<ImageData> imagesData, StringBuilder sbLog)
        {
            string sErr = null;

            string escapedBody = Process(body, imagesData, out sErr);

            if (!string.IsNullOrEmpty(sErr))
            {
                sbLog.Append(sErr);

                sbLog.AppendLine();
            }

            try
            {
                AlternateView alternateView = AlternateView.CreateAlternateViewFromString(escapedBody, Encoding.UTF8, MediaTypeNames.Text.Html);

                foreach (ImageData imageData in imagesData)
                {
                    alternateView.LinkedResources.Add(imageData.Resource);
                }

                mailMessage.AlternateViews.Add(alternateView);
            }
            catch (Exception ex)
            {
                sbLog.AppendFormat("Exception {0}", ex.Message);
            }
        }

        /// <summary>
        /// Wraps a file as an inline resource with content type image/jpeg whatever the file's real
        /// format is. The content ID is what a cid: reference in the HTML matches.
        /// </summary>
        public LinkedResource ProcessImage(string imageFile, string contentID)
		{
            LinkedResource lr = new LinkedResource(imageFile, "image/jpeg");
            lr.ContentId = contentID;
            return lr;
        }

        /// <summary>
        /// Like the path overload but takes the path from the ImageData entry and forces base64
        /// transfer encoding.
        /// </summary>
        public LinkedResource ProcessImage(ImageData id, string contentID)
        {
            LinkedResource lr = new LinkedResource(id.imageFile, "image/jpeg");
            lr.ContentId = contentID;
            lr.TransferEncoding = TransferEncoding.Base64;
            return lr;
        }

        private string Process(string body, List<SmtpSender.ImageData> imagesData, out string errorMessage)
		{
            // replace the embedded images with "cid:ID" so the images get attached under the given ID

            const string SRC_TOKEN = "src=\"file:///", END_SRC_TOKEN = "\"";
            const string END_DATA_TOKEN = "\"", CID_TOKEN = "src=\"cid:";

            errorMessage = string.Empty;

            string sFileName = null, sData = null;

            int iStartPos = 0, iEndPos = 0, iDataEndPos = 0, imageIndex = 1;

            try
            {
                while (iStartPos != -1)
                {
                    iStartPos = body.IndexOf(SRC_TOKEN);

                    if (iStartPos >= 0)
                    {
                        // find the end of the filename
                        iEndPos = body.IndexOf(END_SRC_TOKEN, iStartPos + SRC_TOKEN.Length);

                        // With no closing quote after the file name, the loop stops and leaves the
                        // rest of the body unchanged.
                        if (iEndPos <= 0) { break; }

                        sFileName = body.Substring(iStartPos + SRC_TOKEN.Length, iEndPos - (iStartPos + SRC_TOKEN.Length));

                        // With no quote after the data, IndexOf returns -1 and the Substring call
                        // below throws. The catch then ends processing with the error text.
                        iDataEndPos = body.IndexOf(END_DATA_TOKEN, iEndPos + END_SRC_TOKEN.Length);

                        sData = body.Substring(iEndPos + END_SRC_TOKEN.Length, iDataEndPos - (iEndPos + END_SRC_TOKEN.Length));

                        // Invalid base64 throws a FormatException here, which stops processing at
                        // this image. Images handled before it stay rewritten and listed.
                        byte[] imageBytes = Convert.FromBase64String(sData);

                        SmtpSender.ImageData id = new SmtpSender.ImageData();

                        // The entry is listed before its file is written, so imagesData is the
                        // record of every temporary file the caller has to delete.
                        imagesData.Add(id);

                        // The random name plus the index keeps temporary paths unique across calls
                        // and images, and the original name stays at the end so its extension is
                        // kept.
                        string sImageFile = string.Concat(Path.GetRandomFileName(), imageIndex.ToString(), ".", sFileName);

                        id.imageFile = Path.Combine(Path.GetTempPath(), sImageFile);

                        using (FileStream fs = File.Open(id.imageFile, FileMode.Create))
                        {
                            fs.Write(imageBytes, 0, imageBytes.Length);
                        }

                        string contentID = string.Concat("image", imageIndex.ToString());

                        LinkedResource lr = ProcessImage(id, contentID);

                        if (!(lr == null))
                        {
                            id.Resource = lr;
                        }

                        body = body.Replace(string.Concat(SRC_TOKEN, sFileName, END_SRC_TOKEN, sData, END_DATA_TOKEN), string.Concat(CID_TOKEN, contentID, END_DATA_TOKEN));

                        imageIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLogger2.LogErrorToEventLog(ex, "Error processing embedded images", 100, "Process");

                errorMessage = string.Concat(errorMessage, ex.Message);
            }

			return body;
		}

        private void ProcessMessage(MimeKit.BodyBuilder bodyBuilder, string body)
        {
            // replace the filenames with "cid:RANDOMID" so the images get attached under the given ID

            string SRC_START_TOKEN = "<img src=\"file://", SRC_END_TOKEN = "\">";

            var attachments = bodyBuilder.Attachments;

            Regex regex = new Regex(SRC_START_TOKEN + "(.*?)" + SRC_END_TOKEN, RegexOptions.IgnoreCase);

            // The matches come from the body as it was before the loop, so match.Index is an
            // offset into the original text even after replacements change body.
            foreach (Match match in regex.Matches(body))
            {
                string replace = match.Groups[1].Value;

                // Sources already in cid: form are left as they are.
                if (!replace.Contains("cid:"))
                {
                    string[] s = replace.Split(',');

                    byte[] secondPart = Convert.FromBase64String(s[1]);

                    MimeEntity attachment = attachments.Add($"image{match.Index}.jpeg", secondPart);

                    // A generated message-ID-style value serves as a unique content ID for the cid
                    // reference.
                    attachment.ContentId = MimeKit.Utils.MimeUtils.GenerateMessageId();

                    // Every occurrence of the captured source text is replaced by cid: plus the
                    // new content ID.
                    body = body.Replace(replace, string.Concat("cid:", attachment.ContentId));
                }
            }

            // HtmlBody is set only after every replacement, so the builder gets the fully
            // rewritten HTML.
            bodyBuilder.HtmlBody = body;
        }

        public string UserName
        {
            get { return fUserName; }
            set { fUserName = value; }
        }
        /// <summary>
        /// Gets or sets the user mail.
        /// </summary>
        /// <value>The email address.</value>
        public string UserEmail
        {
            get { return fUserEmail; }
            set { fUserEmail = value; }
        }

        /// <summary>
        /// Gets or sets the SMTP server.
        /// </summary>
        /// <value>The SMTP server name.</value>
        public string SmtpServer
        {
            get { return fSmtpServer; }
            set { fSmtpServer = value; }
        }

        /// <summary>
        /// Gets or sets the SMTP port.
        /// </summary>
        /// <value>The SMTP server's port number.</value>
        public int SmtpPort
        {
            get { return fSmtpPort; }
            set { fSmtpPort = value; }
        }

        /// <summary>
        /// Gets or sets the logon user.
        /// </summary>
        /// <value>The logon user.</value>
        public string LogonUser
        {
            // In SendMail a blank value skips authentication, while SendMail_Old always passes it
            // in a NetworkCredential.
            get { return fLogonUser; }
            set { fLogonUser = value; }
        }

        /// <summary>
        /// Gets or sets the logon password.
        /// </summary>
        /// <value>The logon password.</value>
        public string LogonPassword
        {
            get { return fLogonPassword; }
            set { fLogonPassword = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [SMTP requires SSL].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [SMTP requires SSL]; otherwise, <c>false</c>.
        /// </value>
        public bool SmtpRequiresSSL
        {
            // SendMail maps true to STARTTLS and false to MailKit's Auto choice, while
            // SendMail_Old copies it into EnableSsl.
            get { return fSmtpRequiresSSL; }
            set { fSmtpRequiresSSL = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether SMTP mail is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled
        {
            // Both send methods check this first and return false with empty outputs while it is
            // false.
            get { return fEnabled; }
            set { fEnabled = value; }
        }
        /// <summary>
        /// One entry per embedded image handled by Process, tying its temporary file to the linked
        /// resource built from it.
        /// </summary>
        public class ImageData
        {
            public MemoryStream Stream;
            public StreamWriter writer;
            /// <summary>
            /// Linked into the HTML view by ProcessMessage and disposed after sending in
            /// SendMail_Old.
            /// </summary>
            public LinkedResource Resource = null;
            /// <summary>
            /// The temporary file path that SendMail_Old deletes after the message is sent.
            /// </summary>
            public string imageFile;
        }
    }
}
