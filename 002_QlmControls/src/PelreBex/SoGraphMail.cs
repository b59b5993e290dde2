using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http.Headers;

using Microsoft.Graph;
using Microsoft.Graph.Users;
using Microsoft.Graph.Users.Item.SendMail;
using Microsoft.Graph.Models;

using Microsoft.Identity.Client;

using System.Net.Http;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using Microsoft.Kiota.Abstractions;

namespace PelreBex
{
    ///<Summary>
    ///
    /// Sends emails using Microsoft Graph API <br />
    /// For more details please go to Microsoft Graph API: https://learn.microsoft.com/en-us/graph/tutorials/dotnet <br />
    /// 
    ///</Summary>
    public class SoGraphMail
    {
        #region properties
        //
        //  To send email from a service principal of an Azure Entra ID application, you can use either the application permission Mail.Send 
        //  or the delegated Mail.Send.Shared
        //

        // https://learn.microsoft.com/en-us/graph/sdks/choose-authentication-providers?tabs=CS#client-credentials-provider
        // https://learn.microsoft.com/en-us/graph/sdks/choose-authentication-providers?tabs=CS#on-behalf-of-provider
        // https://learn.microsoft.com/en-us/graph/auth-v2-user

        // ACTIVATION or SOGRAPHMAIL API (Using Microsoft Graph API C# SDK)
        public static string MICROSOFT_GRAPH_API 				= "microsoftgraphapi_activation";
        public static string MICROSOFT_GRAPH_API_CLIENT_ID		= "YOUR_CLIENT_ID";
        public static string MICROSOFT_GRAPH_API_TENANT_ID		= "YOUR_TENANT_ID";
        public static string MICROSOFT_GRAPH_API_CLIENT_SECRET	= "YOUR_CLIENT_SECRET";
        public static string MICROSOFT_GRAPH_API_SENDER_EMAIL	= "sender@mail.example";
        public static string MICROSOFT_GRAPH_API_IMAGE_HANLDING = "embed_content";

        /// <summary>
        /// Total number of send attempts, counting the first one, not the number of retries.
        /// </summary>
        private const int MaxAttempts = 5;
        /// <summary>
        /// Upper bound for any single wait between attempts, whether requested by the service or
        /// computed by backoff.
        /// </summary>
        private static readonly TimeSpan LimitedDelayBecauseOfThrottling = TimeSpan.FromSeconds(60);

        private string clientId 		  = "";
        private string tenantId 		  = "";
        private string clientSecret 	  = "";
        private string senderEmail 		  = "";
        /// <summary>
        /// InlineContentId turns data-URI images into cid attachments before sending; any other
        /// value sends the body as given.
        /// </summary>
        private ImagesEmbedding imageHandling = ImagesEmbedding.InlineContentId;

        #endregion

        ///<Summary>
        /// Constructor
        ///</Summary>
        public SoGraphMail()
        {
        }

        #region MS Graph API methods

        ///<Summary>
        ///
        /// Constructor using Microsoft Graph API 
        /// 
        /// For test purposes  you can use the MICROSOFT_GRAPH_API variables
        /// 
        /// For Microsoft Graph API Reference visit: https://learn.microsoft.com/en-us/graph/tutorials/dotnet
        /// You should create you own Azure Account authentication providers through "App registrations"
        /// 
        ///</Summary>
        public SoGraphMail(string _clientId, string _tenantId, string _clientSecret, string _senderEmail, ImagesEmbedding imageHandling)
        {
            // A null argument throws NullReferenceException here; the properties below behave the
            // same way on a null assignment.
            clientId = _clientId.Trim();
            tenantId = _tenantId.Trim();
            clientSecret = _clientSecret.Trim();

            senderEmail = _senderEmail.Trim();
            this.imageHandling = imageHandling;
        }

        ///<Summary>
        /// Validate if all settings for Microsoft Graph API were entered
        ///</Summary>
        public bool ValidateSettings()
        {
            // check
            if ((String.IsNullOrWhiteSpace(clientId)) ||
                (String.IsNullOrWhiteSpace(tenantId)) ||
                (String.IsNullOrWhiteSpace(clientSecret)) ||
                (String.IsNullOrWhiteSpace(senderEmail)))
            {
                return false;
            }
            return true;
        }

