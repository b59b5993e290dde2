/*
 * Fetches a user's profile from the Facebook Graph API into a FacebookResponse. OAuthLogin checks
 * an OAuth result, stores its token in the shared static accessToken field, then passes that token
 * to GetUserDetails, which queries /me and copies the values across. A missing or failed login
 * gives null, while a Graph API error gives an empty object.
 */
using System;
using System.Threading.Tasks;
using Facebook;
using Newtonsoft.Json;

namespace QlmAuthentication.Facebook
{
    public static partial class FacebookAuth
    {
        /// <summary>
        /// Shared by every caller: each successful OAuthLogin overwrites it, so it holds only the
        /// most recent token.
        /// </summary>
        public static String accessToken;
        /// <summary>
        /// Returns User's Facebook Details.
        /// </summary>
        /// <param name="accessToken"></param>
        /// <returns></returns>
        public static async Task<FacebookResponse> GetUserDetails(String accessToken)
        {
            FacebookResponse fbuser = new FacebookResponse();

            // A FacebookApiException from the Get call is swallowed, so the caller gets a non-null
            // FacebookResponse whose fields are still all null.
            try
            {
                var httpClient = new FacebookClient(accessToken);

                // The query names the fields wanted, and the dynamic result is read both by member
                // (id, email) and by indexer (first_name, last_name).
                dynamic objResponse = httpClient.Get("/me?fields=id,first_name,last_name,email,gender");

                fbuser.UserId = objResponse.id;
                fbuser.Email = objResponse.email;
                fbuser.FirstName = objResponse["first_name"];
                fbuser.LastName = objResponse["last_name"];
                fbuser.profilePicUrl = $"https://graph.facebook.com/{objResponse.id}/picture?type=large";
            }
            catch (FacebookApiException)
            {
            }

            return fbuser;
        }

        /// <summary>
        /// Performs Facebook OAuth Validation.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private static async Task<FacebookResponse> OAuthLogin(FacebookOAuthResult result)
        {
            // A null result and an unsuccessful one both return null, so the caller can't tell
            // them apart from the return value.
            if (result == null)
            {
                return null;
            }

            if (result.IsSuccess)
            {
                accessToken = result.AccessToken;

                return await GetUserDetails(accessToken);
            }

            return null;
        }
    }

    /// <summary>
    /// Plain holder for the profile values, whose setters store whatever they are given.
    /// </summary>
    public class FacebookResponse
    {
        private string _userId;
        private string _email;
        private string _firstName;
        private string _lastName;
        private string _profilePicUrl;
        private string _accessToken;

        public string UserId
        {
            get { return this._userId; }
            set { this._userId = value; }
        }

        public string Email
        {
            get { return this._email; }
            set { this._email = value; }
        }

        public string FirstName
        {
            get { return this._firstName; }
            set { this._firstName = value; }
        }

        public string LastName
        {
            get { return this._lastName; }
            set { this._lastName = value; }
        }

        public string profilePicUrl
        {
            get { return this._profilePicUrl; }
            set { this._profilePicUrl = value; }
        }

        public string AccessToken
        {
            get { return this._accessToken; }
            set { this._accessToken = value; }
        }

    }
}
