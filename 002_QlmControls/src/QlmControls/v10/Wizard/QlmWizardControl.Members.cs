using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

using QlmLicenseLib;

namespace QlmControls.v10
{
    /// <summary>
    /// The members of the wizard that its parts call and that no part defines: state flags, the
    /// short names under which the parts read their settings, page visibility and navigation
    /// steps, and the small activation and message steps.
    /// </summary>
    public partial class QlmWizardControl
    {
        /// <summary>The last status text of the floating licence and database steps.</summary>
        internal string inc = string.Empty;

        /// <summary>Set while a settings file is being loaded.</summary>
        private bool img;

        private Color progressBarColor = DefaultProgressBarColor;
        private Image productImage;
        private bool licenseGuard;
        private bool proxyUseDefaultCredentials;
        private bool proxyBypassOnLocal;
        private bool isRedistributable;
        private bool displayMessages = true;
        private bool returnToWelcomePage = true;
        private string _helpLink = string.Empty;

        internal static readonly Color DefaultProgressBarColor = Color.FromArgb(0, 122, 204);

        #region Short names of the settings

        private Color finishButtonHoverColor = Color.DodgerBlue;
        private Color finishButtonHoverBackColor = Color.DodgerBlue;
        private Color finishButtonHoverForeColor = Color.White;

        /// <summary>The hover colours of the footer buttons.</summary>
        internal Color FinishButtonHoverColor
        {
            get { return finishButtonHoverColor; }
            set { finishButtonHoverColor = value; FinishButton.HoverBackColor = value; CancelButton.HoverBackColor = value; }
        }

        internal Color FinishButtonHoverBackColor
        {
            get { return finishButtonHoverBackColor; }
            set { finishButtonHoverBackColor = value; NextButton.HoverBackColor = value; BackButton.HoverBackColor = value; }
        }

        internal Color FinishButtonHoverForeColor
        {
            get { return finishButtonHoverForeColor; }
            set
            {
                finishButtonHoverForeColor = value;
                foreach (QlmButton b in new[] { FinishButton, CancelButton, NextButton, BackButton })
                    b.HoverForeColor = value;
            }
        }

        internal Color ProgressBarColor
        {
            get { return progressBarColor; }
            set { progressBarColor = value; }
        }

        private Image QlmProductImageProperty
        {
            get { return productImage; }
            set { productImage = value; }
        }

        internal bool Initializing
        {
            get { return isLoading; }
        }

        internal string ActivationKey
        {
            get { return QlmActivationKey; }
            set { QlmActivationKey = value; }
        }

        internal string ComputerKey
        {
            get { return QlmComputerKey; }
            set { QlmComputerKey = value; }
        }

        internal string ComputerID
        {
            get { return computerID; }
            set { computerID = value; }
        }

        internal bool LicenseGuard
        {
            get { return licenseGuard; }
            set { licenseGuard = value; }
        }

        internal bool UseProxy
        {
            get { return proxyEnabled; }
            set { proxyEnabled = value; }
        }

        internal bool ProxyUseDefaultCredentials
        {
            get { return proxyUseDefaultCredentials; }
            set { proxyUseDefaultCredentials = value; }
        }

        internal bool ProxyBypassOnLocal
        {
            get { return proxyBypassOnLocal; }
            set { proxyBypassOnLocal = value; }
        }

        internal bool IsRedistributable
        {
            get { return isRedistributable; }
            set { isRedistributable = value; }
        }

        internal bool ValidateOnServer
        {
            get { return validateLicenseOnServer; }
            set { validateLicenseOnServer = value; }
        }

        internal string ProxyServerName
        {
            get { return proxyHost; }
        }

        internal bool DelayInitialization
        {
            get { return delayInitialization; }
            set { delayInitialization = value; }
        }

        /// <summary>The page that the Finish (licence agreement) button opens.</summary>
        internal string LicenseInfoUrl
        {
            get { return eulaUrl; }
        }

