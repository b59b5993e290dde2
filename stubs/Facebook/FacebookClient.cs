// Stand-in for the Facebook client library: FacebookClient (Graph API GET, login URL, OAuth
// callback parsing), FacebookOAuthResult and FacebookApiException, the members that FacebookAuth
// calls. Requests go to the Graph API over HTTPS; replies are JSON objects read through dynamic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    public class FacebookClient
    {
        private const string GraphUrl = "https://graph.facebook.com";
        private const string DialogUrl = "https://www.facebook.com/dialog/oauth";

        public FacebookClient()
        {
        }

        public FacebookClient(string accessToken)
        {
            AccessToken = accessToken;
        }

        public string AccessToken { get; }

        /// <summary>
        /// GETs a Graph API path with the access token and returns the reply as a dynamic JSON object.
        /// </summary>
        public object Get(string path)
        {
            string url = GraphUrl + (path.StartsWith("/") ? path : "/" + path);
            if (!string.IsNullOrEmpty(AccessToken))
            {
                url += (url.Contains("?") ? "&" : "?") + "access_token=" + Uri.EscapeDataString(AccessToken);
            }
            string text;
            using (HttpClient client = new HttpClient())
            {
                text = client.GetStringAsync(url).GetAwaiter().GetResult();
            }
            JObject reply = JObject.Parse(text);
            if (reply["error"] is JObject error)
            {
                throw new FacebookApiException((string)error["message"]);
            }
            return reply;
        }

        /// <summary>
        /// The OAuth dialog URL for the public properties of parameters (client_id, redirect_uri, scope, ...).
        /// </summary>
        public Uri GetLoginUrl(object parameters)
        {
            IEnumerable<string> pairs = parameters.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => new { p.Name, Value = p.GetValue(parameters, null) })
                .Where(p => p.Value != null)
                .Select(p => p.Name + "=" + Uri.EscapeDataString(p.Value.ToString()));
            return new Uri(DialogUrl + "?" + string.Join("&", pairs));
        }

        /// <summary>
        /// Reads the OAuth result from the redirect URL: its fragment or query holds either
        /// access_token or error.
        /// </summary>
        public bool TryParseOAuthCallbackUrl(Uri url, out FacebookOAuthResult facebookOAuthResult)
        {
            facebookOAuthResult = null;
            string data = url.Fragment.Length > 1 ? url.Fragment.Substring(1) : url.Query.TrimStart('?');
            Dictionary<string, string> values = data.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : string.Empty);
            if (!values.ContainsKey("access_token") && !values.ContainsKey("error"))
            {
                return false;
            }
            values.TryGetValue("access_token", out string accessToken);
            values.TryGetValue("error", out string error);
            facebookOAuthResult = new FacebookOAuthResult(accessToken, error);
            return true;
        }
    }

    public class FacebookOAuthResult
    {
        public FacebookOAuthResult(string accessToken, string error)
        {
            AccessToken = accessToken;
            Error = error;
        }

        public string AccessToken { get; }
        public string Error { get; }
        public bool IsSuccess => string.IsNullOrEmpty(Error) && !string.IsNullOrEmpty(AccessToken);
    }

    public class FacebookApiException : Exception
    {
        public FacebookApiException(string message) : base(message)
        {
        }
    }
}
