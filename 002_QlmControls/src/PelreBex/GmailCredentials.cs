/*
 * Holds a client email, client id and private key as strings in a mutable object whose snake_case
 * properties read and write private fields directly.
 */
namespace PelreBex
{
    public class GmailCredentials {
        private string clientEmail;
        private string privateKey;
        private string clientId;

        public string client_email {
            get {
                return clientEmail;
            }
            set {
                clientEmail = value;
            }
        }

        public string client_id {
            get {
                return clientId;
            }
            set {
                clientId = value;
            }
        }

        /// <summary>
        /// The setter checks nothing, so null or empty strings are stored and returned as given.
        /// </summary>
        public string private_key {
            get {
                return privateKey;
            }
            set {
                privateKey = value;
            }
        }
    }
}
