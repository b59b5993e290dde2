/*
 * Collects the helpers the wizard's parts and pages call for key and computer data, key
 * validation, result display and page navigation. Most helpers forward to a wizard field or to
 * another wizard method, so the state they share is the wizard's own fields, such as
 * licenseStatus, activationKey, computerKey, customerEmail and activePage. Validation goes through
 * the license object, and licenseStatus is read back from it right after, so the button and mode
 * helpers see the newest status. Page calls that touch the shared footer buttons act only for the
 * page that is showing.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>
    /// The wizard's methods that its parts and pages call and that no part defines: the key and
    /// status display, the activation bookkeeping, and the navigation calls of the pages.
    /// </summary>
    public partial class QlmWizardControl
    {
        /// <summary>
        /// Tells SaveTextData what to do with the online page's text: MAIL copies it into
        /// customerEmail, CANCEL clears customerEmail, and NULL_TXT leaves customerEmail as it was.
        /// </summary>
        public enum WizardData
        {
            NULL_TXT,
            MAIL,
            CANCEL
        }

        /// <summary>
        /// Set by SaveMail, with null turned into an empty string, and emptied by CleanMail;
        /// SaveMail also copies it into customerEmail, while CleanMail leaves customerEmail
        /// unchanged.
        /// </summary>
        private string savedMail = string.Empty;

        #region Keys and status

        /// <summary>The kind of account behind a provider name or e-mail (its domain, or the name itself).</summary>
        private string getProviderType(string nameOrEmail)
        {
            if (string.IsNullOrEmpty(nameOrEmail))
                return string.Empty;
            // Everything after the first '@' is kept, so a value of the form name@domain gives
            // "domain"; a value without '@' comes back whole.
            int at = nameOrEmail.IndexOf('@');
            return at >= 0 ? nameOrEmail.Substring(at + 1) : nameOrEmail;
        }

        /// <summary>
        /// The machine name is returned only when captureComputerName is set; otherwise the result
        /// is an empty string.
        /// </summary>
        private string GetComputerName() { return captureComputerName ? Environment.MachineName : string.Empty; }

        private string GetComputerID() { return computerID; }

        private string GetUserData() { return qlmUserData; }

        private string GetOptionalData() { return computerDescription; }

        private string GetWebServiceUrl() { return webServiceUrl; }

        /// <summary>
        /// Major and minor are joined with a dot: major 5 and minor 2 give "5.2".
        /// </summary>
        private string GetProductVersion() { return majorVersion + "." + minorVersion; }

        private string GetBuyNowUrl() { return buyNowUrl; }

        private string GetSuccessMessage() { return messageTrial; }

        private bool DisplayEmailAsKey() { return showCustomerEmailInsteadOfActivationKey; }

        private bool UseRegisteredUserKey() { return showUserRegistrationPage; }

        private bool IsKeyEditable() { return enableActivationKeyValidation; }

        private bool IsInDesignMode() { return IsDesignMode; }

        /// <summary>Keys are not read in the designer: the licence check there is the designer's own.</summary>
        private void DesignTimeLicenseCheck()
        {
            // Throws instead of returning, so a caller that runs this first stops before it reads
            // any key in the designer.
            if (IsDesignMode)
                throw new InvalidOperationException("The wizard does not activate in design mode.");
        }

        private bool HasActivatedBefore()
        {
            string key = string.Empty, storedComputerKey = string.Empty;
            // Only the stored computer key counts, so a stored activation key without a computer
            // key does not count as an earlier activation.
            license.ReadKeys(ref key, ref storedComputerKey);
            return !string.IsNullOrEmpty(storedComputerKey);
        }

        private bool HasStatus(ELicenseStatus status, ELicenseStatus flag) { return StatusContains(status, flag); }

        private string GetStoredActivationKey()
        {
            string key = string.Empty, storedComputerKey = string.Empty;
            // Without a license object the key stays empty, and a null from ReadKeys is turned
            // into an empty string as well.
            if (license != null)
                license.ReadKeys(ref key, ref storedComputerKey);
            return key ?? string.Empty;
        }

        /// <summary>The key in groups, when the wizard formats keys.</summary>
        internal string FormatKey(string key)
        {
            // When formatLicenseKey is off, the key is returned exactly as given.
            return formatLicenseKey ? Utils.FormatKey(key, formatLicenseKeyGroupSize, formatLicenseKeyMaxGroupSize) : key;
        }

        private void SetActivationKeyText(string text)
        {
            SetPageText(text);
        }

        /// <summary>This computer's identifier as the licence binding reads it.</summary>
        private string GetComputerIdentifier(string computerKey)
        {
            // A configured computerID is used first; the machine id of hardwareInfo is used only
            // when computerID is null or empty.
            return string.IsNullOrEmpty(computerID) ? hardwareInfo.MachineId : computerID;
        }

        private bool IsDeactivationPageActive() { return activePage == deactivationPage; }

        /// <summary>Validates a key on this computer; the message says why when it is not valid.</summary>
        private bool ValidateKeys(string key, bool isActivationKey, bool checkType, bool store, ref bool needsRefresh, ref string message, ref bool validated)
        {
            string computer = GetComputerIdentifier(string.Empty);
            // An activation key is checked on its own with an empty computer key, while any other
            // key is checked as the computer key paired with the wizard's stored activationKey.
            bool valid = isActivationKey
                ? license.ValidateLicenseEx(key, string.Empty, computer, ref message)
                : license.ValidateLicenseEx(activationKey, key, computer, ref message);
            // The status is read back right after the check, so UpdateButtons and the mode tests
            // see the result of this validation.
            licenseStatus = (int)license.GetStatus();
            // validated is set whether or not the key passed, and needsRefresh is simply the
            // inverse of the result.
            validated = true;
            needsRefresh = !valid;
            return valid;
        }

        private void ClearLicense()
        {
            // Only the wizard's two flags are reset here; no stored key is touched.
            IsActivated = false;
            IsCompleted = false;
        }

        private void ShowLicenseError(string message)
        {
            // An error result sets the message, the error image and the error colour together, so
            // all three parts show the same failure.
            SetStatusMessage(message, true);
            SetResultImage(GetErrorImage(), true);
            SetResultColor(GetErrorColor(), true);
        }

        private void RefreshLicenseStatus() { licenseStatus = (int)license.GetStatus(); }

        /// <summary>
        /// Stores the wizard's current activationKey and computerKey through the license object it
        /// is given, not through the wizard's own license field.
        /// </summary>
        private void SaveLicense(QlmLicense qlmLicense) { qlmLicense.StoreKeys(activationKey, computerKey); }

        private void OnActivated() { OnQlmActivate(this, EventArgs.Empty); }

        /// <summary>
        /// licenseStatus is kept as an int, so it is cast back to ELicenseStatus for the buttons.
        /// </summary>
        private void UpdateButtons() { UpdatePageButtons((ELicenseStatus)licenseStatus); }

        private void UpdateControls() { ShowLicenseResult(string.Empty, false); }

        private void EnableNavigation(bool enabled) { SetNextButtonEnabled(enabled); }

        private void SetStatusMessage(string message, bool allPages) { SetWizardMessage(message, allPages); }

        private void SetResultImage(Image image, bool allPages) { SetResultImages(image, allPages); }

        private void SetResultColor(Color color, bool allPages)
        {
            // The colour is set on two labels: the online activation page's status label and the
            // wizard's own.
            onlineActivationPage.statusLabel.ForeColor = color;
            statusLabel.ForeColor = color;
        }

        private Image GetSuccessImage() { return SuccessBitmap48; }

        private Image GetErrorImage() { return ErrorBitmap48; }

        private Color GetSuccessColor() { return QlmForeColorResult; }

        private Color GetErrorColor() { return ThemeErrorColor; }

        private string GetEncryptionKey() { return encryptionKey; }

        #endregion

        #region Calls of the pages

        internal bool IsLastPage(QlmWizardPage page)
        {
            // A page is last when no later page is both enabled and has a finish action other than
            // Cancel; null entries are skipped. A page missing from allPages gives index -1, so
            // the scan then starts at the first page. With pages A, B and C, where C is disabled,
            // B counts as last.
            int index = allPages.IndexOf(page);
            for (int i = index + 1; i < allPages.Count; i++)
            {
                if (allPages[i] != null && allPages[i].Enabled && allPages[i].FinishButtonAction != QlmWizardPage.EFinishButtonAction.Cancel)
                    return false;
            }
            return true;
        }

        /// <summary>The caption and state of the Next button while the page shows.</summary>
        internal void SetNextButton(QlmWizardPage page, string caption, bool enabled)
        {
            // Calls from a page that is not showing are ignored, so a hidden page cannot change
            // the shared Next button.
            if (page != activePage)
                return;
            NextButton.Text = caption;
            NextButton.Enabled = enabled;
        }

        /// <summary>The extra footer button of a page: its caption and click action; null hides it.</summary>
        internal void SetExtraButton(string caption, EventHandler click)
        {
            // tryButton is shown only when a caption is given, and a null caption leaves its old
            // text in place.
            tryButton.Visible = caption != null;
            if (caption != null)
                tryButton.Text = caption;
        }

        internal void SetFloatingDbFormat(FloatingDbFormat format) { floatingDbFormat = format; }

        internal void LicenseWizSuiteFinish(bool close)
        {
            // The floating-licence event is raised first, so its handlers run before AutoClose
            // when close is true.
            OnQlmRegisterFloatingLicense(this, EventArgs.Empty);
            if (close)
                AutoClose();
        }

        internal void SaveMail(string mail) { savedMail = mail ?? string.Empty; customerEmail = savedMail; }

        internal void CleanMail() { savedMail = string.Empty; }

        /// <summary>
        /// Lets a page move the wizard on as if Next were clicked, passing on its own sender and
        /// arguments.
        /// </summary>
        internal void NextButtonFromEvent(object sender, EventArgs e) { GoNextPage(sender, e); }

        internal EPrivacyConsentStatus getPrivacyConsentStatus() { return privacyConsentStatus; }

        /// <summary>True when the text of the page's key box is an e-mail address.</summary>
        internal bool isMailValid(QlmWizardPage page)
        {
            string text = onlineActivationPage.activationKeyBox.Text;
            int at = text.IndexOf('@');
            return at > 0 && text.IndexOf('.', at) > at + 1;
        }

        /// <summary>Keeps what the online page holds for the next step: the e-mail, nothing, or a cancel.</summary>
        internal void SaveTextData(QlmWizardPage page, WizardData data, bool keep)
        {
            // Only the text of the online page's key box feeds customerEmail, whichever page
            // calls.
            if (data == WizardData.MAIL)
                customerEmail = onlineActivationPage.activationKeyBox.Text;
            else if (data == WizardData.CANCEL)
                customerEmail = string.Empty;
        }

        internal bool IsInTrialMode() { return IsTrialLicense((ELicenseStatus)licenseStatus); }

        /// <summary>
        /// Evaluation mode is what remains when the wizard is neither activated nor in a trial
        /// status.
        /// </summary>
        internal bool IsInEvaluationMode() { return !IsActivated && !IsTrialLicense((ELicenseStatus)licenseStatus); }

        internal bool IsInActivatedMode() { return IsActivated; }

        internal void OpenPrivacyPolicy()
        {
            // Only a non-empty, absolute, well-formed URI is opened through the shell; anything
            // else is ignored without a message.
            if (!string.IsNullOrEmpty(privacyPolicy) && Uri.IsWellFormedUriString(privacyPolicy, UriKind.Absolute))
                Process.Start(new ProcessStartInfo(privacyPolicy) { UseShellExecute = true });
        }

        internal void OpenHomePage()
        {
            // Any non-empty value is handed to the shell as it stands.
            if (!string.IsNullOrEmpty(customerSiteUrl))
                Process.Start(new ProcessStartInfo(customerSiteUrl) { UseShellExecute = true });
        }

        /// <summary>The wizard's logo, or the page's own image when the wizard has none.</summary>
        internal Image GetLogo(Image fallback) { return QlmWizardLogo ?? fallback; }

        #endregion
    }
}
