/*
 * Converts between plain strings and SecureString, and resolves a user's email address from an
 * access token issued by Azure, Google or Facebook, keeping the last result in the manager's Email
 * property.
 */
using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;

using System.Threading.Tasks;
using QlmAuthentication.Azure;
using QlmAuthentication.Facebook;
using QlmAuthentication.Google;

using QlmLicenseLib;

namespace QlmAuthentication
{
    public class QlmAuthentication
    {
        /// <summary>
        /// Copies the string one character at a time into a new SecureString; a null input fails at
        /// ToCharArray.
        /// </summary>
        public static SecureString StringToSecureString(string s)
        {
            SecureString result = new SecureString();
            char[] array = s.ToCharArray();
            foreach (char c in array)
            {
                result.AppendChar(c);
            }

            // Once read-only, the returned instance rejects further appends or changes.
            result.MakeReadOnly();
            return result;
        }
        public static string SecureStringToString(SecureString value)
        {
            IntPtr valuePtr = IntPtr.Zero;
            try
            {
                valuePtr = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(value);
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(valuePtr);
            }
            finally
            {
                // Zeroes the unmanaged copy before freeing it, so the text does not stay in native
                // memory even if reading it throws.
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(valuePtr);
            }
        }
    }
    // Provides methods and properties for working with the authentication component.
    public class QlmAuthenticationMgr
    {
        string email;
        public string Email
        {
            get { return email; }
            set { email = value; }
        }
        public QlmAuthenticationMgr()
        {
        }
        public void Init()
        {
        }
        /// <summary>
        /// Each provider branch overwrites the stored email; for any other provider value, the
        /// previously stored email (null at first) is returned unchanged.
        /// </summary>
        public async Task<string> GetUserEmail(string accessToken, EAuthProvider authProvider)
        {
            if (authProvider == EAuthProvider.eAuthProvider_Azure)
            {
                AzureAuth azureAuth = new AzureAuth();
                azureAuth.GetUserInfo(accessToken);
                // Blocks the calling thread until the Azure response arrives, unlike the awaited
                // Google branch.
                AzureResponse azureUserInfo = azureAuth.GetUserInfo(accessToken).Result;
                email = azureAuth.AccountEmail(azureUserInfo);
            }
            else if (authProvider == EAuthProvider.eAuthProvider_Google)
            {
                System.Threading.Tasks.Task < GoogleResponse > task = GoogleAuth.AccessGMailResourceAsync(accessToken);
                GoogleResponse account = await task;
                email = GoogleAuth.AccountEmail(account);
            }
            else if (authProvider == EAuthProvider.eAuthProvider_Facebook)
            {
                System.Threading.Tasks.Task<FacebookResponse> task = FacebookAuth.GetUserDetails(accessToken);
                // Blocks synchronously on the Facebook request, as the Azure branch does.
                FacebookResponse account = task.Result;
                email = FacebookAuth.AccountEmail(account);
            }
            return email;
        }

    }
}
