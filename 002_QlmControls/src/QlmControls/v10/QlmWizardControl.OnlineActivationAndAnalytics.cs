/*
 * Drives the licensing wizard's online activation, privacy consent lookup and analytics reporting,
 * all through the shared QlmLicense object in license. CanAdvanceTo gates wizard navigation by
 * asking whether any later page is configured to appear. ActivateOnline reads the key from the
 * online activation page, resolves it through TryGetLicenseInfo, then either fetches a license
 * file or falls back to CompleteActivation, updating buttons, messages and activationLog as it
 * goes. The IsActivated flags it sets feed CanAdvanceTo. PublishAnalytics and UnpublishAnalytics
 * send or withdraw collected usage XML only when analytics are enabled and the server answers a
 * ping.
 */
using System;
using System.Net.Sockets;
using System.Web;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using QlmLicenseLib;
using System.Text.Unicode;
using System.Buffers.Text;
using System.Xml.Serialization;

namespace QlmControls.v10
{
    /// <summary>
    /// The QlmWizard Control for .NET
    /// </summary>
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Reset to Accepted at the start of each LoadPrivacyConsent call; it becomes Published
        /// only when every step there succeeds.
        /// </summary>
        private EPrivacyConsentStatus privacyConsentStatus;

        /// <summary>
        /// Set true by ActivateOnline on either successful path. IsActivated2 is cleared at the
        /// start of each ActivateOnline call, and CanAdvanceTo requires it for the floating license
        /// page.
        /// </summary>
        internal bool IsActivated;
        internal bool IsActivated2;

        /// <summary>
        /// The license information.
        /// </summary>
        public QlmLicense license;

        /// <summary>
        /// The welcome page.
        /// </summary>
        internal wizardPageWelcome welcomePage;

        /// <summary>
        /// The activation method page.
        /// </summary>
        internal wizardPageActivationMethod activationMethodPage;

        /// <summary>
        /// The register user page.
        /// </summary>
        internal wizardPageRegisterUser registerUserPage;

        /// <summary>
        /// The online activation page.
        /// </summary>
        internal wizardPageOnlineActivation onlineActivationPage;

        /// <summary>
        /// The floating activation page.
        /// </summary>
        internal wizardPageFloatingLicense floatingLicensePage;

        /// <summary>
        /// The offline activation page.
        /// </summary>
        internal wizardPageOfflineActivation offlineActivationPage;

        /// <summary>
        /// The privacy page.
        /// </summary>
        internal wizardPagePrivacyPolicy privacyPolicyPage;

        /// <summary>
        /// The eula page.
        /// </summary>
        internal wizardPageEula eulaPage;

        /// <summary>
        /// Answers per page by checking the Show... predicates of the pages that can follow it. If
        /// any of them reports true, the result is false. The online and offline activation pages
        /// always yield true, and a page matching no branch yields false.
        /// </summary>
        internal bool CanAdvanceTo(QlmWizardPage page)
        {
            // Stays false for any page not matched below.
            bool result = false;

            if (page == welcomePage)
            {
                // The welcome page checks every page kind, including floating activation; the
                // branches below check progressively fewer.
                if (!(ShowEulaPage() || ShowPrivacyPage() || ShowRegisterUserPage() || ShowActivationPage()
                    || ShowOnlineActivationPage() || ShowOfflineActivationPage()
                    || ShowFloatingActivationPage() || ShowDeactivationPage))
                    result = true;
            }
            else if (page == eulaPage)
            {
                // Example: with a privacy page configured, ShowPrivacyPage() is true, so advancing
                // from the EULA page returns false.
                if (!(ShowPrivacyPage() || ShowRegisterUserPage() || ShowActivationPage()
                    || ShowOnlineActivationPage() || ShowOfflineActivationPage()
                    || ShowDeactivationPage))
                    result = true;
            }
            else if (page == activationMethodPage)
            {
                if (!(ShowRegisterUserPage() || ShowActivationPage() || ShowOnlineActivationPage()
                    || ShowOfflineActivationPage() || ShowDeactivationPage))
                    result = true;
            }
            else if (page == offlineActivationPage)
                result = true;
            else if (page == privacyPolicyPage)
            {
                // From the privacy page only activation, offline activation and deactivation are
                // considered.
                if (!(ShowActivationPage() || ShowOfflineActivationPage() || ShowDeactivationPage))
                    result = true;
            }
            else if (page == registerUserPage)
            {
                // This branch also tests its own page, so while ShowRegisterUserPage() is true the
                // result stays false.
                if (!(ShowActivationPage() || ShowDeactivationPage || ShowRegisterUserPage()))
                    result = true;
            }
            else if (page == onlineActivationPage)
                result = true;
            else if (page == floatingLicensePage)
                result = IsActivated2 && !IsFloatingLicenseActive();

            // For the floating page, the result needs IsActivated2 and no floating license
            // currently active.
            return result;
        }