        /// Id of the client instance requesting Microsoft Graph API.
        public string ClientID { get => clientId; set => clientId = value.Trim(); }

        /// Id of the tenant, where the client application is registered in Microsoft Graph API.
        public string TenantID { get => tenantId; set => tenantId = value.Trim(); }

        /// Secret of the client application registered in Microsoft Graph API.
        public string ClientSecret { get => clientSecret; set => clientSecret = value.Trim(); }

        /// Microsoft Graph API email that will send the email message
        public string SenderEmail { get => senderEmail; set => senderEmail = value.Trim(); }

        /// Email to speficy if the image of the body message should be embedded using ContentId attachments or encoded data on body message (inlines images)
        public ImagesEmbedding ImageHandling { get => imageHandling; set => imageHandling = value; }


        /// <summary>
        /// Splits on ';' and ','. Entries are not trimmed here, so spaces around addresses survive
        /// until GetMailRecipients trims them. Returns null for a null, empty or blank input.
        /// </summary>
        private List<string> SplitEmails(string emails)
        {
            if (String.IsNullOrWhiteSpace(emails))
            {
                return null;
            }
            string[] strArray = emails.Split(new char[2]
            {
                ';',
                ','
            });
            if (strArray == null || strArray.Length == 0)
            {
                return null;
            }
            List<string> emailsList = ((IEnumerable<string>)strArray).ToList();
            // Any entry containing '#' is dropped, as are blank entries left by a trailing or
            // doubled separator, such as "a@x;".
            emailsList.RemoveAll(x => String.IsNullOrWhiteSpace(x) || x.Contains("#", StringComparison.OrdinalIgnoreCase));
            return emailsList;
        }



        ///<Summary>
        ///
        /// Send Email using Microsoft Graph API. <br />
        /// 
        /// populates toRecipients,ccRecipients and bccRecipients as single emails or array of emails separated by ";" or ","
        /// 
        /// For more details please go to Microsoft Graph API: https://learn.microsoft.com/en-us/graph/tutorials/dotnet <br />
        /// 
        ///</Summary>
        public SoSendMailResult SendMail(string fromEmail, string recipients, string ccRecipients, string bccRecipients, string subject, string body, List<string> attachments)
        {
            List<string> toRecipient = SplitEmails(recipients);
            List<string> ccRecipient = SplitEmails(ccRecipients);
            List<string> bccRecipient = SplitEmails(bccRecipients);

            // Blocks on the async send with .Result; the inner awaits use ConfigureAwait(false),
            // which avoids resuming on a captured synchronisation context.
            return SendMailAsync(fromEmail, toRecipient, ccRecipient, bccRecipient, subject, body, attachments).Result;
        }


        ///<Summary>
        ///
        /// Send Email using Microsoft Graph API. <br />
        /// 
        /// populates toRecipients,ccRecipients and bccRecipients as lists of emails
        /// 
        /// For more details please go to Microsoft Graph API: https://learn.microsoft.com/en-us/graph/tutorials/dotnet <br />
        /// 
        ///</Summary>
        public SoSendMailResult SendMail(string fromEmail, List<string> toRecipient, List<string> ccRecipient, List<string> bccRecipient, string subject, string body, List<string> attachments)
        {
            return SendMailAsync(fromEmail, toRecipient, ccRecipient, bccRecipient, subject, body, attachments).Result;
        }


