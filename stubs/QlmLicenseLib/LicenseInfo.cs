// Stand-in for the licensing library (QlmLicenseLib): the licence information that a server
// response carries, and the customer record that the server returns for a key.
using System;

namespace QlmLicenseLib
{
    public interface ILicenseInfo
    {
        string ActivationKey { get; set; }
        string ComputerKey { get; set; }
        string LicenseKey { get; set; }
        string Email { get; set; }
        ELicenseModel LicenseModel { get; }
        string GetAuthorizationCode();
    }

    public class LicenseInfo : ILicenseInfo
    {
        public string ActivationKey { get; set; } = string.Empty;
        public string ComputerKey { get; set; } = string.Empty;
        public string LicenseKey { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public ELicenseModel LicenseModel { get; set; }
        public string LicenseFile { get; set; } = string.Empty;
        public string ProductName { get; set; } = string.Empty;
        public DateTime DueDate { get; set; }
        public string LicenseType { get; set; } = string.Empty;

        internal string AuthorizationCode { get; set; } = string.Empty;

        public string GetAuthorizationCode()
        {
            return AuthorizationCode;
        }
    }

    public interface IQlmCustomerInfo
    {
        string Email { get; }
    }
}
