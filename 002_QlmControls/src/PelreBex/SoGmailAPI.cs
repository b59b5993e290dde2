/*
 * Sends HTML mail through the Gmail API, either as a service account acting for a mailbox or as a
 * user who authorizes through a browser OAuth flow. A constructor or the properties fill one of
 * two credential sets: gmailCreds for the service-account path and m_clientSecrets for the OAuth
 * path. SendMail picks the path from m_useSericeAccount. Both paths build a System.Net.Mail
 * message, convert it to MIME with MimeKit, base64url-encode it into a Gmail Message and send it
 * as "me". The outcome comes back in SoSendMailResult: result is true only when the sent message's
 * labels include "SENT", and failures inside the send step become errorMessage text instead of
 * exceptions.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Gmail.v1;
using Google.Apis.Gmail.v1.Data;
using Google.Apis.Services;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PelreBex
{
    /// <summary>
    /// Each instance holds one sender's settings; SendMail reads the UseServiceAccount flag at call
    /// time, not at construction, to choose its credential set.
    /// </summary>
    public class SoGmailApi
    {

        public static string GMAIL_API = "hkps.pool.sks-keyservers.net";
        public static string GMAIL_API_CLIENT_ID = "keyserver.ubuntu.com";
        public static string GMAIL_API_CLIENT_SECRET = "pgp.mit.edu";
        public static string GMAIL_API_SENDER_EMAIL = "gnupg.net";
        public static string GMAIL_API_IMAGE_HANLDING = "gnupg.net";
        public static string GMAIL_API_USE_SERVICE_ACCOUNT = "gnupg.net";

        // defaults
        string m_credentialsFile;
        /// <summary>
        /// Chooses between the two send paths on every SendMail call; changing it through
        /// UseServiceAccount does not load the matching credential set.
        /// </summary>
        bool m_useSericeAccount;
        /// <summary>
        /// OAuth client id and secret handed to the browser authorization flow; rebuilt whenever
        /// ClientID or ClientSecret is set, or replaced by the contents of a credentials file.
        /// </summary>
        ClientSecrets m_clientSecrets;
        /// <summary>
        /// Service-account identity: client_email names the account and private_key signs its token
        /// request. Only a constructor running with useServiceAccount true fills it.
        /// </summary>
        GmailCredentials gmailCreds;

        /// <summary>
        /// Both send paths request only the permission to send mail.
        /// </summary>
        string[] Scopes = { GmailService.Scope.GmailSend };
        string ApplicationName = "SoGmail";
        string m_clientID = "";
        string m_clientSecret = "";
        string m_senderEmail = "";
        ImagesEmbedding m_imagesHandling = ImagesEmbedding.InlineContentId;


        /// <summary>
        /// Loads credentials from a JSON file. With useServiceAccount true the file is deserialized
        /// into gmailCreds; otherwise it is read as an OAuth client-secrets file into
        /// m_clientSecrets. A null or empty path loads nothing, and a missing or malformed file
        /// throws from the constructor. The id, secret and sender fields stay empty here, so
        /// ValidateSettings returns false for such an instance.
        /// </summary>
        public SoGmailApi(string credentialsFile, bool useServiceAccount)
        {
            m_credentialsFile = credentialsFile;
            m_useSericeAccount = useServiceAccount;

            if (!string.IsNullOrEmpty(credentialsFile))
            {
                if (useServiceAccount)
                {
                    // if YES then load the credentials.json file
                    // file name of the credentials.json file
                    using (StreamReader sr = new StreamReader(credentialsFile))
                    {
                        string json = sr.ReadToEnd();
                        // The JSON properties are mapped onto GmailCredentials members such as
                        // client_email and private_key, which the service path reads when it
                        // sends.
                        gmailCreds = Newtonsoft.Json.JsonConvert.DeserializeObject<GmailCredentials>(json);
                    }
                }
                else
                {
                    // when the secrets.json file
                    // file name of the credentials.json file
                    using (var stream = new FileStream(credentialsFile, FileMode.Open, FileAccess.Read))
                    {
                        // Only the client id and secret are kept from the file.
                        m_clientSecrets = GoogleClientSecrets.FromStream(stream).Secrets;
                    }
                }

            }
        }


        /// <summary>
        /// Builds the settings from separate values, each passed through keyval.ToString before it
        /// is stored. m_clientSecrets is built in both modes, so switching UseServiceAccount to
        /// false later still leaves an OAuth pair to use; gmailCreds is built only in service mode.
        /// </summary>
        public SoGmailApi(string clientID, 
            string clientSecret,
            string senderAddress,
            bool useServiceAccount, 
            ImagesEmbedding imageHandling)
        {
            m_useSericeAccount = useServiceAccount;
            m_clientID = keyval.ToString(clientID);
            m_clientSecret = keyval.ToString(clientSecret);
            m_senderEmail = keyval.ToString(senderAddress);
            m_imagesHandling = imageHandling;

            // For a service account, the sender address doubles as the credential's client e-mail
            // and the client secret is the account's private key.
            if (useServiceAccount)
            {
                // create new GmailCredentials
                gmailCreds = new GmailCredentials();
                gmailCreds.client_email = m_senderEmail;
                gmailCreds.client_id = m_clientID;
                gmailCreds.private_key = m_clientSecret;
            }

            ClientSecrets secret = new ClientSecrets();
            secret.ClientId = m_clientID;
            secret.ClientSecret = m_clientSecret;
            m_clientSecrets = secret;
        }


        /// <summary>
        /// Dispatches on m_useSericeAccount. The OAuth path is async and is blocked on with
        /// .Result, so the calling thread waits until the authorization and the send finish; the
        /// authorization alone can take up to its 60-second limit.
        /// </summary>
        public SoSendMailResult SendMail(
            string fromEmail,
            string recipients,
            string ccRecipients,
            string bccRecipients,
            string subject,
            string body,
            List<string> attachments)
        {
            if (m_useSericeAccount)
            {
                return SendMailFromService(
                    fromEmail,
                    recipients,
                    ccRecipients,
                    bccRecipients,
                    subject,
                    body,
                    attachments);
            }

            // Exceptions thrown before SendMailOAuth's try block, such as a rejected address or a
            // missing attachment, reach the caller wrapped in an AggregateException by .Result,
            // while the service path throws them unwrapped.
            return SendMailOAuth(
                fromEmail,
                recipients,
                ccRecipients,
                bccRecipients,
                subject,
                body,
                attachments).Result;
        }


        /// <summary>
        /// Send an email from a service account
        /// </summary>
        public SoSendMailResult SendMailFromService(
            string fromEmail,
            string recipients,
            string ccRecipients,
            string bccRecipients,
            string subject,
            string body,
            List<string> attachments)
        {
            // The result starts as a failure with no message; only a "SENT" label in the response
            // turns it into success.
            SoSendMailResult ret = new SoSendMailResult();

            ret.errorMessage = string.Empty;
            ret.result = false;

            // A leading byte-order mark character is stripped so it does not end up in the HTML
            // body.
            body = RemoveBom(body);

            // create a new MailMessage
            MailMessage mailMessage = new MailMessage();
            mailMessage.IsBodyHtml = true;
            mailMessage.Subject = subject;

            // fromEmail sets the From header; the mailbox the service account acts for is
            // m_senderEmail, set separately on the credential initializer.
            mailMessage.From = new MailAddress(fromEmail);

            // add body
            mailMessage.Body = body;

            // add attachments
            if (attachments != null)
            {
                foreach (string attachmentFile in attachments)
                {
                    // Each entry is a file path opened by Attachment; a missing file throws here,
                    // outside the try block.
                    mailMessage.Attachments.Add(new Attachment(attachmentFile));
                }
            }

            // add recipients
            string[] recipientsAll = recipients.Split(';',',');
            string recipient;
            for (int i = 0; i < recipientsAll.Length; i++)
            {
                recipient = recipientsAll[i];

                // Empty entries, left by a trailing or doubled ';' or ',', and entries that are
                // exactly "@" are skipped. Any other address MailAddress rejects throws before
                // the try block, so it reaches the caller rather than the result object.
                if (recipient.Length > 0 && string.Compare(recipient, "@", true) != 0)
                {
                    mailMessage.To.Add(new MailAddress(recipient));
                }
            }

            // CC and BCC are optional: null or empty strings add no addresses, and their entries
            // follow the same splitting and skipping rules as the To list.
            if(string.IsNullOrEmpty(ccRecipients) == false)
            {
                recipientsAll = ccRecipients.Split(';', ',');
                for (int i = 0; i < recipientsAll.Length; i++)
                {
                    recipient = recipientsAll[i];

                    if (recipient.Length > 0 && string.Compare(recipient, "@", true) != 0)
                    {
                        mailMessage.CC.Add(new MailAddress(recipient));
                    }
                }
            }

            if (string.IsNullOrEmpty(bccRecipients) == false)
            {
                recipientsAll = bccRecipients.Split(';', ',');
                for (int i = 0; i < recipientsAll.Length; i++)
                {
                    recipient = recipientsAll[i];

                    if (recipient.Length > 0 && string.Compare(recipient, "@", true) != 0)
                    {
                        mailMessage.Bcc.Add(new MailAddress(recipient));
                    }
                }
            }

            // now convert to a MimeMessage
            MimeMessage msg = MimeMessage.CreateFromMailMessage(mailMessage);
            Message message = new Message();
            // Gmail's Raw field takes the complete MIME text in base64url form; msg.ToString()
            // renders the headers, body and attachments as that text.
            message.Raw = Base64UrlEncode(msg.ToString());

            // From here on every failure, including token and HTTP errors, is caught and returned
            // in errorMessage instead of being thrown.
            try
            {
                // scope is suggested as : https://www.googleapis.com/auth/gmail.send"
                ServiceAccountCredential.Initializer initializer = new ServiceAccountCredential.Initializer(gmailCreds.client_email);
                // User is the mailbox the service account impersonates, and "me" in the Send call
                // refers to that user. With the file constructor m_senderEmail stays empty unless
                // SenderEmail is set.
                initializer.User = m_senderEmail;
                initializer.Scopes = new[] { GmailService.Scope.GmailSend };
                // FromPrivateKey parses the PEM key from gmailCreds to sign the token request. A
                // null gmailCreds, as when UseServiceAccount was switched on after a non-service
                // construction, fails at this point and is reported through the catch.
                ServiceAccountCredential serviceAccountCredential = new ServiceAccountCredential(
                   initializer.FromPrivateKey(gmailCreds.private_key));

                // Fetching the token first turns an authorization refusal into the explicit
                // "Access token failed!" message instead of a failure later in the send request.
                if (!serviceAccountCredential.RequestAccessTokenAsync(CancellationToken.None).Result)
                {
                    throw new InvalidOperationException("Access token failed!");
                }

                // create service instance
                BaseClientService.Initializer gmailInit = new BaseClientService.Initializer();
                gmailInit.HttpClientInitializer = serviceAccountCredential;
                gmailInit.ApplicationName = this.ApplicationName;
                var service = new GmailService(gmailInit);

                // Create a new message and send it
                var request = service.Users.Messages.Send(message, "me");

                // Execute runs synchronously and returns the stored Message with its assigned
                // label ids.
                var response = request.Execute();
                string responseMessage = string.Empty;

                // now check the response
                if (response.LabelIds.Count > 0)
                {
                    // Example: labels ["UNREAD", "SENT"] give result true and an empty message;
                    // labels ["UNREAD"] give result false and errorMessage "UNREAD ". An empty
                    // label list leaves result false and errorMessage empty.
                    foreach (string s in response.LabelIds)
                    {
                        if (s != "SENT")
                        {
                            responseMessage += s + " ";
                            continue;
                        }
                        ret.errorMessage = string.Empty;
                        ret.result = true;
                        break;
                    }

                    if (ret.result == false)
                    {
                        ret.errorMessage = responseMessage;
                        ret.result = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Unlike the OAuth path, this one appends the inner exception's message after a
                // space, which keeps the detail that wrapping exceptions would otherwise hide.
                ret.errorMessage = ex.Message;

                if (ex.InnerException != null)
                {
                    if (string.IsNullOrEmpty(ex.InnerException.Message) == false)
                    {
                        ret.errorMessage += " " + ex.InnerException.Message;
                    }
                }
            }		// end of catch

            return ret;
        }


        public static string RemoveBom(string body)
        {
            byte[] bomChars = Encoding.UTF8.GetPreamble();
            byte[] strChars = Encoding.UTF8.GetBytes(body);

            // Strings shorter than the preamble, including the empty string, cannot start with it.
            if (strChars.Length < bomChars.Length)
            {
                return body;
            }

            for (int i = 0; i < bomChars.Length; i++)
            {
                if (strChars[i] != bomChars[i])
                {
                    return body;
                }
            }
            // The fixed 3 is the length of the UTF-8 preamble compared above.
            return Encoding.UTF8.GetString(strChars, 3, strChars.Length - 3);
        }



        /// <summary>
        /// The OAuth form of the send builds the same MIME message as the service path, then gets a
        /// user credential through credentialTask and sends as that user. Rejected addresses and
        /// missing attachments throw before the try block and fault the returned task.
        /// </summary>
        public async Task<SoSendMailResult> SendMailOAuth(
            string fromEmail,
            string recipients,
            string ccRecipients,
            string bccRecipients,
            string subject,
            string body,
            List<string> attachments)
        {
            SoSendMailResult ret = new SoSendMailResult();

            ret.errorMessage = string.Empty;
            ret.result = false;

            if (body.StartsWith("cid:"))
            {
                body = body.Substring(1);
            }

            // Message building here repeats SendMailFromService; change both together so that both
            // paths keep sending the same content.
            MailMessage mailMessage = new MailMessage();
            mailMessage.IsBodyHtml = true;
            mailMessage.Subject = subject;

            mailMessage.From = new MailAddress(fromEmail);
            mailMessage.Body = body;

            if (attachments != null)
            {
                foreach (string attachmentFile in attachments)
                {
                    mailMessage.Attachments.Add(new Attachment(attachmentFile));
                }
            }

            // add recipients
            string[] recipientsAll = recipients.Split(';', ',');
            string recipient;
            for (int i = 0; i < recipientsAll.Length; i++)
            {
                recipient = recipientsAll[i];

                if (recipient.Length > 0 && string.Compare(recipient, "@", true) != 0)
                {
                    mailMessage.To.Add(new MailAddress(recipient));
                }
            }

            if (string.IsNullOrEmpty(ccRecipients) == false)
            {
                recipientsAll = ccRecipients.Split(';', ',');
                for (int i = 0; i < recipientsAll.Length; i++)
                {
                    recipient = recipientsAll[i];

                    if (recipient.Length > 0 && string.Compare(recipient, "@", true) != 0)
                    {
                        mailMessage.CC.Add(new MailAddress(recipient));
                    }
                }
            }

            if (string.IsNullOrEmpty(bccRecipients) == false)
            {
                recipientsAll = bccRecipients.Split(';', ',');
                for (int i = 0; i < recipientsAll.Length; i++)
                {
                    recipient = recipientsAll[i];

                    if (recipient.Length > 0 && string.Compare(recipient, "@", true) != 0)
                    {
                        mailMessage.Bcc.Add(new MailAddress(recipient));
                    }
                }
            }

            MimeMessage msg = MimeMessage.CreateFromMailMessage(mailMessage);


            Message message = new Message();

            // Encoding the mime message in base64Url (as required by Gmail API)
            message.Raw = Base64UrlEncode(msg.ToString());

            // Create credential
            try
            {
                // ConfigureAwait(false) lets the continuation run on a pool thread; because
                // SendMail blocks on .Result, resuming on a captured UI context would deadlock.
                // The 60-second limit bounds how long the user has to finish the browser consent.
                UserCredential credential = await credentialTask(m_clientSecrets, Scopes, TimeSpan.FromSeconds(60)).ConfigureAwait(false);

                // credentialTask returns null only on timeout; the exception raised here is caught
                // below and becomes the errorMessage "Could not validate credentials".
                if (credential == null)
                {
                    throw new InvalidOperationException("Could not validate credentials");
                }

                // Create Gmail API service.
                BaseClientService.Initializer gmailInit = new BaseClientService.Initializer();
                gmailInit.HttpClientInitializer = credential;
                gmailInit.ApplicationName = this.ApplicationName;

                var service = new GmailService(gmailInit);

                // Create a new message and send it
                var response = service.Users.Messages.Send(message, "me").Execute();

                // now check the response
                string de = string.Empty;

                // This uses the same label rule as the service path: success only when "SENT" is
                // among the labels; otherwise the other labels, joined by spaces, become the
                // error.
                if (response.LabelIds.Count > 0)
                {
                    foreach (string s in response.LabelIds)
                    {
                        if (s != "SENT")
                        {
                            de += s + " ";
                            continue;
                        }
                        ret.errorMessage = string.Empty;
                        ret.result = true;
                        break;
                    }

                    if (ret.result == false)
                    {
                        ret.errorMessage = de;
                        ret.result = false;
                    }
                }

            }
            catch (Exception ex)
            {
                // Only the outer exception message is kept here.
                ret.errorMessage = ex.Message;
            }  // end of catch

            return ret;
        }


        /// <summary>
        /// Checks only that the client id and secret are non-empty; it does not contact Google or
        /// look at gmailCreds, the sender address or a credentials file.
        /// </summary>
        public bool ValidateSettings()
        {
            if (string.IsNullOrEmpty(m_clientID)
                || string.IsNullOrEmpty(m_clientSecret))
            {
                return false;
            }

            return true;

        }


        /// <summary>
        /// Gmail requires base64url without padding: '+' and '/' become '-' and '_', and trailing
        /// '=' are dropped. Example: "a" encodes to "YQ==" and is returned as "YQ".
        /// </summary>
        private string Base64UrlEncode(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text))
             .Replace("+", "-")
             .Replace("/", "_")
             .Replace("=", "");
        }


        /// <summary>
        /// Runs the installed-application OAuth flow under a time limit. AuthorizeAsync reuses a
        /// token cached under the key "user" when one exists; otherwise it opens a browser for
        /// consent and caches the result. A timeout returns null instead of throwing, and other
        /// failures propagate to the caller's catch.
        /// </summary>
        static async Task<UserCredential> credentialTask(ClientSecrets secrets, string[] scopes, TimeSpan time)
        {
            UserCredential credential = null;
            using (var cts = new CancellationTokenSource())
            {
                // The timer starts before the cached-token lookup, so the limit covers the whole
                // authorization, including the user's time in the browser.
                cts.CancelAfter(time);
                var myDocs = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // The token cache lives in a fixed subfolder of the user's Documents folder;
                // deleting it forces a new consent on the next send.
                var fileDir = Path.Combine(myDocs, "InstallShield 2022\\Strings");

                try
                {
                    // The true argument makes FileDataStore treat fileDir as a full path rather
                    // than a name under the application data folder.
                    credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                        secrets,
                        scopes,
                        "user",
                        cts.Token,
                        new Google.Apis.Util.Store.FileDataStore(fileDir, true),
                        null).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    System.Diagnostics.Trace.WriteLine("WebAuth request timed out.");
                    credential = null;
                }
            }

            return credential;
        }


        //------------------------------------------------------------------------------
        #region properties

        public bool UseServiceAccount
        {
            // Switching the flag does not load credentials; the service path needs gmailCreds,
            // which only a constructor in service mode fills.
            get { return m_useSericeAccount; }
            set { m_useSericeAccount = value; }
        }

        public string ClientID
        {
            get { return m_clientID; }

            set
            {
                // Each setter rebuilds m_clientSecrets from both current values and replaces any
                // pair loaded from a file, so set both ClientID and ClientSecret to get a complete
                // pair.
                m_clientID = keyval.ToString(value);
                ClientSecrets secret = new ClientSecrets();
                secret.ClientId = m_clientID;
                secret.ClientSecret = m_clientSecret;
                m_clientSecrets = secret;
            }
        }


        public string ClientSecret
        {
            get { return m_clientSecret; }

            set
            {
                m_clientSecret = keyval.ToString(value);
                ClientSecrets secret = new ClientSecrets();
                secret.ClientId = m_clientID;
                secret.ClientSecret = m_clientSecret;
                m_clientSecrets = secret;
            }
        }

        public string SenderEmail
        {
            get { return m_senderEmail; }

            set
            {
                // On the service path this is also the mailbox the service account impersonates.
                m_senderEmail = keyval.ToString(value);
            }
        }


        public ImagesEmbedding ImageHandling
        {
            get { return m_imagesHandling; }
            set { m_imagesHandling = value; }
        }

        /// <summary>
        /// Setting a path always reads the file as an OAuth client-secrets file into
        /// m_clientSecrets, whatever UseServiceAccount says, and never fills gmailCreds; a null or
        /// empty path keeps the previous secrets.
        /// </summary>
        public string CredentialsFile
        {
            get { return m_credentialsFile; }

            set
            {
                m_credentialsFile = value;

                // if the credentials file is not empty,
                // then parse it into the client secrets

                if (string.IsNullOrEmpty(m_credentialsFile) == false)
                {
                    // file name of the credentials.json file
                    using (var stream = new FileStream(m_credentialsFile, FileMode.Open, FileAccess.Read))
                    {
                        // A missing or malformed file throws from the setter after
                        // m_credentialsFile has already been updated.
                        m_clientSecrets = GoogleClientSecrets.FromStream(stream).Secrets;
                    }
                }
            }
        }

        #endregion

    }
}
