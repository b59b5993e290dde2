// Stand-in for the licensing library (QlmLicenseLib): the start-up validator of an embedded
// licence. It keeps the licence text and its licence object; validation never passes, since no
// key is valid.
namespace QlmLicenseLib
{
    public class LicenseValidator
    {
        private readonly string licenseText;
        private readonly QlmLicense license;
        private ELicenseStatus errorCode = ELicenseStatus.EKeyInvalid;

        public LicenseValidator(string licenseText, bool embedded)
        {
            this.licenseText = licenseText ?? string.Empty;
            license = CreateQlmLicense(embedded, string.Empty, string.Empty, string.Empty, false);
        }

        public static QlmLicense CreateQlmLicense(bool embedded, string settingsFile, string webServiceUrl, string licenseKeyword, bool loadSettings)
        {
            QlmLicense license = QlmLicense.CreateWithLicenseKeyword(licenseKeyword);
            license.DefaultWebServiceUrl = webServiceUrl;
            if (loadSettings && !string.IsNullOrEmpty(settingsFile))
            {
                string error = string.Empty;
                license.LoadSettings(settingsFile, ref error);
            }
            return license;
        }

        public QlmLicense QlmLicenseObject
        {
            get { return license; }
        }

        /// <summary>
        /// The status of the last validation.
        /// </summary>
        public ELicenseStatus ErrorCode
        {
            get { return errorCode; }
        }

        public bool IsEvaluation
        {
            get { return (errorCode & ELicenseStatus.EKeyDemo) != 0; }
        }

        /// <summary>
        /// Validates the keys stored for the product, else the embedded licence text, as a key.
        /// </summary>
        public bool ValidateLicenseAtStartup(string productCode, string computerID, ref bool needsActivation, ref string returnMsg)
        {
            string activationKey = licenseText;
            string computerKey = string.Empty;
            license.ReadKeys(ref activationKey, ref computerKey);
            bool valid = license.ValidateLicenseEx(activationKey, computerKey, computerID, ref returnMsg);
            errorCode = license.GetStatus();
            needsActivation = (errorCode & ELicenseStatus.EKeyNeedsActivation) != 0;
            return valid;
        }
    }
}