        internal bool UseEmbeddedBrowser
        {
            get { return buyNowInApp; }
        }

        internal bool UseSessionId
        {
            get { return buyNowInAppRetrieveActivationKey; }
        }

        /// <summary>The title of the embedded browser window.</summary>
        internal string BrowserTitle
        {
            get { return eulaCaption; }
        }

        /// <summary>The size of the embedded browser window.</summary>
        internal Size BrowserSize
        {
            get { return buyNowInAppWindowSize; }
        }

        /// <summary>The caption of the embedded browser's close button.</summary>
        internal string BrowserCloseCaption
        {
            get { return buyNowInAppCloseCaption; }
        }

        internal bool IsFloatingLicense
        {
            get { return floatingLicenseCheckBoxVisible && welcomePage.backgroundPicture.Checked; }
        }

        internal bool ReturnToWelcomePage
        {
            get { return returnToWelcomePage; }
        }

        internal bool IsLicenseExpired
        {
            get { return StatusContains((ELicenseStatus)licenseStatus, ELicenseStatus.EKeyExpired); }
        }

        internal bool IsLicenseInvalid
        {
            get { return StatusContains((ELicenseStatus)licenseStatus, ELicenseStatus.EKeyInvalid); }
        }

        internal bool DisplayMessages
        {
            get { return displayMessages; }
        }

        /// <summary>The options of the licence: its model, as the server's reply names it (none before).</summary>
        internal ELicenseModel LicenseOptions
        {
            get { return licenseModel; }
        }

        internal ELicenseBinding EncryptionType
        {
            get { return licenseType; }
        }

        internal QlmButton PreviousButton
        {
            get { return BackButton; }
        }

        internal QlmButton CloseButton
        {
            get { return backButton; }
        }

        #endregion

        #region Pages

        /// <summary>The page at the given index of the page order.</summary>
        internal QlmWizardPage GetPage(int index)
        {
            return index >= 0 && index < allPages.Count ? allPages[index] : null;
        }

        /// <summary>Makes the page the current one and shows it.</summary>
        internal void ShowPage(QlmWizardPage page)
        {
            int index = allPages.IndexOf(page);
            if (index >= 0)
                NavigateToPage(index);
        }

        internal void GoToPage(int index)
        {
            if (index >= 0 && index < allPages.Count)
                NavigateToPage(index);
        }

        /// <summary>Hides every page but the given one.</summary>
        internal void HidePagesBut(QlmWizardPage page)
        {
            foreach (QlmWizardPage p in allPages)
            {
                if (p != null && p != page)
                    p.Visible = false;
            }
        }

        private void SelectFirstVisiblePage(QlmWizardPage page)
        {
            int index = allPages.IndexOf(page);
            for (int i = Math.Max(index, 0); i < allPages.Count; i++)
            {
                if (allPages[i] != null && allPages[i].Enabled)
                {
                    NavigateToPage(i);
                    return;
                }
            }
        }

        private void HideAllPages()
        {
            foreach (QlmWizardPage page in allPages)
            {
                if (page != null)
                    page.Visible = false;
            }
        }

        private void ClearPageData()
        {
            pageHistory.Clear();
            currentPageIndex = 0;
        }

        private void CloseCurrentPage()
        {
            if (activePage != null)
                activePage.Visible = false;
        }

        private void GoNextPage(object sender, EventArgs e)
        {
            if (activePage != null)
                activePage.NextPage();
            SetBusy(false);
        }

        private void UpdateNavigationButtons(bool enabled)
        {
            SetNextButtonEnabled(enabled);
            BackButton.Enabled = enabled;
        }

        private bool ShowEulaPage() { return showEulaPage; }

        private bool ShowPrivacyPage() { return showPrivacyPolicyPage; }

        internal bool ShowRegisterUserPage() { return showUserRegistrationPage; }

        private bool ShowActivationPage() { return showActivationMethodPage; }

        internal bool ShowOnlineActivationPage() { return showOnlineActivationPage; }

