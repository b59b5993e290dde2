using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using QlmLicenseLib;

namespace QlmControls
{
    /// <summary>
    /// Base of the licensing controls: holds the licence object and the settings that the
    /// controls' properties read and write (baseProps), their look (basePropsUI), the keys that
    /// the user entered and the proxy settings.
    /// </summary>
    [ToolboxItem(false)]
    public partial class QlmBaseControl : UserControl
    {
        /// <summary>
        /// The kind of key that a control validates.
        /// </summary>
        public enum LicenseType
        {
            Activation = 0,
            Evaluation = 1,
            Generic = 2
        }

        internal BaseProperties baseProps = new BaseProperties();
        internal BaseUIProperties basePropsUI = new BaseUIProperties();

        protected string activationKey = string.Empty;
        protected string computerKey = string.Empty;
        protected string qlmUserData = string.Empty;

        protected bool proxyEnabled;
        protected string proxyUser = string.Empty;
        protected string proxyDomain = string.Empty;
        protected string proxyPwd = string.Empty;
        protected string proxyHost = string.Empty;
        protected int proxyPort;

        /// <summary>
        /// A control shown read-only displays the stored licence and lets nothing be changed.
        /// </summary>
        [Browsable(true), DefaultValue(false)]
        public bool ReadOnly { get; set; }

        protected string proxyPassword
        {
            get { return proxyPwd; }
            set { proxyPwd = value; }
        }

        /// <summary>
        /// True when all bits of flag are set in status.
        /// </summary>
        protected bool IsTrue(int status, int flag)
        {
            return (status & flag) == flag;
        }

        protected bool IsSet(int status, int flag)
        {
            return IsTrue(status, flag);
        }

        protected bool IsSet(ELicenseStatus status, int flag)
        {
            return IsTrue((int)status, flag);
        }

        /// <summary>
        /// The computer ID that the licence binds to.
        /// </summary>
        public string GetComputerID()
        {
            return baseProps.ResolveComputerId();
        }

        /// <summary>
        /// The computer key of the last activation, or of the stored licence.
        /// </summary>
        public string GetComputerKey()
        {
            return computerKey ?? string.Empty;
        }

        /// <summary>
        /// Opens the proxy settings with the control's current values; OK hands them to the licence.
        /// </summary>
        protected void ViewProxyInfo(Color backColor, Color backColor2)
        {
            using (QlmProxySettingsFrm2 frm = new QlmProxySettingsFrm2(proxyEnabled, proxyUser, proxyDomain,
                QlmProxySettingsFrm2.ToSecureString(proxyPwd), proxyHost, proxyPort))
            {
                frm.BackColor = backColor;
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                proxyEnabled = frm.proxyEnabled;
                proxyUser = frm.proxyUser;
                proxyDomain = frm.proxyDomain;
                proxyPwd = QlmProxySettingsFrm2.ToUnsecureString(frm.proxyPwd);
                proxyHost = frm.proxyHost;
                proxyPort = frm.proxyPort;
                if (baseProps.license != null)
                {
                    baseProps.license.ProxyUser = proxyEnabled ? proxyUser : string.Empty;
                    baseProps.license.ProxyDomain = proxyEnabled ? proxyDomain : string.Empty;
                    baseProps.license.ProxyPassword = proxyEnabled ? proxyPwd : string.Empty;
                    baseProps.license.UseProxyServer = proxyEnabled;
                    if (proxyEnabled && frm.useProxyHost)
                    {
                        baseProps.license.ProxyServer = frm.proxyHost;
                        baseProps.license.ProxyPort = frm.proxyPort;
                    }
                }
            }
        }

        protected void ShowProxySettings(Color backColor, Color backColor2)
        {
            ViewProxyInfo(backColor, backColor2);
        }

        /// <summary>
        /// Static helpers that the controls call on their settings.
        /// </summary>
        internal static class ControlsBase
        {
            internal const string ProxyKeySource = "QlmControlsProxy";

            /// <summary>
            /// Hands the control's settings to its licence object.
            /// </summary>
            public static void SetLicenseInfo(BaseProperties props)
            {
                props.BindProperties();
            }

            public static string GetComputerID(BaseProperties props)
            {
                return props.ResolveComputerId();
            }

            public static void SetBaseStatus(BaseProperties props, ELicenseStatus status)
            {
                props.activateStatus = status;
            }

            public static void SetBaseStatus(BaseProperties props, int status)
            {
                props.activateStatus = (ELicenseStatus)status;
            }