        /// <summary>
        /// Accepts "Name &lt;addr&gt;" or a bare address. For "Jo &lt;jo@x&gt;" the name is "Jo"
        /// and the address is taken between '&lt;' and the last character, which assumes the entry
        /// ends with '&gt;'.
        /// </summary>
        private List<Recipient> GetMailRecipients(List<string> toList)
        {
            if (toList == null)
            {
                return null;
            }

            List<Recipient> recipientList = new List<Recipient>();

            foreach (string address in toList)
            {
                string name = string.Empty;
                string trimmedAddress = address.Trim();
                string emailAddress = trimmedAddress;

                int idx = trimmedAddress.IndexOf('<');
                if (idx != -1)
                {
                    try
                    {
                        name = trimmedAddress.Substring(0, idx).Trim();
                        // When '<' is the last character the length becomes negative and Substring
                        // throws; the catch then falls back to the untrimmed raw entry.
                        emailAddress = trimmedAddress.Substring(idx + 1, trimmedAddress.Length - idx - 2).Trim();
                    }
                    catch
                    {
                        emailAddress = address;
                    }
                }

                Microsoft.Graph.Models.Recipient to = new Microsoft.Graph.Models.Recipient
                {
                    EmailAddress = new EmailAddress
                    {
                        Address = emailAddress
                    }
                };

                if (!String.IsNullOrWhiteSpace(name))
                {
                    to.EmailAddress.Name = name;
                }

                recipientList.Add(to);
            }

            return recipientList;
        }

        /// <summary>
        /// Errors are reported through the result instead of thrown: result is true only when the
        /// send succeeds, and errorMessage may hold a warning about images or attachments even
        /// then.
        /// </summary>
        private async Task<SoSendMailResult> SendMailAsync(string fromEmail, List<string> toRecipient, List<string> ccRecipient, List<string> bccRecipient, string subject, string body, List<string> attachments)
        {
            List<Microsoft.Graph.Models.Attachment> attachmentList = null;
            List<Microsoft.Graph.Models.Attachment> imagesFound = null;

            SoSendMailResult retResult = new SoSendMailResult();
            retResult.errorMessage = String.Empty;
            retResult.result = false;

            // check Microsoft Graph API settings have been entered
            if ( (String.IsNullOrWhiteSpace(clientId)) ||
                 (String.IsNullOrWhiteSpace(tenantId)) ||
                 (String.IsNullOrWhiteSpace(clientSecret)) ||
                 (String.IsNullOrWhiteSpace(fromEmail)) )
            {
                retResult.errorMessage = "One or more Microsoft Graph API settings are missing";
                return retResult;
            }

            // fromEmail overwrites the configured sender for this and all later calls on the
            // instance, so the SenderEmail property afterwards reflects the last send.
            senderEmail = fromEmail;

            // scopes requested from micorsoft graph API
            string[] scopes = new[] { "https://graph.microsoft.com/.default" };

            // In case the image handling was set to attachments, extract the embedded images found in the html message
            if (imageHandling == ImagesEmbedding.InlineContentId)
            {
                try
                {
                    // A failure here is recorded but does not stop the send. The body keeps its
                    // data-URI images, because the ref rewrite only happens at the end of
                    // FetchResourcesFromImages.
                    imagesFound = FetchResourcesFromImages(ref body);
                }
                catch (Exception ex)
                {
                    retResult.errorMessage = ex.GetBaseException().ToString();
                }
            }

            // Populate receipients
            List<Recipient> toRecipientList = GetMailRecipients(toRecipient);
            List<Recipient> ccRecipientList = GetMailRecipients(ccRecipient);
            List<Recipient> bccRecipientList = GetMailRecipients(bccRecipient);

            var message = new Microsoft.Graph.Models.Message
            {
                Subject = subject,
                Body = new Microsoft.Graph.Models.ItemBody
                {
                    ContentType = Microsoft.Graph.Models.BodyType.Html,
                    Content = body
                },
                ToRecipients = toRecipientList,
                CcRecipients = ccRecipientList,
                BccRecipients = bccRecipientList
            };

            // Add attachment
            if (attachments != null)
            {
                try
                {                        
                    attachmentList = new List<Microsoft.Graph.Models.Attachment>();                        
                    
                    foreach (string attach in attachments)
                    {
                        if (!string.IsNullOrWhiteSpace(attach))
                        {                                
                            // Files that yield null bytes are skipped silently. An exception while
                            // reading any file discards all file attachments, because
                            // message.Attachments is assigned only after the loop completes.
                            byte[] rawData = IFA.Util.ReadFileBytes(attach);
                            if (rawData != null)
                            {
                                attachmentList.Add(
                                    new Microsoft.Graph.Models.FileAttachment
                                    {                                            
                                        ContentBytes = rawData,
                                        Name = System.IO.Path.GetFileName(attach)
                                    });
                            }
                        }
                    }

                    message.Attachments = attachmentList;
                }
                catch (Exception ex)
                {
                    retResult.errorMessage = String.Format("Could not include some attachments: {0}", ex.GetBaseException().ToString());
                }
            }

            // add images embedded as attachments
            if (imagesFound != null)
            {
                // Inline images are appended after file attachments, and the list is created here
                // when there were no file attachments or when reading them failed.
                if (message.Attachments == null)
                {
                    message.Attachments = new List<Microsoft.Graph.Models.Attachment>();
                }                    

                foreach ( Microsoft.Graph.Models.Attachment resourceAttch in imagesFound)
                {
                    message.Attachments.Add(resourceAttch);
                }
            }

            try
            {
                // create client certitials to obtain access token
                var _ConfidentialClientApp = ConfidentialClientApplicationBuilder.Create(clientId)
                    .WithClientSecret(clientSecret)
                    .WithAuthority(new Uri(string.Format("https://login.microsoftonline.com/{0}", tenantId)), true)
                    .Build();

                // get access token
                var authResult = await _ConfidentialClientApp.AcquireTokenForClient(scopes).ExecuteAsync().ConfigureAwait(false);
                var _accessToken = authResult.AccessToken;

                // using GraphServiceClient from nuget "Microsoft.Graph"  (find a reference here: https://learn.microsoft.com/en-us/graph/sdks/choose-authentication-providers?tabs=CS#client-certificate-provider)
                var httpClient = new HttpClient();
                // The base address must end without a trailing slash for the SDK's relative paths
                // to resolve under v1.0.
                httpClient.BaseAddress = new Uri("https://graph.microsoft.com/v1.0");

                // Set Authorization
                httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", _accessToken);

                // The bearer header is fixed on this HttpClient, so the token is not refreshed
                // during retries; a new client and token are created on every send.
                var graphClient = new GraphServiceClient(httpClient, null, null);

                await SendMailResilient(graphClient, senderEmail, message).ConfigureAwait(false);

                retResult.result = true;
            }
            catch (Exception authEx)
            {
                retResult.errorMessage = authEx.GetBaseException().ToString();
            }

            return retResult;

        }