        private bool ShowOfflineActivationPage() { return showOfflineActivationPage; }

        private bool ShowFloatingActivationPage() { return showFloatingLicencePage; }

        private bool IsFloatingLicenseActive()
        {
            return floatingLicense != null && QlmLicense.IsFloatingLicenseValid(floatingLicense);
        }

        private void GoPreviousPage(object sender, EventArgs e)
        {
            SetBusy(false);
            NavigateBack();
        }

        private void OnLicenseInfoShown(object sender, EventArgs e)
        {
            SetBusy(false);
        }

        private void RaiseHowToGetComputerKey(object sender, EventArgs e)
        {
            OnQlmHowToGetComputerKey(sender, e);
        }

        #endregion

        #region Layout and state

        private void UpdateActivationKeyControls(string key)
        {
            offlineActivationPage.keyTextBox.Text = key;
            onlineActivationPage.activationKeyBox.Text = key;
            deactivationPage.inputTextBox.Text = key;
        }

        /// <summary>Closes the host form when the wizard is set to close on finish.</summary>
        private void AutoClose()
        {
            if (closeFormOnFinish && !DesignMode && ParentForm != null)
                ParentForm.Close();
        }

        private void ScaleButton(Control button, double factor)
        {
            QlmUtils.ScaleControl(this, button, factor);
        }

        private void UpdateWizardLayout()
        {
            PerformLayout();
            Invalidate(true);
        }

        private void UpdateFooterLayout()
        {
            footerPanel.PerformLayout();
            buttonLayoutPanel.PerformLayout();
        }

