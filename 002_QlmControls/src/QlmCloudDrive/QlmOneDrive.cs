/*
 * Supplies the authentication and URL helpers that the read and write methods of QlmOneDrive
 * depend on. The constructor blocks until OneDriveAuthToken has run an MSAL public-client flow,
 * trying a silent token for the first cached account and falling back to interactive sign-in, and
 * stores the outcome in authResult. MSAL's user token cache is persisted in the file named by
 * CacheFilePath, encrypted with DPAPI for the current Windows user, and the before-access and
 * after-access callbacks share one static lock. The two request callbacks place authResult's token
 * in a Bearer header. The private URL helpers detect sharing links, rebuild them into request
 * addresses and pick a file name from their path.
 */
extern alias GraphV4;
using GraphV4::Microsoft.Graph;
using Microsoft.Identity.Client;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace QlmCloudDrive
{
    /// <summary>
    /// QlmOneDrive
    /// </summary>
    public partial class QlmOneDrive : QlmCloudDrive
    {
        #region Public Fields
        /// <summary>
        /// OneDrive authentication result
        /// </summary>
        public AuthenticationResult authResult;

        /// <summary>
        /// OneDrive cache file path
        /// </summary>
        public static readonly string CacheFilePath = QlmLicenseLib.QlmLicense.AssemblyPath(Assembly.GetExecutingAssembly()) + "QlmCloudDrive.msalcache.bin";
        #endregion

        #region Private Fields
        /// <summary>
        /// Because the lock is static, both cache callbacks serialize their file reads and writes
        /// across every instance in the process.
        /// </summary>
        private static readonly object FileLock = new object();
        #endregion

        #region Constructors
        /// <summary>
        /// Create a OneDrive client and acquire its authentication token
        /// </summary>
        /// <param name="oneDriveClientID">OneDriveClientID</param>
        /// <param name="readOnly">read only mode</param>
        public QlmOneDrive(string oneDriveClientID, bool readOnly)
        {
            // Task.Run moves the async flow onto the thread pool, so blocking on Result does not
            // depend on the caller's synchronization context. Failures caught inside
            // OneDriveAuthToken leave authResult null instead of throwing.
            authResult = Task.Run(() => OneDriveAuthToken(oneDriveClientID, readOnly)).Result;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Load the protected token cache before MSAL accesses it
        /// </summary>
        /// <param name="args">Token cache notification arguments</param>
        public static void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (FileLock)
            {
                // A missing file passes null, so nothing is loaded, and the false flag keeps
                // existing in-memory entries. Unprotect with CurrentUser scope only succeeds for
                // the Windows user who wrote the file; otherwise it throws CryptographicException
                // out of the callback.
                args.TokenCache.DeserializeMsalV3(System.IO.File.Exists(CacheFilePath)
                    ? ProtectedData.Unprotect(System.IO.File.ReadAllBytes(CacheFilePath), null, DataProtectionScope.CurrentUser)
                    : null, false);
            }
        }

        /// <summary>
        /// Store the protected token cache after MSAL changed it
        /// </summary>
        /// <param name="args">Token cache notification arguments</param>
        public static void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // The file is rewritten only when MSAL reports a change, so plain token lookups do not
            // touch the disk.
            if (args.HasStateChanged)
            {
                lock (FileLock)
                {
                    System.IO.File.WriteAllBytes(CacheFilePath, ProtectedData.Protect(args.TokenCache.SerializeMsalV3(), null, DataProtectionScope.CurrentUser));
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Get graph authentication provider
        /// </summary>
        /// <param name="requestMessage">HTTP request message</param>
        private Task OnAuthenticateRequestAsync(HttpRequestMessage requestMessage)
        {
            // The token is read at request time, so a later replacement of authResult is picked up
            // by clients already built; a null authResult throws here.
            string accessToken = authResult.AccessToken;
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            return Task.FromResult(0);
        }

        /// <summary>
        /// Get graph authentication provider
        /// </summary>
        /// <param name="requestMessage">HTTP request message</param>
        private Task OnAuthenticateRequestAsync2(HttpRequestMessage requestMessage)
        {
            string accessToken = authResult.AccessToken;
            requestMessage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            return Task.FromResult(0);
        }

        /// <summary>
        /// Get OneDrive authorization token
        /// </summary>
        /// <param name="oneDriveClientID">OneDriveClientID</param>
        /// <param name="readOnly">read only mode</param>
        private async Task<AuthenticationResult> OneDriveAuthToken(string oneDriveClientID, bool readOnly)
        {
            string tenantId = "common"; // Microsoft 365 tenant name or tenant GUID; "common" takes any account
            var clientId = oneDriveClientID;
            // The interactive sign-in redirects to the loopback address. The authority is the
            // public Azure cloud with the tenant above and authority validation turned on.
            var pca = PublicClientApplicationBuilder.Create(clientId).WithRedirectUri("http://localhost").WithAuthority(AzureCloudInstance.AzurePublic, tenantId, true).Build();
            pca.UserTokenCache.SetBeforeAccess(BeforeAccessNotification);
            pca.UserTokenCache.SetAfterAccess(AfterAccessNotification);
            if (readOnly)
            {
                // During construction authResult is still null at this point. Read-only instances
                // therefore hold no token, and ReadTextAsync and the write methods throw
                // InvalidOperationException for them.
                return authResult;
            }

            var scopes = new string[] { "Files.ReadWrite" };
            // Only the first cached account is tried. With none cached, silent acquisition raises
            // MsalUiRequiredException and the interactive branch runs.
            var accounts = await pca.GetAccountsAsync();
            var firstAccount = accounts.FirstOrDefault();

            try
            {
                var result = await pca.AcquireTokenSilent(scopes, firstAccount).ExecuteAsync();
                authResult = result;
            }
            catch (MsalUiRequiredException)
            {
                try
                {
                    // Shows the account picker. A failure or cancellation here is swallowed, and
                    // authResult keeps its previous value.
                    var result = await pca.AcquireTokenInteractive(scopes).WithAccount(firstAccount).WithPrompt(Prompt.SelectAccount).ExecuteAsync();
                    authResult = result;
                }
                catch (MsalException)
                {
                }
            }
#pragma warning disable CA1031, CS0168 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031, CS0168 // Do not catch general exception types
            {
            }
            // Other exceptions are swallowed as well, so callers must expect null.
            return authResult;
        }

        /// <summary>
        /// Check whether the URL is a OneDrive sharing URL
        /// </summary>
        /// <param name="url">URL</param>
        private bool IsSharingUrl(string url)
        {
            // Both substrings, resolved at run time, must occur in the URL; a null url throws
            // NullReferenceException.
            return url.Contains(StringResolver.GetString(997)) && url.Contains(StringResolver.GetString(970));
        }

        /// <summary>
        /// Access OneDrive item from the specified URL
        /// </summary>
        /// <param name="span">URL span</param>
        private string? OneDriveAccessItem(string span)
        {
            string? item = null;
            try
            {
                // Uses the same u! token scheme as GetFileUrl, formatted into a template resolved
                // at run time. If anything here throws, the method falls back to EncodeSharingUrl.
                string base64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(span));
                string token = "u!" + base64.TrimEnd('=').Replace('/', '_').Replace('+', '-');
                item = string.Format(StringResolver.GetString(965), token);
            }
#pragma warning disable CA1031, CS0168 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031, CS0168 // Do not catch general exception types
            {
                item = EncodeSharingUrl(span);
            }
            return item;
        }

        /// <summary>
        /// Get sharing file name
        /// </summary>
        /// <param name="span">URL span</param>
        private string SharingUrlFileName(string span)
        {
            try
            {
                // Walks the path segments from last to first and returns the first one that
                // contains '.' but not "PowerPoint", unescaped. For example,
                // "/docs/report%20v1.pdf" yields "report v1.pdf".
                var uriParts = new Uri(span).AbsolutePath.Split('/');
                for (int n = uriParts.Length - 1; n >= 0; n--)
                {
                    var item = uriParts[n];
                    if (item.Contains('.'))
                    {
                        if (!item.Contains("PowerPoint"))
                        {
                            return Uri.UnescapeDataString(item);
                        }
                    }
                }
            }
#pragma warning disable CA1031, CS0168 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031, CS0168 // Do not catch general exception types
            {
            }
            // An invalid URL, or one with no qualifying segment, yields a default name resolved at
            // run time.
            return abCloudDrive_cs.QCDST("\r\u0016\f\u0012", "kz{{}");
        }

        /// <summary>
        /// Encode sharing file URL
        /// </summary>
        /// <param name="url">Sharing file URL</param>
        private string EncodeSharingUrl(string url)
        {
            string encoded;
            try
            {
                Uri uri = new Uri(url);
                string host = uri.Host;
                string[] parts = uri.AbsolutePath.Split('/');
                // Splitting an absolute path yields an empty first segment, so a non-empty marker
                // cannot sit at index 0, and -1 means the marker is absent; in both cases the URL
                // is returned unchanged.
                int index = Array.IndexOf(parts, StringResolver.GetString(211));
                if (index <= 0)
                {
                    return url;
                }
                // The marker needs two segments after it. For the split ["", "a", marker, "x",
                // "y"], the marker is at index 2, the owner is "x" and the item is "y"; with the
                // marker at index 3, the URL is returned as is.
                if (index >= parts.Length - 2)
                {
                    return url;
                }
                string owner = parts[index + 1];
                string item = parts[index + 2];
                // Rebuilds the address from the host, owner and item, joined by separators
                // resolved at run time.
                encoded = $"{StringResolver.GetString(11118)}{host}{StringResolver.GetString(8096)}{owner}{StringResolver.GetString(193)}{item}";
                NameValueCollection query = HttpUtility.ParseQueryString(uri.Query);
                // A query parameter, when present and non-empty, is appended after another
                // separator resolved at run time.
                if (!string.IsNullOrEmpty(query.Get(StringResolver.GetString(2011))))
                {
                    encoded = encoded + StringResolver.GetString(11454) + query.Get(StringResolver.GetString(2011));
                }
            }
#pragma warning disable CA1031, CS0168 // Do not catch general exception types
            catch (Exception ex)
#pragma warning restore CA1031, CS0168 // Do not catch general exception types
            {
                // Any failure while parsing or rebuilding hands back the input URL unchanged.
                encoded = url;
            }
            return encoded;
        }
        #endregion
    }
}