        /// <summary>
        /// Resolves a key in up to two rounds. The first validates the key as given; if that yields
        /// nothing, it derives a license id from the key and validates that instead. Any exception
        /// is swallowed and whatever licenseInfo holds is returned, null if the first call threw.
        /// </summary>
        private ILicenseInfo TryGetLicenseInfo(string productKey, out string licenseFileName)
        {
            string oError, computerKey;
            ILicenseInfo licenseInfo = null;
            ILicenseInfo offlineLicenseInfo;

            licenseFileName = string.Empty;

            try
            {
                // Besides the result, this supplies the computerKey used by the offline check that
                // follows.
                licenseInfo = license.ValidateWithCustomerKey(string.Empty, productKey, false, out oError, out computerKey);

                if (licenseInfo == null)
                {
                    offlineLicenseInfo = new LicenseInfo();
                    licenseFileName = string.Empty;
                    // When offline validation fails but still reports a license file, that file
                    // name is passed back to the caller.
                    if (!license.ValidateLicenseOfflineKey(computerKey, out offlineLicenseInfo, out licenseFileName))
                    {
                        if (offlineLicenseInfo != null && !string.IsNullOrEmpty(((LicenseInfo)offlineLicenseInfo).LicenseFile))
                        {
                            licenseFileName = ((LicenseInfo)offlineLicenseInfo).LicenseFile;
                        }
                    }

                    // Second round: convert the key to a license id and retry validation with it.
                    // The offline call after it can overwrite licenseFileName again.
                    string productId = license.GetLicenseIdFromKey(string.Empty, productKey, out computerKey);
                    if (!string.IsNullOrEmpty(productId))
                    {
                        licenseInfo = license.ValidateWithCustomerKey(string.Empty, productId, false, out oError, out computerKey);
                        license.ValidateLicenseOfflineKey(computerKey, out offlineLicenseInfo, out licenseFileName);
                    }
                }
            }
            catch (Exception)
            {
            }

            return licenseInfo;
        }