        private void SetBusy(bool busy)
        {
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        private void SetButtonEnabled(Control button, bool enabled)
        {
            button.Enabled = enabled;
        }

        private void SetButtonVisible(Control button, bool visible)
        {
            button.Visible = visible;
        }

        /// <summary>Shows the floating licence status text on the floating licence page.</summary>
        private void ShowFloatingError(bool error)
        {
            floatingLicensePage.DetailLabel.Text = inc;
            floatingLicensePage.DetailLabel.ForeColor = error ? ThemeErrorColor : ForeColor;
        }

        /// <summary>Shows the last status text in the status line.</summary>
        private void RefreshStatus(object sender, EventArgs e)
        {
            statusLabel.Text = inc;
            if (floatingLicensePage != null)
                floatingLicensePage.DetailLabel.Text = inc;
        }

        private void ShowStatusDetails(Label label)
        {
            label.Text = statusDetails;
        }

        private void ShowActivationMessage(string message, bool error)
        {
            onlineActivationPage.statusLabel.Text = message;
            onlineActivationPage.statusLabel.ForeColor = error ? ThemeErrorColor : ForeColor;
        }

        private void ShowQlmHelpForm()
        {
            if (!string.IsNullOrEmpty(howToGetComputerKeyUrl))
                Process.Start(new ProcessStartInfo(howToGetComputerKeyUrl) { UseShellExecute = true });
        }

        private void WriteTrace(string message)
        {
            QlmLicenseLogger.Write(4, 0, ControlTypeName, message);
        }

        private void LogTrace(string message)
        {
            WriteTrace(message);
        }

        private void WriteActivationLog(string log)
        {
            if (!string.IsNullOrEmpty(log))
                QlmLicenseLogger.Write(4, 0, ControlTypeName, log);
        }

        private void DoInit()
        {
            InitializeLicense();
        }

        private void ApplySettings()
        {
            licenseDefinitionDirty = true;
            InitializeLicense();
        }

        private void InitializeAndValidate()
        {
            InitializeLicense();
            RefreshWizard();
        }

        private void RefreshWizard()
        {
            Refresh();
        }

        private void UpdateLicenseSettings()
        {
            if (licenseDefinitionDirty)
                InitializeLicense();
        }

        /// <summary>
        /// The footer's Next button does what the current page's Finish action says: Next moves the
        /// page on, Finish raises QlmClose and Cancel raises QlmCancel, and both then end the wizard.
        /// </summary>
        private void RunFinishButtonAction()
        {
            if (DesignMode || activePage == null)
                return;
            switch (activePage.FinishButtonAction)
            {
                case QlmWizardPage.EFinishButtonAction.Next:
                    activePage.NextPage();
                    break;
                case QlmWizardPage.EFinishButtonAction.Cancel:
                    OnQlmCancel(this, EventArgs.Empty);
                    AutoClose();
                    break;
                default:
                    OnQlmClose(this, EventArgs.Empty);
                    AutoClose();
                    break;
            }
        }

        private void OnBundleFileChanged()
        {
            licenseDefinitionDirty = true;
        }

        private void SetActivationKey(string licenseKey)
        {
            ActivationKey = licenseKey;
        }

        /// <summary>Starts from a fresh evaluation key when the wizard has one set.</summary>
        private void PrepareEvaluationKey()
        {
            if (!string.IsNullOrEmpty(evaluationLicenseKey) && string.IsNullOrEmpty(activationKey))
                activationKey = evaluationLicenseKey;
        }

        private void ResetLicenseState()
        {
            ClearLicenseStatus();
            activationKey = string.Empty;
            computerKey = string.Empty;
        }

        private void ResetActivationStatus()
        {
            IsActivated = false;
            IsActivated2 = false;
            activationLog = string.Empty;
        }

        private void UpdateKeysDisplay()
        {
            UpdateActivationKeyControls(activationKey);
            offlineActivationPage.codeTextBox.Text = computerKey;
        }

        private void RefreshLicenseUi()
        {
            ShowLicenseResult(string.Empty, true);
        }

        /// <summary>Reads the keys of a licence file that the host downloaded.</summary>
        private bool LoadLicenseKeys(string path, out string activationKey, out string computerKey, out string email)
        {
            activationKey = string.Empty;
            computerKey = string.Empty;
            email = string.Empty;
            return File.Exists(path) && InitFromLicenseFile(path, ref activationKey, ref computerKey, ref email);
        }

        private bool IsOfflineMode()
        {
            return isOfflineMode;
        }

        private bool ReadTrialStatus()
        {
            return IsTrialLicense((ELicenseStatus)licenseStatus);
        }

        private bool IsTrialLicense(ELicenseStatus status)
        {
            return StatusContains(status, ELicenseStatus.EKeyDemo);
        }

        private bool IsTrialModeEnabled()
        {
            return allowOfflineTrialActivation;
        }

        #endregion

        #region Activation steps

        private static int GetReferenceCount(Dictionary<string, ReferenceCount> counts, string key)
        {
            ReferenceCount count;
            return key != null && counts.TryGetValue(key, out count) ? count.Count : 0;
        }

        private static void IncrementReferenceCount(Dictionary<string, ReferenceCount> counts, string key)
        {
            if (string.IsNullOrEmpty(key))
                return;
            ReferenceCount count;
            if (!counts.TryGetValue(key, out count))
                counts[key] = count = new ReferenceCount();
            count.Count++;
        }

        private string GetActivationSucceededText() { return "The license was activated."; }

        private string GetActivationFailedText() { return "The activation failed."; }

        private string GetDefaultErrorText() { return "An error occurred."; }

        private string GetMessageCaption() { return productName; }

        private string GetErrorCaption() { return productName; }

        private string GetStoreKeysErrorMessage() { return "The license keys could not be stored."; }

        /// <summary>Finishes an activation with the method and credentials given.</summary>
        private bool CompleteActivation(EActivationMethod method, string email, string userKey, SecureString password)
        {
            return TryActivate(method, userKey, email, password);
        }

        private static bool IsTerminalSession(int sessionId)
        {
            return sessionId > 0 && SystemInformation.TerminalServerSession;
        }

        private static int GetSessionId()
        {
            return Process.GetCurrentProcess().SessionId;
        }

        private static string GetIpAddress()
        {
            foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (address.AddressFamily == AddressFamily.InterNetwork)
                    return address.ToString();
            }
            return IPAddress.Loopback.ToString();
        }

