/*
 * Exposes the wizard's page title icons and result images as designer properties that read and
 * write the child page controls, falling back to bundled bitmaps when null is assigned. AddPages
 * fills allPages in a fixed order, and ResetNavigation sets index fields that match that order;
 * both add one leading page when the same library check returns false outside design mode.
 * NavigateToPage, NavigateBack and TrimPageHistory share activePage, currentPageIndex and the
 * pageHistory list. Apart from their early exits at index 0, each of them enables the Next button
 * only when the history holds more than one page. CheckConnection records Online or Offline in
 * ConnectionStatus.
 */
using PelreBex;
using QlmLicenseLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace QlmControls.v10
{
    public partial class QlmWizardControl : UserControl, ISupportInitialize
    {
        #region IQlmWizardPage Members

        #region Image properties

        /// <summary>
        /// No field backs this property: it reads and writes the offline page's header icon
        /// directly. Assigning null restores the bundled offline bitmap rather than clearing the
        /// icon. The setter swallows any exception from the assignment, such as one raised when the
        /// page does not exist yet.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image displayed next to the title of the Offline Activation page (32x32)")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.cloud_offline_32x32_blue")]
        public Image QlmActivateOfflinePageTitleImage
        {
            get
            {
                return offlineActivationPage.headerIcon.Image;
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        offlineActivationPage.headerIcon.Image = QlmControlResourceBitmaps.cloud_offline_32x32_blue;
                    }
                    else
                    {
                        offlineActivationPage.headerIcon.Image = value;
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Same null-to-default pattern as the offline title image, targeting the deactivation
        /// page's header icon.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image displayed next to the title of the Deactivation page (32x32)")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.deactivate_32x32_blue")]
        public Image QlmDeactivatePageTitleImage
        {
            get
            {
                return deactivationPage.headerIcon.Image;
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        deactivationPage.headerIcon.Image = QlmControlResourceBitmaps.deactivate_32x32_blue;
                    }
                    else
                    {
                        deactivationPage.headerIcon.Image = value;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Same pattern, targeting the EULA page's IconPictureBox.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image displayed next to the title of the EULA page (32x32)")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.eula_blue")]
        public Image QlmEULAPageTitleImage
        {
            get
            {
                return eulaPage.IconPictureBox.Image;
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        eulaPage.IconPictureBox.Image = QlmControlResourceBitmaps.eula_blue;
                    }
                    else
                    {
                        eulaPage.IconPictureBox.Image = value;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Same pattern, targeting the privacy policy page's logoPictureBox.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image displayed next to the title of the Privacy Policy page (32x32)")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.shield_lock_blue")]
        public Image QlmPrivacyPolicyPageTitleImage
        {
            get
            {
                return privacyPolicyPage.logoPictureBox.Image;
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        privacyPolicyPage.logoPictureBox.Image = QlmControlResourceBitmaps.shield_lock_blue;
                    }
                    else
                    {
                        privacyPolicyPage.logoPictureBox.Image = value;
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Reads and writes QlmControlResources.user instead of a page control, with no null
        /// fallback and no exception guard. XmlIgnore keeps XmlSerializer from saving it, and
        /// Browsable(false) hides it from the property grid.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image displayed next to the title of the User Registration page (32x32)")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResources.user")]
        [XmlIgnore]
        [Browsable(false)]
        public Image QlmUserRegistrationPageTitle
        {
            get
            {
                return QlmControlResources.user;
            }
            set
            {
                QlmControlResources.user = value;
            }
        }

        /// <summary>
        /// Same null-to-default pattern, targeting the registration page's BrandIcon.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image displayed next to the title of the User Registration page (32x32)")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.user_registration_blue")]
        public Image QlmUserRegistrationPageTitleImage
        {
            get
            {
                return registerUserPage.BrandIcon.Image;
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        registerUserPage.BrandIcon.Image = QlmControlResourceBitmaps.user_registration_blue;
                    }
                    else
                    {
                        registerUserPage.BrandIcon.Image = value;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Same pattern, targeting the floating license page's LicenseIcon.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image displayed next to the title of the Floating License page (32x32)")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.floating_license_blue")]
        public Image QlmFloatingLicensePageTitleImage
        {
            get
            {
                return floatingLicensePage.LicenseIcon.Image;
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        floatingLicensePage.LicenseIcon.Image = QlmControlResourceBitmaps.floating_license_blue;
                    }
                    else
                    {
                        floatingLicensePage.LicenseIcon.Image = value;
                    }
                }
                catch { }
            }
        }


        /// <summary>
        /// Stored in the ErrorBitmap48 field rather than on a page; null maps to the bundled 48x48
        /// error image.
        /// </summary>
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image to display when an operation results in an error. The image should be 48x48.")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.shield_error_48x48_blue")]
        public Image QlmResultErrorImage48
        {
            get
            {
                return ErrorBitmap48;
            }
            set
            {
                ErrorBitmap48 = value == null ? QlmControlResourceBitmaps.shield_error_48x48_blue : value;

                // After the field is stored, the welcome page logo is set again from
                // SuccessBitmap48.
                ApplyResultSuccessImageToWelcome();
            }
        }
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image to display when an operation results in a warning. The image should be 48x48.")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.cloud_alert_48x48_blue")]
        public Image QlmResultWarningImage48
        {
            get
            {
                return WarningBitmap48;
            }
            set
            {
                // Null maps to the bundled 48x48 alert image before the welcome logo is set again.
                WarningBitmap48 = value == null ? QlmControlResourceBitmaps.cloud_alert_48x48_blue : value;

                ApplyResultSuccessImageToWelcome();
            }
        }
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image to display when an operation results in success. The image should be 48x48.")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.cloud_check_48x48_blue")]
        public Image QlmResultSuccessImage48
        {
            get
            {
                return SuccessBitmap48;
            }
            set
            {
                // Null maps to the bundled 48x48 check image, so ApplyResultSuccessImageToWelcome
                // never receives null from this setter.
                SuccessBitmap48 = value == null ? QlmControlResourceBitmaps.cloud_check_48x48_blue : value;

                ApplyResultSuccessImageToWelcome();
            }
        }
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image to display when an operation results in an error. The image should be 24x24.")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.shield_error_24x24_blue")]
        public Image QlmResultErrorImage24
        {
            get
            {
                return ErrorBitmap24;
            }
            set
            {
                // The 24-pixel setters store their field and then call ApplyResultImagesToPages,
                // which writes the success images to the activation pages.
                ErrorBitmap24 = value == null ? QlmControlResourceBitmaps.shield_error_24x24_blue : value;

                ApplyResultImagesToPages();
            }
        }
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image to display when an operation results in a warning. The image should be 24x24.")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.cloud_alert_24x24_blue")]
        public Image QlmResultWarningImage24
        {
            get
            {
                return WarningBitmap24;
            }
            set
            {
                WarningBitmap24 = value == null ? QlmControlResourceBitmaps.cloud_alert_24x24_blue : value;

                ApplyResultImagesToPages();
            }
        }
        [Category("2. QLM License Wizard - Image Properties")]
        [Description("Image to display when an operation results in success. The image should be 24x24.")]
        [DefaultValue(typeof(Image), "QlmControls.QlmControlResourceBitmaps.cloud_check_24x24_blue")]
        public Image QlmResultSuccessImage24
        {
            get
            {
                return SuccessBitmap24;
            }
            set
            {
                SuccessBitmap24 = value == null ? QlmControlResourceBitmaps.cloud_check_24x24_blue : value;

                ApplyResultImagesToPages();
            }
        }

        /// <summary>
        /// Copies SuccessBitmap48 onto the welcome page's logo. The two null checks let the
        /// result-image setters run before the welcome page or its picture box has been created.
        /// </summary>
        private void ApplyResultSuccessImageToWelcome()
        {
            if (welcomePage != null)
            {
                if (welcomePage.logoPicture != null)
                {
                    welcomePage.logoPicture.Image = SuccessBitmap48;
                }
            }
        }


        /// <summary>
        /// Writes SuccessBitmap24 to the small icons of the online and offline pages, and
        /// SuccessBitmap48 to the online side image and the offline status icon. Each page and each
        /// picture box is null-checked on its own, so a missing one skips only that single
        /// assignment.
        /// </summary>
        private void ApplyResultImagesToPages()
        {
            if (onlineActivationPage != null)
            {
                if (onlineActivationPage.iconPicture != null)
                {
                    onlineActivationPage.iconPicture.Image = SuccessBitmap24;
                }
            }
            if (offlineActivationPage != null)
            {
                if (offlineActivationPage.logoPicture != null)
                {
                    offlineActivationPage.logoPicture.Image = SuccessBitmap24;
                }
            }
            if (onlineActivationPage != null)
            {
                if (onlineActivationPage.sideImage != null)
                {
                    onlineActivationPage.sideImage.Image = SuccessBitmap48;
                }
            }
            if (offlineActivationPage != null)
            {
                if (offlineActivationPage.statusIcon != null)
                {
                    offlineActivationPage.statusIcon.Image = SuccessBitmap48;
                }
            }
        }
        #endregion


        #endregion

        #region Xml serializable Properties

        #region License Wizard Properties

        /// <summary>
        /// Backed by isDeactivationShown. Hidden keeps the Windows Forms designer from writing the
        /// value into generated initialization code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Verbose
        {
            get
            {
                return isDeactivationShown;
            }
            set
            {
                isDeactivationShown = value;
            }
        }

        /// <summary>
        /// A plain pass-through to dpiScale with no range check; nothing in this setter rescales
        /// controls.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public decimal ScaleFactor
        {
            get
            {
                return dpiScale;
            }
            set
            {
                dpiScale = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid and from XmlSerializer, so it is normally set from code at
        /// run time.
        /// </summary>
        [Category("3. QLM License Wizard - Behavior Properties")]
        [Description("Full path to the license bundle file. The bundle file contains a list of associated licenses installed on one system.")]
        [DefaultValue(typeof(string), "")]
        [XmlIgnore]
        [Browsable(false)]
        public string QlmBundleFile
        {
            get
            {
                return bundleFile;
            }
            set
            {
                bundleFile = value;
                // OnBundleFileChanged runs after the field is stored, so it sees the new path. It
                // also runs when the same path is assigned again.
                OnBundleFileChanged();
            }
        }

        #endregion
        #endregion

        #region Activation wizard (non-xml serializable properties)

        #region Activation Wizard Properties

        /// <summary>
        /// A plain pass-through to privacyConsentStatus; setting it triggers no page update.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EPrivacyConsentStatus PrivacyConsent
        {
            get
            {
                return privacyConsentStatus;
            }
            set
            {
                privacyConsentStatus = value;
            }
        }

        /// <summary>
        /// CheckConnection writes this property after each connection test, and code can also set
        /// it directly.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EConnectionStatus ConnectionStatus
        {
            get
            {
                return connectionState;
            }
            set
            {
                connectionState = value;
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                isLoading = value;
            }
        }

        /// <summary>
        /// Setting this property only replaces activePage. Unlike NavigateToPage, it leaves
        /// pageHistory and currentPageIndex unchanged and does not call HandleDisplay.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QlmWizardPage CurrentPage
        {
            get
            {
                return activePage;
            }
            set
            {
                activePage = value;
            }
        }
        #endregion
        #region Public Activation Wizard Properties

        /// <summary>
        /// Sets the text of IntroLabel, while the two properties below style DescriptionLabel.
        /// </summary>
        [Category("6. QLM License Properties - On Premise Floating Licenses")]
        [Description("Caption of the Floating License Page")]
        [DefaultValue(typeof(string), "Xml example: \\\\yourserver\\yourshare\\floatlicense.xml\r\nMs-Access example: \\\\yourserver\\yourshare\\floatlicense.mdb\r\nSQL Server example: Data Source=localhost;Initial Catalog=qlmFloating")]
        public string QlmFloatingLicensePageCaption2
        {
            get
            {
                return floatingLicensePage.IntroLabel.Text;
            }
            set
            {
                floatingLicensePage.IntroLabel.Text = value;
            }
        }
        [Category("6. QLM License Properties - On Premise Floating Licenses")]
        [Description("Foreground color of the Floating License caption.")]
        [DefaultValue(typeof(Color), "255,220,232,245")]
        public Color QlmFloatingLicenseCaptionForeColor
        {
            get
            {
                return floatingLicensePage.DescriptionLabel.ForeColor;
            }
            set
            {
                try
                {
                    floatingLicensePage.DescriptionLabel.ForeColor = value;
                    // Refresh repaints the control at once, so the designer shows the new color
                    // without waiting for the next paint.
                    Refresh();
                }
                catch { }
            }
        }
        [Category("6. QLM License Properties - On Premise Floating Licenses")]
        [Description("Font of the Floating License caption.")]
        [DefaultValue(typeof(Font), "Calibri, 12pt")]
        public Font QlmFloatingLicenseCaptionFont
        {
            get
            {
                return floatingLicensePage.DescriptionLabel.Font;
            }
            set
            {
                try
                {
                    floatingLicensePage.DescriptionLabel.Font = value;
                    Refresh();
                }
                catch { }
            }
        }
        #endregion
        #region Runtime Activation Wizard Properties
        #region Page Indexes
        /// <summary>
        /// Assigns page index fields that point into allPages as AddPages builds it. The first
        /// branch matches the list that starts with BundlePage; the else branch matches the shorter
        /// list. Both methods test the same condition, so the indices stay in step only while that
        /// call returns the same answer for both. The method then empties the history and resets
        /// currentPageIndex to 0.
        /// </summary>
        private void ResetNavigation()
        {
            if (!QlmLicenseLib.QlmLicensePropertyDefaults.ImportLicenseBundle1(GetType()) && !DesignMode)
            {
                // Traced against AddPages with BundlePage present: BundlePage 0, welcome 1, EULA
                // 2, floating 3, activation method 4, privacy 5, register 6, online 7, offline 8,
                // deactivation 9. For example, OnlineActivationPageIndex 7 selects
                // onlineActivationPage.
                StartPageIndex = 0;
                HomePageIndex = 1;
                BundlePageIndex = 2;
                StatusError = 3;
                ActivationMethodPageIndex = 4;
                OnlineActivationPageIndex = 7;
                RegisterUserPageIndex = 6;
                FloatingLicensePageIndex = 3;
                DeactivationPageIndex = 9;
                OfflineActivationPageIndex = 8;
                CodeDefault = 99;
                CodeAlternate = 100;
            }
            else
            {
                // Without BundlePage every page moves down one slot, for example online activation
                // from 7 to 6. StartPageIndex becomes -1 because there is no leading page.
                // CodeDefault and CodeAlternate keep the same values in both branches.
                StartPageIndex = -1;
                HomePageIndex = 0;
                BundlePageIndex = 1;
                StatusError = 2;
                ActivationMethodPageIndex = 3;
                OnlineActivationPageIndex = 6;
                RegisterUserPageIndex = 5;
                FloatingLicensePageIndex = 2;
                DeactivationPageIndex = 8;
                OfflineActivationPageIndex = 7;
                CodeDefault = 99;
                CodeAlternate = 100;
            }
            // Clearing the history here means the next NavigateToPage call starts a new list with
            // a single entry.
            pageHistory.Clear();
            currentPageIndex = 0;
        }
        #endregion
        #region EConnectionStatus CheckConnection(out string result)
        /// <summary>
        /// Refreshes the license settings before testing the connection. The library call's boolean
        /// result decides whether ConnectionStatus becomes Online or Offline. The message text
        /// comes back through result, and the last-online timestamp is discarded.
        /// </summary>
        public EConnectionStatus CheckConnection(out string result)
        {
            UpdateLicenseSettings();
            result = string.Empty;
            if (QlmLicenseLib.QlmLicensePropertyDefaults.InstallLicenseBundle(QlmLicensePropertyDefaults.ConnectionLicenseServer(this), string.Empty, out result, out DateTime lastOnlineConnectionUtc))
            {
                ConnectionStatus = EConnectionStatus.Online;
            }
            else
            {
                ConnectionStatus = EConnectionStatus.Offline;
            }
            // This returns the field that the ConnectionStatus setter has just assigned, so the
            // return value and the property always agree.
            return connectionState;
        }
        #endregion
        #region private methods
        /// <summary>
        /// Rebuilds allPages in the fixed order that ResetNavigation's indices rely on, and makes
        /// this control the parent of each page. Clearing the list first lets the method run again
        /// without duplicating pages.
        /// </summary>
        protected void AddPages()
        {
            allPages.Clear();
            // BundlePage is added, and so shifts every later index by one, only when the library
            // check returns false outside design mode.
            if (!QlmLicenseLib.QlmLicensePropertyDefaults.ImportLicenseBundle1(GetType()) && !DesignMode)
            {
                //first page
                allPages.Add(BundlePage);
                BundlePage.Parent = this;
            }
            // A null welcomePage is still added as a slot, so later indices do not shift.
            // NavigateToPage checks activePage for null before using it.
            allPages.Add(welcomePage);
            if (welcomePage != null)
            {
                welcomePage.Parent = this;
            }
            allPages.Add(eulaPage);
            eulaPage.Parent = this;
            //add the rest
            allPages.Add(floatingLicensePage);
            floatingLicensePage.Parent = this;
            allPages.Add(activationMethodPage);
            activationMethodPage.Parent = this;
            allPages.Add(privacyPolicyPage);
            privacyPolicyPage.Parent = this;
            allPages.Add(registerUserPage);
            registerUserPage.Parent = this;
            allPages.Add(onlineActivationPage);
            onlineActivationPage.Parent = this;
            allPages.Add(offlineActivationPage);
            offlineActivationPage.Parent = this;
            allPages.Add(deactivationPage);
            deactivationPage.Parent = this;
        }
        #endregion
        #region public methods
        /// <summary>
        /// Besides setting Enabled, refreshes statusLabel so the label is repainted right away
        /// rather than at the next paint cycle.
        /// </summary>
        internal void SetNextButtonEnabled(bool enabled)
        {
            NextButton.Enabled = enabled;
            statusLabel.Refresh();
        }
        #endregion
        #region private page navigation methods
        /// <summary>
        /// Removes history entries from the end until one is left, leaving activePage on the oldest
        /// entry. At index 0 it only disables the Next button. Example: [A,B,C] gives activePage B
        /// and [A,B], then activePage A and [A]. The button is then disabled because only one entry
        /// remains.
        /// </summary>
        internal void TrimPageHistory()
        {
            if (currentPageIndex == 0)
            {
                SetNextButtonEnabled(false);
                return;
            }
            // With zero or one entries the loop is skipped and activePage keeps its current value.
            while (pageHistory.Count > 1)
            {
                activePage = pageHistory[pageHistory.Count - 2];
                if (pageHistory.Count > 1)
                {
                    pageHistory.RemoveAt(pageHistory.Count - 1);
                }
            }

            SetNextButtonEnabled(pageHistory.Count > 1);
            activePage.TryToFocus();
            activePage.HandleDisplay();
        }
        /// <summary>
        /// Steps back one page. At index 0 it hides the Next button instead. With two or more
        /// entries, the new page is the second-to-last entry and the last entry is removed. With a
        /// single entry that page stays active and is kept. The method expects at least one history
        /// entry.
        /// </summary>
        internal void NavigateBack()
        {
            if (currentPageIndex == 0)
            {
                NextButton.Visible = false;
                return;
            }
            if (pageHistory.Count > 1)
            {
                activePage = pageHistory[pageHistory.Count - 2];
            }
            else
            {
                activePage = pageHistory[pageHistory.Count - 1];
            }
            activePage.TryToFocus();

            // Example: [A,B] makes A active and leaves [A], which disables the Next button.
            if (pageHistory.Count > 1)
            {
                pageHistory.RemoveAt(pageHistory.Count - 1);
            }
            SetNextButtonEnabled(pageHistory.Count > 1);
            activePage.HandleDisplay();
        }
        /// <summary>
        /// Removes only the first entry that matches toPage.
        /// </summary>
        private void RemovePageFromHistory(QlmWizardPage toPage)
        {
            try
            {
                foreach (QlmWizardPage page in pageHistory)
                {
                    if (page != toPage)
                    {
                        continue;
                    }
                    // Modifying a List while enumerating it makes the next MoveNext throw
                    // InvalidOperationException, so the loop breaks right after removing the page.
                    // The empty catch swallows any other failure.
                    pageHistory.Remove(page);
                    break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Makes allPages[index] the active page and records it in the history. An index outside
        /// allPages throws from the indexer before any state besides currentPageIndex changes.
        /// </summary>
        internal QlmWizardPage NavigateToPage(int index)
        {
            if (currentPageIndex != index)
            {
                currentPageIndex = index;
            }
            activePage = allPages[index];
            // A page is appended only when it differs from the last entry, so repeated calls for
            // the same page do not stack. Example: [A,B] plus B stays [A,B], while [A,B] plus C
            // becomes [A,B,C]. Only the last entry is compared, so [A,B] plus A gives [A,B,A].
            if (pageHistory.Count == 0)
            {
                pageHistory.Add(allPages[index]);
            }
            else if (pageHistory[pageHistory.Count - 1] != allPages[index])
            {
                pageHistory.Add(allPages[index]);
            }
            SetNextButtonEnabled(pageHistory.Count > 1);

            // The welcome slot may hold null, so display, enabling and focus run only for a real
            // page. The method returns null in that case.
            if (activePage != null)
            {
                activePage.HandleDisplay();
                activePage.Enabled = true;
                activePage.TryToFocus();
            }
            return activePage;
        }
        #endregion
        #endregion

        #region private events
        /// <summary>
        /// When the control loads it runs the finish-button action.
        /// </summary>
        private void HandleLoad(object sender, EventArgs e)
        {
            RunFinishButtonAction();
        }
        private void HandleShown(object sender, EventArgs e)
        {
        }
        private void HandleResize(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Skipped in design mode so the designer never closes its own host. A registered
        /// closeHandler takes priority; otherwise the parent form, if there is one, is closed and
        /// any exception from Close is swallowed.
        /// </summary>
        private void HandleFormClosing(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            if (closeHandler != null)
            {
                closeHandler();
            }
            else if (ParentForm is Form)
            {
                try
                {
                    ParentForm.Close();
                }
                catch { }
            }
        }
        #endregion
        #endregion
    }
}
