using System;
using System.Drawing;
using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>
    /// The settings that the licence-wizard program (QlmLicenseWizard2) gives the control and that
    /// no other part of the control defines. Most are kept for the host as they are given.
    /// </summary>
    public partial class QlmWizardControl
    {
        private string companyInfo = string.Empty;
        private string addressInfo = string.Empty;

        public string AccountType { get; set; }

        public new string CompanyName { get; set; }

        public new string ProductVersion { get; set; }

        public string ProductCode { get; set; }

        public string[] Arguments { get; set; }

        public string EmbeddedLicense { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Note { get; set; }

        public string LicenseOwner { get; set; }

        public string ServerName { get; set; }

        public string StatusMessage { get; set; }

        public string WelcomeText { get; set; }

        public string HelpUrl { get; set; }

        public string TryNowUrl { get; set; }

        public string PrivacyPolicyUrl { get; set; }

        public string SupportEmail { get; set; }

        public string SupportPhone { get; set; }

        public string ReleaseDir { get; set; }

        public string ReleaseNotes { get; set; }

        public string SkinTitle { get; set; }

        public string HeaderLogoText { get; set; }

        public string SplashLogoText { get; set; }

        public string SplashLogoUrl { get; set; }

        public bool HeaderLogoVisible { get; set; }

        public bool SplashLogoVisible { get; set; }

        public bool StandardLayout { get; set; }

        public bool RememberMyPassword { get; set; }

        public bool ForceOnlineMode { get; set; }

        public bool LockedMode { get; set; }

        public bool ShowAdvancedTab { get; set; }

        public bool AllowFloatingOffline { get; set; }

        public bool AllowRegistration { get; set; }

        public bool DeactivationLocked { get; set; }

        public bool CancelButtonVisibility { get; set; }

        public EShowButton ChangeButtonVisibility { get; set; }

        public EShowButton NextButtonVisibility { get; set; }

        public int MaxActivationAttempts { get; set; }

        public decimal IdleTime { get; set; }

        public DateTime ReferenceDate { get; set; }

        public Color PanelBackColor { get; set; }

        public Font HeaderFont { get; set; }

        public Font SubtitleFont { get; set; }

        public Font LinkFont { get; set; }

        public Font FontSize { get; set; }

        public Image HeaderImage
        {
            get { return headerImage; }
            set { headerImage = value; }
        }

        public Image HeaderLogoImage { get; set; }

        public Image HeaderLogoState { get; set; }

        public Image CompanyLogo { get; set; }

        public Image HelpImage { get; set; }

        public Image BuyNowImage { get; set; }

        public Image TryImage { get; set; }

        public Image CompletedPageImage { get; set; }

        public Image WarningImage { get; set; }

        public Image SkinImage { get; set; }

        public Image SkinsImage { get; set; }

        public Image SplashLogoButton { get; set; }

        public Image FooterImage { get; set; }

        /// <summary>
        /// Consent is asked for on the privacy policy page, so it is required when that page is
        /// shown.
        /// </summary>
        public bool PrivacyConsentRequired
        {
            get { return showPrivacyPolicyPage; }
        }

        /// <summary>
        /// The sign-in token that activation sends; empty until the user signs in.
        /// </summary>
        internal string AuthToken
        {
            get { return authToken; }
            set { authToken = value; }
        }

        internal void ShowHelp()
        {
            OnHelpClicked(this, EventArgs.Empty);
        }

        public void SetCompanyInfo(string company, string address)
        {
            companyInfo = company;
            addressInfo = address;
        }

        public void SelectActivationPage()
        {
            NavigateToPage(OnlineActivationPageIndex);
        }

        public void UpdateLicenseStatus()
        {
            UpdateLicenseStatus((ELicenseStatus)licenseStatus);
        }
    }
}
