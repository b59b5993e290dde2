using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Facebook;

namespace QlmAuthentication.Facebook
{
    public static partial class FacebookAuth
    {
        /// <summary>
        /// Shows Facebook's sign-in page in a browser window and returns the user's details once
        /// Facebook redirects to redirectUri with the access token; null when the window is closed
        /// or the sign-in fails.
        /// </summary>
        public static async Task<FacebookResponse> Authenticate(string appId, string extendedPermissions, string redirectUri)
        {
            FacebookClient client = new FacebookClient();
            Uri loginUrl = client.GetLoginUrl(new { client_id = appId, redirect_uri = redirectUri, response_type = "token", scope = extendedPermissions });
            FacebookOAuthResult result = null;
            using (Form form = new Form())
            using (WebBrowser browser = new WebBrowser())
            {
                form.Width = 600;
                form.Height = 700;
                form.StartPosition = FormStartPosition.CenterScreen;
                browser.Dock = DockStyle.Fill;
                browser.Navigated += (sender, e) =>
                {
                    if (client.TryParseOAuthCallbackUrl(e.Url, out result))
                    {
                        form.Close();
                    }
                };
                form.Controls.Add(browser);
                browser.Navigate(loginUrl);
                form.ShowDialog();
            }
            return await OAuthLogin(result);
        }

        public static string AccountEmail(FacebookResponse account)
        {
            return account == null ? null : account.Email;
        }
    }
}
