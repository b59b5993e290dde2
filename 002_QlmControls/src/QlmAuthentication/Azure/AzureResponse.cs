/*
 * Holds a username, an environment name and an access token as three plain get/set properties with
 * no validation.
 */
using System;

namespace QlmAuthentication.Azure
{
    public class AzureResponse
    {
        string username;
        public string Username { get { return username; } set { username = value; } }
        string environment;
        public string Environment { get { return environment; } set { environment = value; } }
        string accessToken;
        public string AccessToken { get { return accessToken; } set { accessToken = value; } }
    }
}
