/*
 * Runs license activation and key loading for a multi-page wizard control. TryActivate sends an
 * activation request to the license object by one of three methods, parses the server reply,
 * validates the returned keys, and updates the wizard's status text, image, color and key boxes.
 * LoadKeys fills the same pages from supplied or stored keys, validates them, and can recheck them
 * on the server. ParseProxySettings decrypts a stored semicolon-separated setting and applies the
 * proxy values to both the control and the license object. The fields license, licenseStatus,
 * activationKey, computerKey and isProcessing carry state between these methods, and two
 * reflection helpers copy property or field values between objects.
 */
namespace QlmControls.v10
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using QlmLicenseLib;
    using System.Reflection;
    using System.Security;
    using System.Security.Cryptography;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Setting this to true forces the displayed status to (ELicenseStatus)4 through
        /// UpdateLicenseStatus. Setting it to false only changes the flag and leaves the displayed
        /// status as it was. LoadKeys checks this flag and skips all key handling while it is set.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool QlmDesignMode
        {
            get
            {
                return this.designModeEnabled;
            }
            set
            {
                this.designModeEnabled = value;
                if (this.designModeEnabled)
                {
                    this.UpdateLicenseStatus((QlmLicenseLib.ELicenseStatus)4);
                }
            }
        }

        /// <summary>
        /// Returns true only when the reply parses, ValidateLicenseEx succeeds and no exception is
        /// thrown. Each other path writes a failure message, error image and error color and
        /// returns false. The cursor is reset in the finally block on every path.
        /// </summary>
        private bool TryActivate(QlmLicenseLib.EActivationMethod activationMethod, string userKey, string email, SecureString password)
        {
            bool handled = false;
            bool silent = false;
            string errorMessage = null;
            bool flag1 = false;
            string text5 = this.GetProductVersion();
            string text6 = string.Empty;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                this.DesignTimeLicenseCheck();
                string text7 = this.onlineActivationPage.activationKeyBox.Text.Trim();
                // When no user key is passed and UseRegisteredUserKey allows it, the key is read
                // from the registration page instead.
                if (string.IsNullOrEmpty(userKey))
                {
                    if (this.UseRegisteredUserKey())
                    {
                        userKey = this.registerUserPage.ConfirmPasswordBox.Text.Trim();
                    }
                }
                // flag3 tells the server whether to increment the activation count. Setting 1
                // always increments, setting 2 increments only when HasActivatedBefore is false,
                // and any other setting never does. Each branch below turns it off again when the
                // key or email used by that method already has a positive reference count.
                bool flag3 = false;
                if (this.IncrementActivationCount == (QlmLicenseLib.EIncrementActivationCount)1)
                {
                    flag3 = true;
                }
                else if (this.IncrementActivationCount == (QlmLicenseLib.EIncrementActivationCount)2)
                {
                    flag3 = !this.HasActivatedBefore();
                }
                // Method 2 activates with the user key, method 4 with email and password, and any
                // other value with the key typed on the online page.
                if (activationMethod == ((QlmLicenseLib.EActivationMethod)2))
                {
                    if (GetReferenceCount(this.referenceCount, userKey) > 0)
                    {
                        flag3 = false;
                    }
                    this.license.ActivateLicense(this.GetWebServiceUrl(), this.authToken, text5, this.GetComputerName(), this.license.ServerPublicKey, this.GetUserData(), string.Empty, userKey, flag3, ref text6);
                }
                else if (activationMethod == ((QlmLicenseLib.EActivationMethod)4))
                {
                    if (GetReferenceCount(this.referenceCount, email) > 0)
                    {
                        flag3 = false;
                    }
                    this.license.ActivateLicense(this.webServiceUrl, email, ToUnsecureString(password), text5, Environment.MachineName, this.GetComputerID(), this.GetUserData(), string.Empty, flag3, ref text6);
                }
                else
                {
                    if (GetReferenceCount(this.referenceCount, text7) > 0)
                    {
                        flag3 = false;
                    }
                    // The computer type is 2 when the current session is a terminal session and 1
                    // otherwise.
                    QlmLicenseLib.EComputerType type1 = IsTerminalSession(GetSessionId()) ? ((QlmLicenseLib.EComputerType)2) : ((QlmLicenseLib.EComputerType)1);
                    this.license.ActivateLicense(this.GetWebServiceUrl(), text7, userKey, text5, this.GetComputerName(), this.license.ServerPublicKey, this.GetUserData(), string.Empty, type1, true, flag3, this.GetOptionalData(), ref text6);
                }
                ILicenseInfo info1 = new LicenseInfo();
                string text1 = string.Empty;
                // text6 holds the raw server reply. ParseResults fills info1, and the message it
                // writes to text1 is reused in both the success and the failure messages.
                if (this.license.ParseResults(text6, ref info1, ref text1))
                {
                    text7 = info1.ActivationKey.Trim();
                    // When DisplayEmailAsKey holds, the key box shows the user key or email that
                    // was used rather than the activation key returned by the server.
                    if (activationMethod == ((QlmLicenseLib.EActivationMethod)2) && this.DisplayEmailAsKey())
                    {
                        this.SetActivationKeyText(userKey);
                    }
                    else if (activationMethod == ((QlmLicenseLib.EActivationMethod)4) && this.DisplayEmailAsKey())
                    {
                        this.SetActivationKeyText(email);
                    }
                    else
                    {
                        this.SetActivationKeyText(text7);
                    }
                    // The returned activation key is validated together with the returned computer
                    // key. The reference count for that activation key is incremented whether
                    // validation passes or not, so a later attempt with the same key no longer
                    // asks the server to increment the count.
                    this.IsCompleted = this.license.ValidateLicenseEx(text7, info1.ComputerKey, text5, ref text1);
                    this.licenseStatus = (int)this.license.GetStatus();
                    IncrementReferenceCount(this.referenceCount, text7);
                    if (this.IsCompleted)
                    {
                        this.RefreshLicenseStatus();
                        // A configured custom success message is used only when the status
                        // includes flag 4. Otherwise the stock format combines the succeeded text
                        // with the server message.
                        bool isValid = this.HasStatus((QlmLicenseLib.ELicenseStatus)this.licenseStatus, (QlmLicenseLib.ELicenseStatus)4);
                        string successMessage = string.Empty;
                        if (isValid && !string.IsNullOrEmpty(this.GetSuccessMessage()))
                        {
                            successMessage = this.GetSuccessMessage();
                        }
                        else
                        {
                            successMessage = string.Format(StringResolver.GetString(24467), GetActivationSucceededText(), text1);
                        }
                        this.SetStatusMessage(successMessage, true);
                        this.welcomePage.titleLabel.Text = string.Format(GetActivationSucceededText());
                        this.SetResultImage(this.GetSuccessImage(), true);
                        this.SetResultColor(this.GetSuccessColor(), true);
                        this.UpdateButtons();
                        this.UpdateLicenseStatus((QlmLicenseLib.ELicenseStatus)this.licenseStatus);
                        this.SaveLicense(this.license);
                        this.offlineActivationPage.codeTextBox.Text = info1.ComputerKey;
                        info1.ActivationKey = text7;
                        // CheckActivation runs after the license has been saved. A message box
                        // appears when the license did not handle the result, or when it handled
                        // it without being silent and DisplayErrors is set. Even when this check
                        // fails, the keys are stored and OnActivated is still raised.
                        if (!this.license.CheckActivation(info1.ActivationKey, info1.ComputerKey, userKey, ref handled, ref silent, ref errorMessage))
                        {
                            if (!handled || (!silent && this.license.DisplayErrors))
                            {
                                if (string.IsNullOrEmpty(errorMessage))
                                {
                                    errorMessage = GetDefaultErrorText();
                                }
                                MessageBox.Show(this, errorMessage, GetMessageCaption(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        this.activationKey = info1.ActivationKey;
                        this.computerKey = info1.ComputerKey;
                        // isProcessing is cleared before OnActivated is raised. LoadKeys sets
                        // IsActivated only while isProcessing is false.
                        this.isProcessing = false;
                        this.OnActivated();
                        flag1 = true;
                    }
                    else
                    {
                        string failureMessage = string.Format(StringResolver.GetString(24467), GetActivationFailedText(), text1);
                        this.SetStatusMessage(failureMessage, true);
                        this.SetResultImage(this.GetErrorImage(), true);
                        this.SetResultColor(this.GetErrorColor(), true);
                    }
                }
                else
                {
                    // An unparseable reply sets status 1024 and also disables navigation, whereas
                    // a failed validation above leaves navigation unchanged.
                    this.licenseStatus = 1024;
                    string failureMessage = string.Format(StringResolver.GetString(24467), GetActivationFailedText(), text1);
                    this.SetStatusMessage(failureMessage, true);
                    this.SetResultImage(this.GetErrorImage(), true);
                    this.SetResultColor(this.GetErrorColor(), true);
                    this.EnableNavigation(false);
                }
            }
            catch (Exception exception1)
            {
                // On an exception the status becomes 8, and the exception message takes the place
                // of the server message.
                this.licenseStatus = 8;
                string failureMessage = string.Format(StringResolver.GetString(24467), GetActivationFailedText(), exception1.Message);
                this.SetStatusMessage(failureMessage, true);
                this.SetResultImage(this.GetErrorImage(), true);
                this.SetResultColor(this.GetErrorColor(), true);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
            return flag1;
        }

        /// <summary>
        /// Chooses the key to validate in this order: the computer key when one is given, then the
        /// activation key, then the stored activation key. Only a key that came from storage is
        /// written back with StoreKeys, and only after validation succeeds. In design mode the
        /// method shows status 4 and returns without touching the pages.
        /// </summary>
        protected virtual void LoadKeys(string activationKey, string computerKey, string email)
        {
            if (this.IsInDesignMode() || this.QlmDesignMode)
            {
                this.UpdateLicenseStatus((QlmLicenseLib.ELicenseStatus)4);
                return;
            }
            bool storeKey = false;
            string key = this.GetStoredActivationKey();
            bool isActivationKey = true;
            // With an email and DisplayEmailAsKey, the box shows the email, but validation uses
            // activationKey, which may be empty.
            if (!string.IsNullOrEmpty(email) && this.DisplayEmailAsKey())
            {
                this.SetActivationKeyText(email);
                key = activationKey;
            }
            else if (!string.IsNullOrEmpty(activationKey))
            {
                this.SetActivationKeyText(this.FormatKey(activationKey));
                key = activationKey;
            }
            else if (!string.IsNullOrEmpty(key))
            {
                storeKey = true;
                this.SetActivationKeyText(this.FormatKey(key));
            }
            else
            {
                this.SetActivationKeyText(string.Empty);
                this.IsCompleted = false;
            }
            // A non-empty computer key replaces key and marks it as a computer key for
            // ValidateKeys. The deactivation box is filled only while that page is not active, so
            // text shown there is not replaced.
            if (!string.IsNullOrEmpty(computerKey))
            {
                string formattedKey = this.FormatKey(computerKey);
                this.offlineActivationPage.codeTextBox.Text = formattedKey;
                if (!this.IsDeactivationPageActive())
                {
                    this.deactivationPage.inputTextBox.Text = formattedKey;
                }
                key = computerKey;
                isActivationKey = false;
            }
            else
            {
                this.offlineActivationPage.codeTextBox.Text = string.Empty;
            }
            this.offlineActivationPage.resultTextBox.Text = this.GetComputerIdentifier(computerKey);
            // Finish is enabled only when a buy-now URL or a buy-now handler exists.
            this.FinishButton.Enabled = !string.IsNullOrEmpty(this.GetBuyNowUrl()) || this.buyNowHandler != null;
            bool needsRefresh = true;
            string message = string.Empty;
            bool validated = false;
            if (!string.IsNullOrEmpty(key))
            {
                if (this.ValidateKeys(key, isActivationKey, true, true, ref needsRefresh, ref message, ref validated))
                {
                    if (storeKey)
                    {
                        this.license.StoreKeys(key, string.Empty);
                    }
                    // IsActivated becomes true only when no activation is in progress.
                    this.IsActivated = !this.isProcessing;
                    // On a failed server check the error code sets the status: 201 gives 2048, 209
                    // gives 68, and 202 or any other code gives 8. Every failure also clears
                    // IsActivated and the license and shows the server response.
                    if (this.license.ValidateOnServer)
                    {
                        string response = string.Empty;
                        ILicenseInfo licenseInfo = new LicenseInfo();
                        EServerErrorCode errorCode = 0;
                        if (!this.license.ValidateLicenseOnServer(string.Empty, activationKey, computerKey, this.GetComputerIdentifier(computerKey), Environment.MachineName, false, ref licenseInfo, ref errorCode, ref response))
                        {
                            if ((int)errorCode == 201)
                            {
                                this.licenseStatus = 2048;
                            }
                            else if ((int)errorCode == 209)
                            {
                                this.licenseStatus = 68;
                            }
                            else if ((int)errorCode == 202)
                            {
                                this.licenseStatus = 8;
                            }
                            else
                            {
                                this.licenseStatus = 8;
                            }
                            this.IsActivated = false;
                            this.ClearLicense();
                            this.ShowLicenseError(response);
                        }
                        // A nonzero license model from the server is kept even when the server
                        // check fails.
                        if (licenseInfo.LicenseModel != 0)
                        {
                            this.licenseModel = licenseInfo.LicenseModel;
                        }
                    }
                }
            }
            else
            {
                // With no key at all, the license is cleared and the error display receives empty
                // text.
                this.ClearLicense();
                this.ShowLicenseError(string.Empty);
            }
            this.offlineActivationPage.resultTextBox.Text = this.GetComputerIdentifier(computerKey);
            this.UpdateControls();
        }

        /// <summary>
        /// The decrypted setting needs at least four fields, in the order
        /// enabled;user;domain;password, or exactly six to add host;port. For example,
        /// "true;u;d;p;h;8080" sets the host and port 8080, while five or seven fields apply only
        /// the first four. Any exception ends parsing silently, and values already assigned stay in
        /// place.
        /// </summary>
        private void ParseProxySettings()
        {
            try
            {
                if (this.license == null)
                {
                    return;
                }
                string settings = ReadSetting(string.Concat(GetSettingsPath(this.license), StringResolver.GetString(21183)));
                if (settings.Length <= 0)
                {
                    return;
                }
                settings = DecryptSetting(settings, GetSalt(GetSaltSource()), this.GetEncryptionKey());
                char[] separators = new char[] { ';' };
                string[] parts = settings.Split(separators, StringSplitOptions.None);
                if (parts.Length < 4)
                {
                    return;
                }
                this.proxyEnabled = Convert.ToBoolean(parts[0]);
                this.proxyUser = parts[1];
                this.proxyDomain = parts[2];
                // The password is kept as a SecureString in the field but is handed to the license
                // object as the plain string.
                this.proxyPwd = ToSecureString(parts[3]);
                this.license.ProxyUser = this.proxyUser;
                this.license.ProxyDomain = this.proxyDomain;
                this.license.ProxyPassword = parts[3];
                this.license.ProxyEnabled = this.proxyEnabled;
                if (parts.Length != 6)
                {
                    return;
                }
                // If the port does not parse, UseProxyHost and the host have already been set and
                // stay set, while the port keeps its old value.
                try
                {
                    this.license.UseProxyHost = true;
                    this.useProxyHost = true;
                    this.license.ProxyHost = parts[4];
                    this.proxyHost = parts[4];
                    int port = Convert.ToInt32(parts[5].Trim(), 10);
                    this.license.ProxyPort = port;
                    this.proxyPort = port;
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies a property only when the source can read it and the target has a same-named,
        /// writable, non-private, instance setter of the same serializable type. The property must
        /// also avoid the six excluded names and contain one of the two substrings. Every other
        /// matching property is only traced. A null source or target throws ArgumentException.
        /// </summary>
        private void CopyMatchingProperties(object source, object target)
        {
            if (source == null || target == null)
            {
                throw new ArgumentException(StringResolver.GetString(21313));
            }
            Type targetType = target.GetType();
            PropertyInfo[] properties = source.GetType().GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo sourceProperty = properties[i];
                if (!sourceProperty.CanRead)
                {
                    continue;
                }
                PropertyInfo targetProperty = targetType.GetProperty(sourceProperty.Name);
                if (targetProperty == null || !targetProperty.CanWrite)
                {
                    continue;
                }
                // GetSetMethod(true) also returns non-public setters, so only private ones are
                // rejected here; internal and protected setters pass this check.
                MethodInfo setter = targetProperty.GetSetMethod(true);
                if (setter != null && setter.IsPrivate)
                {
                    continue;
                }
                if ((targetProperty.SetMethod.Attributes & MethodAttributes.Static) != 0)
                {
                    continue;
                }
                // The types must be identical; a derived or assignable type is skipped.
                if (targetProperty.PropertyType != sourceProperty.PropertyType || !targetProperty.PropertyType.IsSerializable)
                {
                    continue;
                }
                string name = targetProperty.Name;
                if (name == StringResolver.GetString(21406) || name == StringResolver.GetString(21388) || name == StringResolver.GetString(21503) || name == StringResolver.GetString(21485) || name == StringResolver.GetString(21463) || name == StringResolver.GetString(21446))
                {
                    continue;
                }
                if (name.Contains(StringResolver.GetString(20522)) || name.Contains(StringResolver.GetString(20526)))
                {
                    Trace.WriteLine(string.Format(StringResolver.GetString(20517), name));
                    targetProperty.SetValue(target, sourceProperty.GetValue(source, null), null);
                }
                else
                {
                    Trace.WriteLine(string.Format(StringResolver.GetString(20505), name));
                }
            }
        }

        /// <summary>
        /// Copies every instance field that the given type exposes, public or not, from source to
        /// target and traces each field name. The copy is shallow: reference-type fields end up
        /// shared by both controls. Private fields declared on base classes of type are not
        /// returned, so the caller picks the hierarchy level by passing a type.
        /// </summary>
        private static void CopyFields(Type type, QlmWizardControl source, QlmWizardControl target)
        {
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                Trace.WriteLine(field.Name);
                field.SetValue(target, field.GetValue(source));
            }
        }

        /// <summary>
        /// PrepareEvaluationKey runs before the text is set, and the box becomes read-only whenever
        /// IsKeyEditable is false. The same text then goes to the online, offline and deactivation
        /// boxes before RefreshWizard redraws the wizard.
        /// </summary>
        private void SetPageText(string text)
        {
            this.PrepareEvaluationKey();
            this.onlineActivationPage.activationKeyBox.ReadOnly = !this.IsKeyEditable();
            this.onlineActivationPage.activationKeyBox.Text = text;
            this.offlineActivationPage.keyTextBox.Text = text;
            this.deactivationPage.inputTextBox.Text = text;
            this.RefreshWizard();
        }
    }
}
