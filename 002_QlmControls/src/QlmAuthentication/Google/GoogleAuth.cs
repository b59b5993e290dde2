using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Auth.OAuth2.Flows;
using Newtonsoft.Json.Linq;

namespace QlmAuthentication.Google
{
    /// <summary>
    /// Google sign-in: the user signs in in the browser, and the profile comes from Google's user
    /// info endpoint.
    /// </summary>
    public static class GoogleAuth
    {
        /// <summary>
        /// What Google answered to the last failed profile request
        /// </summary>
        public static StringBuilder outputResult = new StringBuilder();

        private const string UserInfoEndpoint = "https://openidconnect.googleapis.com/v1/userinfo";

        /// <summary>
        /// Signs the user in through the browser (the answer comes back to a local listener) and
        /// returns the profile. A given authorizationEndpoint replaces Google's default one.
        /// </summary>
        public static async Task<GoogleResponse> Authenticate(string clientId, SecureString clientSecret, string authorizationEndpoint)
        {
            outputResult.Clear();
            string endpoint = string.IsNullOrEmpty(authorizationEndpoint) ? GoogleAuthConsts.OidcAuthorizationUrl : authorizationEndpoint;
            AuthorizationCodeFlow.Initializer initializer = new AuthorizationCodeFlow.Initializer(endpoint, GoogleAuthConsts.OidcTokenUrl)
            {
                ClientSecrets = new ClientSecrets { ClientId = clientId, ClientSecret = new NetworkCredential(string.Empty, clientSecret).Password },
                Scopes = new[] { "openid", "email", "profile" }
            };
            AuthorizationCodeInstalledApp app = new AuthorizationCodeInstalledApp(new AuthorizationCodeFlow(initializer), new LocalServerCodeReceiver());
            UserCredential credential = await app.AuthorizeAsync("user", CancellationToken.None);
            return await AccessGMailResourceAsync(credential.Token.AccessToken);
        }

        /// <summary>
        /// The profile of the user that the access token belongs to
        /// </summary>
        public static async Task<GoogleResponse> AccessGMailResourceAsync(string accessToken)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                HttpResponseMessage response = await client.GetAsync(UserInfoEndpoint);
                string text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    outputResult.Append(text);
                    return null;
                }
                JObject profile = JObject.Parse(text);
                GoogleResponse account = profile.ToObject<GoogleResponse>();
                account.Subject = (string)profile["sub"];
                account.access_token = accessToken;
                return account;
            }
        }

        public static string AccountEmail(GoogleResponse account)
        {
            return account == null ? null : account.email;
        }
    }
}
