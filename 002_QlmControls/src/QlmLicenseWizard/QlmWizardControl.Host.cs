using System;
using System.Drawing;
using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>
    /// The settings that the licence-wizard program (QlmLicenseWizard2) gives the control and that
    /// no other part of the control defines. Those the control has a member for hand on to it; the
    /// others are kept for the host as they are given.
    /// </summary>
    public partial class QlmWizardControl
    {
        public string AccountType { get; set; }

        public new string CompanyName { get; set; }

        public new string ProductVersion { get; set; }

        public string ProductCode { get; set; }

        public string[] Arguments { get; set; }

        public string EmbeddedLicense { get; set; }

        /// <summary>The e-mail address that the user registration page starts with.</summary>
        public string Email
        {
            get { return registerUserPage.EmailBox.Text; }
            set { registerUserPage.EmailBox.Text = value; }
        }

        public string Phone
        {
            get { return registerUserPage.PhoneBox.Text; }
            set { registerUserPage.PhoneBox.Text = value; }
        }

        public string Note { get; set; }

        public string LicenseOwner { get; set; }

        public string ServerName { get; set; }

        /// <summary>The status text that the status line and the status events carry.</summary>
        public string StatusMessage
        {
            get { return inc; }
            set { inc = value; }
        }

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

        public bool HeaderLogoVisible
        {
            get { return logoPictureBox.Visible; }
            set { logoPictureBox.Visible = value; }
        }

        public bool SplashLogoVisible { get; set; }

        public bool StandardLayout { get; set; }

        public bool RememberMyPassword { get; set; }

        public bool ForceOnlineMode { get; set; }

        public bool LockedMode { get; set; }

        public bool ShowAdvancedTab { get; set; }

        public bool AllowFloatingOffline { get; set; }

        public bool AllowRegistration
        {
            get { return QlmUserRegistrationPageVisibility != EUserRegistrationPageVisibility.Never; }
            set { QlmUserRegistrationPageVisibility = value ? EUserRegistrationPageVisibility.Always : EUserRegistrationPageVisibility.Never; }
        }

        public bool DeactivationLocked { get; set; }

        /// <summary>The footer's Cancel button.</summary>
        public bool CancelButtonVisibility
        {
            get { return CancelButton.Visible; }
            set { CancelButton.Visible = value; }
        }

        /// <summary>The footer button that runs the page's step or changes the page (HandlePageChange); Trial shows it.</summary>
        public EShowButton ChangeButtonVisibility
        {
            get { return BackButton.Visible ? EShowButton.Always : EShowButton.Never; }
            set { BackButton.Visible = value != EShowButton.Never; }
        }

        /// <summary>The footer button that carries the page's Next/Finish/Cancel action; Trial shows it.</summary>
        public EShowButton NextButtonVisibility
        {
            get { return NextButton.Visible ? EShowButton.Always : EShowButton.Never; }
            set { NextButton.Visible = value != EShowButton.Never; }
        }

        public int MaxActivationAttempts { get; set; }

        public decimal IdleTime { get; set; }

        public DateTime ReferenceDate { get; set; }

        public Color PanelBackColor
        {
            get { return QlmFormLeftPanelColor; }
            set { QlmFormLeftPanelColor = value; }
        }

        public Font HeaderFont { get; set; }

        public Font SubtitleFont { get; set; }

        public Font LinkFont { get; set; }

        public Font FontSize { get; set; }

        public Image HeaderImage
        {
            get { return headerImage; }
            set { headerImage = value; }
        }

        public Image HeaderLogoImage
        {
            get { return QlmWizardLogo; }
            set { QlmWizardLogo = value; }
        }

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

        /// <summary>The organisation that the user registration page starts with; it has no box for the address.</summary>
        public void SetCompanyInfo(string company, string address)
        {
            registerUserPage.OrganizationBox.Text = company;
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
