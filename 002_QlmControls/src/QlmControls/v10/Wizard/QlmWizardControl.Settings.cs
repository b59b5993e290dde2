/*
 * Gives the wizard's parts and pages short internal names for its settings, most of them
 * forwarding to one field or Qlm* property, some adding a negation, an emptiness test or a fixed
 * value. Several names read the same field, so they always agree. A few properties can be written,
 * and they write straight through to the setting behind them. The per-language texts share one
 * dictionary keyed by property name: setters fill it, and LanguageText reads it back, giving an
 * empty string for any name never set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>
    /// The short names under which the wizard's parts and pages read its settings: each forwards to
    /// the field or Qlm* property that holds the setting. The texts of the per-language settings
    /// file are kept here by name.
    /// </summary>
    public partial class QlmWizardControl
    {
        /// <summary>
        /// Both request codes start empty and are kept only here; pages read and write them through
        /// DeactivationRequestCode and ReactivationRequestCode.
        /// </summary>
        private string deactivationRequestCode = string.Empty;
        private string reactivationRequestCode = string.Empty;
        /// <summary>
        /// The keys are the text property names below, matched case-sensitively by the default
        /// comparer.
        /// </summary>
        private readonly Dictionary<string, string> languageTexts = new Dictionary<string, string>();

        /// <summary>
        /// The keyword under which keys are kept is persistenceKey.
        /// </summary>
        internal string LicenseKeyword { get { return persistenceKey; } }

        internal int ProductID { get { return productID; } }

        internal string LicensedProductName { get { return productName; } }

        internal int MajorVersion { get { return majorVersion; } }

        internal int MinorVersion { get { return minorVersion; } }

        internal string PublicKey { get { return publicKey; } }

        internal string RsaPublicKey { get { return rsaPublicKey; } }

        internal EStoreKeysTo StoreKeysLocation { get { return storeKeysTo; } }

        internal EStoreKeysOptions StoreKeysOptions { get { return storeKeysOption; } }

        internal bool EvaluationPerUser { get { return evaluationPerUser; } }

        /// <summary>
        /// StoreKeysTo and StoreKeysLocation both return storeKeysTo, so they always agree.
        /// </summary>
        internal EStoreKeysTo StoreKeysTo { get { return storeKeysTo; } }

        internal string StoreFilename { get { return storeKeysCommonDataFilename; } }

        internal string StoreFolder { get { return storeKeysCommonDataFolder; } }

        internal int WebServiceTimeout { get { return QlmTimeout; } }

        /// <summary>
        /// ProxyHostResolution reads useProxyHost, and WebServiceResolution reads
        /// enableSoapExtension.
        /// </summary>
        internal bool ProxyHostResolution { get { return useProxyHost; } }

        internal bool WebServiceResolution { get { return enableSoapExtension; } }

        /// <summary>
        /// Wildcard keys follow QlmAllowGenericKeys.
        /// </summary>
        internal bool AllowWildCards { get { return QlmAllowGenericKeys; } }

        internal bool OfflineMode { get { return isOfflineMode; } }

        internal string WebServiceUrl { get { return webServiceUrl; } }

        /// <summary>
        /// This setting is fixed at zero.
        /// </summary>
        internal int ClockSkewGracePeriod { get { return 0; } }

        /// <summary>
        /// The largest server-elapse value for clock skew is taken from
        /// maxServerSideValidationFrequency, and the server date from creationDateUtc.
        /// </summary>
        internal int MaxClockSkewServerElapse { get { return maxServerSideValidationFrequency; } }

        internal DateTime ClockSkewServerDate { get { return creationDateUtc; } }

        internal string RedirectorUrl { get { return redirectorUrl; } }

        /// <summary>
        /// Checking the server date follows validateLicenseOnServer.
        /// </summary>
        internal bool CheckServerDate { get { return validateLicenseOnServer; } }

        /// <summary>
        /// MachineGuid and MachineId both return computerID, the same value GetComputerIdentifier
        /// uses first, before the hardware machine id.
        /// </summary>
        internal string MachineGuid { get { return computerID; } }

        /// <summary>
        /// Logging follows enableAnalytics.
        /// </summary>
        internal bool LogEnabled { get { return enableAnalytics; } }

        internal string VendorSetID { get { return QlmGUID; } }

        internal string MachineId { get { return computerID; } }

        internal string ApplicationVersion { get { return applicationVersion; } }

        /// <summary>
        /// ProductKey returns evaluationLicenseKey, and ProductPropertiesKey returns
        /// enforcedProperties.
        /// </summary>
        internal string ProductKey { get { return evaluationLicenseKey; } }

        internal string LicensePath { get { return licenseFilePath; } }

        internal string ProductPropertiesPath { get { return productPropertiesPath; } }

        internal string ProductPropertiesKey { get { return enforcedProperties; } }

        /// <summary>
        /// ReleaseDate returns simulatedDate.
        /// </summary>
        internal DateTime ReleaseDate { get { return simulatedDate; } }

        /// <summary>
        /// DownloadLicense and WriteKeysToFile both return downloadLicenseFile.
        /// </summary>
        internal bool DownloadLicense { get { return downloadLicenseFile; } }

        internal string ProductProperties { get { return featuresDefinition; } }

        /// <summary>
        /// The licence binding is the licenseType field.
        /// </summary>
        internal ELicenseBinding LicenseBinding { get { return licenseType; } }

        /// <summary>
        /// Inverted: legacy encryption is on exactly when unicodeEncryptionEncoding is off.
        /// </summary>
        internal bool UseLegacyEncryption { get { return !unicodeEncryptionEncoding; } }

        /// <summary>
        /// Returns the stored computerName field, not the machine name that GetComputerName reads.
        /// </summary>
        internal string ComputerName { get { return computerName; } }

        /// <summary>
        /// The same captureComputerName flag decides whether GetComputerName returns the machine
        /// name or an empty string.
        /// </summary>
        internal bool BindToComputerName { get { return captureComputerName; } }

        internal EIncrementActivationCount IncrementActivationCount { get { return incrementActivationCount; } }

        internal bool WriteKeysToFile { get { return downloadLicenseFile; } }

        /// <summary>
        /// WizardBackColor and ThemeBackColor both return formBackColor, and several text colours
        /// and fonts below share QlmForeColorText and QlmFontText.
        /// </summary>
        internal Color WizardBackColor { get { return formBackColor; } }

        internal Color WizardForeColor { get { return QlmForeColorText; } }

        internal Font WizardFont { get { return QlmFontText; } }

        internal Color TitleBackColor { get { return QlmFormHeaderBackColor; } }

        internal Color TitleForeColor { get { return QlmFormHeaderForeColor; } }

        /// <summary>
        /// Writing TitleFont changes QlmTitlesFont, so ThemeTitleFont returns the new font
        /// afterwards.
        /// </summary>
        internal Font TitleFont
        {
            get { return QlmTitlesFont; }
            set { QlmTitlesFont = value; }
        }

        internal Color ButtonBackColor { get { return QlmBackColorButtons; } }

        internal Color ButtonForeColor { get { return QlmForeColorButtons; } }

        /// <summary>
        /// Writing ButtonFont changes QlmFontButtons, which ThemeButtonFont also returns.
        /// </summary>
        internal Font ButtonFont
        {
            get { return QlmFontButtons; }
            set { QlmFontButtons = value; }
        }

        internal Color ButtonBorderColor { get { return QlmBorderColorButtons; } }

        internal Color ButtonHoverColor { get { return QlmHoverColorButtons; } }

        /// <summary>
        /// The button border size is fixed at 1, as BorderWidth is below.
        /// </summary>
        internal int ButtonBorderSize { get { return 1; } }

        internal Color ButtonHoverBackColor { get { return QlmHoverBackColorButtons; } }

        /// <summary>
        /// LinkColor reads and writes QlmHoverForeColor, while ThemeLinkColor reads QlmGlowColor,
        /// so the two can differ.
        /// </summary>
        internal Color LinkColor
        {
            get { return QlmHoverForeColor; }
            set { QlmHoverForeColor = value; }
        }

        internal Font LabelFont
        {
            get { return QlmFontLabels; }
            set { QlmFontLabels = value; }
        }

        /// <summary>
        /// Read from the online activation page's key box rather than from a setting, so that page
        /// must exist before this is read.
        /// </summary>
        internal Color TextBoxBackColor { get { return onlineActivationPage.activationKeyBox.TextBackColor; } }

        internal Color TextBoxForeColor { get { return QlmForeColorText; } }

        internal Font TextBoxFont { get { return QlmFontText; } }

        internal Color AccentColor { get { return QlmFormFooterColor; } }

        internal int CornerRadius { get { return formCurvature; } }

        internal int BorderWidth { get { return 1; } }

        internal Color ThemeBackColor { get { return formBackColor; } }

        internal Color ThemeForeColor { get { return QlmForeColorText; } }

        internal Color ThemeTitleForeColor { get { return QlmTitlesForeColor; } }

        internal Color ThemeLinkColor { get { return QlmGlowColor; } }

        internal Color ThemeButtonBackColor { get { return QlmBackColorButtons; } }

        internal Color ThemeButtonForeColor { get { return QlmForeColorButtons; } }

        internal Color ThemeButtonHoverBackColor { get { return QlmHoverBackColorButtons; } }

        internal Color ThemeButtonHoverForeColor { get { return QlmHoverForeColorButtons; } }

        internal Color ThemeButtonBorderColor { get { return QlmBorderColorButtons; } }

        /// <summary>
        /// The disabled and error colours are fixed; GetErrorColor returns ThemeErrorColor for
        /// every error result.
        /// </summary>
        internal Color ThemeButtonDisabledColor { get { return Color.Silver; } }

        internal Color ThemeErrorColor { get { return Color.Firebrick; } }

        /// <summary>
        /// The success colour is the same QlmForeColorResult that GetSuccessColor returns.
        /// </summary>
        internal Color ThemeSuccessColor { get { return QlmForeColorResult; } }

        internal Font ThemeFont { get { return QlmFontText; } }

        internal Font ThemeTitleFont { get { return QlmTitlesFont; } }

        internal Font ThemeButtonFont { get { return QlmFontButtons; } }

        internal Image ThemeLogo { get { return QlmWizardLogo; } }

        internal Icon ThemeIcon { get { return QlmWizardTitleIcon; } }

        internal Image ThemeBackgroundImage { get { return sideImage; } }

        internal Color ThemeCardBackColor { get { return QlmFormBackColor2; } }

        internal int ThemeButtonRadius { get { return buttonBorderRadius; } }

        internal int ThemeCornerRadius { get { return formCurvature; } }

        internal string DeactivationRequestCode
        {
            get { return deactivationRequestCode; }
            set { deactivationRequestCode = value; }
        }

        internal string ReactivationRequestCode
        {
            get { return reactivationRequestCode; }
            set { reactivationRequestCode = value; }
        }

        /// <summary>
        /// Needs both the update check and a non-empty activationKey, so it stays false until a key
        /// is present, even with updates on.
        /// </summary>
        internal bool UpdateMode { get { return showCheckForUpdates && !string.IsNullOrEmpty(activationKey); } }

        internal bool ShowActivationMethodPage { get { return showActivationMethodPage; } }

        internal bool DeactivationAllowed { get { return showDeactivate; } }

        internal bool FloatingLicenseAllowed { get { return showFloatingLicencePage; } }

        /// <summary>
        /// False only when the method page is set to online activation and no floating licence is
        /// selected; every other combination counts as chosen.
        /// </summary>
        internal bool ActivationMethodChosen { get { return !activationMethodPage.performOnlineActivation || activationMethodPage.FloatingLicenseSelected; } }

        /// <summary>
        /// Same value as ActivationMethodChosen.
        /// </summary>
        internal bool ActivationMethodSelected { get { return ActivationMethodChosen; } }

        internal bool OnlineActivationRequired { get { return showOnlineActivationPage; } }

        internal bool RegistrationRequired { get { return showUserRegistrationPage; } }

        /// <summary>
        /// The getter reads the eula field, but the setter goes through the QlmEULA property, so
        /// whatever that property does on write applies.
        /// </summary>
        internal string EulaText
        {
            get { return eula; }
            set { QlmEULA = value; }
        }

        internal bool CloseFormOnFinish { get { return closeFormOnFinish; } }

        internal bool ShowDeactivationPage { get { return showDeactivationPage; } }

        internal bool ShowFloatingLicensePage { get { return showFloatingLicencePage; } }

        /// <summary>
        /// True for every showBuyNowButton value except Never.
        /// </summary>
        internal bool ShowBuyNowButton { get { return showBuyNowButton != EShowButton.Never; } }

        internal bool CheckForUpdates { get { return showCheckForUpdates; } }

        internal bool ShowWizardVersion { get { return showWizardVersion; } }

        internal bool ShowFloatingLicenseCheckBox { get { return floatingLicenseCheckBoxVisible; } }

        /// <summary>
        /// Follows showCheckForUpdates, as CheckForUpdates does.
        /// </summary>
        internal bool AlwaysShowDownloadLink { get { return showCheckForUpdates; } }

        /// <summary>
        /// A non-empty bundleFile both shows the bundle page and makes IsSuiteWizard true.
        /// </summary>
        internal bool ShowBundlePage { get { return !string.IsNullOrEmpty(bundleFile); } }

        internal string BundleFile { get { return bundleFile; } }

        /// <summary>
        /// Reads the live state of the Next button, which SetNextButton and EnableNavigation
        /// change.
        /// </summary>
        internal bool NextButtonEnabled { get { return NextButton.Enabled; } }

        internal string PrivacyPolicyTitle { get { return privacyPolicyCaption; } }

        /// <summary>
        /// Returns privacyPolicy, the value that OpenPrivacyPolicy opens only when it is a
        /// well-formed absolute URI.
        /// </summary>
        internal string PrivacyPolicyHtml { get { return privacyPolicy; } }

        internal EPrivacyConsentStatus PrivacyConsentStatus
        {
            get { return privacyConsentStatus; }
            set { privacyConsentStatus = value; }
        }

        /// <summary>
        /// Shares applicationVersion with ApplicationVersion, so a write here changes both.
        /// </summary>
        internal string CurrentVersion
        {
            get { return applicationVersion; }
            set { applicationVersion = value; }
        }

        internal string HomePageURL { get { return customerSiteUrl; } }

        internal string DownloadPageURL { get { return buyNowUrl; } }

        /// <summary>
        /// VersionPageURL returns webServiceUrl, and the two domain names return the whole
        /// customerSiteUrl and buyNowUrl, not a part of them.
        /// </summary>
        internal string VersionPageURL { get { return webServiceUrl; } }

        internal string HomePageDomain { get { return customerSiteUrl; } }

        internal string DownloadPageDomain { get { return buyNowUrl; } }

        /// <summary>
        /// Fixed answers: this is never an e-mail transaction wizard and always a licence wizard.
        /// </summary>
        internal bool IsEmailTransactionWizard { get { return false; } }

        internal bool IsSuiteWizard { get { return !string.IsNullOrEmpty(bundleFile); } }

        /// <summary>
        /// The inverse of IsActivated, so it turns false once activation sets that flag and true
        /// again after ClearLicense.
        /// </summary>
        internal bool IsActivationWizard { get { return !IsActivated; } }

        internal bool IsEnableOfflinePackageWizard { get { return showOfflineActivationPage; } }

        /// <summary>
        /// Disabling the offline package follows showDeactivationPage, the same flag that
        /// IsDeactivationWizard combines with IsActivated.
        /// </summary>
        internal bool IsDisableOfflinePackageWizard { get { return showDeactivationPage; } }

        internal bool IsDeactivationWizard { get { return IsActivated && showDeactivationPage; } }

        /// <summary>
        /// True whenever a licence file path is set.
        /// </summary>
        internal bool IsReadLicenseWizard { get { return !string.IsNullOrEmpty(licenseFilePath); } }

        internal bool IsLicenseWizard { get { return true; } }

        internal QlmLicense License { get { return license; } }

        internal Font TextFont
        {
            get { return QlmFontText; }
            set { QlmFontText = value; }
        }

        /// <summary>
        /// A write replaces ErrorBitmap48, so GetErrorImage and ShowLicenseError use the new image
        /// from then on.
        /// </summary>
        internal Image ErrorImage
        {
            get { return ErrorBitmap48; }
            set { ErrorBitmap48 = value; }
        }

        private string LanguageText(string name)
        {
            string text;
            // A name that was never set reads as an empty string instead of throwing.
            return languageTexts.TryGetValue(name, out text) ? text : string.Empty;
        }

        /// <summary>
        /// Each text property follows this pattern: the getter reads its own name through
        /// LanguageText, and the setter stores under the same name, replacing any earlier value. A
        /// null that was set is stored and read back as null, not as empty.
        /// </summary>
        internal string WarningTextForDynamicSerialKey
        {
            get { return LanguageText("WarningTextForDynamicSerialKey"); }
            set { languageTexts["WarningTextForDynamicSerialKey"] = value; }
        }

        internal string NoLicenseText
        {
            get { return LanguageText("NoLicenseText"); }
            set { languageTexts["NoLicenseText"] = value; }
        }

        internal string ConnectionFailedText
        {
            get { return LanguageText("ConnectionFailedText"); }
            set { languageTexts["ConnectionFailedText"] = value; }
        }

        internal string ConnectionSuccessText
        {
            get { return LanguageText("ConnectionSuccessText"); }
            set { languageTexts["ConnectionSuccessText"] = value; }
        }

        internal string LookingForServerText
        {
            get { return LanguageText("LookingForServerText"); }
            set { languageTexts["LookingForServerText"] = value; }
        }

        internal string OfflineActivationCode
        {
            get { return LanguageText("OfflineActivationCode"); }
            set { languageTexts["OfflineActivationCode"] = value; }
        }

        internal string OfflineRequestCode
        {
            get { return LanguageText("OfflineRequestCode"); }
            set { languageTexts["OfflineRequestCode"] = value; }
        }

        internal string OfflineRenewalCode
        {
            get { return LanguageText("OfflineRenewalCode"); }
            set { languageTexts["OfflineRenewalCode"] = value; }
        }

        /// <summary>
        /// Each feature-request outcome has its own entry, so each must be set separately, or it
        /// reads as empty.
        /// </summary>
        internal string FeatureRequestAlreadyExists
        {
            get { return LanguageText("FeatureRequestAlreadyExists"); }
            set { languageTexts["FeatureRequestAlreadyExists"] = value; }
        }

        internal string FeatureRequestExpired
        {
            get { return LanguageText("FeatureRequestExpired"); }
            set { languageTexts["FeatureRequestExpired"] = value; }
        }

        internal string FeatureRequestApprovalError
        {
            get { return LanguageText("FeatureRequestApprovalError"); }
            set { languageTexts["FeatureRequestApprovalError"] = value; }
        }

        internal string FeatureRequestApproved
        {
            get { return LanguageText("FeatureRequestApproved"); }
            set { languageTexts["FeatureRequestApproved"] = value; }
        }

        internal string FeatureRequestPending
        {
            get { return LanguageText("FeatureRequestPending"); }
            set { languageTexts["FeatureRequestPending"] = value; }
        }

        internal string FeatureRequestDenied
        {
            get { return LanguageText("FeatureRequestDenied"); }
            set { languageTexts["FeatureRequestDenied"] = value; }
        }

        internal string ForgotActivationCodeText
        {
            get { return LanguageText("ForgotActivationCodeText"); }
            set { languageTexts["ForgotActivationCodeText"] = value; }
        }

        internal string TrialListDescription
        {
            get { return LanguageText("TrialListDescription"); }
            set { languageTexts["TrialListDescription"] = value; }
        }

        internal string FeatureListDescription
        {
            get { return LanguageText("FeatureListDescription"); }
            set { languageTexts["FeatureListDescription"] = value; }
        }

        internal string ProductEditionListDescription
        {
            get { return LanguageText("ProductEditionListDescription"); }
            set { languageTexts["ProductEditionListDescription"] = value; }
        }

        /// <summary>
        /// Caption texts are stored the same way; a caption never set reads as empty and does not
        /// fall back to CaptionText.
        /// </summary>
        internal string BuyNowCaptionText
        {
            get { return LanguageText("BuyNowCaptionText"); }
            set { languageTexts["BuyNowCaptionText"] = value; }
        }

        internal string UpgradeLicenseCaptionText
        {
            get { return LanguageText("UpgradeLicenseCaptionText"); }
            set { languageTexts["UpgradeLicenseCaptionText"] = value; }
        }

        internal string FeatureRequestCaptionText
        {
            get { return LanguageText("FeatureRequestCaptionText"); }
            set { languageTexts["FeatureRequestCaptionText"] = value; }
        }

        internal string RenewMaintenanceCaptionText
        {
            get { return LanguageText("RenewMaintenanceCaptionText"); }
            set { languageTexts["RenewMaintenanceCaptionText"] = value; }
        }

        internal string ActivationCaptionText
        {
            get { return LanguageText("ActivationCaptionText"); }
            set { languageTexts["ActivationCaptionText"] = value; }
        }

        internal string CaptionText
        {
            get { return LanguageText("CaptionText"); }
            set { languageTexts["CaptionText"] = value; }
        }

        internal string PleaseWaitText
        {
            get { return LanguageText("PleaseWaitText"); }
            set { languageTexts["PleaseWaitText"] = value; }
        }

        /// <summary>
        /// The display strings use the same dictionary, and each name is its own key:
        /// ActivationMethodDisplayString and ActivationMethodSubdisplayString do not share a value.
        /// </summary>
        internal string ServerConnectionMethodDisplayString
        {
            get { return LanguageText("ServerConnectionMethodDisplayString"); }
            set { languageTexts["ServerConnectionMethodDisplayString"] = value; }
        }

        internal string ActivationMethodDisplayString
        {
            get { return LanguageText("ActivationMethodDisplayString"); }
            set { languageTexts["ActivationMethodDisplayString"] = value; }
        }

        internal string TrialPeriodDisplayString
        {
            get { return LanguageText("TrialPeriodDisplayString"); }
            set { languageTexts["TrialPeriodDisplayString"] = value; }
        }

        internal string FeaturesDisplayString
        {
            get { return LanguageText("FeaturesDisplayString"); }
            set { languageTexts["FeaturesDisplayString"] = value; }
        }

        internal string ProductEditionsDisplayString
        {
            get { return LanguageText("ProductEditionsDisplayString"); }
            set { languageTexts["ProductEditionsDisplayString"] = value; }
        }

        internal string LicenseStatusDisplayString
        {
            get { return LanguageText("LicenseStatusDisplayString"); }
            set { languageTexts["LicenseStatusDisplayString"] = value; }
        }

        internal string ActivationMethodSubdisplayString
        {
            get { return LanguageText("ActivationMethodSubdisplayString"); }
            set { languageTexts["ActivationMethodSubdisplayString"] = value; }
        }

    }
}
