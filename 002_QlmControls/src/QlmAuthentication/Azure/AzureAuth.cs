using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Newtonsoft.Json.Linq;

namespace QlmAuthentication.Azure
{
    /// <summary>
    /// Microsoft (Azure AD) sign-in through MSAL, and the user's details from Microsoft Graph.
    /// </summary>
    public class AzureAuth
    {
        private static readonly string[] Scopes = { "User.Read" };
        private const string MeEndpoint = "https://graph.microsoft.com/v1.0/me";
        private readonly IPublicClientApplication application;

        public AzureAuth()
        {
        }

        public AzureAuth(string clientId, string tenant)
        {
            application = PublicClientApplicationBuilder.Create(clientId)
                .WithAuthority(AzureCloudInstance.AzurePublic, tenant)
                .WithRedirectUri("http://localhost")
                .Build();
        }

        /// <summary>
        /// Signs the user in (silently with a cached account, else in the browser)
        /// </summary>
        public async Task<AzureResponse> Authenticate()
        {
            AuthenticationResult result;
            IAccount account = (await application.GetAccountsAsync()).FirstOrDefault();
            try
            {
                result = await application.AcquireTokenSilent(Scopes, account).ExecuteAsync();
            }
            catch (MsalUiRequiredException)
            {
                result = await application.AcquireTokenInteractive(Scopes).WithPrompt(Prompt.SelectAccount).ExecuteAsync();
            }
            return new AzureResponse { Username = result.Account.Username, Environment = result.Account.Environment, AccessToken = result.AccessToken };
        }

        /// <summary>
        /// Removes the signed-in accounts from the token cache
        /// </summary>
        public async Task SignOut()
        {
            foreach (IAccount account in await application.GetAccountsAsync())
            {
                await application.RemoveAsync(account);
            }
        }

        /// <summary>
        /// The user that the access token belongs to
        /// </summary>
        public async Task<AzureResponse> GetUserInfo(string accessToken)
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
                JObject me = JObject.Parse(await client.GetStringAsync(MeEndpoint));
                return new AzureResponse { Username = (string)me["userPrincipalName"], AccessToken = accessToken };
            }
        }

        public string AccountEmail(AzureResponse response)
        {
            return response == null ? null : response.Username;
        }
    }
}