        private string GetComputerId()
        {
            return computerID;
        }

        private string GetProductName()
        {
            return productName;
        }

        private bool IsAnalyticsEnabled()
        {
            return enableAnalytics;
        }

        /// <summary>Reads a setting file written next to the licence keys; empty when there is none.</summary>
        private static string ReadSetting(string path)
        {
            return QlmBaseControl.ControlsBase.ReadSetting(path);
        }

        private static string GetSettingsPath(QlmLicense license)
        {
            return license.GetDataLocation();
        }

        private static string GetSaltSource()
        {
            return Environment.MachineName;
        }

        private static byte[] GetSalt(string source)
        {
            byte[] iv = new byte[16];
            Array.Copy(QlmHelper.GetProxyKey(source), iv, 16);
            return iv;
        }

        private static string DecryptSetting(string setting, byte[] salt, string key)
        {
            if (string.IsNullOrEmpty(setting))
                return string.Empty;
            return QlmBaseControl.ControlsBase.Decrypt(setting, key, salt);
        }

        private static SecureString ToSecureString(string value)
        {
            return QlmProxySettingsFrm2.ToSecureString(value);
        }

        private static string ToUnsecureString(SecureString value)
        {
            return QlmStringTools.ToUnsecureString(value);
        }

        #endregion
            #region Steps that the outlined helpers call

        internal void ShowWizardMessage(string message, bool allPages) { SetWizardMessage(message, allPages); }

        internal void UpdatePages() { UpdateAllPages(GetLocalizedTitle()); }

        internal void UpdatePages(string title) { UpdateAllPages(title); }

        internal string StatusText
        {
            get { return statusLabel.Text; }
            set { statusLabel.Text = value; }
        }

        /// <summary>
        /// Builds the licence from the settings where they changed (a delayed start left that for
        /// here), reads its stored keys, then builds the page order again and hands each page its wizard.
        /// </summary>
        internal void RebuildPages()
        {
            UpdateLicenseSettings();
            LoadData();
            // The pages know their wizard before AddPages parents them, since their handlers read it.
            foreach (QlmWizardPage page in new QlmWizardPage[] { BundlePage, welcomePage, activationMethodPage, privacyPolicyPage,
                eulaPage, registerUserPage, floatingLicensePage, onlineActivationPage, offlineActivationPage, deactivationPage })
            {
                if (page != null)
                    page.Initialize(this);
            }
            ResetNavigation();
            AddPages();
        }

        /// <summary>The page that the host named to start on (the first of PageNames), or empty.</summary>
        internal string StartPageName
        {
            get { return pageNames != null && pageNames.Length > 0 ? pageNames[0] : string.Empty; }
        }

        internal void UpdateLicenseStatus(ELicenseStatus status)
        {
            licenseStatus = (int)status;
            UpdatePageButtons(status);
        }

        internal void UpdateDaysLeft(QlmLicense license) { UpdateRemainingDays(license); }

        internal void UpdateProgressBar(int value) { UpdateProgress(value); }

        internal void SetProgressMaximum(int days) { SetProgressStep(days); }

        internal bool IsActive(ELicenseStatus status) { return IsLicenseActive(status); }

        internal void EnableWelcomeButtons(bool enabled) { SetWelcomeButtonsEnabled(enabled); }

        internal void NotifyBundleFileChanged() { OnBundleFileChanged(); }

        internal void UpdateSecondary(ELicenseStatus status) { UpdateSecondaryButton(status); }

        private bool IsLicenseValid(QlmLicense qlmLicense) { return IsLicenseActive(qlmLicense.GetStatus()); }

        private void ShowStatusMessage(string message) { SetWizardMessage(message, true); }

        internal bool Activate(EActivationMethod method, string userKey, string email, SecureString password)
        {
            return TryActivate(method, userKey, email, password);
        }

        #endregion
    }
}
