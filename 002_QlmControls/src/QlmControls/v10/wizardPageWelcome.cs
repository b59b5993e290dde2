/*
 * Runs the first page of a licensing wizard: it shows the running version beside the latest
 * published one, offers an update dialog and chooses which page comes next. Initialize fills in a
 * missing current version from the process assemblies and sets the button texts and visibility
 * from the parent's flags. PostInitialize then fetches the update strings into the three download
 * fields, fills the version labels, reloads the images, trims the layout and moves the parent's
 * shared logo onto this page. The update-link handler later reuses the stored download fields.
 * NextPage checks the parent's page flags in a fixed priority order and moves the wizard to the
 * first page that applies.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace QlmControls.v10
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class wizardPageWelcome : QlmWizardPage, IDisposable
    {
        private const string VERSION_HTML_DELIMITER = "*** HTML VERSION ***";

        /// <summary>
        /// Parsed current version, set in updateDownloadVersionInfo and compared against oVersion
        /// there.
        /// </summary>
        private Version version;
        /// <summary>
        /// Parsed latest version; when it is greater than version and a download URL exists, the
        /// update label becomes a link.
        /// </summary>
        private Version oVersion;

        private System.ComponentModel.IContainer components = null;

        internal QlmProgressBar progressBar;
        internal Label noUpdateLabel;
        internal Label titleLabel;
        internal PictureBox logoPicture;
        internal Label headingLabel;
        internal Label introLabel;
        internal QlmButton nextButton;
        internal QlmButton finishButton;
        internal PictureBox iconPicture;
        internal Label statusLabel;
        internal Label updateLabel;
        internal Label detailLabel;
        internal Label hintLabel;
        /// <summary>
        /// Card content panel returned by CardContentControl; its BackColor (white from the
        /// designer) is copied onto the logo while the logo sits on this page.
        /// </summary>
        private TableLayoutPanel tblMainContent;
        /// <summary>
        /// Despite its name, this is a check box; in NextPage its Checked state decides whether a
        /// visible floating-license check box sends the wizard to the StatusError page.
        /// </summary>
        internal QlmCheckBox backgroundPicture;
        #region "Download Version Check"

        /// <summary>
        /// The three download fields are filled by reference in PostInitialize.
        /// CheckForUpdatesButton reads them later, and an empty _downloadUrl makes it do nothing.
        /// </summary>
        private string _downloadUrl = string.Empty;
        private string _version = string.Empty;
        private string _downloadID = string.Empty;
        #endregion

        protected override Control CardContentControl
        {
            get { return tblMainContent; }
        }

        protected override void OnCardBackColorApplied()
        {
            base.OnCardBackColorApplied();
            // Runs after the base colour step, so the logo picks up the card colour that has just
            // been applied.
            RefreshIconBackColor();
        }

        public wizardPageWelcome()
        {
            InitializeComponent();
        }

        // Disposes of the components managed by the designer.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public override void Initialize(QlmWizardControl parent)
        {
            // wizardParent is read only after the base call has run.
            base.Initialize(parent);

            // Fall back to the version of the running application.
            if (wizardParent != null && string.IsNullOrEmpty(wizardParent.CurrentVersion))
            {
                try
                {
                    // GetEntryAssembly can return null, for example when the process was started
                    // from unmanaged code, so the calling and then the executing assembly are
                    // tried in turn.
                    Assembly asm = Assembly.GetEntryAssembly();
                    if (asm == null)
                    {
                        asm = Assembly.GetCallingAssembly();
                        if (asm == null)
                        {
                            asm = Assembly.GetExecutingAssembly();
                        }
                    }

                    if (asm != null)
                    {
                        AssemblyName asn = asm.GetName();
                        wizardParent.CurrentVersion = asn.Version.ToString();
                    }
                }
                catch (Exception)
                {
                }
            }

            // Set the object descriptions.
            this.updateLabel.Text = ControlHelper.GetCardDescriptionLabelText();
            this.nextButton.Text = ControlHelper.GetCardTextOne();
            this.finishButton.Text = QlmCardTextLicenseExplored();

            // Next appears only when a deactivation or floating-license page exists, and Finish
            // only when the buy-now option is on.
            this.nextButton.Visible = wizardParent.ShowDeactivationPage || wizardParent.ShowFloatingLicensePage;
            this.finishButton.Visible = wizardParent.ShowBuyNowButton;
        }

        // Post-initializes the control.
        public override void PostInitialize()
        {
            string sHtmlVersion = string.Empty;
            if (wizardParent != null)
            {
                if (wizardParent.license != null && wizardParent.CheckForUpdates)
                {
                    // The current version is passed as an empty string; _version, _downloadUrl,
                    // _downloadID and sHtmlVersion come back by reference.
                    GetUpdateStrings(wizardParent.license, string.Empty, wizardParent.HomePageURL, wizardParent.DownloadPageURL, wizardParent.VersionPageURL, wizardParent.HomePageDomain, wizardParent.DownloadPageDomain, ref _version, ref _downloadUrl, ref _downloadID, ref sHtmlVersion);

                    try
                    {
                        // Cuts the ID at its first "***", so "ID42***tag***" becomes "ID42". The
                        // helper always returns true, so the trimmed value is always stored.
                        if (RemovePropertyTags(_downloadID, out string newId))
                        {
                            _downloadID = newId;
                        }

                        updateDownloadVersionInfo(_version, _downloadUrl);
                    }
                    catch (Exception)
                    {
                        // An exception here hides only the update hint and link; the status labels
                        // keep whatever they already hold.
                        HideUpdateInfo();
                    }
                }
                else
                {
                    // With no license or with update checks turned off, both status labels are
                    // cleared and the update line is hidden.
                    ResetStatusMessage();
                }

                // Reload the company logo image.
                this.iconPicture.Image = ReloadCompanyLogoBackgroundImage(wizardParent, this.iconPicture.Image);

                // Load the company logo image.
                this.logoPicture.Image = ReloadCompanyLogoBackgroundImage(wizardParent, this.logoPicture.Image);

                // Drop the status rows when no page needs them.
                if (!wizardParent.ShowFloatingLicensePage && !wizardParent.ShowDeactivationPage && !wizardParent.ShowWizardVersion && this.tblMainContent.RowCount == 7)
                {
                    RemoveTableRow(this.tblMainContent, 3);
                    RemoveTableRow(this.tblMainContent, 3);
                }

                // The check box is shown only when both the floating-license page and its
                // check-box option are enabled.
                this.backgroundPicture.Visible = wizardParent.ShowFloatingLicensePage && wizardParent.ShowFloatingLicenseCheckBox;
                AttachLogo();
            }
            NextPage(this);
        }

        // Moves the wizard logo onto this page.
        private void AttachLogo()
        {
            // The logo belongs to the wizard and moves between pages. It is taken off its current
            // parent before being added here, and BringToFront keeps it above the docked content
            // panel.
            PictureBox logo = wizardParent.logoPictureBox;
            if (logo == null)
            {
                return;
            }

            if (logo.Parent != this)
            {
                Control oldParent = logo.Parent;
                if (oldParent != null)
                {
                    oldParent.Controls.Remove(logo);
                }
                this.Controls.Add(logo);
                logo.BringToFront();
            }

            // The top-right anchor keeps the logo in its corner when the page is resized.
            logo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            RefreshIconBackColor();
            PositionLogo();
        }

        internal void RefreshIconBackColor()
        {
            PictureBox logo = wizardParent == null ? null : wizardParent.logoPictureBox;
            // Does nothing while another page holds the logo, so that page's colour is not
            // overwritten.
            if (logo == null || logo.Parent != this)
            {
                return;
            }

            Control content = CardContentControl;
            // Falls back to the page's own BackColor when no content control is returned.
            logo.BackColor = content != null ? content.BackColor : this.BackColor;
        }

        // Places the logo in the top right corner of the page.
        private void PositionLogo()
        {
            PictureBox logo = wizardParent == null ? null : wizardParent.logoPictureBox;
            if (logo == null || logo.Parent != this)
            {
                return;
            }

            // For the designer page (width 598, right padding 24), a 45-pixel logo gets Left = 598
            // - 24 - 45 - 10 = 519, and Top = 20 + 10 = 30.
            logo.Left = this.Size.Width - this.Padding.Right - logo.Width - 10;
            logo.Top = this.Padding.Top + 10;
        }

        /// <summary>
        /// Returns the text that follows the encryption marker.
        /// </summary>
        private static bool RemoveEncryptionString(String input, out String output)
        {
            output = String.Empty;
            // For "ab*** ENCRYPTED ***cd" the result is "cd"; without the marker the input comes
            // back unchanged, and the method always returns true.
            int test = input.IndexOf("*** ENCRYPTED ***");

            if (test != -1)
            {
                output = input.Substring(test + "*** ENCRYPTED ***".Length);
            }
            else
            {
                output = input;
            }

            return true;
        }

        /// <summary>
        /// Remove any template string.
        /// </summary>
        private static bool RemovePropertyTags(String input, out String output)
        {
            output = String.Empty;
            // The result is everything before the first "***", or the whole input when there is
            // none. A null input throws NullReferenceException.
            int test = input.IndexOf("***");

            if (test != -1)
            {
                output = input.Substring(0, test);
            }
            else
            {
                output = input;
            }

            return true;
        }

        internal void ResetStatusMessage()
        {
            this.statusLabel.Text = "";
            this.detailLabel.Text = "";
            // Clears both status labels and then hides the update link; the hint label stays
            // visible but empty.
            HideUpdateInfo();
        }

        internal void SetStatusVisible(bool visible)
        {
            this.statusLabel.Visible = visible;
            this.detailLabel.Visible = visible;
            // Toggles the status pair and the update pair together.
            SetUpdateInfoVisible(visible);
        }

        internal void HideUpdateInfo()
        {
            // Only the update link is hidden; the hint label keeps its visibility and has its text
            // cleared.
            this.hintLabel.Text = "";
            this.updateLabel.Visible = false;
        }

        internal void SetUpdateInfoVisible(bool visible)
        {
            this.hintLabel.Visible = visible;
            this.updateLabel.Visible = visible;
        }

        // Updates the labels with the current and the latest version.
        private void updateDownloadVersionInfo(String latestVersion, String downloadUrl)
        {
            // Both strings must parse as System.Version, which needs two to four numeric parts, so
            // "1.2" works but "v1.2" throws and the catch clears everything. Versions compare
            // field by field as numbers: a current 1.2.0 against a latest 1.10.0 counts as newer
            // because 10 > 2.
            if (!string.IsNullOrEmpty(wizardParent.CurrentVersion))
            {
                try
                {
                    this.version = new Version(wizardParent.CurrentVersion);
                    this.statusLabel.Text = CurrentVersionText();
                    this.detailLabel.Text = wizardParent.CurrentVersion;

                    if (!string.IsNullOrEmpty(latestVersion))
                    {
                        this.oVersion = new Version(latestVersion);
                        SetUpdateInfoVisible(true);
                        this.hintLabel.Text = latestVersion;

                        // In this mode, a URL keeps the link text set in Initialize and underlines
                        // it. Without a URL, the label shows the no-update text in a regular font,
                        // whichever version is newer.
                        if (wizardParent.AlwaysShowDownloadLink)
                        {
                            if (string.IsNullOrEmpty(downloadUrl))
                            {
                                this.updateLabel.Text = NoNeedForUpdate();
                                this.updateLabel.Font = new Font(StringResolver.GetString(63455), 12f, FontStyle.Regular);
                            }
                            else
                            {
                                this.updateLabel.Visible = true;
                                this.updateLabel.Font = new Font(StringResolver.GetString(63455), 12f, FontStyle.Underline);
                            }
                        }
                        else if (this.oVersion > this.version && !string.IsNullOrEmpty(downloadUrl))
                        {
                            // A newer version can be downloaded.
                            this.updateLabel.Text = ControlHelper.GetCardDescriptionLabelText();
                            this.updateLabel.Font = new Font(StringResolver.GetString(63455), 12f, FontStyle.Underline);
                        }
                        else
                        {
                            // Give a message showing you have the latest version.
                            this.updateLabel.Text = NoNeedForUpdate();
                            this.updateLabel.Font = new Font(StringResolver.GetString(63455), 12f, FontStyle.Regular);
                        }
                    }
                    else
                    {
                        // Without a latest version, the current version stays shown and only the
                        // update line is hidden.
                        HideUpdateInfo();
                    }
                }
                catch
                {
                    ResetStatusMessage();
                }
            }
            else
            {
                ResetStatusMessage();
            }
        }

        public override void NextPage()
        {
            // The first matching rule wins, so this order decides precedence, with the bundle page
            // first. If nothing matches, the last call passes this page itself.
            if (wizardParent.ShowBundlePage)
            {
                NextPage(ReturnPage(this.wizardParent, this.wizardParent.BundlePageIndex));
                return;
            }
            if (wizardParent.ShowFloatingLicensePage)
            {
                // A floating-license check box that is hidden, or visible and checked, sends the
                // wizard to the StatusError page. Only a visible, unchecked box falls through to
                // the later rules.
                if ((wizardParent.floatingLicenseCheckBoxVisible && this.backgroundPicture.Checked) || !wizardParent.floatingLicenseCheckBoxVisible)
                {
                    NextPage(ReturnPage(this.wizardParent, this.wizardParent.StatusError));
                    return;
                }
            }
            // The activation-method page needs all three page flags and no method chosen yet.
            if (wizardParent.ShowActivationMethodPage && wizardParent.ShowDeactivationPage && wizardParent.ShowFloatingLicensePage && !wizardParent.ActivationMethodSelected)
            {
                NextPage(ReturnPage(this.wizardParent, this.wizardParent.ActivationMethodPageIndex));
                return;
            }
            if (wizardParent.ShowOnlineActivationPage())
            {
                NextPage(ReturnPage(this.wizardParent, this.wizardParent.OnlineActivationPageIndex));
                return;
            }
            if (wizardParent.ShowRegisterUserPage())
            {
                NextPage(ReturnPage(this.wizardParent, this.wizardParent.RegisterUserPageIndex));
                return;
            }
            if (wizardParent.ShowDeactivationPage)
            {
                NextPage(ReturnPage(this.wizardParent, this.wizardParent.DeactivationPageIndex));
                return;
            }
            if (wizardParent.ShowFloatingLicensePage)
            {
                NextPage(ReturnPage(this.wizardParent, this.wizardParent.FloatingLicensePageIndex));
                return;
            }
            if (wizardParent.ShowFloatingLicensePage)
            {
                NextPage(ReturnPage(this.wizardParent, this.wizardParent.StatusError));
                return;
            }
            NextPage(this);
        }

        public override void SetFinishButton()
        {
            // Finish replaces Cancel on the last page, or once activated when no floating-license
            // page follows.
            if (wizardParent.IsLastPage(this) || (wizardParent.IsActivated && !wizardParent.ShowFloatingLicensePage))
            {
                ReturnButton(this.wizardParent, this, FinishButtonCaption(), true);
                ReturnFinishButtonAction(this, QlmWizardPage.EFinishButtonAction.Finish);
                return;
            }
            ReturnButton(this.wizardParent, this, CancelButtonCaption(), true);
            ReturnFinishButtonAction(this, QlmWizardPage.EFinishButtonAction.Cancel);
        }

        /// <summary>
        /// The handler for the next button.
        /// </summary>
        private void CheckVersion(object sender, System.EventArgs ev)
        {
            // Next-button click: clears the parent's web-request success flag if it is set, then
            // stops the background worker.
            if (ControlHelper.WebRequestSucceeded(wizardParent))
            {
                ControlHelper.webRequestSucceeded(wizardParent, false);
            }
            ControlHelper.StopBackgroundWorker(this);
        }

        /// <summary>
        /// The handler for the finish button.
        /// </summary>
        private void QuickLicenseManager(object sender, System.EventArgs ev)
        {
            // Finish-button click: clears the same flag and always jumps to the deactivation page
            // index.
            if (ControlHelper.WebRequestSucceeded(wizardParent))
            {
                ControlHelper.webRequestSucceeded(wizardParent, false);
            }
            NextPage(ReturnPage(this.wizardParent, this.wizardParent.DeactivationPageIndex));
        }

        /// <summary>
        /// The handler for the check for update link.
        /// </summary>
        private void CheckForUpdatesButton(object sender, System.EventArgs ev)
        {
            // Don't check for updates if there is no download page.
            if (string.IsNullOrEmpty(_downloadUrl))
            {
                return;
            }

            // Otherwise show the check for updates form.
            QlmCheckForUpdatesFrm chk = new QlmCheckForUpdatesFrm(this.wizardParent.license, _version, _downloadUrl, _downloadID, PostInstallNotificationSettings(this.wizardParent), EncryptionKeyController(this.wizardParent), ExternalWebRequestRESTfulController(this.wizardParent));
            chk.KeyPairs = LicenseFirewallInformation(this.wizardParent);
            chk.Proxy = InternalOnlyProxySettings(this.wizardParent);
            chk.ApplyTheme(
                wizardParent.ThemeBackColor,
                wizardParent.ThemeForeColor,
                wizardParent.ThemeTitleForeColor,
                wizardParent.ThemeLinkColor,
                wizardParent.ThemeButtonBackColor,
                wizardParent.ThemeButtonForeColor,
                wizardParent.ThemeButtonHoverBackColor,
                wizardParent.ThemeButtonHoverForeColor,
                wizardParent.ThemeButtonBorderColor,
                wizardParent.ThemeButtonDisabledColor,
                wizardParent.ThemeErrorColor,
                wizardParent.ThemeSuccessColor,
                wizardParent.ThemeFont,
                wizardParent.ThemeTitleFont,
                wizardParent.ThemeButtonFont,
                wizardParent.ThemeLogo,
                wizardParent.ThemeIcon,
                wizardParent.ThemeBackgroundImage,
                new Color?(wizardParent.ThemeCardBackColor),
                new int?(wizardParent.ThemeButtonRadius),
                new int?(wizardParent.ThemeCornerRadius));
            chk.ShowInTaskbar = false;
            chk.ShowDialog(this);
        }

        private void wizardPageWelcome_Load(object sender, EventArgs e)
        {
            // The card colour is applied before positioning, so the logo is placed with its final
            // background colour.
            ApplyCardBackColor();
            PositionControls();
        }

        private void SetProgress(int value)
        {
            try
            {
                this.progressBar.Value = value;
            }
            catch
            {
            }
        }

        public override void PositionControls()
        {
            base.PositionControls();
            // The logo is re-placed after every base layout pass, because its Left depends on the
            // current page width.
            PositionLogo();
        }

        private void logoPicture_Click(object sender, EventArgs e)
        {
            // Clicking the logo opens the wizard's home page.
            wizardParent.OpenHomePage();
        }

        /// <summary>
        /// Designer layout: the three columns are 48 pixels and then two 50% shares, and the eight
        /// rows have fixed 52-pixel first and last rows. Rows hold the icon and heading, intro,
        /// logo and title, no-update label and progress bar, status and detail, update link and
        /// hint, the buttons, and the check box. The clicks are wired to CheckVersion,
        /// QuickLicenseManager, CheckForUpdatesButton and logoPicture_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.finishButton = new QlmButton();
            this.nextButton = new QlmButton();
            this.updateLabel = new Label();
            this.statusLabel = new Label();
            this.noUpdateLabel = new Label();
            this.titleLabel = new Label();
            this.introLabel = new Label();
            this.progressBar = new QlmProgressBar();
            this.headingLabel = new Label();
            this.logoPicture = new PictureBox();
            this.iconPicture = new PictureBox();
            this.detailLabel = new Label();
            this.hintLabel = new Label();
            this.tblMainContent = new TableLayoutPanel();
            this.backgroundPicture = new QlmCheckBox();
            ((ISupportInitialize)this.finishButton).BeginInit();
            ((ISupportInitialize)this.nextButton).BeginInit();
            ((ISupportInitialize)this.logoPicture).BeginInit();
            ((ISupportInitialize)this.iconPicture).BeginInit();
            this.tblMainContent.SuspendLayout();
            this.SuspendLayout();
            //
            // finishButton
            //
            this.finishButton.AllowToggle = false;
            this.finishButton.AlternateBackColor = Color.FromArgb(0, 122, 204);
            this.finishButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.finishButton.AutoSize = false;
            this.finishButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.finishButton.AutoValidate = AutoValidate.Disable;
            this.finishButton.BackColor = Color.FromArgb(0, 122, 204);
            this.finishButton.BackgroundImageLayout = ImageLayout.Stretch;
            this.finishButton.BorderColor = Color.FromArgb(0, 122, 204);
            this.finishButton.BorderRadius = 35;
            this.finishButton.ButtonText = StringResolver.GetString(852);
            this.finishButton.Cursor = Cursors.Hand;
            this.finishButton.DisabledColor = Color.FromArgb(0, 122, 204);
            this.finishButton.FlatStyle = FlatStyle.Flat;
            this.finishButton.Font = new Font(StringResolver.GetString(2713), 12f);
            this.finishButton.ForeColor = Color.White;
            this.finishButton.GradientColor = Color.Transparent;
            this.finishButton.HoverImage = WizardImages.FinishButton;
            this.finishButton.IconDisabled = null;
            this.finishButton.IconHover = null;
            this.finishButton.IconNormal = null;
            this.finishButton.IconOffsetX = 0;
            this.finishButton.IconOffsetY = 0;
            this.finishButton.IconOnly = false;
            this.finishButton.IconRotation = 0d;
            this.finishButton.IconVisible = true;
            this.finishButton.IconWidthPercent = 50d;
            this.finishButton.Image = WizardImages.FinishButton;
            this.finishButton.ImageActive = null;
            this.finishButton.ImageAdaptive = true;
            this.finishButton.ImageAlign = ContentAlignment.MiddleLeft;
            this.finishButton.IsRounded = true;
            this.finishButton.Location = new Point(309, 284);
            this.finishButton.Margin = new Padding(4, 16, 4, 16);
            this.finishButton.Name = StringResolver.GetString(788);
            this.finishButton.NormalBackColor = Color.FromArgb(0, 122, 204);
            this.finishButton.OnHoverBackColor = Color.DodgerBlue;
            this.finishButton.OnHoverForeColor = Color.White;
            this.finishButton.Padding = new Padding(5);
            this.finishButton.ShowFocusRectangle = false;
            this.finishButton.Size = new Size(245, 63);
            this.finishButton.SizeMode = PictureBoxSizeMode.Normal;
            this.finishButton.TabIndex = 6;
            this.finishButton.Text = StringResolver.GetString(852);
            this.finishButton.TextColor = Color.White;
            this.finishButton.TextFont = new Font(StringResolver.GetString(2713), 12f);
            this.finishButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.finishButton.UseVisualStyleBackColor = false;
            this.finishButton.VerticalOffset = 0;
            this.finishButton.Click += new EventHandler(this.QuickLicenseManager);
            //
            // nextButton
            //
            this.nextButton.AllowToggle = false;
            this.nextButton.AlternateBackColor = Color.FromArgb(0, 122, 204);
            this.nextButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.nextButton.AutoSize = false;
            this.nextButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.nextButton.AutoValidate = AutoValidate.Disable;
            this.nextButton.BackColor = Color.FromArgb(0, 122, 204);
            this.nextButton.BackgroundImageLayout = ImageLayout.Stretch;
            this.nextButton.BorderColor = Color.FromArgb(0, 122, 204);
            this.nextButton.BorderRadius = 35;
            this.nextButton.ButtonText = StringResolver.GetString(3705);
            this.nextButton.Cursor = Cursors.Hand;
            this.nextButton.DisabledColor = Color.FromArgb(0, 122, 204);
            this.nextButton.FlatStyle = FlatStyle.Flat;
            this.nextButton.Font = new Font(StringResolver.GetString(2713), 12f);
            this.nextButton.ForeColor = Color.White;
            this.nextButton.GradientColor = Color.Transparent;
            this.nextButton.HoverImage = WizardImages.NextButton;
            this.nextButton.IconDisabled = null;
            this.nextButton.IconHover = null;
            this.nextButton.IconNormal = null;
            this.nextButton.IconOffsetX = 0;
            this.nextButton.IconOffsetY = 0;
            this.nextButton.IconOnly = false;
            this.nextButton.IconRotation = 0d;
            this.nextButton.IconVisible = true;
            this.nextButton.IconWidthPercent = 50d;
            this.nextButton.Image = WizardImages.NextButton;
            this.nextButton.ImageActive = null;
            this.nextButton.ImageAdaptive = true;
            this.nextButton.ImageAlign = ContentAlignment.MiddleLeft;
            this.nextButton.IsRounded = true;
            this.nextButton.Location = new Point(57, 284);
            this.nextButton.Margin = new Padding(4, 16, 4, 16);
            this.nextButton.Name = StringResolver.GetString(3536);
            this.nextButton.NormalBackColor = Color.FromArgb(0, 122, 204);
            this.nextButton.OnHoverBackColor = Color.DodgerBlue;
            this.nextButton.OnHoverForeColor = Color.White;
            this.nextButton.Padding = new Padding(5);
            this.nextButton.ShowFocusRectangle = false;
            this.nextButton.Size = new Size(244, 63);
            this.nextButton.SizeMode = PictureBoxSizeMode.Normal;
            this.nextButton.TabIndex = 5;
            this.nextButton.Text = StringResolver.GetString(3705);
            this.nextButton.TextColor = Color.White;
            this.nextButton.TextFont = new Font(StringResolver.GetString(2713), 12f);
            this.nextButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.nextButton.UseVisualStyleBackColor = false;
            this.nextButton.VerticalOffset = 0;
            this.nextButton.Click += new EventHandler(this.CheckVersion);
            //
            // updateLabel
            //
            this.updateLabel.AutoSize = true;
            this.updateLabel.Font = new Font(StringResolver.GetString(2713), 12f, FontStyle.Underline);
            this.updateLabel.ForeColor = SystemColors.ControlText;
            this.updateLabel.Location = new Point(56, 241);
            this.updateLabel.Margin = new Padding(3, 8, 3, 8);
            this.updateLabel.Name = StringResolver.GetString(2867);
            this.updateLabel.Size = new Size(190, 19);
            this.updateLabel.TabIndex = 11;
            this.updateLabel.Text = StringResolver.GetString(2928);
            this.updateLabel.Click += new EventHandler(this.CheckForUpdatesButton);
            //
            // statusLabel
            //
            this.statusLabel.AutoSize = true;
            this.statusLabel.Font = new Font(StringResolver.GetString(2713), 12f);
            this.statusLabel.ForeColor = SystemColors.ControlText;
            this.statusLabel.Location = new Point(56, 206);
            this.statusLabel.Margin = new Padding(3, 16, 3, 8);
            this.statusLabel.Name = StringResolver.GetString(3827);
            this.statusLabel.Size = new Size(165, 19);
            this.statusLabel.TabIndex = 7;
            this.statusLabel.Text = StringResolver.GetString(3783);
            //
            // noUpdateLabel
            //
            this.noUpdateLabel.AutoSize = true;
            this.noUpdateLabel.Font = new Font(StringResolver.GetString(2713), 12f);
            this.noUpdateLabel.ForeColor = SystemColors.ControlText;
            this.noUpdateLabel.Location = new Point(56, 159);
            this.noUpdateLabel.Margin = new Padding(3, 16, 3, 8);
            this.noUpdateLabel.Name = StringResolver.GetString(2346);
            this.noUpdateLabel.Size = new Size(208, 19);
            this.noUpdateLabel.TabIndex = 3;
            this.noUpdateLabel.Text = StringResolver.GetString(3639);
            this.noUpdateLabel.Visible = false;
            //
            // titleLabel
            //
            this.titleLabel.AutoSize = true;
            this.tblMainContent.SetColumnSpan(this.titleLabel, 2);
            this.titleLabel.Font = new Font(StringResolver.GetString(2713), 12f);
            this.titleLabel.ForeColor = SystemColors.ControlText;
            this.titleLabel.Location = new Point(56, 103);
            this.titleLabel.Margin = new Padding(3, 16, 3, 0);
            this.titleLabel.MinimumSize = new Size(0, 69);
            this.titleLabel.Name = StringResolver.GetString(3049);
            this.titleLabel.Size = new Size(141, 19);
            this.titleLabel.TabIndex = 2;
            this.titleLabel.Text = StringResolver.GetString(2064);
            //
            // introLabel
            //
            this.introLabel.AutoSize = true;
            this.tblMainContent.SetColumnSpan(this.introLabel, 3);
            this.introLabel.Font = new Font(StringResolver.GetString(2713), 12f);
            this.introLabel.ForeColor = SystemColors.ControlText;
            this.introLabel.Location = new Point(8, 60);
            this.introLabel.Margin = new Padding(3, 8, 3, 8);
            this.introLabel.Name = StringResolver.GetString(2248);
            this.introLabel.Size = new Size(491, 19);
            this.introLabel.TabIndex = 1;
            this.introLabel.Text = StringResolver.GetString(2705);
            //
            // progressBar
            //
            this.progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar.BackColor = Color.Gainsboro;
            this.progressBar.Location = new Point(309, 159);
            this.progressBar.Margin = new Padding(4, 16, 4, 8);
            this.progressBar.Maximum = 100;
            this.progressBar.Name = StringResolver.GetString(2765);
            this.progressBar.ProgressColor = Color.DodgerBlue;
            this.progressBar.Size = new Size(245, 15);
            this.progressBar.TabIndex = 4;
            this.progressBar.Value = 44;
            this.progressBar.Visible = false;
            //
            // headingLabel
            //
            this.headingLabel.AutoSize = true;
            this.tblMainContent.SetColumnSpan(this.headingLabel, 2);
            this.headingLabel.Font = new Font(StringResolver.GetString(2713), 20f);
            this.headingLabel.ForeColor = Color.FromArgb(0, 122, 204);
            this.headingLabel.Location = new Point(61, 8);
            this.headingLabel.Margin = new Padding(8);
            this.headingLabel.Name = StringResolver.GetString(708);
            this.headingLabel.Size = new Size(171, 33);
            this.headingLabel.TabIndex = 0;
            this.headingLabel.Text = StringResolver.GetString(820);
            //
            // logoPicture
            //
            this.logoPicture.BackColor = Color.Transparent;
            this.logoPicture.Image = WizardImages.Logo;
            this.logoPicture.ImeMode = ImeMode.NoControl;
            this.logoPicture.Location = new Point(5, 95);
            this.logoPicture.Margin = new Padding(0, 8, 0, 3);
            this.logoPicture.MaximumSize = new Size(45, 45);
            this.logoPicture.Name = StringResolver.GetString(722);
            this.logoPicture.Size = new Size(45, 45);
            this.logoPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            this.logoPicture.TabIndex = 19;
            this.logoPicture.TabStop = false;
            this.logoPicture.Click += new EventHandler(this.logoPicture_Click);
            //
            // iconPicture
            //
            this.iconPicture.Enabled = false;
            this.iconPicture.Image = WizardImages.Icon;
            this.iconPicture.Location = new Point(13, 12);
            this.iconPicture.Margin = new Padding(8, 12, 8, 8);
            this.iconPicture.MaximumSize = new Size(32, 32);
            this.iconPicture.Name = StringResolver.GetString(62855);
            this.iconPicture.Size = new Size(32, 32);
            this.iconPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            this.iconPicture.TabIndex = 54;
            this.iconPicture.TabStop = false;
            //
            // detailLabel
            //
            this.detailLabel.AutoSize = true;
            this.detailLabel.Font = new Font(StringResolver.GetString(2713), 12f);
            this.detailLabel.ForeColor = SystemColors.ControlText;
            this.detailLabel.Location = new Point(308, 206);
            this.detailLabel.Margin = new Padding(3, 16, 3, 8);
            this.detailLabel.Name = StringResolver.GetString(555);
            this.detailLabel.Size = new Size(53, 19);
            this.detailLabel.TabIndex = 8;
            this.detailLabel.Text = StringResolver.GetString(639);
            //
            // hintLabel
            //
            this.hintLabel.AutoSize = true;
            this.hintLabel.Font = new Font(StringResolver.GetString(2713), 12f);
            this.hintLabel.ForeColor = SystemColors.ControlText;
            this.hintLabel.Location = new Point(308, 241);
            this.hintLabel.Margin = new Padding(3, 8, 3, 8);
            this.hintLabel.Name = StringResolver.GetString(739);
            this.hintLabel.Size = new Size(53, 19);
            this.hintLabel.TabIndex = 10;
            this.hintLabel.Text = StringResolver.GetString(978);
            //
            // tblMainContent
            //
            this.tblMainContent.ColumnCount = 3;
            this.tblMainContent.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 48f));
            this.tblMainContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tblMainContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tblMainContent.Controls.Add(this.backgroundPicture, 1, 7);
            this.tblMainContent.Controls.Add(this.iconPicture, 0, 0);
            this.tblMainContent.Controls.Add(this.hintLabel, 2, 5);
            this.tblMainContent.Controls.Add(this.headingLabel, 1, 0);
            this.tblMainContent.Controls.Add(this.logoPicture, 0, 2);
            this.tblMainContent.Controls.Add(this.statusLabel, 1, 4);
            this.tblMainContent.Controls.Add(this.titleLabel, 1, 2);
            this.tblMainContent.Controls.Add(this.noUpdateLabel, 1, 3);
            this.tblMainContent.Controls.Add(this.introLabel, 0, 1);
            this.tblMainContent.Controls.Add(this.progressBar, 2, 3);
            this.tblMainContent.Controls.Add(this.updateLabel, 1, 5);
            this.tblMainContent.Controls.Add(this.nextButton, 1, 6);
            this.tblMainContent.Controls.Add(this.finishButton, 2, 6);
            this.tblMainContent.Controls.Add(this.detailLabel, 2, 4);
            this.tblMainContent.BackColor = Color.White;
            this.tblMainContent.Dock = DockStyle.Fill;
            this.tblMainContent.Location = new Point(0, 0);
            this.tblMainContent.Name = StringResolver.GetString(891);
            this.tblMainContent.Padding = new Padding(20, 10, 40, 10);
            this.tblMainContent.RowCount = 8;
            this.tblMainContent.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
            this.tblMainContent.RowStyles.Add(new RowStyle());
            this.tblMainContent.RowStyles.Add(new RowStyle());
            this.tblMainContent.RowStyles.Add(new RowStyle());
            this.tblMainContent.RowStyles.Add(new RowStyle());
            this.tblMainContent.RowStyles.Add(new RowStyle());
            this.tblMainContent.RowStyles.Add(new RowStyle());
            this.tblMainContent.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
            this.tblMainContent.Size = new Size(598, 452);
            this.tblMainContent.TabIndex = 55;
            //
            // backgroundPicture
            //
            this.backgroundPicture.AutoSize = true;
            this.backgroundPicture.BackColor = this.BackColor;
            this.backgroundPicture.BackgroundImageLayout = ImageLayout.None;
            this.backgroundPicture.Cursor = Cursors.Hand;
            this.backgroundPicture.Dock = DockStyle.Fill;
            this.backgroundPicture.ForeColor = Color.White;
            this.backgroundPicture.Location = new Point(63, 366);
            this.backgroundPicture.Margin = new Padding(10, 3, 3, 3);
            this.backgroundPicture.Name = StringResolver.GetString(803);
            this.backgroundPicture.Visible = false;
            this.backgroundPicture.CheckedColor = Color.FromArgb(0, 122, 204);
            this.backgroundPicture.CheckMarkColor = Color.DodgerBlue;
            this.backgroundPicture.Padding = new Padding(8);
            this.backgroundPicture.Size = new Size(239, 50);
            this.backgroundPicture.TabIndex = 55;
            //
            // wizardPageWelcome
            //
            this.AutoScaleDimensions = new SizeF(96f, 96f);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(240, 240, 243);
            this.Padding = new Padding(24, 20, 24, 56);
            this.Controls.Add(this.tblMainContent);
            this.Name = StringResolver.GetString(914);
            this.Size = new Size(598, 452);
            this.Load += new EventHandler(this.wizardPageWelcome_Load);
            ((ISupportInitialize)this.finishButton).EndInit();
            ((ISupportInitialize)this.nextButton).EndInit();
            ((ISupportInitialize)this.logoPicture).EndInit();
            ((ISupportInitialize)this.iconPicture).EndInit();
            this.tblMainContent.ResumeLayout(false);
            this.tblMainContent.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