            public static ELicenseStatus GetBaseStatus(BaseProperties props)
            {
                return props.activateStatus;
            }

            /// <summary>
            /// Splits a key into groups of groupSize characters joined by separator:
            /// ("ABCDEFGH", 4, "-") gives "ABCD-EFGH". A group size below 1 leaves the key as it is.
            /// </summary>
            public static string FormatKey(string key, int groupSize, string separator)
            {
                if (string.IsNullOrEmpty(key) || groupSize < 1)
                    return key ?? string.Empty;
                string plain = key.Replace(separator ?? string.Empty, string.Empty).Replace(" ", string.Empty);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < plain.Length; i += groupSize)
                {
                    if (sb.Length > 0)
                        sb.Append(separator);
                    sb.Append(plain.Substring(i, Math.Min(groupSize, plain.Length - i)));
                }
                return sb.ToString();
            }

            /// <summary>
            /// The text of a settings file, or "" when there is none.
            /// </summary>
            public static string ReadSetting(string path)
            {
                try
                {
                    return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
                }
                catch
                {
                    return string.Empty;
                }
            }

            public static byte[] GetProxyKey()
            {
                return QlmHelper.GetProxyKey(ProxyKeySource);
            }

            public static byte[] GetProxyIV()
            {
                using (MD5 md5 = MD5.Create())
                    return md5.ComputeHash(Encoding.UTF8.GetBytes(ProxyKeySource));
            }

            /// <summary>
            /// Decrypts base64 AES text with a key made from the key text and the IV given.
            /// </summary>
            public static string Decrypt(string cipherText, string key, byte[] iv)
            {
                return QlmHelper.DecodeProxySettings(cipherText, QlmHelper.GetProxyKey(key), iv);
            }

