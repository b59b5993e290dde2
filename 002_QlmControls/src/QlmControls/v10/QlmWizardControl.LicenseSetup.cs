/*
 * Builds and configures the license object from the control's properties, loads stored license
 * keys and merges them with keys set at runtime, and handles proxy settings, activation text-box
 * handlers and page resets. InitializeLicense rebuilds the license only when the definition is
 * flagged dirty or no license exists. LoadData relies on that object to read keys from a
 * downloaded license file or from the configured store. ShowProxySettings, SaveLicenseKey and the
 * deactivation and reactivation checks use the license object directly, so InitializeLicense must
 * have produced one first. The activationKey, computerKey and customerEmail fields are shared
 * state that LoadData fills and the permission checks read.
 */
using QlmControls.v10;
using QlmLicenseLib;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Sets business data used to lookup a license.
        /// </summary>
        /// <param name="activationKey">Your activation key.</param>
        /// <param name="computerKey">Your computer key.</param>
        /// <param name="email">Your customer's email address.</param>
        public void SetAndLoadKeys(string activationKey, string computerKey, string email)
        {
            ActivationKey = activationKey;
            ComputerKey = computerKey;
            customerEmail = email;
            LoadKeys(activationKey, computerKey, email);
        }

        /// <summary>
        /// Sets business data used to lookup a license.
        /// </summary>
        /// <param name="activationKey">Your activation key.</param>
        /// <param name="computerKey">Your computer key.</param>
        public void SetKeys(string activationKey, string computerKey)
        {
            // Unlike SetAndLoadKeys, this only records the keys; LoadData uses them later, and
            // only to fill keys that the store left empty.
            ActivationKey = activationKey;
            ComputerKey = computerKey;
        }

        /// <summary>
        /// Initializes all QLM settings.
        /// </summary>
        protected virtual void InitializeLicense()
        {
            try
            {
                // The existing license object is reused unless a setting changed
                // (licenseDefinitionDirty) or none exists yet.
                if (licenseDefinitionDirty || license == null)
                {
                    // A fresh object is created on every rebuild, so each setting below must be
                    // copied again; a property left out of this list would not reach the new
                    // object.
                    license = QlmLicense.CreateWithLicenseKeyword(this.LicenseKeyword);

                    license.DefineProduct(this.ProductID,
                                          this.LicensedProductName,
                                          this.MajorVersion,
                                          this.MinorVersion,
                                          this.encryptionKey,
                                          this.persistenceKey);

                    license.CommunicationEncryptionKey = this.communicationEncryptionKey;
                    license.PublicKey = this.PublicKey;
                    license.RsaPublicKey = this.RsaPublicKey;
                    license.StoreKeysLocation = this.StoreKeysLocation;
                    license.StoreKeysOptions = this.StoreKeysOptions;
                    license.EvaluationPerUser = this.EvaluationPerUser;
                    license.StoreKeysTo = this.StoreKeysTo;
                    license.StoreFilename = this.StoreFilename;
                    license.StoreFolder = this.StoreFolder;
                    license.WebServiceTimeout = this.WebServiceTimeout;
                    license.ValidateOnServer = this.ValidateOnServer;
                    license.ProxyHostResolution = this.ProxyHostResolution;
                    license.WebServiceResolution = this.WebServiceResolution;
                    license.AllowWildCards = this.AllowWildCards;
                    license.OfflineMode = this.OfflineMode;
                    license.DefaultWebServiceUrl = this.WebServiceUrl;
                    // The engine is fixed to the .NET implementation whatever the control's
                    // properties say.
                    license.LicenseEngineLibrary = ELicenseEngineLibrary.DotNet;
                    license.ClockSkewGracePeriod = this.ClockSkewGracePeriod;
                    license.MaxClockSkewServerElapse = this.MaxClockSkewServerElapse;
                    license.ClockSkewServerDate = this.ClockSkewServerDate;
                    license.RedirectorUrl = this.RedirectorUrl;
                    // Redirection is on exactly when a redirector URL is given; a null or empty
                    // URL turns it off.
                    license.RedirectorEnabled = !string.IsNullOrEmpty(this.RedirectorUrl);
                    license.CheckServerDate = this.CheckServerDate;
                    license.MachineGuid = this.MachineGuid;
                    license.LogEnabled = this.LogEnabled;
                    license.VendorSetID = this.VendorSetID;
                    license.MachineId = this.MachineId;
                    license.ApplicationVersion = this.ApplicationVersion;
                    license.ProductKey = this.ProductKey;
                    // The hardware info object is kept on the same machine id as the license.
                    hardwareInfo.MachineId = this.MachineId;
                    license.LicensePath = this.LicensePath;
                    license.ProductPropertiesPath = this.ProductPropertiesPath;
                    license.ProductPropertiesKey = this.ProductPropertiesKey;
                    license.ReleaseDate = this.ReleaseDate;
                    license.DownloadLicense = this.DownloadLicense;
                    license.ProductProperties = this.ProductProperties;
                    license.LicenseBinding = this.LicenseBinding;

                    // AES is assigned only when legacy encryption is off; otherwise the license
                    // object keeps whatever algorithm it already has.
                    if (!this.UseLegacyEncryption)
                        license.EncryptionAlgorithm = QlmEncryptionAlgorigthm.AES;

                    license.SimulatedDate = simulatedDate;
                    license.SimulateNoConnectivity = this.simulateNoConnectivity;
                    license.ConnectivityChecked = false;

                    // Reached only if every assignment above succeeded; if one throws, the flag
                    // stays set, so the next call rebuilds again.
                    licenseDefinitionDirty = false;
                }
            }
            catch (Exception ex)
            {
                // Failures are shown to the user and swallowed, so license may afterwards be
                // partly configured or still null.
                MessageBox.Show(ex.Message, QlmStrings.ActivationFailed_Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Loads the license keys and refreshes the wizard.
        /// </summary>
        public virtual void LoadData()
        {
            string requestedActivationKey = null;
            string requestedComputerKey = null;
            LogTrace("");
            // In the designer nothing is loaded, so no pages or license stores are touched there.
            if (!IsDesignMode)
            {
                CloseCurrentPage();
                if (license != null)
                {
                    // OS stores are used only when the control already holds a valid license.
                    license.UseOSStores = this.hasValidLicense;

                    // The runtime keys are captured first because the out parameters below
                    // overwrite the activationKey and computerKey fields.
                    requestedActivationKey = this.ActivationKey;
                    requestedComputerKey = this.ComputerKey;

                    // The downloaded license file is tried first only when a path is set and
                    // DownloadLicense is on; if it is skipped or fails to load, keys come from the
                    // license's configured store. For example, an empty licenseFilePath
                    // short-circuits straight to license.LoadLicenseKeys.
                    if (string.IsNullOrEmpty(licenseFilePath) || !this.DownloadLicense || (!LoadLicenseKeys(licenseFilePath, out activationKey, out computerKey, out customerEmail)))
                    {
                        license.LoadLicenseKeys(out activationKey, out computerKey, out customerEmail);
                    }

                    //
                    //Use the keys set at runtime only where no key was loaded
                    //
                    if (!string.IsNullOrEmpty(requestedActivationKey))
                    {
                        if (string.IsNullOrEmpty(activationKey))
                            activationKey = requestedActivationKey;
                    }

                    if (!string.IsNullOrEmpty(requestedComputerKey))
                    {
                        if (string.IsNullOrEmpty(computerKey))
                            computerKey = requestedComputerKey;
                    }
                }

                // This runs even when license is null, using whatever values the key fields
                // already hold.
                LoadKeys(activationKey, computerKey, customerEmail);

                UpdateKeysDisplay();
                RefreshLicenseUi();
                RefreshWizard();
            }
        }

        internal void WireActivationEvents()
        {
            try
            {
                // The placeholder handler goes on GotFocus; if that subscription throws, it is
                // attached to Enter instead, and the three key boxes are then repainted.
                onlineActivationPage.activationKeyBox.GotFocus += new EventHandler(onlineActivationPage.OnPlaceholderEvent);
            }
            catch
            {
                onlineActivationPage.activationKeyBox.Enter += new EventHandler(onlineActivationPage.OnPlaceholderEvent);
            }
            onlineActivationPage.activationKeyBox.Refresh();
            offlineActivationPage.keyTextBox.Refresh();
            offlineActivationPage.codeTextBox.Refresh();
        }

        internal bool DetachActivationHandlers()
        {
            // Returns true if the GotFocus handler was removed without an exception or if the user
            // modified any of the three key boxes; a failed removal is otherwise ignored.
            bool ok = false;
            try
            {
                onlineActivationPage.activationKeyBox.GotFocus -= new EventHandler(onlineActivationPage.OnPlaceholderEvent);
                ok = true;
            }
            catch
            { }

            ok |= onlineActivationPage.activationKeyBox.Modified;
            ok |= offlineActivationPage.keyTextBox.Modified;
            ok |= offlineActivationPage.codeTextBox.Modified;
            return ok;
        }

        internal void ShowProxySettings()
        {
            // The dialog starts from the current proxy fields and is styled to match the wizard.
            QlmProxySettingsFrm2 frm = new QlmProxySettingsFrm2(proxyEnabled,
                                                                proxyUser,
                                                                proxyDomain,
                                                                proxyPwd,
                                                                proxyHost,
                                                                proxyPort);
            frm.ApplyStyle(this.WizardBackColor,
                           this.WizardForeColor,
                           this.WizardFont,
                           this.TitleBackColor,
                           this.TitleForeColor,
                           this.TitleFont,
                           this.ButtonBackColor,
                           this.ButtonForeColor,
                           this.ButtonFont,
                           this.ButtonBorderColor,
                           this.ButtonHoverColor,
                           this.ButtonBorderSize,
                           this.ButtonHoverBackColor,
                           this.LinkColor,
                           this.LabelFont,
                           this.TextBoxBackColor,
                           this.TextBoxForeColor,
                           this.TextBoxFont,
                           this.AccentColor,
                           this.CornerRadius,
                           this.BorderWidth);
            // Nothing changes unless the dialog returns OK; on cancel both the fields and the
            // license stay as they were.
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                proxyPwd = frm.proxyPwd;
                proxyDomain = frm.proxyDomain;
                proxyEnabled = frm.proxyEnabled;
                proxyHost = frm.proxyHost;
                proxyPort = frm.proxyPort;
                proxyUser = frm.proxyUser;
                useProxyHost = frm.useProxyHost;


                // When the proxy is disabled, the credentials on the license are blanked, while
                // the control's fields still keep the dialog values.
                if (proxyEnabled)
                {
                    license.ProxyUser = frm.proxyUser;
                    license.ProxyPwd = QlmStringTools.ToUnsecureString(frm.proxyPwd);
                    license.ProxyDomain = frm.proxyDomain;
                    license.ProxyEnabled = true;
                }
                else
                {
                    license.ProxyUser = string.Empty;
                    license.ProxyPwd = string.Empty;
                    license.ProxyDomain = string.Empty;
                    license.ProxyEnabled = false;
                }
                // Without a proxy host, only ProxyHost is cleared; ProxyPort and UseProxyHost keep
                // their earlier values on the license.
                if (useProxyHost)
                {
                    license.ProxyHost = proxyHost;
                    license.ProxyPort = proxyPort;
                    license.UseProxyHost = useProxyHost;
                }
                else
                    license.ProxyHost = string.Empty;

                // The summary reads the license values just applied, so a disabled proxy reports
                // empty credentials here; the culture name and computer name are appended next.
                string msg = string.Format(QlmStrings.ProxySettingSummary,
                                           frm.proxyEnabled,
                                           license.ProxyUser,
                                           license.ProxyPwd,
                                           license.ProxyDomain,
                                           license.ProxyHost,
                                           license.ProxyPort);

                msg = string.Concat(msg, CultureInfo.CurrentCulture.Name, this.ComputerName);

                bool checkServer = true;
                bool ignoreFailure = true;
                string errorMessage = string.Empty;

                // TestConnection may update checkServer, ignoreFailure and errorMessage through
                // ref; appending "" turns a null URL into an empty string.
                if (!QlmWebTools.TestConnection(license.DefaultWebServiceUrl + "", msg, this.WebServiceTimeout, ref checkServer, ref ignoreFailure, ref errorMessage))
                {
                    // An error is shown when the test cleared checkServer, or when the failure
                    // must not be ignored and the license reports being online. Example: if both
                    // flags stay true, a failed test shows nothing.
                    if (!checkServer || (!ignoreFailure && license.IsOnline))
                        MessageBox.Show(errorMessage, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void ResetWizardPages()
        {
            // While initialization is delayed, the trace call is the only effect and the pages are
            // left untouched.
            if (delayInitialization)
            {
                LogTrace("");
                return;
            }

            LogTrace("");
            HideAllPages();
            ClearPageData();
            // After all pages are hidden and cleared, only the current page is activated again.
            if (activePage != null)
                activePage.Activate();

            UpdateNavigationButtons(false);
            // The deactivation status icon is cleared and the Next button text restored, undoing
            // changes that other steps may have made.
            deactivationPage.statusIcon.Image = null;
            NextButton.Text = QlmStrings.NextButtonText;
        }

        private void SaveLicenseKey(string text)
        {
            // The store target is saved and restored in finally, so forcing file storage never
            // carries over to later saves, even when the save throws; errors from saving are
            // swallowed and the caller gets no signal.
            var tmp_storeKeysTo = this.license.StoreKeysTo;
            try
            {
                license.StoreKeysTo = EStoreKeysTo.EFile;
                license.SaveLicenseKeysToFile(text);
            }
            catch { }
            finally
            {
                license.StoreKeysTo = tmp_storeKeysTo;
            }
        }

        internal bool IsActivated3()
        {
            // The license type is taken from the computer key when it is present, otherwise from
            // the activation key. If the type alone does not allow deactivation, a non-blank
            // DeactivationRequestCode is decoded into key and request ids and offline deactivation
            // is asked for. An exception in that last call leaves the result false.
            ELicenseType licenseType;
            if (string.IsNullOrWhiteSpace(computerKey))
                licenseType = license.GetLicenseTypeFromKey(activationKey);
            else
                licenseType = license.GetLicenseTypeFromKey(computerKey);

            bool ok = license.IsDeactivationAllowed(licenseType);
            int requestId, keyId;
            if (!ok)
            {
                if (!string.IsNullOrWhiteSpace(this.DeactivationRequestCode))
                {

                    if (license.DecodeDeactivationRequest(this.DeactivationRequestCode, out keyId, out requestId))
                    {
                        try
                        {
                            ok = license.AllowOfflineDeactivation(keyId, requestId);
                        }
                        catch { }
                    }
                }
            }
            return ok;
        }

        private bool IsLicenseValid()
        {
            // This follows the same steps as IsActivated3 but starts from IsReactivationAllowed
            // and passes ReactivationRequestCode through the same decode and offline allowance
            // calls.
            ELicenseType licenseType;
            if (string.IsNullOrWhiteSpace(computerKey))
                licenseType = license.GetLicenseTypeFromKey(activationKey);
            else
                licenseType = license.GetLicenseTypeFromKey(computerKey);

            bool ok = license.IsReactivationAllowed(licenseType);
            int requestId, keyId;
            if (!ok)
            {
                if (!string.IsNullOrWhiteSpace(this.ReactivationRequestCode))
                {

                    if (license.DecodeDeactivationRequest(this.ReactivationRequestCode, out keyId, out requestId))
                    {
                        try
                        {
                            ok = license.AllowOfflineDeactivation(keyId, requestId);
                        }
                        catch { }
                    }
                }
            }
            return ok;
        }

        private string GetHardwareKey()
        {
            // Without computer-name binding the hardware key is empty; otherwise it is the
            // machine's NetBIOS name from Environment.MachineName.
            if (!this.BindToComputerName)
                return string.Empty;
            return Environment.MachineName;
        }
    }
}
