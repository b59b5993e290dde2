/*
 * Pushes license state onto the wizard's pages: status text, result and activation images, and
 * whether the Finish and Cancel buttons and two welcome-page controls are enabled. Images arrive
 * either as Image objects or as keys that SetPictureFromImageList looks up in largeImageList or
 * activationImageList. Button states come from the EShowButton visibility settings, from design
 * mode, and from license status flags tested through LicenseStatusChecker and
 * TrialStatusEvaluator. ClearLicenseStatus and UpdateAllPages reset the shared activationKey field
 * and the page controls, then call the image and result methods. The public image setters log
 * exceptions through QlmLicenseLogger, while SetWizardMessage discards them silently.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QlmLicenseLib;

namespace QlmControls.v10
{
	public partial class QlmWizardControl : System.Windows.Forms.UserControl, ISupportInitialize
	{
        private void SetWizardMessage(string text, bool updateActivationPages)
        {
            // Any exception here is discarded without logging, so a failed label update leaves the
            // pages partly changed and gives no sign of it.
            try
            {
                if (updateActivationPages)
                {
                    // When updateActivationPages is true, the same text goes into the online
                    // status label and the offline title, and it also becomes the tooltip of both
                    // activation icons that SetActivationImages fills.
                    this.onlineActivationPage.statusLabel.Text = text;
                    this.offlineActivationPage.titleLabel.Text = text;
                    this.toolTip.SetToolTip(this.onlineActivationPage.iconPicture, text);
                    this.toolTip.SetToolTip(this.offlineActivationPage.logoPicture, text);
                }

                // The welcome title is written even when updateActivationPages is false; it is
                // skipped only when the welcome page does not exist.
                if (this.welcomePage != null)
                {
                    this.welcomePage.titleLabel.Text = text;
                }
            }
            catch
            {
            }
        }

        public void SetResultImages(Image image, bool updateStatusOfAllPages)
        {
            try
            {
                // A null image clears the pictures. All four page pictures are cleared only when
                // updateStatusOfAllPages is true, and the welcome logo is cleared in every case.
                if (image == null)
                {
                    if (updateStatusOfAllPages)
                    {
                        this.onlineActivationPage.sideImage.Image = null;
                        this.offlineActivationPage.statusIcon.Image = null;
                        this.deactivationPage.footerIcon.Image = null;
                        this.floatingLicensePage.LogoPicture.Image = null;
                    }

                    // Unlike the non-null branch, this line does not check welcomePage for null
                    // first; any exception it raises is caught and logged below.
                    this.welcomePage.logoPicture.Image = null;
                }
                else
                {
                    // A non-null image is set only on the online and offline pages and the welcome
                    // logo. The deactivation and floating-license pictures keep whatever they
                    // showed before.
                    if (updateStatusOfAllPages)
                    {
                        this.onlineActivationPage.sideImage.Image = image;
                        this.offlineActivationPage.statusIcon.Image = image;
                    }

                    if (this.welcomePage != null)
                    {
                        this.welcomePage.logoPicture.Image = image;
                    }
                }

            }
            catch (Exception ex)
            {
                QlmLicenseLogger.Write(1, 130, StringResolver.Resolve(27665), ExceptionFormatter.Format(ex));
            }
        }

        /// <summary>
        /// This overload mirrors the Image overload, but it takes an image-list key; pictures are
        /// filled from largeImageList rather than assigned directly.
        /// </summary>
        public void SetResultImages(string image, bool updateStatusOfAllPages)
        {
            try
            {
                // FileChecker.IsEmpty decides whether the key counts as missing; if so, the same
                // clearing runs as for a null Image.
                if (FileChecker.IsEmpty(image))
                {
                    if (updateStatusOfAllPages)
                    {
                        this.onlineActivationPage.sideImage.Image = null;
                        this.offlineActivationPage.statusIcon.Image = null;
                        this.deactivationPage.footerIcon.Image = null;
                        this.floatingLicensePage.LogoPicture.Image = null;
                    }

                    this.welcomePage.logoPicture.Image = null;
                }
                else
                {
                    if (updateStatusOfAllPages)
                    {
                        this.SetPictureFromImageList(this.onlineActivationPage.sideImage, this.largeImageList, image);
                        this.SetPictureFromImageList(this.offlineActivationPage.statusIcon, this.largeImageList, image);
                    }

                    this.SetPictureFromImageList(this.welcomePage.logoPicture, this.largeImageList, image);
                }

            }
            catch (Exception ex)
            {
                QlmLicenseLogger.Write(1, 135, StringResolver.Resolve(26300), ExceptionFormatter.Format(ex));
            }
        }

        public void SetActivationImages(string image, bool updateStatusOfAllImages)
        {
            try
            {
                // When the flag is false the call does nothing at all, not even clearing, so the
                // activation icons keep their current images.
                if (updateStatusOfAllImages == false)
                {
                    return;
                }
                // An empty key clears both activation icons. Otherwise both are filled from
                // activationImageList, not from largeImageList.
                if (FileChecker.IsEmpty(image))
                {
                    this.onlineActivationPage.iconPicture.Image = null;
                    this.offlineActivationPage.logoPicture.Image = null;
                    return;
                }

                this.SetPictureFromImageList(this.onlineActivationPage.iconPicture, this.activationImageList, image);
                this.SetPictureFromImageList(this.offlineActivationPage.logoPicture, this.activationImageList, image);
            }
            catch (Exception ex)
            {
                QlmLicenseLogger.Write(1, 140, StringResolver.Resolve(26247), ExceptionFormatter.Format(ex));
            }
        }

        public void SetActivationImages(Image image, bool updateStatusOfAllImages)
        {
            try
            {
                if (updateStatusOfAllImages == false)
                {
                    return;
                }
                // This follows the same rules as the string overload, except that the image is
                // assigned directly to both icons.
                if (image == null)
                {
                    this.onlineActivationPage.iconPicture.Image = null;
                    this.offlineActivationPage.logoPicture.Image = null;
                    return;
                }

                this.onlineActivationPage.iconPicture.Image = image;
                this.offlineActivationPage.logoPicture.Image = image;
            }
            catch (Exception ex)
            {
                QlmLicenseLogger.Write(1, 145, StringResolver.Resolve(26409), ExceptionFormatter.Format(ex));
            }
        }

        /// <summary>
        /// Maps QlmBuyNowButtonVisibility onto the FinishButton's enabled state. A visibility value
        /// other than Never, Always or Trial leaves the button unchanged.
        /// </summary>
        private void UpdateSecondaryButton(ELicenseStatus status)
        {
            if (this.QlmBuyNowButtonVisibility == EShowButton.Never)
            {
                ControlEnabler.SetEnabled(this.FinishButton, false);
                return;
            }

            if (this.QlmBuyNowButtonVisibility == EShowButton.Always)
            {
                ControlEnabler.SetEnabled(this.FinishButton, true);
                return;
            }

            if (this.QlmBuyNowButtonVisibility == EShowButton.Trial)
            {
                // In the designer, or at design-time licensing, the button stays enabled, so
                // TrialStatusEvaluator never runs there.
                if (DesignModeChecker.IsInDesignMode(this) || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                {
                    ControlEnabler.SetEnabled(this.FinishButton, true);
                    return;
                }

                bool flag = TrialStatusEvaluator.Evaluate(this, status);

                // Outside the designer, the button is enabled when the evaluator reports true for
                // this status, or when no activation key has been entered yet.
                ControlEnabler.SetEnabled(this.FinishButton, flag || FileChecker.IsEmpty(this.activationKey));
            }
        }

        private void SetWelcomeButtonsEnabled(bool enabled)
        {
            if (this.welcomePage != null)
            {
                ControlEnabler.SetEnabled(this.welcomePage.progressBar, enabled);
                ControlEnabler.SetEnabled(this.welcomePage.noUpdateLabel, enabled);
            }
        }

        /// <summary>
        /// The result starts as whether status contains flag value 4, and it can only turn
        /// false-to-false or be replaced while that check holds. With a license object whose key is
        /// present, ActivationKeyValidator decides and returns at once, so the license model is not
        /// consulted. Otherwise a non-default licenseModel lets LicenseModelChecker decide.
        /// </summary>
        private bool IsLicenseActive(ELicenseStatus status)
        {
            bool flag = LicenseStatusChecker.Contains(this, status, (ELicenseStatus)4);
            if (flag)
            {
                if (license != null)
                {
                    if (KeyPresenceChecker.Check(LicenseKeyReader.Read(license)))
                    {
                        flag = ActivationKeyValidator.Validate(license, this.activationKey);
                        return flag;
                    }
                }
                if (this.licenseModel != default(ELicenseModel))
                {
                    flag = LicenseModelChecker.Check(this.licenseModel);
                }
            }

            return flag;
        }

        /// <summary>
        /// This is the same gate as IsLicenseActive without the key validation step: the flag-4
        /// check, then LicenseModelChecker2 when licenseModel is not the default value.
        /// </summary>
        private bool IsLicenseModelActive(ELicenseStatus status)
        {
            bool flag = LicenseStatusChecker.Contains(this, status, (ELicenseStatus)4);
            if (flag)
            {
                if (this.licenseModel != default(ELicenseModel))
                {
                    flag = LicenseModelChecker2.Check(this.licenseModel);
                }
            }

            return flag;
        }

        private bool HasLicenseStatus(ELicenseStatus status)
        {
            return LicenseStatusChecker.Contains(this, status, (ELicenseStatus)4);
        }

        private void UpdatePageButtons(ELicenseStatus status)
        {
            bool trialStatus = TrialStatusEvaluator.Evaluate(this, status);
            bool isActive = LicenseActivityChecker.Check(this, status);
            bool hasStatus64 = LicenseStatusChecker.Contains(this, status, (ELicenseStatus)64);
            bool hasStatus512 = LicenseStatusChecker.Contains(this, status, (ELicenseStatus)512);

            // The welcome controls are enabled only when the license checker reports active and
            // status carries neither flag 64 nor flag 512.
            this.EnableWelcomeButtons(isActive && !hasStatus512 && !hasStatus64);
            this.UpdateSecondary(status);

            // Cancel-button precedence is designer, then visibility Never, then Always, then the
            // offline-trial option, then the default rule. The first case that matches wins.
            if (DesignModeChecker.IsInDesignMode(this) || LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                ControlEnabler.SetEnabled(this.CancelButton, true);
            }
            else if (this.QlmTryButtonVisibility == EShowButton.Never)
            {
                ControlEnabler.SetEnabled(this.CancelButton, false);
            }
            else if (this.QlmTryButtonVisibility == EShowButton.Always)
            {
                ControlEnabler.SetEnabled(this.CancelButton, true);
            }
            else if (this.QlmAllowOfflineActivationOfTrialLicense)
            {
                // The single & operators evaluate all three operands without short-circuiting, so
                // the try-button setting is read even when hasStatus64 or trialStatus is already
                // false.
                ControlEnabler.SetEnabled(this.CancelButton, FileChecker.IsEmpty(this.activationKey) || (this.QlmUseTryButtonToCreateTrialKey & hasStatus64 & trialStatus));
            }
            else
            {
                // By default the try button needs a trial status without flag 64.
                ControlEnabler.SetEnabled(this.CancelButton, trialStatus && !hasStatus64);
            }

            this.ShowLicenseResult(string.Empty, true);
        }

        public void ClearLicenseStatus()
        {
            // The keys are emptied first, so later checks with FileChecker.IsEmpty(activationKey)
            // see no key.
            activationKey = "";
            computerKey = "";
            licenseStatus = 1;
            this.offlineActivationPage.codeTextBox.Text = string.Empty;
            WelcomePageResetter.Reset(this.welcomePage);
            // Passing true clears the pictures on all four pages, and the welcome logo is cleared
            // along with them.
            this.SetResultImages((Image)null, true);
            this.StatusText = string.Empty;
        }

        private void UpdateAllPages(string title)
        {
            ControlEnabler.SetEnabled(this.FinishButton, this.QlmBuyNowButtonVisibility != EShowButton.Never);

            bool showCancel;
            // Example: with offline trial activation allowed and visibility Trial, showCancel is
            // true. With it disallowed and visibility Trial, only Always would enable the button,
            // so showCancel is false.
            if (!this.QlmAllowOfflineActivationOfTrialLicense || this.QlmTryButtonVisibility == EShowButton.Never)
            {
                showCancel = this.QlmTryButtonVisibility == EShowButton.Always;
            }
            else
            {
                showCancel = true;
            }
            ControlEnabler.SetEnabled(this.CancelButton, showCancel);

            // The result images are cleared before the product image is assigned, so the welcome
            // logo ends up showing QlmProductImage rather than nothing.
            this.SetResultImages((Image)null, true);
            this.welcomePage.logoPicture.Image = this.QlmProductImage;
            ControlEnabler.SetEnabled(this.welcomePage.progressBar, false);
            ControlEnabler.SetEnabled(this.welcomePage.noUpdateLabel, false);

            // The supplied title is used only when an activation key is present as well; otherwise
            // the fixed default caption is shown.
            if (FileChecker.IsEmpty(this.activationKey) || FileChecker.IsEmpty(title))
            {
                this.welcomePage.titleLabel.Text = "License Wizard";
            }
            else
            {
                this.welcomePage.titleLabel.Text = title;
            }

            this.offlineActivationPage.codeTextBox.Text = string.Empty;
            this.EnableWelcomeButtons(false);
            this.ShowLicenseResult(string.Empty, true);
        }

        private string FormatText(string text)
        {
            // Formatting arguments are applied only when the option is on and the text has no '@';
            // otherwise only the trimmed text is returned.
            if (this.QlmFormatLicenseKey && !CharSearcher.Contains(text, '@'))
            {
                // The normalized text serves as the composite format string, so any {0} or {1}
                // placeholders in it receive the group size and the maximum group size. Braces
                // that do not form valid placeholders make string.Format throw FormatException.
                return string.Format(KeyText.Normalize(text), this.QlmFormatLicenseKeyGroupSize, this.QlmFormatLicenseKeyMaxGroupSize);
            }
            return KeyText.Normalize(text);
        }

        private bool StatusContains(ELicenseStatus status, ELicenseStatus flag)
        {
            // True when either value's bits are a subset of the other's. Example: status 6 with
            // flag 4 gives 6&4=4, which equals flag, so true. Status 2 with flag 4 gives 0, which
            // matches neither, so false. A zero status always yields true.
            return (status & flag) == status || (status & flag) == flag;
        }

        protected bool IsTrue(int nVal1, int nVal2)
        {
            // This is the same two-way subset test on plain integers. For example, nVal1 1 and
            // nVal2 3 give 1&3=1, which equals nVal1, so the result is true.
            return (nVal1 & nVal2) == nVal1 || (nVal1 & nVal2) == nVal2;
        }

        internal string GetLocalizedTitle()
        {
            return LocalizedTitleReader.Read(this, string.Empty);
        }
    }
}
