// Stand-in for the Gmail API client (Google.Apis.Gmail.v1): the service, its send scope and the
// users.messages.send request, the members that SoGmailApi calls. The request goes out through
// the Google.Apis request machinery, so the credential in the initializer signs it.
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Google.Apis.Gmail.v1.Data;

namespace Google.Apis.Gmail.v1
{
    public class GmailService : BaseClientService
    {
        public GmailService(Initializer initializer) : base(initializer)
        {
            Users = new UsersResource(this);
        }

        public override IList<string> Features => new string[0];
        public override string Name => "gmail";
        public override string BaseUri => BaseUriOverride ?? "https://gmail.googleapis.com/";
        public override string BasePath => "";

        public virtual UsersResource Users { get; }

        public class Scope
        {
            public static string GmailSend = "https://www.googleapis.com/auth/gmail.send";
        }
    }

    /// <summary>
    /// Messages is the only resource given here; the library's UsersResource also has drafts,
    /// labels, threads and settings.
    /// </summary>
    public class UsersResource
    {
        public UsersResource(IClientService service)
        {
            Messages = new MessagesResource(service);
        }

        public virtual MessagesResource Messages { get; }

        public class MessagesResource
        {
            private readonly IClientService service;

            public MessagesResource(IClientService service)
            {
                this.service = service;
            }

            public virtual SendRequest Send(Message body, string userId)
            {
                return new SendRequest(service, body, userId);
            }

            public class SendRequest : ClientServiceRequest<Message>
            {
                private readonly Message body;

                public SendRequest(IClientService service, Message body, string userId) : base(service)
                {
                    UserId = userId;
                    this.body = body;
                    InitParameters();
                }

                [RequestParameter("userId", RequestParameterType.Path)]
                public virtual string UserId { get; private set; }

                protected override object GetBody() => body;
                public override string MethodName => "send";
                public override string HttpMethod => "POST";
                public override string RestPath => "gmail/v1/users/{userId}/messages/send";

                protected override void InitParameters()
                {
                    base.InitParameters();
                    RequestParameters.Add("userId", new Parameter { Name = "userId", IsRequired = true, ParameterType = "path" });
                }
            }
        }
    }
}

namespace Google.Apis.Gmail.v1.Data
{
    /// <summary>
    /// Only raw, labelIds and ETag are modelled, while the library's Message also carries id,
    /// threadId, payload, snippet and other fields that this stub neither sends nor reads back.
    /// </summary>
    public class Message : IDirectResponseSchema
    {
        [Newtonsoft.Json.JsonProperty("raw")]
        public virtual string Raw { get; set; }

        [Newtonsoft.Json.JsonProperty("labelIds")]
        public virtual IList<string> LabelIds { get; set; }

        public virtual string ETag { get; set; }
    }
}