            public static string Decrypt(string cipherText)
            {
                return Decrypt(cipherText, Convert.ToString(GetProxyKey()), GetProxyIV());
            }
        }
    }

    /// <summary>
    /// The licence settings of a control. The three controls name some settings differently
    /// (computerId/computerID, productID/ProductId, ...): each such name reads and writes one value.
    /// </summary>
    internal class BaseProperties
    {
        public QlmLicense license = new QlmLicense();
        public Control control;
        public QlmWebBasicActivationControl qlmWebBasicActivation;

        public ELicenseStatus activateStatus = (ELicenseStatus)(-1);

        public string productName = string.Empty;
        public int productID;
        public int majorVersion = 1;
        public int minorVersion;
        public string productGUID = string.Empty;
        public string encryptionKey = string.Empty;
        public string publicKey = string.Empty;
        public string communicationEncryptionKey = string.Empty;
        public string webServiceUrl = string.Empty;
        public string qlmVersion = "5.0.00";
        public string computerId = string.Empty;
        public bool computerIdChanged;
        public QlmBaseControl.LicenseType licenseType = QlmBaseControl.LicenseType.Activation;
        public EStoreKeysTo storeKeysLocation = EStoreKeysTo.EFile;
        public EStoreKeysOptions storeKeysOptions = EStoreKeysOptions.EStoreKeysPerUser;
        public string storeKeysCommonDataFolder = string.Empty;
        public string storeKeysCommonDataFilename = string.Empty;
        public bool validateCertificate;
        public string overrideKeyStoreRegistry = string.Empty;
        public bool favorMachineLevelLicenseKey;
        public bool enableMultiByte;
        public bool enableSoapExtension;
        public bool evaluationPerUser;
        public bool formatLicenseKey = true;
        public int formatLicenseKeyGroupSize = 5;
        public int formatLicenseKeyMaxGroupSize = 25;
        public string keySeparator = "-";
        public int certificateValidationOptions;

        public string computerID { get { return computerId; } set { computerId = value; } }
        public bool computerIdWasSet { get { return computerIdChanged; } set { computerIdChanged = value; } }
        public bool qlmComputerIDFlag { get { return computerIdChanged; } set { computerIdChanged = value; } }
        public int ProductId { get { return productID; } set { productID = value; } }
        public string ProductGUID { get { return productGUID; } set { productGUID = value; } }
        public string guid { get { return productGUID; } set { productGUID = value; } }
        public string qlmPublicKey { get { return publicKey; } set { publicKey = value; } }
        public string CommunicationEncryptionKey { get { return communicationEncryptionKey; } set { communicationEncryptionKey = value; } }
        public string WebServiceUrl { get { return webServiceUrl; } set { webServiceUrl = value; } }
        public string webservice { get { return webServiceUrl; } set { webServiceUrl = value; } }
        public string QlmVersion { get { return qlmVersion; } set { qlmVersion = value; } }
        public QlmBaseControl.LicenseType LicenseKeyType { get { return licenseType; } set { licenseType = value; } }
        public EStoreKeysTo storeKeysIn { get { return storeKeysLocation; } set { storeKeysLocation = value; } }
        public EStoreKeysTo keyStorageLocation { get { return storeKeysLocation; } set { storeKeysLocation = value; } }
        public bool validateCert { get { return validateCertificate; } set { validateCertificate = value; } }
        public bool saveEvaluationPerUser { get { return evaluationPerUser; } set { evaluationPerUser = value; } }
        public int keyGroupSize { get { return formatLicenseKey ? formatLicenseKeyGroupSize : 0; } set { formatLicenseKeyGroupSize = value; } }
        public bool formatKey { get { return formatLicenseKey; } set { formatLicenseKey = value; } }

        /// <summary>
        /// The computer ID set on the control, else this computer's name.
        /// </summary>
        public string ResolveComputerId()
        {
            return string.IsNullOrEmpty(computerId) ? Environment.MachineName : computerId;
        }

        /// <summary>
        /// Hands the control's settings to the licence object.
        /// </summary>
        public void BindProperties()
        {
            license.DefineProduct(productID, productName, majorVersion, minorVersion, encryptionKey, productGUID);
            license.PublicKey = publicKey;
            license.CommunicationEncryptionKey = communicationEncryptionKey;
            if (!string.IsNullOrEmpty(webServiceUrl))
                license.DefaultWebServiceUrl = webServiceUrl;
            license.StoreKeysLocation = storeKeysLocation;
            license.StoreKeysOptions = storeKeysOptions;
            license.StoreKeysCommonDataFolder = storeKeysCommonDataFolder;
            license.StoreKeysCommonDataFilename = storeKeysCommonDataFilename;
            license.FavorMachineLevelLicenseKey = favorMachineLevelLicenseKey;
            license.EvaluationPerUser = evaluationPerUser;
            license.Version = qlmVersion;
        }

        public void LoadSettings()
        {
            BindProperties();
        }
    }

    /// <summary>
    /// The look of a control: header colours, logo and the evaluation option's texts.
    /// Two controls name these differently; each name reads and writes one value.
    /// </summary>
    internal class BaseUIProperties
    {
        public Color headerBackColor = Color.WhiteSmoke;
        public Color headerBackColor2 = Color.WhiteSmoke;
        public Font logoFont = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
        public Image logoImage;
        public string logoText = string.Empty;
        public string evaluationLicenseKey = string.Empty;
        public string evaluationTrialHelpText = string.Empty;
        public string evaluationTrialRadioButtonText = string.Empty;
        public string evaluationHaveKeyRadioButtonText = string.Empty;
        public bool evaluationTrialChecked;
        public bool evaluationVisible;

        public Color HeaderBackColor { get { return headerBackColor; } set { headerBackColor = value; } }
        public Color UIheaderBackColor { get { return headerBackColor; } set { headerBackColor = value; } }
        public Color HeaderBackColor2 { get { return headerBackColor2; } set { headerBackColor2 = value; } }
        public Color UIheaderBackColor2 { get { return headerBackColor2; } set { headerBackColor2 = value; } }
        public Font LogoFont { get { return logoFont; } set { logoFont = value; } }
        public Font UIlogoFont { get { return logoFont; } set { logoFont = value; } }
        public Image LogoImage { get { return logoImage; } set { logoImage = value; } }
        public Image UIlogoImage { get { return logoImage; } set { logoImage = value; } }
        public string LogoText { get { return logoText; } set { logoText = value; } }
        public string UIlogoText { get { return logoText; } set { logoText = value; } }
        public string EvaluationKey { get { return evaluationLicenseKey; } set { evaluationLicenseKey = value; } }
        public string EvaluationTrialHelpText { get { return evaluationTrialHelpText; } set { evaluationTrialHelpText = value; } }
        public string EvaluationTrialRadioButtonText { get { return evaluationTrialRadioButtonText; } set { evaluationTrialRadioButtonText = value; } }
        public string EvaluationActivationRadioButtonText { get { return evaluationHaveKeyRadioButtonText; } set { evaluationHaveKeyRadioButtonText = value; } }
        public bool EvaluationTrial { get { return evaluationTrialChecked; } set { evaluationTrialChecked = value; } }
        public bool EvaluationVisible { get { return evaluationVisible; } set { evaluationVisible = value; } }
    }
}
