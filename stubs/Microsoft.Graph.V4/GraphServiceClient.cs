// Stand-in for the request builders of the Microsoft Graph client 4.x: the client, the delegate
// authentication provider, the drive, item, children and content builders and DriveItem, the
// members that QlmOneDrive calls. Each request goes to the base URL over HTTP, signed by the
// provider, and reads or writes the Graph JSON of a drive item.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Microsoft.Graph
{
    public interface IAuthenticationProvider
    {
        Task AuthenticateRequestAsync(HttpRequestMessage request);
    }

    public class DelegateAuthenticationProvider : IAuthenticationProvider
    {
        private readonly Func<HttpRequestMessage, Task> authenticateRequestAsyncDelegate;

        public DelegateAuthenticationProvider(Func<HttpRequestMessage, Task> authenticateRequestAsyncDelegate)
        {
            this.authenticateRequestAsyncDelegate = authenticateRequestAsyncDelegate;
        }

        public Task AuthenticateRequestAsync(HttpRequestMessage request)
        {
            return authenticateRequestAsyncDelegate(request);
        }
    }

    public class GraphServiceClient
    {
        private static readonly HttpClient Http = new HttpClient();

        public GraphServiceClient(string baseUrl, IAuthenticationProvider authenticationProvider)
        {
            BaseUrl = baseUrl.TrimEnd('/');
            AuthenticationProvider = authenticationProvider;
        }

        private string BaseUrl { get; }
        private IAuthenticationProvider AuthenticationProvider { get; }

        public UserRequestBuilder Me => new UserRequestBuilder(BaseUrl + "/me", this);
        public DriveRequestBuilder Drive => new DriveRequestBuilder(BaseUrl + "/drive", this);

        internal async Task<string> SendAsync(HttpMethod method, string url, HttpContent content)
        {
            using (HttpRequestMessage request = new HttpRequestMessage(method, url) { Content = content })
            {
                if (AuthenticationProvider != null)
                {
                    await AuthenticationProvider.AuthenticateRequestAsync(request).ConfigureAwait(false);
                }
                using (HttpResponseMessage response = await Http.SendAsync(request).ConfigureAwait(false))
                {
                    string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        throw new ServiceException(string.Format("{0} {1}: {2}", (int)response.StatusCode, response.ReasonPhrase, text));
                    }
                    return text;
                }
            }
        }
    }

    /// <summary>
    /// This stub's ServiceException holds only a text message made of the status code, reason
    /// phrase and body. The Graph client's ServiceException also exposes the status code and the
    /// parsed error as properties, so code running against this stub can read only Message.
    /// </summary>
    public class ServiceException : Exception
    {
        public ServiceException(string message) : base(message)
        {
        }
    }

    public abstract class BaseRequestBuilder
    {
        protected BaseRequestBuilder(string requestUrl, GraphServiceClient client)
        {
            RequestUrl = requestUrl;
            Client = client;
        }

        protected string RequestUrl { get; }
        protected GraphServiceClient Client { get; }
    }

    public class UserRequestBuilder : BaseRequestBuilder
    {
        public UserRequestBuilder(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public DriveRequestBuilder Drive => new DriveRequestBuilder(RequestUrl + "/drive", Client);
    }

    public class DriveRequestBuilder : BaseRequestBuilder
    {
        public DriveRequestBuilder(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public DriveItemRequestBuilder Root => new DriveItemRequestBuilder(RequestUrl + "/root", Client);

        public DriveItemsCollectionRequestBuilder Items => new DriveItemsCollectionRequestBuilder(RequestUrl + "/items", Client);
    }

    public class DriveItemsCollectionRequestBuilder : BaseRequestBuilder
    {
        public DriveItemsCollectionRequestBuilder(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public DriveItemRequestBuilder this[string id] => new DriveItemRequestBuilder(RequestUrl + "/" + Uri.EscapeDataString(id), Client);
    }

    public class DriveItemRequestBuilder : BaseRequestBuilder
    {
        public DriveItemRequestBuilder(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public DriveItemChildrenCollectionRequestBuilder Children => new DriveItemChildrenCollectionRequestBuilder(RequestUrl + "/children", Client);

        public DriveItemContentRequestBuilder Content => new DriveItemContentRequestBuilder(RequestUrl + "/content", Client);

        // The path is relative to this item, in the form root:/folder/file.txt:
        public DriveItemRequestBuilder ItemWithPath(string path)
        {
            return new DriveItemRequestBuilder(RequestUrl + ":/" + path.TrimStart('/') + ":", Client);
        }

        public DriveItemRequest Request()
        {
            return new DriveItemRequest(RequestUrl, Client);
        }
    }

    public class DriveItemRequest : BaseRequestBuilder
    {
        public DriveItemRequest(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public async Task<DriveItem> GetAsync()
        {
            return JsonConvert.DeserializeObject<DriveItem>(await Client.SendAsync(HttpMethod.Get, RequestUrl, null).ConfigureAwait(false));
        }
    }

    public class DriveItemChildrenCollectionRequestBuilder : BaseRequestBuilder
    {
        public DriveItemChildrenCollectionRequestBuilder(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public DriveItemChildrenCollectionRequest Request()
        {
            return new DriveItemChildrenCollectionRequest(RequestUrl, Client);
        }
    }

    public class DriveItemChildrenCollectionRequest : BaseRequestBuilder
    {
        public DriveItemChildrenCollectionRequest(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        // The first page of the children ("value" of the reply).
        public async Task<IList<DriveItem>> GetAsync()
        {
            JObject page = JObject.Parse(await Client.SendAsync(HttpMethod.Get, RequestUrl, null).ConfigureAwait(false));
            // The Graph client's GetAsync returns a collection page whose NextPageRequest fetches
            // the next page. This stub ignores "@odata.nextLink" and returns a plain list, so
            // children past the first page are never seen. A reply without "value" gives an empty
            // list.
            return page["value"]?.ToObject<List<DriveItem>>() ?? new List<DriveItem>();
        }
    }

    public class DriveItemContentRequestBuilder : BaseRequestBuilder
    {
        public DriveItemContentRequestBuilder(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public DriveItemContentRequest Request()
        {
            return new DriveItemContentRequest(RequestUrl, Client);
        }
    }

    public class DriveItemContentRequest : BaseRequestBuilder
    {
        public DriveItemContentRequest(string requestUrl, GraphServiceClient client) : base(requestUrl, client)
        {
        }

        public async Task<T> PutAsync<T>(Stream content)
        {
            StreamContent body = new StreamContent(content);
            body.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            return JsonConvert.DeserializeObject<T>(await Client.SendAsync(HttpMethod.Put, RequestUrl, body).ConfigureAwait(false));
        }
    }

    /// <summary>
    /// Only id, name and size are typed here. The Graph client's DriveItem has typed properties
    /// such as File, Folder and LastModifiedDateTime, but in this stub those values reach only
    /// AdditionalData, as raw JSON.
    /// </summary>
    public class DriveItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("size")]
        public long? Size { get; set; }

        // Every other property of the reply, such as "@microsoft.graph.downloadUrl".
        [JsonExtensionData]
        public IDictionary<string, object> AdditionalData { get; set; }
    }
}
