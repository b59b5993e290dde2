/*
 * Holds one Google user's profile values and access token as a plain data object with no behaviour
 * of its own. Most property names are lowercase with underscores, the same as the OpenID Connect
 * userinfo claim names, while Subject and Name are Pascal case and wrap the sub and name values.
 */
using System.Xml.Serialization;
using System.Net.Http;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Web;

namespace QlmAuthentication.Google
{
    public class GoogleResponse
    {
        private string _sub;
        private string _name;
        private string _given_name;
        private string _family_name;
        private string _picture;
        private string _email;
        /// <summary>
        /// Defaults to false, so an object whose value was never set reads as unverified.
        /// </summary>
        private bool _email_verified;
        private string _locale;
        private string _access_token;

        public string Subject
        {
            get { return _sub; }
            set { _sub = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string given_name
        {
            get { return _given_name; }
            set { _given_name = value; }
        }

        public string family_name
        {
            get { return _family_name; }
            set { _family_name = value; }
        }

        public string picture
        {
            get { return _picture; }
            set { _picture = value; }
        }

        public string email
        {
            get { return _email; }
            set { _email = value; }
        }

        public bool email_verified
        {
            get { return _email_verified; }
            set { _email_verified = value; }
        }

        public string locale
        {
            get { return _locale; }
            set { _locale = value; }
        }

        /// <summary>
        /// Every setter stores its value unchanged, null included, and nothing here checks or
        /// refreshes the token.
        /// </summary>
        public string access_token
        {
            get { return _access_token; }
            set { _access_token = value; }
        }

    }
}