        /// <summary>
        /// Activates the online.
        /// </summary>
        public virtual void ActivateOnline()
        {
            string activationKeyError, oError, failureMessage;
            bool licenseExists, fileNotFound;
            string licenseFileName, licenseContent;

            try
            {
                // Clears all per-attempt state so a failed earlier run cannot leave stale
                // activation flags, tokens or log text.
                IsActivated2 = false;
                authToken = string.Empty;
                activationLog = string.Empty;
                ResetActivationStatus();
                activationKey = onlineActivationPage.activationKeyBox.Text.Trim();
                IsActivated = false;

                // An empty key stops before any server call. Because the return is inside the try,
                // WriteActivationLog is skipped on this path and when no license info is found.
                if (string.IsNullOrEmpty(activationKey))
                {
                    ShowActivationMessage(WizardControlBase.GetWizardString("ErrorActivation1", "Please enter your product key."), true);
                    SetButtonEnabled(PreviousButton, true);
                    SetButtonVisible(CloseButton, true);
                    return;
                }

                ILicenseInfo li = TryGetLicenseInfo(activationKey, out activationKeyError);

                if (li == null)
                {
                    ShowActivationMessage(activationKeyError, true);
                    SetButtonEnabled(PreviousButton, true);
                    SetButtonVisible(CloseButton, true);
                    return;
                }
                else if (string.Compare(li.LicenseKey, this.activationKey.Replace(StringResolver.GetString(31718), ""), true) != 0)
                {
                    SetActivationKey(li.LicenseKey);
                }

                // From here on activationKey holds the canonical key, whether or not the box was
                // updated.
                this.activationKey = li.LicenseKey;

                string ipAddress = GetIpAddress();
                oError = string.Empty;

                if (UseProxy)
                    activationLog += StringResolver.GetString(31704);
                // Clears the offline page's code box so it cannot hold a value from an earlier
                // attempt.
                offlineActivationPage.codeTextBox.Text = string.Empty;
                failureMessage = string.Empty;

                // Three outcomes: a license file was retrieved; no file but the license type is
                // valid, so activation completes through CompleteActivation; or a failure message
                // is shown with Previous and Close restored.
                if (license.GetLicenseFileForKey(activationKey, oError, ipAddress, out failureMessage))
                {
                    activationLog += string.Format(StringResolver.GetString(30776), oError, failureMessage);
                    ShowActivationMessage(failureMessage, true);
                    SetButtonEnabled(NextButton, true);
                    SetButtonVisible(FinishButton, true);
                    IsActivated = true;

                    // A StoreKeys failure only raises a dialog when no license exists, or when the
                    // file was found and ReportStoreKeysErrors is set. Example: licenseExists true
                    // and fileNotFound true shows nothing.
                    if (!license.StoreKeys(activationKey, oError, out licenseExists, out fileNotFound, out licenseFileName))
                    {
                        if (!licenseExists || (!fileNotFound && license.ReportStoreKeysErrors))
                        {
                            MessageBox.Show(this, GetStoreKeysErrorMessage(), GetErrorCaption(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    computerKey = oError;
                }
                else if (license.IsValidLicenseType(license.LicenseType))
                {
                    activationLog += string.Format(StringResolver.GetString(30747), activationKey);
                    if (CompleteActivation(EActivationMethod.Online, string.Empty, string.Empty, null))
                        IsActivated = true;
                }
                else
                {
                    licenseContent = string.Format(StringResolver.GetString(30725), WizardControlBase.GetWizardString("ErrorActivation2", "Activation failure."), failureMessage);
                    ShowActivationMessage(licenseContent, true);
                    SetButtonEnabled(PreviousButton, true);
                    SetButtonVisible(CloseButton, true);
                    activationLog += string.Format(StringResolver.GetString(30844), oError, failureMessage);
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes an activation-failure message with the same button state
                // as the other failure paths. Execution then still reaches WriteActivationLog.
                string errorMessage = string.Format(StringResolver.GetString(30725), WizardControlBase.GetWizardString("ErrorActivation2", "Activation failure."), ex.Message);
                ShowActivationMessage(errorMessage, true);
                SetButtonEnabled(PreviousButton, true);
                SetButtonVisible(CloseButton, true);
            }

            WriteActivationLog(activationLog);
        }

        internal void LoadPrivacyConsent()
        {
            string response;
            DateTime serverDate;
            ILicenseInfo li;
            string errorMessage;

            // Every early return below leaves the status at Accepted.
            privacyConsentStatus = EPrivacyConsentStatus.Accepted;

            if (string.IsNullOrEmpty(ActivationKey))
                return;

            // Without a server response, no lookup is attempted.
            if (!license.Ping(string.Empty, out response, out serverDate))
                return;

            QlmLicenseLib.IQlmCustomerInfo customer = license.GetCustomerForKey(string.Empty, ActivationKey);

            if (customer == null)
                return;
            if (string.IsNullOrEmpty(customer.Email))
                return;

            // The server reply lands in response, which the offline validation then checks; only a
            // successful check marks consent as Published.
            license.GetPrivacyConsent(string.Empty, customer.Email, true, out response);

            li = new LicenseInfo();
            errorMessage = string.Empty;
            if (!license.ValidateLicenseOfflineKey(response, out li, out errorMessage))
                return;

            privacyConsentStatus = EPrivacyConsentStatus.Published;
        }

        /// <summary>
        /// Publishes the analytics.
        /// </summary>
        public void PublishAnalytics()
        {
            // Does nothing at all when analytics are disabled.
            if (IsAnalyticsEnabled())
            {
                try
                {
                    QlmAnalytics a = license.GetQlmAnalytics();
                    // Retrieves any pending analytics XML together with an instance id.
                    string xml = a.GetAndResetXml(out var instanceId);

                    // The evaluation flag is tested on ComputerKey when one is present, otherwise
                    // on activationKey.
                    bool isEval = TrialKeyGenerator.IsTrialOrEvalKey(string.IsNullOrEmpty(ComputerKey) ? activationKey : ComputerKey);

                    // Publishing is attempted only when the server answers the ping.
                    if (license.Ping(string.Empty, out _, out _))
                    {
                        // With no pending XML, the ref overload is used and fills xml, which is
                        // processed for an instance id only when the call succeeds. Otherwise the
                        // pending XML is sent with the other overload.
                        if (string.IsNullOrEmpty(xml))
                        {
                            if (a.PublishAnalytics(GetProductName(), a.QlmVersion, Environment.MachineName, GetComputerId(), activationKey, ComputerKey, isEval, this.license.ProductVersion, this.license.AppVersion, this.license.AppDeviceToken, ref xml))
                            {
                                a.ProcessXmlResult(xml, out instanceId);
                            }
                        }
                        else
                            a.PublishAnalytics(xml, GetProductName(), a.QlmVersion, Environment.MachineName, GetComputerId(), activationKey, ComputerKey, isEval, this.license.ProductVersion, this.license.AppVersion, this.license.AppDeviceToken);
                    }
                }
                catch (QlmLicenseLib.QlmExceptionDebugger dex)
                {
                    // Debugger exceptions propagate to the caller; every other exception is
                    // discarded.
                    throw dex;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Unpublishes the analytics.
        /// </summary>
        protected void UnpublishAnalytics()
        {
            // Mirrors PublishAnalytics: it requires analytics enabled and a successful ping, and
            // it rethrows only QlmExceptionDebugger.
            if (IsAnalyticsEnabled())
            {
                try
                {
                    string response;
                    DateTime serverDate;

                    if (license.Ping(string.Empty, out response, out serverDate))
                    {
                        QlmAnalytics analytics = license.GetQlmAnalytics();
                        string xml = analytics.GetAndResetXml(out var instanceId);
                        // Unpublishing needs pending XML; when there is none, nothing is sent.
                        if (!string.IsNullOrEmpty(xml))
                        {
                            analytics.UnpublishAnalytics(xml, out instanceId);
                        }
                    }
                }
                catch (QlmLicenseLib.QlmExceptionDebugger dex)
                {
                    throw dex;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Determines whether the specified value is contained in the semicolon separated list read from the license.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        ///   <c>true</c> if the specified value is listed; otherwise, <c>false</c>.
        /// </returns>
        private bool IsFeatureListed(string value)
        {
            // A null value makes Replace throw, and the catch below turns that into false.
            try
            {
                // Removes a resolved substring from the value and trims it before comparing.
                value = value.Replace(StringResolver.GetString(31011), "").Trim();
                string value2;
                // The list is read from a named license metric; an empty or missing result falls
                // through to false.
                license.GetLicenseMetricByName(StringResolver.GetString(31088), StringResolver.GetString(31093), 0, out value2);
                if (!string.IsNullOrEmpty(value2))
                {
                    const char v = ';';
                    // Empty entries are dropped, so "A;;b" yields two entries, "A" and "b".
                    string[] allowedKeys = value2.Split(new char[1] { v }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < allowedKeys.Length; i++)
                    {
                        // Matching is whole-entry and case-insensitive. Example: value "B" matches
                        // entry "b", but "B" would not match "Bx".
                        if (string.Compare(allowedKeys[i], value, true) == 0)
                            return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
