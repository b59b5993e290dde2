/*
 * Works out the hardware or machine value a license is bound to, re-reads a license key (retrying
 * over the machine's network adapters for MAC binding), shows the license details, and runs the
 * email and user-credential activation dialogs for the wizard. GetBindingValue and ReadLicenseKeys
 * share the cachedKey and hardwareInfo fields: once ReadLicenseKeys stores a MAC address in
 * cachedKey, GetBindingValue returns it instead of querying the adapters again. The dialog methods
 * each build a form, theme it through StyleApplier with the wizard's colors and fonts, show it
 * modally, and act only on the result after it closes. ActivateByEmail chooses one authentication
 * path from the QlmAllowedActivationMethods bits and activates only after that path reports
 * success.
 */
using QlmLicenseLib;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        /// <summary>
        /// Returns the machine value for the binding kind in licenseType, or, when licenseType is
        /// None, for the binding kind read from the license itself; the matching reader fills the
        /// value from hardwareInfo.
        /// </summary>
        internal string GetBindingValue(string binding)
        {
            // The configured binding wins; it is replaced only in the None case below.
            ELicenseBinding bindingEnum = licenseType;
            string componentDetail = null;
            string bundleDetail = null;
            string deviceDetail = null;
            string compositeDetail = null;
            string bindingValue = string.Empty;
            // With licenseType None and no license loaded, bindingEnum stays None and falls to the
            // default case.
            if (licenseType == ELicenseBinding.None)
            {
                if (license != null)
                {
                    // A blank binding argument is replaced by the wizard's activation key, so
                    // BindingReader always gets something to look up.
                    if (FileChecker.IsEmpty(binding))
                    {
                        binding = ActivationKeyProvider.GetKey(this);
                    }
                    bindingEnum = BindingReader.GetBinding(license, binding);
                }
            }
            switch (bindingEnum)
            {
                case ELicenseBinding.MachineName:
                    {
                        // Uses the cached computerID field as is; nothing here recomputes it.
                        bindingValue = this.computerID;
                        break;
                    }

                case ELicenseBinding.NetworkCard_MAC:
                    {
                        // A MAC address found valid by ReadLicenseKeys is kept in cachedKey, and
                        // reusing it avoids picking a different adapter on each call.
                        if (FileChecker.IsEmpty(cachedKey))
                        {
                            bindingValue = MacKeyReader.GetKey(hardwareInfo, true);
                        }
                        else
                        {
                            bindingValue = cachedKey;
                        }

                        break;
                    }

                case ELicenseBinding.BaseBoardSerialNumber:
                    {
                        bindingValue = HardwareKeyReader.GetKey(hardwareInfo, StringResolver.Get(26456));
                        // If the first hardware query yields nothing, a second query key is tried;
                        // the result may still be empty and is returned as such.
                        if (FileChecker.IsEmpty(bindingValue))
                        {
                            bindingValue = HardwareKeyReader.GetKey(hardwareInfo, StringResolver.Get(26449));
                        }

                        break;
                    }

                case ELicenseBinding.Text:
                    {
                        // The Text binding kind is answered by ProcessorKeyReader from the same
                        // hardwareInfo.
                        bindingValue = ProcessorKeyReader.GetKey(hardwareInfo);
                        break;
                    }

                case ELicenseBinding.StringRegistry:
                    {
                        bindingValue = VideoControllerKeyReader.GetKey(hardwareInfo);
                        break;
                    }

                case ELicenseBinding.TPM:
                    {
                        bindingValue = TpmKeyReader.GetKey(hardwareInfo);
                        break;
                    }

                case ELicenseBinding.ComponentKEY:
                    {
                        // componentDetail is filled by the reader through ref; unlike the cases
                        // below, a log entry is written when this detail is present rather than
                        // when the value is empty.
                        bindingValue = ComponentKeyReader.GetKey(hardwareInfo, ref componentDetail);
                        if (!FileChecker.IsEmpty(componentDetail))
                        {
                            QlmLicenseLogger.Write(4, 175, StringResolver.Get(26450), componentDetail);
                        }

                        break;
                    }

                case ELicenseBinding.BundleKEY:
                    {
                        // Bundle, device and composite keys log their reader's detail only when no
                        // value came back, each with its own code so the failing kind can be told
                        // apart.
                        bindingValue = BundleKeyReader.GetKey(hardwareInfo, ref bundleDetail);
                        if (FileChecker.IsEmpty(bindingValue))
                        {
                            QlmLicenseLogger.Write(2, 5, StringResolver.Get(26450), bundleDetail);
                        }

                        break;
                    }

                case ELicenseBinding.DeviceKEY:
                    {
                        bindingValue = DeviceKeyReader.GetKey(hardwareInfo, ref deviceDetail);
                        if (FileChecker.IsEmpty(bindingValue))
                        {
                            QlmLicenseLogger.Write(2, 10, StringResolver.Get(26450), deviceDetail);
                        }

                        break;
                    }

                case ELicenseBinding.CompositeKEY:
                    {
                        bindingValue = CompositeKeyReader.GetKey(hardwareInfo, ref compositeDetail);
                        if (FileChecker.IsEmpty(bindingValue))
                        {
                            QlmLicenseLogger.Write(2, 150, StringResolver.Get(26450), compositeDetail);
                        }

                        break;
                    }

                case ELicenseBinding.Enhanced:
                    {
                        // Enhanced and Extended readers give no detail text, so a fixed resolved
                        // message is logged in its place.
                        bindingValue = EnhancedKeyReader.GetKey(hardwareInfo);
                        if (FileChecker.IsEmpty(bindingValue))
                        {
                            QlmLicenseLogger.Write(2, 155, StringResolver.Get(26450), StringResolver.Get(26437));
                        }

                        break;
                    }

                case ELicenseBinding.Extended:
                    {
                        bindingValue = ExtendedKeyReader.GetKey(hardwareInfo);
                        if (FileChecker.IsEmpty(bindingValue))
                        {
                            QlmLicenseLogger.Write(2, 160, StringResolver.Get(26450), StringResolver.Get(26509));
                        }

                        break;
                    }

                default:
                    {
                        // Any other kind, including None, takes the local machine key and also
                        // overwrites the computerID field, so a later MachineName lookup returns
                        // this same value.
                        computerID = bindingValue = LocalMachineProvider.GetKey();
                        break;
                    }
            }

            return bindingValue;
        }

        /// <summary>
        /// Reads the license key into qlmLicense and returns the code from that read; for MAC
        /// binding without a cached address, it re-checks the key while the status stays invalid,
        /// once per adapter address listed.
        /// </summary>
        private string ReadLicenseKeys(QlmLicense qlmLicense, string activationKey, bool v1Activationkey, bool fromRuntimeFlag)
        {
            int status = 0;
            char[] separators;
            string[] macAddresses;
            int i;
            string macAddress = string.Empty;
            string code = string.Empty;
            if (qlmLicense != null)
            {
                // ELicenseBinding.Unknown is passed here, so the read does not depend on this
                // control's licenseType; the computer id is derived from the activation key.
                code = LicenseKeyReader.Read(qlmLicense, activationKey, ComputerIdProvider.Get(this, activationKey), ELicenseBinding.Unknown, v1Activationkey, fromRuntimeFlag, true);
                // The status is taken from the license after each read and is what the loop below
                // tests.
                status = (int)LicenseStatusGetter.GetStatus(qlmLicense);
                if (licenseType == ELicenseBinding.NetworkCard_MAC && FileChecker.IsEmpty(cachedKey))
                {
                    // MacListReader returns all addresses as one semicolon-separated string, for
                    // example "A;B;;C", which splits into three entries because empty ones are
                    // dropped.
                    string macList = MacListReader.GetAll(hardwareInfo, true);
                    separators = new char[] { ';' };
                    macAddresses = StringSplitter.Split(macList, separators, StringSplitOptions.RemoveEmptyEntries);
                    // The loop stops at the first valid status or after the last address; with no
                    // addresses it does not run, and code keeps the first read's result.
                    for (i = 0; StatusChecker.IsInvalid(this, status) && i < macAddresses.Length; i++)
                    {
                        macAddress = macAddresses[i];
                        code = LicenseKeyChecker.Check(qlmLicense, activationKey, ComputerIdProvider.Get(this, activationKey));
                        status = (int)LicenseStatusGetter.GetStatus(qlmLicense);
                    }

                    // cachedKey receives the last address the loop visited only when the status
                    // ended valid and LicenseTypeValidator.IsValid returns false.
                    if (!StatusChecker.IsInvalid(this, status))
                    {
                        if (!LicenseTypeValidator.IsValid(qlmLicense, LicenseTypeGetter.GetLicenseType(qlmLicense)))
                        {
                            cachedKey = macAddress;
                        }
                    }
                }
            }

            return code;
        }

        /// <summary>
        /// True when StatusFlagTester reports either bit 256 or bit 8 set in flags.
        /// </summary>
        private bool IsFlagSet(int flags)
        {
            return StatusFlagTester.HasFlag(this, flags, 256) || StatusFlagTester.HasFlag(this, flags, 8);
        }

        /// <summary>
        /// Displays the details of the current license.
        /// </summary>
        public virtual void DisplayLicenseDetails()
        {
            // Stays null when the license covers more than one seat, since the bundle license is
            // needed only to find the seat count.
            QlmLicense qlmBundle = null;
            BundleProduct bundleProductInfo = new BundleProduct();
            // With no activation key the dialog still opens, showing a BundleProduct with its
            // default fields.
            if (!FileChecker.IsEmpty(this.QlmActivationKey))
            {
                bundleProductInfo.activationKey = this.QlmActivationKey;
                bundleProductInfo.expiryDate = license.ExpiryDate;
                string name = string.Empty;
                // The display name is the license email when one is found; otherwise it is
                // formatted from the order id and the license's email address.
                if (FileChecker.IsEmpty(LicenseEmailGetter.Get(this)))
                {
                    name = string.Format(StringResolver.Get(25983), license.LicOrderId, license.EmailAddress);
                }
                else
                {
                    name = LicenseEmailGetter.Get(this);
                }
                bundleProductInfo.name = string.Format(StringResolver.Get(25954), license.GetCompanyName(), name);

                // A license for more than one seat supplies its own count; otherwise the count
                // comes from the bundle license after it is validated against the current
                // activation key.
                if (license.NumberOfLicenses > 1)
                {
                    bundleProductInfo.numLicenses = license.NumberOfLicenses;
                }
                else
                {
                    qlmBundle = BundleLicenseGetter.GetBundle(license);
                    ClientLicenseValidator.TryValidate(this, qlmBundle, ActivationKeyProvider.GetKey(this), true, true);
                    bundleProductInfo.numLicenses = qlmBundle.NumberOfLicenses;
                }
                UserLicenseFiller.Fill(bundleProductInfo, license, this.QlmEvaluationPerUser);
            }

            // Built after the key check, so both filled and default product info reach the same
            // themed dialog.
            QlmBundleProductInfo productInfo = new QlmBundleProductInfo(bundleProductInfo, true);
            StyleApplier.Apply(productInfo, this.QlmWizardTitleIcon, this.QlmForeColorText, this.QlmFormBackColor,
                this.QlmBorderColorText, this.QlmFormHeaderColor, this.QlmFormHeaderBackColor, this.QlmGlowColor,
                this.QlmBackColorButtons, this.QlmProductForeColor, this.QlmBackColorButtons, this.QlmHoverColor,
                this.QlmBorderColorButtons, this.QlmHoverBackColorButtons, this.ThemeErrorColor, this.QlmForeColorResult,
                this.QlmTitlesFont, this.QlmFontText, this.QlmFontButtons,
                this.QlmFormBackColor2, this.BorderWidth, this.QlmFormCurvature);
            // Shown modally with no owner window passed; the method returns after the user closes
            // it.
            productInfo.ShowDialog();
        }

        /// <summary>
        /// Authenticates the user with the given email and activates the license.
        /// </summary>
        /// <param name="email">Email that will be used during activation</param>
        public virtual void ActivateByEmail(string email)
        {
            string clientId;
            string responseMessage = null;
            bool success;
            EAuthProvider eAuthProvider;
            string response;
            string accessToken;
            string refreshToken;
            System.Security.SecureString accessPassword;
            string oAuthCode;
            System.Security.SecureString authPassword;
            string userId;

            // Cleared first so a token from an earlier attempt cannot lead to activation below.
            authToken = string.Empty;
            clientId = this.QlmComputerID;
            success = false;
            eAuthProvider = EAuthProvider.EAuthLicenseServer;
            response = string.Empty;
            // All six values come from the same section of stored license info; responseMessage is
            // overwritten on each read, so only the last read's message remains.
            accessToken = LicenseInfoReader.Read(license, string.Empty, StringResolver.Get(31359), StringResolver.Get(31311), ref responseMessage);
            refreshToken = LicenseInfoReader.Read(license, string.Empty, StringResolver.Get(31359), StringResolver.Get(31558), ref responseMessage);
            accessPassword = SecureStringConverter.Convert(LicenseInfoReader.Read(license, string.Empty, StringResolver.Get(31359), StringResolver.Get(31660), ref responseMessage));
            oAuthCode = LicenseInfoReader.Read(license, string.Empty, StringResolver.Get(31359), StringResolver.Get(31485), ref responseMessage);
            authPassword = SecureStringConverter.Convert(LicenseInfoReader.Read(license, string.Empty, StringResolver.Get(31359), StringResolver.Get(31378), ref responseMessage));
            userId = LicenseInfoReader.Read(license, string.Empty, StringResolver.Get(31359), StringResolver.Get(31410), ref responseMessage);

            // Bit 8 uses the saved sign-in state only if at least one of access token, refresh
            // token or OAuth code is stored; with all three empty, control falls to the other bit
            // checks.
            if (FlagTester.IsSet(this.QlmAllowedActivationMethods, 8)
                && !(FileChecker.IsEmpty(accessToken) && FileChecker.IsEmpty(refreshToken) && FileChecker.IsEmpty(oAuthCode)))
            {
                QlmAuthenticationFrm frm = AuthenticationFormFactory.Create(this, license, this.QlmWebServiceUrl, email, clientId);
                StyleApplier.Apply(frm, this.QlmWizardTitleIcon, this.QlmForeColorText, this.QlmFormBackColor,
                    this.QlmBorderColorText, this.QlmFormHeaderColor, this.QlmFormHeaderBackColor, this.QlmGlowColor,
                    this.QlmBackColorButtons, this.QlmProductForeColor, this.QlmBackColorButtons, this.QlmHoverColor,
                    this.QlmBorderColorButtons, this.QlmHoverBackColorButtons, this.ThemeErrorColor, this.QlmForeColorResult,
                    this.QlmTitlesFont, this.QlmFontText, this.QlmFontButtons,
                    this.QlmFormBackColor2, this.BorderWidth, this.QlmFormCurvature);
                // The form is seeded with the stored tokens, passwords and user id so it can sign
                // in again without asking for them.
                AccessTokenSetter.Set(frm, accessToken);
                AuthFormTextSetter.Set(frm, StringResolver.Get(31634));
                RefreshTokenSetter.Set(frm, refreshToken);
                PasswordSetter.Set(frm, accessPassword);
                AuthFormCaptionSetter.Set(frm, StringResolver.Get(31627));
                OAuthCodeSetter.Set(frm, oAuthCode);
                SecretSetter.Set(frm, authPassword);
                UserIdSetter.Set(frm, userId);
                // Cancel leaves the method at once, with IsActivated unchanged and authToken still
                // empty.
                if (frm.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
                success = AuthSuccessGetter.Get(frm);
                eAuthProvider = AuthProviderGetter.Get(frm);
                authToken = AuthTokenGetter.Get(frm);
                frm.Dispose();
            }
            else if (FlagTester.IsSet(this.QlmAllowedActivationMethods, 2) && FlagTester.IsSet(this.QlmAllowedActivationMethods, 4))
            {
                QlmAuthenticationFrm frm = AuthenticationFormFactory.Create(this, license, this.QlmWebServiceUrl, email, clientId);
                StyleApplier.Apply(frm, this.QlmWizardTitleIcon, this.QlmForeColorText, this.QlmFormBackColor,
                    this.QlmBorderColorText, this.QlmFormHeaderColor, this.QlmFormHeaderBackColor, this.QlmGlowColor,
                    this.QlmBackColorButtons, this.QlmProductForeColor, this.QlmBackColorButtons, this.QlmHoverColor,
                    this.QlmBorderColorButtons, this.QlmHoverBackColorButtons, this.ThemeErrorColor, this.QlmForeColorResult,
                    this.QlmTitlesFont, this.QlmFontText, this.QlmFontButtons,
                    null, this.BorderWidth, this.QlmFormCurvature);
                if (frm.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }
                success = AuthSuccessGetter.Get(frm);
                eAuthProvider = AuthProviderGetter.Get(frm);
                authToken = AuthTokenGetter.Get(frm);
                frm.Dispose();
            }
            else if (FlagTester.IsSet(this.QlmAllowedActivationMethods, 2))
            {
                AuthRequestSender.Send(license, this.QlmWebServiceUrl, email, "", clientId, ref responseMessage);
                ILicenseInfo info = LicenseInfoFactory.Create();
                if (AuthorizationCodeRequester.Request(license, responseMessage, ref info, ref response))
                {
                    QlmAuthorizationCodeFrm frm2 = AuthorizationCodeFormFactory.Create(response);
                    StyleApplier.Apply(frm2, this.QlmWizardTitleIcon, this.QlmForeColorText, this.QlmFormBackColor,
                        this.QlmBorderColorText, this.QlmFormHeaderColor, this.QlmFormHeaderBackColor, this.QlmGlowColor,
                        this.QlmBackColorButtons, this.QlmProductForeColor, this.QlmBackColorButtons, this.QlmHoverColor,
                        this.QlmBorderColorButtons, this.QlmHoverBackColorButtons, this.ThemeErrorColor, this.QlmForeColorResult,
                        this.QlmTitlesFont, this.QlmFontText, this.QlmFontButtons,
                        this.QlmFormBackColor2, this.BorderWidth, this.QlmFormCurvature);
                    if (frm2.ShowDialog(this) == DialogResult.OK)
                    {
                        authToken = AuthorizationCodeGetter.Get(frm2);
                        // An OK with an empty code field still counts as a failure.
                        success = !FileChecker.IsEmpty(authToken);
                    }
                }
                else
                {
                    MessageBox.Show(this, response, PelreBex.IsApp.PRODUCT_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (FlagTester.IsSet(this.QlmAllowedActivationMethods, 4))
            {
                success = CompanyServerAuthenticator.Authenticate(this, email, clientId);
                eAuthProvider = EAuthProvider.EAuthCompanyServer;
            }

            // With a token, activation goes through LicenseActivator and IsActivated is set only
            // if it succeeds; a company server login without a token marks the control activated
            // at once, while any other provider without a token leaves it unchanged.
            if (success)
            {
                if (!FileChecker.IsEmpty(authToken))
                {
                    if (LicenseActivator.Activate(this, EActivationMethod.EmailAuthentication, email, string.Empty, null))
                    {
                        IsActivated = true;
                    }
                }
                else if (eAuthProvider == EAuthProvider.EAuthCompanyServer)
                {
                    IsActivated = true;
                }
            }
        }

        /// <summary>
        /// Asks for a user name and password in a themed dialog, prefilled with userName, and
        /// activates with them; returns false when the dialog is not closed with OK.
        /// </summary>
        internal bool ActivateOffline2(string userName, string details)
        {
            bool result = false;
            QlmUserPwdFrm frm = UserPasswordFormFactory.Create(userName);
            StyleApplier.Apply(frm, this.QlmWizardTitleIcon, this.QlmForeColorText, this.QlmFormBackColor,
                this.QlmBorderColorText, this.QlmFormHeaderColor, this.QlmFormHeaderBackColor, this.QlmGlowColor,
                this.QlmBackColorButtons, this.QlmProductForeColor, this.QlmBackColorButtons, this.QlmHoverColor,
                this.QlmBorderColorButtons, this.QlmHoverBackColorButtons, this.ThemeErrorColor, this.QlmForeColorResult,
                this.QlmTitlesFont, this.QlmFontText, this.QlmFontButtons,
                this.QlmFormBackColor2, this.BorderWidth, this.QlmFormCurvature);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // userName is passed along with the name and password the user entered, which may
                // differ from the prefilled name.
                result = LicenseActivator.Activate(this, EActivationMethod.UserCredentials, userName, UserNameGetter.Get(frm), PasswordGetter.Get(frm));
            }
            return result;
        }

        /// <summary>
        /// Shows the page first, then relabels the Back button, applies the width adjustment and
        /// sets whether it can be clicked.
        /// </summary>
        internal virtual void ShowPage(QlmWizardPage currentPage, string buttonText, bool buttonState)
        {
            ShowPage(currentPage);
            BackButton.Text = buttonText;
            AdjustButtonWidth(BackButton, 1d);
            BackButton.Enabled = buttonState;
        }

        /// <param name="button">The button control.</param>
        /// <param name="factor">The factor by which to adjust the width.</param>
        public void AdjustButtonWidth(QlmButton button, double factor)
        {
        }
    }
}
