// Stand-in for the licensing library (QlmLicenseLib): the customer registration calls of the
// licence web service. Each would reach the licence server, which refuses.
using System;

namespace QlmLicenseLib
{
    public static class QlmLicenseWebService
    {
        public static DateTime CurrentDateTime()
        {
            return DateTime.Now;
        }

        /// <summary>
        /// The name of the licence's mode: evaluation, permanent, or none when nothing is licensed.
        /// </summary>
        public static string GetLicenseModeName(QlmLicense license)
        {
            ELicenseStatus status = license.GetStatus();
            if ((status & ELicenseStatus.EKeyInvalid) != 0)
            {
                return "None";
            }
            if ((status & ELicenseStatus.EKeyDemo) != 0)
            {
                return "Evaluation";
            }
            if ((status & ELicenseStatus.EKeyPermanent) != 0)
            {
                return "Permanent";
            }
            return "None";
        }

        public static bool StoreCustomerInfo(QlmLicense license, string webServiceUrl, string company, string lastName, string firstName,
            string middleName, string title, string address, string city, string state, string zipCode, string country, string phone,
            string fax, string userData1, string userData2, bool newsLetter, out string response)
        {
            response = LicenseServer.Refuse(webServiceUrl);
            return false;
        }

        public static bool SendLicenseRequest(QlmLicense license, string webServiceUrl, string email, string lastName, string computerID,
            DateTime requestDate, string licenseMode, string userData1, string userData2, out string response)
        {
            response = LicenseServer.Refuse(webServiceUrl);
            return false;
        }
    }
}