        // for throttling HTTP codes, resend message after waiting the interval requested by the service
        private async Task SendMailResilient(GraphServiceClient graph, string sender, Microsoft.Graph.Models.Message message)
        {
            // The loop has no exit condition of its own; it ends only by returning on success or
            // by a rethrow from a catch block, which the attempt count guarantees by MaxAttempts.
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    // The same Message object is posted on every attempt, so it must not be
                    // changed between retries.
                    await graph
                        .Users[sender]
                        .SendMail
                        .PostAsync(new Microsoft.Graph.Users.Item.SendMail.SendMailPostRequestBody
                         {
                             Message = message,
                             SaveToSentItems = true
                         }).ConfigureAwait(false);

                    return; // success
                }
                catch (Microsoft.Kiota.Abstractions.ApiException rex) 
                {                    
                    // Non-throttle statuses are rethrown on the first attempt, so a rejected
                    // message is not sent again.
                    if (attempt >= MaxAttempts || !isThrottleStatusCode(rex.ResponseStatusCode))
                    {
                        throw; // rethrow
                    }
                }
                catch (HttpRequestException)
                {
                    // On .NET Framework this exception carries no HTTP status (a dropped
                    // connection and the like), so it is never retried.
                    throw; // rethrow
                }

                // The delay is always computed from the attempt number alone, since no response
                // headers are passed: attempts 1 to 4 wait 1, 2, 4 and 8 seconds, and the fifth
                // failure is rethrown without waiting.
                await Task.Delay(GetRetryDelay(null, attempt)).ConfigureAwait(false);
            }
        }

        private static bool isThrottleStatusCode(int statusCode)
        {
            switch (statusCode)
            {
                case 429: // TooManyRequests
                case 503: // ServiceUnavailable
                case 504: // GatewayTimeout
                    return true;
                default:
                    return false;
            }
        }

        #region helper utility handling throttling apllied by microsoft graph service

        /// <summary>
        /// A Retry-After delta takes precedence over a Retry-After date; a zero or past value falls
        /// through to exponential backoff, and every result is capped by ClampDelay.
        /// </summary>
        private static TimeSpan GetRetryDelay(HttpResponseHeaders headers, int attempt)
        {
            RetryConditionHeaderValue retry = headers?.RetryAfter;

            if (retry != null)
            {
                // number of seconds provided by the service
                if (retry.Delta != null && retry.Delta.Value > TimeSpan.Zero)
                {
                    return ClampDelay(retry.Delta.Value);
                }

                if (retry.Date != null)
                {
                    DateTimeOffset absolute = retry.Date.Value;
                    TimeSpan fromDate = absolute - DateTimeOffset.UtcNow;

                    // Do not wait negative or past-now durations
                    if (fromDate > TimeSpan.Zero)
                    {
                        return ClampDelay(fromDate);
                    }
                }
            }

            // Exponential backoff fallback: 1, 2, 4, 8, 16...
            return ClampDelay(TimeSpan.FromSeconds(Math.Pow(2, attempt - 1)));
        }

        /// <summary>
        /// Caps every wait at 60 seconds; shorter requests pass through unchanged.
        /// </summary>
        private static TimeSpan ClampDelay(TimeSpan requestedDelay)
        {
            // Avoid waiting forever or absurdly long
            if (requestedDelay > LimitedDelayBecauseOfThrottling)
            {
                return LimitedDelayBecauseOfThrottling;
            }

            return requestedDelay;
        }


        /// <summary>
        /// Rewrites body in place: each img whose src is a base64 data URI becomes an inline
        /// attachment with a new GUID as content id, and its src is replaced by "cid:" plus that
        /// GUID so the HTML points at the attachment. Returns null when the body has no img tags at
        /// all, and an empty list when none carry data URIs.
        /// </summary>
        private List<Attachment> FetchResourcesFromImages(ref string body)
        {
            HtmlDocument doc = new HtmlDocument();

            doc.LoadHtml(body);

            HtmlNodeCollection imageNodes = doc.DocumentNode.SelectNodes("//img");

            if (imageNodes == null)
            {
                return null;
            }

            List<Attachment> resourcesFound = new List<Attachment>();

            if (imageNodes != null)
            {
                foreach (var imageNode in imageNodes)
                {
                    if (imageNode.Attributes["src"] != null)
                    {
                        string base64Data = imageNode.Attributes["src"].Value;
                        // Group 2 is everything after ";base64,", and group 1 is the image
                        // subtype, so "data:image/png;base64,AAAA" gives content type "image/png".
                        // A src that is an ordinary URL yields an empty match and is left
                        // untouched.
                        string imgData = Regex.Match(base64Data, @"data:image/(.*?);base64,(.*)").Groups["2"].Value;

                        if (imgData != "")
                        {
                            Guid ranGUID = Guid.NewGuid();
                            string ranGUIDString = ranGUID.ToString();

                            // Invalid base64 throws FormatException here, which aborts the whole
                            // method; the caller then sends the body unchanged with no inline
                            // images.
                            byte[] imageBytes = Convert.FromBase64String(imgData);
                            string contentType = "image/" + Regex.Match(base64Data, @"data:image/(.*?);base64,(.*)").Groups["1"].Value;

                            if (imageBytes != null)
                            {
                                resourcesFound.Add(new Microsoft.Graph.Models.FileAttachment
                                {
                                    ContentBytes = imageBytes,
                                    ContentId = ranGUIDString,                    // use same URL CID for HTML img tag
                                    ContentType = contentType,
                                    Name = "image",
                                    IsInline = true,                              // important
                                    Size = imageBytes.Length
                                });
                            }

                            imageNode.SetAttributeValue("src", String.Format("cid:{0}", ranGUIDString));
                        }
                    }
                }
            }

            // Serialising the whole document is required even when nothing matched, because
            // HtmlAgilityPack may normalise the markup.
            body = doc.DocumentNode.OuterHtml;
            return resourcesFound;
        }

        #endregion

        #endregion


    }

}
