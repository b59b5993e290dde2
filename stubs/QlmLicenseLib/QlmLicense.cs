// Stand-in for the licensing library (QlmLicenseLib): the licence object. Local work is real:
// settings are kept, keys are stored in and read back from files under the data folder, and the
// status of the last validation is reported. No key is ever valid and there is no key generator;
// every call that would reach the licence server gets the server's refusal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace QlmLicenseLib
{
    public class QlmLicense
    {
        private const string KeysRoot = "LicenseKeys";
        private const string ActivationKeyName = "ActivationKey";
        private const string ComputerKeyName = "ComputerKey";
        private const string EmailName = "Email";

        private ELicenseStatus status = ELicenseStatus.EKeyInvalid;
        private string licenseKeyword = string.Empty;
        private int productId;
        private string productName = string.Empty;
        private int majorVersion;
        private int minorVersion;
        private string encryptionKey = string.Empty;
        private string persistenceKey = string.Empty;
        private string guid = string.Empty;
        private string webServiceUrl = string.Empty;
        private string applicationVersion = string.Empty;
        private string rsaPublicKey = string.Empty;
        private string proxyHost = string.Empty;
        private string proxyPassword = string.Empty;
        private bool proxyEnabled;
        private EStoreKeysTo storeKeysTo = EStoreKeysTo.EFileCommonData;
        private EStoreKeysOptions storeKeysOptions = EStoreKeysOptions.EStoreKeysPerUser;
        private QlmAnalytics analytics;

        public QlmLicense()
        {
            guid = Guid.NewGuid().ToString();
        }

        #region Static members

        public static string QlmEventLog
        {
            get { return "QlmLicense"; }
        }

        public static QlmLicense CreateWithLicenseKeyword(string licenseKeyword)
        {
            QlmLicense license = new QlmLicense();
            license.licenseKeyword = licenseKeyword ?? string.Empty;
            return license;
        }

        /// <summary>
        /// Returns the folder of the assembly, ending with a directory separator.
        /// </summary>
        public static string AssemblyPath(Assembly assembly)
        {
            string folder = null;
            if (assembly != null && !string.IsNullOrEmpty(assembly.Location))
            {
                folder = Path.GetDirectoryName(assembly.Location);
            }
            if (string.IsNullOrEmpty(folder))
            {
                folder = AppDomain.CurrentDomain.BaseDirectory;
            }
            return AddSeparator(folder);
        }

        /// <summary>
        /// Returns the message of the exception followed by the messages of its inner exceptions.
        /// </summary>
        public static string ExceptionMessage(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (sb.Length > 0)
                {
                    sb.Append(Environment.NewLine);
                }
                sb.Append(e.Message);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Combines the user id, encoded password, email address and licence key into the single
        /// value that the QR code page carries.
        /// </summary>
        public static string GetEmailAndPassword(string userId, string encodedPassword, string email, string licenseKey)
        {
            return string.Join(";", new string[]
            {
                Uri.EscapeDataString(email ?? string.Empty),
                Uri.EscapeDataString(userId ?? string.Empty),
                Uri.EscapeDataString(encodedPassword ?? string.Empty),
                Uri.EscapeDataString(licenseKey ?? string.Empty)
            });
        }

        /// <summary>
        /// Asks the licence server for the licence type code of the licence. The server refuses.
        /// </summary>
        public static bool GetLicenseTypeCode(QlmLicense license, string webServiceUrl, ref ILicenseInfo licenseInfo, ref string keyData)
        {
            keyData = LicenseServer.Refuse(webServiceUrl);
            return false;
        }

        public static void FloatingLicenseUpgrade(QlmFloatingBase floatingLicense, bool force)
        {
            floatingLicense.Upgrade(force);
        }

        public static bool GetFloatingPoolCapabilities(QlmFloatingBase floatingLicense, out string issueActivationKey, out string computerName,
            out string company, out string customer, out string email, out string monthlyFeesApplies)
        {
            return floatingLicense.GetPoolCapabilities(out issueActivationKey, out computerName, out company, out customer, out email, out monthlyFeesApplies);
        }

        public static bool LoadFloatingKey(QlmFloatingBase floatingLicense, string path, string password, bool forceIssue, out bool keyIssued, out string errorMessage)
        {
            return floatingLicense.LoadKey(path, password, forceIssue, out keyIssued, out errorMessage);
        }

        public static string GetFloatingActivationKey(QlmFloatingBase floatingLicense)
        {
            return floatingLicense.ActivationKey;
        }

        /// <summary>
        /// A floating licence is valid only when the key that it holds is valid, and no key is.
        /// </summary>
        public static bool IsFloatingLicenseValid(QlmFloatingBase floatingLicense)
        {
            string message = string.Empty;
            return floatingLicense.License.ValidateLicenseKeys(floatingLicense.ActivationKey, string.Empty, floatingLicense.ComputerID, ref message);
        }

        #endregion

        #region Product definition and settings

        public void DefineProduct(int productId, string productName, int majorVersion, int minorVersion, string encryptionKey, string persistenceKey)
        {
            this.productId = productId;
            this.productName = productName ?? string.Empty;
            this.majorVersion = majorVersion;
            this.minorVersion = minorVersion;
            this.encryptionKey = encryptionKey ?? string.Empty;
            this.persistenceKey = persistenceKey ?? string.Empty;
        }

        /// <summary>
        /// Loads the product definition from a settings file (XML): the elements or attributes
        /// ProductID, ProductName, MajorVersion, MinorVersion, GUID and WebServiceUrl where present.
        /// </summary>
        public bool LoadSettings(string path, ref string error)
        {
            try
            {
                XDocument doc = XDocument.Load(Environment.ExpandEnvironmentVariables(path));
                int number;
                if (int.TryParse(FindSetting(doc, "ProductID"), out number)) productId = number;
                if (int.TryParse(FindSetting(doc, "MajorVersion"), out number)) majorVersion = number;
                if (int.TryParse(FindSetting(doc, "MinorVersion"), out number)) minorVersion = number;
                productName = FindSetting(doc, "ProductName") ?? productName;
                guid = FindSetting(doc, "GUID") ?? guid;
                webServiceUrl = FindSetting(doc, "WebServiceUrl") ?? webServiceUrl;
                return true;
            }
            catch (Exception ex)
            {
                error = ExceptionMessage(ex);
                return false;
            }
        }

        private static string FindSetting(XDocument doc, string name)
        {
            foreach (XElement element in doc.Descendants())
            {
                if (string.Equals(element.Name.LocalName, name, StringComparison.OrdinalIgnoreCase) && !element.HasElements)
                {
                    return element.Value;
                }
                foreach (XAttribute attribute in element.Attributes())
                {
                    if (string.Equals(attribute.Name.LocalName, name, StringComparison.OrdinalIgnoreCase))
                    {
                        return attribute.Value;
                    }
                }
            }
            return null;
        }

        public string ProductName
        {
            get { return productName; }
        }

        public int MajorVersion
        {
            get { return majorVersion; }
        }

        public int MinorVersion
        {
            get { return minorVersion; }
        }

        public string ProductVersion
        {
            get { return majorVersion + "." + minorVersion; }
        }

        public string GUID
        {
            get { return guid; }
        }

        public string GetEncryptionKey()
        {
            return encryptionKey;
        }

        /// <summary>
        /// Nothing is licensed, so there is no licensed company.
        /// </summary>
        public string GetCompanyName()
        {
            return string.Empty;
        }

        public string DefaultWebServiceUrl
        {
            get { return webServiceUrl; }
            set { webServiceUrl = value ?? string.Empty; }
        }

        public string WebServiceUrl
        {
            get { return webServiceUrl; }
            set { webServiceUrl = value ?? string.Empty; }
        }

        public string ApplicationVersion
        {
            get { return applicationVersion; }
            set { applicationVersion = value ?? string.Empty; }
        }

        public string ClientVersion
        {
            get { return applicationVersion; }
            set { applicationVersion = value ?? string.Empty; }
        }

        public string AppVersion
        {
            get { return applicationVersion; }
        }

        public string RsaPublicKey
        {
            get { return rsaPublicKey; }
            set { rsaPublicKey = value ?? string.Empty; }
        }

        public string RSAPublicKey
        {
            get { return rsaPublicKey; }
            set { rsaPublicKey = value ?? string.Empty; }
        }

        public string AppDeviceToken { get; set; } = string.Empty;
        public string Version { get; set; } = string.Empty;
        public string PublicKey { get; set; } = string.Empty;
        public string PreviousPublicKeys { get; set; } = string.Empty;
        public string PreviousRSAPublicKeys { get; set; } = string.Empty;
        public string ServerPublicKey { get; set; } = string.Empty;
        public string CommunicationEncryptionKey { get; set; } = string.Empty;
        public int CommunicationProtocol { get; set; }
        public QlmEncryptionAlgorigthm EncryptionAlgorithm { get; set; }
        public QlmEncryptionAlgorigthm StoreKeysType { get; set; }
        public ELicenseEngineLibrary LicenseEngineLibrary { get; set; }
        public ELicenseBinding LicenseBinding { get; set; } = ELicenseBinding.ComputerName;
        public string LicenseBindingPerFeature { get; set; } = string.Empty;
        public bool AllowGenericKeys { get; set; }
        public bool AllowWildCards { get; set; }
        public bool CheckServerDate { get; set; }
        public int ClockSkewGracePeriod { get; set; }
        public DateTime ClockSkewServerDate { get; set; }
        public int MaxClockSkewServerElapse { get; set; }
        public bool ConnectivityChecked { get; set; }
        public bool DisasterRecoveryUsingRedirectorUrl { get; set; }
        public bool DownloadLicense { get; set; }
        public bool EnableAnalytics { get; set; }
        public bool EnableClientLanguageDetection { get; set; }
        public bool EnableMultiByte { get; set; }
        public bool EnableSoapExtension { get; set; }
        public bool EvaluationPerUser { get; set; }
        public bool ExpiryDateRoundHoursUp { get; set; }
        public bool FavorMachineLevelLicenseKey { get; set; }
        public string FloatingLicenseDbPassword { get; set; } = string.Empty;
        public string FloatingLicenseDbPath { get; set; } = string.Empty;
        public int FloatingLicenseMaxOfflineDuration { get; set; }
        public bool LimitTerminalServerInstances { get; set; }
        public string LicensePath { get; set; } = string.Empty;
        public bool LogEnabled { get; set; }
        public bool TraceEnabled { get; set; }
        public string MachineGuid { get; set; } = string.Empty;
        public string MachineId { get; set; } = string.Empty;
        public int MaxDaysOffline { get; set; }
        public int MaxServerSideValidationFrequency { get; set; }
        public bool OfflineMode { get; set; }
        public EOfflinePeriodExceededAction OfflinePeriodExceededAction { get; set; }
        public string OverrideKeyStoreRegistry { get; set; } = string.Empty;
        public string ProductKey { get; set; } = string.Empty;
        public string ProductProperties { get; set; } = string.Empty;
        public string ProductPropertiesKey { get; set; } = string.Empty;
        public string ProductPropertiesPath { get; set; } = string.Empty;
        public bool QlmDownloadLicenseFile { get; set; }
        public bool QlmDownloadProductProperties { get; set; }
        public string QlmLicenseFilePath { get; set; } = string.Empty;
        public string QlmProductPropertiesPath { get; set; } = string.Empty;
        public bool RedirectorEnabled { get; set; }
        public string RedirectorUrl { get; set; } = string.Empty;
        public DateTime ReleaseDate { get; set; }
        public DateTime ActivationDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public int NumberOfLicenses { get; set; }
        public DateTime SimulatedDate { get; set; }
        public bool SimulateNoConnectivity { get; set; }
        public int Timeout { get; set; }
        public bool UseOSStores { get; set; }
        public bool ValidateOnServer { get; set; }
        public string VendorSetID { get; set; } = string.Empty;
        public bool WebServiceResolution { get; set; }
        public int WebServiceTimeout { get; set; }
        public string StoreFilename { get; set; } = string.Empty;
        public string StoreFolder { get; set; } = string.Empty;
        public string StoreKeysCommonDataFilename { get; set; } = string.Empty;
        public string StoreKeysCommonDataFolder { get; set; } = string.Empty;

        public bool DisplayErrors
        {
            get { return true; }
        }

        public bool ReportStoreKeysErrors
        {
            get { return true; }
        }

        /// <summary>
        /// Nothing is licensed, so there is no order id and no licensed email address.
        /// </summary>
        public string LicOrderId
        {
            get { return string.Empty; }
        }

        public string EmailAddress
        {
            get { return string.Empty; }
        }

        public int DaysLeft
        {
            get { return 0; }
        }

        /// <summary>
        /// The licence server is never reachable.
        /// </summary>
        public bool IsOnline
        {
            get { return false; }
        }

        public EStoreKeysTo StoreKeysTo
        {
            get { return storeKeysTo; }
            set { storeKeysTo = value; }
        }

        public EStoreKeysTo StoreKeysLocation
        {
            get { return storeKeysTo; }
            set { storeKeysTo = value; }
        }

        public EStoreKeysOptions StoreKeysOptions
        {
            get { return storeKeysOptions; }
            set { storeKeysOptions = value; }
        }

        public EStoreKeysOptions StoreKeysOption
        {
            get { return storeKeysOptions; }
            set { storeKeysOptions = value; }
        }

        #endregion

        #region Proxy

        public string ProxyUser { get; set; } = string.Empty;
        public string ProxyDomain { get; set; } = string.Empty;
        public int ProxyPort { get; set; }
        public bool ProxyHostResolution { get; set; }

        public string ProxyHost
        {
            get { return proxyHost; }
            set { proxyHost = value ?? string.Empty; }
        }

        public string ProxyServer
        {
            get { return proxyHost; }
            set { proxyHost = value ?? string.Empty; }
        }

        public string ProxyPwd
        {
            get { return proxyPassword; }
            set { proxyPassword = value ?? string.Empty; }
        }

        public string ProxyPassword
        {
            get { return proxyPassword; }
            set { proxyPassword = value ?? string.Empty; }
        }

        public bool ProxyEnabled
        {
            get { return proxyEnabled; }
            set { proxyEnabled = value; }
        }

        public bool UseProxyHost
        {
            get { return proxyEnabled; }
            set { proxyEnabled = value; }
        }

        public bool UseProxyServer
        {
            get { return proxyEnabled; }
            set { proxyEnabled = value; }
        }

        public void SetProxyUser(string user)
        {
            ProxyUser = user;
        }

        public void SetProxyDomain(string domain)
        {
            ProxyDomain = domain;
        }

        public void SetProxyPassword(string password)
        {
            ProxyPassword = password;
        }

        public void SetProxyEnabled(bool enabled)
        {
            ProxyEnabled = enabled;
        }

        public void SetProxyAddress(string address)
        {
            ProxyHost = address;
        }

        public void SetProxyPortNumber(int port)
        {
            ProxyPort = port;
        }

        #endregion

        #region Status and validation

        /// <summary>
        /// Returns the status of the last validation.
        /// </summary>
        public ELicenseStatus GetStatus()
        {
            return status;
        }

        public ELicenseStatus Status
        {
            get { return status; }
        }

        public ELicenseStatus LicenseStatus
        {
            get { return status; }
        }

        /// <summary>
        /// No key decodes to a licence type.
        /// </summary>
        public ELicenseType LicenseType
        {
            get { return ELicenseType.LicenseTypeNA; }
        }

        /// <summary>
        /// The key argument is ignored in this stub, so no key yields a licence type, unlike the
        /// real library, which reads the type from the key.
        /// </summary>
        public ELicenseType GetLicenseTypeFromKey(string key)
        {
            return ELicenseType.LicenseTypeNA;
        }

        public bool IsActivationRequired(ELicenseType licenseType)
        {
            return true;
        }

        public bool RequiresActivation(ELicenseType licenseType)
        {
            return true;
        }

        public bool IsValidLicenseType(ELicenseType licenseType)
        {
            return licenseType != ELicenseType.LicenseTypeNA;
        }

        public bool IsLicenseTypeAllowed(ELicenseType licenseType)
        {
            return licenseType != ELicenseType.LicenseTypeNA;
        }

        public bool IsDeactivationAllowed(ELicenseType licenseType)
        {
            return licenseType != ELicenseType.LicenseTypeNA;
        }

        public bool IsReactivationAllowed(ELicenseType licenseType)
        {
            return licenseType != ELicenseType.LicenseTypeNA;
        }

        /// <summary>
        /// Reads a deactivation or reactivation request code of the form "keyId-requestId".
        /// </summary>
        public bool DecodeDeactivationRequest(string requestCode, out int keyId, out int requestId)
        {
            keyId = 0;
            requestId = 0;
            if (string.IsNullOrWhiteSpace(requestCode))
            {
                return false;
            }
            string[] parts = requestCode.Trim().Split('-');
            return parts.Length == 2 && int.TryParse(parts[0], out keyId) && int.TryParse(parts[1], out requestId);
        }

        /// <summary>
        /// Offline deactivation is allowed only for a valid key, and no key is valid.
        /// </summary>
        public bool AllowOfflineDeactivation(int keyId, int requestId)
        {
            return false;
        }

        /// <summary>
        /// Validates the keys. No key is valid: the status becomes invalid and the message says
        /// why.
        /// </summary>
        private bool Validate(string activationKey, string computerKey, out string message)
        {
            string key = string.IsNullOrEmpty(computerKey) ? activationKey : computerKey;
            // In this stub every key is rejected without being decoded, unlike the real library,
            // which can accept a valid key.
            status = ELicenseStatus.EKeyInvalid;
            message = GetStatusMessage(key, (int)status);
            return false;
        }

        public string ValidateLicenseEx(string licenseKey, string computerID)
        {
            string message;
            Validate(licenseKey, string.Empty, out message);
            return message;
        }

        public bool ValidateLicenseEx(string activationKey, string computerKey, string computerID, ref string message)
        {
            return Validate(activationKey, computerKey, out message);
        }

        public bool ValidateLicenseKeys(string activationKey, string computerKey, string computerID, ref string message)
        {
            return Validate(activationKey, computerKey, out message);
        }

        public bool ValidateComputerKey(string activationKey, string computerKey, string computerID, ref string message)
        {
            return Validate(activationKey, computerKey, out message);
        }

        public bool IsValidKey(string licenseKey, string computerID, ref bool isTrial, ref bool isPermanent, ref string message)
        {
            isTrial = false;
            isPermanent = false;
            return Validate(licenseKey, string.Empty, out message);
        }

        public bool IsValidLicenseKey(string licenseKey, string computerID, int certificateValidationOptions, ref string message)
        {
            return Validate(licenseKey, string.Empty, out message);
        }

        public bool ValidateLicenseOfflineKey(string key, out ILicenseInfo licenseInfo, out string message)
        {
            licenseInfo = new LicenseInfo { LicenseKey = key ?? string.Empty };
            return Validate(key, string.Empty, out message);
        }

        public bool CheckActivation(string activationKey, string computerKey, string userKey, ref bool handled, ref bool silent, ref string errorMessage)
        {
            handled = false;
            return Validate(activationKey, computerKey, out errorMessage);
        }

        /// <summary>
        /// Returns the text for a status: one sentence for each flag that is set.
        /// </summary>
        public string GetStatusMessage(string licenseKey, int licenseStatus)
        {
            string key = string.IsNullOrEmpty(licenseKey) ? "The license key" : "The license key " + licenseKey;
            List<string> messages = new List<string>();
            if ((licenseStatus & (int)ELicenseStatus.EKeyPermanent) != 0) messages.Add(key + " is a permanent license.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyDemo) != 0) messages.Add(key + " is an evaluation license.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyInvalid) != 0) messages.Add(key + " is invalid.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyProductInvalid) != 0) messages.Add(key + " is not valid for this product.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyVersionInvalid) != 0) messages.Add(key + " is not valid for this version.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyExpired) != 0) messages.Add(key + " has expired.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyMachineInvalid) != 0) messages.Add(key + " is not valid for this computer.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyTampered) != 0) messages.Add(key + " has been tampered with.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyNeedsActivation) != 0) messages.Add(key + " needs to be activated.");
            if ((licenseStatus & 1024) != 0) messages.Add("The activation failed.");
            if ((licenseStatus & (int)ELicenseStatus.EKeyExceededAllowedInstances) != 0) messages.Add(key + " has exceeded the allowed number of instances.");
            if ((licenseStatus & (int)ELicenseStatus.LicenseStatusLocked) != 0) messages.Add("The license is locked.");
            if ((licenseStatus & (int)ELicenseStatus.LicenseStatusSuspended) != 0) messages.Add("The license is suspended.");
            if ((licenseStatus & (int)ELicenseStatus.LicenseStatusKeyPackActivated) != 0) messages.Add("The license was activated from a key pack.");
            if (messages.Count == 0)
            {
                messages.Add("The license status is unknown.");
            }
            return string.Join(" ", messages.ToArray());
        }

        public bool GetLicenseMetricByName(string section, string name, int index, out string value)
        {
            value = string.Empty;
            return false;
        }

        #endregion

        #region Licence server calls (always refused)

        public void ActivateLicense(string webServiceUrl, string licenseKey, string computerID, string computerName, string qlmVersion, string userData, ref string response)
        {
            // No request is sent in this stub, unlike the real library, which calls the licence
            // web service to activate the key.
            response = LicenseServer.RefusedResponse(webServiceUrl);
        }

        public void ActivateLicense(string webServiceUrl, string key, string userKey, string version, string computerName, string computerID,
            string userData, string optionalData, bool incrementActivationCount, ref string response)
        {
            response = LicenseServer.RefusedResponse(webServiceUrl);
        }

        public void ActivateLicense(string webServiceUrl, string activationKey, string userKey, string version, string computerName, string serverPublicKey,
            string userData, string affiliateId, EComputerType computerType, bool validateComputerKey, bool incrementActivationCount, string optionalData, ref string response)
        {
            response = LicenseServer.RefusedResponse(webServiceUrl);
        }

        public bool DeactivateLicense(string webServiceUrl, string activationKey, string computerKey, string computerName, bool deleteKeys, bool silent, out string response)
        {
            response = LicenseServer.Refuse(webServiceUrl);
            return false;
        }

        public bool AuthenticateUser(string webServiceUrl, string email, string password, string machineID, EAuthProvider authProvider, string accessToken, ref string response)
        {
            response = LicenseServer.RefusedResponse(webServiceUrl);
            return false;
        }

        public bool SendAuthorizationCode(string webServiceUrl, string email, string password, string machineID, ref string response)
        {
            response = LicenseServer.RefusedResponse(webServiceUrl);
            return false;
        }

        public bool Ping(string webServiceUrl, out string response, out DateTime serverDate)
        {
            response = LicenseServer.Refuse(webServiceUrl);
            serverDate = DateTime.MinValue;
            return false;
        }

        public bool ValidateLicenseOnServer(string webServiceUrl, string activationKey, string computerKey, string computerID, string computerName,
            bool forceValidation, ref ILicenseInfo licenseInfo, ref EServerErrorCode errorCode, ref string response)
        {
            response = LicenseServer.Refuse(webServiceUrl);
            return false;
        }

        public ILicenseInfo ValidateWithCustomerKey(string webServiceUrl, string customerKey, bool storeKeys, out string errorMessage, out string computerKey)
        {
            errorMessage = LicenseServer.Refuse(webServiceUrl);
            computerKey = string.Empty;
            return null;
        }

        /// <summary>
        /// No licence id: the server refuses. The call has no message to return, so the refusal
        /// goes to the library's log.
        /// </summary>
        public string GetLicenseIdFromKey(string webServiceUrl, string key, out string computerKey)
        {
            QlmLicenseLogger.Write(1, 0, "QlmLicense", LicenseServer.Refuse(webServiceUrl));
            computerKey = string.Empty;
            return string.Empty;
        }

        public bool GetLicenseFileForKey(string activationKey, string computerKey, string ipAddress, out string failureMessage)
        {
            failureMessage = LicenseServer.Refuse(webServiceUrl);
            return false;
        }

        public bool GetLicenseInfo(string webServiceUrl, string sessionId, out string response)
        {
            response = LicenseServer.RefusedResponse(webServiceUrl);
            return false;
        }

        public List<LicenseInfo> GetLicenses(string webServiceUrl, string activationKey, out string response)
        {
            response = LicenseServer.Refuse(webServiceUrl);
            return null;
        }

        public IQlmCustomerInfo GetCustomerForKey(string webServiceUrl, string activationKey)
        {
            return null;
        }

        public bool GetPrivacyConsent(string webServiceUrl, string email, bool published, out string response)
        {
            response = LicenseServer.RefusedResponse(webServiceUrl);
            return false;
        }

        public string GetSetting(string webServiceUrl, string section, string name, out string error)
        {
            error = LicenseServer.Refuse(webServiceUrl);
            return string.Empty;
        }

        public QlmAnalytics GetQlmAnalytics()
        {
            if (analytics == null)
            {
                analytics = new QlmAnalytics(this);
            }
            return analytics;
        }

        /// <summary>
        /// Reads a licence server response: an error element makes it a failure with that message;
        /// otherwise the keys that it carries fill licenseInfo.
        /// </summary>
        public bool ParseResults(string response, ref ILicenseInfo licenseInfo, ref string message)
        {
            if (string.IsNullOrEmpty(response))
            {
                message = "The license server sent no response.";
                return false;
            }
            XElement root;
            try
            {
                root = XDocument.Parse(response).Root;
            }
            catch (XmlException)
            {
                message = response;
                return false;
            }
            XElement error = root.Element("error");
            if (error != null)
            {
                message = error.Value;
                return false;
            }
            if (licenseInfo == null)
            {
                licenseInfo = new LicenseInfo();
            }
            licenseInfo.ActivationKey = (string)root.Element("activationKey") ?? string.Empty;
            licenseInfo.ComputerKey = (string)root.Element("computerKey") ?? string.Empty;
            licenseInfo.LicenseKey = (string)root.Element("licenseKey") ?? licenseInfo.ActivationKey;
            licenseInfo.Email = (string)root.Element("email") ?? string.Empty;
            LicenseInfo info = licenseInfo as LicenseInfo;
            if (info != null)
            {
                info.AuthorizationCode = (string)root.Element("authorizationCode") ?? string.Empty;
            }
            message = (string)root.Element("message") ?? string.Empty;
            return true;
        }

        #endregion

        #region Key storage

        /// <summary>
        /// The folder of this product's local data, ending with a directory separator.
        /// </summary>
        public string DataFolder
        {
            get
            {
                string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.GetTempPath();
                }
                string product = string.IsNullOrEmpty(productName) ? productId.ToString() : productName;
                foreach (char c in Path.GetInvalidFileNameChars())
                {
                    product = product.Replace(c, '_');
                }
                return AddSeparator(Path.Combine(Path.Combine(root, "QlmLicenseLib"), product));
            }
        }

        public string GetDataLocation()
        {
            return DataFolder;
        }

        public bool RequiresMachineLevelStore()
        {
            return storeKeysTo == EStoreKeysTo.EFileCommonData;
        }

        private string GetStoreFile(EStoreKeysTo target)
        {
            string folder = DataFolder;
            string name;
            switch (target)
            {
                case EStoreKeysTo.EFile:
                    if (!string.IsNullOrEmpty(StoreFolder)) folder = StoreFolder;
                    name = string.IsNullOrEmpty(StoreFilename) ? "LicenseKeys.xml" : StoreFilename;
                    break;
                case EStoreKeysTo.EFileCommonData:
                    if (!string.IsNullOrEmpty(StoreKeysCommonDataFolder)) folder = StoreKeysCommonDataFolder;
                    name = string.IsNullOrEmpty(StoreKeysCommonDataFilename) ? "LicenseKeys.common.xml" : StoreKeysCommonDataFilename;
                    break;
                default:
                    name = "LicenseKeys.user.xml";
                    break;
            }
            return Path.Combine(Environment.ExpandEnvironmentVariables(folder), name);
        }

        private static void WriteKeys(string file, string activationKey, string computerKey, string email)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XDocument(new XElement(KeysRoot,
                new XElement(ActivationKeyName, activationKey ?? string.Empty),
                new XElement(ComputerKeyName, computerKey ?? string.Empty),
                new XElement(EmailName, email ?? string.Empty))).Save(file);
        }

        /// <summary>
        /// Reads the keys of a store file; false when the file does not exist.
        /// </summary>
        private static bool ReadKeysFrom(string file, out string activationKey, out string computerKey, out string email)
        {
            activationKey = string.Empty;
            computerKey = string.Empty;
            email = string.Empty;
            if (!File.Exists(file))
            {
                return false;
            }
            XElement root = XDocument.Load(file).Root;
            activationKey = (string)root.Element(ActivationKeyName) ?? string.Empty;
            computerKey = (string)root.Element(ComputerKeyName) ?? string.Empty;
            email = (string)root.Element(EmailName) ?? string.Empty;
            return true;
        }

        private bool TryWriteKeys(EStoreKeysTo target, string activationKey, string computerKey, string email, out string error)
        {
            error = string.Empty;
            try
            {
                WriteKeys(GetStoreFile(target), activationKey, computerKey, email);
                return true;
            }
            catch (Exception ex)
            {
                error = ExceptionMessage(ex);
                return false;
            }
        }

        public bool StoreKeys(string activationKey, string computerKey)
        {
            string error;
            return TryWriteKeys(storeKeysTo, activationKey, computerKey, string.Empty, out error);
        }

        public bool StoreKeys(string email, string activationKey, string computerKey, ref string message)
        {
            return TryWriteKeys(storeKeysTo, activationKey, computerKey, email, out message);
        }

        public bool StoreKeys(string activationKey, string computerKey, out bool licenseExists, out bool fileNotFound, out string licenseFileName)
        {
            licenseFileName = GetStoreFile(storeKeysTo);
            licenseExists = File.Exists(licenseFileName);
            fileNotFound = !licenseExists;
            string error;
            return TryWriteKeys(storeKeysTo, activationKey, computerKey, string.Empty, out error);
        }

        /// <summary>
        /// Stores the keys for this user and for all users of this computer.
        /// </summary>
        public bool StoreKeysEx(string activationKey, string computerKey, ref bool storedPerUser, ref bool storedPerMachine, ref string error)
        {
            string userError, machineError;
            storedPerUser = TryWriteKeys((EStoreKeysTo)0, activationKey, computerKey, string.Empty, out userError);
            storedPerMachine = TryWriteKeys(EStoreKeysTo.EFileCommonData, activationKey, computerKey, string.Empty, out machineError);
            error = storedPerUser ? machineError : userError;
            return storedPerUser || storedPerMachine;
        }

        public bool WriteKeysToFile(string licenseKey, int certificateValidationOptions)
        {
            string activationKey, computerKey, email, error;
            string file = GetStoreFile(EStoreKeysTo.EFile);
            try
            {
                ReadKeysFrom(file, out activationKey, out computerKey, out email);
            }
            catch (Exception)
            {
                computerKey = string.Empty;
                email = string.Empty;
            }
            return TryWriteKeys(EStoreKeysTo.EFile, licenseKey, computerKey, email, out error);
        }

        public void SaveLicenseKeysToFile(string licenseKey)
        {
            WriteKeys(GetStoreFile(storeKeysTo), licenseKey, string.Empty, string.Empty);
        }

        /// <summary>
        /// Reads the keys from the store set in StoreKeysTo, else from this user's store. Keys that
        /// are not found leave the arguments unchanged.
        /// </summary>
        public void ReadKeys(ref string activationKey, ref string computerKey)
        {
            string storedActivationKey, storedComputerKey, email;
            if (!ReadKeysFrom(GetStoreFile(storeKeysTo), out storedActivationKey, out storedComputerKey, out email))
            {
                ReadKeysFrom(GetStoreFile((EStoreKeysTo)0), out storedActivationKey, out storedComputerKey, out email);
            }
            if (!string.IsNullOrEmpty(storedActivationKey)) activationKey = storedActivationKey;
            if (!string.IsNullOrEmpty(storedComputerKey)) computerKey = storedComputerKey;
        }

        public void ReadKeysFromFile(ref string activationKey, ref string computerKey)
        {
            string storedActivationKey, storedComputerKey, email;
            ReadKeysFrom(GetStoreFile(EStoreKeysTo.EFile), out storedActivationKey, out storedComputerKey, out email);
            if (!string.IsNullOrEmpty(storedActivationKey)) activationKey = storedActivationKey;
            if (!string.IsNullOrEmpty(storedComputerKey)) computerKey = storedComputerKey;
        }

        public bool LoadLicenseKeys(out string activationKey, out string computerKey, out string email)
        {
            return ReadKeysFrom(GetStoreFile(storeKeysTo), out activationKey, out computerKey, out email);
        }

        #endregion

        private static string AddSeparator(string folder)
        {
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            return folder;
        }
    }
}
